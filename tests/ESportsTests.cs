/*
 * Plays whole matches in the eSports builds and checks what SkillzStandIn records. InESportsBuild
 * sets Application.identifier to the bundle under test, resets SkillzStandIn before and after the
 * run, and restores the identifier in finally, so a failed assertion cannot leave later tests in
 * the eSports build. Launch presses the title's launch button and checks the match set-up. Each
 * test then bowls with GameTests' helpers and leaves for the title, where the reported outcome is
 * checked.
 */
using System;
using Strike;
using SkillzSDK.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	/// <summary>The eSports (Skillz) build: matches launched from its title through the Skillz app stand-in.</summary>
	public class ESportsTests
	{
		[Fact]
		public void AnESportsMatchFromLaunchToReportedScore()
		{
			InESportsBuild(BundleIDs.esports_bundleID, run =>
			{
				// Nothing picked: the app's first tournament, ten-pin for cash.
				Launch(run, "eSports_Cash_Alley", eTournament.eSports_ClassicTenPin_Cash);
				Assert.NotNull(UnityEngine.Object.FindObjectOfType<SkillzGameUIController>());

				// Bowls until WaitForTurnOrEnd times out or no bowler is active, which marks the
				// end of the game.
				while (GameTests.WaitForTurnOrEnd() && GameTests.Game.localUmpire.ActiveBowler != null)
					GameTests.Bowl();
				PlayerGameInfo game = GameTests.Match.matchInfos[0].LastGame;
				Assert.Equal(10, game.frames.Count);
				// The score is read before leaving, so it can be matched against what
				// SkillzStandIn reports afterward.
				int score = GameRulesJudicator.CurrentScore(game);

				GameTests.LeaveFor(run, () => GameObject.Find("FinishButton") != null);
				// On the eSports results screen there is only a Finish button; no Play Again
				// button is offered.
				Assert.Null(GameObject.Find("PlayAgainButton"));
				run.Tap("FinishButton");

				GameTests.LeaveFor(run, "eSports_Title");
				Assert.False(SkillzStandIn.MatchInProgress);
				Assert.False(SkillzStandIn.LastMatchAborted);
				// The reported score must equal the judicator's score for the ten frames, and the
				// match is no longer in progress.
				Assert.Equal(score, SkillzStandIn.ReportedScore);
				Assert.Contains("Skillz stand-in: final score " + score + " reported, match over", Engine.Output);
				Assert.Null(TournamentController.instance);
			});
		}

		[Fact]
		public void ACandlePinAppMatchAbortedFromThePauseMenuReturnsToTheTitle()
		{
			InESportsBuild(BundleIDs.esports_candlepin_bundleID, run =>
			{
				// Nothing picked: the candle-pin app's first tournament.
				Launch(run, "eSports_CandlePin_Cash_Alley", eTournament.eSports_CandlePin_Cash);
				// One throw is bowled and allowed to settle, so the match is under way before it
				// is abandoned.
				GameTests.Bowl();
				GameTests.WaitForTurnOrEnd();

				run.Tap("PauseButton");
				run.Tap("ExitButton");
				run.Wait(0.5f);
				// The exit must be confirmed on the warning box before the match is abandoned.
				run.Tap("WarningActionButton");

				GameTests.LeaveFor(run, "eSports_Title");
				Assert.False(SkillzStandIn.MatchInProgress);
				Assert.True(SkillzStandIn.LastMatchAborted);
				// An aborted match reports no score at all.
				Assert.Null(SkillzStandIn.ReportedScore);
			});
		}

		/// <summary>Runs from eSports_Title as that Skillz app, with the Skillz app stand-in closed.</summary>
		static void InESportsBuild(string appIdentifier, Action<GameRun> play)
		{
			// Kept so that finally can put the real identifier back after the run.
			string identifier = Application.identifier;
			SkillzStandIn.Reset();
			Application.identifier = appIdentifier;
			try
			{
				using (GameRun run = new GameRun("eSports_Title"))
					play(run);
			}
			finally
			{
				Application.identifier = identifier;
				SkillzStandIn.Reset();
			}
		}

		/// <summary>Presses the title's launch button: the picked tournament's match begins in its alley for the Skillz
		/// player.</summary>
		static void Launch(GameRun run, string alley, eTournament tournament)
		{
			run.Wait(1f);
			run.Tap("LaunchSkillzButton");
			// The match counts as begun once a local umpire has an active bowler in the Look
			// state, within 20 seconds.
			Assert.True(Engine.RunUntil(() => GameTests.Game != null && GameTests.Game.localUmpire != null
				&& GameTests.Game.localUmpire.ActiveBowler != null
				&& GameTests.Game.localUmpire.ActiveBowler.state == ePlayerState.Look, 20f), "the match did not begin");
			Assert.Equal(alley, run.ActiveScene);
			Assert.True(SkillzStandIn.MatchInProgress);
			// The tournament must be the one the app picks by itself. The first profile's display
			// name must come from SkillzStandIn.
			Assert.Equal(tournament, TournamentController.instance.config.identifier);
			Assert.Equal(eGameType.Skillz, GameTests.Match.gameType);
			Assert.Equal(SkillzStandIn.PlayerDisplayName, GameTests.Match.profiles[0].displayName);
		}
	}
}
