/*
 * Checks the game rules outside any scene: match placings, draws and forfeits, series length, and
 * mini-game frame and game clears. Also covers split names, rack rows, and loading every
 * tournament config. Match builds a MatchState with one player per throw list, and Game makes a
 * twenty-throw list. Throw builds a single throw from a starting layout and a toppled layout,
 * given as comma-separated pin lists.
 */
using System.Linq;
using Strike;
using Xunit;

namespace Tests
{
	public class RulesTests
	{
		static MatchState Match(eGameRules rules, params int[][] throwsPerPlayer)
		{
			MatchState match = new MatchState { gameRules = rules, matchInfos = new PlayerMatchInfo[throwsPerPlayer.Length] };
			for (int p = 0; p < throwsPerPlayer.Length; p++)
			{
				// Each player gets new match info for the rules and is bowled through its whole
				// list of throws in order.
				match.matchInfos[p] = Bowler.NewMatchInfo(rules);
				Bowler.Bowl(match.matchInfos[p], throwsPerPlayer[p]);
			}
			return match;
		}

		static int[] Game(int pinsEachThrow)
		{
			// With 3 or 4 pins a throw, each frame totals 6 or 8, so there are no spares or
			// strikes. A game scores 20 × the count, for example Game(3) = 60 and Game(4) = 80.
			return Enumerable.Repeat(pinsEachThrow, 20).ToArray();
		}

		[Fact]
		public void MatchResultsGiveWinnerAndLoser()
		{
			// 60 against 80, so the second player wins.
			MatchState match = Match(eGameRules.ClassicTenPin, Game(3), Game(4));
			Assert.True(GameRulesJudicator.IsMatchFinished(match));
			GameRulesJudicator.CalcMatchResults(match);
			Assert.Equal(ePlayResult.Loser, match.matchInfos[0].result);
			Assert.Equal(ePlayResult.Winner, match.matchInfos[1].result);
		}

		[Fact]
		public void TiedScoresShareAPlacing()
		{
			MatchState draw = Match(eGameRules.ClassicTenPin, Game(4), Game(4));
			GameRulesJudicator.CalcMatchResults(draw);
			Assert.All(draw.matchInfos, m => Assert.Equal(ePlayResult.Draw, m.result));

			// Scores of 80, 80 and 40: the tied pair both get Winner, and the third player gets
			// ThirdPlace, skipping second.
			MatchState three = Match(eGameRules.ClassicTenPin, Game(4), Game(4), Game(2));
			GameRulesJudicator.CalcMatchResults(three);
			Assert.Equal(new[] { ePlayResult.Winner, ePlayResult.Winner, ePlayResult.ThirdPlace }, three.matchInfos.Select(m => m.result));
		}

		[Fact]
		public void ForfeitLeavesTheOtherPlayerTheWinnerEvenUnfinished()
		{
			// Player 0 has bowled only one throw. Player 1's forfeit still makes the match
			// forfeited and gives player 0 the win.
			MatchState match = Match(eGameRules.ClassicTenPin, new[] { 5 }, Game(4));
			match.matchInfos[1].result = ePlayResult.Forfeited;
			Assert.True(GameRulesJudicator.IsMatchForfeited(match));
			GameRulesJudicator.CalcMatchResults(match);
			Assert.Equal(ePlayResult.Winner, match.matchInfos[0].result);
		}

		[Fact]
		public void SeriesMatchIsNotFinishedUntilEveryGameIsPlayed()
		{
			MatchState match = Match(eGameRules.ClassicTenPin, Game(1));
			// One finished game is not enough when the match is set to three.
			match.totalGames = 3;
			Assert.False(GameRulesJudicator.IsMatchFinished(match));
		}

		static PlayerThrowInfo Throw(string starting, string toppled)
		{
			PlayerThrowInfo throwInfo = new PlayerThrowInfo(new PinLayout(starting));
			throwInfo.ToppledPinLayout = new PinLayout(toppled);
			return throwInfo;
		}

		[Fact]
		public void MiniGameFrameFailsOnAKingPinOrAStandingGlassPinAndMegaLaneOnAnyStandingPin()
		{
			PlayerGameInfo miniGame = new PlayerGameInfo(eGameRules.MiniGame, 10, eLevel.Easy);
			// Two pins toppled with 1 left standing still clears here. Toppling k1 along with the
			// rest fails the frame, and leaving g1 standing fails it too.
			Assert.True(GameRulesJudicator.MiniGame_IsFrameClear(miniGame, Throw("1,2,3", "2,3")));
			Assert.False(GameRulesJudicator.MiniGame_IsFrameClear(miniGame, Throw("k1,2,3", "k1,2,3")));
			Assert.False(GameRulesJudicator.MiniGame_IsFrameClear(miniGame, Throw("g1,2,3", "2,3")));

			PlayerGameInfo megaLane = new PlayerGameInfo(eGameRules.MegaLane, 10, eLevel.NA);
			// Mega Lane fails on any pin left standing and clears only when every starting pin
			// falls.
			Assert.False(GameRulesJudicator.MiniGame_IsFrameClear(megaLane, Throw("1,2,3", "2,3")));
			Assert.True(GameRulesJudicator.MiniGame_IsFrameClear(megaLane, Throw("1,2,3", "1,2,3")));
		}

		[Fact]
		public void MiniGameEndsWhenClearedOrOnTheLastAttempt()
		{
			MatchState match = new MatchState { gameRules = eGameRules.MiniGame, framesPinLayoutDesc = new[] { "7,10", "4,6" }, matchInfos = new[] { new PlayerMatchInfo() } };
			// Two frames, with one attempt left.
			PlayerGameInfo game = new PlayerGameInfo(eGameRules.MiniGame, 2) { totalAttemptsRemaining = 1 };
			match.matchInfos[0].AddGame(game);
			game.AddFrame();
			game.LastFrame().isCleared = true;
			// Clearing frame 1 does not end the game while a frame and an attempt remain.
			Assert.False(GameRulesJudicator.IsGameFinished(match));

			game.AddFrame();
			Assert.False(GameRulesJudicator.IsGameFinished(match));
			// The game ends when attempts reach zero, even with frame 2 uncleared. The description
			// reads as cleared frames over total, 1/2.
			game.totalAttemptsRemaining = 0;
			Assert.True(GameRulesJudicator.IsGameFinished(match));
			Assert.Equal("1/2", ScoreFormatter.ScoreDescription(game));

			game.LastFrame().isCleared = true;
			Assert.True(GameRulesJudicator.MiniGame_IsGameClear(match));
			// The maximum score is one per frame, so two for two frames.
			Assert.Equal(2, GameRulesJudicator.MaxScoreForGameRules(eGameRules.MiniGame, match.TotalFrames));
		}

		[Fact]
		public void SplitsAreNamedFromTheShippedSplitsData()
		{
			// Toppling every pin but 7 and 10 leaves the 7-10 remainder, which the splits data
			// names.
			PlayerThrowInfo leftSevenTen = Throw("1,2,3,4,5,6,7,8,9,10", "1,2,3,4,5,6,8,9");
			Assert.Equal("The 7-10 Split!", SplitsChecker.SplitName(leftSevenTen.RemainingPinLayout));
			Assert.True(SplitsChecker.Is710Split(leftSevenTen.RemainingPinLayout));
			Assert.False(SplitsChecker.IsSplit(new PinLayout("1,2,3")));
			// Pin 8 stands directly behind pin 2, which counts as a sleeper.
			Assert.True(SplitsChecker.HasSleeperPin(new PinLayout("2,8")));
		}

		[Fact]
		public void ATenPinRackHasFourRows()
		{
			// MaxRows is four even for a three-pin layout, so it counts the rack's rows, not the
			// rows in use.
			Assert.Equal(4, new PinLayout("1,2,3").MaxRows);
		}

		[Fact]
		public void EveryTournamentLoadsWithPlayableMatchesAndAnAlley()
		{
			int loaded = 0;
			foreach (eTournament id in System.Enum.GetValues(typeof(eTournament)))
			{
				TournamentConfig config = id.LoadConfig();
				// Enum values without a config are skipped, and the loaded count must still come
				// to exactly 20.
				if (config == null)
					continue;
				loaded++;
				Assert.Equal(id, config.identifier);
				// Only tournaments with a fixed location are checked for an alley scene.
				if (config.location != eLocation.UserChooses)
					Assert.EndsWith("_Alley", eLocationExtension.LoadConfig(config.location).scene.GetStringValue());
				foreach (MatchConfig matchConfig in config.matchConfigs)
				{
					MatchState match = new MatchState();
					match.RestoreNonSerialisedData(config, matchConfig);
					Assert.True(match.TotalFrames > 0 && match.totalGames > 0);
					// A match config with no pin layout descriptions passes, and each description
					// given must hold at least one pin.
					Assert.All(match.framesPinLayoutDesc ?? new string[0], desc => Assert.True(new PinLayout(desc).TotalPins > 0));
				}
			}
			Assert.Equal(20, loaded);
		}
	}
}
