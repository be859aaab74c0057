// Stand-in for Photon's PUN client (the classic API: PhotonNetwork, PhotonView, PunRPC) over an
// in-process stand-in of the game server (PhotonServer). The real server is not rebuilt: it keeps
// rooms and players, answers in the next frame as a server would, and records what this client relays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return PhotonView.Get(this); } }
	}

	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnJoinedLobby() { }
	}
}

public enum PhotonTargets { All, Others }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public PhotonMessageInfo(PhotonPlayer sender) { this.sender = sender; }
}

public class PhotonStream
{
	internal readonly List<object> data;
	int read;
	public bool isWriting { get; private set; }
	internal PhotonStream(bool writing, IEnumerable<object> values) { isWriting = writing; data = new List<object>(values); }
	public void SendNext(object value) { data.Add(value); }
	public object ReceiveNext() { return data[read++]; }
}

public class TypedLobby { }

public class RoomOptions
{
	public byte MaxPlayers;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby;
}

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string NickName { get; set; }
	public string name { get { return NickName; } set { NickName = value; } }
	public readonly Hashtable CustomProperties = new Hashtable();
	public Hashtable customProperties { get { return CustomProperties; } }
	internal PhotonPlayer(int id, string nickName) { ID = id; NickName = nickName; }

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		foreach (KeyValuePair<object, object> p in propertiesToSet) CustomProperties[p.Key] = p.Value;
		if (PhotonNetwork.room != null && PhotonNetwork.room.players.Contains(this))
		{
			Hashtable changed = new Hashtable();
			foreach (KeyValuePair<object, object> p in propertiesToSet) changed[p.Key] = p.Value;
			PhotonServer.Answer("OnPhotonPlayerPropertiesChanged", new object[] { this, changed });
		}
	}
	public override string ToString() { return "#" + ID + " " + NickName; }
}

public class Room
{
	public readonly string name;
	public readonly int MaxPlayers;
	public readonly Hashtable CustomProperties = new Hashtable();
	public Hashtable customProperties { get { return CustomProperties; } }
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer master;
	internal int lastActor;

	internal Room(string name, Hashtable properties, int maxPlayers)
	{
		this.name = name;
		MaxPlayers = maxPlayers;
		if (properties != null) SetCustomProperties(properties);
	}
	/// <summary>
	/// expectedValues and webForward are ignored, so the values are always written, and no
	/// OnPhotonCustomRoomPropertiesChanged is sent. In PUN, expectedValues lets the server apply
	/// the change only when the current values match, and every change raises that callback.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		foreach (KeyValuePair<object, object> p in propertiesToSet) CustomProperties[p.Key] = p.Value;
	}
	internal void Add(PhotonPlayer p)
	{
		p.ID = ++lastActor;
		players.Add(p);
		if (master == null) master = p;
	}
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;
	public PhotonPlayer owner;
	public bool isMine { get { return owner == null ? PhotonNetwork.isMasterClient : owner == PhotonNetwork.player; } }

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }
	public static PhotonView Find(int viewID)
	{
		return Engine.Live().SelectMany(g => g.components.OfType<PhotonView>()).FirstOrDefault(v => v.viewID == viewID);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonServer.Sent.Add(new PhotonServer.SentRpc { viewID = viewID, method = methodName, target = target, args = parameters });
		if (target == PhotonTargets.All) Execute(methodName, parameters, PhotonNetwork.player);
	}

	// Runs the [PunRPC] method of that name on this view's object, with the sender's info where it takes one.
	internal void Execute(string methodName, object[] parameters, PhotonPlayer sender)
	{
		foreach (Component c in gameObject.components.ToList())
		{
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), true)))
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = parameters;
				if (ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
				{
					args = parameters.Concat(new object[] { new PhotonMessageInfo(sender) }).ToArray();
				}
				if (ps.Length == args.Length) Engine.Invoke(c, m, args);
			}
		}
	}

	internal void Serialize(PhotonStream stream, PhotonPlayer sender)
	{
		foreach (Component c in gameObject.components.ToList())
		{
			MethodInfo m = c.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) Engine.Invoke(c, m, new object[] { stream, new PhotonMessageInfo(sender) });
		}
	}
}

public static class PhotonNetwork
{
	public static bool connected { get; internal set; }
	public static bool autoJoinLobby = true;
	public static bool automaticallySyncScene;
	public static PhotonPlayer player { get; internal set; }
	public static Room room { get; internal set; }
	public static string playerName { get { return player.NickName; } set { player.NickName = value; } }
	public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.OrderBy(p => p.ID).ToArray(); } }
	public static PhotonPlayer[] otherPlayers { get { return playerList.Where(p => p != player).ToArray(); } }
	public static bool isMasterClient { get { return room != null && room.master == player; } }

	/// <summary>
	/// gameVersion is ignored, so clients with different versions are never kept apart as they are
	/// in PUN.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (PhotonServer.Refuse)
		{
			PhotonServer.Answer("OnFailedToConnectToPhoton");
			return true;
		}
		connected = true;
		PhotonServer.Answer(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
		return true;
	}

	public static void Disconnect()
	{
		if (!connected) return;
		if (room != null) room.players.Remove(player);
		room = null;
		connected = false;
		PhotonServer.Answer("OnDisconnectedFromPhoton");
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		// A null expectedCustomRoomProperties throws here, while PUN takes null as no filter.
		// Rooms are matched only on player count, MaxPlayers and these properties.
		Room found = PhotonServer.Rooms.FirstOrDefault(r => r.players.Count > 0 && r.players.Count < r.MaxPlayers
			&& (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
			&& expectedCustomRoomProperties.All(p => Equals(r.CustomProperties[p.Key], p.Value)));
		if (found == null)
		{
			PhotonServer.Answer("OnPhotonRandomJoinFailed");
			return true;
		}
		Join(found);
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		// A MaxPlayers of 0 is kept as a limit of 0, so JoinRandomRoom never finds that room,
		// while PUN reads 0 as no limit. A null or empty roomName is kept as it is, where the PUN
		// server would make up a name.
		Room created = new Room(roomName, roomOptions.CustomRoomProperties, roomOptions.MaxPlayers);
		PhotonServer.Rooms.Add(created);
		Join(created);
		return true;
	}

	static void Join(Room joined)
	{
		room = joined;
		joined.Add(player);
		PhotonServer.Answer("OnJoinedRoom");
	}

	public static void LoadLevel(int levelNumber)
	{
		if (automaticallySyncScene) PhotonServer.Level = levelNumber;
		Application.LoadLevel(levelNumber);
	}

	/// <summary>
	/// group is ignored; PUN uses it for interest groups.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		return PhotonServer.Instantiate(player, prefabName, position, rotation);
	}
}
