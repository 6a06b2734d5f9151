using System.IO;
using UnityEngine;

namespace QUAVITO.ActionReplay
{
	/// <summary>
	/// Records and replays the world position and rotation of its object (a ball or a pin). During playback its
	/// Rigidbody, if any, is kinematic so that physics leaves the replayed pose alone.
	/// </summary>
	public class ActionReplayTransform : MonoBehaviour, IActionReplayObject
	{
		private Rigidbody body;
		private bool isPlayingBack;
		private bool wasKinematic;

		/// <summary>
		/// Copies of one prefab share a name, so the instance id keeps each object apart.
		/// </summary>
		public string Identifier()
		{
			return name + "#" + GetInstanceID();
		}

		public int DataSizeInActionReplayFrame()
		{
			// Position x, y, z and rotation x, y, z, w.
			return 7 * sizeof(float);
		}

		public void WriteActionReplayFrameData(BinaryWriter writer)
		{
			Vector3 position = transform.position;
			Quaternion rotation = transform.rotation;

			writer.Write(position.x);
			writer.Write(position.y);
			writer.Write(position.z);
			writer.Write(rotation.x);
			writer.Write(rotation.y);
			writer.Write(rotation.z);
			writer.Write(rotation.w);
		}

		public void ReadActionReplayFrameData(BinaryReader reader)
		{
			transform.position = ReadPosition(reader);
			transform.rotation = ReadRotation(reader);
		}

		public void ReadActionReplayFrameData(BinaryReader reader1, BinaryReader reader2, float weight)
		{
			Vector3 position1 = ReadPosition(reader1);
			Quaternion rotation1 = ReadRotation(reader1);
			Vector3 position2 = ReadPosition(reader2);
			Quaternion rotation2 = ReadRotation(reader2);

			transform.position = Vector3.Lerp(position1, position2, weight);
			transform.rotation = Quaternion.Slerp(rotation1, rotation2, weight);
		}

		private static Vector3 ReadPosition(BinaryReader reader)
		{
			return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
		}

		private static Quaternion ReadRotation(BinaryReader reader)
		{
			return new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
		}

		public void StartSequencePlayback()
		{
			if (isPlayingBack)
			{
				return;
			}

			isPlayingBack = true;
			body = GetComponent<Rigidbody>();
			if (body != null)
			{
				wasKinematic = body.isKinematic;
				body.isKinematic = true;
			}
		}

		/// <summary>
		/// The object stays at the last pose played; the player also stops objects that it never started.
		/// </summary>
		public void StopSequencePlayback()
		{
			if (!isPlayingBack)
			{
				return;
			}

			isPlayingBack = false;
			if (body != null)
			{
				body.isKinematic = wasKinematic;
			}
		}

		// While paused the player sends no frames and the body stays kinematic, so the pose simply holds.
		public void PauseSequencePlayback()
		{
		}

		public void ResumeSequencePlayback()
		{
		}
	}
}
