using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using System;

/// <summary>
/// Helper class for managing login/auth state with PlayFab.
/// </summary>
public static class PlayFabLoginManager
{
	/// <summary>
	/// Must run before any login call, because both login requests read PlayFabSettings.TitleId
	/// when they are built.
	/// </summary>
	public static void Init(string titleID)
	{
		// Set up global PlayFab settings
		PlayFabSettings.TitleId = titleID;
		PlayFabSettings.DisableAdvertising = true;
	}

	#region Login/Auth

	/// <summary>
	/// Attempts to login to an exisiting PlayFab account associated with the current device, otherwise creates a new PlayFab player account for the device.
	/// </summary>
	/// <param name="OnCompletion">Callback that handles the outcome of the login attempt.</param>
	public static void AutoLogin(Action<PlayFabMainProfile> OnCompletion)
	{
		LoginWithDeviceID(OnCompletion);
	}

	/// <summary>
	/// Login with the current device.
	/// </summary>
	/// <param name="OnCompletion">Callback that handles the outcome of the login attempt.</param>
	public static void LoginWithDeviceID(Action<PlayFabMainProfile> OnCompletion)
	{
		Debug.Log("Logging in with Device ID...");

		// <API Reference> https://api.playfab.com/documentation/client/method/LoginWithAndroidDeviceID </API Reference>
		var request = new LoginWithAndroidDeviceIDRequest
		{
			AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
			OS = SystemInfo.operatingSystem,
			AndroidDevice = SystemInfo.deviceModel,
			TitleId = PlayFabSettings.TitleId,
			CreateAccount = true
		};
		// CreateAccount is true, so a device with no account gets a new one instead of an error;
		// the callback still receives null on any failure.
		PlayFabClientAPI.LoginWithAndroidDeviceID(request, result => {
			Debug.Log("Logged in with Android Device ID");
			LoginSuccess(result, OnCompletion);
		}, error => {
			Debug.LogWarning("Failed to login with Android Device ID, error: " + error.ErrorMessage );
			LoginError(error, OnCompletion);
		});
	}
	#endregion

	public static void AutoReLogin(PlayFabMainProfile mainProfile, Action<bool> OnCompletion)
	{
		ReLoginWithDeviceID(mainProfile, OnCompletion);
	}

	/// <summary>
	/// Unlike LoginWithDeviceID, this never creates an account and builds no new profile; the
	/// existing profile object is kept and only the session is renewed.
	/// </summary>
	public static void ReLoginWithDeviceID(PlayFabMainProfile mainProfile, Action<bool> OnCompletion)
	{
		Debug.Log("Re-Logging in with Device ID...");

		// <API Reference> https://api.playfab.com/documentation/client/method/LoginWithAndroidDeviceID </API Reference>
		var request = new LoginWithAndroidDeviceIDRequest
		{
			AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
			OS = SystemInfo.operatingSystem,
			AndroidDevice = SystemInfo.deviceModel,
			TitleId = PlayFabSettings.TitleId,
			CreateAccount = false
		};
		PlayFabClientAPI.LoginWithAndroidDeviceID(request, result => {
			Debug.Log("Re-Logged in existing playfab profile with Android Device ID");
			OnCompletion(true);
		}, error => {
			Debug.LogWarning("Failed to Re-login with Android Device ID, error: " + error.ErrorMessage );
			OnCompletion(false);
		});
	}

	/// <summary>
	/// Reports true only when a re-login after an expired or invalid ticket succeeds; any other
	/// error, or a main profile that is not a PlayFab one, reports false so the caller can fail
	/// normally.
	/// </summary>
	public static void ProcessErrorForExpiredSession(PlayFabError error, Action<bool> OnCompletion)
	{
		if (ProfileManager.mainProfile is PlayFabMainProfile playFabProfile == false) {
			OnCompletion(false);
			return;
		}
		
		// Detect first error for expired session ticket, and handle internally
		if(error.HttpCode == 401
			|| error.Error == PlayFabErrorCode.InvalidTicket
			|| error.Error == PlayFabErrorCode.NotAuthenticated)
		{
			Debug.LogFormat("PlayFab Session ticket expired / invalid, reconnecting...");
		
			// Drop the stale credentials before logging in again so the new session ticket is not
			// mixed with the old one.
			PlayFabClientAPI.ForgetClientCredentials();
			
			// Re-Login to get a new session token
			ReLoginWithDeviceID(playFabProfile, OnCompletion);
			return;
		}
		
		OnCompletion(false);
	}

	// This is only useful for testing purposes. Replaces the session ticket with invalid data.
	// Forces the next API request to respond with an expired ticket error and then returns to norma.
	public static void ForceExpireSession()
	{
		Debug.LogWarning("Forcing session ticket to expire...");
		// The next request then fails with an auth error, which ProcessErrorForExpiredSession
		// turns into a re-login.
		PlayFab.Internal.PlayFabHttp.SetAuthKey("0");
	}

	#region Callbacks
	/// <summary>
	/// The profile is handed on only after its account details have downloaded; if that fails,
	/// credentials are cleared and the callback gets null, so a non-null result is always a fully
	/// loaded profile.
	/// </summary>
	private static void LoginSuccess(LoginResult result, Action<PlayFabMainProfile> OnCompletion)
	{
		Debug.Log(string.Format("User logged in. ({1} account with PlayFab Id: {0})", result.PlayFabId, result.NewlyCreated ? "New" : "Existing"));
		PlayFabMainProfile profile = new PlayFabMainProfile(result.PlayFabId);

		profile.DownloadPlayFabInfo(success =>
		{
			if (success == false) {
				Debug.LogWarning("Failed to download playfab account details, resetting login state...");
				PlayFabClientAPI.ForgetClientCredentials();

				// Clear out profile since it isn't properly initialised
				profile = null;
			}
			OnCompletion(profile);
		});
	}
	/// <summary>
	/// Any failure leaves no client credentials behind, so later calls behave as if never logged
	/// in.
	/// </summary>
	private static void LoginError(PlayFabError error, Action<PlayFabMainProfile> OnCompletion)
	{
		Debug.LogWarning("Failed to login, error: " + error.ErrorMessage);

		// Reset to No Account state
		PlayFabClientAPI.ForgetClientCredentials();
		OnCompletion(null);
	}
	#endregion

	#region Debug
	private static void PrintTitleData() {
		var request = new GetTitleDataRequest();
		PlayFabClientAPI.GetTitleData(request, result => {
			Debug.Log("Got the following titleData:");
			foreach(var each in result.Data) {
				Debug.Log(each.Key + ": " + each.Value);
			}
		}, error => {
			Debug.Log("Got error getting titleData:");
			Debug.Log(error.ErrorMessage);
		});
	}

	private static void PrintCatalog(string catalogName) {
		var request = new GetCatalogItemsRequest { CatalogVersion = catalogName };
		PlayFabClientAPI.GetCatalogItems(request, result => {
			Debug.Log("Got the following Catalog items:");
			foreach(var eachItem in result.Catalog) {
				Debug.Log("item = " + eachItem.DisplayName);
			}
		}, error => {
			Debug.Log("Got error getting catalog:");
			Debug.Log(error.ErrorMessage);
		});
	}

	private static void PrintUserData()
	{
		var request = new GetUserDataRequest();
		PlayFabClientAPI.GetUserData(request, result => {
			Debug.Log("Got user data:");
			if ( result.Data == null || result.Data.Count == 0 )
			{
				Debug.Log("No user data available");
			}
			else
			{
				foreach (var item in result.Data)
				{
					Debug.Log("    " + item.Key + " == " + item.Value.Value);
				}
			}
		}, error =>
		{
			Debug.Log("Got error retrieving user data:");
			Debug.Log(error.ErrorMessage);
		});
	}
	#endregion
}
