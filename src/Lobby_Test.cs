/*
 * Test lobby for two-player online matches over Photon. Start makes sure the main profile is a
 * PlayFab one, logging in if needed, before connecting with the membership id as the Photon player
 * name. Every Photon callback reruns Configure, which rebuilds the status text and button
 * visibility from the current connection, lobby and room state. When a room holds two players,
 * StartTournament pauses message dispatch, gives each player a profile in PrepareProfiles, then
 * creates and launches an online tournament.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Strike;
using PlayFab;

public class Lobby_Test : Photon.MonoBehaviour
{
    public const byte Version = 1;
    private const string testRoom = "Test Room";

    public Text statusText;
	public Button randomRoomButton;
    public Button enterLobbyButton;
    public Button createButton;
    public Button joinButton;

    void Start()
    {
        // Auto-join is off, so the lobby is entered only through EnterLobbyButtonPushed.
        PhotonNetwork.autoJoinLobby = false;

		var mainProfile = ProfileManager.mainProfile;
		if (mainProfile == null || mainProfile is OfflineMainProfile)
		{
			Debug.Log("User currently offline - attempting to login to PlayFab...");
			// If AutoLogin yields no profile, no connection is made and the screen keeps its
			// not-connected state.
			PlayFabLoginManager.AutoLogin(playFabProfile => {
				if (playFabProfile != null)
				{
					ProfileManager.mainProfile = playFabProfile;
					ConnectToPhoton();
				}
			});
		}
		else
		{
			ConnectToPhoton();
		}
		
		SceneFader.FadeIn();
	}

	void OnEnable()
	{
		Configure();
	}

    /// <summary>
    /// States are checked in order: disconnected, connected inside the lobby, then connected in a
    /// room, and the room branch runs only outside the lobby. Inside the lobby with the test room
    /// listed, Join shows and Create does not; in a room with two players the status reads Showtime
    /// and every button is hidden.
    /// </summary>
    void Configure()
	{
		statusText.text = "Not Connected to Photon Network";
		this.randomRoomButton.gameObject.SetActive(PhotonNetwork.connected);
		this.enterLobbyButton.gameObject.SetActive(false);
		this.createButton.gameObject.SetActive(false);
		this.joinButton.gameObject.SetActive(false);
		
		if (PhotonNetwork.connected)
		{	
			statusText.text = "Connected to Photon Network";
			this.enterLobbyButton.gameObject.SetActive(!PhotonNetwork.insideLobby);
			
			if (PhotonNetwork.insideLobby)
			{
				statusText.text = string.Format("Inside Lobby\n{0} room(s) created", PhotonNetwork.countOfRooms);
				this.createButton.gameObject.SetActive(!IsRoomCreated(testRoom));
				this.joinButton.gameObject.SetActive(IsRoomCreated(testRoom));
			}
			else if (PhotonNetwork.inRoom)
            {
				statusText.text = "Inside room\nwaiting for other players to join...";
				this.randomRoomButton.gameObject.SetActive(false);
				this.enterLobbyButton.gameObject.SetActive(false);
				this.createButton.gameObject.SetActive(false);
				this.joinButton.gameObject.SetActive(false);
				if (PhotonNetwork.playerList.Length == 2)
				{
					statusText.text = "All players ready - Showtime!";
				}
			}
		}
	}

	void ConnectToPhoton()
	{
		StrikePhotonHelper.RegisterTypes();
		PhotonNetwork.playerName = ProfileManager.mainProfile.membershipId;
		// The version string joins Version and the active scene build index, giving 1.3 for scene
		// 3; PUN only matches clients that use the same version string.
		PhotonNetwork.ConnectUsingSettings(Version.ToString() + "." + SceneManagerHelper.ActiveSceneBuildIndex);
	}

#region Lobby Queries

    bool IsRoomCreated(string roomName)
    {
        RoomInfo[] roomsInfo = PhotonNetwork.GetRoomList();
        foreach (RoomInfo roomInfo in roomsInfo)
        {
            if (roomInfo.Name == roomName)
                return true;
        }
		return false;
	}

#endregion // Lobby Queries

#region Tournment Launch

	IEnumerator PrepareProfiles(System.Action<bool> OnCompletion)
	{
		Debug.Log("Preparing players' profiles...");
        // Starts at the player count; the local player is counted off at once and each remote
        // player when its PlayFab download callback runs, so with two players the count goes 2, 1,
        // 0 and the wait ends.
        int remainingCount = PhotonNetwork.playerList.Length;
		int playerNumber = 1;
		foreach (var player in StrikePhotonHelper.SortedPlayers())
		{
			if (player.IsLocal)
			{
				player.TagObject = ProfileManager.mainProfile;
				--remainingCount;
			}
			else
			{
				var opponentMainProfile = new OnlineOpponentProfile(player.NickName);
				opponentMainProfile.DownloadPlayFabInfo(result =>
				{
					Debug.Log("Opponent Playfab profile downloaded");
					--remainingCount;
				});
				// The profile object is attached before its download completes, so the TagObject
				// exists while its data is still loading.
				player.TagObject = opponentMainProfile;
			}
			++playerNumber;
		}
		
		yield return new WaitUntil(() => remainingCount <= 0);
        OnCompletion(true);
	}
	void StartTournament()
    {
        Debug.Log("Starting Tournament...");
        // As in the match-up, messages wait until the game is ready for them.
        PhotonNetwork.isMessageQueueRunning = false;
        // The tournament is created only after PrepareProfiles finishes, so every player's
        // TagObject already holds a profile by then.
        StartCoroutine(PrepareProfiles(result => {
			var tournamentConfig = TournamentExtension.LoadConfig(eTournament.ClassicTenPin_Vs_Online);
			TournamentController.CreateInstance(tournamentConfig);
			TournamentController.instance.LaunchNewTournament();
		}));
    }

#endregion  // Tournament Launch

#region Photon Lobby Calls & Callbacks

    void OnConnectedToMaster()
    {
        Debug.Log("OnConnectedToMaster() was called by PUN. Now this client is connected and could join a room.");
        Configure();
    }

    void OnJoinedLobby()
    {
        Debug.Log("OnJoinedLobby(). This client is connected and does get a room-list, which gets stored as PhotonNetwork.GetRoomList().");
        Configure();
    }

    void OnReceivedRoomListUpdate()
    {
        Configure();
    }
    
    /// <summary>
    /// The joining client gets OnJoinedRoom and the client already in the room gets
    /// OnPhotonPlayerConnected, so each client starts the tournament once when the count reaches
    /// two.
    /// </summary>
    void OnJoinedRoom()
    {
        Debug.Log("OnJoinedRoom()");
		Configure();

        // Start Tournament if both players have joined
        if (PhotonNetwork.playerList.Length == 2)
        {
            StartTournament();
        }
    }

    void OnPhotonRandomJoinFailed()
    {
        Debug.Log("OnPhotonRandomJoinFailed(), creating new room");
        // After a failed random join, a two-player room is created with a null name, which lets
        // Photon pick the name; another client's random join can then land in it.
        var createRoomOptions = new RoomOptions() { MaxPlayers = 2 };
        PhotonNetwork.CreateRoom(null, createRoomOptions, null);
		Configure();
    }
    
    void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        Debug.Log("OnPhotonPlayerConnected() " + other.NickName); // not seen if you're the player connecting

        Configure();

        // Start Tournament when both players have joined
        if (PhotonNetwork.playerList.Length == 2)
        {
            StartTournament();
        }
    }
	
	void OnPhotonPlayerDisconnected( PhotonPlayer leavingPlayer )
	{
		Debug.LogFormat("OnPhotonPlayerDisconnected Player = {0}", leavingPlayer.NickName);
		Configure();
	}

    void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debug.LogErrorFormat("OnFailedToConnectToPhoton, Cause: {0}", cause.ToString());
		Configure();
	}
	
    void OnDisconnectedFromPhoton()
    {
		Debug.Log("OnDisconnectedFromPhoton");
		Configure();
	}

    void OnConnectionFail(DisconnectCause cause)
    {
        Debug.LogErrorFormat("OnConnectionFail, Cause: {0}", cause.ToString());
        switch (cause)
        {
            // An expired authentication ticket returns early with no alert; every other cause
            // shows an error box whose button callback does nothing further.
            case DisconnectCause.AuthenticationTicketExpired:
                return;

            default:
                break;
        }

        var message = string.Format("{0}\n\nThis match will now end.", cause.ToString());
		StandardAlertBox.ShowError("Communication Failure", message, "Exit", (alertBox, buttonIndex) => {});
    }
#endregion  // Photon Lobby Calls & Callbacks

#region Events

    public void RandomRoomButtonPushed()
    {
       PhotonNetwork.JoinRandomRoom();
    }
    
    public void EnterLobbyButtonPushed()
    {
        PhotonNetwork.JoinLobby();
    }

    public void CreateRoomButtonPushed()
    {
        Debug.Log("Creating specific room " + testRoom);
        RoomOptions roomOptions = new RoomOptions() { MaxPlayers = 2 };
        PhotonNetwork.CreateRoom(testRoom, roomOptions, null);
	}

    public void JoinRoomButtonPushed()
    {
        Debug.Log("Joining specific room " + testRoom);
        PhotonNetwork.JoinRoom(testRoom);
    }

#endregion  // Events
}
