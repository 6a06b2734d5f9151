// Stand-in for Photon PUN (classic) PhotonNetwork: offline only, no network. It starts not connected and in no room,
// with an empty player list and a local player of ID -1; only the stand-in's PhotonStandIn.EnterRoom puts it in a
// room. Disconnect leaves the room and the connection.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
	static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");
	static readonly List<PhotonPlayer> roomPlayers = new List<PhotonPlayer>();
	static bool isConnected;
	static bool isInRoom;

	public static bool connected
	{
		get { return isConnected; }
	}

	public static bool inRoom
	{
		get { return isInRoom; }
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

	public static void Disconnect()
	{
		if (isConnected)
			Debug.Log("Photon stand-in: disconnected");
		Leave();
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
		isConnected = true;
		isInRoom = true;
	}

	internal static void Leave(bool keepName = true)
	{
		roomPlayers.Clear();
		localPlayer = new PhotonPlayer(true, -1, keepName ? localPlayer.NickName : "");
		isConnected = false;
		isInRoom = false;
	}
}
