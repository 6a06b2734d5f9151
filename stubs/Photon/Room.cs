// Stand-in for Photon PUN (classic) RoomInfo and Room: a room as the lobby lists it, and the room the client is in
// (PhotonNetwork.room). Opening or closing the room tells the server, which lists only open rooms as joinable.
public class RoomInfo
{
	protected bool isOpen;

	public RoomInfo(string name, bool open)
	{
		Name = name;
		isOpen = open;
	}

	public string Name { get; private set; }
}

public class Room : RoomInfo
{
	public Room(string name, bool open) : base(name, open)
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
