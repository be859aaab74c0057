/*
 * Helpers that the test classes import statically to put the game into a known state and inspect
 * it afterwards. Menu clears the chat log, sets up scenes and loads the title screen. Lobby builds
 * on Menu by entering a name and an optional gender and creating a game. World builds on Lobby by
 * adding rival clients and waiting until WORLD_MP is loaded, so each test starts from the deepest
 * step it needs. The remaining helpers look up scene objects, replay rival actions through
 * PhotonServer, or capture console output. Parallel test runs are disabled because these helpers
 * touch process-wide state such as the static chat log and Console.Out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game from its start through the example's scenes, as a player and the other clients would.
static class Play
{
	/// <summary>
	/// Looked up again on every access, so it always returns the panel in whichever scene is
	/// currently loaded.
	/// </summary>
	public static GenderSelectPanelPrefab Panel { get { return Find("GenderSelectPanel").GetComponent<GenderSelectPanelPrefab>(); } }

	/// <summary>
	/// The before action runs after Scenes.Setup but before the title screen loads, so any prefs it
	/// writes are already in place when that scene starts.
	/// </summary>
	public static void Menu(Action before = null)
	{
		ChatFunctions.ChatLog.Clear();
		Scenes.Setup();
		if (before != null) before();
		Host.LoadLevel("Titlescreen");
		Host.Frame();
		Host.Frame();
	}

	public static void Lobby(string name = "Ann", string gender = null, Action before = null)
	{
		Menu(before);
		Find("NameField").GetComponent<InputField>().text = name;
		// Any gender other than "female" presses the male cell; null presses neither and leaves
		// the panel's default.
		if (gender != null) Find(gender == "female" ? "FemaleCell" : "MaleCell").SendMessage("ButtonAction");
		Panel.CreateNewGame();
		Host.Run(0.5f);
	}

	// Two players or more in the world; the rivals are the other clients.
	public static PhotonPlayer[] World(string gender = null, int rivals = 1, Action before = null)
	{
		Lobby("Ann", gender, before);
		// The countdown value is lowered before rivals join so that the Run(3) below is enough for
		// the assertion that WORLD_MP has loaded.
		Find("LOBBY").GetComponent<LobbyNetworking>().SECONDS_START = 2;
		// One client per count, named Rival1, Rival2 and so on, each female with a gold star.
		PhotonPlayer[] others = Enumerable.Range(1, rivals).Select(i => PhotonServer.AddClient("Rival" + i, Props("female", "gold"))).ToArray();
		Host.Run(3);
		Assert.Equal("WORLD_MP", Application.loadedLevelName);
		return others;
	}

	public static Hashtable Props(string gender, string star)
	{
		// Starts a rival alive and not ready, with no kills or damage and KilledBy set to Nature.
		return new Hashtable { { "PlayerGender", gender }, { "IsReady", false }, { "IsAlive", true }, { "PlayerKills", 0 },
			{ "DamageDealt", 0 }, { "KilledBy", "Nature" }, { "PositionKilled", -1 }, { "StarColor", star } };
	}

	public static void Dies(PhotonPlayer rival)
	{
		// IsAlive is cleared before the pd RPC is replayed from the rival, and one frame is then
		// run so the scene can react.
		PhotonServer.SetProperties(rival, new Hashtable { { "IsAlive", false } });
		PhotonServer.Rpc(rival, Scenes.MultiplayerView, "pd");
		Host.Frame();
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static string Text(string name)
	{
		GameObject g = Find(name);
		// Uses a GUIText if there is one and otherwise falls back to a UI Text; an object with
		// neither, or a missing object, throws.
		return g.GetComponent<GUIText>() != null ? g.GetComponent<GUIText>().text : g.GetComponent<Text>().text;
	}
	/// <summary>
	/// Matches exact names, so spawned copies must be counted with their "(Clone)" suffix.
	/// </summary>
	public static int Count(string name) { return Host.Objects.Count(o => o.name == name); }
	public static PhotonServer.SentRpc[] Sent(string method) { return PhotonServer.Sent.Where(s => s.method == method).ToArray(); }
	public static void Chat(string message)
	{
		Find("InputChat").GetComponent<InputField>().text = message;
		Find("InputChat").GetComponent<ChatController>().SendChatMessage();
	}
	public static GameObject OtherCharacter(PhotonPlayer rival)
	{
		// The character is created as owned by the rival, so on this client it is a remote copy.
		GameObject other = PhotonServer.Instantiate(rival, "Multiplayer/Characters/FemaleCharacter", Vector3.zero, Quaternion.identity);
		Host.Frame();
		return other;
	}
	public static GameObject Me { get { return GameObject.FindWithTag("Player"); } }

	// What the stand-ins say on standard output while the action runs.
	public static string Output(Action action)
	{
		// The previous writer is restored in finally, so an action that throws does not leave
		// later tests writing into this StringWriter.
		TextWriter before = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(before); }
		return writer.ToString();
	}
}
