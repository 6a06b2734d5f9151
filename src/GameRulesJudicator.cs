/*
 * Applies bowling rules to recorded throws, frames, games and matches: maximum scores, the rack
 * for the next throw, whether a frame, game or match is finished, running scores, placings and
 * strike chains. Every member is static and keeps no state between calls; each call reads the
 * PlayerMatchInfo, PlayerGameInfo and PlayerFrameInfo objects it is given, and only
 * CalcMatchResults, through SetMatchResults, writes to them by setting each player's result. Most
 * checks branch on eGameRules: the four pin games share the ten-pin logic, while MiniGame and
 * MegaLane go by cleared frames and remaining attempts. Scoring builds upward: PointsForThrow
 * feeds ScoreAtFrameNumber, which relies on TotalThrowsRequiredInFrameNumber, and CurrentScore and
 * SeriesScore build on that, with SCORE_NOT_SET marking any value not yet known.
 */
using System;


using System.Collections.Generic;

using UnityEngine;

using System.Linq;



public class GameRulesJudicator

{

	/// <summary>
	/// Sentinel returned by the scoring methods when a throw, frame or game cannot be scored yet;
	/// being -1, it is below every real score, so unscored players sort last when ranked.
	/// </summary>
	public const int SCORE_NOT_SET = -1;

	

	#region Max Score

	/// <summary>
	/// Perfect score for the rules: 30 per frame for the four pin games (10 frames gives 300) and
	/// one per frame for MiniGame and MegaLane (5 frames gives 5). Any other rules log an error and
	/// return 0.
	/// </summary>
	public static int MaxScoreForGameRules ( Strike.eGameRules gameRules, int totalFrames )

	{

		int retValue = 0;

		

		switch ( gameRules )

		{

		case Strike.eGameRules.ClassicTenPin:

		case Strike.eGameRules.DuckPin:

		case Strike.eGameRules.RubberBandDuckPin:

		case Strike.eGameRules.CandlePin:

			retValue = (30 * totalFrames);

			break;

			

		case Strike.eGameRules.MiniGame:

		case Strike.eGameRules.MegaLane:

			retValue = totalFrames;

			break;

			

		default:

			Debug.LogError("Unsupported game rules '" + gameRules + "' for MaxScore");

			break;

		}

		

		return retValue;

	}

	

	public static int MaxScoreForMatchConfig ( MatchConfig matchConfig )

	{

		return MaxScoreForGameRules ( matchConfig.gameRules, matchConfig.TotalFrames );

	}

	

	/// <summary>
	/// The three IsMaxScoreReached overloads differ only in where the rules and frame count come
	/// from. For unsupported rules the maximum is 0, so any best score of 0 or more counts as
	/// reached, while SCORE_NOT_SET does not.
	/// </summary>
	public static bool IsMaxScoreReached ( int bestScore, Strike.eGameRules gameRules, int totalFrames )

	{

		return ( bestScore >= MaxScoreForGameRules ( gameRules, totalFrames ) );

	}

	

	public static bool IsMaxScoreReached ( int bestScore, MatchConfig matchConfig )

	{

		return ( bestScore >= MaxScoreForMatchConfig ( matchConfig ) );

	}

	

	public static bool IsMaxScoreReached ( int bestScore, MatchState matchState )

	{

		return ( bestScore >= MaxScoreForGameRules ( matchState.gameRules, matchState.TotalFrames ) );

	}

	#endregion

	

	#region Pin Layout

	/// <summary>
	/// Ten-pin, duckpin, rubber-band duckpin and candlepin rules pick their matching pin type;
	/// MiniGame, MegaLane and any other rules keep Standard pins.
	/// </summary>
	public static PinLayout DefaultPinLayout ( Strike.eGameRules gameRules )

	{

		Strike.ePinType pinType = Strike.ePinType.Standard;

		

		switch ( gameRules )

		{

		case Strike.eGameRules.ClassicTenPin:		pinType = Strike.ePinType.Standard; 			break;

		case Strike.eGameRules.DuckPin:				pinType = Strike.ePinType.DuckPin; 				break;

		case Strike.eGameRules.RubberBandDuckPin:	pinType = Strike.ePinType.RubberBandDuckPin; 	break;

		case Strike.eGameRules.CandlePin:			pinType = Strike.ePinType.CandlePin; 			break;

		}

		

		return new PinLayout ( pinType, 10, 10 );

	}

	

	/// <summary>
	/// Works out the rack for the player's next throw. A fresh default rack is used when there is
	/// no frame, the last frame has no throws yet, or the last throw left no pins standing;
	/// otherwise the pins left by the last throw are copied. In that copy case a CandlePin game
	/// returns null instead, so callers must handle null. Both branches read LastGame's rules, so
	/// the player must already have a game.
	/// </summary>
	public static PinLayout StartingPinLayout ( PlayerMatchInfo matchInfo )

	{

		bool clearPinLayout = false;

		

		if ( matchInfo.LastFrame == null || matchInfo.LastFrame.throws.Count == 0 )

			clearPinLayout = true;

		else 

		{

			if ( matchInfo.LastThrow != null )

			{

				if ( matchInfo.LastThrow.RemainingPinLayout.TotalPins == 0 )

				{

					clearPinLayout = true;

				}

			}

		}

		

		// Key off the last throw's result

		PinLayout nextStartingPinLayout;

		if ( clearPinLayout )

		{

			nextStartingPinLayout = DefaultPinLayout ( matchInfo.LastGame.gameRules );

		}

		else

		{

			nextStartingPinLayout = new PinLayout ( matchInfo.LastThrow.RemainingPinLayout );

		}

		

		// Candle pin games always clear pin layout on start of frame

		if ( matchInfo.LastGame.gameRules == Strike.eGameRules.CandlePin && !clearPinLayout )

		{

			return null;

		}

		

		return nextStartingPinLayout;

	}

	#endregion

	

	#region Match Status

	/// <summary>
	/// True when no player has started a game yet, including when matchInfos is empty.
	/// </summary>
	public static bool IsNewMatch ( MatchState matchState )

	{

		// Are there any games?

		foreach ( PlayerMatchInfo matchInfo in matchState.matchInfos )

		{

			if ( matchInfo.LastGame != null )

				return false;

		}

		

		return true;

	}

	

	/// <summary>
	/// Only players still playing are checked against the required game count; those with any other
	/// result, such as Done or Forfeited, are skipped. Once every active player has reached
	/// totalGames, the answer depends on whether the current game is finished.
	/// </summary>
	public static bool IsMatchFinished ( MatchState matchState )

	{

		/*

		We can assume all games are finished if first is finished. Except, if we have multiple required

		games in a series or best of x.  So we need to check against total number of required games.

		*/

		

		foreach ( PlayerMatchInfo matchInfo in matchState.matchInfos )

		{				

			if ( matchInfo.result != Strike.ePlayResult.StillPlaying )

				continue;

			

			if ( matchInfo.games.Count < matchState.totalGames )

				return false;

		}

		

		return IsGameFinished(matchState);

	}

	

	/// <summary>
	/// True as soon as any one player has forfeited, even if the others are still playing.
	/// </summary>
	public static bool IsMatchForfeited ( MatchState matchState )

	{

		foreach ( PlayerMatchInfo matchInfo in matchState.matchInfos )

		{

			if ( matchInfo.result == Strike.ePlayResult.Forfeited )

				return true;

		}

		

		return false;

	}

	

	/// <summary>
	/// Forfeited players are left out of the ranking. If only one player remains, that player wins,
	/// even if the others have not finished; if none remains, the results stay forfeited.
	/// </summary>
	public static void CalcMatchResults ( MatchState matchState )

	{

		// A solo match gets Done rather than Winner, whatever the score.
		if ( matchState.matchInfos.Length == 1 )

		{

			matchState.matchInfos[0].result = Strike.ePlayResult.Done;

			return;

		}

		

		List<PlayerMatchInfo> listToBeEvaluated = new List<PlayerMatchInfo>();

		

		// No forfeits in calculation

		foreach ( PlayerMatchInfo matchInfo in matchState.matchInfos )

		{

			if ( matchInfo.result != Strike.ePlayResult.Forfeited ) 

			{

				listToBeEvaluated.Add ( matchInfo );

			}

		}

		

		if ( listToBeEvaluated.Count == 0 )

		{

			return;

		}

		if ( listToBeEvaluated.Count == 1 )

		{

			listToBeEvaluated[0].result = Strike.ePlayResult.Winner;

			return;

		}

		

		// Now, sort match info depending on game type

		listToBeEvaluated.Sort (

								delegate ( PlayerMatchInfo x, PlayerMatchInfo y )

								{

									// Orders players by the current score of their last game,
									// highest first; SCORE_NOT_SET (-1) sorts below any real
									// score. List.Sort is not stable, so tied players may end in
									// any order, which CalcPlacing treats alike.
									int scoreX = GameRulesJudicator.CurrentScore(x.LastGame);

									int scoreY = GameRulesJudicator.CurrentScore(y.LastGame);

									

									if ( scoreX < scoreY ) 

										return 1;

									

									if ( scoreX > scoreY ) 

										return -1;

									

									return 0;

								}

							);

		

		// Both arrays come from the same sorted list, so index i in the placings refers to the
		// same player as index i passed to SetMatchResults.
		int[] placings = CalcPlacing ( listToBeEvaluated.ToArray () );

		

		SetMatchResults ( listToBeEvaluated.ToArray(), placings );

	}

	

	/// <summary>
	/// Gives competition ranks to players already sorted by score, highest first: a lower score
	/// takes its 1-based position, while an equal score repeats the previous rank. Scores 200, 180,
	/// 180, 150 give 1, 2, 2, 4. The first player always gets 1, so the -1 seed of lastScore is
	/// never compared.
	/// </summary>
	private static int[] CalcPlacing ( PlayerMatchInfo[] sortedMatchInfos )

	{

		List<int> retArray = new List<int>();

		

		int lastScore = -1;

		foreach ( PlayerMatchInfo matchInfo in sortedMatchInfos )

		{

			int thisScore = GameRulesJudicator.CurrentScore(matchInfo.LastGame);

			

			int thisPlacing = 1;

			if ( retArray.Count > 0 )

			{

				// if lower score then placing = index

				if ( thisScore < lastScore )

				{

					thisPlacing = (retArray.Count+1);

				}

				// if same lastScore then placing = last

				else

				{

					thisPlacing = retArray[retArray.Count-1];

				}

			}

			

			retArray.Add ( thisPlacing );

			lastScore = thisScore;

		}

		

		return retArray.ToArray ();

	}

	

	/// <summary>
	/// Maps placings onto results in sorted order. If the first and last placings match, everyone
	/// tied and all get Draw. Otherwise rank 1 is Winner, rank 2 is Loser in a two-player match and
	/// SecondPlace otherwise, ranks 3 and 4 get ThirdPlace and FourthPlace, and any lower rank
	/// stays Done. Placings 1, 1, 3 give Winner, Winner, ThirdPlace.
	/// </summary>
	private static void SetMatchResults ( PlayerMatchInfo[] sortedMatchInfos, int[] placings )

	{

		int highPlacing = placings[0];

		int lowPlacing = placings[placings.Length-1];

		

		int index = 0;

		foreach ( int placing in placings )

		{

			Strike.ePlayResult result = Strike.ePlayResult.Done;

			

			if ( highPlacing == lowPlacing )

			{

				result = Strike.ePlayResult.Draw;

			}

			else

			{

				switch( placing )

				{

					case 1:		result = Strike.ePlayResult.Winner;														break;

					case 2:		result = ((placings.Length==2)?Strike.ePlayResult.Loser:Strike.ePlayResult.SecondPlace);	break;

					case 3:		result = Strike.ePlayResult.ThirdPlace;													break;

					case 4:		result = Strike.ePlayResult.FourthPlace;												break;

				}

			}

			

			sortedMatchInfos[index].result = result;

			++index;

		}

	}

	#endregion

	

	#region Frame Status

	/// <summary>
	/// For the pin games the frame is finished only when every player has thrown all the throws the
	/// frame needs; MiniGame, MegaLane and any other rules always report false here.
	/// </summary>
	public static bool IsFrameFinished ( MatchState matchState )

	{

		switch ( matchState.gameRules )

		{

		case Strike.eGameRules.ClassicTenPin:

		case Strike.eGameRules.DuckPin:

		case Strike.eGameRules.RubberBandDuckPin:

		case Strike.eGameRules.CandlePin:

			return IsClassicTenPinFrameFinished ( matchState );

			

		}

		

		return false;

	}

	

	/// <summary>
	/// Per-player form of the frame check; a player with no game yet is never finished.
	/// </summary>
	public static bool IsFrameFinished ( PlayerMatchInfo matchInfo )

	{

		PlayerGameInfo gameInfo = matchInfo.LastGame;

		if ( gameInfo == null )

			return false;

		

		switch ( gameInfo.gameRules )

		{

		case Strike.eGameRules.ClassicTenPin:

		case Strike.eGameRules.DuckPin:

		case Strike.eGameRules.RubberBandDuckPin:

		case Strike.eGameRules.CandlePin:

			return IsClassicTenPinFrameFinished ( gameInfo );

			

		}

		

		return false;

	}

	

	/// <summary>
	/// Unlike the game check, forfeited players are not skipped here, so any player without a game
	/// or with an open last frame keeps the frame unfinished.
	/// </summary>
	public static bool IsClassicTenPinFrameFinished ( MatchState matchState )

	{

		foreach ( PlayerMatchInfo matchInfo in matchState.matchInfos )

		{

			PlayerGameInfo gameInfo = matchInfo.LastGame;

			

			if ( gameInfo == null )

				return false;

			

			if ( !IsClassicTenPinFrameFinished ( gameInfo ) )

				return false;

		}

		

		return true;

	}

	

	/// <summary>
	/// Checks only the player's last frame, comparing its throw count with what
	/// TotalThrowsRequiredInFrameNumber demands for that frame number. A ten-pin frame before the
	/// last holding a single strike needs 1 throw, so it is finished at once.
	/// </summary>
	public static bool IsClassicTenPinFrameFinished ( PlayerGameInfo gameInfo )

	{

		PlayerFrameInfo frameInfo = gameInfo.LastFrame();

		if ( frameInfo == null ) 

			return false;

		

		if ( frameInfo.throws.Count < TotalThrowsRequiredInFrameNumber ( gameInfo, gameInfo.frames.Count ) ) 

		{

			return false;

		}

		

		return true;

	}

	#endregion

	

	#region Game Status

	/// <summary>
	/// Pin games need every non-forfeited player to complete the final frame; MiniGame and MegaLane
	/// finish on a cleared game or spent attempts. Other rules never finish.
	/// </summary>
	public static bool IsGameFinished ( MatchState matchState )

	{

		switch ( matchState.gameRules )

		{

		case Strike.eGameRules.ClassicTenPin:

		case Strike.eGameRules.DuckPin:

		case Strike.eGameRules.RubberBandDuckPin:

		case Strike.eGameRules.CandlePin:

			return IsClassicTenPinGameFinished ( matchState );

			

		case Strike.eGameRules.MiniGame:

		case Strike.eGameRules.MegaLane:

			return MiniGame_IsGameFinished ( matchState );

			

		}

		

		return false;

	}

	

	/// <summary>
	/// Forfeited players are skipped, so they do not hold the others up; any remaining player
	/// without a game keeps it unfinished.
	/// </summary>
	public static bool IsClassicTenPinGameFinished ( MatchState matchState )

	{

		foreach ( PlayerMatchInfo matchInfo in matchState.matchInfos )

		{

			PlayerGameInfo gameInfo = matchInfo.LastGame;

			

			if ( matchInfo.result == Strike.ePlayResult.Forfeited )

				continue;

			

			if ( gameInfo == null ) 

				return false;

			

			if ( !IsClassicTenPinGameFinished ( gameInfo, matchState.TotalFrames ) )

				return false;

		}

		

		return true;

	}

	

	/// <summary>
	/// Finished needs both the full frame count and a complete final frame. With 10 frames, a
	/// player in frame 10 who has thrown a strike and one more ball is not done, since a
	/// final-frame strike raises the requirement to 3 throws.
	/// </summary>
	public static bool IsClassicTenPinGameFinished ( PlayerGameInfo gameInfo, int totalFrames )

	{

		PlayerFrameInfo lastFrameInfo = gameInfo.LastFrame();

		if ( lastFrameInfo == null ) 

			return false;

		

		if ( gameInfo.frames.Count < totalFrames ) 

		{

			return false;

		}

		

	// True while the last frame still needs throws; the game is finished only when it is false.
	bool isFinalFrameUnfinished = ( lastFrameInfo.throws.Count < TotalThrowsRequiredInFrameNumber ( gameInfo, gameInfo.frames.Count ) );

		if ( isFinalFrameUnfinished )

			return false;

		

		return true;

	}

	#endregion

	

	#region Score

	/// <summary>
	/// Points are the number of pins the throw toppled; a throw whose toppled layout is still null
	/// has no result yet.
	/// </summary>
	public static int PointsForThrow ( PlayerThrowInfo throwInfo )

	{

		if ( throwInfo.ToppledPinLayout == null )

			return SCORE_NOT_SET;

		

		return throwInfo.ToppledPinLayout.TotalPins;

	}

	

	/// <summary>
	/// Raw pin total of the frame without strike or spare bonuses. Summing stops at the first
	/// unresolved throw, so a frame mid-throw yields the partial sum, and an empty frame yields 0.
	/// </summary>
	public static int PointsForFrame ( PlayerFrameInfo frameInfo )

	{

		int points = 0;

		foreach ( PlayerThrowInfo throwInfo in frameInfo.throws )

		{

		int throwPoints = PointsForThrow ( throwInfo );

			if ( throwPoints == SCORE_NOT_SET )

				break;

			

			points += throwPoints;

		}

		

		return points;

	}

	

	// Simply look back through the frames to find the last valid score

	public static int CurrentScore ( PlayerGameInfo gameInfo )

	{

		// Example: frames 1 to 3 exist and frame 3 is a strike still waiting for its bonus throws,
		// so frame 3 gives SCORE_NOT_SET and the frame 2 total is returned. If no frame has a
		// settled score, the loop ends without a match.
		for ( int frame = gameInfo.LastFrameNumber(); frame >= 1; --frame )

		{

		int score = ScoreAtFrameNumber ( gameInfo, frame );

			if ( score != SCORE_NOT_SET )

				return score;

		}

		

		// No valid points

		return SCORE_NOT_SET;

	}

	

	/// <summary>
	/// Cumulative score up to and including the 1-based frame. It recurses through every earlier
	/// frame, so any unscored earlier frame leaves this one unscored too. A frame past the end, or
	/// one without all its required throws, is not scored yet.
	/// </summary>
	public static int ScoreAtFrameNumber ( PlayerGameInfo gameInfo, int frameNumber )

	{

		int score = 0;

		

		if ( frameNumber > gameInfo.frames.Count )

			return SCORE_NOT_SET;

		

		PlayerFrameInfo frameInfo = gameInfo.frames[frameNumber-1];

		

		if ( frameInfo.throws.Count < TotalThrowsRequiredInFrameNumber ( gameInfo, frameNumber ) )

			return SCORE_NOT_SET;

		

		if ( frameNumber > 1 )

		{

			score = ScoreAtFrameNumber ( gameInfo, frameNumber - 1 );

			if ( score == SCORE_NOT_SET )

				return SCORE_NOT_SET;

		}

		

		// Combine points with the next two throws

		List<PlayerThrowInfo> throwsList = gameInfo.AllThrows ();

		// The frame's throws are found in the game-wide list from AllThrows so that bonus throws
		// can be read from the frames after it. This needs at least one throw, which the
		// required-throw check above ensures, since an empty frame requires 2 or 3.
		int throwStartIndex = throwsList.IndexOf(frameInfo.throws[0]);

		

		// Strikes and spares mean we need the next 2 throws to figure out the score

		int numThrows = frameInfo.throws.Count;

		// Any throw that topples all pins widens the window to three throws counted from the
		// frame's first: a strike then 7 and 2 scores 10 + 7 + 2 = 19, a 6 then a 4 that clears
		// the rack followed by 5 scores 15, and an open 3, 4 scores 7.
		foreach ( PlayerThrowInfo throwInfo in frameInfo.throws )

		{

		bool allPinsToppled = throwInfo.AreAllPinsToppled ();

			if ( allPinsToppled ) 

			{

				numThrows = 3;

			}

		}

		

		// Look for the next frame

		for ( int i = throwStartIndex; i < ( throwStartIndex + numThrows ); ++i )

		{

			// If the bonus throws have not been thrown yet, the frame cannot be scored.
			if ( i >= throwsList.Count ) 

			{

				return SCORE_NOT_SET;

			}

		int pts = PointsForThrow ( throwsList[i] );

			if ( pts == SCORE_NOT_SET )

			{

				return SCORE_NOT_SET;

			}

			

			score += pts;

		}

		

		return score;

	}

	#endregion

	

	#region Throws

	/// <summary>
	/// Number of throws the 1-based frame needs to be complete. It starts at 2, or 3 for DuckPin
	/// and CandlePin (RubberBandDuckPin keeps 2), and an empty frame gets that base. Frame 0 or a
	/// frame past the end needs 0.
	/// </summary>
	public static int TotalThrowsRequiredInFrameNumber ( PlayerGameInfo gameInfo, int frameNumber )

	{

		if ( frameNumber == 0 )

			return 0;

		

		if ( frameNumber > gameInfo.frames.Count )

			return 0;

		

		PlayerFrameInfo frameInfo = gameInfo.frames[frameNumber-1];

		

		int retValue = 2;

		

		// Ducpin & Candlepin : 3 throws

		if ( gameInfo.gameRules == Strike.eGameRules.DuckPin || gameInfo.gameRules == Strike.eGameRules.CandlePin )

		{

			retValue = 3;

		}

		

		// In progress

		if ( frameInfo.throws.Count == 0) 

			return retValue;

		

		// Before the final frame, judged by gameInfo.totalFrames, a first-throw strike cuts the
		// frame to 1 throw, and toppling all pins on the second throw caps it at 2; so a duckpin
		// frame of 5 then 5 ends after 2 throws, while 3, 3, 2 takes all 3.
		if ( frameNumber < gameInfo.totalFrames ) 

		{

			if ( frameInfo.throws[0].AreAllPinsToppled() )

			{

				retValue = 1;

			}

		

			if ( frameInfo.throws.Count >= 2 )

			{

				if ( frameInfo.throws[1].AreAllPinsToppled() )

				{

					retValue = 2;

				}

			}

		}

		else 

		{

			// Final frame.  Less rules since we don't go into a new frame

			foreach ( PlayerThrowInfo throwInfo in frameInfo.throws )

			{

				// In the final frame any throw that topples all pins gives 3 throws, so ten-pin 3,
				// 4 ends after 2, while a strike or a clearing second ball earns a third.
				if ( throwInfo.AreAllPinsToppled() ) 

				{

					retValue = 3;

					break;

				}

			}

		}

		

		return retValue;

	}

	#endregion

	

	#region Strikes

	/// <summary>
	/// Length of the strike chain ending at the given frame, walking backwards and adding each
	/// frame's TotalStrikesInARow count. The walk stops at a frame reporting none, or right after a
	/// frame whose first throw did not topple every pin, since the chain cannot reach past it.
	/// Frames 5 to 7 reporting 1 each, with frame 4 reporting 0, give 3 at frame 7. Out-of-range
	/// frame numbers give 0.
	/// </summary>
	public static int StrikesInARowAtFrameNumber ( PlayerGameInfo gameInfo, int frameNumber )

	{

		if ( frameNumber <= 0 || frameNumber > gameInfo.frames.Count )

			return 0;

		

		int strikesInARow = 0;

		

		// Iterate down through the frames counting chains of successive strikes ( ignore non-strike throws )

		for ( ;frameNumber > 0 && frameNumber <= gameInfo.frames.Count; frameNumber--)

		{		

			PlayerFrameInfo frameInfo = gameInfo.frames[frameNumber-1];

			int numStrikesInFrame = frameInfo.TotalStrikesInARow();

			

			if ( numStrikesInFrame <= 0 )

				return strikesInARow;

		

			// Current total

			strikesInARow += numStrikesInFrame;

		

			// If there is a first throw and it isn't a strike there are no more strikes in this chain

			if ( frameInfo.throws.Count >= 1)

			{

				PlayerThrowInfo firstThrow = frameInfo.throws[0];

				if ( !firstThrow.AreAllPinsToppled() )

					return strikesInARow;

			}

		}

		

		// Reached max loops, so return the number so far

		return strikesInARow;

	}

	#endregion

	

	#region Series

	/*

	Returns the total score for ALL games cumulatively

	*/

	

	public static int SeriesScore ( PlayerMatchInfo matchInfo )

	{

		// If the first game has no score yet the whole series is unscored; otherwise later
		// unscored games add nothing, so 180 followed by an unscored game gives 180. No games give
		// 0.
		if ( matchInfo.games.Count > 0 &&  CurrentScore ( matchInfo.games[0] ) == SCORE_NOT_SET )

			return SCORE_NOT_SET;

		

		// Each game score accumulates to total

		int score = 0;

		foreach ( PlayerGameInfo gameInfo in matchInfo.games )

		{

		int gameScore = CurrentScore ( gameInfo );

			if ( gameScore != SCORE_NOT_SET )

				score += gameScore;

		}

		return score;

	}

	#endregion

	

	#region MiniGame

	/// <summary>
	/// A throw fails the frame if it knocks down a KingPin, or leaves a Glass pin standing. On Mega Lane, whose racks
	/// are all standard pins, every pin must fall.
	/// </summary>
	public static bool MiniGame_IsFrameClear ( PlayerGameInfo gameInfo, PlayerThrowInfo throwInfo )

	{

		if ( gameInfo.gameRules == Strike.eGameRules.MegaLane )

			return throwInfo.RemainingPinLayout.TotalPins == 0;


		// Check if front pin was knocked down

		foreach ( Strike.PinNumber pinNumber in throwInfo.ToppledPinLayout.pinNumbers )

		{

			if ( pinNumber.type == Strike.ePinType.KingPin )

			{

				return false;

			}

		}

		

		// Check if there is a pin on top of another pin

		foreach ( Strike.PinNumber pinNumber in throwInfo.RemainingPinLayout.pinNumbers )

		{

			// Pin types other than Glass may stay standing without failing the frame.
			if ( pinNumber.type == Strike.ePinType.Glass )

			{

				return false;

			}

			

		}

		

		return true;

	}

	

	/// <summary>
	/// Looks only at the first player's last game: it is clear when its last frame was marked
	/// cleared and the game has reached the match's frame count. A game that exists must already
	/// have a frame here.
	/// </summary>
	public static bool MiniGame_IsGameClear ( MatchState matchState )

	{

		PlayerGameInfo gameInfo = matchState.matchInfos[0].LastGame;

		

		if ( gameInfo == null )

			return false;

		

		PlayerFrameInfo frameInfo = gameInfo.LastFrame ();

		

		if ( !frameInfo.isCleared )

			return false;

		

		return ( gameInfo.frames.Count >= matchState.TotalFrames );

	}

	

	/// <summary>
	/// A mini game ends when cleared, or when the first player's game has no attempts left, even
	/// with frames still to play.
	/// </summary>
	public static bool MiniGame_IsGameFinished ( MatchState matchState )

	{

		if ( MiniGame_IsGameClear ( matchState ) )

			return true;

		

		PlayerGameInfo gameInfo = matchState.matchInfos[0].LastGame;

		if ( gameInfo == null )

			return false;

		

		return ( gameInfo.totalAttemptsRemaining <= 0 );

	}

	

	public static int MegaLane_TotalPinsForFrameNumber ( int frameNumber )

	{

		// Triangular number n(n+1)/2: frame 1 has 1 pin and frame 10 has 55.
		int totalPins = ( ( frameNumber * ( frameNumber + 1 ) ) / 2);

		// 2. 1,2 = 3

		// 3. 1,2,3 = 6

		// 4. 1,2,3,4 = 10

		// 5. 1,2,3,4,5 = 15 

		// 6. 1,2,3,4,5,6 = 21

		// 7. 1,2,3,4,5,6,7 = 28

		// 8. 1,2,3,4,5,6,7,8 = 36

		// 9. 1,2,3,4,5,6,7,8,9 = 45

		

		return totalPins;

	}

	#endregion

}
