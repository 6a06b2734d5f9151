// Stand-in for Photon PUN (classic) Room: the room the client is in (PhotonNetwork.room), held in memory. It starts
// open; closing it is only recorded, as no matchmaking server is there to hear of it.
public class Room
{
	public bool IsOpen { get; set; } = true;
}
