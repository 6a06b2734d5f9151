/*
 * Runs the online match-up dialog: it connects to Photon using a token issued by PlayFab, joins or
 * creates a two-player room, and starts an online tournament once both players are in. Show loads
 * the alert box object, configures it and hands it to AlertBoxAnimator.Show. Once the box is shown
 * it connects, authenticating first if needed, and Photon callbacks drive the rest; each callback
 * calls Configure to refresh the status text from the connection and room state. When the second
 * player is present, StartTournament pauses the message queue, attaches a profile to every player
 * and launches the tournament, or on failure disconnects and fades to the title scene. Dismiss
 * hides the box and then destroys it.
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

public class OnlineMatchUpAlertBox : MonoBehaviour, IAlertBoxAnimationTarget, ITVMenuHandler
{
    public GameObject background;
    public GameObject contents;

    public Text statusText;
    public Button cancelButton;


    /// <summary>
    /// Set by Show; it is invoked only from CancelButtonPushed, after disconnecting and before
    /// dismissal.
    /// </summary>
    protected System.Action<OnlineMatchUpAlertBox> completionCallback;

    public static void Show(System.Action<OnlineMatchUpAlertBox> callback = null)
    {
        AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_OnlineMatchUpAlertBox.GetStringValue(), (loadedObject) => {

            OnlineMatchUpAlertBox alertBox = loadedObject.GetComponent<OnlineMatchUpAlertBox>();
            alertBox.completionCallback = callback;
            // Configure runs before the show animation starts, so the status text is already right
            // when the box appears.
            alertBox.Configure();
            AlertBoxAnimator.Show(alertBox);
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

    public GameObject DefaultButton
    {
        get { return cancelButton.gameObject; }
    }

    /// <summary>
    /// Increments the shared freeze count on TimeScaleController, and OnDidHideAlertBox decrements
    /// it, so the two must stay paired.
    /// </summary>
    private void OnWillShowAlertBox()
    {
        TimeScaleController.Instance.IncrementFreezeCount();
        Configure();
    }

    private void OnDidShowAlertBox()
    {
        // try to connect to photon
        var mainProfile = ProfileManager.mainProfile as PlayFabMainProfile;
        // No PlayFab main profile means no PlayFab login. The box is dismissed, and the error is
        // shown from the completion callback once the hide has finished.
        if(mainProfile == null)
        {
            Dismiss(()=> {
                StandardAlertBox.ShowError("No Internet Connection", "Please check your internet connection and try again", "OK");
            });
        }
        else
        {
            ConnectToPhoton();
        }
    }

    private void OnDidHideAlertBox()
    {
        TimeScaleController.Instance.DecrementFreezeCount();
    }
    #endregion

    #region ITVMenuHandler
    /// <summary>
    /// Simulates a submit on the cancel button, the same way Update handles the Android back
    /// button.
    /// </summary>
    public void OnTVMenu(BaseEventData eventData)
    {
        // to cancel
        ExecuteEvents.Execute(cancelButton.gameObject, null, ExecuteEvents.submitHandler);
    }
    #endregion ITVMenuHandler



    private void Update()
    {
        // back
        if (cancelButton != null && Input.GetButtonUp("Android Back") == true)
        {
            ExecuteEvents.Execute(cancelButton.gameObject, null, ExecuteEvents.submitHandler);
            // Clears all input state so the same back press is not seen again this frame.
            Input.ResetInputAxes();
        }
    }

    private void OnEnable()
    {
        Configure();
    }


    /// <summary>
    /// The status moves from connecting, to searching once in a room, to found when the room holds
    /// two players. In the found state the cancel button is hidden and controller selection is
    /// cleared. Example: connected and in a room with one player shows "Searching for Opponent..."
    /// with cancel still visible.
    /// </summary>
    private void Configure()
    {
        statusText.text = "Connecting to Game Network...";
        cancelButton.gameObject.SetActive(true);
        if (PhotonNetwork.connected && PhotonNetwork.inRoom)
        {
            statusText.text = "Searching for Opponent...";
            if (IsReadyToStart())
            {
                statusText.text = "Opponent Found\nPreparing Game...";
                cancelButton.gameObject.SetActive(false);
                if (StrikeDevice.IsControllerInput)
                {
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
                }
            }
        }
    }

    private void ConnectToPhoton()
    {
        var mainProfile = ProfileManager.mainProfile as PlayFabMainProfile;


        // Types and network settings are set before connecting. The local player's ball ID comes
        // from the first entry of ballIDs, and PrepareProfiles on the other client reads it back
        // through StrikePhotonHelper.BallID.
        StrikePhotonHelper.RegisterTypes();

        PhotonNetwork.automaticallySyncScene = false;
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.BackgroundTimeout = 30f;
        StrikePhotonHelper.SetBallID(PhotonNetwork.player, mainProfile.ballIDs[0]);

        // With auth values already present the client connects at once; otherwise it fetches a
        // token first. On token failure, Exit (button 0) dismisses the box and Retry runs this
        // whole method again.
        if (IsAuthenticationConfigured(mainProfile))
        {
            PhotonNetwork.ConnectUsingSettings("2");
        }
        else
        {
            AuthenticateWithPhoton(mainProfile, () =>
            {
                PhotonNetwork.ConnectUsingSettings("2");
            }, (string errorMsg) =>
            {
                StandardAlertBox.ShowError("Can't Configure Server", errorMsg, "Exit", "Retry", (alertbox, buttonIndex) =>
                {
                    if (buttonIndex == 0)
                    {
                        // cancel
                        Dismiss();
                    }
                    else
                    {
                        // retry
                        ConnectToPhoton();
                    }
                });
            });

        }
    }

    /// <summary>
    /// Requests a Photon custom-auth token from PlayFab for the configured app ID and stores it,
    /// with the PlayFab ID as the username, in AuthValues for the next connect. On error, if the
    /// session was renewed, it calls itself with retryCount reduced by one. Example: starting at 3
    /// allows at most three retries before OnFailure receives the error message.
    /// </summary>
    private void AuthenticateWithPhoton(PlayFabMainProfile mainProfile, System.Action OnSuccess, System.Action<string> OnFailure, int retryCount = 3)
    {
        GetPhotonAuthenticationTokenRequest request = new GetPhotonAuthenticationTokenRequest
        {
            PhotonApplicationId = PhotonNetwork.PhotonServerSettings.AppID
        };

        PlayFabClientAPI.GetPhotonAuthenticationToken(request,
            (tokenResult) =>
            {
                Debug.LogFormat("Photon token acquired '{0}' for main playfab profile {1}", tokenResult.PhotonCustomAuthenticationToken, mainProfile.membershipId);

                var authValues = new AuthenticationValues();
                authValues.AuthType = CustomAuthenticationType.Custom;
                authValues.AddAuthParameter("username", mainProfile.playFabID);
                authValues.AddAuthParameter("token", tokenResult.PhotonCustomAuthenticationToken);

                PhotonNetwork.AuthValues = authValues;
                OnSuccess.Invoke();
            },
            (error) =>
            {
                // handle expired session
                PlayFabLoginManager.ProcessErrorForExpiredSession(error, (renewedSession) =>
                {
                    if (renewedSession && retryCount > 0)
                    {
                        AuthenticateWithPhoton(mainProfile, OnSuccess, OnFailure, retryCount: --retryCount);
                    }
                    else
                    {
                        OnFailure.Invoke(error.ErrorMessage);
                    }
                });
            }
        );
    }

    /// <summary>
    /// Returns true only when auth values exist and their GET parameter string contains the
    /// profile's membership ID.
    /// </summary>
    private bool IsAuthenticationConfigured(PlayFabMainProfile mainProfile)
    {
        if (PhotonNetwork.AuthValues == null)
        {
            return false;
        }

        var authParam = PhotonNetwork.AuthValues.AuthGetParameters;
        return authParam.Contains(mainProfile.membershipId);
    }


    /// <summary>
    /// Rooms are created with MaxPlayers 2, so a count of exactly 2 means the opponent has joined.
    /// </summary>
    private bool IsReadyToStart()
    {
        return PhotonNetwork.playerList.Length == 2;
    }

    /// <summary>
    /// Only the master client closes the room, so no further player can join. Pausing the message
    /// queue holds incoming Photon messages while profiles are prepared and the tournament loads.
    /// </summary>
    private void StartTournament()
    {
        Debug.Log("Starting Tournament...");

        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.room.IsOpen = false;
        }

        PhotonNetwork.isMessageQueueRunning = false;

        StartCoroutine(PrepareProfiles(
            () =>
            {
                var config = Strike.TournamentExtension.LoadConfig(Strike.eTournament.ClassicTenPin_Vs_Online);
                TournamentController.CreateInstance( config);
                TournamentController.instance.LaunchNewTournament();
            },
            (string errorMsg) => 
            {
                PhotonNetwork.Disconnect();

                Dismiss();

                StandardAlertBox.ShowError("Communication Failure", string.Format("{0}\nThis match will be cancelled",errorMsg),"OK", (alertBox, buttonIndex) => 
                {
                    SceneFader.FadeOutAndLoadScene(eSceneID.Title);
                });
            }));
    }

    /// <summary>
    /// Counts down once per player: the local player immediately, and each opponent when its
    /// PlayFab download callback runs. It then waits until every player has reported. TagObject is
    /// assigned to each opponent right after its download starts, without waiting for it. Any
    /// failed download sets errorMsg, which routes to OnFailure after all players have reported.
    /// </summary>
    IEnumerator PrepareProfiles(System.Action OnSuccess, System.Action<string> OnFailure)
    {
        Debug.Log("Preparing players' profiles...");

        int remainingCount = PhotonNetwork.playerList.Length;

        string errorMsg = null;

        // attach the main profile to the local player and
        // an opponent profile to every other player
        var sortedPlayers = StrikePhotonHelper.SortedPlayers();

        foreach (var player in sortedPlayers)
        {

            if (player.IsLocal)
            {
                player.TagObject = ProfileManager.mainProfile;

                remainingCount--;
                continue;
            }

            var opponentProfile = new OnlineOpponentProfile(player.UserId);

            opponentProfile.DownloadPlayFabInfo(result =>
            {
                remainingCount--;

                if (result == true)
                {
                    // only ball id is downloaded from photon
                    var ballId = StrikePhotonHelper.BallID(player);
                    // Leaves ballIDs as they are when the opponent published no ball ID.
                    if (ballId != eBallID.UNDEFINED)
                    {
                        opponentProfile.ballIDs = new eBallID[] { ballId };
                    }
                    Debug.LogFormat("Opponent Playfab profile downloaded, ballID = {0}", ballId);

                }
                else
                {
                    Debug.LogWarning("Opponent Playfab profile download failed");
                    errorMsg = "Failed to fetch opponent details";
                }
            });

            player.TagObject = opponentProfile;
        }

        yield return new WaitUntil(() => remainingCount <= 0);


        if (string.IsNullOrEmpty(errorMsg))
        {
            OnSuccess();
        }
        else
        {
            OnFailure(errorMsg);
        }
        
    }

    #region Photon Events

    /// <summary>
    /// Lobby auto-join is off, so the client joins a random room straight from the master server.
    /// If no room is free, OnPhotonRandomJoinFailed creates one.
    /// </summary>
    void OnConnectedToMaster()
    {
        Debug.LogFormat("Connected to Photon with Player {0} ({1})", PhotonNetwork.player.NickName, PhotonNetwork.player.UserId);
        Configure();

        PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// The player who joins second already sees two players here and starts the match. The room
    /// creator starts instead in OnPhotonPlayerConnected.
    /// </summary>
    void OnJoinedRoom()
    {
        Debug.Log("Joined Room...");

        Configure();
        if (IsReadyToStart())
        {
            StartTournament();
        }
    }

    void OnPhotonRandomJoinFailed()
    {
        Debug.Log("Failed to join an existing room, creating new room");

        // A null name lets the server choose the room name. PublishUserId exposes each player's
        // UserId, which PrepareProfiles needs to build opponent profiles.
        RoomOptions options = new RoomOptions();
        options.MaxPlayers = 2;
        options.PublishUserId = true;
        PhotonNetwork.CreateRoom(null, options, null);

        Configure();
    }

    void OnPhotonPlayerConnected(PhotonPlayer otherPlayer)
    {
        Debug.LogFormat("Photon Player '{0}' Connected", otherPlayer.NickName);
        Configure();

        if (IsReadyToStart())
        {
            StartTournament();
        }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer leavingPlayer)
    {
        Debug.LogFormat("Photon Player '{0}' Disconnected", leavingPlayer.NickName);
        Configure();
    }

    void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debug.LogWarningFormat("Failed to establish a connection to Photon, Cause: {0}", cause.ToString());

        if(cause == DisconnectCause.MaxCcuReached)
        {
            // handled by OnPhotonMaxCccuReached
            return;
        }

        Configure();
        string errorMsg = string.Format("{0}\nPlease check your internet connection and try again", cause.ToString());
        StandardAlertBox.ShowError("Failed to Connect", errorMsg,"Exit", null, (alertbox, buttonIndex) => 
        {
            Dismiss();
        });
    }

    void OnPhotonMaxCccuReached()
    {
        Configure();
        var errorMsg = "There are no free spaces for match up.\nPlease try again later";
        StandardAlertBox.ShowError("Server Full", errorMsg, "Exit", (alertbox, buttonIndex) => {
            Dismiss();
        });
    }

    void OnConnectionFail(DisconnectCause cause)
    {
        Debug.LogWarningFormat("Connection Failed, Cause: {0}", cause.ToString());

        Configure();
        // Timeouts, expired tickets and a full server only refresh the status text. Any other
        // cause shows an alert whose Exit button dismisses the box.
        switch (cause)
        {
            case DisconnectCause.MaxCcuReached:
            case DisconnectCause.DisconnectByClientTimeout:
            case DisconnectCause.DisconnectByServerTimeout:
            case DisconnectCause.AuthenticationTicketExpired:
                break;

            default:
                StandardAlertBox.ShowError("Lost Connection", DisconnectCauseDesc(cause), "Exit", (alertbox, buttonIndex) =>
                {
                    Dismiss();
                });
                break;
        }
    }

    void OnDisconnectedFromPhoton()
    {
        Configure();
        Debug.Log("Disconnected from Photon...");
    }

    private string DisconnectCauseDesc(DisconnectCause cause)
    {
        return string.Format("{0}\nCheck internet connection", cause.ToString());
    }
    #endregion

    #region UI Events

    public void CancelButtonPushed()
    {
        if (IsReadyToStart())
        {
            // cannot cancel
            return;
        }

        // While an AlertBoxAnimator component is attached, the press is ignored. Dismiss removes
        // that component before hiding.
        AlertBoxAnimator animator = GetComponent<AlertBoxAnimator>();
        if (animator != null)
        {
            // let the alert box come up
            return;
        }

        // dissconnect from photon
        PhotonNetwork.Disconnect();

        if (completionCallback != null)
        {
            completionCallback(this);
        }

        Dismiss();
    }

    #endregion

    /// <summary>
    /// Removes any AlertBoxAnimator component first, then hides the box. OnCompletion runs after
    /// the hide finishes and before the object is destroyed, so an error shown from it appears once
    /// this box is gone.
    /// </summary>
    public void Dismiss(System.Action OnCompletion = null)
    {
        AlertBoxAnimator animator = GetComponent<AlertBoxAnimator>();
        if (animator != null)
        {
            DestroyImmediate(animator);
        }

        AlertBoxAnimator.Hide(this, () =>
        {
            if (OnCompletion != null)
            {
                OnCompletion();
            }

            GameObject.Destroy(gameObject);
        });
    }
}
