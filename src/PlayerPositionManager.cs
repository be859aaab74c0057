using UnityEngine;

// MUST BE ON _PlayerManager Gameobject

public class PlayerPositionManager : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		GameObject player = GameObject.FindWithTag("Player");
		if (player != null) {
			Vector3 pos = player.transform.position;
			GameObject.Find("Coords").GetComponent<UnityEngine.UI.Text>().text = "X: " + (int)Mathf.Round(pos.x) + " Z: " + (int)Mathf.Round(pos.z);
		}
	}
}
