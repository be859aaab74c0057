/*
 * On the master client only, instantiates AnimalToSpawnPrefab over the network once, at this
 * object's local position.
 */
using UnityEngine;

public class AnimalSpawner : MonoBehaviour {

    public GameObject AnimalToSpawnPrefab;

    // Use this for initialization
    void Start()
    {
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Instantiate(this.AnimalToSpawnPrefab.name, this.transform.localPosition, Quaternion.identity, 0);
        }
        
    }
}
