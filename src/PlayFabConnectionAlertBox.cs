/*
 * Makes sure the PlayFab client is logged in before running a callback, and shows a connection
 * dialog while it logs in. ValidateConnection runs the callback at once when the client is already
 * logged in; otherwise it loads the dialog. The dialog shows a login view and, once it appears,
 * either auto-logs in when there is no PlayFab profile yet or logs in again with the stored device
 * ID. Success dismisses the dialog and runs the callback after the hide; failure swaps the login
 * view for the retry and cancel buttons. Cancel dismisses the dialog without running the callback.
 */
using PlayFab;
using PlayFab.ClientModels;
using Strike;
using System.Collections;
using System.Collections.Generic;
using QUAVITO.DataIO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayFabConnectionAlertBox : MonoBehaviour, IAlertBoxAnimationTarget, ITVMenuHandler
{
    public GameObject background;
    public GameObject contents;
    public GameObject loginView;
    public Button retryButton;
    public Button cancelButton;

    protected System.Action loggedInCallback;

    public static void ValidateConnection(System.Action OnValidConnection)
    {
        // only if not already connected
        if (PlayFabClientAPI.IsClientLoggedIn() == false)
        {
            StartConnection(OnValidConnection);
        }
        else
        {
            OnValidConnection();
        }
    }

    private static void StartConnection(System.Action OnLoggedIn)
    {
        AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_PlayFabConnecitonAlertBox.GetStringValue(), (loadedObject) => {

            PlayFabConnectionAlertBox alertbox = loadedObject.GetComponent<PlayFabConnectionAlertBox>();
            alertbox.loggedInCallback = OnLoggedIn;
            AlertBoxAnimator.Show(alertbox);
        });
    }

    #region IAlertBoxAnimationTarget

    public GameObject ScriptGameObject
    {
        get
        {
            return gameObject;
        }
    }

    public GameObject Background
    {
        get
        {
            return background;
        }
    }

    public GameObject Contents
    {
        get
        {
            return contents;
        }
    }

    /// <summary>
    /// There is no default button; ShowLoginView sets controller focus instead.
    /// </summary>
    public GameObject DefaultButton
    {
        get { return null; }
    }

    private void OnWillShowAlertBox()
    {
        TimeScaleController.Instance.IncrementFreezeCount();
        ShowLoginView(true);
    }

    private void OnDidShowAlertBox()
    {
        Login();
    }

    private void OnDidHideAlertBox()
    {
        TimeScaleController.Instance.DecrementFreezeCount();
    }
    #endregion

    #region ITVMenuHandler
    public void OnTVMenu(BaseEventData eventData)
    {
        // While a login attempt is showing, cancel input is ignored, both here and in the
        // back-button check in Update.
        if (loginView.activeSelf)
        {
            return;
        }
        // to cancel
        ExecuteEvents.Execute(cancelButton.gameObject, null, ExecuteEvents.submitHandler);
    }
    #endregion ITVMenuHandler



    private void Update()
    {
        if (loginView.activeSelf)
        {
            return;
        }

        // back
        if (cancelButton != null && Input.GetButtonUp("Android Back") == true)
        {
            ExecuteEvents.Execute(cancelButton.gameObject, null, ExecuteEvents.submitHandler);
            Input.ResetInputAxes();
        }
    }



    /// <summary>
    /// With a controller, hiding the login view focuses the retry button, and showing it clears
    /// focus so nothing can be selected mid-login.
    /// </summary>
    private void ShowLoginView(bool show)
    {
        loginView.SetActive(show);

        if (StrikeDevice.IsControllerInput)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(show == false ? retryButton.gameObject : null);
        }
    }


    private void Login()
    {
        ShowLoginView(true);

        var oldMainProfile = ProfileManager.mainProfile as PlayFabMainProfile;
        if (oldMainProfile == null)
        {
            PlayFabLoginManager.AutoLogin((playFabProfile) =>
            {
                if (playFabProfile != null)
                {
                    // overwrite main profile
                    ProfileManager.mainProfile = playFabProfile;
                    // The callback is passed to Dismiss so that it runs only after the dialog has
                    // finished hiding.
                    Dismiss(loggedInCallback);
                }
                else
                {
                    StartCoroutine(LoginFailed());
                }
            });
        }
        else
        {
            // try relogin with previously used method
            PlayFabLoginManager.ReLoginWithDeviceID(oldMainProfile, (success)=> {
                if(success)
                {
                    Dismiss(loggedInCallback);
                }
                else
                {
                    StartCoroutine(LoginFailed());
                }
            });

        }
    }

    /// <summary>
    /// Waits in unscaled time, so a zero time scale does not stall the switch to the retry view.
    /// </summary>
    IEnumerator LoginFailed()
    {
        yield return new WaitForSecondsRealtime(.5f); // just to show that we tried
        ShowLoginView(false);
    }

    #region UI Events

    public void RetryButtonPushed()
    {
        Login();
    }

    public void CancelButtonPushed()
    {
        Dismiss();
    }

    #endregion

    /// <summary>
    /// Removes any animator component, hides the dialog, runs completion after the hide and then
    /// destroys the object.
    /// </summary>
    public void Dismiss(System.Action completion = null)
    {
        AlertBoxAnimator animator = GetComponent<AlertBoxAnimator>();
        if (animator != null)
        {
            DestroyImmediate(animator);
        }

        AlertBoxAnimator.Hide(this, () =>
        {
            if (completion != null)
            {
                completion();
            }

            GameObject.Destroy(gameObject);
        });
    }
}
