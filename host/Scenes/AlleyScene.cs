// Stand-in for the alley scenes (Standard_Alley, Brick_Alley, ...): the game controller with a lane for each lane of the
// scene and the bowler it copies for each player, the camera director with its cameras and the pin-layout zoom button,
// and the action replay controller. The alleys differ only in their art, which is not here.
using UnityEngine;

namespace Host.Scenes
{
	public static class AlleyScene
	{
		public static void Build()
		{
			Build(1, 1.05f);
		}

		/// <summary>MegaLane_Alley: one lane wide enough for the 55-pin rack.</summary>
		public static void BuildMegaLane()
		{
			Build(1, 3.6f);
		}

		public static void Build(int totalLanes, float laneWidth)
		{
			Scenes.Build.InputEventSystem();
			GameObject root = Scenes.Build.Object("GameController");
			root.tag = "GameController";
			GameController controller = root.AddComponent<GameController>();

			controller.lanes = new LaneController[totalLanes];
			for (int index = 0; index < totalLanes; index++)
			{
				controller.lanes[index] = Lane.Build(root.transform, new Vector3(index * 3f, 0f, 0f), laneWidth);
				Scenes.Build.Object<Camera>("LaneTVCamera", controller.lanes[index].transform).gameObject.AddComponent<LaneTVCamera>();
			}

			GameObject bowlers = Scenes.Build.Object("Bowlers");
			bowlers.SetActive(false);
			GameObject bowler = Scenes.Build.Object("Bowler", bowlers.transform);
			bowler.transform.localPosition = new Vector3(0f, 0.0935f, -9.5f);
			bowler.AddComponent<PhotonView>();
			// The TV build's alleys hold the remote's bowler; the others the touch bowler.
			PlayerController player;
			if (Application.platform == RuntimePlatform.tvOS)
			{
				TVPlayerController tvPlayer = bowler.AddComponent<TVPlayerController>();
				tvPlayer.inputGuide = Scenes.Build.Object("InputGuide", bowler.transform);
				player = tvPlayer;
			}
			else
			{
				TouchPlayerController touchPlayer = bowler.AddComponent<TouchPlayerController>();
				touchPlayer.inputGuide = Scenes.Build.Object("InputGuide", bowler.transform);
				player = touchPlayer;
			}
			player.audioSource = bowler.AddComponent<AudioSource>();
			player.grabSFXClip = AudioClip.Create("grab", 44100, 1, 44100, false);
			player.throwSFXClip = AudioClip.Create("throw", 44100, 1, 44100, false);
			controller.bowlerPrefab = player;

			controller.camDirector = CameraDirector();
			controller.actionReplayController = Scenes.Build.Object<StrikeActionReplayController>("ActionReplayController");
		}

		static CameraDirector CameraDirector()
		{
			GameObject go = Scenes.Build.Object("CameraDirector");
			go.tag = "Camera Director";
			CameraDirector director = go.AddComponent<CameraDirector>();
			director.introCamera = Camera<IntroCamera>("IntroCamera", go.transform);
			director.firstPersonCamera = Camera<FirstPersonCamera>("FirstPersonCamera", go.transform);
			director.firstPersonCamera.tag = "MainCamera";
			director.pinLayoutCamera = Scenes.Build.Object<Camera>("PinLayoutCamera", go.transform);
			director.onlineBowlerCamera = Camera<OnlineBowlerCamera>("OnlineBowlerCamera", go.transform);
			director.resultsCamera = Scenes.Build.Object<Camera>("ResultsCamera", go.transform);
			director.strikeActionReplayCamera = Camera<StrikeActionReplayCamera>("StrikeActionReplayCamera", go.transform);
			// The alley's own screen button that zooms to the pin layout and back.
			Scenes.Build.Button("PinLayoutZoomButton", Scenes.Build.Canvas("AlleyUI").transform, director, "TogglePinLayoutZoom");

			ActionReplayCamera replayCamera = Camera<ActionReplayCamera>("ActionReplayCamera", replayCameraAnimation: true, parent: go.transform);
			Animation animation = replayCamera.GetComponent<Animation>();
			replayCamera.normalShortReplayAnimClip = Clip(animation, "normal_short_replay");
			replayCamera.followShortReplayAnimClip = Clip(animation, "follow_short_replay");
			replayCamera.spareReplayAnimClips = new[] { Clip(animation, "spare_replay_1"), Clip(animation, "spare_replay_2") };
			director.actionReplayCamera = replayCamera;
			return director;
		}

		static T Camera<T>(string name, Transform parent, bool replayCameraAnimation = false) where T : StrikeCamera
		{
			Camera camera = Scenes.Build.Object<Camera>(name, parent);
			if (replayCameraAnimation)
				camera.gameObject.AddComponent<Animation>();
			T strikeCamera = camera.gameObject.AddComponent<T>();
			strikeCamera.cam = camera;
			return strikeCamera;
		}

		static AnimationClip Clip(Animation animation, string name)
		{
			AnimationClip clip = new AnimationClip { name = name, length = 3f };
			animation.AddClip(clip, name);
			return clip;
		}
	}
}
