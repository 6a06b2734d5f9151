using System.Collections.Generic;
using System.Linq;
using QUAVITO.ActionReplay;
using UnityEngine;

/// <summary>
/// Records each throw from the ball's launch until the throw is finished, keeps the recordings of the game by the
/// throw's replay GUID, and plays one back on the ball and pins when asked.
/// </summary>
public class StrikeActionReplayController : MonoBehaviour
{
	// Longer than the umpires' limits for a throw (20 s to the lane end, then 1 s and 5 s for the pins).
	const float MaxThrowDuration = 30.0f;
	const float SlowMotionSpeed = 0.5f;

	static StrikeActionReplayController instance;

	private ActionReplayRecorder recorder = new ActionReplayRecorder();
	private ActionReplayPlayer player = new ActionReplayPlayer();
	private Dictionary<string, ActionReplaySequence> sequences = new Dictionary<string, ActionReplaySequence>();
	private ActionReplaySequence throwSequence;
	private StrikeActionReplayControllerObserver observer;

	public bool IsPlayingReplay
	{
		get { return player.Status != eActionReplayPlayerStatus.Stopped; }
	}

	void Awake()
	{
		instance = this;
		player.playerDelegate = OnPlayerMessage;
	}

	void Update()
	{
		recorder.InternalUpdate(Time.deltaTime);
		player.InternalUpdate(Time.deltaTime);
	}

	// A source without a clip has no replay identifier, so it is not recorded.
	public static void RecordSFX(AudioSource source)
	{
		if (instance != null && source.clip != null)
		{
			instance.recorder.RecordSFX(source);
		}
	}

	public static void StopSFX(AudioSource source)
	{
		if (instance != null && source.clip != null)
		{
			instance.recorder.StopSFX(source);
		}
	}

	public void NewGame()
	{
		Stop();
		sequences.Clear();
		throwSequence = null;
	}

	public void NewThrow(PlayerThrowInfo throwInfo)
	{
		recorder.StopRecording();
		throwSequence = new ActionReplaySequence(MaxThrowDuration);
		sequences[throwSequence.guid] = throwSequence;
		throwInfo.replaySequenceGUID = throwSequence.guid;
	}

	/// <summary>
	/// Records the replay objects of the ball's lane (the ball and its pins), or of the whole scene when the ball has
	/// no lane.
	/// </summary>
	public void BallLaunched(BallController ball)
	{
		if (throwSequence == null || throwSequence.TotalFrames > 0)
		{
			return;
		}

		IActionReplayObject[] replayObjects;
		if (ball.laneController != null)
		{
			replayObjects = ball.laneController.GetComponentsInChildren<IActionReplayObject>();
		}
		else
		{
			replayObjects = SceneReplayObjects();
		}
		recorder.StartRecording(throwSequence, replayObjects, SceneAudioSources());
	}

	public void FinishThrow(PlayerThrowInfo throwInfo)
	{
		recorder.StopRecording();
	}

	// No replay is wanted once the game is over; the recordings stay until the next game.
	public void GameOver()
	{
		Stop();
	}

	// The game goes on from a new throw; the throws before the continue are not replayed again.
	public void ContinueGame()
	{
		NewGame();
	}

	/// <summary>
	/// Needs a finished recording of the throw. Short: any throw. Strike: a full rack all toppled. Spare: all the pins
	/// of a rack that was not full toppled. Split: the throw toppled pins and left a split standing.
	/// </summary>
	public bool CanPlayActionReplayForThrow(eActionReplayType type, PlayerThrowInfo throwInfo)
	{
		ActionReplaySequence sequence;
		if (throwInfo == null || throwInfo.replaySequenceGUID == null ||
			!sequences.TryGetValue(throwInfo.replaySequenceGUID, out sequence) || !sequence.isComplete)
		{
			return false;
		}

		switch (type)
		{
			case eActionReplayType.Short:
				return true;
			case eActionReplayType.Strike:
				return throwInfo.StartingPinLayout.IsFullRack() && throwInfo.AreAllPinsToppled();
			case eActionReplayType.Spare:
				return !throwInfo.StartingPinLayout.IsFullRack() && throwInfo.AreAllPinsToppled();
			case eActionReplayType.Split:
				return throwInfo.ToppledPinLayout != null && throwInfo.ToppledPinLayout.TotalPins > 0 &&
					SplitsChecker.IsSplit(throwInfo.RemainingPinLayout);
		}
		return false;
	}

	/// <summary>
	/// Short plays at normal speed, the others in slow motion. The observer is told when the playback ends, at once
	/// if the throw cannot be replayed.
	/// </summary>
	public void PlayActionReplayForThrow(eActionReplayType type, PlayerThrowInfo throwInfo, StrikeActionReplayControllerObserver observer = null)
	{
		if (!CanPlayActionReplayForThrow(type, throwInfo))
		{
			if (observer != null)
			{
				observer.ActionReplayPlaybackFinished(this);
			}
			return;
		}

		Stop();
		this.observer = observer;
		float speed = type == eActionReplayType.Short ? 1.0f : SlowMotionSpeed;
		player.PlaySequence(sequences[throwInfo.replaySequenceGUID], SceneReplayObjects(), SceneAudioSources(), speed);
	}

	/// <summary>
	/// Ends recording and playback without telling the observer.
	/// </summary>
	private void Stop()
	{
		observer = null;
		recorder.StopRecording();
		player.Stop();
	}

	private void OnPlayerMessage(ActionReplayPlayer sender, eActionReplayPlayerMsg msg)
	{
		if (msg != eActionReplayPlayerMsg.StoppedPlayback || observer == null)
		{
			return;
		}

		StrikeActionReplayControllerObserver finishedObserver = observer;
		observer = null;
		finishedObserver.ActionReplayPlaybackFinished(this);
	}

	private static IActionReplayObject[] SceneReplayObjects()
	{
		return FindObjectsOfType<MonoBehaviour>().OfType<IActionReplayObject>().ToArray();
	}

	private static AudioSource[] SceneAudioSources()
	{
		return FindObjectsOfType<AudioSource>().Where(source => source.clip != null).ToArray();
	}
}
