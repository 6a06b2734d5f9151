/*
 * Checks the scoring rules for each pin game by bowling fixed throw lists with the shared Bowler
 * helper and reading back frame scores, running totals, finish checks and pin layouts from the
 * rule judicator. Each test starts a fresh match, so no state is shared between them.
 */
using System.Linq;
using Strike;
using Xunit;

namespace Tests
{
	public class ScoringTests
	{
		static int Score(eGameRules rules, params int[] throws)
		{
			return GameRulesJudicator.CurrentScore(Bowler.Bowl(Bowler.NewMatchInfo(rules), throws));
		}

		[Fact]
		public void TenPinGameIsScoredFrameByFrame()
		{
			// 10 | 7,3 | 4,2 gives frame 1 = 10+7+3 = 20, frame 2 = 20+10+4 = 34 and frame 3 =
			// 34+6 = 40.
			PlayerGameInfo game = Bowler.Bowl(Bowler.NewMatchInfo(eGameRules.ClassicTenPin), 10, 7, 3, 4, 2);
			Assert.Equal(20, GameRulesJudicator.ScoreAtFrameNumber(game, 1));
			Assert.Equal(34, GameRulesJudicator.ScoreAtFrameNumber(game, 2));
			Assert.Equal(40, GameRulesJudicator.CurrentScore(game));
			Assert.Equal("X", game.frames[0].PointsDescriptionForThrowNumber(1));
			Assert.Equal("/", game.frames[1].PointsDescriptionForThrowNumber(2));
		}

		[Fact]
		public void StrikeWaitsForItsTwoBonusThrows()
		{
			// One bonus ball of the two a strike needs has been bowled, so neither the frame score
			// nor the running total is known yet.
			PlayerGameInfo game = Bowler.Bowl(Bowler.NewMatchInfo(eGameRules.ClassicTenPin), 10, 5);
			Assert.Equal(GameRulesJudicator.SCORE_NOT_SET, GameRulesJudicator.ScoreAtFrameNumber(game, 1));
			Assert.Equal(GameRulesJudicator.SCORE_NOT_SET, GameRulesJudicator.CurrentScore(game));
		}

		[Fact]
		public void PerfectGameIs300AndTheMaximum()
		{
			PlayerMatchInfo match = Bowler.NewMatchInfo(eGameRules.ClassicTenPin);
			// Ten frames of strikes plus the two bonus balls in the tenth make twelve throws.
			PlayerGameInfo game = Bowler.Bowl(match, Enumerable.Repeat(10, 12).ToArray());
			Assert.Equal(300, GameRulesJudicator.CurrentScore(game));
			Assert.True(GameRulesJudicator.IsClassicTenPinGameFinished(game, 10));
			Assert.True(GameRulesJudicator.IsMaxScoreReached(300, eGameRules.ClassicTenPin, 10));
			Assert.Equal(12, GameRulesJudicator.StrikesInARowAtFrameNumber(game, 10));
		}

		[Fact]
		public void TenthFrameSpareEarnsAThirdBall()
		{
			// Eighteen zeros close nine frames with no score, leaving only the tenth to test.
			int[] nineOpenFrames = Enumerable.Repeat(0, 18).ToArray();
			PlayerGameInfo open = Bowler.Bowl(Bowler.NewMatchInfo(eGameRules.ClassicTenPin), nineOpenFrames.Concat(new[] { 4, 5 }).ToArray());
			Assert.True(GameRulesJudicator.IsClassicTenPinGameFinished(open, 10));
			Assert.Equal(9, GameRulesJudicator.CurrentScore(open));

			PlayerMatchInfo match = Bowler.NewMatchInfo(eGameRules.ClassicTenPin);
			PlayerGameInfo spare = Bowler.Bowl(match, nineOpenFrames.Concat(new[] { 7, 3 }).ToArray());
			Assert.False(GameRulesJudicator.IsClassicTenPinGameFinished(spare, 10));
			// Bowling into the same match adds to the same game object, and the bonus ball stays
			// inside the tenth frame, so the count is still 10 and the score is 10+5 = 15.
			Bowler.Bowl(match, 5);
			Assert.Equal(10, spare.frames.Count);
			Assert.True(GameRulesJudicator.IsClassicTenPinGameFinished(spare, 10));
			Assert.Equal(15, GameRulesJudicator.CurrentScore(spare));
		}

		[Fact]
		public void DuckPinFramesHaveThreeBalls()
		{
			// Duckpin frames take three balls: 3+4+2 = 9 closes the first frame.
			PlayerMatchInfo match = Bowler.NewMatchInfo(eGameRules.DuckPin);
			PlayerGameInfo game = Bowler.Bowl(match, 3, 4, 2);
			Assert.True(GameRulesJudicator.IsClassicTenPinFrameFinished(game));
			Assert.Equal(9, GameRulesJudicator.CurrentScore(game));

			// 5,5 knocks all ten pins down in two balls and closes frame 2, then the 1 starts
			// frame 3 and is counted as its bonus: 9 + 10+1 = 20.
			Bowler.Bowl(match, 5, 5, 1);
			Assert.Equal(3, game.frames.Count);
			Assert.Equal(9 + 11, GameRulesJudicator.ScoreAtFrameNumber(game, 2));
			Assert.Equal(300, GameRulesJudicator.MaxScoreForGameRules(eGameRules.DuckPin, 10));
		}

		[Fact]
		public void CandlePinLeavesTheDeadwoodBetweenBalls()
		{
			PlayerMatchInfo match = Bowler.NewMatchInfo(eGameRules.CandlePin);
			// After one ball the match has no starting layout, while the default candlepin layout
			// still has ten candlepins.
			Bowler.Bowl(match, 4);
			Assert.Null(GameRulesJudicator.StartingPinLayout(match));
			Assert.Equal(10, GameRulesJudicator.DefaultPinLayout(eGameRules.CandlePin).TotalPins);
			Assert.Equal(ePinType.CandlePin, GameRulesJudicator.DefaultPinLayout(eGameRules.CandlePin).pinNumbers[0].type);
		}

		[Fact]
		public void SeriesTotalsEveryGame()
		{
			PlayerMatchInfo match = Bowler.NewMatchInfo(eGameRules.ClassicTenPin);
			// Twenty ones score 20 and twenty twos score 40, and the series adds them to 60.
			Bowler.Bowl(match, Enumerable.Repeat(1, 20).ToArray());
			match.AddGame(new PlayerGameInfo(eGameRules.ClassicTenPin, 10));
			Bowler.Bowl(match, Enumerable.Repeat(2, 20).ToArray());
			Assert.Equal(20 + 40, GameRulesJudicator.SeriesScore(match));
		}
	}
}
