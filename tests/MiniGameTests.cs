/*
 * Plays the Spares, King Pin and Mega Lane mini-games from the lobby, and checks the achievements
 * card test scene. PlayUntilOverOrOffer bowls each turn until the game ends or the continue offer
 * appears. It can tip the glass pins over so that every frame clears. Answer and WaitForResults
 * then finish the game off. Each test opens its own GameRun and reads the match through GameTests'
 * shared state.
 */
using System.Linq;
using Strike;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	/// <summary>The mini-games and Mega Lane played from the lobby by touch, with the continue offer.</summary>
	public class MiniGameTests
	{
		/// <summary>
		/// The first player's most recent game, read fresh from GameTests.Match on each access, so
		/// it follows a game restarted by a continue or a new level.
		/// </summary>
		static PlayerGameInfo Game
		{
			get { return GameTests.Match.matchInfos[0].LastGame; }
		}

		/// <summary>Bowls, and when asked, knocks over the glass pins as the ball leaves the hand, until the game is over
		/// or the continue offer is up.</summary>
		static void PlayUntilOverOrOffer(bool clearEachFrame)
		{
			// The wait ends when the offer button shows, when there is no active bowler, or when
			// the bowler reaches Look. The loop bowls again only if the wait did not time out, no
			// offer is showing and a bowler is still active. A 60 second timeout, an offer, or the
			// end of play all stop it.
			while (Engine.RunUntil(() => GameObject.Find("RewardOfferAcceptButton") != null || GameTests.Game.localUmpire.ActiveBowler == null
				|| GameTests.Game.localUmpire.ActiveBowler.state == ePlayerState.Look, 60f)
				&& GameObject.Find("RewardOfferAcceptButton") == null && GameTests.Game.localUmpire.ActiveBowler != null)
			{
				GameTests.Bowl();
				if (clearEachFrame)
				{
					// Euler(90, 0, 0) lays each pin whose name starts with glass_pin on its side
					// right after the throw. Pins with other names are left as they fell.
					foreach (PinController pin in GameTests.Game.localUmpire.pinSetter.GetComponentsInChildren<PinController>())
					{
						if (pin.name.StartsWith("glass_pin"))
							pin.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
					}
				}
			}
		}

		/// <summary>The offer box, once it has come up.</summary>
		static void Answer(GameRun run, string button)
		{
			// The one-second pause gives the offer box time to come up before its button is
			// tapped.
			run.Wait(1f);
			run.Tap(button);
		}

		static void WaitForResults()
		{
			// Fails the test unless the camera reaches the results angle within 20 seconds.
			Assert.True(Engine.RunUntil(() => GameTests.Game.camDirector.cameraAngle == CameraDirector.eCameraAngle.Results, 20f));
		}

		[Fact]
		public void ASparesLevelClearedGoesOnToTheNextLevel()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				// A fresh start of Spares begins at Easy.
				GameTests.StartFromLobby(run, eCarouselItemID.MiniGameSpares);
				Assert.Equal(eLevel.Easy, GameTests.Match.level);
				PlayUntilOverOrOffer(true);
				WaitForResults();
				Assert.True(Game.AreAllFramesCleared());

				// From the results, the Medium button must load a new game at that level with a
				// bowler ready.
				run.Tap("MediumLevelButton");
				GameTests.LeaveFor(run, () => GameTests.Match.level == eLevel.Medium && GameTests.Game != null
					&& GameTests.Game.localUmpire != null && GameTests.Game.localUmpire.ActiveBowler != null);
			}
		}

		[Fact]
		public void APickedLevelIsPlayedAndALevelLeftWithSaveGoesOnInThatLevel()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				GameTests.StartFromLobby(run, eCarouselItemID.MiniGameSpares);
				PlayUntilOverOrOffer(true);
				WaitForResults();
				run.Tap("FinishButton");
				GameTests.LeaveFor(run, "Mobile_Title");

				run.Restart("LoadingApp");
				// The second game button opens Medium, as the next assertion checks.
				GameTests.StartFromLobby(run, eCarouselItemID.MiniGameSpares, "GameButton(Clone)#2");
				Assert.Equal(eLevel.Medium, GameTests.Match.level);
				GameTests.Bowl();
				GameTests.WaitForTurnOrEnd();
				run.Tap("PauseButton");
				run.Tap("SaveExitButton");
				run.Wait(0.5f);
				// Save and exit needs the save action confirmed after the half-second pause. The
				// next restart then resumes this game rather than starting over.
				run.Tap("SaveActionButton");
				GameTests.LeaveFor(run, "Mobile_Title");

				run.Restart("LoadingApp");
				GameTests.StartFromLobby(run, eCarouselItemID.MiniGameSpares, "GameButton(Clone)#2");
				Assert.Equal(eLevel.Medium, GameTests.Match.level);
				// Exactly one finished throw proves the resumed game is the saved one, and that
				// the level survived the restart.
				Assert.Equal(1, Game.AllThrows().Count(t => t.IsThrowFinished()));
			}
		}

		[Fact]
		public void AGoodGameAsksForARatingAtItsResults()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				// Stores a time one minute in the past, in DateTime.ToBinary form, before the game
				// starts. The rate button is then expected at the results.
				PlayerPrefs.SetString("RateTheGame_PromptDate", System.DateTime.Now.AddMinutes(-1).ToBinary().ToString());
				GameTests.StartFromLobby(run, eCarouselItemID.MiniGameSpares);
				PlayUntilOverOrOffer(true);
				WaitForResults();
				run.Wait(1f);
				run.Tap("RateItButton");
				run.Wait(1f);
				// Tapping the rate button must log an OpenURL line to the engine output.
				Assert.Contains("OpenURL: http://rate-android.example/strike/rate", Engine.Output);

				run.Tap("FinishButton");
				GameTests.LeaveFor(run, "Mobile_Title");
			}
		}

		[Fact]
		public void WhenTheBallsRunOutAWatchedVideoGivesMoreAndDecliningEndsTheGame()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				GameTests.StartFromLobby(run, eCarouselItemID.MiniGameKingPin);
				// Without clearing, King Pin runs out of attempts and stops at the continue offer.
				PlayUntilOverOrOffer(false);
				Assert.Equal(0, Game.totalAttemptsRemaining);
				int continues = Game.totalContinuesRemaining;

				// Accepting plays a rewarded video. It must restore five attempts, use up exactly
				// one continue, and return the bowler to Look within 20 seconds.
				Answer(run, "RewardOfferAcceptButton");
				Assert.True(Engine.RunUntil(() => Game.totalAttemptsRemaining > 0 && GameTests.Game.localUmpire.ActiveBowler != null
					&& GameTests.Game.localUmpire.ActiveBowler.state == ePlayerState.Look, 20f));
				Assert.Contains(Engine.Output, line => line.Contains("rewarded video") && line.Contains("played"));
				Assert.Equal(5, Game.totalAttemptsRemaining);
				Assert.Equal(continues - 1, Game.totalContinuesRemaining);

				PlayUntilOverOrOffer(false);
				// Declining the second offer ends the game at its results with frames left
				// uncleared.
				Answer(run, "RewardOfferDeclineButton");
				WaitForResults();
				Assert.False(Game.AreAllFramesCleared());
			}
		}

		[Fact]
		public void MegaLaneRacksGrowFrameByFrameUntilItsResults()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				GameTests.StartFromLobby(run, eCarouselItemID.MiniGameMegaLane);
				Assert.Equal("MegaLane_Alley", run.ActiveScene);
				PlayUntilOverOrOffer(false);
				// The offer may or may not come up in Mega Lane, so it is declined only when it is
				// shown.
				if (GameObject.Find("RewardOfferDeclineButton") != null)
					Answer(run, "RewardOfferDeclineButton");
				WaitForResults();

				// Frame numbers are 1-based and the frames list is 0-based. Frame 1 is therefore
				// checked against frames[0]'s first throw's starting rack.
				for (int frame = 1; frame <= Game.frames.Count; frame++)
					Assert.Equal(GameRulesJudicator.MegaLane_TotalPinsForFrameNumber(frame), Game.frames[frame - 1].throws[0].StartingPinLayout.TotalPins);
				// At least one frame must have taken more than one throw.
				Assert.Contains(Game.frames, frame => frame.throws.Count > 1);
			}
		}

		[Fact]
		public void TheAchievementsCardTestSceneShowsTheCardsItsButtonsAskFor()
		{
			using (GameRun run = new GameRun("AchievementsCard_Test"))
			{
				// The buttons' progress goes to the offline profile, which starts this scene with
				// no SeriesPlayed count.
				ProfileManager.mainProfile = ProfileManager.offlineMainProfile;
				run.Tap("EarnSingleAchievementButton");
				Assert.Equal(1, ProfileManager.mainProfile.progress.CountForAchievement(eAchievement.SeriesPlayed));

				run.Tap("ShowNewAchievement_SpareButton");
				run.Wait(1f);
				Assert.Equal("New Achievement!", Object.FindObjectOfType<CardAlertBox>().titleLabel.text);
			}
		}
	}
}
