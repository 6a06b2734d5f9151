/*
 * Turns scores into display text. Pin games show a number, while MiniGame and MegaLane show frames
 * cleared against total frames; a missing or unscored value becomes an empty string. Best scores
 * come from the profile's progress, looked up by the config's or state's bestScoreID, and running
 * scores come from GameRulesJudicator.
 */
using UnityEngine;


using Strike;



public static class ScoreFormatter

{

	public static string BestScoreDescription( iMainProfile mainProfile, MatchConfig matchConfig )

	{

		return BestScoreDescription ( mainProfile, matchConfig.gameRules, matchConfig.bestScoreID, matchConfig.TotalFrames );

	}

	

	public static string BestScoreDescription( iMainProfile mainProfile, MatchState matchState )

	{

		return BestScoreDescription ( mainProfile, matchState.gameRules, matchState.bestScoreID, matchState.TotalFrames );

	}

	

	/// <summary>
	/// BestScoreForGame returning -1 means no score is stored and shows as blank. A pin-game best
	/// of 245 shows as "245"; a mini-game best of 7 over 10 frames shows as "7/10". Unlisted rules
	/// give an empty string.
	/// </summary>
	private static string BestScoreDescription( iMainProfile mainProfile, eGameRules gameRules, string scoreID, int totalFrames )

	{

		switch ( gameRules )

		{

		case eGameRules.ClassicTenPin:

		case eGameRules.DuckPin:

		case eGameRules.RubberBandDuckPin:

		case eGameRules.CandlePin:

		{

			int bestScore = mainProfile.progress.BestScoreForGame ( scoreID );

			if ( bestScore == -1 ) 

				return string.Empty;

			

			return string.Empty + bestScore;

		}

		case eGameRules.MiniGame:

		case eGameRules.MegaLane:

		{

			// Total Pins

			int bestScore = mainProfile.progress.BestScoreForGame ( scoreID );

			if ( bestScore == -1 ) 

				return string.Empty;

			

			return bestScore + "/" + totalFrames;

		}

			

		default:

			break;

		}

		

		return string.Empty;

	}

	

	/// <summary>
	/// Pin games show the running score from CurrentScore; mini games show frames cleared over the
	/// game's own totalFrames, such as "3/5".
	/// </summary>
	public static string ScoreDescription ( PlayerGameInfo gameInfo )

	{

		switch ( gameInfo.gameRules )

		{

		case eGameRules.ClassicTenPin:

		case eGameRules.DuckPin:

		case eGameRules.RubberBandDuckPin:

		case eGameRules.CandlePin:

			{

				int score = GameRulesJudicator.CurrentScore ( gameInfo );

				if ( score == GameRulesJudicator.SCORE_NOT_SET )

					return string.Empty;

		

				return (string.Empty + score);

			}

			

		case eGameRules.MiniGame:

		case eGameRules.MegaLane:

			{

				// Total Pins

				return gameInfo.TotalFramesCleared() + "/" + gameInfo.totalFrames;

			}

		}

		

		return string.Empty;

	}

	

	/// <summary>
	/// Blank for SCORE_NOT_SET, otherwise the plain number.
	/// </summary>
	public static string TenPinScoreDescription ( int score )

	{

		if ( score == GameRulesJudicator.SCORE_NOT_SET )

			return string.Empty;

		

		return string.Format ( "{0}", score );

	}

	

	/// <summary>
	/// Cumulative score at a 1-based frame for pin-game scorecards; blank while the frame awaits
	/// throws or bonus balls, and always blank for mini games.
	/// </summary>
	public static string ScoreDescriptionAtFrameNumber ( PlayerGameInfo gameInfo, int frameNumber )

	{

		switch ( gameInfo.gameRules )

		{

		case eGameRules.ClassicTenPin:

		case eGameRules.DuckPin:

		case eGameRules.RubberBandDuckPin:

		case eGameRules.CandlePin:

		{

			int score = GameRulesJudicator.ScoreAtFrameNumber ( gameInfo, frameNumber );

			if ( score == GameRulesJudicator.SCORE_NOT_SET )

				return string.Empty;

			

			return score.ToString ();

		}

			

		case eGameRules.MiniGame:

		case eGameRules.MegaLane:

			{

				return string.Empty;

			}

		}

		

		return string.Empty;

	}

}
