/*
 * Builds the end-of-match screen for the winner, in parallel with DeathWindowPrefab. Awake freezes
 * input, reads kills, damage and time survived from the Photon properties and the networking start
 * time, and fills in the result texts. It then pays a larger base reward into ObscuredPrefs. Start
 * hides the in-play HUD. Update shows one ad three seconds later, flipping the same "PlayUnityAd"
 * flag that the death window uses, so the rewarded video and the interstitial take turns whichever
 * way a match ended.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class WinWindowPrefab : MonoBehaviour {
	private float timeToShowAd;
	
	void Awake () {
		timeToShowAd = Time.time + 3f;
		// Turning off automatic scene sync keeps this client on the results screen even if the
		// master client changes scene.
		PhotonNetwork.automaticallySyncScene = false;
		GameController.instance.pausedInput = true;
		GameController.instance.PlayerDead = true;
		float gameStartedTime = GameObject.Find("MULTIPLAYER").GetComponent<GameNetworking>().TimeGameStarted;
		int playersKilled = (int)PhotonNetwork.player.customProperties["PlayerKills"];
		int damageDealt = (int)PhotonNetwork.player.customProperties["DamageDealt"];
		float timeUp = Time.time - gameStartedTime;
		// Truncates toward zero, so 125.7 seconds is shown as 125 seconds.
		int timeUpInt = (int)timeUp;
		int startPlayers = (int)PhotonNetwork.room.CustomProperties["PlayersStartCount"];
		GameObject.Find("PositionKilledText").GetComponent<GUIText>().text = "You came 1st!";
		GameObject.Find("KilledPlayersText").GetComponent<GUIText>().text = "You killed " + playersKilled.ToString() + " players, dealing " + damageDealt + " damage.";
		GameObject.Find("SurvivedTimeText").GetComponent<GUIText>().text = "You survived " + TimeFunctions.GetMinsAndSecsFromSecs(timeUpInt) + ".";
		PlayerPrefs.SetInt("GameWasPlayed", 1);
		// The winner's base reward is 500 instead of 125, plus 175 for each kill; for example, 2
		// kills give 500 + 350 = 850 coins.
		int coinsToAdd = 500 + playersKilled * 175;
		int currentCoins = ObscuredPrefs.GetInt("GameCoins");
		int newCoins = currentCoins + coinsToAdd;
		ObscuredPrefs.SetInt("GameCoins", newCoins);
		ObscuredPrefs.SetInt("LastGameCoins", coinsToAdd);
		GameObject.Find("EarnedCoinsText").GetComponent<GUIText>().text = "You got " + coinsToAdd.ToString() + " coins!";
		PlayerPrefs.SetInt("IsPlayingGame", 0);
	}
	
	void Update() {
		// Fires once, on the first frame more than three seconds after Awake; setting the timer to
		// 0 stops it from firing again.
		if (Time.time > timeToShowAd && timeToShowAd != 0) {
			timeToShowAd = 0;
			if (PlayerPrefs.GetInt("PlayUnityAd") == 0) {
				PlayerPrefs.SetInt("PlayUnityAd", 1);
				GameObject.Find("ADS").GetComponent<RewardAds>().ShowVideoAd();
			} else {
				PlayerPrefs.SetInt("PlayUnityAd", 0);
				GameObject.Find("ADS").GetComponent<FullscreenAd>().RequestShowInterstitial();
			}
		}
	}
	/// <summary>
	/// Hides the players-left, time-left and kills HUD elements where they exist, then turns off
	/// the in-play object.
	/// </summary>
	void Start () {
		int playersAlive = GameObject.Find("MULTIPLAYER").GetComponent<GameNetworking>().GetPlayersAliveCount();
		if (GameObject.Find("PlayersLeftText") != null) {
			GameObject.Find("PlayersLeftText").SetActive(false);
		}
		if (GameObject.Find("TimeLeft") != null) {
			GameObject.Find("TimeLeft").SetActive(false);
		}
		if (GameObject.Find("PlayerKillsText") != null) {
			GameObject.Find("PlayerKillsText").SetActive(false);
		}
		GameObject.Find("MULTIPLAYER").GetComponent<GameNetworking>().INPLAY_OBJECT.SetActive(false);
	}
	
}
