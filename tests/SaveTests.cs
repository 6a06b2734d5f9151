/*
 * Tests that tournament progress survives a save and reload, driving the real tournament
 * controller inside a game run with an offline main profile. Each test launches a series, bowls a
 * few throws through the shared Bowler helper, saves, then builds a fresh controller from the
 * saved string and checks the restored match. The main profile is a static that the restored match
 * reuses, so each test sets it before launching and clears it at the end.
 */
using System.Linq;
using BitStore;
using Strike;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	public class SaveTests
	{
		/// <summary>A series tournament launched as the lobby launches it, in the venue chosen, with the main profile playing.</summary>
		static TournamentController LaunchSeries()
		{
			// The instance is created first and its config changed afterwards, so the venue is set
			// on the config the controller holds.
			TournamentController.CreateInstance(eTournament.ClassicTenPin_Series.LoadConfig());
			TournamentController.instance.config.location = eLocation.StandardAlley;
			TournamentController.instance.LaunchNewTournament();
			return TournamentController.instance;
		}

		/// <summary>
		/// Adds a game only when the player has none yet, so the first call starts game one and
		/// later calls carry on bowling in whatever game is last.
		/// </summary>
		static void PlayFrames(MatchState match, params int[] throws)
		{
			PlayerMatchInfo matchInfo = match.matchInfos[0];
			if (matchInfo.LastGame == null)
				matchInfo.AddGame(new PlayerGameInfo(match.gameRules, match.TotalFrames));
			Bowler.Bowl(matchInfo, throws);
		}

		[Fact]
		public void MidGameAutosaveRestoresTheSameState()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				ProfileManager.mainProfile = new OfflineMainProfile();
				TournamentController controller = LaunchSeries();
				// Strike, spare, then one ball: frame 1 is 10+7+3 = 20, and the 4 opens a third
				// frame.
				PlayFrames(controller.CurrentMatchState(), 10, 7, 3, 4);

				controller.AutoSaveImmediately();
				Assert.Equal(eTournament.ClassicTenPin_Series, AutoSave.Instance.SavedTournament());
				string saved = AutoSave.Instance.SavedTournamentState();

				TournamentController.CreateInstance(eTournament.ClassicTenPin_Series.LoadConfig());
				TournamentController.instance.LaunchSavedTournament(saved);
				MatchState restored = TournamentController.instance.CurrentMatchState();

				// Re-serialising the restored state must give back the exact saved string, so
				// nothing is lost or altered on the way through.
				Assert.Equal(saved, Utility.SerializeToString(TournamentController.instance.state));
				// The restored match must hold the very profile object already set as main, not a
				// copy, which is why the profile is set before loading.
				Assert.Same(ProfileManager.mainProfile, restored.profiles[0]);
				Assert.Equal(3, restored.totalGames);
				PlayerGameInfo game = restored.matchInfos[0].LastGame;
				Assert.Equal(3, game.frames.Count);
				Assert.Equal(20, GameRulesJudicator.ScoreAtFrameNumber(game, 1));
				Assert.Equal(new[] { 10, 7, 3, 4 }, game.AllThrows().Select(GameRulesJudicator.PointsForThrow));
				// Cleared so the static profile does not leak into other tests.
				ProfileManager.mainProfile = null;
			}
		}

		[Fact]
		public void AMatchSavedBeforeItsFirstGameKeepsItsOilAndHasNoGame()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				ProfileManager.mainProfile = new OfflineMainProfile();
				TournamentController controller = LaunchSeries();
				controller.CurrentMatchState().isLaneConditionsEnabled = true;
				controller.CurrentMatchState().laneWetness = 0.5f;
				controller.AutoSaveImmediately();

				TournamentController.CreateInstance(eTournament.ClassicTenPin_Series.LoadConfig());
				TournamentController.instance.LaunchSavedTournament(AutoSave.Instance.SavedTournamentState());
				MatchState restored = TournamentController.instance.CurrentMatchState();
				Assert.True(restored.isLaneConditionsEnabled);
				// Compared to two decimal places because the wetness is stored as a float.
				Assert.Equal(0.5, restored.laneWetness, 2);
				// No throws were bowled before saving, and loading must not add a game of its own.
				Assert.Null(restored.matchInfos[0].LastGame);
				ProfileManager.mainProfile = null;
			}
		}

		[Fact]
		public void LeavingASavableTournamentSavesItAndFinishingErasesIt()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				ProfileManager.mainProfile = new OfflineMainProfile();
				TournamentController controller = LaunchSeries();
				// Spare then 5, so frame 1 scores 9+1+5 = 15 after reloading.
				PlayFrames(controller.CurrentMatchState(), 9, 1, 5);
				controller.ExitTournament();
				Assert.Null(TournamentController.instance);

				// Leaving the tournament writes the save to the per-tournament store, which is
				// then read here rather than from the autosave.
				string saved = SaveGames.GetSaveStateForTournament(eTournament.ClassicTenPin_Series);
				Assert.True(SaveGames.HasSaveStateForTournament(eTournament.ClassicTenPin_Series));
				TournamentController.CreateInstance(eTournament.ClassicTenPin_Series.LoadConfig());
				TournamentController.instance.LaunchSavedTournament(saved);
				MatchState match = TournamentController.instance.CurrentMatchState();
				Assert.Equal(15, GameRulesJudicator.ScoreAtFrameNumber(match.matchInfos[0].LastGame, 1));

				for (int game = 0; game < 3; game++)
				{
					if (game > 0)
						match.matchInfos[0].AddGame(new PlayerGameInfo(match.gameRules, match.TotalFrames));
					// Game one already has three throws, two in frame 1 and one in frame 2, so 17
					// more zeros finish it. Each later game needs 20 zeros, giving the series its
					// three games.
					PlayFrames(match, Enumerable.Repeat(0, game == 0 ? 17 : 20).ToArray());
				}
				Assert.True(TournamentController.instance.IsTournamentFinished());
				TournamentController.instance.ExitTournament();
				Assert.False(SaveGames.HasSaveStateForTournament(eTournament.ClassicTenPin_Series));
				ProfileManager.mainProfile = null;
			}
		}
	}
}
