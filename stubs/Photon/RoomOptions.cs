// Stand-in for Photon PUN (classic) RoomOptions and TypedLobby: the options of a room to create and the lobby to list
// it in, as CreateRoom takes them.
public class RoomOptions
{
	// 0 means no limit.
	public byte MaxPlayers;

	// Lets every player of the room read the others' UserId.
	public bool PublishUserId { get; set; }
}

public class TypedLobby
{
}
