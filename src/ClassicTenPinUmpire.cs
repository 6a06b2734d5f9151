using System.Collections;
using UnityEngine;

/// <summary>
/// Umpire of ten-pin, duck-pin and candle-pin games: frame by frame each bowler of the match takes a turn of the
/// throws that the rules allow, pins set by GameRulesJudicator (candle-pin deadwood stays where it fell), until every
/// bowler has played the last frame.
/// </summary>
public class ClassicTenPinUmpire : BaseUmpire, StrikeActionReplayControllerObserver
{
	public int throwTimeLimitSecs = 30;

	private Coroutine throwTimer;

	public override void PrepareNewGame()
	{
		MatchState mts = TournamentController.instance.CurrentMatchState();
		foreach (PlayerController player in bowlers)
		{
			player.NewGame(new PlayerGameInfo(mts.gameRules, mts.TotalFrames, mts.level));
		}

		PrepareLane();
		ActiveBowler = bowlers[0];
		TakeLaneOfActiveBowler();
		if (ActiveBowler.photonView.isMine)
		{
			ActiveBowler.NewFrame();
		}
		ActiveBowler.StartTurn();
		NewThrow();
	}

	/// <summary>
	/// Online each bowler has a lane of its own.
	/// </summary>
	private void TakeLaneOfActiveBowler()
	{
		laneController = ActiveBowler.laneController;
		pinSetter = laneController.GetComponentInChildren<PinSetter>();
	}

	public override void StartGame()
	{
		MatchState mts = TournamentController.instance.CurrentMatchState();
		gameController.mc.StartGame(mts, ActiveBowler);
		camDirector.StartGame(ActiveBowler);
		StartThrow();
	}

	public override void StopGame()
	{
		StopAllCoroutines();
		CancelInvoke();
	}

	/// <summary>
	/// Goes on from the throw after the last one of the restored match: the bowler whose frame is not finished throws
	/// again, else the next bowler, or the first bowler, takes the next frame.
	/// </summary>
	public override void ResumeExistingGame()
	{
		MatchState mts = TournamentController.instance.CurrentMatchState();
		PrepareLane();

		ActiveBowler = bowlers.Find(player => player.matchInfo.LastFrame != null && !GameRulesJudicator.IsFrameFinished(player.matchInfo));
		if (ActiveBowler != null)
		{
			ActiveBowler.StartTurn();
			camDirector.StartFrame(ActiveBowler);
			NewThrow();
			StartThrow();
			return;
		}

		ActiveBowler = bowlers.Find(player => player.matchInfo.LastGame.frames.Count < bowlers[0].matchInfo.LastGame.frames.Count);
		if (ActiveBowler == null && GameRulesJudicator.IsGameFinished(mts))
		{
			GameOver();
			return;
		}
		ActiveBowler = ActiveBowler ?? bowlers[0];
		StartTurn();
	}

	/// <summary>
	/// The lane, the commentator and the replays ready for a game; no bowler holds a ball until a turn starts.
	/// </summary>
	private void PrepareLane()
	{
		PrepareLaneForNewGame();
		gameController.mc.NewGame();
		actionReplayController.NewGame();
		foreach (PlayerController player in bowlers)
		{
			player.FinishTurn();
		}
	}

	private void NewThrow()
	{
		if (!ActiveBowler.photonView.isMine)
		{
			return;
		}

		PinLayout pinLayout = GameRulesJudicator.StartingPinLayout(ActiveBowler.matchInfo);
		if (pinLayout != null)
		{
			pinSetter.ArrangePins(pinLayout);
		}
		else
		{
			// Candle-pin deadwood stays where it fell: the throw starts from the pins still standing.
			pinLayout = pinSetter.RemainingPinLayout;
			if (pinLayout == null)
			{
				// A resumed candle-pin frame: the pins left standing are set again, without their deadwood.
				pinLayout = new PinLayout(ActiveBowler.matchInfo.LastThrow.RemainingPinLayout);
				pinSetter.ArrangePins(pinLayout);
			}
		}

		ActiveBowler.NewThrow(pinLayout);
		actionReplayController.NewThrow(ActiveBowler.matchInfo.LastThrow);
		camDirector.GameUI.Configure(TournamentController.instance.CurrentMatchState(), ActiveBowler.playerNumber);
	}

	private void StartThrow()
	{
		MatchState mts = TournamentController.instance.CurrentMatchState();

		if (!ActiveBowler.photonView.isMine)
		{
			camDirector.StartThrow(ActiveBowler);
			StartCoroutine(WaitForRemoteFrame());
			return;
		}

		ActiveBowler.StartThrow();
		gameController.mc.StartThrow(mts, ActiveBowler);
		camDirector.StartThrow(ActiveBowler);

		if (mts.hasThrowTimeLimit)
		{
			throwTimer = StartCoroutine(ThrowTimer());
		}
		StartCoroutine(ProcessToEndOfThrow());
	}

	/// <summary>
	/// The other player of an online match bowls the frame on its own lane; its match info comes with its bowler's view.
	/// </summary>
	private IEnumerator WaitForRemoteFrame()
	{
		PlayerController localBowler = bowlers.Find(player => player.photonView.isMine);
		int frameNumber = localBowler.matchInfo.LastGame.frames.Count + (bowlers.IndexOf(ActiveBowler) < bowlers.IndexOf(localBowler) ? 1 : 0);
		while (ActiveBowler.matchInfo.LastGame == null || ActiveBowler.matchInfo.LastGame.frames.Count != frameNumber || !GameRulesJudicator.IsFrameFinished(ActiveBowler.matchInfo))
		{
			yield return new WaitForSeconds(0.1f);
		}

		camDirector.GameUI.Configure(TournamentController.instance.CurrentMatchState(), ActiveBowler.playerNumber);
		Invoke("CalcNextThrow", 2.0f);
	}

	/// <summary>
	/// Counts down while the bowler holds the ball; at zero the throw is lost and scores nothing.
	/// </summary>
	private IEnumerator ThrowTimer()
	{
		for (int secondsRemaining = throwTimeLimitSecs; secondsRemaining > 0; secondsRemaining--)
		{
			gameController.mc.ThrowTimerUpdated(secondsRemaining, ActiveBowler);
			yield return new WaitForSeconds(1.0f);
		}

		throwTimer = null;
		StopAllCoroutines();
		gameController.mc.FailedToLaunchBallInTime();

		ActiveBowler.matchInfo.LastThrow.failedToLaunchInTime = true;
		ActiveBowler.PinNumbersToppledOver(new PinLayout());
		FinishThrow();
		Invoke("CalcNextThrow", 2.0f);
	}

	private IEnumerator ProcessToEndOfThrow()
	{
		bool isThrowOver = false;
		float timeStamp = 0;

		Transform ballTransform = ActiveBowler.ball.transform;
		Vector3 ballStartPos = ballTransform.position;

		while (ballTransform.position == ballStartPos || ActiveBowler.state != ePlayerState.LaunchedBall)
		{
			yield return new WaitForSeconds(0.1f);
		}

		if (throwTimer != null)
		{
			StopCoroutine(throwTimer);
			throwTimer = null;
			gameController.mc.ThrowTimerCancelled();
		}
		gameController.mc.StartedMovingBall(ActiveBowler);

		while (ballTransform.position.z < laneController.LaunchedLineZPos)
		{
			yield return new WaitForSeconds(0.1f);
		}

		actionReplayController.BallLaunched(ActiveBowler.ball);

		timeStamp = Time.time;
		while (ballTransform.position.z < laneController.EndZPos && !isThrowOver)
		{
			if (Time.time - timeStamp > 20)
			{
				Debug.Log("Time limit expired for ball to reach end of lane");
				isThrowOver = true;
			}

			yield return new WaitForSeconds(0.1f);
		}

		timeStamp = Time.time;
		yield return new WaitForSeconds(1);

		while (!pinSetter.IsPinActivityFinished() && !isThrowOver)
		{
			if (Time.time - timeStamp > 5)
			{
				isThrowOver = true;
			}

			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(0.2f);

		// Deadwood from earlier throws of the frame lies toppled too; only this throw's pins count.
		ActiveBowler.PinNumbersToppledOver(pinSetter.ToppledPinLayout.Intersect(ActiveBowler.matchInfo.LastThrow.StartingPinLayout));
		gameController.mc.PinNumbersToppled(ActiveBowler);
		FinishThrow();

		PlayActionReplayOfLastThrow();
	}

	private void FinishThrow()
	{
		ActiveBowler.FinishThrow();
		actionReplayController.FinishThrow(ActiveBowler.matchInfo.LastThrow);
		camDirector.FinishThrow(ActiveBowler);

		AchievementsJudicator.FinishThrow(TournamentController.instance.CurrentMatchState());
	}

	/// <summary>
	/// The bowler throws again until the frame's throws are done, then the next bowler takes the frame; after the last
	/// bowler the next frame starts with the first, or the game is over.
	/// </summary>
	private void CalcNextThrow()
	{
		MatchState mts = TournamentController.instance.CurrentMatchState();

		if (!GameRulesJudicator.IsFrameFinished(ActiveBowler.matchInfo))
		{
			NewThrow();
			StartThrow();
			return;
		}

		ActiveBowler.FinishTurn();
		int nextIndex = bowlers.IndexOf(ActiveBowler) + 1;
		if (nextIndex < bowlers.Count)
		{
			ActiveBowler = bowlers[nextIndex];
			StartTurn();
			return;
		}

		AchievementsJudicator.FinishFrame(mts);
		TournamentController.instance.AutoSaveImmediately();

		if (GameRulesJudicator.IsGameFinished(mts))
		{
			GameOver();
		}
		else
		{
			ActiveBowler = bowlers[0];
			StartTurn();
		}
	}

	private void StartTurn()
	{
		gameController.mc.StartFrame();
		TakeLaneOfActiveBowler();
		if (ActiveBowler.photonView.isMine)
		{
			ActiveBowler.NewFrame();
		}
		ActiveBowler.StartTurn();
		camDirector.StartFrame(ActiveBowler);
		NewThrow();
		StartThrow();
	}

	private void GameOver()
	{
		MatchState mts = TournamentController.instance.CurrentMatchState();

		actionReplayController.GameOver();
		gameController.mc.GameOver(mts);
		ActiveBowler = null;

		AchievementsJudicator.FinishGame(mts);
		gameController.FinishedPlayingGame(5.0f);
	}

	private void PlayActionReplayOfLastThrow()
	{
		PlayerThrowInfo lastThrow = ActiveBowler.matchInfo.LastThrow;

		eActionReplayType actionReplayType = eActionReplayType.Short;
		if (actionReplayController.CanPlayActionReplayForThrow(eActionReplayType.Strike, lastThrow))
		{
			actionReplayType = eActionReplayType.Strike;
		}
		else if (actionReplayController.CanPlayActionReplayForThrow(eActionReplayType.Spare, lastThrow))
		{
			actionReplayType = eActionReplayType.Spare;
		}
		else if (actionReplayController.CanPlayActionReplayForThrow(eActionReplayType.Split, lastThrow))
		{
			actionReplayType = eActionReplayType.Split;
		}

		if (actionReplayType != eActionReplayType.Short)
		{
			camDirector.PlayActionReplay(actionReplayType, 0.5f);
			actionReplayController.PlayActionReplayForThrow(actionReplayType, lastThrow, this);
		}
		else
		{
			Invoke("CalcNextThrow", 2.0f);
		}
	}

	public void ActionReplayPlaybackFinished(StrikeActionReplayController controller)
	{
		CalcNextThrow();
	}
}
