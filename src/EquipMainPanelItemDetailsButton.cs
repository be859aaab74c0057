/*
 * Turns a click on an equip cell into an open item details window. It reads the slot number from
 * the object's name and stores it, along with that slot's serialized item, in ClientMemory. It
 * then opens the details panel, which reads those keys back.
 */
using UnityEngine;

public class EquipMainPanelItemDetailsButton : MonoBehaviour {
	public Rect thisButtonRect;
	private GUITexture thisGUITexture;
	
	void Awake() {
		thisGUITexture = this.GetComponent<GUITexture>();
		thisButtonRect = thisGUITexture.GetScreenRect();
	}
	
	void Start () {
		
	}
	
	void Update() {
		HandleInput();
	}
	
	public void SetActive(bool active) {
		
	} 
	
	void HandleInput () {
		if (Input.GetMouseButtonDown(0) && this.GetComponent<GUITexture>().HitTest(Input.mousePosition)) {
			// Objects are expected to be named "EquipCell N"; for example, "EquipCell 4" splits
			// into ["EquipCell", "4"], giving slot 4.
			string[] splitString = transform.name.Split(' ');
			if (splitString[0] == "EquipCell") {
				// The slot number is stored before the empty-slot check below, so it is set even
				// when no window opens.
				ClientMemory.Set("CurrentSelectedEquipItemDetailsCellNum", int.Parse(splitString[1]));
				string inventory_item_string = GameObject.FindWithTag("EquipPanel").GetComponent<PlayerEquipPrefab>().GetThisInventoryItemString(int.Parse(splitString[1]));
				if (InventoryItemFunctions.ParseInventoryItemsFromString(inventory_item_string)[0].ItemName == "empty") {
					return;
				}
				// The item string must be stored before UpdateDisplay is called, because
				// EquipItemDetailsPrefab reads it from ClientMemory.
				ClientMemory.Set("CurrentSelectedEquipItem", GameObject.FindWithTag("EquipPanel").GetComponent<PlayerEquipPrefab>().GetThisInventoryItemString(int.Parse(splitString[1])));
				GameObject.Find("_Manager").GetComponent<MainMenuManager>().ToggleWindowPanel("ItemDetails Equip", "Crafting", string.Empty, string.Empty);
				GameObject.FindWithTag("EquipItemDetailsPanel").GetComponent<EquipItemDetailsPrefab>().UpdateDisplay("ItemDetailsEquip");
			}
		}
	}
}
