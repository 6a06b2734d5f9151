using System.IO;

namespace QUAVITO.ActionReplay
{
	public enum eActionReplayPlayerStatus
	{
		Playing,
		Paused,
		Stopped
	}

	public enum eActionReplayPlayerMsg
	{
		StartedPlayback,
		StoppedPlayback,
		PausedPlayback,
		ResumedPlayback
	}

	public interface IActionReplayObject {

		string Identifier(); // most often the name of the gameobject

		//used so that we know how much memory to increase the replay data array
		int DataSizeInActionReplayFrame();

		/// <summary>
		/// This should read the same fields, in the same order, that WriteActionReplayFrameData
		/// writes, because BinaryWriter output carries no field markers and any mismatch misreads
		/// every later byte.
		/// </summary>
		void ReadActionReplayFrameData(BinaryReader reader);
		void ReadActionReplayFrameData(BinaryReader reader1, BinaryReader reader2, float weight);
		void WriteActionReplayFrameData(BinaryWriter writer);

		//sequence playback messages
		void StartSequencePlayback();
		void StopSequencePlayback();
		void PauseSequencePlayback();
		void ResumeSequencePlayback();

	}
}
