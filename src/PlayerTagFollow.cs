/*
 * Each frame, places this object at the followed player's main-camera screen position, shifted by
 * Offset (50 pixels up by default).
 */
using UnityEngine;

public class PlayerTagFollow : MonoBehaviour {
	
	public GameObject playerFollowing;

    public Vector3 Offset= new Vector3(0, 50, 0);
	
	// Update is called once per frame
	void Update () {
		if(playerFollowing != null){
            transform.position = (Camera.main.WorldToScreenPoint(playerFollowing.transform.position)+Offset)  ;
        }
	}
}
