/*
 * Checks the lobby scene end to end. Each test enters it through Lobby, optionally with a name, a
 * gender and a setup action whose effects the assertions expect to be in place on entry. It then
 * moves simulated time with Host.Frame or Host.Run and adds or removes clients on the fake
 * PhotonServer. Results are read from the list rows found by Slot, the textures and colors on
 * LobbyController, the RPCs captured by Sent, and the room's custom properties. In these tests a
 * room "password" of 0 means the room still takes players and 1 means it is closed.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static Play;

public class LobbyTests
{
	/// <summary>
	/// Looked up again on each access, so it always reads the controller of the scene loaded at
	/// that moment.
	/// </summary>
	static LobbyController Controller { get { return Find("LOBBY").GetComponent<LobbyController>(); } }
	/// <summary>
	/// List rows are objects named Player0 up to Player24, and the assertions expect row 0 to hold
	/// the local player.
	/// </summary>
	static Transform Slot(string name, string part) { return Find(name).transform.FindChild(part); }

	[Fact]
	public void LobbyList_MakesNameUnique_ShowsPlayersAndEmptySlots()
	{
		// Bob is already in an open room, so the local request for "Bob" is expected to become
		// "Bob1". Avatars are expected as follows: AvatarTextures[2] for "female", [1] for "male"
		// and [0] for an empty row.
		Lobby("Bob", "female", () => PhotonServer.AddClient("Bob", Props("male", "gold"), PhotonServer.AddRoom("open", new ExitGames.Client.Photon.Hashtable { { "password", 0 } })));
		Assert.Equal("Bob1", PhotonNetwork.playerName);
		// Single fails on zero or on several "refreshL" messages, so the lobby must announce
		// itself to the others exactly once.
		Assert.Equal(PhotonTargets.Others, Sent("refreshL").Single().target);
		Assert.Equal("Bob1", Slot("Player0", "PlayerNameText").GetComponent<GUIText>().text);
		Assert.Equal(Controller.AvatarTextures[2], Slot("Player0", "PlayerAvatar").GetComponent<GUITexture>().texture);
		Assert.Equal("Bob", Slot("Player1", "PlayerNameText").GetComponent<GUIText>().text);
		Assert.Equal(Controller.AvatarTextures[1], Slot("Player1", "PlayerAvatar").GetComponent<GUITexture>().texture);
		Assert.Equal(Controller.starTexture, Slot("Player1", "PlayerStar").GetComponent<GUITexture>().texture);
		Assert.Equal(Controller.goldStar, Slot("Player1", "PlayerStar").GetComponent<GUITexture>().color);
		// Two players fill rows 0 and 1, and the rows after them must show the empty state.
		foreach (string empty in new[] { "Player2", "Player3", "Player4" })
		{
			Assert.Equal("Empty", Slot(empty, "PlayerNameText").GetComponent<GUIText>().text);
			Assert.Equal(Controller.AvatarTextures[0], Slot(empty, "PlayerAvatar").GetComponent<GUITexture>().texture);
		}
	}

	[Theory]
	[InlineData("green")]
	[InlineData("black")]
	[InlineData("none")]
	public void LobbyList_OtherPlayersStars_ByTheirColor_NoneOnceEmpty(string star)
	{
		Lobby();
		PhotonPlayer kai = PhotonServer.AddClient("Kai", Props("male", "black"));
		Host.Frame();
		// Kai's black star must be cleared when he leaves, or it would stay on row 1 for whoever
		// takes it next.
		PhotonServer.RemoveClient(kai);
		Host.Frame();
		Assert.Null(Slot("Player1", "PlayerStar").GetComponent<GUITexture>().texture);
		PhotonServer.AddClient("Cy", Props("male", star));
		Host.Frame();
		GUITexture shown = Slot("Player1", "PlayerStar").GetComponent<GUITexture>();
		// For "none" this still picks blackStar, but the color is only checked when a star is
		// shown.
		Color expected = star == "green" ? Controller.greenStar : Controller.blackStar;
		Assert.Equal(star == "none" ? null : Controller.starTexture, shown.texture);
		if (star != "none") Assert.Equal(expected, shown.color);
	}

	[Fact]
	public void LobbyList_OwnStar_ByPurchaseOrAdmin()
	{
		// A gold purchase is read from plain PlayerPrefs.
		Lobby("Ann", null, () => PlayerPrefs.SetInt("PurchasedGold", 1));
		Assert.Equal(Controller.goldStar, Slot("Player0", "PlayerStar").GetComponent<GUITexture>().color);
		// The admin flag is read through ObscuredPrefs rather than PlayerPrefs.
		Lobby("Ann", null, () => ObscuredPrefs.SetInt("IsAdmin", 1));
		Assert.Equal(Controller.starTexture, Slot("Player0", "PlayerStar").GetComponent<GUITexture>().texture);
		Assert.Equal(Controller.blackStar, Slot("Player0", "PlayerStar").GetComponent<GUITexture>().color);
		// The black tint must land on the star only, never on the avatar beside it.
		Assert.NotEqual(Controller.blackStar, Slot("Player0", "PlayerAvatar").GetComponent<GUITexture>().color);
	}

	[Fact]
	public void LobbyList_FiveOthers_AllListed()
	{
		Lobby();
		// Five others plus the local player fill rows 0 to 5. P5 landing in row 5 means the others
		// follow the local player in join order.
		for (int i = 1; i <= 5; i++) PhotonServer.AddClient("P" + i, Props("male", "none"));
		Host.Frame();
		Assert.Equal("P5", Slot("Player5", "PlayerNameText").GetComponent<GUIText>().text);
		// Row 24, the last of the 25, stays empty.
		Assert.Equal("Empty", Slot("Player24", "PlayerNameText").GetComponent<GUIText>().text);
	}

	[Fact]
	public void Countdown_StartsAtTwo_ClosesRoomAt5s_StartsTheWorld()
	{
		Lobby();
		Assert.Equal("Waiting for 2 or more players...", Controller.StatusText.text);
		PhotonServer.AddClient("Rival", Props("female", "none"));
		// With a second player present, one second in gives 59, so the countdown starts at 60.
		// Each "sy1" RPC carries the seconds left to the other clients.
		Host.Run(1);
		Assert.Equal("Starting game in 59...", Controller.StatusText.text);
		Assert.Contains(Sent("sy1"), s => (int)s.args[0] == 59 && s.target == PhotonTargets.Others);
		// At 54 seconds, with 6 left, the room must still be open.
		Host.Run(53);
		Assert.Equal(0, PhotonNetwork.room.CustomProperties["password"]);
		// At 55.5 seconds the room must have closed, and the RPC for 5 seconds left must have been
		// sent.
		Host.Run(1.5f);
		Assert.Equal(1, PhotonNetwork.room.CustomProperties["password"]);
		Assert.Contains(Sent("sy1"), s => (int)s.args[0] == 5);
		// At 60.5 seconds the world level (server level 3) is loaded, and the room records the
		// start data. SpawnPoint0 to SpawnPoint22, once sorted, must equal 0 to 22, so each spawn
		// index is dealt exactly once.
		Host.Run(5);
		Assert.Equal("WORLD_MP", Application.loadedLevelName);
		Assert.Equal(3, PhotonServer.Level);
		ExitGames.Client.Photon.Hashtable room = PhotonNetwork.room.CustomProperties;
		Assert.Equal(2, room["PlayersStartCount"]);
		Assert.Equal(2, room["PlayersLeftCount"]);
		Assert.Equal(Enumerable.Range(0, 23), Enumerable.Range(0, 23).Select(i => (int)room["SpawnPoint" + i]).OrderBy(i => i));
		Assert.Equal(100, MultiplayerMemory.instance.HealthAmount);
	}

	[Fact]
	public void Joined_MastersStart_BringsThisClientIntoTheWorld()
	{
		// The setup lets Ann join an open room that Bob and Cy are already in, so she does not
		// start the game herself.
		PhotonPlayer bob = null;
		Lobby("Ann", null, () =>
		{
			Room open = PhotonServer.AddRoom("open", new ExitGames.Client.Photon.Hashtable { { "password", 0 } });
			bob = PhotonServer.AddClient("Bob", Props("male", "none"), open);
			PhotonServer.AddClient("Cy", Props("male", "none"), open);
		});
		// The server's level change stands in for the master starting the game, which this client
		// must follow into WORLD_MP and spawn its own player for.
		PhotonServer.LoadLevel(3);
		Host.Frame();
		Assert.Equal("WORLD_MP", Application.loadedLevelName);
		Assert.NotNull(Me);
		// Bob leaving mid-game must raise no errors, and the count must drop from 3 to 2.
		PhotonServer.RemoveClient(bob);
		Host.Frame();
		Assert.Empty(Host.Errors);
		Assert.Equal("Players remaining: 2", Text("PlayersLeftText"));
	}

	[Fact]
	public void Countdown_StopsBelowTwo_AndReopensRoom()
	{
		Lobby();
		PhotonPlayer rival = PhotonServer.AddClient("Rival", Props("female", "none"));
		// 56 seconds in, the room has been closed for the final seconds.
		Host.Run(56);
		Assert.Equal(1, PhotonNetwork.room.CustomProperties["password"]);
		// Dropping below two players must stop the countdown, send "tell2" once and reopen the
		// room.
		PhotonServer.RemoveClient(rival);
		Host.Frame();
		Assert.Equal("Waiting for 2 or more players...", Controller.StatusText.text);
		Assert.Single(Sent("tell2"));
		Assert.Equal(0, PhotonNetwork.room.CustomProperties["password"]);
		// Ten more seconds pass the point where the old countdown would have ended, yet the level
		// must stay LOBBY.
		Host.Run(10);
		Assert.Equal("LOBBY", Application.loadedLevelName);
	}

	[Fact]
	public void Lobby_Idle300Seconds_Disconnects_AndShowsPanel()
	{
		Lobby();
		// Still connected at 299 seconds; disconnected by 301.
		Host.Run(299);
		Assert.True(PhotonNetwork.connected);
		Host.Run(2);
		Assert.False(PhotonNetwork.connected);
		// Scene syncing is switched off so that a master's later level load does not pull this
		// disconnected client along.
		Assert.False(PhotonNetwork.automaticallySyncScene);
		Assert.Equal(1, Count("DisconnectedPanel(Clone)"));
	}

	[Fact]
	public void Lobby_FailedConnect_GoesBackToTitlescreen()
	{
		Lobby();
		// Sends the failure callback straight to the scene's scripts instead of making a real
		// connection fail.
		Host.Broadcast("OnFailedToConnectToPhoton");
		Host.Frame();
		Assert.Equal("Titlescreen", Application.loadedLevelName);
	}
}
