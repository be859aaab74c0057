using UnityEngine;

/// <summary>
/// Keeps a networked animal in sync: the owner sends its pose and every other client smooths toward
/// it.
/// </summary>
public class AnimalNetwork : Photon.MonoBehaviour
{
    MobAnimator mobAnimator;

    Vector3 correctPlayerPos = Vector3.zero; // We lerp towards this
    Quaternion correctPlayerRot = Quaternion.identity; // We lerp towards this

    // Use this for initialization
    void Awake()
    {
        mobAnimator = GetComponent<MobAnimator>();
        gameObject.name = gameObject.name + photonView.viewID;
    }

    /// <summary>
    /// The read order must match the write order, position then rotation, or the casts fail.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // We own this player: send the others our data
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
        }
        else
        {
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!photonView.isMine)
        {
            // Eases toward the last received pose; at 60 fps a factor of deltaTime*5 closes about
            // 8% of the gap each frame.
            transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 5);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 5);
        }
    }
}
