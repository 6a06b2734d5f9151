using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUAVITO.DataIO;
using QUAVITO;

/// <summary>
/// Owns the child cameras and the per-stage UI panels, keeps exactly one child camera active, and
/// re-fits every camera whenever the screen size changes.
/// </summary>
public class CameraDirector : MonoBehaviour
{
	public IntroCamera    introCamera;
	public FirstPersonCamera    firstPersonCamera;
	public Camera    pinLayoutCamera;
	public OnlineBowlerCamera        onlineBowlerCamera;
	public ActionReplayCamera    actionReplayCamera;
	public StrikeActionReplayCamera    strikeActionReplayCamera;
	public Camera    resultsCamera;
	
	private IntroUIController    introUI;
	private ResultsUIController    resultsUI;
	private PauseUIController    pauseUI;
	private GameUIController    gameUI;
	
	public PauseUIController PauseUI{get{return pauseUI;}}
	public GameUIController GameUI{get{return gameUI;}}
	
	private Vector2    configuredScreenSize;

	public enum eCameraAngle
	{
		None,
 		Intro,
 		FirstPerson,
 		PinLayout,
 		OnlineBowler,
 		ActionReplay,
 		StrikeActionReplay,
		Results
	}

	public enum eTransitionType
	{
		None,
		LineSwipe
	}
	
	private PritelioCameraTransition    currentTransition;

	
	protected GameController _gameController;
	
	/// <summary>
	/// Looked up by tag on first use and cached; returns null while no object tagged GameController
	/// exists, and retries the lookup on the next access.
	/// </summary>
	protected GameController gameController
	{
		get
		{
			if(_gameController == null)
			{
				GameObject controller = GameObject.FindGameObjectWithTag("GameController");
				
				if(controller != null)
				{
					_gameController = controller.GetComponent<GameController>();
				}
			}

			return _gameController;
		}
	}
	
	/// <summary>
	/// Order matters: UIs are requested first so they can parent to cameras, cameras are activated
	/// so each is laid out, then all are switched off again through the None angle.
	/// </summary>
	void Start()
	{
		// Load the per state UIs and parent it to the appropriate camera.
		LoadUIs();
		
		// Activate all Cameras.
		Camera[] cameras = GetComponentsInChildren<Camera>(true);
		
		foreach(Camera camera in cameras)
		{
			camera.gameObject.SetActive(true);
		}
		
		// Apply AdMob related configuration.
		LayoutAllCamerasForBanner();
		
		// Make sure all camera and UI objects are deactivated.
		SelectCameraAngle(eCameraAngle.None, eTransitionType.None);
	}
	
	/// <summary>
	/// Loads are asynchronous; each field stays null until its callback runs, which is why IsReady
	/// must be polled before the UIs are used.
	/// </summary>
	void LoadUIs()
	{
		MatchState state = TournamentController.instance.CurrentMatchState();
		
		// Intro UI
		if(state.introUIScene != Strike.eSceneID.NOT_USED)
		{
			// A panel is requested only when the match state names a scene for it; otherwise the
			// field stays null for the whole match.
			QUAVITO.DataIO.AuxObjectLoader.LoadObject(state.introUIScene.GetStringValue(),
			(GameObject loadedObject) =>
			{
				introUI = loadedObject.GetComponent<IntroUIController>();
				
				introUI.transform.SetParent(introCamera.transform, false);
			});
		}

		// Results UI
		if(state.resultsUIScene != Strike.eSceneID.NOT_USED)
		{
			QUAVITO.DataIO.AuxObjectLoader.LoadObject(state.resultsUIScene.GetStringValue(), 
			(GameObject loadedObject) =>
			{
				resultsUI = loadedObject.GetComponent<ResultsUIController>();
				
				resultsUI.transform.SetParent(resultsCamera.transform, false);
			});
		}
		
		// Game UI
		if(state.gameUIScene != Strike.eSceneID.NOT_USED)
		{
			QUAVITO.DataIO.AuxObjectLoader.LoadObject(state.gameUIScene.GetStringValue(), 
			(GameObject loadedObject) =>
			{
				gameUI = loadedObject.GetComponent<GameUIController>();
				
				gameUI.transform.SetParent(firstPersonCamera.transform, false);
				
				// The game UI starts hidden and is only shown by StartThrow.
				gameUI.Hide();
			});
		}
		
		// Pause UI
		if(state.pauseUIScene != Strike.eSceneID.NOT_USED)
		{
			QUAVITO.DataIO.AuxObjectLoader.LoadObject(state.pauseUIScene.GetStringValue(), 
			(GameObject loadedObject) =>
			{
				pauseUI = loadedObject.GetComponent<PauseUIController>();
				
				pauseUI.transform.SetParent(firstPersonCamera.transform, false);
				// The pause UI stays inactive until ShowPauseUI; the loaded object is made
				// inactive, not just hidden.
				pauseUI.gameObject.SetActive(false);
			});
		}
		
	
		// Action Replay has a single UIcanvas that is used by the first person camera and the strike camera but at a different scale.
		QUAVITO.DataIO.AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_ReplayUI.GetStringValue(), 
		(GameObject loadedObject) =>
		{
			// Set this Object as a child of the Action Replay Camera.
			loadedObject.transform.SetParent(actionReplayCamera.transform, false);
			
			// Clone the Object and assign to the Strike Action Replay camera.
			GameObject strikeReplayUI = GameObject.Instantiate(loadedObject);
			
			// The clone keeps the original's local transform because SetParent is called with
			// false.
			strikeReplayUI.transform.SetParent(strikeActionReplayCamera.transform, false);
		});
	}
	
	/// <summary>
	/// True once every UI that the current match state asks for has finished loading; the replay UI
	/// is not checked.
	/// </summary>
	public bool IsReady()
	{
		MatchState state = TournamentController.instance.CurrentMatchState();
		
		// Intro UI
		if(state.introUIScene != Strike.eSceneID.NOT_USED && introUI == null)
		{
			return false;
		}

		// Results UI
		if(state.resultsUIScene != Strike.eSceneID.NOT_USED && resultsUI == null)
		{
			return false;
		}
		
		// Game UI
		if(state.gameUIScene != Strike.eSceneID.NOT_USED && gameUI == null)
		{
			return false;
		}
		
		// Pause UI
		if(state.pauseUIScene != Strike.eSceneID.NOT_USED && pauseUI == null)
		{
			return false;
		}

		return true;
	}

	// Events.
	void OnEnable()
	{
		QUAVITO.Admob.AdmobController.OnAdmobBannerStateChanged += OnAdmobBannerStateChanged;
	}
	
	void OnDisable()
	{
		QUAVITO.Admob.AdmobController.OnAdmobBannerStateChanged -= OnAdmobBannerStateChanged;
	}

	/// <summary>
	/// Polling catches size changes that arrive without a banner event; the float comparison is
	/// exact, so any pixel change triggers a re-layout.
	/// </summary>
	void Update()
	{
	 	// Compare the the current screen size with the last known configured screen size
	 	// to check if the AdMob overlay has been introduced, changed or removed.
	 	if((Screen.width != configuredScreenSize.x) ||
	 	   (Screen.height != configuredScreenSize.y))
	 	{
	 		LayoutAllCamerasForBanner();
	 	}
	}

	void OnAdmobBannerStateChanged()
	{
		LayoutAllCamerasForBanner();
	}

	void LayoutAllCamerasForBanner()
	{
		Camera[] cameras = GetComponentsInChildren<Camera>(true);
		
		foreach(Camera camera in cameras)
		{
			LayoutCameraForBanner(camera);
		}

		// Record the current screen size in case we need to re-layout after an AdMob overlay 
		// has been introduced, removed or changed.
		configuredScreenSize.x = Screen.width;
		// Recording the size after the layout keeps Update from re-running the layout every frame.
		configuredScreenSize.y = Screen.height;
	}

	void LayoutCameraForBanner(Camera camera)
	{
		// The camera's visible area covers the whole screen.
		Rect visibleRect = new Rect(0, 0, Screen.width, Screen.height);
		
		// Every camera gets the full screen regardless of banner state, so the banner overlays the
		// view rather than shrinking it.
		camera.pixelRect = visibleRect;
	}

	private eCameraAngle    _cameraAngle;
	
	public eCameraAngle cameraAngle
	{
		get
		{
			return _cameraAngle;
		}
	}
	
	/// <summary>
	/// None, and any angle not listed, map to null, which leaves every camera deactivated in
	/// SelectCameraAngle.
	/// </summary>
	Camera CameraForAngle(eCameraAngle angle)
	{
		switch(angle)
		{
			case eCameraAngle.None:
				return null;
			case eCameraAngle.FirstPerson:
				return firstPersonCamera.cam;
			case eCameraAngle.Intro:
				return introCamera.cam;
			case eCameraAngle.PinLayout:
	 			return pinLayoutCamera.GetComponent<Camera>();
			case eCameraAngle.OnlineBowler:
				return onlineBowlerCamera.cam;
			case eCameraAngle.ActionReplay:
				return actionReplayCamera.cam;
			case eCameraAngle.StrikeActionReplay:
				return strikeActionReplayCamera.cam;
	 		case eCameraAngle.Results:
	 			return resultsCamera.GetComponent<Camera>();
		}
		
		return null;
	}
	
	public void SelectCameraAngle(eCameraAngle newCameraAngle, eTransitionType transitionType)
	{
		
		// Force None Transition until we figure out why Camera Transitions lock up with the Play Stack.
		transitionType = eTransitionType.None;
		
		// Any current camera transition has to finish before we can set the desired camera angle.
		
		if(currentTransition != null)
		{
			// Removing the previous transition lets IsPlayingTransition turn false at once.
			DestroyImmediate(currentTransition);
		}

		Camera currentCamera = CameraForAngle(_cameraAngle);
		Camera newCamera = CameraForAngle(newCameraAngle);
		
		if(currentCamera == null)
		{
			// Nothing to swipe from when no camera was showing, so the swipe is dropped.
			transitionType = eTransitionType.None;
		}

		// Select the transition type.
		switch(transitionType)
		{
			case eTransitionType.LineSwipe:
				// If we are moving to strike action replay then use the line swipe in to hide view of
				// bowler gymnastic after the throw.
				currentTransition = PritelioCameraTransition.Execute(currentCamera, newCamera, 0.75f);
				// Only reachable if the forced None override above is removed.
				break;
				
			case eTransitionType.None:
				break;
		}
		
		// Activate selected camera and deactivate all other cameras.
		foreach(Transform child in transform)
		{
			// Don't mess with our own game object.
			if(child == transform)
			{
				// Iterating a Transform yields only its children, so this check never matches; it
				// is kept as a guard.
				continue;
			}
			
			Camera camera = child.GetComponent<Camera>();
			
			if(camera != null)
			{
				bool selected = camera == newCamera;
				
				// Only direct children are toggled; lane TV cameras live under the game controller
				// and are handled by SelectLaneTVCamera.
				camera.gameObject.SetActive(selected);
			}				
		}

		_cameraAngle = newCameraAngle;
		
		if(newCameraAngle == eCameraAngle.FirstPerson ||
		   newCameraAngle == eCameraAngle.PinLayout ||
		   newCameraAngle == eCameraAngle.OnlineBowler )
		{
			if(gameUI != null)
			{
				// The game UI follows the active gameplay camera; on the other angles it stays
				// under the previous camera and goes inactive with it.
				gameUI.transform.SetParent(newCamera.transform, false);
			}
		}

		if(newCameraAngle == eCameraAngle.Intro ||
		   newCameraAngle == eCameraAngle.FirstPerson ||
		   newCameraAngle == eCameraAngle.PinLayout ||
		   newCameraAngle == eCameraAngle.OnlineBowler ||
		   newCameraAngle == eCameraAngle.ActionReplay ||
		   newCameraAngle == eCameraAngle.StrikeActionReplay )
		{
			if(pauseUI != null)
			{
				// Results is left out, so the pause UI cannot be shown over the results view.
				pauseUI.transform.SetParent(newCamera.transform, false);
			}
		}

		// Camera Angle Specific Tasks.
		switch(newCameraAngle)		
		{
			case eCameraAngle.None:
				break;
			
			case eCameraAngle.Intro:
				MusicPlayer.PlayMusic();
				break;
			
			case eCameraAngle.FirstPerson:
			case eCameraAngle.PinLayout:
			case eCameraAngle.OnlineBowler:
			case eCameraAngle.ActionReplay:
			case eCameraAngle.StrikeActionReplay:
			case eCameraAngle.Results:
				MusicPlayer.StopMusic();
				break;
		}
	}
	
	public bool IsPlayingTransition => currentTransition != null;
	public bool IsShowingActionReplay => 
		_cameraAngle == eCameraAngle.ActionReplay || 
		_cameraAngle == eCameraAngle.StrikeActionReplay;
	
	LaneTVCamera[]  _laneTVCameras;
	
	public LaneTVCamera[] laneTVCameras
	{
		get
		{
			if(_laneTVCameras == null)
			{
				// Unlike the gameController property, this throws if no object tagged
				// GameController exists; the array is cached once and never refreshed.
				GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
				
				_laneTVCameras = gameController.GetComponentsInChildren<LaneTVCamera>(true);
			}
			
			return _laneTVCameras;
		}
	}

	void SelectLaneTVCamera(PlayerController bowler)
	{
		// With no lane TV cameras there is nothing to toggle.
		if(laneTVCameras.Length == 0)
		{
			return;
		}
		
		LaneTVCamera laneTVCamera = null;

		if(bowler != null)
		{
			laneTVCamera = bowler.laneController.GetComponentInChildren<LaneTVCamera>(true);
		}
		else
		{
			// With no bowler, the first lane TV camera found stays on.
			laneTVCamera = laneTVCameras[0];
		}

		foreach(LaneTVCamera camera in laneTVCameras)
		{
			// If the bowler's lane has no lane TV camera, the match is null and every lane TV
			// camera turns off.
			camera.gameObject.SetActive(camera == laneTVCamera);
		}
	}
	
	public void SetTargetLane(LaneController laneController)
	{
		// Position Camera at the lane controller position which is the foul line of this lane.
		transform.position = laneController.transform.position;
		
		// Set the Lane and Pin Setter in all the StrikeCameras.
		StrikeCamera[] cameras = GetComponentsInChildren<StrikeCamera>(true);
		
		foreach(StrikeCamera camera in cameras)
		{
			camera.laneController = laneController;
			camera.pinSetter = laneController.GetComponentInChildren<PinSetter>();
		}
	}
	
	public void SetTargetBowler(PlayerController bowler)
	{
		// Set the Target Bowler in all the StrikeCameras.
		StrikeCamera[] cameras = GetComponentsInChildren<StrikeCamera>(true);
		
		foreach(StrikeCamera camera in cameras)
		{
			camera.targetBowler = bowler;
		}
		
		// Any time the Target Bowler changes the LaneTV Camera has to change accordingly.
		SelectLaneTVCamera(bowler);
	}

	PlayerController GetTargetBowler()
	{
		StrikeCamera camera = GetComponentInChildren<StrikeCamera>(true);
		
		// Reads the first StrikeCamera found; SetTargetBowler sets all of them to the same bowler,
		// so any one is enough.
		return camera.targetBowler;
	}
	
	// Render
	public void GameIntro(Action completion)
	{
		// Requires introUI to have loaded; a match state with no intro scene throws here.
		introUI.Configure(TournamentController.instance.CurrentMatchState());

		introCamera.introFinished = completion;

		SelectCameraAngle(eCameraAngle.Intro, eTransitionType.None);
		SelectLaneTVCamera(null);
	}
	
	public void StartGame(PlayerController startingBowler)
	{		
		StartFrame(startingBowler);
	}

	public void StartFrame(PlayerController bowler)
	{
		SetTargetBowler(bowler);

		// Offline every bowler is local, so the first-person view is used without reading
		// photonView.
		if(PhotonNetwork.connected == false || bowler.photonView.isMine )
		{
			SelectCameraAngle(eCameraAngle.FirstPerson, eTransitionType.None);
		}
		else
		{
			SelectCameraAngle(eCameraAngle.OnlineBowler, eTransitionType.None);
		}
	}

	public void StartThrow(PlayerController bowler)
	{
		SetTargetBowler(bowler);

		if(PhotonNetwork.connected == false || bowler.photonView.isMine )
		{
			// The swipe is requested only when coming out of a replay, but SelectCameraAngle
			// currently forces None.
			SelectCameraAngle(eCameraAngle.FirstPerson, IsShowingActionReplay ? eTransitionType.LineSwipe : eTransitionType.None);

			firstPersonCamera.StartThrow(bowler.matchInfo.LastThrow);
		}
		else
		{
			SelectCameraAngle(eCameraAngle.OnlineBowler, eTransitionType.None);
		}

		// Requires the game UI to be loaded; GameUI is null when the match state has no game UI
		// scene.
		GameUI.Configure(TournamentController.instance.CurrentMatchState(), bowler.playerNumber);
		GameUI.ShowAnimated();
	}

	// TogglePinLayoutZoom
	
	public void TogglePinLayoutZoom()
	{
		// Only switches between first-person and pin layout; from any other angle the call does
		// nothing.
		switch(_cameraAngle)
		{
			case eCameraAngle.FirstPerson:
	 			SelectCameraAngle(eCameraAngle.PinLayout, eTransitionType.None);
	 			break;
			case eCameraAngle.PinLayout:
				SelectCameraAngle(eCameraAngle.FirstPerson, eTransitionType.None);
	 			break;
		}
	}

	public void FinishThrow(PlayerController bowler)
	{
		MatchState matchState = TournamentController.instance.CurrentMatchState();
		
		GameUI.Configure(matchState, bowler.playerNumber);
	}
	
	public void PlayActionReplay(eActionReplayType type, float speed)
	{
		switch(type)
		{
			case eActionReplayType.Short:
				SelectCameraAngle(eCameraAngle.ActionReplay, eTransitionType.None);
				// The short replay reuses the first-person camera's current bowl angle mode so the
				// replay matches the live view.
				actionReplayCamera.PlayShortActionReplay(firstPersonCamera.BowlAngleMode);
				break;
			case eActionReplayType.Strike:
				SelectCameraAngle(eCameraAngle.StrikeActionReplay, eTransitionType.LineSwipe);
				break;
			case eActionReplayType.Split:
			case eActionReplayType.Spare:
				SelectCameraAngle(eCameraAngle.ActionReplay, eTransitionType.None);
				actionReplayCamera.PlaySpareActionReplayWithSpeed(speed);
				break;
		}
	}

	public void ShowAchievements()
	{
	}

	public void GameResults()
	{
		// Requires resultsUI to have loaded, as do the three handlers below.
		resultsUI.Configure(TournamentController.instance.CurrentMatchState());

		SelectCameraAngle(eCameraAngle.Results, eTransitionType.None);
	}

	public void PlayerStatsUpdated()
	{
		resultsUI.Configure(TournamentController.instance.CurrentMatchState());
	}

	public void RematchRequested()
	{
		resultsUI.Configure(TournamentController.instance.CurrentMatchState());
	}

	public void RematchCancelled()
	{
		resultsUI.Configure(TournamentController.instance.CurrentMatchState());
	}
	
	public void ShowPauseUI()
	{
		if(pauseUI != null)
		{
			pauseUI.Configure(TournamentController.instance.CurrentMatchState());
			pauseUI.gameObject.SetActive(true);
		}
	}
	
	public void HidePauseUI()
	{
		if(pauseUI != null)
		{
			pauseUI.gameObject.SetActive(false);
		}
		
		// Music also stops when the pause UI was never loaded.
		MusicPlayer.StopMusic();
	}
}
