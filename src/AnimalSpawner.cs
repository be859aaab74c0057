using UnityEngine;

public class AnimalSpawner : MonoBehaviour {

    public GameObject AnimalToSpawnPrefab;

    // Use this for initialization
    void Start()
    {
        if (PhotonNetwork.isMasterClient)
        {
            GameObject animalObjHigh = (GameObject)GameObject.Instantiate(this.AnimalToSpawnPrefab, this.transform.localPosition, Quaternion.identity);
        }
        
    }
}
