// Stand-in only, not part of the PlayFab SDK: puts the in-memory PlayFab service back to its starting state (no
// accounts, no sessions, no title data or catalog, the client logged out), and does what the title's own server side
// (Game Manager, CloudScript) would do: fill a catalog and add currency to a player. Tests call it; the game does not.
// Unreachable makes every call fail as the service not reached would.
using PlayFab.Internal;

namespace PlayFab.StandIn
{
	public static class PlayFabStandIn
	{
		public static bool Unreachable { get; set; }

		public static void Reset()
		{
			PlayFabService.Reset();
			Unreachable = false;
			PlayFabHttp.AuthKey = null;
			PlayFabSettings.TitleId = PlayFabSettings.SharedSettingsTitleId();
			PlayFabSettings.DisableAdvertising = false;
		}

		// An item priced in one virtual currency (the title's is "CO"); a null catalog version is the primary catalog.
		public static void AddCatalogItem(string catalogVersion, string itemId, string displayName, string currencyCode, uint price)
		{
			PlayFabService.Shared(() => { PlayFabService.AddCatalogItem(catalogVersion, itemId, displayName, currencyCode, price); return true; });
		}

		// The amount may be negative; the player is the PlayFab id of an account.
		public static void AddVirtualCurrency(string playFabId, string currencyCode, int amount)
		{
			PlayFabService.Shared(() => { PlayFabService.AddVirtualCurrency(playFabId, currencyCode, amount); return true; });
		}
	}
}
