// Stand-in for the PlayFab SDK (PlayFab.PlayFabSettings): the client's settings, held in memory. The title id starts as
// the SDK's settings asset gives it: the setting STRIKE_PLAYFAB_TITLE_ID, else "STRIKE".
using System;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		// Read by the login calls when a request carries no TitleId of its own.
		public static string TitleId { get; set; } = SharedSettingsTitleId();

		public static bool DisableAdvertising { get; set; }

		internal static string SharedSettingsTitleId()
		{
			return Environment.GetEnvironmentVariable("STRIKE_PLAYFAB_TITLE_ID") ?? "STRIKE";
		}
	}
}
