// Stand-in only, not part of the PlayFab SDK: puts the in-memory PlayFab service back to its starting state (no
// accounts, no sessions, no title data or catalog, the client logged out). Tests call it; the game does not.
using PlayFab.Internal;

namespace PlayFab.StandIn
{
	public static class PlayFabStandIn
	{
		public static void Reset()
		{
			PlayFabService.Reset();
			PlayFabHttp.AuthKey = null;
			PlayFabSettings.TitleId = null;
			PlayFabSettings.DisableAdvertising = false;
		}
	}
}
