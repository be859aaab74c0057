/*
 * SyncRadGameTime sends a shrink time to the chosen targets through this object's PhotonView; srt
 * copies it into the RadiationController on RAD CONTROLLER.
 */
using UnityEngine;

public class RpcHandler : MonoBehaviour {

	public void SyncRadGameTime (PhotonTargets targets, float shrinkTime) {
		PhotonView.Get(this).RPC("srt", targets, shrinkTime);
	}

	[PunRPC]
	void srt (float shrinkTime, PhotonMessageInfo info) { // SyncRadTime
		GameObject.Find("RAD CONTROLLER").GetComponent<RadiationController>().currentShrinkTime = shrinkTime;
	}
}
