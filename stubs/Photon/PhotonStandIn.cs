// Stand-in only, not part of Photon PUN: takes PhotonNetwork back to its starting state (not connected, no room, no
// connect attempt pending, PUN's default settings, the server settings read again).
namespace Photon.StandIn
{
	public static class PhotonStandIn
	{
		public static void Reset()
		{
			PhotonNetwork.Reset();
		}
	}
}
