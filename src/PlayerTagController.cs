/*
 * Moves this trigger object onto the Player-tagged object each frame. While an OtherPlayer-tagged
 * collider is inside it, that player's Photon nickname is written to its PlayerTextTag text, and
 * the text is cleared on exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerTagController : MonoBehaviour {

	public Transform myPlayerTransform;
	public GameObject NameTagObject;

	// Use this for initialization
	void Start () {
		myPlayerTransform = GameObject.FindWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(myPlayerTransform != null){
			transform.position = myPlayerTransform.position;
		}
	}

	void OnTriggerEnter(Collider _collider){
		if(_collider.tag == "OtherPlayer"){
			// The nickname comes from the owner of the PhotonView on the entering object.
			_collider.transform.FindChild("PlayerTagHolder").FindChild("PlayerTextTag").GetComponent<Text>().text = _collider.gameObject.GetComponent<PhotonView>().owner.NickName;
		}
	}

	void OnTriggerExit(Collider _collider){
		if(_collider.tag == "OtherPlayer"){
			_collider.transform.FindChild("PlayerTagHolder").FindChild("PlayerTextTag").GetComponent<Text>().text = string.Empty;
		}
	}

}
