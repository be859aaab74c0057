/*
 * A button that unequips the item open in the item details window. On a click it takes the slot
 * number saved earlier by EquipMainPanelItemDetailsButton, unequips that slot, refreshes the equip
 * panel and closes the window. The hover texture stays up for 0.75 seconds after each click as
 * visual feedback.
 */
using UnityEngine;

public class EquipItemTakeOff : MonoBehaviour {
	public Rect thisButtonRect;
	private GUITexture thisGUITexture;
	public float xSize;
	public float ySize;
	public float xHoverSize;
	public float yHoverSize;
	public Texture2D texture;
	public Texture2D hoverTexture;
	private float hoverTimeLast;
	private bool currentlyDragging;
	/// <summary>
	/// The number of seconds the hover texture stays shown after a click.
	/// </summary>
	private float hoverTimeLength = 0.75f;
	private float dragItemSpeed = 0.75f;
	
	void Awake() {
		thisGUITexture = this.GetComponent<GUITexture>();
		thisButtonRect = thisGUITexture.GetScreenRect();
	}
	
	void Start () {
		thisGUITexture.texture = texture;
	}
	
	void Update() {
		HandleInput();
		HandleHovering();
	}
	
	void HandleInput () {
		if (Input.GetMouseButtonDown(0) && this.GetComponent<GUITexture>().HitTest(Input.mousePosition)) {
			// Clicks are ignored while an overlap window is open, unless this button is the one
			// tagged "ConfirmDropButton".
			if (GameObject.Find("_Manager").GetComponent<MainMenuManager>().OverlapWindowString != string.Empty && 
			    this.transform.tag != "ConfirmDropButton") {
				return;
			}
			StartHover();
			// This slot number was stored by EquipMainPanelItemDetailsButton when the details
			// window was opened.
			int buttonNum = ClientMemory.GetInt("CurrentSelectedEquipItemDetailsCellNum");
			InventoryItemFunctions.UnwearItem(buttonNum);
			GameObject.FindWithTag("EquipPanel").GetComponent<PlayerEquipPrefab>().Refresh();
			GameObject.Find("_Manager").GetComponent<MainMenuManager>().ToggleWindowPanel(string.Empty, string.Empty, "Back", string.Empty);
		}
	}
	
	void StartHover() {
		if (thisGUITexture != null) {
			thisGUITexture.texture = hoverTexture;
		}
		hoverTimeLast = Time.time + hoverTimeLength;
	}
	
	void StopHover() {
		if (thisGUITexture != null) {
			thisGUITexture.texture = texture;
		}
	}
	
	void HandleHovering() {
		// This check runs every frame. Because hoverTimeLast starts at 0, the normal texture is
		// reapplied every frame until a click starts a hover.
		if (hoverTimeLast < Time.time) {
			StopHover();
		}
	}
	
}
