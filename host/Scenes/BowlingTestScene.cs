// Stand-in for the Bowling_Test scene: one lane, a robot bowler that bowls by itself, the first-person camera, the
// action replay controller and the test script that throws again and again.
using UnityEngine;

namespace Host.Scenes
{
	public static class BowlingTestScene
	{
		public static void Build()
		{
			LaneController lane = Lane.Build(null, Vector3.zero);
			PinSetter pinSetter = lane.GetComponentInChildren<PinSetter>();

			GameObject robot = Scenes.Build.Object("RobotPlayer");
			robot.transform.position = new Vector3(0f, 0.1085f, -9.5f);
			robot.AddComponent<PhotonView>();
			RobotPlayer player = robot.AddComponent<RobotPlayer>();
			player.autoBowl = true;
			player.inputGuide = Scenes.Build.Object("InputGuide", robot.transform);

			FirstPersonCamera camera = Scenes.Build.Object<Camera>("MainCamera").gameObject.AddComponent<FirstPersonCamera>();
			camera.tag = "MainCamera";
			camera.cam = camera.GetComponent<Camera>();
			camera.laneController = lane;
			camera.pinSetter = pinSetter;

			Bowling_Test test = Scenes.Build.Object<Bowling_Test>("Bowling_Test");
			test.actionReplayController = Scenes.Build.Object<StrikeActionReplayController>("ActionReplayController");
			test.mainCamera = camera;
			test.player = player;
			test.lane = lane;
			test.pinSetter = pinSetter;
		}
	}
}
