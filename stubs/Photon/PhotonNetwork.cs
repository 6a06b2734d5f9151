// Stand-in for Photon PUN (classic) PhotonNetwork: a client of the relay server (PhotonRelayServer) at the address of
// the STRIKE_PHOTON_SERVER setting (PhotonWire.Endpoint). It starts not connected and in no room, with a local player of
// ID -1. ConnectUsingSettings opens the connection and authenticates with AuthValues; with no relay there, the attempt
// fails after PUN's client timeout with OnFailedToConnectToPhoton(DisconnectByClientTimeout), then
// OnDisconnectedFromPhoton. Incoming messages are dispatched each frame by a PhotonHandler object, as PUN does, unless
// isMessageQueueRunning is off; PUN's messages go by name to every active MonoBehaviour's object. Ten times a second
// (sendRateOnSerialize) every active view that has a view ID and is the local player's own writes its observed
// components (IPunObservable on its object) to the room; the other players' views read them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Photon.StandIn;
using UnityEngine;
using UnityEngine.StandIn;

public delegate void EventCallback(byte eventCode, object content, int senderId);

public static class PhotonNetwork
{
	// PhotonPeer.DisconnectTimeout: how long the client waits for a server before giving up.
	const float DisconnectTimeout = 10f;

	static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");
	static readonly List<PhotonPlayer> roomPlayers = new List<PhotonPlayer>();
	static Room currentRoom;
	static RoomInfo[] roomList = new RoomInfo[0];
	static ServerSettings serverSettings;
	static bool isConnected;
	static bool isInRoom;
	static bool isInLobby;
	static bool isConnecting;
	static int connectAttempt;
	static TcpClient tcp;
	static StreamWriter writer;
	static readonly ConcurrentQueue<(int attempt, JObject message)> incoming = new ConcurrentQueue<(int, JObject)>();
	static float nextSerializeTime;
	// The active views by ID, found once for the messages of a frame.
	static Dictionary<int, PhotonView> viewsByID;

	public static bool automaticallySyncScene { get; set; }

	public static bool autoJoinLobby { get; set; } = true;

	// Seconds the connection is kept while the app is in the background.
	public static float BackgroundTimeout { get; set; } = 60f;

	public static bool isMessageQueueRunning { get; set; } = true;

	public static int sendRateOnSerialize { get; set; } = 10;

	// Called for each event another player raised.
	public static EventCallback OnEventCall;

	// Sent with the next connect; kept after a disconnect.
	public static AuthenticationValues AuthValues { get; set; }

	// Read once, as PUN loads its PhotonServerSettings asset.
	public static ServerSettings PhotonServerSettings
	{
		get
		{
			if (serverSettings == null)
				serverSettings = new ServerSettings();
			return serverSettings;
		}
	}

	public static bool connected
	{
		get { return isConnected; }
	}

	// Between ConnectUsingSettings and the answer (or the failure).
	public static bool connecting
	{
		get { return isConnecting; }
	}

	public static bool inRoom
	{
		get { return isInRoom; }
	}

	public static bool insideLobby
	{
		get { return isInLobby; }
	}

	// The rooms listed in the lobby.
	public static int countOfRooms
	{
		get { return roomList.Length; }
	}

	public static RoomInfo[] GetRoomList()
	{
		return roomList;
	}

	// Null outside a room.
	public static Room room
	{
		get { return currentRoom; }
	}

	// Everyone in the room, the local player included; empty outside a room.
	public static PhotonPlayer[] playerList
	{
		get { return roomPlayers.ToArray(); }
	}

	public static PhotonPlayer player
	{
		get { return localPlayer; }
	}

	public static string playerName
	{
		get { return localPlayer.NickName; }
		set
		{
			localPlayer.NickName = value;
			Send(new JObject { ["op"] = "nick", ["nick"] = value });
		}
	}

	// The room's master is the player with the lowest ID.
	public static bool isMasterClient
	{
		get { return isInRoom && roomPlayers.Count > 0 && roomPlayers.Min(p => p.ID) == localPlayer.ID; }
	}

	// True when the attempt started; how it went comes later as a message.
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (isConnected || isConnecting)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'.");
			return false;
		}
		isConnecting = true;
		int attempt = ++connectAttempt;
		var endpoint = PhotonWire.Endpoint();
		try
		{
			tcp = new TcpClient();
			if (!tcp.ConnectAsync(endpoint.host, endpoint.port).Wait(2000))
				throw new SocketException();
		}
		catch (Exception)
		{
			tcp.Close();
			tcp = null;
			Engine.Post(() =>
			{
				if (attempt != connectAttempt)
					return;
				isConnecting = false;
				Debug.LogWarning("Photon stand-in: TimeoutDisconnect while connecting (game version " + gameVersion + "). Check if the server is available.");
				SendMonoMessage("OnFailedToConnectToPhoton", DisconnectCause.DisconnectByClientTimeout);
				SendMonoMessage("OnDisconnectedFromPhoton", null);
			}, DisconnectTimeout);
			return true;
		}

		writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
		StreamReader reader = new StreamReader(tcp.GetStream());
		new Thread(() =>
		{
			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
					incoming.Enqueue((attempt, JObject.Parse(line)));
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			incoming.Enqueue((attempt, new JObject { ["op"] = "closed" }));
		}) { IsBackground = true }.Start();

		if (UnityEngine.Object.FindObjectOfType<PhotonHandler>() == null)
		{
			GameObject handler = new GameObject("PhotonMono");
			handler.AddComponent<PhotonHandler>();
			UnityEngine.Object.DontDestroyOnLoad(handler);
		}

		Send(new JObject
		{
			["op"] = "auth",
			["user"] = AuthParameter("username"),
			["token"] = AuthParameter("token"),
			["nick"] = localPlayer.NickName,
			["appId"] = PhotonServerSettings.AppID,
			["version"] = gameVersion
		});
		return true;
	}

	static string AuthParameter(string key)
	{
		if (AuthValues == null || AuthValues.AuthGetParameters == null)
			return null;
		return AuthValues.AuthGetParameters.Split('&').Select(p => p.Split('='))
			.Where(p => Uri.UnescapeDataString(p[0]) == key).Select(p => Uri.UnescapeDataString(p[1])).FirstOrDefault();
	}

	// Room operations need the master server: connected and not in a room.
	static bool OnMaster(string operation)
	{
		if (isConnected && !isInRoom)
			return true;
		Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	public static bool JoinLobby()
	{
		return OnMaster("JoinLobby") && Send(new JObject { ["op"] = "lobby" });
	}

	public static bool JoinRandomRoom()
	{
		return OnMaster("JoinRandomRoom") && Send(new JObject { ["op"] = "joinRandom", ["props"] = PhotonWire.WriteProperties(localPlayer.CustomProperties) });
	}

	public static bool JoinRoom(string roomName)
	{
		return OnMaster("JoinRoom") && Send(new JObject { ["op"] = "join", ["name"] = roomName, ["props"] = PhotonWire.WriteProperties(localPlayer.CustomProperties) });
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		roomOptions = roomOptions ?? new RoomOptions();
		return OnMaster("CreateRoom") && Send(new JObject
		{
			["op"] = "create",
			["name"] = roomName,
			["max"] = roomOptions.MaxPlayers,
			["publishUserId"] = roomOptions.PublishUserId,
			["props"] = PhotonWire.WriteProperties(localPlayer.CustomProperties)
		});
	}

	// The other players of the room get the event; outside a room it fails as PUN does.
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		return isInRoom && Send(new JObject { ["op"] = "event", ["code"] = eventCode, ["content"] = PhotonWire.Write(eventContent) });
	}

	public static void Disconnect()
	{
		bool wasConnected = isConnected || isConnecting;
		Leave();
		if (wasConnected)
		{
			Debug.Log("Photon stand-in: disconnected");
			Engine.Post(() => SendMonoMessage("OnDisconnectedFromPhoton", null));
		}
	}

	internal static bool Send(JObject message)
	{
		if (writer == null)
			return false;
		try
		{
			writer.WriteLine(message.ToString(Formatting.None));
			return true;
		}
		catch (Exception e) when (e is IOException || e is ObjectDisposedException)
		{
			return false;
		}
	}

	internal static void SendProperties(PhotonPlayer target, Hashtable properties)
	{
		Send(new JObject { ["op"] = "props", ["actor"] = target.ID, ["props"] = PhotonWire.WriteProperties(properties) });
		Engine.Post(() => SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { target, properties }));
	}

	// Each object that has a MonoBehaviour gets the message once.
	static void SendMonoMessage(string methodName, object parameter)
	{
		GameObject[] targets = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.gameObject).Distinct().ToArray();
		foreach (GameObject target in targets)
		{
			if (target != null)
				target.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Run each frame by the PhotonHandler.
	internal static void Update()
	{
		viewsByID = null;
		while (isMessageQueueRunning && incoming.TryDequeue(out var entry))
		{
			if (entry.attempt == connectAttempt)
				Dispatch(entry.message);
		}

		if (isInRoom && Time.unscaledTime >= nextSerializeTime)
		{
			nextSerializeTime = Time.unscaledTime + 1f / sendRateOnSerialize;
			foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>().Where(v => v.viewID != 0 && v.isMine))
			{
				PhotonStream stream = new PhotonStream(true, null);
				foreach (IPunObservable observed in view.GetComponents<MonoBehaviour>().OfType<IPunObservable>())
					observed.OnPhotonSerializeView(stream, new PhotonMessageInfo(Time.time));
				if (stream.Count > 0)
					Send(new JObject { ["op"] = "view", ["id"] = view.viewID, ["ts"] = Time.time, ["data"] = PhotonWire.WriteAll(stream.Values) });
			}
		}
	}

	static PhotonPlayer ReadPlayer(JToken json)
	{
		PhotonPlayer player = new PhotonPlayer(false, (int)json["actor"], (string)json["nick"]) { UserId = (string)json["user"] };
		player.MergeProperties(PhotonWire.ReadProperties(json["props"]));
		return player;
	}

	static void Dispatch(JObject message)
	{
		switch ((string)message["op"])
		{
			case "master":
				isConnecting = false;
				isConnected = true;
				localPlayer.UserId = (string)message["user"];
				SendMonoMessage("OnConnectedToMaster", null);
				break;
			case "rooms":
				roomList = message["rooms"].Select(r => new RoomInfo((string)r["name"], (bool)r["open"])).ToArray();
				string lobbyMessage = isInLobby ? "OnReceivedRoomListUpdate" : "OnJoinedLobby";
				isInLobby = true;
				SendMonoMessage(lobbyMessage, null);
				break;
			case "randomFailed":
				SendMonoMessage("OnPhotonRandomJoinFailed", null);
				break;
			case "createFailed":
				SendMonoMessage("OnPhotonCreateRoomFailed", null);
				break;
			case "joinFailed":
				SendMonoMessage("OnPhotonJoinRoomFailed", null);
				break;
			case "joined":
				int actor = (int)message["actor"];
				roomPlayers.Clear();
				foreach (JToken json in message["players"])
					roomPlayers.Add((int)json["actor"] == actor ? localPlayer : ReadPlayer(json));
				localPlayer.ID = actor;
				currentRoom = new Room((string)message["name"], (bool)message["open"]);
				isInRoom = true;
				isInLobby = false;
				SendMonoMessage("OnJoinedRoom", null);
				break;
			case "entered":
				PhotonPlayer entered = ReadPlayer(message["player"]);
				roomPlayers.Add(entered);
				SendMonoMessage("OnPhotonPlayerConnected", entered);
				break;
			case "left":
				PhotonPlayer leaving = roomPlayers.FirstOrDefault(p => p.ID == (int)message["actor"]);
				if (leaving != null)
				{
					roomPlayers.Remove(leaving);
					SendMonoMessage("OnPhotonPlayerDisconnected", leaving);
				}
				break;
			case "props":
				PhotonPlayer target = roomPlayers.FirstOrDefault(p => p.ID == (int)message["actor"]);
				if (target != null)
				{
					Hashtable properties = PhotonWire.ReadProperties(message["props"]);
					target.MergeProperties(properties);
					SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { target, properties });
				}
				break;
			case "event":
				OnEventCall?.Invoke((byte)(int)message["code"], PhotonWire.Read(message["content"]), (int)message["sender"]);
				break;
			case "view":
				if (viewsByID == null)
				{
					viewsByID = new Dictionary<int, PhotonView>();
					foreach (PhotonView active in UnityEngine.Object.FindObjectsOfType<PhotonView>())
						viewsByID.TryAdd(active.viewID, active);
				}
				PhotonView view;
				if (viewsByID.TryGetValue((int)message["id"], out view) && !view.isMine)
				{
					PhotonStream stream = new PhotonStream(false, message["data"].Select(PhotonWire.Read).ToArray());
					foreach (IPunObservable observed in view.GetComponents<MonoBehaviour>().OfType<IPunObservable>())
						observed.OnPhotonSerializeView(stream, new PhotonMessageInfo((double)message["ts"]));
				}
				break;
			case "closed":
				Leave();
				Debug.LogWarning("Photon stand-in: the connection to the server was lost");
				SendMonoMessage("OnConnectionFail", DisconnectCause.DisconnectByServerTimeout);
				SendMonoMessage("OnDisconnectedFromPhoton", null);
				break;
		}
	}

	internal static void Leave()
	{
		if (tcp != null)
			tcp.Close();
		tcp = null;
		writer = null;
		roomPlayers.Clear();
		localPlayer = new PhotonPlayer(true, -1, localPlayer.NickName);
		currentRoom = null;
		roomList = new RoomInfo[0];
		isConnected = false;
		isInRoom = false;
		isInLobby = false;
		isConnecting = false;
		connectAttempt++;
	}

	// Back to the state and settings PUN starts with; the server settings are read again on next use.
	internal static void Reset()
	{
		Leave();
		localPlayer = new PhotonPlayer(true, -1, "");
		automaticallySyncScene = false;
		autoJoinLobby = true;
		BackgroundTimeout = 60f;
		isMessageQueueRunning = true;
		sendRateOnSerialize = 10;
		OnEventCall = null;
		AuthValues = null;
		serverSettings = null;
	}
}

// Stand-in for PUN's PhotonHandler: the hidden object that runs the client each frame.
public class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update()
	{
		PhotonNetwork.Update();
	}
}
