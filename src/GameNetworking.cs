using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Per-match network glue. It spawns the local player on scene load and tracks who is alive through
/// Photon custom properties. It declares the last one standing and relays chat and weapon visuals
/// by RPC.
/// </summary>
public class GameNetworking : MonoBehaviour {

	public Transform PlayerPrefabM;
	public Transform PlayerPrefabF;

	public GameObject INPLAY_OBJECT; // Active player
	public GameObject SPECTATOR_OBJECT; // Sets Active if spectating

	public bool IsSpectating; // If true, going to spectating mode after death

	public GameObject LmsStatManagePrefab;

	public AudioSource soundToPlayChat;

	private bool isMinimized;
	private float timeTilDisconnect;

	private float timeUntilRematch = 10000000f;
	private bool gameRestarting;
	private bool gameRestarted;

	private float timeToSyncRad = 60;		// Time for server to get current shrink time from server and send to clients
		
	public float TimeGameStarted; // Placed from the player starting the game (after loaded)

	void OnApplicationPause (bool pauseStatus) {

		// Set on both pause and resume. OnDisconnectedFromPhoton sets it back to 0.
		PlayerPrefs.SetInt ("IsPlayingGame", 1);

		if (pauseStatus == true) { // Starts timer to forfeit
			// If minimized for more than 40 s, Update disconnects. For example, paused at t=100
			// disconnects on the first frame after t=140.
			timeTilDisconnect = Time.time + 40f;
			isMinimized = true;
		} else { // If player resumes before the timer ends, don't forfeit
			// Zero doubles as "no timer pending" in Update's check.
			timeTilDisconnect = 0;
			isMinimized = false;
		}
	}

	public void Disconnect () {
		PhotonNetwork.Disconnect ();
	}

	void OnLevelWasLoaded () {

		// Without a connection only the panel is shown and no player is spawned.
		if (!PhotonNetwork.connected) { // if connection is lost
			Instantiate (Resources.Load ("Prefabs/UI/DisconnectedPanel", typeof(GameObject)));
			return;
		}

		// Created on the first load. On later loads the existing object is reused with its data
		// cleared.
		if (GameObject.Find ("LMS_STATS") == null) {
			Instantiate (LmsStatManagePrefab, Vector3.zero, Quaternion.identity); // Creates the LMS manager for getting data
		} else {
			GameObject.Find ("LMS_STATS").GetComponent<LmsStats>().ClearGetData(); // Clear data if current scene isn't the first
		}

		Transform characterToSpawn;

		// This counts everyone in the room, alive or not. UpdatePlayersAliveText later counts only
		// IsAlive.
		GameObject.Find("PlayersLeftText").GetComponent<Text>().text = "Players remaining: " + PhotonNetwork.playerList.Length.ToString();

		// PlayerGender must be set on the local player before this scene loads.
		string GenderString = PhotonNetwork.player.CustomProperties["PlayerGender"].ToString ();
		// The int overload excludes the max, so this gives 0–20. PlayerSpawnPoints needs at least
		// 21 points.
		int randSpawnPoint = UnityEngine.Random.Range(0, 21);

		if (GenderString == "male") {
			characterToSpawn = PlayerPrefabM;
		} else if (GenderString == "female") {
			characterToSpawn = PlayerPrefabF;
		} else {
			characterToSpawn = null;
		}

		Vector3 SpawnPosition = GameObject.Find ("PlayerSpawns").GetComponent<PlayerSpawnPoints> ().GetSpawnPoint(randSpawnPoint);
		// Resolved by prefab name, so a prefab of the same name must exist under
		// Multiplayer/Characters.
		GameObject player = PhotonNetwork.Instantiate ("Multiplayer/Characters/" + characterToSpawn.name, SpawnPosition, Quaternion.identity, 0);
		// The "Player" tag is how PlayerPositionManager and UpdatePlayerWeapon find the local
		// character.
		player.tag = "Player";
		player.AddComponent<ThirdPersonCharacter> ();
		player.GetComponent<Rigidbody> ().useGravity = true;

		string outfitString = string.Empty;
		// Outfits are read from encrypted prefs
		if (PlayerPrefs.GetString ("CurrentGameGender") == "male") {
			Debug.Log ("outfitString: " + outfitString);
			outfitString = ObscuredPrefs.GetString ("MaleOutfit");
		} else if (PlayerPrefs.GetString ("CurrentGameGender") == "female") {
			Debug.Log ("outfitString: " + outfitString);
			outfitString = ObscuredPrefs.GetString ("FemaleOutfit");
		}
		Debug.Log ("outfitString: " + outfitString);
		player.transform.FindChild ("PlayerVisuals").FindChild ("CosmeticHolder").GetComponent<CosmeticsHolder> ().DoVisualClothing (PlayerPrefs.GetString ("CurrentGameGender"), outfitString, true);

		// The first radiation sync happens 60 s after load.
		timeToSyncRad = Time.time + 60f;
		soundToPlayChat = GetComponent<AudioSource>();

		PlayerPrefs.SetInt ("GameWasPlayed", 1); // Game has finished loading

		TimeGameStarted = Time.time; // For cheat check for luck (revealing container before time limit)

	}

	// Updates PlayersLeft in LMS custom gameProperty, and also the "Players remaining" game UI Text
	public void OnPhotonPlayerDisconnected(PhotonPlayer _player) {

		// If player that disconnected wasn't dead, update the gameprops remaining count and playersleft text
		if ((bool)_player.CustomProperties["IsAlive"] && PhotonNetwork.room.CustomProperties["PlayersLeftCount"] != null) {
			// The leaver's rank is the count before the decrement. With 5 left, the leaver is
			// ranked 5 and 4 remain.
			int playersLeftNew = (int)PhotonNetwork.room.CustomProperties ["PlayersLeftCount"] - 1;
			PhotonNetwork.room.SetCustomProperties (new ExitGames.Client.Photon.Hashtable () { {"PlayersLeftCount", playersLeftNew} });
			GameObject.Find("LMS_STATS").GetComponent<LmsStats>().ChangeRankOfPlayer(_player.ID, playersLeftNew+1);
		}

		// If all players are already dead (2 remaining must have left at same time), don't let the disconnected (couldn't have been alive) still count into situation
		// needs to be below playerkilled customproperty update
		if (PhotonNetwork.room.CustomProperties ["PlayersLeftCount"] != null && (int)PhotonNetwork.room.CustomProperties ["PlayersLeftCount"] < 1) {
			// With no one alive, skip the UI update and the win check.
			return;
		}

		UpdatePlayersAliveText ();
	}


	public void OnDisconnectedFromPhoton () {

		if (GameObject.Find ("INPLAY") != null) {
			GameObject.Find ("INPLAY").SetActive (false);
		}

		Instantiate (Resources.Load ("Prefabs/UI/DisconnectedPanel", typeof(GameObject)));
		PlayerPrefs.SetInt ("IsPlayingGame", 0);

		GameObject.Find ("ADS").GetComponent<FullscreenAd> ().RequestShowInterstitial ();
	}

	public void AddChatMessageToAllPlayers (string _msg) {
		PhotonView pv = PhotonView.Get (this);
		// Others only, so the sender never receives its own message through c.
		pv.RPC ("c", PhotonTargets.Others, _msg); // RPC chat called for all other players
	}

	/// <summary>
	/// RPCs are called by these short string names, so renaming a method breaks its callers.
	/// </summary>
	[PunRPC]
	void c (string chatMsg, PhotonMessageInfo info) {
		soundToPlayChat.Play ();
		ChatFunctions.AddChatMessage ("game", chatMsg);		
	}

	// Called to check on variables for updating UI and checking if win (last players game needs to reset)
	public int GetPlayersAliveCount () {

		// Every player must already have IsAlive set, or the bool cast fails.
		int playerCount = PhotonNetwork.playerList.Length;
		int count = 0;

		for (int i = 0; i < playerCount; i++) {
			if ((bool)PhotonNetwork.playerList [i].customProperties ["IsAlive"]) {
				count = count + 1;
			}
		}

		return count;
	}

	void UpdatePlayersAliveText () {
		if (GameObject.Find ("PlayersLeftText") != null) {
			GameObject.Find ("PlayersLeftText").GetComponent<Text> ().text = "Players remaining: " + GetPlayersAliveCount ().ToString ();
		}

		// Every client runs this check. Only the one whose own IsAlive is true sends ste.
		if (GetPlayersAliveCount () == 1) { // are you the last player standing
			// ste sets gameRestarting, so later calls this round don't send it again.
			if ((bool)PhotonNetwork.player.customProperties ["IsAlive"] && !gameRestarting) { // Only for the last person that isn't dead and didn't leave, once a round
				GameController.instance.pausedInput = true; // Stops player input
				if (GameObject.Find ("_Manager") != null) {
					GameObject.Find ("_Manager").GetComponent<MainMenuManager> ().ToggleWindowPanel (string.Empty, string.Empty, "Win", string.Empty); // toggles a Win UI panel
				}
				if (GameObject.Find ("_PlayerManager") != null) {
					GameObject.Find ("_PlayerManager").SetActive (false);
				}
				PhotonView pv = PhotonView.Get (this);
				// All includes the sender, so the winner also resets.
				pv.RPC ("ste", PhotonTargets.All); // (SetTally by the last player alive) RPC for everyone
			}

			// This is good if trying to see rankings after you die
			if (GameObject.Find ("PlayersLeftText") != null) {
				GameObject.Find ("PlayersLeftText").SetActive (false);
			}
			if (GameObject.Find ("TimeLeft") != null) {
				GameObject.Find ("TimeLeft").SetActive (false);
			}
			if (GameObject.Find ("PlayerKillsText") != null) {
				GameObject.Find ("PlayerKillsText").SetActive (false);
			}
		}
	}


	public void MyPlayerDied () {

		// If dead, set per-player custom property of IsAlive to false
		PhotonNetwork.player.SetCustomProperties (new ExitGames.Client.Photon.Hashtable () { {"IsAlive", false} });

		PhotonView pv = PhotonView.Get (this);
		// Other clients recount in pd. The local client does not run pd for itself.
		pv.RPC ("pd", PhotonTargets.Others); // RPC the others that you died

	}

	// Update is called once per frame
	void Update () {

		// The != 0 check keeps a resumed or never-paused client from disconnecting.
		if (isMinimized == true && Time.time > timeTilDisconnect && timeTilDisconnect != 0) {
			PhotonNetwork.Disconnect ();
		}

		// Only the master client pushes the shrink time.
		if (Time.time > timeToSyncRad && PhotonNetwork.isMasterClient) {
			float currentShrinkTime = GameObject.Find ("RAD CONTROLLER").GetComponent<RadiationController> ().currentShrinkTime;
			GetComponent<RpcHandler> ().SyncRadGameTime (PhotonTargets.Others, currentShrinkTime);
			// This pushes the next sync 10000 s ahead, so it effectively runs once per level load.
			timeToSyncRad = Time.time + 10000f;
		}
	}


	[PunRPC]
	void pd (PhotonMessageInfo info) {
		UpdatePlayersAliveText();
	}

	[PunRPC]
	void ste (PhotonMessageInfo info) { //  Reset some stuff for new game // SetTallyEnd
		timeUntilRematch = 10f;

		gameRestarting = true;
		if (GameObject.Find ("LMS_STATS") != null) {
			GameObject.Find ("LMS_STATS").GetComponent<LmsStats> ().IsGameRestarting = true;
		}

		// Reset player's ready state for rematch
		PhotonNetwork.player.SetCustomProperties (new ExitGames.Client.Photon.Hashtable () { {"IsReady", false} });
		// Resets the local player to start-of-match values: alive, 0 kills, 0 damage, killed by
		// "Nature", position -1.
		PhotonNetwork.player.SetCustomProperties (new ExitGames.Client.Photon.Hashtable () { {"IsAlive", true} });
		PhotonNetwork.player.SetCustomProperties (new ExitGames.Client.Photon.Hashtable () { {"PlayerKills", 0} });
		PhotonNetwork.player.SetCustomProperties (new ExitGames.Client.Photon.Hashtable () { {"DamageDealt", 0} });		
		PhotonNetwork.player.SetCustomProperties (new ExitGames.Client.Photon.Hashtable () { {"KilledBy", "Nature"} });
		PhotonNetwork.player.SetCustomProperties (new ExitGames.Client.Photon.Hashtable () { {"PositionKilled", -1} });

	}

	public void UpdatePlayerWeapon (string itemName) { // Called from the player that holds a weapon
		if (GameObject.FindWithTag("Player") == null) {
			return;
		}
		PhotonView pv = PhotonView.Get(this);
		// Sends the local character's view ID so receivers apply the weapon to that character.
		int myViewID = GameObject.FindWithTag("Player").GetComponent<PhotonView> ().viewID;
		pv.RPC ("wep", PhotonTargets.Others, myViewID, itemName);
	}

	[PunRPC]
	void wep (int playerViewID, string itemName, PhotonMessageInfo info) {
		// Does nothing if that view doesn't exist on this client yet.
		if (PhotonView.Find (playerViewID) != null) {
			GameObject theCharacter = PhotonView.Find (playerViewID).gameObject;
			Transform[] childTransforms = theCharacter.GetComponentsInChildren<Transform> ();
			for (int i = 0; i < childTransforms.Length; i++) {
				// Uses the first match in GetComponentsInChildren order, which includes the root.
				if (childTransforms [i].name == "WeaponHolder") {
					// weapon holder found, now instantiate thier visual weapon
					Inventory_Item item = InventoryItemList.getItemClass(itemName);
					childTransforms[i].gameObject.GetComponent<WeaponHolder> ().WearWeapon (item, false, playerViewID);
					break;
				}
			}
		}
	}

}
