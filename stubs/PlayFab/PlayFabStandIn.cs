// Stand-in only, not part of the PlayFab SDK: puts the in-memory PlayFab service back to its starting state (no
// accounts, no sessions, no title data or catalog, the client logged out), takes it off line, and does what the
// title's own server side (CloudScript, Game Manager) would do: set title data, fill a catalog, grant items,
// add currency and set statistics. Tests call it; the game does not.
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

		// While set, every call fails with a ConnectionError, as with no network.
		public static bool Offline
		{
			get { return PlayFabService.Offline; }
			set { PlayFabService.Offline = value; }
		}

		// The PlayFab id of the account the device id logs in to, or null before one was created.
		public static string PlayFabIdForDevice(string deviceId)
		{
			return PlayFabService.PlayFabIdForDevice(deviceId);
		}

		// The stored value of one user data key of an account, or null.
		public static string UserDataValue(string playFabId, string key)
		{
			Account account = PlayFabService.AccountById(playFabId);
			return account.UserData.TryGetValue(key, out var record) ? record.Value : null;
		}

		// A null value removes the key.
		public static void SetTitleData(string key, string value)
		{
			PlayFabService.SetTitleData(key, value);
		}

		// A null catalog version is the primary catalog.
		public static void AddCatalogItem(string catalogVersion, string itemId, string displayName)
		{
			PlayFabService.AddCatalogItem(catalogVersion, itemId, displayName);
		}

		public static void GrantItem(string playFabId, string itemId, string catalogVersion = null)
		{
			PlayFabService.GrantItem(playFabId, itemId, catalogVersion);
		}

		// The amount may be negative; the title's currency is "CO".
		public static void AddVirtualCurrency(string playFabId, string currencyCode, int amount)
		{
			PlayFabService.AddVirtualCurrency(playFabId, currencyCode, amount);
		}

		public static void SetStatistic(string playFabId, string statisticName, int value)
		{
			PlayFabService.AccountById(playFabId).Statistics[statisticName] = value;
		}
	}
}
