// Stand-in for the PlayFab SDK (PlayFab.ClientModels): the requests and results of the client calls the game makes,
// with the fields it sets and reads. Times are UTC, as the service sends them.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public enum UserDataPermission
	{
		Private,
		Public
	}

	// Login

	public class LoginWithAndroidDeviceIDRequest
	{
		public string AndroidDevice;
		public string AndroidDeviceId;
		public bool? CreateAccount;
		public string OS;
		public string TitleId;
	}

	public class LoginResult
	{
		public string PlayFabId;
		public bool NewlyCreated;
	}

	// Combined info

	public class GetPlayerCombinedInfoRequest
	{
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
		// Null asks for the logged-in player.
		public string PlayFabId;
	}

	public class GetPlayerCombinedInfoRequestParams
	{
		public bool GetUserAccountInfo;
		public bool GetUserData;
		public bool GetUserInventory;
		public bool GetUserVirtualCurrency;
		public bool GetPlayerProfile;
		public bool GetPlayerStatistics;
		public PlayerProfileViewConstraints ProfileConstraints;
	}

	public class PlayerProfileViewConstraints
	{
		public bool ShowDisplayName;
		public bool ShowAvatarUrl;
	}

	public class GetPlayerCombinedInfoResult
	{
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}

	// A part that was not asked for is null.
	public class GetPlayerCombinedInfoResultPayload
	{
		public UserAccountInfo AccountInfo;
		public Dictionary<string, UserDataRecord> UserData;
		public List<ItemInstance> UserInventory;
		public Dictionary<string, int> UserVirtualCurrency;
		public PlayerProfileModel PlayerProfile;
		public List<StatisticValue> PlayerStatistics;
	}

	public class UserAccountInfo
	{
		public UserTitleInfo TitleInfo;
	}

	public class UserTitleInfo
	{
		public DateTime? FirstLogin;
		public DateTime? LastLogin;
	}

	public class PlayerProfileModel
	{
		public string DisplayName;
		public string AvatarUrl;
	}

	public class UserDataRecord
	{
		public string Value;
		public DateTime LastUpdated;
		public UserDataPermission? Permission;
	}

	public class ItemInstance
	{
		public string ItemId;
	}

	public class StatisticValue
	{
		public string StatisticName;
		public int Value;
	}

	public class CatalogItem
	{
		public string ItemId;
		public string DisplayName;
		// The item's prices, by virtual currency code.
		public Dictionary<string, uint> VirtualCurrencyPrices;
	}

	// Statistics

	public class GetPlayerStatisticsRequest
	{
	}

	public class GetPlayerStatisticsResult
	{
		public List<StatisticValue> Statistics;
	}

	// Account

	public class UpdateAvatarUrlRequest
	{
		public string ImageUrl;
	}

	public class EmptyResponse
	{
	}

	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}

	public class UpdateUserTitleDisplayNameResult
	{
		public string DisplayName;
	}

	// User data

	public class UpdateUserDataRequest
	{
		// A null value removes its key.
		public Dictionary<string, string> Data;
		public UserDataPermission? Permission;
	}

	public class UpdateUserDataResult
	{
	}

	public class GetUserDataRequest
	{
	}

	public class GetUserDataResult
	{
		public Dictionary<string, UserDataRecord> Data;
	}

	// Photon

	public class GetPhotonAuthenticationTokenRequest
	{
		public string PhotonApplicationId;
	}

	public class GetPhotonAuthenticationTokenResult
	{
		public string PhotonCustomAuthenticationToken;
	}

	// Title

	public class GetTimeRequest
	{
	}

	public class GetTimeResult
	{
		public DateTime Time;
	}

	public class GetTitleDataRequest
	{
	}

	public class GetTitleDataResult
	{
		public Dictionary<string, string> Data;
	}

	public class GetCatalogItemsRequest
	{
		// Null asks for the title's primary catalog.
		public string CatalogVersion;
	}

	public class GetCatalogItemsResult
	{
		public List<CatalogItem> Catalog;
	}

	// Purchase

	public class PurchaseItemRequest
	{
		// Null buys from the title's primary catalog.
		public string CatalogVersion;
		public string ItemId;
		public string VirtualCurrency;
		// Must be the item's catalog price in VirtualCurrency.
		public int Price;
	}

	public class PurchaseItemResult
	{
		// The items granted to the player's inventory.
		public List<ItemInstance> Items;
	}

	// CloudScript

	public enum CloudScriptRevisionOption
	{
		Live,
		Latest
	}

	public class ExecuteCloudScriptRequest
	{
		public string FunctionName;
		// Sent to the function as JSON, as the SDK serializes it.
		public object FunctionParameter;
		public bool? GeneratePlayStreamEvent;
		public CloudScriptRevisionOption? RevisionSelection;
	}

	public class ExecuteCloudScriptResult
	{
		// The customData handed to the call.
		public object CustomData;
		public string FunctionName;
		// The function's return value read from JSON: an object is a PlayFab.Json.JsonObject, an array a List<object>.
		public object FunctionResult;
		// Set when the function failed or was not found; the call itself still succeeds.
		public ScriptExecutionError Error;
		public List<LogStatement> Logs;
	}

	public class ScriptExecutionError
	{
		public string Error;
		public string Message;
		public string StackTrace;
	}

	public class LogStatement
	{
		public string Level;
		public string Message;
		public object Data;
	}
}
