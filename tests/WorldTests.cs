/*
 * Checks the match flow from the player's side: spawning, the disconnected panel, the win and
 * death windows, leavers and the alive count, backgrounding, weapon and chat messages, radiation,
 * vitals, coin payouts, the LMS stats list and ad timing. Tests reach a state through Play's Menu
 * or World helpers and act as rivals by replaying properties and RPCs through PhotonServer. They
 * check both the scene and the RPCs recorded by Sent, and read coins and ad messages back from
 * ObscuredPrefs, PlayerPrefs and captured console output.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class WorldTests
{
	[Theory]
	[InlineData("male", "MaleCharacter", "MaleOutfit")]
	[InlineData("female", "FemaleCharacter", "FemaleOutfit")]
	public void Spawn_CharacterByGender_AtSpawnPoint_DressedFromOutfit(string gender, string character, string outfit)
	{
		// The outfit pref is written before the title screen loads, so it is in place when the
		// character is dressed. Cap is in the list and gets turned on; Jacket is not and stays
		// off.
		World(gender, 1, () => ObscuredPrefs.SetString(outfit, "Cap,Jeans"));
		Assert.StartsWith(character + "(Clone)", Me.name);
		Assert.Contains(Find("PlayerSpawns").GetComponent<PlayerSpawnPoints>().Spawns, s => s.transform.position == Me.transform.position);
		Assert.True(Me.GetComponent<Rigidbody>().useGravity);
		Transform clothes = Me.transform.FindChild("PlayerVisuals").FindChild("CosmeticHolder");
		Assert.True(clothes.FindChild("Cap").gameObject.activeSelf);
		Assert.False(clothes.FindChild("Jacket").gameObject.activeSelf);
		// Ann plus one rival gives two players remaining.
		Assert.Equal("Players remaining: 2", Text("PlayersLeftText"));
		Assert.NotNull(Find("LMS_STATS"));
	}

	[Fact]
	public void World_NotConnected_ShowsDisconnectedPanel()
	{
		Scenes.Setup();
		Host.LoadLevel("Loading");
		// Going from the loading scene straight to level 3 skips the lobby, so no connection has
		// been made.
		Application.LoadLevel(3);
		Host.Frame();
		Assert.Equal(1, Count("DisconnectedPanel(Clone)"));
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void RivalDies_AliveCountShown_LastOneAliveWins(int rivals)
	{
		// With one rival, its death leaves Ann as the last one alive, so the win window appears.
		// With two rivals, one is still alive, so there is no win and the count of three drops to
		// 2.
		PhotonPlayer[] others = World(null, rivals);
		Dies(others[0]);
		Assert.Equal(rivals == 1 ? 1 : 0, Count("Win(Clone)"));
		if (rivals == 2)
		{
			Assert.Equal("Players remaining: 2", Text("PlayersLeftText"));
			return;
		}
		// After the win, input is paused and the player manager is gone. Once the rival leaves,
		// one ste RPC goes to All, 500 coins are paid, IsReady and KilledBy are reset, and the
		// stats are marked as restarting.
		Assert.True(GameController.instance.pausedInput);
		Assert.Null(Find("_PlayerManager"));
		PhotonServer.RemoveClient(others[0]);
		Host.Frame();
		Assert.Equal(PhotonTargets.All, Sent("ste").Single().target);
		Assert.Equal(500, ObscuredPrefs.GetInt("GameCoins"));
		Assert.Equal(false, PhotonNetwork.player.CustomProperties["IsReady"]);
		Assert.Equal("Nature", PhotonNetwork.player.CustomProperties["KilledBy"]);
		Assert.True(Find("LMS_STATS").GetComponent<LmsStats>().IsGameRestarting);
	}

	[Fact]
	public void Leaver_LowersLeftCount_AndItsRank()
	{
		PhotonPlayer[] rivals = World(null, 2);
		PhotonServer.RemoveClient(rivals[0]);
		Host.Frame();
		LmsStats stats = Find("LMS_STATS").GetComponent<LmsStats>();
		// Three players less the one who left gives 2. The leaver is recorded with rank 3, the
		// lowest place in a three-player match.
		Assert.Equal(2, PhotonNetwork.room.CustomProperties["PlayersLeftCount"]);
		Assert.Equal(3, stats.PlayerKilledRank[stats.PlayerIds.IndexOf(rivals[0].ID)]);
		Assert.Equal("Players remaining: 2", Text("PlayersLeftText"));
	}

	[Fact]
	public void Minimized40Seconds_Disconnects_ShowsPanelAndInterstitial()
	{
		World();
		// The 10 seconds paused, followed by 40 running, keeps the connection, so time in the
		// background does not add up across separate pauses. A single pause of 41 seconds then
		// exceeds the 40-second limit and disconnects.
		Host.Pause(true);
		Host.Run(10);
		Host.Pause(false);
		Host.Run(40);
		Assert.True(PhotonNetwork.connected);
		Host.Pause(true);
		string ads = Output(() => Host.Run(41));
		Assert.False(PhotonNetwork.connected);
		Assert.Equal(1, Count("DisconnectedPanel(Clone)"));
		Assert.Null(Find("INPLAY"));
		Assert.Contains("interstitial shown", ads);
	}

	[Fact]
	public void HeldWeapon_ToldToOthers_ShownOnTheirCopyWithFlash()
	{
		PhotonPlayer rival = World()[0];
		// The local change is sent only to Others, carrying the local view id and the weapon name.
		Find("MULTIPLAYER").GetComponent<GameNetworking>().UpdatePlayerWeapon("Rifle");
		PhotonServer.SentRpc sent = Sent("wep").Single();
		Assert.Equal(new object[] { Me.GetComponent<PhotonView>().viewID, "Rifle" }, sent.args);
		Assert.Equal(PhotonTargets.Others, sent.target);
		GameObject other = OtherCharacter(rival);
		int id = other.GetComponent<PhotonView>().viewID;
		// Replaying the same RPC from the rival equips the rival's copy, including a flash named
		// after its view id.
		PhotonServer.Rpc(rival, Scenes.MultiplayerView, "wep", id, "Rifle");
		Assert.NotNull(other.transform.FindChild("WeaponHolder").FindChild("Rifle").FindChild(id.ToString()).GetComponent<ParticleSystem>());
	}

	[Fact]
	public void Chat_SendsNameCoordsAndText_ToLogAndOthers()
	{
		World();
		Chat("hello");
		string line = ChatFunctions.ChatLog.Last();
		// The line is the name, then whole-number X and Z coordinates, then the text. That same
		// string is logged, sent as the c RPC and shown in the chat text, and the input box is
		// then cleared.
		Assert.Matches("^Ann: X: [0-9]+ Z: [0-9]+: hello$", line);
		Assert.Equal(line, Sent("c").Single().args[0]);
		Assert.EndsWith(line, Text("ChatText"));
		Assert.Equal("", Find("InputChat").GetComponent<InputField>().text);
	}

	/// <summary>
	/// Integer rows stand for a string of that many x characters: 80 is sent, while 81, an empty
	/// message and a whitespace-only message are refused.
	/// </summary>
	[Theory]
	[InlineData("", false)]
	[InlineData(" ", false)]
	[InlineData(81, false)]
	[InlineData(80, true)]
	public void Chat_RefusesEmptySpaceAndOver80(object message, bool sent)
	{
		World();
		Chat(message is int ? new string('x', (int)message) : (string)message);
		Assert.Equal(sent, Sent("c").Any());
	}

	[Fact]
	public void Chat_Cooldown5Seconds()
	{
		World();
		// The second message within five seconds is refused with a notice and left in the input
		// box. After 5.1 seconds it goes through, giving two c RPCs in total.
		Chat("one");
		Chat("two");
		Assert.Equal("You typed too fast, please wait..", ChatFunctions.ChatLog.Last());
		Assert.Equal("two", Find("InputChat").GetComponent<InputField>().text);
		Host.Run(5.1f);
		Chat("two");
		Assert.Equal(2, Sent("c").Length);
	}

	[Fact]
	public void Chat_SelectSwapsBackground_ReceivedLinePlaysSound()
	{
		PhotonPlayer rival = World()[0];
		ChatController chat = Find("InputChat").GetComponent<ChatController>();
		// Selecting the input swaps in the dark background and shows the send button; deselecting
		// reverses both. A c RPC received from a rival is logged and plays the chat sound.
		chat.OnSelect(null);
		Assert.Equal("Images/GUI/blackTrans 1", Find("InputChat").GetComponent<Image>().overrideSprite.name);
		Assert.True(chat.sendButton.activeSelf);
		chat.OnDeselect(null);
		Assert.Equal("Images/GUI/Transparent 1", Find("InputChat").GetComponent<Image>().overrideSprite.name);
		Assert.False(chat.sendButton.activeSelf);
		PhotonServer.Rpc(rival, Scenes.MultiplayerView, "c", "Rival1: hi");
		Assert.Equal("Rival1: hi", ChatFunctions.ChatLog.Last());
		Assert.True(Find("MULTIPLAYER").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void Radiation_Shrinks_ShowsTimeAndWarning_MasterSyncsShrinkTime()
	{
		PhotonPlayer rival = World()[0];
		RadiationController rad = Find("RAD CONTROLLER").GetComponent<RadiationController>();
		// After 30 seconds the radius is 1500 minus 14.5 per unit of currentShrinkTime, one minute
		// remains, a warning is in chat and no srt has been sent yet. By 61 seconds one srt has
		// gone to Others with a time between 60 and 64, and an incoming srt overwrites
		// currentShrinkTime.
		Host.Run(30);
		Assert.Equal(1500 - 14.5f * rad.currentShrinkTime, Minimap.instance.radiationRadius, 1);
		Assert.Equal("Time remaining: 1 mins", Text("TimeLeft"));
		Assert.Contains("WARNING: The radiation fog is approaching..", ChatFunctions.ChatLog);
		Assert.Empty(Sent("srt"));
		Host.Run(31);
		PhotonServer.SentRpc sync = Sent("srt").Single();
		Assert.Equal(PhotonTargets.Others, sync.target);
		Assert.InRange((float)sync.args[0], 60, 64);
		PhotonServer.Rpc(rival, Scenes.MultiplayerView, "srt", 10f);
		Assert.Equal(10f, rad.currentShrinkTime);
	}

	[Fact]
	public void Radiation_DamagesRadiationThenHealth_AndKillsOnce()
	{
		World();
		RadiationController rad = Find("RAD CONTROLLER").GetComponent<RadiationController>();
		// Places the player 3 units short of fogDistance from the center, where the test expects
		// radiation to apply.
		Me.transform.position = rad.center + new Vector3(rad.fogDistance - 3, 0, 0);
		Host.Run(0.04f, 0.02f);
		Assert.NotEqual(Color.white, Find("Sky Dome").GetComponent<TOD_Sky>().Day.SkyColor.colorKeys[0].color);
		// The radiation value is used up before health: after 10 seconds it is 40 to 60 with
		// health still at 100, after 40 seconds it is 0 with health partly lost, and after 70
		// seconds health is 0. There is one death window, one announcement and 125 coins.
		Host.Run(10);
		Assert.True(Find("_PlayerManager").GetComponent<Player>().IsInRadiation);
		Assert.Equal(rad.fullFogColor, RenderSettings.fogColor);
		Assert.InRange(PlayerFunctions.GetPlayerRadiation(), 40, 60);
		Assert.Equal(100, PlayerFunctions.GetPlayerHealth());
		Host.Run(30);
		Assert.Equal(0, PlayerFunctions.GetPlayerRadiation());
		Assert.InRange(PlayerFunctions.GetPlayerHealth(), 1, 99);
		Host.Run(30);
		Assert.Equal(0, PlayerFunctions.GetPlayerHealth());
		Assert.Equal(1, Count("Death(Clone)"));
		Assert.Single(ChatFunctions.ChatLog, "You died from radiation!");
		Assert.Equal(125, ObscuredPrefs.GetInt("GameCoins"));
	}

	/// <summary>
	/// Hunger 90 + 50 is capped at 100, Thirst 10 − 50 is floored at 0, and Radiation cannot go
	/// below 0. Temperature's cap depends on hot: 190 + 20 while hot gives 200, 150 + 20 while not
	/// hot gives 100, and 150 − 160 gives 0.
	/// </summary>
	[Theory]
	[InlineData("Hunger", 90, 50, false, 100)]
	[InlineData("Thirst", 10, -50, false, 0)]
	[InlineData("Stamina", 50, 25, false, 75)]
	[InlineData("Radiation", 0, -1, false, 0)]
	[InlineData("Temperature", 40, 10, true, 100)]
	[InlineData("Temperature", 190, 20, true, 200)]
	[InlineData("Temperature", 150, 20, false, 100)]
	[InlineData("Temperature", 150, -160, true, 0)]
	public void Vitals_StayInTheirRange(string vital, int start, int add, bool hot, int expected)
	{
		Menu();
		// Setter, adder and getter are found by name as SetPlayer, AddPlayer or GetPlayer plus the
		// vital. Temperature's adder is called directly because it also takes the hot flag.
		typeof(PlayerFunctions).GetMethod("SetPlayer" + vital).Invoke(null, new object[] { start });
		object result = vital == "Temperature" ? PlayerFunctions.AddPlayerTemperature(add, hot)
			: typeof(PlayerFunctions).GetMethod("AddPlayer" + vital).Invoke(null, new object[] { add });
		Assert.Equal(expected, Convert.ToInt32(result));
		Assert.Equal(expected, (int)typeof(PlayerFunctions).GetMethod("GetPlayer" + vital).Invoke(null, null));
	}

	[Theory]
	[InlineData("fire", true)]
	[InlineData("Bob", false)]
	public void Health0_OpensDeathWindow_AnnouncesFireAndRadiationOnly(string cause, bool announced)
	{
		World();
		// Health starts full, so +20 stays at 100, and −103 clamps to 0.
		Assert.Equal(100, PlayerFunctions.AddPlayerHealth(20, cause));
		Assert.Equal(0, PlayerFunctions.AddPlayerHealth(-103, cause));
		Assert.Equal(0, Me.GetComponent<PlayerCombat>().Health);
		Assert.Equal(0, Find("HealthBar").transform.localScale.x);
		Assert.Equal(cause, PlayerPrefs.GetString("KilledByName"));
		Assert.Equal(1, Count("Death(Clone)"));
		Assert.False(Me.GetComponent<ThirdPersonUserControl>().enabled);
		// Only the fire death is announced, both in the local log and to others; a death caused by
		// a named player is not.
		Assert.Equal(announced, ChatFunctions.ChatLog.Contains("You died from " + cause + "!"));
		Assert.Equal(announced, Sent("c").Any(s => (string)s.args[0] == "Ann has been killed by " + cause + "!"));
		// A further radiation hit after death leaves health at 0 and produces no second death
		// window and no announcement.
		Assert.Equal(0, PlayerFunctions.AddPlayerHealth(-5, "radiation"));
		Assert.Equal(1, Count("Death(Clone)"));
		Assert.DoesNotContain("You died from radiation!", ChatFunctions.ChatLog);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	public void DeathWindow_ShowsStats_PaysCoins_TellsOthers(int rivals, bool canSpectate)
	{
		World(null, rivals);
		// The kill and damage figures are set before death, so the death window reads them from
		// the player's properties.
		PhotonNetwork.player.SetCustomProperties(new Hashtable { { "PlayerKills", 2 }, { "DamageDealt", 40 } });
		PlayerFunctions.AddPlayerHealth(-100, "Bob");
		Host.Frame();
		Assert.Equal("You was killed by Bob", Text("PositionKilledText"));
		Assert.Equal("You killed 2 players, dealing 40 damage.", Text("KilledPlayersText"));
		Assert.Matches("^You survived 0 mins [0-9] secs\\.$", Text("SurvivedTimeText"));
		Assert.Equal("You got 475 coins!", Text("EarnedCoinsText"));
		Assert.Equal(475, ObscuredPrefs.GetInt("GameCoins"));
		Assert.Equal(false, PhotonNetwork.player.CustomProperties["IsAlive"]);
		Assert.Equal(PhotonTargets.Others, Sent("pd").Single().target);
		// Spectating is offered only when another player is still alive; with two rivals, one
		// remains after Ann dies.
		Assert.Equal(canSpectate, GameObject.FindWithTag("DeathWindow").GetComponent<DeathWindowPrefab>().SpectateButton.activeSelf);
		Assert.Null(Find("INPLAY"));
	}

	[Theory]
	[InlineData(0, "video played: video", 1)]
	[InlineData(1, "interstitial shown", 0)]
	public void DeathWindow_AdAfter3Seconds_VideoAndInterstitialInTurn(int playUnityAd, string ad, int next)
	{
		World();
		PlayerPrefs.SetInt("PlayUnityAd", playUnityAd);
		PlayerFunctions.AddPlayerHealth(-100, "Bob");
		Assert.DoesNotContain(ad, Output(() => Host.Run(2.5f)));
		Assert.Contains(ad, Output(() => Host.Run(1)));
		Assert.Equal(next, PlayerPrefs.GetInt("PlayUnityAd"));
	}

	[Fact]
	public void Spectating_ShowsSpectator_HidesDeathWindow_TellsOthers()
	{
		World(null, 2);
		PlayerFunctions.AddPlayerHealth(-100, "Bob");
		Host.Frame();
		// Pressing spectate opens the spectator, removes the death window and announces it in
		// chat.
		GameObject.FindWithTag("DeathWindow").GetComponent<DeathWindowPrefab>().SpectateButton.SendMessage("ButtonAction");
		Assert.NotNull(Find("SPECTATOR"));
		Assert.Null(GameObject.FindWithTag("DeathWindow"));
		Assert.Equal("Ann started spectating.", Sent("c").Last().args[0]);
	}

	[Fact]
	public void WinWindow_ShowsFirst_PaysCoins_ThenAnAd()
	{
		PhotonPlayer rival = World()[0];
		PhotonNetwork.player.SetCustomProperties(new Hashtable { { "PlayerKills", 1 }, { "DamageDealt", 30 } });
		// The rival's death makes Ann the winner with one kill and 30 damage, which pays 675. That
		// payout is also stored as LastGameCoins, and IsPlayingGame is cleared.
		Dies(rival);
		Assert.Equal("You came 1st!", Text("PositionKilledText"));
		Assert.Equal("You killed 1 players, dealing 30 damage.", Text("KilledPlayersText"));
		Assert.Equal("You got 675 coins!", Text("EarnedCoinsText"));
		Assert.Equal(675, ObscuredPrefs.GetInt("LastGameCoins"));
		Assert.Equal(0, PlayerPrefs.GetInt("IsPlayingGame"));
		Assert.Contains("video played", Output(() => Host.Run(3.5f)));
		// Once the game is won, damage no longer lowers health or opens a death window.
		Assert.Equal(100, PlayerFunctions.AddPlayerHealth(-100, "radiation"));
		Assert.Equal(0, Count("Death(Clone)"));
	}

	[Fact]
	public void LmsStats_ListsPlayers_FollowsChanges_NotWhileRestarting()
	{
		PhotonPlayer rival = World()[0];
		LmsStats stats = Find("LMS_STATS").GetComponent<LmsStats>();
		Assert.Equal(new[] { "Ann", "Rival1" }, stats.PlayerNames);
		int i = stats.PlayerIds.IndexOf(rival.ID);
		// The rival's property changes reach the stats arrays at the rival's index after one
		// frame. While IsGameRestarting is set, further changes are ignored.
		PhotonServer.SetProperties(rival, new Hashtable { { "DamageDealt", 30 }, { "PlayerKills", 1 }, { "PositionKilled", 2 } });
		Host.Frame();
		Assert.Equal(30, stats.PlayerDamageDealt[i]);
		Assert.Equal(1, stats.PlayerKills[i]);
		Assert.Equal(2, stats.PlayerKilledRank[i]);
		stats.IsGameRestarting = true;
		PhotonServer.SetProperties(rival, new Hashtable { { "DamageDealt", 99 } });
		Host.Frame();
		Assert.Equal(30, stats.PlayerDamageDealt[i]);
	}

	[Fact]
	public void Ads_InterstitialAtStart_BannerInLobbyOnly()
	{
		string menu = Output(() => Menu());
		Assert.Contains("interstitial shown", menu);
		Assert.DoesNotContain("banner", menu);
		string rest = Output(() => World());
		// IndexOf equals LastIndexOf when "shown" appears once or not at all, so at most one ad is
		// shown after the menu. The range check requires "banner loaded" to be present and to come
		// before "banner destroyed".
		Assert.Equal(rest.IndexOf("shown"), rest.LastIndexOf("shown"));
		Assert.InRange(rest.IndexOf("banner loaded"), 0, rest.IndexOf("banner destroyed"));
	}

	[Theory]
	[InlineData("RemovedAds")]
	[InlineData("IsPlayingGame")]
	public void Ads_NoInterstitial_WhenRemovedOrPlaying(string key)
	{
		// Either pref set to 1 before the title screen loads suppresses the interstitial.
		Assert.DoesNotContain("interstitial", Output(() => Menu(() => PlayerPrefs.SetInt(key, 1))));
	}

	[Theory]
	[InlineData(true, 1500, "You have been rewarded an extra 300 coins!")]
	[InlineData(false, 1700, "You have been rewarded 500 coins.")]
	public void RewardVideo_DoublesLastGameCoins_Or500(bool doubleCoins, int coins, string message)
	{
		// Starting from 1200 coins with 300 from the last game: with double set, another 300 gives
		// 1500; without it, a flat 500 gives 1700. The double flag is cleared in both cases.
		Menu(() =>
		{
			ObscuredPrefs.SetInt("GameCoins", 1200);
			ObscuredPrefs.SetInt("LastGameCoins", 300);
			ObscuredPrefs.SetBool("IsDoubleCoins", doubleCoins);
		});
		Find("ADS").GetComponent<RewardAds>().ShowRewardAd();
		Assert.Equal(coins, ObscuredPrefs.GetInt("GameCoins"));
		Assert.Equal(message, Text("StatusBarText"));
		Assert.False(ObscuredPrefs.GetBool("IsDoubleCoins"));
		if (!doubleCoins) Assert.Equal("1700", Text("Coins"));
	}
}
