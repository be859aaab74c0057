/*
 * Keeps parallel per-player lists of ID, name, damage dealt, kills and kill position, filled from
 * each player's Photon custom properties when the object starts. When a player's properties
 * change, the matching entries are overwritten unless IsGameRestarting is set. ClearGetData
 * rebuilds every list from the current player list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LmsStats : MonoBehaviour
{
	public GameObject LmsStatPanelPrefab;

	public bool IsGameRestarting;

    // Use this for initialization
    void Start()
    {
        this.name = "LMS_STATS";

        GetData();
    }

    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
		// if we are restarting, don't bother
		if ( this.IsGameRestarting) return;

        PhotonPlayer player = playerAndUpdatedProps[0] as PhotonPlayer;

        // The lists are parallel, so the index of the player's ID in PlayerIds selects the
        // matching slot in each of the others.
        int indexOfRank = PlayerIds.IndexOf(player.ID);
        PlayerDamageDealt[indexOfRank] = (int)player.customProperties["DamageDealt"];
        PlayerKills[indexOfRank] = (int)player.customProperties["PlayerKills"];

        // A PositionKilled of -1 leaves the stored rank unchanged.
        if ((int)player.customProperties["PositionKilled"] != -1)
        {
            PlayerKilledRank[indexOfRank] = (int)player.customProperties["PositionKilled"];

            
        }

    }

	public List<int> PlayerIds=new List<int>();
	public List<string> PlayerNames=new List<string>();
	public List<int> PlayerDamageDealt=new List<int>();
	public List<int> PlayerKills=new List<int>();
    public List<int> PlayerKilledRank = new List<int>();

    private void GetData()
	{


		for(int i=0;i<PhotonNetwork.playerList.Length;i++)
		{
			PlayerIds.Add(PhotonNetwork.playerList[i].ID);
			PlayerNames.Add(PhotonNetwork.playerList[i].name);
			PlayerDamageDealt.Add((int)PhotonNetwork.playerList[i].customProperties["DamageDealt"]);
			PlayerKills.Add((int)PhotonNetwork.playerList[i].customProperties["PlayerKills"]);
            PlayerKilledRank.Add((int)PhotonNetwork.playerList[i].customProperties["PositionKilled"]);
        }
	}

	/// <summary>
	/// Empties all five lists before refilling them, so entries are not appended a second time.
	/// </summary>
	public void ClearGetData()
	{
		PlayerIds.Clear();
		PlayerNames.Clear();
		PlayerDamageDealt.Clear();
		PlayerKills.Clear();
		PlayerKilledRank.Clear();
		GetData();
	}

    public void ChangeRankOfPlayer(int playerId, int rank)
    {
        int indexOfRank = PlayerIds.IndexOf(playerId);
        PlayerKilledRank[indexOfRank] = rank;
    }


}
