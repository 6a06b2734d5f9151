/*
 * Test screen for PlayFab login and online match-up. Configure shows the login or the logout
 * button depending on whether the main profile is a PlayFab profile. With autoMatchUp set, the
 * match-up alert opens after connection validation at Start, and again right after a successful
 * login.
 */
using PlayFab;
using UnityEngine;
using UnityEngine.UI;

public class OnlineMatchUp_Test : MonoBehaviour
{
    public Button loginButton;
    public Button logoutButton;
    public Button matchUpButton;
    public bool autoMatchUp;

    void Start()
    {
        Configure();

        if (autoMatchUp)
        {
			PlayFabConnectionAlertBox.ValidateConnection(() => {
				OnlineMatchUpButtonPushed();
			});
        }
    }

    void Configure()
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
    }

	
	public void LoginButtonPushed()
	{
        // Both buttons are hidden while AutoLogin runs, and they come back through Configure only
        // when a profile is returned.
        loginButton.gameObject.SetActive(false);
        logoutButton.gameObject.SetActive(false);
		PlayFabLoginManager.AutoLogin(playFabProfile => {
			if (playFabProfile != null)
			{
				ProfileManager.mainProfile = playFabProfile;
				Configure();
				if (autoMatchUp)
				{
					OnlineMatchUpButtonPushed();
				}
			}
		});
	}

    /// <summary>
    /// Clears PlayFab credentials and the main profile, so Configure shows the login button.
    /// </summary>
    public void LogoutButtonPushed()
    {
        PlayFabClientAPI.ForgetClientCredentials();
        ProfileManager.mainProfile = null;
        Configure();
    }

	#region Events

	public void OnlineMatchUpButtonPushed()
	{
		OnlineMatchUpAlertBox.Show();
	}
	
	#endregion  // Events
}
