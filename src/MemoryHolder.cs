/*
 * On wake, disconnects from Photon if connected, and activates MemoryObject unless an object named
 * GAMEMEMORY already exists.
 */
using UnityEngine;

public class MemoryHolder : MonoBehaviour
{
    public GameObject MemoryObject;


    // Use this for initialization
    void Awake()
    {

		if ( PhotonNetwork.connected)
			PhotonNetwork.Disconnect();
		
        if (GameObject.Find("GAMEMEMORY") == null)
        {
            MemoryObject.SetActive(true);
        }

    }

}
