// Plays one round on the stand-ins, doing what Unity and a second player would, and prints after each
// step every text on screen that changed. Usage: dotnet run --project example -- [name] [male|female]
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class Program
{
	/// <summary>
	/// Last text printed for each text component; Step prints a component only when its text
	/// differs from this, and a component seen for the first time only when its text is not empty.
	/// </summary>
	static readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();

	public static int Main(string[] args)
	{
		string name = args.Length > 0 ? args[0] : "Player";
		string gender = args.Length > 1 ? args[1] : "male";

		// Setup registers the scenes and prefabs, so it has to run before the first LoadLevel.
		Scenes.Setup();
		Host.LoadLevel("Titlescreen");
		Step("The title screen");
		Host.Frame();
		Step("Connecting");
		Host.Frame();
		Step("Connected");

		GameObject.Find("NameField").GetComponent<InputField>().text = name;
		// SendMessage calls ButtonAction on the cell as a click would; any second argument other
		// than "female" picks the male cell.
		GameObject.Find(gender == "female" ? "FemaleCell" : "MaleCell").SendMessage("ButtonAction");
		Step(name + " types the name and picks " + gender);

		GameObject.Find("GenderSelectPanel").GetComponent<GenderSelectPanelPrefab>().CreateNewGame();
		Host.Run(0.5f);
		Step("Create a game: no open room, so a new one; the lobby loads");

		PhotonPlayer rival = PhotonServer.AddClient("Rival", new Hashtable { { "PlayerGender", "female" }, { "IsReady", false }, { "IsAlive", true },
			{ "PlayerKills", 0 }, { "DamageDealt", 0 }, { "KilledBy", "Nature" }, { "PositionKilled", -1 }, { "StarColor", "gold" } });
		Host.Run(1);
		Step("Rival joins through the server stand-in");

		// Advances game time so the lobby countdown can finish and the world scene can load before
		// the next print.
		Host.Run(61);
		Step("The lobby counts down and the world loads (" + Application.loadedLevelName + ")");
		GameObject rivalCharacter = PhotonServer.Instantiate(rival, "Multiplayer/Characters/FemaleCharacter", new Vector3(1030, 0, 1030), Quaternion.identity);
		Host.Run(1);
		Step("Rival spawns too");

		GameObject.Find("InputChat").GetComponent<InputField>().text = "good luck";
		GameObject.Find("InputChat").GetComponent<ChatController>().SendChatMessage();
		PhotonServer.Rpc(rival, Scenes.MultiplayerView, "c", "Rival: X: 1030 Z: 1030: you too");
		Step(name + " and Rival chat");

		// The rival is marked dead, with its finishing position, before the RPC is sent.
		PhotonServer.SetProperties(rival, new Hashtable { { "IsAlive", false }, { "PositionKilled", 2 } });
		PhotonServer.Rpc(rival, Scenes.MultiplayerView, "pd");
		Host.Frame();
		Step("Rival dies: " + name + " is the last one standing");

		Host.Run(3.5f);
		Step("The ad after the round");
		// Read from PlayerPrefs under the same GameCoins key that CoinsManager writes through
		// ObscuredPrefs, which keeps its values in PlayerPrefs.
		Console.WriteLine("Coins: " + PlayerPrefs.GetInt("GameCoins") + ", script errors: " + Host.Errors.Count);
		return 0;
	}

	static void Step(string title)
	{
		Console.WriteLine("== " + title);
		foreach (GameObject g in Host.Objects.Where(o => o.activeInHierarchy))
		{
			// The cast lets ?? choose between the two types; a GUIText wins over a Text on the
			// same object, and c is null when the object has neither.
			Component c = (Component)g.GetComponent<GUIText>() ?? g.GetComponent<Text>();
			string text = c is GUIText ? ((GUIText)c).text : c != null ? ((Text)c).text : null;
			string before;
			if (text == null || (shown.TryGetValue(c, out before) ? before == text : text == string.Empty)) continue;
			shown[c] = text;
			// Newlines become " / " so each text prints on one line.
			Console.WriteLine("   " + g.name + ": " + text.Replace("\n", " / "));
		}
	}
}
