/*
 * Draws the lobby. The local player goes in the Player0 slot and the other players go in
 * LobbySlots, each with a name, a gender-based avatar and an optional tinted star. On start, it
 * makes the local nickname unique among the other players and announces any change through
 * LobbyNetworking, then fills the slots if connected. Pausing the app arms a 20-second deadline
 * after which Update disconnects from Photon; resuming disarms it.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class LobbyController : MonoBehaviour
{

    /// <summary>
    /// Slots for the other players, filled in the order of PhotonNetwork.otherPlayers; slots past
    /// the player count show Empty.
    /// </summary>
    public List<GameObject> LobbySlots = new List<GameObject>();
    public List<Texture> AvatarTextures = new List<Texture>();

    public GUIText StatusText;

    bool isMinimized = false;
	/// <summary>
	/// A value of 0 means no disconnect deadline is armed.
	/// </summary>
	float timeToDc=0;

    private void OnApplicationPause(bool pauseStatus)
    {
		if (pauseStatus)
		{
			this.timeToDc=Time.time+20;
			this.isMinimized=true;
		}
		else{
			this.timeToDc=0;
			this.isMinimized=false;
		}
        
    }

	void Update()
	{
		if ( this.timeToDc!=0 && this.timeToDc<Time.time)
		{
			// disconnect
			PhotonNetwork.Disconnect();
		}
	}

    // Use this for initialization
    void Start()
    {
        CheckChangeMyNameUnique();

		if (PhotonNetwork.connected)
		{
        	PopulateLobbyList();
		}
    }


	public Texture2D starTexture;
	public Color greenStar;
	public Color goldStar;
	public Color blackStar;

    void CheckChangeMyNameUnique()
    {
        HashSet<string> names = new HashSet<string>();
        int num = PhotonNetwork.otherPlayers.Length;
        for (int i = 0; i < num; i++)
        {
            names.Add(PhotonNetwork.otherPlayers[i].NickName);
        }

        string origName = PhotonNetwork.player.NickName;
        string name = PhotonNetwork.player.NickName;
        string nameToUse = name;
        int attempt = 0;
        // HashSet.Add returns false for a name already present, so a counter is appended until the
        // name is free: with Sam and Sam1 taken, Sam tries Sam1 and then settles on Sam2.
        while (!names.Add(nameToUse))
        {
            attempt++;
            nameToUse = name + attempt;
        }
        name = nameToUse;

        // Only a player who was renamed sets the new name and asks the other clients to redraw
        // their lobby lists.
        if (name != origName)
        {
            PhotonNetwork.playerName = name;

            //tell some networking code
            this.gameObject.GetComponent<LobbyNetworking>().TellOthersToRefreshLobby();
           
        }
    }

    /// <summary>
    /// Called on start and by LobbyNetworking when players join or leave or a refresh is requested;
    /// it rereads everything from Photon each time.
    /// </summary>
    public void PopulateLobbyList()
    {
        int num = PhotonNetwork.otherPlayers.Length;

        Debug.Log("Total other players: " + num);

		// If you are an admin, IsAdmin=1
		if(ObscuredPrefs.GetInt("IsAdmin") == 1){
			GameObject.Find("Player0").transform.FindChild("PlayerStar").GetComponent<GUITexture>().texture=starTexture;
			GameObject.Find("Player0").transform.FindChild("PlayerStar").GetComponent<GUITexture>().color=blackStar;
		}
		
		else if(PlayerPrefs.GetInt("PurchasedGreen") == 1 || PlayerPrefs.GetInt("PurchasedGold") == 1){
			// Gold wins over green, and the admin's black star above wins over both; with none of
			// these, Player0's star is left as it was.
			Color mystarColor = Color.white;

			if (PlayerPrefs.GetInt("PurchasedGold") == 1){
				mystarColor = goldStar;
			}
			else{
				mystarColor = greenStar;
			}



			GameObject.Find("Player0").transform.FindChild("PlayerStar").GetComponent<GUITexture>().texture=starTexture;
			GameObject.Find("Player0").transform.FindChild("PlayerStar").GetComponent<GUITexture>().color=mystarColor;
		}




        GameObject.Find("Player0").transform.FindChild("PlayerNameText").GetComponent<GUIText>().text = PhotonNetwork.player.NickName;

        GameObject.Find("Player0").transform.FindChild("PlayerAvatar").GetComponent<GUITexture>().texture=GetAvatarImage(PhotonNetwork.player.CustomProperties["PlayerGender"].ToString());


        int i;
        // Each other player needs a matching LobbySlots entry. i is declared outside the loop so
        // that the fill for empty slots below continues from the first unused slot.
        for (i = 0; i < num; i++)
        {
            LobbySlots[i].transform.FindChild("PlayerNameText").GetComponent<GUIText>().text = PhotonNetwork.otherPlayers[i].NickName;

            LobbySlots[i].transform.FindChild("PlayerAvatar").GetComponent<GUITexture>().texture=GetAvatarImage(
                PhotonNetwork.otherPlayers[i].CustomProperties["PlayerGender"].ToString());


			// A StarColor of none clears the star; green, gold and black each pick a tint, and any
			// other value gets a white star.
			string theirStarColor=PhotonNetwork.otherPlayers[i].CustomProperties["StarColor"].ToString();
			if ( theirStarColor!="none"){

				Color myColor=Color.white;

				if ( theirStarColor=="green"){
					myColor=greenStar;
				}
				else if ( theirStarColor=="gold"){
					myColor=goldStar;
				}
				else if ( theirStarColor=="black"){
					myColor=blackStar;
				}

				LobbySlots[i].transform.FindChild("PlayerStar").GetComponent<GUITexture>().texture=starTexture;
				
				LobbySlots[i].transform.FindChild("PlayerStar").GetComponent<GUITexture>().color=myColor;

			}
			else{
				LobbySlots[i].transform.FindChild("PlayerStar").GetComponent<GUITexture>().texture=null;
			}

        }

        if (i < LobbySlots.Count)
        {
            for (; i < LobbySlots.Count; i++)
            {
                LobbySlots[i].transform.FindChild("PlayerNameText").GetComponent<GUIText>().text = "Empty";

                LobbySlots[i].transform.FindChild("PlayerAvatar").GetComponent<GUITexture>().texture = GetAvatarImage(string.Empty);
                LobbySlots[i].transform.FindChild("PlayerStar").GetComponent<GUITexture>().texture = null;

            }
        }

    }

    /// <summary>
    /// Index 1 is male and 2 is female; index 0 is the fallback for any other value, including the
    /// empty string used for empty slots.
    /// </summary>
    Texture GetAvatarImage(string typeAvatar)
    {
        if ( typeAvatar == "male")
        {
            return AvatarTextures[1];
        }
        else if (typeAvatar == "female")
        {
            return AvatarTextures[2];
        }
       
        return AvatarTextures[0];
    }
}
