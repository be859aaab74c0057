/*
 * Runs the lobby countdown over Photon. While at least MIN_PLAYER_PER_MATCH players are present,
 * the master client counts SECONDS_START down in Update and sends each new whole second to the
 * others by RPC for LobbyController's status text. It sets the room's password property to 1 at
 * five seconds, and at zero it writes start counts and shuffled spawn points to room properties
 * and loads the world. Falling below the minimum cancels the countdown everywhere, and five
 * minutes without a join disconnects.
 */
using UnityEngine;
using System.Collections;

public class LobbyNetworking : Photon.MonoBehaviour
{

	MultiplayerMemory multiplayerMemory;

	private LobbyController lobbyController;

	public int MAX_PLAYER_PER_MATCH = 25;
	public int MIN_PLAYER_PER_MATCH = 2;

	public float SECONDS_START=60;

	/// <summary>
	/// This is the Time.time after which Update disconnects; it is set 300 seconds ahead at start
	/// and on each join.
	/// </summary>
	private float timeTilTimeout;

	private bool isCountdownTimerStarted=false;
	private bool gameHasStarted=false;

	private bool roomClosed;

	private bool isConnected=true;

	public void Awake()
	{
		// isConnected ensures the disconnected panel is created only once, whether here or in
		// OnDisconnectedFromPhoton.
		if ( !PhotonNetwork.connected && isConnected){
			isConnected=false;
			Instantiate(Resources.Load("Prefabs/UI/DisconnectedPanel", typeof(GameObject)) ); 
		}else{

        	PhotonNetwork.automaticallySyncScene = true;

			

			timeTilTimeout=Time.time+300;

			lobbyController=GameObject.Find("LOBBY").GetComponent<LobbyController>();

			MultiplayerMemory.instance.GeneratePlayerParams();

			lobbyController.StatusText.text="Waiting for "+MIN_PLAYER_PER_MATCH.ToString()+" or more players...";
			
		}
	}

	public void OnDisconnectedFromPhoton() {
		if ( isConnected){
			PhotonNetwork.automaticallySyncScene = false;
			isConnected=false;
			Instantiate(Resources.Load("Prefabs/UI/DisconnectedPanel", typeof(GameObject)) ); 
		}
		
	}

	public void OnFailedToConnectToPhoton() {
		Application.LoadLevel("Titlescreen");
	}

    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
	     lobbyController.PopulateLobbyList();

        //re-up timeout timer
        timeTilTimeout = Time.time + 300;

		CheckPlayerCount();

    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        lobbyController.PopulateLobbyList();

		CheckPlayerCount();

        // Dont have enough players, Prepare for a BAD END
		if (PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length < MIN_PLAYER_PER_MATCH)
		{
			// Resets the password property to 0 and clears roomClosed, so the next countdown can
			// set it to 1 again.
			ExitGames.Client.Photon.Hashtable roomProps=new ExitGames.Client.Photon.Hashtable();
			roomProps.Add("password",0);
            PhotonNetwork.room.SetCustomProperties(roomProps);
			roomClosed=false;
		}
    }


	/// <summary>
	/// Seconds left in the countdown. -1 means no countdown, and Update skips all countdown work
	/// while the value is negative.
	/// </summary>
	private float timeUntilStart = -1f;

	private int lastRecordedTimeLeft=-1;



	/// <summary>
	/// Starts a full SECONDS_START count when the player count reaches or passes the minimum and no
	/// count is running, so later joins do not restart it. Below the minimum, a running count is
	/// cancelled here and on the other clients.
	/// </summary>
	private void CheckPlayerCount()
	{
		//this checking code runs on every client, not just the master client
		if (PhotonNetwork.isMasterClient)
		{
			
			// less than min players, so NO timer!
			if ( PhotonNetwork.playerList.Length < MIN_PLAYER_PER_MATCH)
			{
				// if started the timer, unstart it!
				if ( isCountdownTimerStarted){
					
					isCountdownTimerStarted=false;
					timeUntilStart=-1;
					TellOthersStopCount();
					
				}
			}
			else if(PhotonNetwork.playerList.Length == MIN_PLAYER_PER_MATCH)
			{
				if ( isCountdownTimerStarted==false){
					isCountdownTimerStarted=true;
					timeUntilStart=SECONDS_START;
				}
				
				
			}
			else if ( PhotonNetwork.playerList.Length > MIN_PLAYER_PER_MATCH){

				if ( isCountdownTimerStarted==false){
					isCountdownTimerStarted=true;
					timeUntilStart=SECONDS_START;
				}

			}
	
		}
	}


	public void TellOthersStopCount(){
		PhotonView photonView = PhotonView.Get(this);
		photonView.RPC("tell2" ,PhotonTargets.Others );
		lobbyController.StatusText.text="Waiting for "+MIN_PLAYER_PER_MATCH.ToString()+" or more players...";
	}
	
	[PunRPC]
	void tell2(PhotonMessageInfo info){
		isCountdownTimerStarted=false;
		timeUntilStart=-1;
		lobbyController.StatusText.text="Waiting for "+MIN_PLAYER_PER_MATCH.ToString()+" or more players...";
	}

	public void TellOthersToRefreshLobby()
	{
        PhotonView photonView = PhotonView.Get(this);
		photonView.RPC("refreshL" ,PhotonTargets.Others );
	}
	
	[PunRPC]
	void refreshL(PhotonMessageInfo info)
	{
		lobbyController.PopulateLobbyList();
	}

	private void TellEveryoneTime(int secsLeft)
	{
		PhotonView photonView = PhotonView.Get(this);
        photonView.RPC("sy1", PhotonTargets.Others, secsLeft);
		
		lobbyController.StatusText.text="Starting game in "+secsLeft.ToString()+"...";
	}
	
	/// <summary>
	/// Other clients copy the master's seconds into timeUntilStart, but only the master decrements
	/// it in Update, so they merely display it.
	/// </summary>
	[PunRPC]
	void sy1(int secs, PhotonMessageInfo info)
	{

        timeUntilStart = secs;
        isCountdownTimerStarted=true;
		lobbyController.StatusText.text="Starting game in "+secs.ToString()+"...";

	}


	// Update is called once per frame
	void Update()
	{
		// timeTilTimeout is pushed back only by joins, so five minutes without a new player ends
		// the session.
		if ( Time.time>timeTilTimeout)
		{
			// we are an empty room essentially, abandon ship!
			PhotonNetwork.Disconnect();
		}


		// not a valid time, go away
		if ( timeUntilStart < 0)
			return;
		
		
		if ( PhotonNetwork.isMasterClient)
		{
			if ( isCountdownTimerStarted)
			{
				timeUntilStart-=Time.deltaTime;
				
				
				// Rounding goes to the nearest second: 4.6 s shows as 5 and 0.4 s as 0, so
				// StartGame runs about half a second before the timer reaches zero.
				int secondsLeft=(int)Mathf.Round(timeUntilStart);
				
				if ( secondsLeft <0)
					secondsLeft=0;

				if ( secondsLeft==0){
					if ( !gameHasStarted){
						StartGame();
					}
					
				}
				
				 else if(secondsLeft == 5){
					// This runs on every frame that rounds to 5; roomClosed limits the property
					// write to once per countdown.
					if(PhotonNetwork.isMasterClient == true && PhotonNetwork.playerList.Length >= MIN_PLAYER_PER_MATCH && roomClosed == false){
						ExitGames.Client.Photon.Hashtable roomProps=new ExitGames.Client.Photon.Hashtable();
						roomProps.Add("password",1);
            			PhotonNetwork.room.SetCustomProperties(roomProps);
						roomClosed = true;
					}
				}
				 // Sends only when the whole-second value changes, which gives one RPC per second
				 // rather than one per frame; 0 is never sent.
				 if (secondsLeft != 0 && lastRecordedTimeLeft != secondsLeft)
				{
					
					lastRecordedTimeLeft=secondsLeft;
					TellEveryoneTime(secondsLeft);
					
				}
			}
			
		}


	}

    void StartGame()
    {
		if (PhotonNetwork.isMasterClient)
        {
			
			if ( PhotonNetwork.playerList.Length >= MIN_PLAYER_PER_MATCH)
			{
				
				gameHasStarted=true;

				// The other players plus the master give the full count, stored as both the start
				// count and the remaining count.
				int numPlayersInGame=PhotonNetwork.otherPlayers.Length+1;
				
				
				
				
				var roomProperties = new ExitGames.Client.Photon.Hashtable();
	            roomProperties.Add("PlayersStartCount", numPlayersInGame);
	            roomProperties.Add("PlayersLeftCount", numPlayersInGame);
	            PhotonNetwork.room.SetCustomProperties(roomProperties,null,false);


				// The indices 0 to 22 are shuffled by ArrayFunctions.RandomizeIntArray and stored
				// as SpawnPoint0 through SpawnPoint22.
				int[] spawns=new int[]{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22};


				spawns=ArrayFunctions.RandomizeIntArray(spawns);

	            for(int i=0;i<spawns.Length;i++)
				{
					roomProperties.Add("SpawnPoint"+i,spawns[i]);
				}


                roomProperties.Add("NumberItemsDeployed", 0);

                PhotonNetwork.room.SetCustomProperties(roomProperties,null,false);




                TellAllLoadWorld();

            }
			else
			{
				
				
				isCountdownTimerStarted=false;
				timeUntilStart=-1;
				lobbyController.StatusText.text="Waiting for "+MIN_PLAYER_PER_MATCH.ToString()+" or more players...";
				
				TellOthersStopCount();
			
				
			}
			
        }
    }



    void TellAllLoadWorld()
    {
		PhotonNetwork.LoadLevel(3);
    }

    [PunRPC]
    void startW()
    {
		gameHasStarted=true;
        Application.LoadLevel("WORLD_MP");
    }
    
    


}
