// Stand-in for Photon PUN (classic) RoomInfo and Room: a room as the lobby lists it, and the room the client is in
// (PhotonNetwork.room). Opening or closing the room tells the server, which lists only open rooms as joinable.
public class RoomInfo
{
	protected bool isOpen;

	public RoomInfo(string name, int playerCount, byte maxPlayers, bool open)
	{
		Name = name;
		PlayerCount = playerCount;
		MaxPlayers = maxPlayers;
		isOpen = open;
	}

	public string Name { get; private set; }

	public int PlayerCount { get; private set; }

	public byte MaxPlayers { get; private set; }
}

public class Room : RoomInfo
{
	public Room(string name, bool open, byte maxPlayers) : base(name, 0, maxPlayers, open)
	{
	}

	public bool IsOpen
	{
		get { return isOpen; }
		set
		{
			isOpen = value;
			PhotonNetwork.Send(new Newtonsoft.Json.Linq.JObject { ["op"] = "open", ["value"] = value });
		}
	}
}
