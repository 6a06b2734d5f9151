/*
 * Test panel for PlayFab login, session expiry and server calls. Configure sets button visibility
 * from the main profile's type and, separately, from the PlayFab client's own login state, and it
 * runs again after each action. Server time is fetched either directly or through FetchServerTime,
 * which retries after a renewed session; the validated path also wraps the fetch in connection
 * validation and a busy box.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayFabProfile_Test : MonoBehaviour
{
    public Button loginButton;
    public Button logoutButton;
    public Button forceExpireSessionButton;
    public Button executePlayFabCall;
    public Button executePlayFabCallWithValidationButton;

    private void OnEnable()
    {
        Configure();
    }

    private void Configure()
    {
		bool loggedIn;
		var playFabProfile = ProfileManager.mainProfile as PlayFabMainProfile;
		if (playFabProfile != null)
		{
			loggedIn = true;
		}
		else
        {
			loggedIn = false;
        }
        loginButton.gameObject.SetActive(!loggedIn);
        logoutButton.gameObject.SetActive(loggedIn);
        // Follows the PlayFab client's own login state rather than the main profile.
        forceExpireSessionButton.gameObject.SetActive(PlayFabClientAPI.IsClientLoggedIn());
    }

    public void LoginButtonPushed()
    {
        loginButton.gameObject.SetActive(false);
        logoutButton.gameObject.SetActive(false);
		PlayFabLoginManager.AutoLogin(playFabProfile =>
        {
			if (playFabProfile != null)
			{
				ProfileManager.mainProfile = playFabProfile;
        	}
        	// Configure runs whether or not a profile came back, so the buttons reappear after a
        	// failed login too.
        	Configure();
        });
    }

    public void LogoutButtonPushed()
    {
        PlayFabClientAPI.ForgetClientCredentials();
        ProfileManager.mainProfile = null;
        Configure();
    }

    public void ForceExpireSessionButtonPushed()
    {
		PlayFabLoginManager.ForceExpireSession();
		Configure();
    }
   
    public void ExecutePlayFabCall_NoValidation()
    {
        var timeRequest = new GetTimeRequest();
        PlayFabClientAPI.GetTime(timeRequest,
            (GetTimeResult result) => {
                Configure();
                StandardAlertBox.ShowNormal("Call success", string.Format("Server time = {0}", result.Time.ToShortTimeString()), "OK");
            },
            (PlayFabError error) => {
                Configure();
                var errMsg = string.Format("code:{0} status:{1} error:{2} details:{3}",
                    error.HttpCode, error.HttpStatus, error.Error.ToString(), error.ErrorMessage);
                StandardAlertBox.ShowError("Call failure", errMsg, "OK");
            }
        );
    }

	/// <summary>
	/// Each renewed session retries with retryCount lowered by one, so starting from 3 the calls
	/// run with 3, 2, 1 and 0, making up to four requests before failure is reported. Without a
	/// renewal, failure is reported at once.
	/// </summary>
	public void FetchServerTime(Action<string> success, Action<string> failure, int retryCount = 3)
	{
		var timeRequest = new GetTimeRequest();
		PlayFabClientAPI.GetTime(timeRequest,
			(GetTimeResult result) => {
				var successMsg = string.Format("Server time = {0}", result.Time.ToShortTimeString());
				success(successMsg);
			},
			(PlayFabError error) => {
				PlayFabLoginManager.ProcessErrorForExpiredSession(
					error,
					renewedSession => {
						if (renewedSession && retryCount > 0)
						{
							FetchServerTime(success, failure, --retryCount);
						}
						else
						{
							var errMsg = string.Format("Communication Failure\nPlease check internet connection\ncode:{0} status:{1} error:{2} details:{3}",
								error.HttpCode, error.HttpStatus, error.Error.ToString(), error.ErrorMessage);
							failure(errMsg);
						}
					});
			}
		);
	}

    public void ExecutePlayFabCall_WithValidation()
    {
		PlayFabConnectionAlertBox.ValidateConnection( () => {

			// The busy box is dismissed before the result or error box opens, and Configure
			// refreshes the buttons after the fetch.
			StandardAlertBox.ShowBusy(
				"Fetching Server Time...",
				busyAlertBox => {
					FetchServerTime(
						successMsg => {
							busyAlertBox.Dismiss();
							Configure();
							StandardAlertBox.ShowNormal("Call success", successMsg, "OK");
						},
						
						errorMsg => {
							busyAlertBox.Dismiss();
							Configure();
							StandardAlertBox.ShowError("Call failure", errorMsg, "Cancel", "Retry",
								(errorAlertBox, buttonIndex) => {
									// Index 1 restarts the whole flow, including connection
									// validation and a fresh allowance of three retries.
									if (buttonIndex == 1)
									{
										ExecutePlayFabCall_WithValidation();
									}
								});
						},
					  3
					);
				}
			);
		});
	}

    public void EditPlayername_WithValidation()
    {
        PlayFabConnectionAlertBox.ValidateConnection(() =>
        {
			var playfabProfile = ProfileManager.mainProfile as PlayFabMainProfile;
			ProfileNameAlertBox.Show(playfabProfile);
		});
    }
}
