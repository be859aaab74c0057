using UnityEngine;

// MUST BE ON _PlayerManager Gameobject

public class PlayerPositionManager : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The HUD that holds "Coords" is hidden once the connection drops.
		GameObject player = GameObject.FindWithTag("Player");
		// Runs both lookups every frame and rounds to the nearest unit, e.g. x 12.6 → 13.
		GameObject coords = GameObject.Find("Coords");
		if (player != null && coords != null) {
			Vector3 pos = player.transform.position;
			coords.GetComponent<UnityEngine.UI.Text>().text = "X: " + (int)Mathf.Round(pos.x) + " Z: " + (int)Mathf.Round(pos.z);
		}
	}
}
