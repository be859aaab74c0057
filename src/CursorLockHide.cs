using UnityEngine;

public class CursorLockHide : MonoBehaviour {
	
	void Start () {
		Cursor.visible = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Set every frame so the cursor stays locked after focus or lock changes.
		Cursor.lockState = CursorLockMode.Locked;
	}
}
