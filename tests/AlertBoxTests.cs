// The alert boxes as the AlertBoxes_Test scene opens them (each one shown, then closed by its own button), and the
// rules of the rate-the-game prompt: when it is due, and what rate and maybe-later do.
using System;
using System.IO;
using System.Linq;
using PlayFab.StandIn;
using Strike;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class AlertBoxTests
	{
		const string PromptDateKey = "RateTheGame_PromptDate";
		const string RateURL = "http://rate-android.example/strike/rate";

		static string Label(string name)
		{
			return GameObject.Find(name).GetComponent<Text>().text;
		}

		/// <summary>Taps the scene's button, waits for the show animation, and checks that the box is up and game time
		/// frozen.</summary>
		static void Open(GameRun run, string button, string box)
		{
			run.Tap(button);
			run.Wait(1f);
			Assert.NotNull(GameObject.Find(box));
			Assert.Equal(0f, Time.timeScale);
		}

		/// <summary>Taps the box's button and checks that the box is gone and game time runs again.</summary>
		static void Close(GameRun run, string button, string box)
		{
			run.Tap(button);
			run.Wait(1f);
			Assert.Null(GameObject.Find(box));
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void TheAlertBoxesTestSceneOpensEachBoxAndItsButtonClosesIt()
		{
			using (GameRun run = new GameRun("AlertBoxes_Test"))
			{
				ProfileManager.mainProfile = ProfileManager.offlineMainProfile;
				run.Wait(0.5f);
				Assert.Equal("Next prompt date = " + RateTheGameAlertBox.PromptDate.ToLongDateString(), Label("RatePromptDateLabel"));

				Open(run, "WarningAlertBoxButtonPushedButton", "WarningAlertBox");
				Assert.Equal("Warning", Label("WarningLabel"));
				Assert.Equal("Exit the game?", Label("TitleLabel"));
				Assert.Equal("Exit", Label("WarningActionButtonLabel"));
				Close(run, "WarningActionButton", "WarningAlertBox");

				Open(run, "StandardAlertBoxButtonPushedButton", "StandardAlertBox");
				Assert.Equal("Normal AlertBox", Label("TitleLabel"));
				Assert.Equal("Standard alert box body", Label("BodyLabel"));
				Close(run, "AlertCancelButton", "StandardAlertBox");

				Open(run, "SimpleAlertBoxButtonPushedButton", "SimpleAlertBox");
				Assert.Equal("Simple AlertBox", Label("TitleLabel"));
				Close(run, "SimpleActionButton", "SimpleAlertBox");

				Open(run, "SaveButton", "SaveAlertBox");
				Assert.Equal("Save & Exit", Label("SaveActionButtonLabel"));
				Close(run, "SaveActionButton", "SaveAlertBox");

				Open(run, "AutoResumeButton", "ResumeAutoSaveAlertBox");
				Close(run, "ResumeSavedGameButton", "ResumeAutoSaveAlertBox");

				// The busy box has no button: the test script dismisses it after two seconds and then reports the
				// restore failure, whose single button closes it.
				Open(run, "BusyAlertBoxButton", "BusyAlertBox");
				Assert.Equal("Loading...", Label("BusyTitleLabel"));
				Assert.Null(GameObject.Find("WarningAlertBox"));
				run.Wait(2.5f);
				Assert.Null(GameObject.Find("BusyAlertBox"));
				Assert.NotNull(GameObject.Find("WarningAlertBox"));
				Assert.Equal("Error", Label("WarningLabel"));
				Assert.Equal("Failed to Restore Purchases", Label("TitleLabel"));
				Assert.Equal("OK", Label("WarningCancelButtonLabel"));
				Assert.Null(GameObject.Find("WarningActionButton"));
				Close(run, "WarningCancelButton", "WarningAlertBox");

				Open(run, "AchievementsButton", "AchievementsAlertBox");
				Assert.Equal("New Achievement!", Label("TitleLabel"));
				run.Wait(1f);
				Close(run, "AchievementsDoneButton", "AchievementsAlertBox");

				Open(run, "BallRewardOfferButton", "BallRewardOfferAlertBox");
				Assert.Equal("10", Label("AmountText"));
				Close(run, "RewardOfferDeclineButton", "BallRewardOfferAlertBox");

				// The news button appears once the feed checker has read the feed; the box shows its first story.
				Assert.NotNull(GameObject.Find("NewsAlertBoxButton"));
				Open(run, "NewsAlertBoxButton", "NewsAlertBox");
				Assert.Equal("New balls in the Pro Shop", Label("NewsFlashTitleLabel"));
				Assert.Equal("Ten new balls have arrived in the Pro Shop.", Label("NewsFlashBodyLabel"));
				Close(run, "NewsFlashDoneButton", "NewsAlertBox");

				// Game Center: signing in fails here, so loading the profile reports failure with both views hidden;
				// cancel closes the box and marks the import as offered.
				Open(run, "ImportGameCenterDataButton", "GameCenterAlertBox");
				GameCenterAlertBox gameCenter = UnityEngine.Object.FindObjectOfType<GameCenterAlertBox>();
				Assert.False(gameCenter.authenticatingView.activeSelf);
				bool? signedIn = null;
				gameCenter.LoadGameCenterProfile(success => signedIn = success);
				Assert.True(gameCenter.authenticatingView.activeSelf);
				run.Wait(0.5f);
				Assert.False(signedIn);
				Assert.False(gameCenter.authenticatingView.activeSelf);
				Assert.False(gameCenter.importingView.activeSelf);
				Assert.False(GameCenterAlertBox.HasPromptedForImport);
				Close(run, "GameCenterCancelButton", "GameCenterAlertBox");
				Assert.True(GameCenterAlertBox.HasPromptedForImport);

				// Offline there are no other players, so the rematch box shows empty slots until cancelled.
				Open(run, "RematchButton", "RematchAlertBox");
				Assert.Equal("", Label("RematchNameLabel1"));
				Close(run, "RematchCancelButton", "RematchAlertBox");

				// The offline profile cannot get a game-network token: the match-up box closes and reports no
				// connection.
				run.Tap("OnlineMatchUpButton");
				run.Wait(1.5f);
				Assert.Null(GameObject.Find("OnlineMatchUpAlertBox"));
				Assert.Equal("No Internet Connection", Label("TitleLabel"));
				Close(run, "WarningCancelButton", "WarningAlertBox");

				// With PlayFab out of reach the login fails and the box offers retry and cancel.
				PlayFabStandIn.Unreachable = true;
				Open(run, "PlayFabConnectionButton", "PlayFabConnectionAlertBox");
				Assert.Null(GameObject.Find("LoginView"));
				Close(run, "PlayFabCancelButton", "PlayFabConnectionAlertBox");
				Assert.Same(ProfileManager.offlineMainProfile, ProfileManager.mainProfile);

				Open(run, "RateTheGameButtonPushedButton", "RateGameAlertBox");
				Close(run, "MaybeLaterButton", "RateGameAlertBox");
			}
		}

		[Fact]
		public void AnEmptyAlertBoxQueueReportsItselfClearedAtOnce()
		{
			using (GameRun run = new GameRun("AchievementsCard_Test"))
			{
				run.Tap("ProcessAlertBoxQueueButton");
				Assert.Contains("All items in alertbox queue processed", Engine.Output);
			}
		}

		[Fact]
		public void TheConnectionBoxRetriesTheLoginUntilPlayFabCanBeReached()
		{
			string unreachable = Path.Combine(Path.GetTempPath(), "strike-unreachable-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("STRIKE_PLAYFAB_UNREACHABLE", unreachable);
			try
			{
				using (GameRun run = new GameRun("AlertBoxes_Test"))
				{
					ProfileManager.mainProfile = ProfileManager.offlineMainProfile;
					PlayFabLoginManager.Init("TEST");
					PlayFabStandIn.Unreachable = true;
					Open(run, "PlayFabConnectionButton", "PlayFabConnectionAlertBox");
					Assert.Null(GameObject.Find("LoginView"));

					// Still unreachable while the setting's file exists.
					PlayFabStandIn.Unreachable = false;
					File.WriteAllText(unreachable, "");
					run.Tap("PlayFabRetryButton");
					run.Wait(1f);
					Assert.Null(GameObject.Find("LoginView"));
					Assert.Same(ProfileManager.offlineMainProfile, ProfileManager.mainProfile);

					File.Delete(unreachable);
					run.Tap("PlayFabRetryButton");
					run.Wait(1f);
					Assert.Null(GameObject.Find("PlayFabConnectionAlertBox"));
					Assert.IsType<PlayFabMainProfile>(ProfileManager.mainProfile);
					Assert.Equal("PlayFab Connection Successful", Label("TitleLabel"));
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("STRIKE_PLAYFAB_UNREACHABLE", null);
				File.Delete(unreachable);
			}
		}

		static MatchState TenPinMatch(params int[] pinsPerThrow)
		{
			MatchState match = new MatchState
			{
				gameRules = eGameRules.ClassicTenPin,
				profiles = new System.Collections.Generic.List<iProfile> { ProfileManager.mainProfile },
				matchInfos = new[] { Bowler.NewMatchInfo(eGameRules.ClassicTenPin) },
			};
			Bowler.Bowl(match.matchInfos[0], pinsPerThrow);
			return match;
		}

		/// <summary>A ten-frame mini-game that reached the given frame, the last one cleared or not.</summary>
		static MatchState MiniGameMatch(eLevel level, int framesPlayed, bool lastCleared)
		{
			MatchState match = new MatchState
			{
				gameRules = eGameRules.MiniGame,
				level = level,
				profiles = new System.Collections.Generic.List<iProfile> { ProfileManager.mainProfile },
				matchInfos = new[] { new PlayerMatchInfo() },
			};
			PlayerGameInfo game = new PlayerGameInfo(eGameRules.MiniGame, 10, level);
			match.matchInfos[0].AddGame(game);
			for (int frame = 1; frame <= framesPlayed; frame++)
			{
				game.AddFrame();
				game.LastFrame().isCleared = frame < framesPlayed || lastCleared;
			}
			return match;
		}

		/// <summary>A game of 5 and 5 in every frame and a 5 or a 4 as the last ball: 150 or 149.</summary>
		static int[] SparesGame(int lastBall)
		{
			return Enumerable.Repeat(5, 20).Concat(new[] { lastBall }).ToArray();
		}

		[Fact]
		public void RatingIsAskedForAfterTheDateForAGoodGameAndRateOrMaybeLaterAnswerIt()
		{
			using (GameRun run = new GameRun("AlertBoxes_Test"))
			{
				ProfileManager.mainProfile = ProfileManager.offlineMainProfile;

				// A new install is first asked a week after the date is first read (the test scene reads it at start).
				DateTime firstDate = RateTheGameAlertBox.PromptDate;
				Assert.True(PlayerPrefs.HasKey(PromptDateKey));
				Assert.InRange(firstDate, DateTime.Now.AddDays(7).AddMinutes(-5), DateTime.Now.AddDays(7));
				Assert.Equal(firstDate.ToBinary().ToString(), PlayerPrefs.GetString(PromptDateKey));

				MatchState good = TenPinMatch(SparesGame(5));
				MatchState almost = TenPinMatch(SparesGame(4));
				Assert.Equal(150, GameRulesJudicator.CurrentScore(good.matchInfos[0].LastGame));
				Assert.Equal(149, GameRulesJudicator.CurrentScore(almost.matchInfos[0].LastGame));
				Assert.False(RateTheGameAlertBox.ShouldPromptForRating(good));

				// Once the stored date has passed: ten-pin from 150.
				PlayerPrefs.SetString(PromptDateKey, DateTime.Now.AddMinutes(-1).ToBinary().ToString());
				Assert.True(RateTheGameAlertBox.ShouldPromptForRating(good));
				Assert.False(RateTheGameAlertBox.ShouldPromptForRating(almost));

				// Only the main profile's own games count.
				MatchState other = TenPinMatch(SparesGame(5));
				other.profiles[0] = LocalProfile.CreateProfile(1);
				Assert.False(RateTheGameAlertBox.ShouldPromptForRating(other));

				// Mini-games from 70% of the frames cleared, never at expert level; other rules never.
				Assert.True(RateTheGameAlertBox.ShouldPromptForRating(MiniGameMatch(eLevel.Easy, 7, true)));
				Assert.True(RateTheGameAlertBox.ShouldPromptForRating(MiniGameMatch(eLevel.Hard, 8, false)));
				Assert.False(RateTheGameAlertBox.ShouldPromptForRating(MiniGameMatch(eLevel.Easy, 7, false)));
				Assert.False(RateTheGameAlertBox.ShouldPromptForRating(MiniGameMatch(eLevel.Expert, 10, true)));
				MatchState duckPin = TenPinMatch(SparesGame(5));
				duckPin.gameRules = eGameRules.DuckPin;
				Assert.False(RateTheGameAlertBox.ShouldPromptForRating(duckPin));

				// Maybe later: the box closes and the next prompt is a week away.
				RateTheGameAlertBox.PromptForRating();
				run.Wait(1f);
				Assert.NotNull(GameObject.Find("RateGameAlertBox"));
				DateTime before = DateTime.Now;
				Close(run, "MaybeLaterButton", "RateGameAlertBox");
				Assert.InRange(RateTheGameAlertBox.PromptDate, before.AddDays(7), DateTime.Now.AddDays(7));
				Assert.False(RateTheGameAlertBox.ShouldPromptForRating(good));
				Assert.DoesNotContain(Engine.Output, line => line.StartsWith("OpenURL"));

				// Rate it: the store page opens after the box has closed, the completion is called, and the player
				// is never asked again, even once the date has passed.
				PlayerPrefs.SetString(PromptDateKey, DateTime.Now.AddMinutes(-1).ToBinary().ToString());
				bool completed = false;
				RateTheGameAlertBox.PromptForRating(() => completed = true);
				run.Wait(1f);
				Assert.NotNull(GameObject.Find("RateGameAlertBox"));
				Close(run, "RateItButton", "RateGameAlertBox");
				Assert.True(completed);
				Assert.Contains("OpenURL: " + RateURL, Engine.Output);
				Assert.Equal(1, ProfileManager.mainProfile.progress.CountForAchievement(eAchievement.RatedTheGame));
				Assert.False(RateTheGameAlertBox.ShouldPromptForRating(good));
				Assert.False(RateTheGameAlertBox.ShouldPromptForRating(MiniGameMatch(eLevel.Easy, 10, true)));
			}
		}
	}
}
