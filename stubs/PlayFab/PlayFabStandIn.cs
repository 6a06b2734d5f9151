// Stand-in only, not part of the PlayFab SDK: puts the in-memory PlayFab service back to its starting state (no
// accounts, no sessions, no title data or catalog, the client logged out), and does what the title's own server side
// (Game Manager, CloudScript) would do: fill a catalog and add currency to a player. Tests call it; the game does not.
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

		// An item priced in one virtual currency (the title's is "CO"); a null catalog version is the primary catalog.
		public static void AddCatalogItem(string catalogVersion, string itemId, string displayName, string currencyCode, uint price)
		{
			PlayFabService.AddCatalogItem(catalogVersion, itemId, displayName, currencyCode, price);
		}

		// The amount may be negative; the player is the PlayFab id of an account.
		public static void AddVirtualCurrency(string playFabId, string currencyCode, int amount)
		{
			PlayFabService.AddVirtualCurrency(playFabId, currencyCode, amount);
		}
	}
}
