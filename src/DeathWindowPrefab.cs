/*
 * Builds the end-of-match screen for a player who has just died. Awake ends the local player's
 * part in the match: it stops input, runs the death sequence, reports the death to the networking
 * object and sets the Photon "IsAlive" property to false. It then fills in the stats texts from
 * the player's Photon properties and pays out coins into ObscuredPrefs. Start runs after Awake and
 * hides the in-play HUD, and also the spectate option when one player is left alive. Update shows
 * one ad three seconds after the window appears, taking turns between a rewarded video and an
 * interstitial across matches.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class DeathWindowPrefab : MonoBehaviour {
	public GameObject SpectateButton;
	public GameObject LeaveButton;
	/// <summary>
	/// Time at which the single ad is due; Update sets it to 0 once the ad is shown, so 0 means the
	/// ad is done.
	/// </summary>
	private float timeToShowAd;
	
	void Awake() {
		timeToShowAd = Time.time + 3f;
		
		// These steps must run before the stats are read: they freeze the game for this player and
		// tell the networking layer that this player died.
		GameController.instance.pausedInput = true;
		GameController.instance.PlayerDead = true;
		GameObject.FindWithTag("Player").GetComponent<PlayerDeath>().DoDeath();
		GameObject.Find("_PlayerManager").SetActive(false);
		GameObject.Find("MULTIPLAYER").GetComponent<GameNetworking>().MyPlayerDied();
		float gameStartedTime = GameObject.Find("MULTIPLAYER").GetComponent<GameNetworking>().TimeGameStarted;
		// These are stored as ints by GenderSelectPanelPrefab.SetPlayerProperties when the player
		// joins, so the unboxing casts match that type.
		int playersKilled = (int)PhotonNetwork.player.customProperties["PlayerKills"];
		int damageDealt = (int)PhotonNetwork.player.customProperties["DamageDealt"];
		float timeUp = Time.time - gameStartedTime;
		// Truncates toward zero, so 125.7 seconds survived is shown as 125 seconds.
		int timeUpInt = (int)timeUp;
		int playersLeft = (int)PhotonNetwork.room.customProperties["PlayersLeftCount"] + 1;
		int startPlayers = (int)PhotonNetwork.room.customProperties["PlayersStartCount"];
		string ordinalSuffix = playersLeft.ToString();
		if (playersLeft == 1) {
			ordinalSuffix += "st";
		} else if (playersLeft == 2) {
			ordinalSuffix += "nd";
		} else if (playersLeft == 3) {
			ordinalSuffix += "rd";
		} else {
			ordinalSuffix += "th";
		}
		if (playersLeft == 0) {
			playersLeft = 1;
		}
		
		PhotonPlayer player = PhotonNetwork.player;
		// Broadcasting "IsAlive" = false lets other clients leave this player out of their alive
		// counts.
		Hashtable playerSetHash = new Hashtable();
		playerSetHash.Add ("IsAlive", false);
		player.SetCustomProperties(playerSetHash);
		
		GameObject.Find("PositionKilledText").GetComponent<GUIText>().text = "You was killed by " + PlayerPrefs.GetString("KilledByName");
		GameObject.Find("KilledPlayersText").GetComponent<GUIText>().text = "You killed " + playersKilled.ToString() + " players, dealing " + damageDealt + " damage.";
		GameObject.Find("SurvivedTimeText").GetComponent<GUIText>().text = "You survived " + TimeFunctions.GetMinsAndSecsFromSecs(timeUpInt) + ".";
		GameObject.Find("KilledByText").GetComponent<GUIText>().text = string.Empty;
		
		// A fixed 125 coins for taking part plus 175 for each kill; for example, 2 kills give 125
		// + 350 = 475 coins.
		int coinsToAdd = 125 + playersKilled * 175;
		int currentCoins = ObscuredPrefs.GetInt("GameCoins");
		int newCoins = currentCoins + coinsToAdd;
		ObscuredPrefs.SetInt("GameCoins", newCoins);
		// Keeps this match's payout separately from the running total.
		ObscuredPrefs.SetInt("LastGameCoins", coinsToAdd);
		GameObject.Find("EarnedCoinsText").GetComponent<GUIText>().text = "You got " + coinsToAdd.ToString() + " coins!";
		PlayerPrefs.SetInt("GameWasPlayed", 1);
		
		PlayerPrefs.SetInt("IsPlayingGame", 0);
	}
	
	void Update() {
		// Runs once, on the first frame more than three seconds after Awake; setting the timer to
		// 0 stops it from running again.
		if (Time.time > timeToShowAd && timeToShowAd != 0) {
			timeToShowAd = 0;
			// The "PlayUnityAd" flag flips on every ad shown, so rewarded videos and interstitials
			// take turns across matches.
			if (PlayerPrefs.GetInt("PlayUnityAd") == 0) {
				PlayerPrefs.SetInt("PlayUnityAd", 1);
				GameObject.Find("ADS").GetComponent<RewardAds>().ShowVideoAd();
			} else {
				PlayerPrefs.SetInt("PlayUnityAd", 0);
				GameObject.Find("ADS").GetComponent<FullscreenAd>().RequestShowInterstitial();
			}
		}
	}
	
	void Start () {
		PhotonNetwork.automaticallySyncScene = false;
		// When this death leaves a single player alive, there is nobody to spectate and the match
		// HUD is no longer useful, so those elements are hidden.
		if (GameObject.Find("MULTIPLAYER").GetComponent<GameNetworking>().GetPlayersAliveCount() == 1) {
			SpectateButton.SetActive(false);
			if (GameObject.Find("PlayersLeftText") != null) {
				GameObject.Find("PlayersLeftText").SetActive(false);
			}
			if (GameObject.Find("TimeLeft") != null) {
				GameObject.Find("TimeLeft").SetActive(false);
			}
			if (GameObject.Find("PlayerKillsText") != null) {
				GameObject.Find("PlayerKillsText").SetActive(false);
			}
		}
		GameObject.Find("MULTIPLAYER").GetComponent<GameNetworking>().INPLAY_OBJECT.SetActive(false);
	}
	
	/// <summary>
	/// Switches from the death window to the spectator view and tells the room in chat that this
	/// player is now spectating.
	/// </summary>
	public void StartSpectatorMode() {
		GameObject.Find("MULTIPLAYER").GetComponent<GameNetworking>().SPECTATOR_OBJECT.SetActive(true);
		GameObject.FindWithTag("DeathWindow").SetActive(false);
		ChatFunctions.AddChatMessageToServer(PhotonNetwork.player.NickName + " started spectating.");
	}
}
