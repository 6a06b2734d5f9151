// Stand-in for the PlayFab SDK (PlayFab.PlayFabSettings): the client's settings, held in memory.
namespace PlayFab
{
	public static class PlayFabSettings
	{
		// Read by the login calls when a request carries no TitleId of its own.
		public static string TitleId { get; set; }

		public static bool DisableAdvertising { get; set; }
	}
}
