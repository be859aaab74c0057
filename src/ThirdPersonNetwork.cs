/*
 * Syncs a networked player character over Photon. The owner sends position, rotation and health on
 * each serialize tick, and remote copies store these values and ease towards the received pose in
 * Update. Remote copies also have local input disabled, combat marked non-local and their
 * PlayerHitCollider child deactivated.
 */
using UnityEngine;

public class ThirdPersonNetwork : Photon.MonoBehaviour
{
    ThirdPersonCharacter controllerScript;
	PlayerCombat playerCombat;

	public bool IsSpectating=false;

    Vector3 correctPlayerPos = Vector3.zero; // We lerp towards this
    Quaternion correctPlayerRot = Quaternion.identity; // We lerp towards this

    // Use this for initialization
    void Awake()
    {
        controllerScript = GetComponent<ThirdPersonCharacter>();
		playerCombat = GetComponent<PlayerCombat>();
		

		if (photonView.isMine == false)
		{
			playerCombat.isLocal=false;
			GetComponent<ThirdPersonUserControl>().enabled = false;
			transform.FindChild("PlayerHitCollider").gameObject.SetActive(false);
		}
        gameObject.name = gameObject.name + photonView.viewID;
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // We own this player: send the others our data
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
			stream.SendNext(playerCombat.Health);
        }
        else
        {
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
			// The read order must match the write order: position, rotation, then health as an
			// int.
			playerCombat.Health = (int)stream.ReceiveNext();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!photonView.isMine)
        {
            // Each frame covers a fraction 5 × deltaTime of the remaining gap, about 8% at 60 fps,
            // so the pose eases in rather than snapping.
            transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 5);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 5);
        }
    }
}
