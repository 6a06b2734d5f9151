// Bowls a game through the game's own score model as an umpire does: a new frame when the judicator says the last
// one is finished, each throw starting from the judicator's starting layout and toppling the lowest pins standing.
using System.Linq;
using Strike;

namespace Tests
{
	public static class Bowler
	{
		public static PlayerMatchInfo NewMatchInfo(eGameRules rules, int frames = 10)
		{
			PlayerMatchInfo matchInfo = new PlayerMatchInfo();
			matchInfo.AddGame(new PlayerGameInfo(rules, frames));
			return matchInfo;
		}

		/// <summary>Throws that topple the given numbers of pins, in order.</summary>
		public static PlayerGameInfo Bowl(PlayerMatchInfo matchInfo, params int[] pinsPerThrow)
		{
			PlayerGameInfo game = matchInfo.LastGame;
			foreach (int pins in pinsPerThrow)
			{
				if (game.LastFrame() == null || GameRulesJudicator.IsClassicTenPinFrameFinished(game))
					game.AddFrame();
				PinLayout start = GameRulesJudicator.StartingPinLayout(matchInfo) ?? matchInfo.LastThrow.RemainingPinLayout;
				game.LastFrame().AddThrow(start);
				game.LastFrame().LastThrow.ToppledPinLayout = new PinLayout(start.pinNumbers.Take(pins).ToList(), start.MaxPinNumberAllowed);
			}
			return game;
		}
	}
}
