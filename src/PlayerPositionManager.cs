using UnityEngine;

// MUST BE ON _PlayerManager Gameobject

public class PlayerPositionManager : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
