// Stand-in for Photon PUN (classic) PhotonNetwork: offline only, no network. It starts not connected and in no room,
// with an empty player list and a local player of ID -1; only the stand-in's PhotonStandIn.EnterRoom puts it in a
// room. ConnectUsingSettings starts an attempt that no server answers: after PUN's client timeout it fails with
// OnFailedToConnectToPhoton(DisconnectByClientTimeout), then OnDisconnectedFromPhoton, sent by name to every active
// MonoBehaviour's object as PUN sends its messages. Joining or creating a room needs the master server, so it always
// fails. Disconnect leaves the room and the connection and drops a pending attempt.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

public static class PhotonNetwork
{
	// PhotonPeer.DisconnectTimeout: how long the client waits for a server before giving up.
	const float DisconnectTimeout = 10f;

	static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");
	static readonly List<PhotonPlayer> roomPlayers = new List<PhotonPlayer>();
	static Room currentRoom;
	static ServerSettings serverSettings;
	static bool isConnected;
	static bool isInRoom;
	static bool isConnecting;
	static int connectAttempt;

	public static bool automaticallySyncScene { get; set; }

	public static bool autoJoinLobby { get; set; } = true;

	// Seconds the connection is kept while the app is in the background.
	public static float BackgroundTimeout { get; set; } = 60f;

	public static bool isMessageQueueRunning { get; set; } = true;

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

	public static bool inRoom
	{
		get { return isInRoom; }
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

	// The room's master is the player with the lowest ID.
	public static bool isMasterClient
	{
		get { return isInRoom && roomPlayers.Count > 0 && roomPlayers.Min(p => p.ID) == localPlayer.ID; }
	}

	// True when the attempt started; its failure comes later as a message.
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (isConnected || isConnecting)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'.");
			return false;
		}
		isConnecting = true;
		int attempt = ++connectAttempt;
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

	public static bool JoinRandomRoom()
	{
		Debug.LogError("JoinRandomRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		Debug.LogError("CreateRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	// Offline there is no one to send an event to; outside a room it fails as PUN does.
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		return isInRoom;
	}

	public static void Disconnect()
	{
		if (isConnected)
			Debug.Log("Photon stand-in: disconnected");
		Leave();
	}

	// Each object that has a MonoBehaviour gets the message once.
	static void SendMonoMessage(string methodName, object parameter)
	{
		GameObject[] targets = Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.gameObject).Distinct().ToArray();
		foreach (GameObject target in targets)
		{
			if (target != null)
				target.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}
	}

	internal static void Enter(IEnumerable<PhotonPlayer> players)
	{
		roomPlayers.Clear();
		roomPlayers.AddRange(players.Where(p => p != null));
		PhotonPlayer local = roomPlayers.FirstOrDefault(p => p.IsLocal);
		if (local == null)
		{
			local = new PhotonPlayer(true, roomPlayers.Count == 0 ? 1 : roomPlayers.Max(p => p.ID) + 1, localPlayer.NickName);
			roomPlayers.Add(local);
		}
		localPlayer = local;
		currentRoom = new Room();
		isConnected = true;
		isInRoom = true;
		isConnecting = false;
		connectAttempt++;
	}

	internal static void Leave(bool keepName = true)
	{
		roomPlayers.Clear();
		localPlayer = new PhotonPlayer(true, -1, keepName ? localPlayer.NickName : "");
		currentRoom = null;
		isConnected = false;
		isInRoom = false;
		isConnecting = false;
		connectAttempt++;
	}

	// Back to the settings PUN starts with; the server settings are read again on next use.
	internal static void ResetSettings()
	{
		automaticallySyncScene = false;
		autoJoinLobby = true;
		BackgroundTimeout = 60f;
		isMessageQueueRunning = true;
		AuthValues = null;
		serverSettings = null;
	}
}
