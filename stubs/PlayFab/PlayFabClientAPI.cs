// Stand-in for the PlayFab SDK (PlayFab.PlayFabClientAPI): the client calls the game makes, answered by the in-memory
// PlayFabService. A call takes its request and the client's session ticket at once, as the real SDK sends them; the
// service handles it on a later frame (UnityEngine.StandIn.Engine.Post) and the result or the error goes to the
// callback then. Every call but the login needs a session: with none it fails as NotAuthenticated (401), with a
// ticket the service never issued as InvalidTicket (401). While the service is unreachable (PlayFabStandIn.Unreachable,
// or the file named by the setting STRIKE_PLAYFAB_UNREACHABLE exists) every call fails as ServiceUnavailable (503).
using System;
using System.Collections.Generic;
using System.IO;
using PlayFab.ClientModels;
using PlayFab.Internal;
using PlayFab.Json;
using PlayFab.StandIn;
using UnityEngine.StandIn;

namespace PlayFab
{
	public static class PlayFabClientAPI
	{
		static void Send<TResult>(bool needsSession, Func<Account, TResult> handle, Action<TResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			string ticket = PlayFabHttp.AuthKey;
			int generation = PlayFabService.Generation;
			Engine.Post(() =>
			{
				if (generation != PlayFabService.Generation)
					return;

				TResult result;
				try
				{
					if (PlayFabStandIn.Unreachable || File.Exists(Environment.GetEnvironmentVariable("STRIKE_PLAYFAB_UNREACHABLE")))
						throw PlayFabService.Unavailable();
					result = PlayFabService.Shared(() => handle(needsSession ? PlayFabService.Authenticate(ticket) : null));
				}
				catch (ServiceException e)
				{
					e.Error.CustomData = customData;
					if (errorCallback != null)
						errorCallback(e.Error);
					return;
				}
				if (resultCallback != null)
					resultCallback(result);
			});
		}

		// Session

		public static bool IsClientLoggedIn()
		{
			return !string.IsNullOrEmpty(PlayFabHttp.AuthKey);
		}

		public static void ForgetClientCredentials()
		{
			PlayFabHttp.AuthKey = null;
		}

		// Logs in with the account of the device id; with CreateAccount, a device with no account gets a new one.
		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			string titleId = string.IsNullOrEmpty(request.TitleId) ? PlayFabSettings.TitleId : request.TitleId;
			string deviceId = request.AndroidDeviceId;
			bool createAccount = request.CreateAccount == true;
			Send(false, account =>
			{
				string ticket;
				LoginResult result = PlayFabService.LoginWithDevice(titleId, deviceId, createAccount, out ticket);
				PlayFabHttp.AuthKey = ticket;
				return result;
			}, resultCallback, errorCallback);
		}

		// Player

		public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			GetPlayerCombinedInfoRequestParams parameters = Copy(request.InfoRequestParameters);
			string playFabId = request.PlayFabId;
			Send(true, account => new GetPlayerCombinedInfoResult { InfoResultPayload = PlayFabService.CombinedInfo(account, playFabId, parameters) },
				resultCallback, errorCallback);
		}

		public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Send(true, account => new GetPlayerStatisticsResult { Statistics = PlayFabService.Statistics(account) },
				resultCallback, errorCallback);
		}

		public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResponse> resultCallback, Action<PlayFabError> errorCallback)
		{
			string imageUrl = request.ImageUrl;
			Send(true, account =>
			{
				account.AvatarUrl = string.IsNullOrEmpty(imageUrl) ? null : imageUrl;
				return new EmptyResponse();
			}, resultCallback, errorCallback);
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			string displayName = request.DisplayName;
			Send(true, account => new UpdateUserTitleDisplayNameResult { DisplayName = PlayFabService.UpdateDisplayName(account, displayName) },
				resultCallback, errorCallback);
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Dictionary<string, string> data = request.Data == null ? null : new Dictionary<string, string>(request.Data);
			UserDataPermission permission = request.Permission ?? UserDataPermission.Private;
			Send(true, account =>
			{
				PlayFabService.UpdateUserData(account, data, permission);
				return new UpdateUserDataResult();
			}, resultCallback, errorCallback);
		}

		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Send(true, account => new GetUserDataResult { Data = PlayFabService.UserData(account) },
				resultCallback, errorCallback);
		}

		// Photon

		public static void GetPhotonAuthenticationToken(GetPhotonAuthenticationTokenRequest request, Action<GetPhotonAuthenticationTokenResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			string applicationId = request.PhotonApplicationId;
			Send(true, account => new GetPhotonAuthenticationTokenResult { PhotonCustomAuthenticationToken = PlayFabService.PhotonToken(account, applicationId) },
				resultCallback, errorCallback);
		}

		// Title

		public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Send(true, account => new GetTimeResult { Time = DateTime.UtcNow }, resultCallback, errorCallback);
		}

		public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Send(true, account => new GetTitleDataResult { Data = PlayFabService.TitleData() }, resultCallback, errorCallback);
		}

		public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			string catalogVersion = request.CatalogVersion;
			Send(true, account => new GetCatalogItemsResult { Catalog = PlayFabService.Catalog(catalogVersion) },
				resultCallback, errorCallback);
		}

		// Purchase

		// Buys a catalog item with the player's virtual currency: the price must be the item's catalog price in that
		// currency, and the player must have at least that much.
		public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			string catalogVersion = request.CatalogVersion;
			string itemId = request.ItemId;
			string virtualCurrency = request.VirtualCurrency;
			int price = request.Price;
			Send(true, account => new PurchaseItemResult { Items = PlayFabService.PurchaseItem(account, catalogVersion, itemId, virtualCurrency, price) },
				resultCallback, errorCallback);
		}

		// CloudScript

		// Runs one of the title's CloudScript functions (PlayFabCloudScript) for the logged-in player, with the request's
		// FunctionParameter sent as JSON. A function that fails or is not found still answers through resultCallback, with
		// the result's Error set, as PlayFab does; a request with no FunctionName fails as InvalidParams (400).
		public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			string functionName = request.FunctionName;
			string parameter = request.FunctionParameter == null ? null : JsonWrapper.SerializeObject(request.FunctionParameter);
			Send(true, account =>
			{
				ExecuteCloudScriptResult result = PlayFabCloudScript.Execute(account, functionName, parameter);
				result.CustomData = customData;
				return result;
			}, resultCallback, errorCallback, customData);
		}

		static GetPlayerCombinedInfoRequestParams Copy(GetPlayerCombinedInfoRequestParams p)
		{
			if (p == null)
				return null;
			return new GetPlayerCombinedInfoRequestParams
			{
				GetUserAccountInfo = p.GetUserAccountInfo,
				GetUserData = p.GetUserData,
				GetUserInventory = p.GetUserInventory,
				GetUserVirtualCurrency = p.GetUserVirtualCurrency,
				GetPlayerProfile = p.GetPlayerProfile,
				GetPlayerStatistics = p.GetPlayerStatistics,
				ProfileConstraints = p.ProfileConstraints == null ? null : new PlayerProfileViewConstraints
				{
					ShowDisplayName = p.ProfileConstraints.ShowDisplayName,
					ShowAvatarUrl = p.ProfileConstraints.ShowAvatarUrl
				}
			};
		}
	}
}
