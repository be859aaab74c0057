/*
 * Checks the title-screen menu and the steps from it into a game: stored app settings, connection
 * status, guest names, idle disconnect, the gender and mode controls, creating or joining rooms,
 * the equipment panel, key redemption, and the plays prompt. Most tests open the menu through Menu
 * or Lobby from Play, optionally with a setup action for prefs or server state. They then drive it
 * with SendMessage("ButtonAction"), Host.Click and Host.Frame or Host.Run. One theory answers the
 * key check through a throwaway local HTTP listener.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void AppSettings_StoresFields_DropsLeftoverConnection_WakesMemoryOnce()
	{
		Scenes.Setup();
		// A connection left open before the title screen loads must be dropped by that screen.
		PhotonNetwork.ConnectUsingSettings("1.96");
		Host.LoadLevel("Titlescreen");
		Assert.False(PhotonNetwork.connected);
		Assert.Equal("1", PlayerPrefs.GetString("AppIsFree"));
		Assert.Equal("ads-on", PlayerPrefs.GetString("AppAdsString"));
		Assert.Equal("Last Man Standing", PlayerPrefs.GetString("AppGameName"));
		Assert.Equal("v1.96 Alpha", Text("VersionText"));
		Assert.NotNull(MultiplayerMemory.instance);
		// Loading the title screen a second time must still leave exactly one active MEMORY
		// object.
		Host.LoadLevel("Titlescreen");
		Assert.Single(Host.Objects, o => o.name == "MEMORY" && o.activeInHierarchy);
	}

	[Fact]
	public void Connect_ShowsStatus_GivesGuestName_AndMode()
	{
		Scenes.Setup();
		Host.LoadLevel("Titlescreen");
		// The first frame only reports that a connection is in progress; the next frame reports it
		// done.
		Host.Frame();
		Assert.Equal("Connecting...", Text("ServerStatusText"));
		Host.Frame();
		Assert.Equal("Connected online.", Text("ServerStatusText"));
		// Without a saved name, a guest name of "Guest" plus digits is stored and copied into the
		// name field.
		Assert.Matches("^Guest[0-9]+$", ObscuredPrefs.GetString("PlayerName"));
		Assert.Equal(ObscuredPrefs.GetString("PlayerName"), Find("NameField").GetComponent<InputField>().text);
		Assert.Equal("Last man standing", Text("GameModeText"));
		Assert.Equal("lms", Panel.currentMode);
	}

	[Fact]
	public void Connect_KeepsSavedName()
	{
		Menu(() => ObscuredPrefs.SetString("PlayerName", "Zed"));
		Assert.Equal("Zed", Text("NameText"));
	}

	[Fact]
	public void Connect_Refused_SaysFailed()
	{
		Menu(() => PhotonServer.Refuse = true);
		Assert.Equal("Connection failed.", Text("ServerStatusText"));
	}

	[Fact]
	public void Menu_Idle45Seconds_Disconnects_AndShowsPanel()
	{
		Menu();
		// Still connected at 44 seconds; disconnected by 46.
		Host.Run(44);
		Assert.True(PhotonNetwork.connected);
		Host.Run(2);
		Assert.False(PhotonNetwork.connected);
		Assert.Equal(1, Count("DisconnectedPanel(Clone)"));
	}

	[Fact]
	public void GenderCellAndModeButton_SetPanelAndPrefs()
	{
		Menu();
		Find("FemaleCell").SendMessage("ButtonAction");
		Assert.Equal("female", Panel.currentGender);
		Assert.Equal("female", PlayerPrefs.GetString("CurrentGameGender"));
		// The text is blanked first, so the assertion proves that the button rewrote it.
		Find("GameModeText").GetComponent<GUIText>().text = "";
		Find("GameModeButton").SendMessage("ButtonAction");
		Assert.Equal("Last man standing", Text("GameModeText"));
		Assert.Equal("lms", PlayerPrefs.GetString("CurrentMode"));
	}

	[Fact]
	public void CreateNewGame_SetsProperties_CreatesOpenRoom_LoadsLobby()
	{
		Lobby("Ann");
		// Lobby("Ann") with no gender is expected to give "male", store it in PlayerPrefs and set
		// the fresh-player properties.
		ExitGames.Client.Photon.Hashtable props = PhotonNetwork.player.CustomProperties;
		Assert.Equal("male", props["PlayerGender"]);
		Assert.Equal("male", PlayerPrefs.GetString("CurrentGameGender"));
		Assert.Equal(true, props["IsAlive"]);
		Assert.Equal(-1, props["PositionKilled"]);
		Assert.Equal("none", props["StarColor"]);
		Assert.Equal("Ann", PhotonNetwork.player.NickName);
		// The new room holds 25 players, matching the lobby's rows Player0 to Player24.
		Assert.Equal(25, PhotonNetwork.room.MaxPlayers);
		Assert.Equal(0, PhotonNetwork.room.CustomProperties["password"]);
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Equal("LOBBY", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(1, 1, 1, "black")]
	[InlineData(0, 1, 1, "gold")]
	[InlineData(0, 0, 1, "green")]
	public void CreateNewGame_StarColor_FollowsAdminAndPurchases(int admin, int gold, int green, string color)
	{
		// The admin flag beats both purchases, and gold beats green.
		Lobby("Ann", null, () =>
		{
			ObscuredPrefs.SetInt("IsAdmin", admin);
			PlayerPrefs.SetInt("PurchasedGold", gold);
			PlayerPrefs.SetInt("PurchasedGreen", green);
		});
		Assert.Equal(color, PhotonNetwork.player.CustomProperties["StarColor"]);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void CreateNewGame_JoinsAnOpenRoom_OrCreatesOne(int password, bool joins)
	{
		Room room = null;
		Lobby("Ann", null, () =>
		{
			// A room with password 0 must be joined, with Bob staying master. With password 1 it
			// must be skipped and a new room created, with Ann as master.
			room = PhotonServer.AddRoom("waiting", new ExitGames.Client.Photon.Hashtable { { "password", password } });
			PhotonServer.AddClient("Bob", Props("male", "none"), room);
		});
		Assert.Equal(joins, PhotonNetwork.room == room);
		Assert.Equal(!joins, PhotonNetwork.isMasterClient);
		Assert.Equal("LOBBY", Application.loadedLevelName);
	}

	[Fact]
	public void EquipPanel_ShowsItems_OpensDetails_TakesOff()
	{
		// The equipment string has five entries split by "|", each with three numbers split by
		// ";".
		Menu(() => ClientMemory.Set("EquipItems", "4;1;50|0;0;0|0;0;0|0;0;0|3;1;0"));
		GUITexture image = Find("EquipCellItemImage 0").GetComponent<GUITexture>();
		Assert.Equal(InventoryItemList.getItemClass("Jacket").ItemTexture, image.texture);
		GameObject bar = Find("CellHealthBarHolder 0");
		// Slot 0 must show a Jacket whose health bar is scaled to half of 0.0491675.
		Assert.Equal(0.5f * 0.0491675f, bar.transform.FindChild("CellHealthBar").localScale.x, 5);
		Assert.False(Find("CellHealthBarHolder 4") != null, "a cap does not wear out");
		// Slot 5 lies past the five entries, so it shows no item.
		Assert.Null(Find("EquipCellItemImage 5").GetComponent<GUITexture>().texture);

		// A click at (10,10) opens the item's details; the click at (610,110) is expected to take
		// the item off.
		Host.Click(new Vector3(10, 10, 0));
		Host.Frame();
		Assert.Equal("Jacket", Text("ItemNameText"));
		Host.Click(new Vector3(610, 110, 0));
		Host.Frame();
		Assert.Equal(0, Count("ItemDetails Equip(Clone)"));
		// Taking the item off empties slot 0, appends the Jacket as the last bag item, clears the
		// image and destroys the health bar.
		Assert.Equal("empty", InventoryItemFunctions.GetEquipItems()[0].ItemName);
		Assert.Equal("Jacket", InventoryItemFunctions.ParseInventoryItemsFromString(ClientMemory.GetString("BagItems")).Last().ItemName);
		Assert.Null(image.texture);
		Assert.Null(Find("CellHealthBarHolder 0"));
	}

	[Theory]
	[InlineData(false, "Failed.  No internet access.")]
	[InlineData(true, "Failed.  Expired key.")]
	public void RedeemKey_AnswersByOnlineTime_ExpiryStaysInForce(bool online, string message)
	{
		// Port 0 lets the system pick a free port. The task answers one HTTP request with 200 and
		// a Date header set to the current time.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Task serving = Task.Run(() =>
		{
			using (TcpClient client = server.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				stream.Read(new byte[4096], 0, 4096);
				byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + DateTime.UtcNow.ToString("r") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
				stream.Write(answer, 0, answer.Length);
			}
		});
		try
		{
			// An empty URL stands for no internet access. Otherwise the key check reads the
			// current time from the local listener and finds "alpha1" expired.
			Scenes.TimeServerUrl = online ? "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/" : "";
			Menu();
			Find("RedeemCodeField").GetComponent<InputField>().text = "alpha1";
			Find("RedeemKeyButton").SendMessage("ButtonAction");
			Assert.Equal(message, Text("FinishMessageText"));
			Assert.Null(Find("RedeemHolder"));
			// Neither answer may grant unlimited play time.
			Assert.Equal(0, ObscuredPrefs.GetInt("UnlimitedPlayTime"));
		}
		finally
		{
			// Resets the URL so that later tests never reach the stopped listener.
			Scenes.TimeServerUrl = "";
			server.Stop();
		}
	}

	[Theory]
	[InlineData("yes", 1)]
	[InlineData("no", 0)]
	public void GetPlays_YesOpensShop_BothCloseThePrompt(string button, int shops)
	{
		Menu();
		// Both answers must remove the object tagged PlaysPanel; only "yes" must open exactly one
		// shop.
		Find(button).SendMessage("ButtonAction");
		Assert.Null(GameObject.FindWithTag("PlaysPanel"));
		Assert.Equal(shops, Count("Shop(Clone)"));
	}
}
