/*
 * Plays games in the real scenes, reached from the lobby, with simulated touch input, and checks
 * the game's records, saved state and UI. StartFromLobbyTo walks the title, the Games folder and
 * the carousel to a level button, then past any venue or ball choice. StartFromLobby then waits
 * for the first bowler to look. Bowl swipes the ball, and WaitForTurnOrEnd and PlayToResults
 * repeat throws until no bowler is active. Nav, Game and Match look their objects up on every
 * access, so they follow scene loads; ESportsTests reuses these helpers.
 */
using System.Linq;
using Strike;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Games played from the lobby with touch swipes, as a player plays them.</summary>
	public class GameTests
	{
		internal static CarouselNavController Nav
		{
			// Looked up by tag on every access; fails with a null reference if no tagged object is
			// in the scene.
			get { return GameObject.FindGameObjectWithTag("CarouselController").GetComponent<CarouselNavController>(); }
		}

		internal static GameController Game
		{
			// Null while no GameController exists, which is why the start waits check it first.
			get { return Object.FindObjectOfType<GameController>(); }
		}

		/// <summary>From the title into the lobby's Games folder, to the item, its level button and the first ball.</summary>
		internal static void StartFromLobby(GameRun run, eCarouselItemID item, string levelButton = "GameButton(Clone)")
		{
			StartFromLobbyTo(run, item, levelButton);
			// The game counts as started once the umpire's active bowler is in Look, the same
			// state WaitForTurnOrEnd waits for before each throw.
			Assert.True(Engine.RunUntil(() => Game != null && Game.localUmpire != null && Game.localUmpire.ActiveBowler != null
				&& Game.localUmpire.ActiveBowler.state == ePlayerState.Look, 20f), "the game did not start");
		}

		/// <summary>From the title to the game's level button pressed and its venue or ball chosen.</summary>
		internal static void StartFromLobbyTo(GameRun run, eCarouselItemID item, string levelButton = "GameButton(Clone)")
		{
			run.Wait(2f);
			run.Tap("StartButton");
			run.Wait(2f);
			run.Tap("OpenFolderButton");
			run.Wait(1f);
			// Steps right at most 20 times until the wanted item is selected; if it is never
			// reached, the taps below act on whatever item is shown.
			for (int i = 0; i < 20 && (Nav.SelectedItem == null || Nav.SelectedItem.ItemID != item); i++)
			{
				run.Tap("NextButton");
				run.Wait(1f);
			}
			run.Tap("SelectGameButton");
			// The hot-seat test passes "GameButton(Clone)#2" here and then expects two bowlers.
			run.Tap(levelButton);
			run.Wait(1f);
			// Some games load their alley straight away; others first show a location or ball
			// carousel. Each choice is made only while still in the lobby scene.
			if (run.ActiveScene == "Mobile_Carousel" && Nav.TopCarouselID == eCarouselStageID.Locations)
				run.Tap("SelectLocationButton");
			if (run.ActiveScene == "Mobile_Carousel" && Nav.TopCarouselID == eCarouselStageID.Balls)
			{
				// The wait's result is ignored; the ball is selected after at most 2 seconds
				// either way.
				Engine.RunUntil(() => Nav.SelectedItem is BallCarouselItem, 2f);
				run.Tap("SelectBallButton");
			}
		}

		/// <summary>Touches the ball and swipes it up the screen, as a player throws.</summary>
		internal static void Bowl()
		{
			// The camera that has just been switched on takes its place on its first frame.
			Engine.RunFrames(2);
			PlayerController bowler = Game.localUmpire.ActiveBowler;
			// The touch starts at the ball's screen position as seen through the first-person
			// camera.
			Vector3 ball = Game.camDirector.firstPersonCamera.cam.WorldToScreenPoint(bowler.ball.transform.position);
			Input.SimulateTouch(TouchPhase.Began, new Vector2(ball.x, ball.y));
			Engine.RunFrames(1);
			// Moves up in 140-pixel steps, one frame each, up to y 1300. From a ball at y 300 that
			// gives 300, 440, … 1280, eight moves, before the touch ends at 1300.
			for (float y = ball.y; y <= 1300f; y += 140f)
			{
				Input.SimulateTouch(TouchPhase.Moved, new Vector2(ball.x, y));
				Engine.RunFrames(1);
			}
			Input.SimulateTouch(TouchPhase.Ended, new Vector2(ball.x, 1300f));
			Engine.RunFrames(1);
			// The swipe must have launched the ball by the frame after the touch ends.
			Assert.Equal(ePlayerState.LaunchedBall, bowler.state);
		}

		internal static bool WaitForTurnOrEnd()
		{
			// True once a bowler is in Look or none is active, the latter meaning play is over;
			// false only after 60 seconds of neither.
			return Engine.RunUntil(() => Game.localUmpire.ActiveBowler == null || Game.localUmpire.ActiveBowler.state == ePlayerState.Look, 60f);
		}

		/// <summary>Presses the buttons of the alert boxes that the end of a match brings up (achievements, rank, trophy)
		/// until the scene has changed.</summary>
		internal static void LeaveFor(GameRun run, string scene)
		{
			// The scene is checked again after the wait so a failure names the scene expected and
			// the one found.
			LeaveFor(run, () => run.ActiveScene == scene);
			Assert.Equal(scene, run.ActiveScene);
		}

		internal static void LeaveFor(GameRun run, System.Func<bool> arrived)
		{
			// At most 30 rounds of one second each; every round taps whichever of the three
			// end-of-match alert buttons is showing.
			for (int i = 0; i < 30 && !arrived(); i++)
			{
				run.Wait(1f);
				foreach (string button in new[] { "AchievementsDoneButton", "RankingOKButton", "IconDismissButton" })
				{
					if (GameObject.Find(button) != null)
						run.Tap(button);
				}
			}
			Assert.True(arrived());
		}

		/// <summary>Bowls until the game is over and its results are shown.</summary>
		static void PlayToResults()
		{
			while (WaitForTurnOrEnd() && Game.localUmpire.ActiveBowler != null)
			{
				Bowl();
			}
			// Results count as shown once the camera director is on its Results angle, within 10
			// seconds of the last throw.
			Assert.True(Engine.RunUntil(() => Game.camDirector.cameraAngle == CameraDirector.eCameraAngle.Results, 10f));
		}

		internal static MatchState Match
		{
			// Throws if no TournamentController instance exists, as after leaving a match.
			get { return TournamentController.instance.CurrentMatchState(); }
		}

		[Fact]
		public void ASingleTenPinGameIsPlayedToItsResultsAndItsBestScoreKept()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				StartFromLobby(run, eCarouselItemID.ClassicTenPinSingle);
				PlayToResults();

				PlayerGameInfo game = Match.matchInfos[0].LastGame;
				Assert.Equal(10, game.frames.Count);
				int score = GameRulesJudicator.CurrentScore(game);
				Assert.True(score > 0);
				// The results label shows the judicator's score, and the profile keeps that score
				// as the best for this match's bestScoreID.
				Assert.Equal(score.ToString(), GameObject.Find("ScoreDescLabel").GetComponent<Text>().text);
				Assert.Equal(score, ProfileManager.mainProfile.progress.BestScoreForGame(Match.bestScoreID));
				Assert.Equal(ePlayResult.Done, Match.matchInfos[0].result);

				run.Tap("FinishButton");
				LeaveFor(run, "Mobile_Title");
			}
		}

		[Fact]
		public void InHotSeatVersusEachBowlerTakesTheFrameInTurn()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				// The second level button starts a hot-seat game with two bowlers.
				StartFromLobby(run, eCarouselItemID.ClassicTenPinSingle, "GameButton(Clone)#2");
				Assert.Equal(2, Game.localUmpire.bowlers.Count);

				int[] order = new int[4];
				for (int turn = 0; turn < 4; turn++)
				{
					order[turn] = Game.localUmpire.ActiveBowler.playerNumber;
					int frames = Game.localUmpire.ActiveBowler.matchInfo.LastGame.frames.Count;
					// A turn lasts while the same player is up and their frame count is unchanged;
					// a new frame or a new player ends it.
					while (Game.localUmpire.ActiveBowler.playerNumber == order[turn] && Game.localUmpire.ActiveBowler.matchInfo.LastGame.frames.Count == frames)
					{
						Bowl();
						WaitForTurnOrEnd();
					}
				}
				// Players must alternate frame by frame: 1, 2, 1, 2.
				Assert.Equal(new[] { 1, 2, 1, 2 }, order);

				PlayToResults();
				Assert.NotNull(Object.FindObjectOfType<MultiPlayerResultsUIController>());
				Assert.All(Match.matchInfos, info => Assert.Equal(10, info.LastGame.frames.Count));
				// At least one player must end as winner or in a draw.
				Assert.Contains(Match.matchInfos, info => info.result == ePlayResult.Winner || info.result == ePlayResult.Draw);
			}
		}

		[Theory]
		[InlineData(eCarouselItemID.DuckPinBowling)]
		[InlineData(eCarouselItemID.CandlePinBowling)]
		public void DuckPinAndCandlePinGamesGiveThreeBallsAFrame(eCarouselItemID item)
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				StartFromLobby(run, item);
				PlayToResults();

				PlayerGameInfo game = Match.matchInfos[0].LastGame;
				Assert.Equal(10, game.frames.Count);
				// At least one frame must have used a third throw.
				Assert.Contains(game.frames, frame => frame.throws.Count == 3);
				Assert.True(GameRulesJudicator.CurrentScore(game) > 0);
			}
		}

		[Fact]
		public void TenthFrameStrikesEarnTheExtraBalls()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				StartFromLobby(run, eCarouselItemID.ClassicTenPinSingle);
				while (WaitForTurnOrEnd() && Game.localUmpire.ActiveBowler != null)
				{
					Bowl();
					// Every pin falls as the ball leaves the hand.
					foreach (PinController pin in Game.localUmpire.pinSetter.GetComponentsInChildren<PinController>())
						pin.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
				}

				PlayerGameInfo game = Match.matchInfos[0].LastGame;
				// Laying every pin down after each launch makes every throw a strike. Twelve
				// strikes give the tenth frame three throws and a score of 300.
				Assert.Equal(3, game.frames[9].throws.Count);
				Assert.Equal(300, GameRulesJudicator.CurrentScore(game));
			}
		}

		[Fact]
		public void AThrowNotLaunchedInTimeScoresNothingAndPlayGoesOn()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				StartFromLobby(run, eCarouselItemID.ClassicTenPinSingle);
				// The limit is switched on only after the first ball is already waiting. One throw
				// is bowled and the next is left alone until its time runs out.
				Match.hasThrowTimeLimit = true;
				Bowl();
				WaitForTurnOrEnd();

				// Finds the first throw anywhere in the game that is marked as not launched in
				// time. It runs again on each call because that throw appears while the engine
				// runs.
				System.Func<PlayerThrowInfo> lateThrow = () => Match.matchInfos[0].LastGame.frames.SelectMany(frame => frame.throws).FirstOrDefault(t => t.failedToLaunchInTime);
				// Allows 45 seconds of engine time for the limit to run out and the late throw to
				// finish.
				Assert.True(Engine.RunUntil(() => lateThrow() != null && lateThrow().IsThrowFinished(), 45f));
				Assert.Equal(0, lateThrow().ToppledPinLayout.TotalPins);
				Assert.True(WaitForTurnOrEnd());
				// Play goes on afterward, with the next bowler in Look.
				Assert.Equal(ePlayerState.Look, Game.localUmpire.ActiveBowler.state);
			}
		}

		[Fact]
		public void PauseStopsTheGameAndRestartPlaysTheMatchAgain()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				StartFromLobby(run, eCarouselItemID.ClassicTenPinSingle);
				run.Tap("PauseButton");
				// Pausing sets the time scale to 0, and resuming sets it back to 1.
				Assert.Equal(0f, Time.timeScale);
				run.Tap("ResumeButton");
				Assert.Equal(1f, Time.timeScale);
				Bowl();
				WaitForTurnOrEnd();

				run.Tap("PauseButton");
				run.Tap("RestartButton");
				run.Wait(0.5f);
				// After the restart warning is confirmed, the match starts over: the current frame
				// holds a single throw with no toppled pins yet.
				run.Tap("WarningActionButton");
				Assert.True(WaitForTurnOrEnd());
				Assert.Single(Match.matchInfos[0].LastFrame.throws);
				Assert.Null(Match.matchInfos[0].LastThrow.ToppledPinLayout);
			}
		}

		[Fact]
		public void ASeriesLeftWithSaveGoesOnAtTheSameFrameAndScore()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				StartFromLobby(run, eCarouselItemID.ClassicTenPinSeries);
				for (int i = 0; i < 3; i++)
				{
					Bowl();
					WaitForTurnOrEnd();
				}
				// Counts only finished throws across all frames, so the waiting, unthrown throw is
				// left out.
				int throws = Match.matchInfos[0].LastGame.frames.Sum(frame => frame.throws.Count(t => t.IsThrowFinished()));
				int score = GameRulesJudicator.ScoreAtFrameNumber(Match.matchInfos[0].LastGame, 1);
				int frames = Match.matchInfos[0].LastGame.frames.Count;

				run.Tap("PauseButton");
				run.Tap("SaveExitButton");
				run.Wait(0.5f);
				run.Tap("SaveActionButton");
				LeaveFor(run, "Mobile_Title");

				// Restart clears the statics as a new process would but keeps the run's data
				// folder, so frames and score must come back from the saved match.
				run.Restart("LoadingApp");
				StartFromLobby(run, eCarouselItemID.ClassicTenPinSeries);
				Assert.Equal(throws, Match.matchInfos[0].LastGame.frames.Sum(frame => frame.throws.Count(t => t.IsThrowFinished())));
				Assert.Equal(frames, Match.matchInfos[0].LastGame.frames.Count);
				Assert.Equal(score, GameRulesJudicator.ScoreAtFrameNumber(Match.matchInfos[0].LastGame, 1));
			}
		}

		[Fact]
		public void AnAutosavedMatchIsOfferedAtTheLobbyAndADeclinedOneIsCleared()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				StartFromLobby(run, eCarouselItemID.ClassicTenPinSingle);
				Bowl();
				WaitForTurnOrEnd();
				Bowl();
				WaitForTurnOrEnd();
				// After two throws, the autosave holds the single-game tournament.
				Assert.Equal(eTournament.ClassicTenPin_Single, AutoSave.Instance.SavedTournament());

				run.Restart("LoadingApp");
				run.Wait(2f);
				run.Tap("StartButton");
				run.Wait(2f);
				run.Tap("ResumeSavedGameButton");
				Assert.True(Engine.RunUntil(() => Game != null && Game.localUmpire != null && Game.localUmpire.ActiveBowler != null
					&& Game.localUmpire.ActiveBowler.state == ePlayerState.Look, 20f));
				// The resumed game has two frames.
				Assert.Equal(2, Match.matchInfos[0].LastGame.frames.Count);

				run.Restart("LoadingApp");
				run.Wait(2f);
				run.Tap("StartButton");
				run.Wait(2f);
				run.Tap("NewGameButton");
				run.Wait(1f);
				// Choosing a new game instead clears the autosave, which then reports INVALID.
				Assert.Equal(eTournament.INVALID, AutoSave.Instance.SavedTournament());
			}
		}
	}
}
