/*
 * Keeps a static chat log and, on each message, rewrites the ChatText label with every line joined
 * by newlines; sending goes through GameNetworking on the MULTIPLAYER object.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ChatFunctions {
	public static List<string> ChatLog = new List<string>();

	public static void AddChatMessage (string type, string message) {
		ChatLog.Add(message);
		GameObject chatText = GameObject.Find("ChatText");
		if (chatText != null) {
			chatText.GetComponent<UnityEngine.UI.Text>().text = string.Join("\n", ChatLog.ToArray());
		}
	}

	public static void AddChatMessageToServer (string message) {
		GameObject.Find("MULTIPLAYER").GetComponent<GameNetworking>().AddChatMessageToAllPlayers(message);
	}
}
