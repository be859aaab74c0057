/*
 * Runs the online entry screen. Start connects to Photon with automatic lobby joining and keeps
 * the choices hidden until OnJoinedLobby runs. There the player's saved or newly generated guest
 * name is filled in and a 45-second timer starts; if it runs out, Update disconnects and
 * OnDisconnectedFromPhoton shows a disconnected panel. CreateNewGame publishes the player's
 * properties and tries to join a random room whose "password" is 0. If that fails, it creates such
 * a room. OnJoinedRoom cancels the timer and loads the lobby scene.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using CodeStage.AntiCheat.ObscuredTypes;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class GenderSelectPanelPrefab : Photon.PunBehaviour {
	public string currentGender = string.Empty;
	public Texture2D SelectedTexture;
	public Texture2D UnselectedTexture;
	public string currentMode = string.Empty;
	private bool creatingNewGame;
	public Texture2D BlackTextureBG;
	public Texture2D GreyTextureBG;
	public GameObject GameModeSelectionObject;
	public GameObject SelectableGameObject;
	public GameObject ButtonsObjectHolder;
	private bool isConnectedServer;
	public GameObject ServerStatusTextObject;
	private GUIText serverText;
	public int MAX_PLAYERS = 10;
	/// <summary>
	/// -1 means no disconnect is scheduled.
	/// </summary>
	private float TimeTilDisconnect = -1;
	private bool connectFailed;
	private MultiplayerMemory MpMemory;
	public UnityEngine.UI.Text NameText;
	public UnityEngine.UI.InputField NameTextField;
	
	void Start () {
		MpMemory = GameObject.Find("MEMORY").GetComponent<MultiplayerMemory>();
		ServerStatusTextObject.SetActive(true);
		SelectableGameObject.SetActive(false);
		serverText = ServerStatusTextObject.GetComponent<GUIText>();
		serverText.text = "Connecting...";
		
		SetNewGender(PlayerPrefs.GetString("CurrentGameGender"));
		
		PhotonNetwork.autoJoinLobby = true;
		// Photon only matches clients that use the same game version string.
		PhotonNetwork.ConnectUsingSettings("1.96");
		
	}
	
	void Update() {

		// After 45 seconds in the lobby without joining a room, the client disconnects.
		if (TimeTilDisconnect != -1 && Time.time > TimeTilDisconnect) {
			TimeTilDisconnect = -1;
			PhotonNetwork.Disconnect();
		}
	}
	
	public void OnDisconnectedFromPhoton() {
		GameObject.Find("_Manager").GetComponent<MainMenuManager>().ToggleWindowPanel(string.Empty, string.Empty, "Back", string.Empty);
		
		Instantiate(Resources.Load("Prefabs/UI/DisconnectedPanel", typeof(GameObject)) );
	}
	
	public override void OnJoinedLobby() {
		serverText = ServerStatusTextObject.GetComponent<GUIText>();
		serverText.text = "Connected online.";
		// The 45-second clock starts here and stops only when OnJoinedRoom sets it back to -1.
		TimeTilDisconnect = Time.time + 45f;
		SelectableGameObject.SetActive(true);
		if (ObscuredPrefs.GetString("PlayerName") == string.Empty) {
			// The upper bound of the int Random.Range is exclusive, so names run from "Guest1" to
			// "Guest999998".
			int nameInt = Random.Range(1,999999);
			string foundName = "Guest" + nameInt.ToString();
			ObscuredPrefs.SetString("PlayerName", foundName);
			NameText.text = foundName;
			NameTextField.text = foundName;
		} else {
			string tempName = ObscuredPrefs.GetString("PlayerName");
			NameText.text = tempName;
			NameTextField.text = tempName;
		}
		SetNewGender(PlayerPrefs.GetString("CurrentGameGender"));
		
		SetGameMode("lms");
	}
	
	
	private void SetNewGender(string _gender) {
		currentGender = _gender;
	}
	
	public void SetGameMode(string _mode) {
		currentMode = _mode;
		if (_mode == "lms" && GameObject.Find("GameModeText") != null) {
			GameObject.Find("GameModeText").GetComponent<GUIText>().text = "Last man standing";
		}
		// Keeps the mode on the GameModeAction button in step with this panel's mode.
		if (GameObject.Find("GameModeText") != null) {
			GameObject.Find("GameModeButton").GetComponent<GameModeAction>().currentMode = _mode;
		}
	}
	
	public void CreateNewGame() {

		// Only the first call goes ahead; nothing in this class clears the flag.
		if (creatingNewGame) {
			return;
		}
		creatingNewGame = true;
		SetPlayerProperties();
		
		Hashtable expectedCustomPropertiesForJoin = new Hashtable();
		expectedCustomPropertiesForJoin.Add("password", 0);
		// This matches only rooms that list "password" = 0 in the lobby. A max player count of 0
		// puts no limit on room size.
		PhotonNetwork.JoinRandomRoom(expectedCustomPropertiesForJoin, 0);
	}
	
	/// <summary>
	/// Saves the name from the input field, sets it as the Photon nickname, and defaults the gender
	/// to "male" when none has been chosen.
	/// </summary>
	void SetPlayerProperties() {
		GameModeSelectionObject.SetActive(false);
		string pName = NameTextField.text;
		ObscuredPrefs.SetString("PlayerName", pName);
		PhotonNetwork.player.NickName = pName;
		NameText.text = pName;
		NameTextField.text = pName;
		if (currentGender == string.Empty) {
			currentGender = "male";
			PlayerPrefs.SetString("CurrentGameGender", currentGender);
		}
		
		// These starting values are read back later: the death and win windows unbox "PlayerKills"
		// and "DamageDealt" as ints, and "IsAlive" is set to false when the player dies.
		Hashtable prop = new Hashtable() 
			{
				{"PlayerGender", currentGender},
				{"IsReady", false},
				{"IsAlive", true},
				{"PlayerKills", 0},
				{"DamageDealt", 0},
				{"KilledBy", "Nature"},
				{"PositionKilled", -1}
			};
		// The first match wins: admin gives "black", then the gold purchase gives "gold", then
		// green gives "green", and otherwise the value is "none".
		if (ObscuredPrefs.GetInt("IsAdmin") == 1) {
			prop.Add("StarColor", "black");
		} else if (PlayerPrefs.GetInt("PurchasedGold") == 1) {
			prop.Add("StarColor", "gold");
		} else if (PlayerPrefs.GetInt("PurchasedGreen") == 1) {
			prop.Add("StarColor", "green");
		} else {
			prop.Add("StarColor", "none");
		}
		PhotonNetwork.player.SetCustomProperties(prop);
		if (MultiplayerMemory.instance != null) {
			MultiplayerMemory.instance.playerCharacter = currentGender;
		}
	}
	
	public void OnFailedToConnectToPhoton(object parameters) {
		serverText.text = "Connection failed.";
		connectFailed = true;
	}
	
	public void OnPhotonRandomJoinFailed () {
		// The int range excludes its upper bound, so room names are numbers from 10000 to 9999999.
		string roomName = Random.Range(10000,10000000).ToString();
		Hashtable propPass = new Hashtable() { { "password", 0 } };
		
		
		RoomOptions roomOptions = new RoomOptions() {  
			MaxPlayers = 25,
			CustomRoomPropertiesForLobby = new string[]{"password"}, 
			CustomRoomProperties = propPass };

		PhotonNetwork.CreateRoom(roomName, roomOptions, null);
	}
	
	public void OnJoinedRoom () {
		TimeTilDisconnect = -1;
		MpMemory.NextSceneToLoad = "LOBBY";
		// NextSceneToLoad is set first, so it holds "LOBBY" when scene index 2 loads.
		Application.LoadLevel(2);
	}
}
