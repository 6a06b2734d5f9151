// Stand-in for the lane of the alley scenes: boards from behind the foul line to the end, a gutter with its wall on
// each side, the pit with its back box and back panel, the side partitions (kickbacks) beside the pin deck and pit, the
// floor under and around it all with a wall at its edges, and the pin setter at the head pin's spot. Sizes are those
// of LaneController's defaults.
using UnityEngine;

namespace Host.Scenes
{
	public static class Lane
	{
		/// <summary>A lane of the given width (Mega Lane's is wide enough for its biggest rack); the head pin stands
		/// further up a wide lane so that every row fits before the end.</summary>
		// A blank clip: the sound's name is all that the sounds sent online go by.
		static AudioSource Sound(GameObject go, string clip)
		{
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = AudioClip.Create(clip, 44100, 1, 44100, false);
			return source;
		}

		public static LaneController Build(Transform parent, Vector3 position, float width = 1.05f)
		{
			LaneController lane = Scenes.Build.Object<LaneController>("Lane", parent);
			lane.transform.position = position;
			JsonUtility.FromJsonOverwrite("{\"width\": " + width.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}", lane);
			float side = width * 0.5f + 0.12f;

			// The boards and gutters reach down to the floor, so nothing rolls back from the pit under the lane.
			LaneBoards boards = Box("Boards", lane.transform, new Vector3(0f, -0.3f, -1f), new Vector3(width, 0.6f, 20f), 0.2f).AddComponent<LaneBoards>();
			boards.ballToLaneSource = Sound(boards.gameObject, "ball_to_lane");
			boards.pinToLaneSource = Sound(boards.gameObject, "pin_to_lane");
			lane.laneBoards = boards;

			foreach (float direction in new[] { -1f, 1f })
			{
				GameObject gutter = Box("Gutters", lane.transform, new Vector3(direction * side, -0.36f, -1f), new Vector3(0.24f, 0.48f, 20f), 0.2f);
				Sound(gutter, "gutter");
				gutter.AddComponent<LaneGutters>();
				Box("GutterWall", lane.transform, new Vector3(direction * (side + 0.145f), 0.05f, -1f), new Vector3(0.05f, 0.4f, 20f), 0.2f);
			}

			Box("Pit", lane.transform, new Vector3(0f, -0.65f, 10f), new Vector3(width + 0.6f, 0.1f, 2f), 0.5f);
			Box("Floor", lane.transform, new Vector3(0f, -0.65f, 0f), new Vector3(width + 6f, 0.1f, 22f), 0.5f);
			foreach (float direction in new[] { -1f, 1f })
				Box("FloorWall", lane.transform, new Vector3(direction * (width * 0.5f + 3f), -0.1f, 0f), new Vector3(0.1f, 1f, 22f), 0.2f);
			Box("FloorWall", lane.transform, new Vector3(0f, -0.1f, 11f), new Vector3(width + 6f, 1f, 0.1f), 0.2f);
			float deck = width > 2f ? 5f : 6.9f;
			foreach (float direction in new[] { -1f, 1f })
				Box("SidePartition", lane.transform, new Vector3(direction * (width * 0.5f + 0.325f), 0.2f, (deck + 11f) * 0.5f), new Vector3(0.05f, 1.6f, 11f - deck), 0.2f);
			Sound(Box("BackBox", lane.transform, new Vector3(0f, -0.2f, 10.9f), new Vector3(width + 0.6f, 1f, 0.2f), 0.5f), "back_box");
			lane.transform.Find("BackBox").gameObject.AddComponent<LaneBackBox>();
			Sound(Box("BackPanel", lane.transform, new Vector3(0f, 0.5f, 10.9f), new Vector3(width + 0.6f, 0.4f, 0.2f), 0.5f), "back_panel");
			lane.transform.Find("BackPanel").gameObject.AddComponent<LaneBackPanel>();

			PinSetter pinSetter = Scenes.Build.Object<PinSetter>("PinSetter", lane.transform);
			pinSetter.gameObject.AddComponent<PhotonView>();
			pinSetter.transform.localPosition = new Vector3(0f, 0f, deck + 1f);
			return lane;
		}

		static GameObject Box(string name, Transform parent, Vector3 center, Vector3 size, float friction)
		{
			GameObject go = Scenes.Build.Object(name, parent);
			go.tag = name;
			go.transform.localPosition = center;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.sharedMaterial = new PhysicMaterial { dynamicFriction = friction, staticFriction = friction };
			return go;
		}
	}
}
