// Stand-in for Photon PUN (classic) RoomOptions, TypedLobby and RaiseEventOptions: the options of a room to create, the
// lobby to list it in, as CreateRoom takes them, and the options of an event.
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

public class RaiseEventOptions
{
}
