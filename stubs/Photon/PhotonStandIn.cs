// Stand-in only, not part of Photon PUN: puts the offline PhotonNetwork into a room with the given players, as a
// matchmaking would, or takes it back to its starting state (not connected, no room, no players, no connect attempt
// pending, PUN's default settings, the server settings read again).
namespace Photon.StandIn
{
	public static class PhotonStandIn
	{
		// The local player is the one whose IsLocal is set; with none, one is added after the others.
		public static void EnterRoom(params PhotonPlayer[] players)
		{
			PhotonNetwork.Enter(players ?? new PhotonPlayer[0]);
		}

		public static void Reset()
		{
			PhotonNetwork.Leave(false);
			PhotonNetwork.ResetSettings();
		}
	}
}
