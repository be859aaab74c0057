// Stand-in for the Photon game server, in process. Not a rebuild of it: it keeps rooms, players and the
// level, sends the client's callbacks in the frame after the call, and records what the client relays.
// Its host side lets the example and the tests stand for the other clients.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonServer
{
	public class SentRpc
	{
		public int viewID;
		public string method;
		public PhotonTargets target;
		public object[] args;
	}

	public static bool Refuse;
	public static int Level = -1;
	public static readonly List<Room> Rooms = new List<Room>();
	public static readonly List<SentRpc> Sent = new List<SentRpc>();
	// The last stream each of this client's views wrote, by view id.
	public static readonly Dictionary<int, object[]> Streams = new Dictionary<int, object[]>();
	static readonly List<Action> answers = new List<Action>();
	static int lastView;

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Register()
	{
		Host.FrameStart += DeliverAnswers;
		Host.FrameEnd += WriteStreams;
		Host.Cleared += Reset;
		Reset();
	}

	internal static void Answer(string callback, object value = null)
	{
		answers.Add(() => Host.Broadcast(callback, value, value != null));
	}

	static void DeliverAnswers()
	{
		List<Action> now = answers.ToList();
		answers.Clear();
		foreach (Action a in now) a();
	}

	static void WriteStreams()
	{
		if (PhotonNetwork.room == null) return;
		foreach (PhotonView v in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<PhotonView>()).Where(v => v.isMine).ToList())
		{
			PhotonStream stream = new PhotonStream(true, new object[0]);
			v.Serialize(stream, PhotonNetwork.player);
			if (stream.data.Count > 0) Streams[v.viewID] = stream.data.ToArray();
		}
	}

	// Host side: the other clients.
	public static Room AddRoom(string name, Hashtable properties, int maxPlayers = 25)
	{
		Room room = new Room(name, properties, maxPlayers);
		Rooms.Add(room);
		return room;
	}

	public static PhotonPlayer AddClient(string nickName, Hashtable properties = null, Room room = null)
	{
		PhotonPlayer p = new PhotonPlayer(0, nickName);
		if (properties != null) p.SetCustomProperties(properties);
		(room ?? PhotonNetwork.room).Add(p);
		if (room == null || room == PhotonNetwork.room) Answer("OnPhotonPlayerConnected", p);
		return p;
	}

	public static void RemoveClient(PhotonPlayer p)
	{
		Room room = Rooms.First(r => r.players.Contains(p));
		room.players.Remove(p);
		if (room.master == p) room.master = room.players.OrderBy(o => o.ID).FirstOrDefault();
		if (room == PhotonNetwork.room) Answer("OnPhotonPlayerDisconnected", p);
	}

	public static void SetProperties(PhotonPlayer p, Hashtable properties) { p.SetCustomProperties(properties); }

	// The master client loads a level; this client follows when it syncs the scene, as PUN does.
	public static void LoadLevel(int level)
	{
		Level = level;
		if (PhotonNetwork.automaticallySyncScene) Application.LoadLevel(level);
	}

	// Clones the prefab at that Resources path; its views get new ids and that owner before they wake.
	public static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		return (GameObject)Engine.Instantiate(Resources.Load(prefabName), position, rotation, go =>
		{
			foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
			{
				v.viewID = owner.ID * 1000 + ++lastView;
				v.owner = owner;
			}
		});
	}

	public static void Rpc(PhotonPlayer sender, int viewID, string method, params object[] args)
	{
		PhotonView.Find(viewID).Execute(method, args, sender);
	}

	public static void Stream(PhotonPlayer sender, int viewID, params object[] values)
	{
		PhotonView.Find(viewID).Serialize(new PhotonStream(false, values), sender);
	}

	public static void Reset()
	{
		Refuse = false;
		Level = -1;
		Rooms.Clear();
		Sent.Clear();
		Streams.Clear();
		answers.Clear();
		lastView = 0;
		PhotonNetwork.connected = false;
		PhotonNetwork.room = null;
		PhotonNetwork.autoJoinLobby = true;
		PhotonNetwork.automaticallySyncScene = false;
		PhotonNetwork.player = new PhotonPlayer(-1, "");
	}
}
