// Stand-in for the PlayFab SDK: the PlayFab service itself, in memory for the run (a single title). It keeps an account
// per Android device id (display name, avatar URL, first and last login, user data, statistics, virtual currency and
// inventory), the session tickets and Photon tokens it issued, and the title's data, catalogs and currencies (the title has "CO",
// starting at 0). The game uploads no catalog and grants no currency from the client: those are the title's server side
// (Game Manager, CloudScript), which PlayFabStandIn stands for (AddCatalogItem, AddVirtualCurrency), so catalogs start
// empty and balances at the currency's starting amount. PlayFabClientAPI calls it when a request "arrives", on a later
// frame; errors are thrown as ServiceException and handed to the error callback. PlayFabStandIn resets and seeds it.
// With the setting STRIKE_PLAYFAB_STORE naming a file, games running on one machine share the state through that JSON
// file: it is read before each call is handled and written after it, locked the while (no file, or an empty one, is a
// service just reset). Reset clears the memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using PlayFab.ClientModels;

namespace PlayFab.StandIn
{
	internal sealed class Account
	{
		public string PlayFabId;
		public DateTime? FirstLogin;
		public DateTime? LastLogin;
		public string DisplayName;
		public string AvatarUrl;
		public readonly Dictionary<string, UserDataRecord> UserData = new Dictionary<string, UserDataRecord>();
		public readonly Dictionary<string, int> Statistics = new Dictionary<string, int>();
		public readonly Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
		public readonly List<string> Inventory = new List<string>();
		// The finished games the title's CloudScript has counted for the player, behind the "Bowling Average" statistic.
		public int ScoredGames;
		public long ScoreTotal;
	}

	internal sealed class ServiceException : Exception
	{
		public readonly PlayFabError Error;

		public ServiceException(PlayFabError error) : base(error.ErrorMessage)
		{
			Error = error;
		}
	}

	internal static class PlayFabService
	{
		// The key of the primary catalog, which a request with no CatalogVersion reads.
		internal const string PrimaryCatalog = "";
		const int DisplayNameMinLength = 3;
		const int DisplayNameMaxLength = 25;
		const int MaxUserDataKeysPerUpdate = 10;

		static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		static readonly Dictionary<string, Account> accountsByDevice = new Dictionary<string, Account>();
		static readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
		// Each token issued for Photon's custom authentication, with its player and Photon application.
		static readonly Dictionary<string, (Account account, string applicationId)> photonTokens = new Dictionary<string, (Account, string)>();
		static readonly Dictionary<string, string> titleData = new Dictionary<string, string>();
		static readonly Dictionary<string, List<CatalogItem>> catalogs = new Dictionary<string, List<CatalogItem>>();
		static readonly Dictionary<string, int> currencies = new Dictionary<string, int>();
		static Random random;

		// Answers to calls made before the last Reset are dropped.
		internal static int Generation { get; private set; }


		static PlayFabService()
		{
			Reset();
		}

		internal static void Reset()
		{
			Clear();
			random = new Random(20170601);
			Generation++;
		}

		static void Clear()
		{
			accounts.Clear();
			accountsByDevice.Clear();
			sessions.Clear();
			photonTokens.Clear();
			titleData.Clear();
			catalogs.Clear();
			currencies.Clear();
			currencies["CO"] = 0;
			PlayFabCloudScript.Reset();
		}

		// The whole state as the store file holds it; reading the file fills the service's own collections.
		sealed class Store
		{
			public Dictionary<string, Account> Accounts => accounts;
			public Dictionary<string, Account> AccountsByDevice => accountsByDevice;
			public Dictionary<string, Account> Sessions => sessions;
			public Dictionary<string, (Account account, string applicationId)> PhotonTokens => photonTokens;
			public Dictionary<string, string> TitleData => titleData;
			public Dictionary<string, List<CatalogItem>> Catalogs => catalogs;
			public Dictionary<string, int> Currencies => currencies;
			public HashSet<string> CountedMatches => PlayFabCloudScript.countedMatches;
		}

		static readonly JsonSerializerSettings storeSettings = new JsonSerializerSettings { PreserveReferencesHandling = PreserveReferencesHandling.Objects };

		internal static T Shared<T>(Func<T> handle)
		{
			string path = Environment.GetEnvironmentVariable("STRIKE_PLAYFAB_STORE");
			if (string.IsNullOrEmpty(path))
				return handle();
			using (FileStream file = Lock(path))
			{
				byte[] bytes = new byte[file.Length];
				file.ReadExactly(bytes);
				Clear();
				if (bytes.Length > 0)
					JsonConvert.PopulateObject(Encoding.UTF8.GetString(bytes), new Store(), storeSettings);
				try
				{
					return handle();
				}
				finally
				{
					file.SetLength(0);
					file.Write(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new Store(), storeSettings)));
				}
			}
		}

		// Waits while another game holds the file.
		static FileStream Lock(string path)
		{
			while (true)
			{
				try
				{
					return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
				}
				catch (IOException e) when (e.GetType() == typeof(IOException))
				{
					Thread.Sleep(10);
				}
			}
		}

		// Errors

		static ServiceException Failure(int httpCode, string httpStatus, PlayFabErrorCode code, string message, string field, string detail)
		{
			PlayFabError error = new PlayFabError
			{
				HttpCode = httpCode,
				HttpStatus = httpStatus,
				Error = code,
				ErrorMessage = message
			};
			if (field != null)
				error.ErrorDetails = new Dictionary<string, List<string>> { { field, new List<string> { detail } } };
			return new ServiceException(error);
		}

		// What the SDK reports when the service cannot be reached.
		internal static ServiceException Unavailable()
		{
			return Failure(503, "ServiceUnavailable", PlayFabErrorCode.ServiceUnavailable, "Cannot resolve destination host", null, null);
		}

		internal static ServiceException BadRequest(PlayFabErrorCode code, string message, string field = null, string detail = null)
		{
			return Failure(400, "BadRequest", code, message, field, detail);
		}

		// Accounts and sessions

		internal static Account Authenticate(string ticket)
		{
			if (string.IsNullOrEmpty(ticket))
				throw Failure(401, "Unauthorized", PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method", null, null);
			Account account;
			if (!sessions.TryGetValue(ticket, out account))
				throw Failure(401, "Unauthorized", PlayFabErrorCode.InvalidTicket, "Invalid session ticket", null, null);
			return account;
		}

		internal static LoginResult LoginWithDevice(string titleId, string deviceId, bool createAccount, out string ticket)
		{
			if (string.IsNullOrEmpty(titleId))
				throw BadRequest(PlayFabErrorCode.InvalidParams, "Invalid input parameters", "TitleId", "The TitleId field is required.");
			if (string.IsNullOrEmpty(deviceId))
				throw BadRequest(PlayFabErrorCode.InvalidParams, "Invalid input parameters", "AndroidDeviceId", "The AndroidDeviceId field is required.");

			bool created = false;
			Account account;
			if (!accountsByDevice.TryGetValue(deviceId, out account))
			{
				if (!createAccount)
					throw BadRequest(PlayFabErrorCode.AccountNotFound, "User not found");
				account = CreateAccount();
				accountsByDevice[deviceId] = account;
				created = true;
			}

			DateTime now = DateTime.UtcNow;
			if (account.FirstLogin == null)
				account.FirstLogin = now;
			account.LastLogin = now;

			ticket = account.PlayFabId + "-" + NewHex(8) + "-" + sessions.Count.ToString("X");
			sessions[ticket] = account;
			return new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created };
		}

		static Account CreateAccount()
		{
			string id;
			do
				id = NewHex(8);
			while (accounts.ContainsKey(id));

			Account account = new Account { PlayFabId = id };
			foreach (KeyValuePair<string, int> currency in currencies)
				account.VirtualCurrency[currency.Key] = currency.Value;
			accounts[id] = account;
			return account;
		}

		static string NewHex(int byteCount)
		{
			byte[] bytes = new byte[byteCount];
			random.NextBytes(bytes);
			return Convert.ToHexString(bytes);
		}

		internal static Account AccountById(string playFabId)
		{
			Account account;
			if (playFabId == null || !accounts.TryGetValue(playFabId, out account))
				throw new ArgumentException("PlayFab stand-in: no account " + playFabId);
			return account;
		}

		// Null when no account has that PlayFab id.
		internal static Account FindAccount(string playFabId)
		{
			Account account;
			if (playFabId == null || !accounts.TryGetValue(playFabId, out account))
				return null;
			return account;
		}

		internal static bool HasCurrency(string currencyCode)
		{
			return currencyCode != null && currencies.ContainsKey(currencyCode);
		}

		// Photon

		internal static string PhotonToken(Account account, string applicationId)
		{
			if (string.IsNullOrEmpty(applicationId))
				throw BadRequest(PlayFabErrorCode.InvalidParams, "Invalid input parameters", "PhotonApplicationId", "The PhotonApplicationId field is required.");
			string token;
			do
				token = NewHex(16);
			while (photonTokens.ContainsKey(token));
			photonTokens[token] = (account, applicationId);
			return token;
		}

		// Player data

		// Another player (playFabId set) shows only the user data it made public.
		internal static GetPlayerCombinedInfoResultPayload CombinedInfo(Account caller, string playFabId, GetPlayerCombinedInfoRequestParams parameters)
		{
			if (parameters == null)
				throw BadRequest(PlayFabErrorCode.InvalidParams, "Invalid input parameters", "InfoRequestParameters", "The InfoRequestParameters field is required.");
			Account account = caller;
			if (playFabId != null && !accounts.TryGetValue(playFabId, out account))
				throw BadRequest(PlayFabErrorCode.AccountNotFound, "User not found");

			GetPlayerCombinedInfoResultPayload payload = new GetPlayerCombinedInfoResultPayload();
			if (parameters.GetUserAccountInfo)
				payload.AccountInfo = new UserAccountInfo { TitleInfo = new UserTitleInfo { FirstLogin = account.FirstLogin, LastLogin = account.LastLogin } };
			if (parameters.GetUserData)
				payload.UserData = UserData(account, account != caller);
			if (parameters.GetUserInventory)
				payload.UserInventory = account.Inventory.Select(id => new ItemInstance { ItemId = id }).ToList();
			if (parameters.GetUserVirtualCurrency)
				payload.UserVirtualCurrency = new Dictionary<string, int>(account.VirtualCurrency);
			if (parameters.GetPlayerProfile)
			{
				PlayerProfileViewConstraints show = parameters.ProfileConstraints;
				payload.PlayerProfile = new PlayerProfileModel
				{
					DisplayName = show == null || show.ShowDisplayName ? account.DisplayName : null,
					AvatarUrl = show != null && show.ShowAvatarUrl ? account.AvatarUrl : null
				};
			}
			if (parameters.GetPlayerStatistics)
				payload.PlayerStatistics = Statistics(account);
			return payload;
		}

		internal static List<StatisticValue> Statistics(Account account)
		{
			return account.Statistics.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList();
		}

		internal static Dictionary<string, UserDataRecord> UserData(Account account, bool publicOnly = false)
		{
			return account.UserData.Where(r => !publicOnly || r.Value.Permission == UserDataPermission.Public).ToDictionary(r => r.Key, r => new UserDataRecord
			{
				Value = r.Value.Value,
				LastUpdated = r.Value.LastUpdated,
				Permission = r.Value.Permission
			});
		}

		internal static void UpdateUserData(Account account, Dictionary<string, string> data, UserDataPermission permission)
		{
			if (data == null)
				return;
			if (data.Count > MaxUserDataKeysPerUpdate)
				throw BadRequest(PlayFabErrorCode.InvalidParams, "Invalid input parameters", "Data", "At most " + MaxUserDataKeysPerUpdate + " keys can be updated at once.");
			foreach (string key in data.Keys)
			{
				if (string.IsNullOrWhiteSpace(key) || key.Trim().StartsWith("!", StringComparison.Ordinal))
					throw BadRequest(PlayFabErrorCode.InvalidParams, "Invalid input parameters", "Data", "Invalid key '" + key + "'.");
			}

			DateTime now = DateTime.UtcNow;
			foreach (KeyValuePair<string, string> entry in data)
			{
				string key = entry.Key.Trim();
				if (entry.Value == null)
					account.UserData.Remove(key);
				else
					account.UserData[key] = new UserDataRecord { Value = entry.Value, LastUpdated = now, Permission = permission };
			}
		}

		internal static string UpdateDisplayName(Account account, string displayName)
		{
			if (displayName == null || displayName.Length < DisplayNameMinLength || displayName.Length > DisplayNameMaxLength)
				throw BadRequest(PlayFabErrorCode.InvalidParams, "Invalid input parameters", "DisplayName",
					"The DisplayName field must be between " + DisplayNameMinLength + " and " + DisplayNameMaxLength + " characters long.");
			foreach (Account other in accounts.Values)
			{
				if (other != account && string.Equals(other.DisplayName, displayName, StringComparison.OrdinalIgnoreCase))
					throw BadRequest(PlayFabErrorCode.NameNotAvailable, "Name not available");
			}
			account.DisplayName = displayName;
			return displayName;
		}

		// Title

		internal static Dictionary<string, string> TitleData()
		{
			return new Dictionary<string, string>(titleData);
		}

		internal static List<CatalogItem> Catalog(string catalogVersion)
		{
			List<CatalogItem> items;
			if (!catalogs.TryGetValue(catalogVersion ?? PrimaryCatalog, out items))
				return new List<CatalogItem>();
			return items.Select(Copy).ToList();
		}

		static CatalogItem Copy(CatalogItem item)
		{
			return new CatalogItem
			{
				ItemId = item.ItemId,
				DisplayName = item.DisplayName,
				VirtualCurrencyPrices = item.VirtualCurrencyPrices == null ? null : new Dictionary<string, uint>(item.VirtualCurrencyPrices)
			};
		}

		// A null catalog version is the primary catalog; an item added again replaces the earlier one.
		internal static void AddCatalogItem(string catalogVersion, string itemId, string displayName, string currencyCode, uint price)
		{
			if (string.IsNullOrEmpty(itemId))
				throw new ArgumentException("PlayFab stand-in: a catalog item needs an id");
			if (currencyCode == null || !currencies.ContainsKey(currencyCode))
				throw new ArgumentException("PlayFab stand-in: the title has no currency " + currencyCode);
			string version = catalogVersion ?? PrimaryCatalog;
			List<CatalogItem> items;
			if (!catalogs.TryGetValue(version, out items))
				catalogs[version] = items = new List<CatalogItem>();
			items.RemoveAll(i => i.ItemId == itemId);
			items.Add(new CatalogItem { ItemId = itemId, DisplayName = displayName, VirtualCurrencyPrices = new Dictionary<string, uint> { { currencyCode, price } } });
		}

		// Currency

		internal static void AddVirtualCurrency(string playFabId, string currencyCode, int amount)
		{
			Account account = AccountById(playFabId);
			if (currencyCode == null || !currencies.ContainsKey(currencyCode))
				throw new ArgumentException("PlayFab stand-in: the title has no currency " + currencyCode);
			account.VirtualCurrency[currencyCode] += amount;
		}

		// Purchase

		// The item must be in the catalog with a price in that currency equal to the one sent; the price is taken from the
		// player's balance, which must cover it, and the item goes to the player's inventory.
		internal static List<ItemInstance> PurchaseItem(Account account, string catalogVersion, string itemId, string currencyCode, int price)
		{
			if (string.IsNullOrEmpty(itemId))
				throw BadRequest(PlayFabErrorCode.InvalidParams, "Invalid input parameters", "ItemId", "The ItemId field is required.");
			if (string.IsNullOrEmpty(currencyCode))
				throw BadRequest(PlayFabErrorCode.InvalidParams, "Invalid input parameters", "VirtualCurrency", "The VirtualCurrency field is required.");

			List<CatalogItem> items;
			CatalogItem item = null;
			if (catalogs.TryGetValue(catalogVersion ?? PrimaryCatalog, out items))
				item = items.FirstOrDefault(i => i.ItemId == itemId);
			if (item == null)
				throw BadRequest(PlayFabErrorCode.ItemNotFound, "Item not found");
			uint listedPrice;
			if (item.VirtualCurrencyPrices == null || !item.VirtualCurrencyPrices.TryGetValue(currencyCode, out listedPrice))
				throw BadRequest(PlayFabErrorCode.WrongVirtualCurrency, "Wrong virtual currency");
			if (price < 0 || (uint)price != listedPrice)
				throw BadRequest(PlayFabErrorCode.WrongPrice, "Wrong price");
			int balance;
			account.VirtualCurrency.TryGetValue(currencyCode, out balance);
			if (balance < price)
				throw BadRequest(PlayFabErrorCode.InsufficientFunds, "Insufficient funds");

			account.VirtualCurrency[currencyCode] = balance - price;
			account.Inventory.Add(itemId);
			return new List<ItemInstance> { new ItemInstance { ItemId = itemId } };
		}
	}
}
