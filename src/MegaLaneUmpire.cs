using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class MegaLaneUmpire : BaseUmpire, QUAVITO.Admob.iRewardedVideoObserver, StrikeActionReplayControllerObserver
{
	#if UNITY_ADS

	private void PlayRewardedVideo()
	{
		QUAVITO.Admob.AdmobController.Instance.PlayRewardedVideo(this);
	}

	public void RewardedVideoPrizeAwarded(Reward reward)
	{
		Debug.Log("RewardedVideoPrizeAwarded, reward = " + reward.Amount.ToString() + reward.Type);

		ActiveBowler.matchInfo.LastGame.totalAttemptsRemaining = (int)reward.Amount;
	}

	public void RewardedVideoClosed()
	{
		Debug.Log("RewardedVideoClosed, totalAttemptsRemaining = " + ActiveBowler.matchInfo.LastGame.totalAttemptsRemaining);

		if (ActiveBowler.matchInfo.LastGame.totalAttemptsRemaining > 0)
		{
			Debug.Log("RewardedVideoClosed, Continuing game");
			Invoke("ContinueGame", 0.1f);
		}
		else
		{
			FinishGame(0);
		}
	}

	#endif

	void Start()
	{
		#if UNITY_ADS

		// preload video
		QUAVITO.Admob.AdmobController.Instance.LoadRewardedVideo();

		#endif
	}

	public override void PrepareNewGame()
	{
		NewGame();
		NewFrame();
		NewThrow();
	}

	public override void StartGame()
	{
		StartThrow();
	}

	public override void StopGame()
	{
	}

	public override void ResumeExistingGame()
	{
		PrepareLaneForNewGame();

		// for MegaLane: not doing the animation, because just continuing

		// setup wait for scene transition etc
		gameController.mc.NewGame();

		// only one player only
		ActiveBowler = bowlers[0];

		CalcNextThrow();
	}

	private void NewGame()
	{
		MatchState mts = TournamentController.instance.CurrentMatchState();

		// do for each player
		foreach (PlayerController player in bowlers)
		{
			// control total rolls in a frame based on the current level

			PlayerGameInfo gameInfo = new PlayerGameInfo(
				mts.gameRules,
				mts.framesPinLayoutDesc.Length,
				mts.level);

			gameInfo.totalAttemptsRemaining = mts.totalAttempts;
			gameInfo.totalContinuesRemaining = mts.totalContinues;

			player.NewGame(gameInfo);
		}

		PrepareLaneForNewGame();

		// setup wait for scene transition etc
		gameController.mc.NewGame();

		actionReplayController.NewGame();

		// only one player only
		ActiveBowler = bowlers[0];

		if (mts.totalContinues > 0
			#if UNITY_ADS
			&& QUAVITO.Admob.AdmobController.Instance.IsRewardedVideoEnabled
			#endif
		)
		{
			#if UNITY_ADS
			QUAVITO.Admob.AdmobController.Instance.LoadRewardedVideo();
			#endif
		}
	}

	private void NewFrame()
	{
		// make a new frame active
		ActiveBowler.NewFrame();
	}

	private void NewThrow()
	{
		/*
		 From the game rules: "The pins that were not knocked down should remain for the subsequent throws in the inning."
		*/
		bool shouldCreateNewPinLayout = false;
		if (ActiveBowler.matchInfo.LastFrame == null ||
			ActiveBowler.matchInfo.LastFrame.throws.Count == 0)
		{
			shouldCreateNewPinLayout = true;
		}
		if (this.pinSetter.RemainingPinLayout == null ||
			this.pinSetter.RemainingPinLayout.TotalPins == 0)
		{
			shouldCreateNewPinLayout = true;
		}
		PinLayout pinLayout;
		if (shouldCreateNewPinLayout)
		{
			int count = GameRulesJudicator.MegaLane_TotalPinsForFrameNumber(
				ActiveBowler.matchInfo.LastGame.LastFrameNumber());

			pinLayout = new PinLayout(Strike.ePinType.Standard, count, count);
		}
		else
		{
			// When doing MegaLane, we are supposed to keep remaining pins, which is different from the other game-mode
			pinLayout = new PinLayout(this.pinSetter.RemainingPinLayout);
		}

		// Tournament controller can keep track of matchState much better than game controller can
		MatchState mts = TournamentController.instance.CurrentMatchState();

		this.pinSetter.ArrangePins(pinLayout);
		ActiveBowler.NewThrow(pinLayout);
		this.actionReplayController.NewThrow(ActiveBowler.matchInfo.LastThrow);

        camDirector.GameUI.Configure(mts, ActiveBowler.playerNumber);
	}

	private void StartThrow()
	{
		// set selected object for primary input
		if (StrikeDevice.IsControllerInput)
		{
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(ActiveBowler.gameObject);
		}

		ActiveBowler.StartThrow();
		gameController.mc.StartThrow(TournamentController.instance.CurrentMatchState(), ActiveBowler);
		gameController.camDirector.StartThrow(ActiveBowler);

		StartCoroutine(ProcessToEndOfThrow());
	}

	private IEnumerator ProcessToEndOfThrow()
	{
		bool isThrowOver = false;
		float timeStamp = 0;

		Transform ballTransform = ActiveBowler.ball.transform;
		Vector3 ballStartPos = ballTransform.position;

		// wait for ball to move
		while (ballTransform.position == ballStartPos)
		{
			yield return new WaitForSeconds(0.1f);
		}

		gameController.mc.StartedMovingBall(ActiveBowler);

		// wait until ball reaches launch line
		while (ballTransform.position.z < laneController.LaunchedLineZPos)
		{
			yield return new WaitForSeconds(0.1f);
		}

		actionReplayController.BallLaunched(ActiveBowler.ball);

		// this condition check is a "just in case", e.g. if child pruned, ball in gutter, etc
		// wait until ball goes past pins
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

		// sometime bowling ball stops for a bit before everything starts toppling
		yield return new WaitForSeconds(1);

		// check for pin activity even after ball passed boundary by fixed distance
		while (!pinSetter.IsPinActivityFinished() && !isThrowOver)
		{
			if (Time.time - timeStamp > 5)
			{
				if (Debug.isDebugBuild)
				{
					Debug.Log("Time limit expired for checking toppled pins");
				}
				isThrowOver = true;
			}

			yield return new WaitForSeconds(0.1f);
		}

		// pins finished toppling, (or we time limit expired)
		// wait a little longer before process, so ball moves back to rack etc		
		yield return new WaitForSeconds(0.2f);

		// based on the RemainingPinLayout we calculate totalPinsKnockedDownForFrame
		ProcessPinsToppled();
		FinishThrow();

		PlayActionReplayOfLastThrow();
	}

	public void ProcessPinsToppled()
	{
		// from toppled PinLayout, record the numbers that toppled over, for later display
		ActiveBowler.PinNumbersToppledOver(pinSetter.ToppledPinLayout);

		PlayerGameInfo playerGameInfo = ActiveBowler.matchInfo.LastGame;
		PlayerFrameInfo playerFrameInfo = ActiveBowler.matchInfo.LastFrame;
		PlayerThrowInfo lastThrowInfo = ActiveBowler.matchInfo.LastThrow;

        // determine if current frame is finished or not
        playerFrameInfo.isCleared = GameRulesJudicator.MiniGame_IsFrameClear(playerGameInfo, lastThrowInfo);

        if (playerFrameInfo.isCleared == false)
		{
			ActiveBowler.matchInfo.LastGame.totalAttemptsRemaining--;
		}

		gameController.mc.PinNumbersToppled(ActiveBowler);

		MatchState mts = TournamentController.instance.CurrentMatchState();
		camDirector.GameUI.Configure(mts, ActiveBowler.playerNumber);
	}

	private void CalcNextThrow()
	{
		PlayerGameInfo playerGameInfo = ActiveBowler.matchInfo.LastGame;
		PlayerFrameInfo playerFrameInfo = ActiveBowler.matchInfo.LastFrame;

		MatchState mts = TournamentController.instance.CurrentMatchState();

		if (playerFrameInfo.isCleared)
		{
			FinishFrame();

			if (playerGameInfo.frames.Count < mts.TotalFrames)
			{
				// create a new frame and start throw
				NewFrame();
				NewThrow();
				StartThrow();
			}
			else
			{
				GameOver();
			}
		}
		else if (playerGameInfo.totalAttemptsRemaining > 0)
		{
			NewThrow();
			StartThrow();
		}
		else
		{
			GameOver();
		}
	}

	private void FinishThrow()
	{
		// clear selected object
		if (StrikeDevice.IsControllerInput &&
			(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == ActiveBowler.gameObject))
		{
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
		}

		ActiveBowler.FinishThrow();
		actionReplayController.FinishThrow(ActiveBowler.matchInfo.LastThrow);
		gameController.camDirector.FinishThrow(ActiveBowler);

		MatchState matchStateToUse = TournamentController.instance.CurrentMatchState();

		// check for achievements etc
		AchievementsJudicator.FinishThrow(matchStateToUse);

		// do an autosave after every throw programmatically
		TournamentController.instance.AutoSaveImmediately();
	}

	private void FinishFrame()
	{
		AchievementsJudicator.FinishFrame(TournamentController.instance.CurrentMatchState());
	}

	private void GameOver()
	{
		// Show Action Replay Graph
		this.actionReplayController.GameOver();

		gameController.mc.GameOver(TournamentController.instance.CurrentMatchState());

		PlayerGameInfo playerGameInfo = ActiveBowler.matchInfo.LastGame;

		if ((playerGameInfo.totalAttemptsRemaining <= 0) && playerGameInfo.totalContinuesRemaining > 0)
		{
			// wait for cameras to zoom out, effects etc 
			Invoke("OfferContinue", 2.0f);
		}
		else
		{
			FinishGame(5.0f);
		}
	}

	private void OfferContinue()
	{

		int rewardBallsCount = 5;

		System.Action <int > onButtonPress = delegate(int buttonIndex)
		{

			switch (buttonIndex)
			{
			// normal behavior
			case 1:
				#if UNITY_ADS
				// check if fetched ad is ready to play --- meaning play only if enabled and ad can be displayed
				if (QUAVITO.Admob.AdmobController.Instance.IsRewardedVideoEnabled && QUAVITO.Admob.AdmobController.Instance.IsRewardedVideoReady())
				{
					Debug.Log("OfferContinue, playing rewarded video for continue");
					Invoke("PlayRewardedVideo", 0.2f);
				}
				else
				{
					#endif

					Debug.Log("OfferContinue, no video ready / device doesn't support video ads, giving free continue");
					ActiveBowler.matchInfo.LastGame.totalAttemptsRemaining = rewardBallsCount;
					Invoke("ContinueGame", 0.2f);
					#if UNITY_ADS

				}
				#endif

				break;

			// cancel offer 
			default:
				// basically, like the last dialog was completed

				FinishGame(0.5f);

				break;
			}
		};

		RewardOfferAlertBox.ShowBallOffer(
			string.Format("+{0}", rewardBallsCount),
			#if UNITY_ADS
			ActiveBowler.matchInfo.LastGame.totalContinuesRemaining == 1,
			#else
			false,
			#endif
			onButtonPress);
	}

	private void ContinueGame()
	{

		ActiveBowler.matchInfo.LastFrame.throws.Clear();
		ActiveBowler.matchInfo.LastGame.totalContinuesRemaining--;
		actionReplayController.ContinueGame();

		#if UNITY_ADS

		// if more continues remain, preload new ad
		if (ActiveBowler.matchInfo.LastGame.totalContinuesRemaining > 0 && QUAVITO.Admob.AdmobController.Instance.IsRewardedVideoEnabled)
		{
			QUAVITO.Admob.AdmobController.Instance.LoadRewardedVideo();
		}

		#endif

		NewThrow();
		StartThrow();
	}

	private void FinishGame(float delay)
	{
		// deregister bowler
		MatchState matchStateToUse = TournamentController.instance.CurrentMatchState();
		ActiveBowler = null;

		AchievementsJudicator.FinishGame(matchStateToUse);

		gameController.FinishedPlayingGame(delay);
	}

	#region Action Replay

	private void PlayActionReplayOfLastThrow()
	{
		PlayerFrameInfo lastFrame = ActiveBowler.matchInfo.LastFrame;
		PlayerThrowInfo lastThrow = ActiveBowler.matchInfo.LastThrow;

		eActionReplayType actionReplayType = eActionReplayType.Short;
		if (lastFrame.isCleared)
		{
			actionReplayType = eActionReplayType.Spare;
		}

		if (this.actionReplayController.CanPlayActionReplayForThrow(actionReplayType, lastThrow))
		{
			this.actionReplayController.PlayActionReplayForThrow(actionReplayType, lastThrow, this);
		}
		else
		{
			this.Invoke("CalcNextThrow", 2.0f);
		}
	}

	public void ActionReplayPlaybackFinished(StrikeActionReplayController controller)
	{
		CalcNextThrow();
	}

	#endregion
}
