/*
 * Maps a spawn index to the world position of the matching entry in Spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSpawnPoints : MonoBehaviour{

	public List<GameObject> Spawns;

	public Vector3 GetSpawnPoint(int index)
	{
		return Spawns[index].transform.position;
	}
}
