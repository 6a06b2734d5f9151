/*
 * Turns finished throws, frames, games and matches into achievement counts for a single-player
 * match on the main profile. Each public Finish method first runs IsValidForJudication, then
 * dispatches on the match's game rules to a rule-specific checker. Only classic ten-pin awards at
 * throw, frame and game level; mini-game and mega-lane rules award only at match end. Every award
 * goes through ProcessAchievement, which bumps the profile's count and, on the first award only,
 * queues an alert card and raises newAchievementEvent. The checkers read the last game, frame and
 * throw of the first player, so they must be called after that state has been updated.
 */
using System;

public static class AchievementsJudicator
{
    /// <summary>
    /// Raised only on the first award of an achievement. The sender argument is the boxed
    /// eAchievement value and the event args are null, so handlers must cast the sender to find out
    /// which achievement was earned.
    /// </summary>
    public static event EventHandler newAchievementEvent;

    // Is it even applicable whether it's the main profile
    private static bool IsValidForJudication(MatchState matchState)
    {
        // We DO want achievements for main profile
        if ((matchState.profiles[0] is iMainProfile) == false)
            return false;

        // Multiplayer matches don't count
        if (matchState.profiles.Count > 1)
            return false;
        
        // Exclude taster tournaments
        switch (matchState.tournamentID)
        {
            // Taster tournaments and INVALID are excluded even when the profile and player-count
            // checks pass; any other tournament ID falls through to true.
            case Strike.eTournament.ClassicTenPin_Taster:
            case Strike.eTournament.MiniGame_Taster:
            case Strike.eTournament.INVALID:
                return false;
        }
        
        return true;
    }
    
    // Fired when a throw ends
    public static void FinishThrow(MatchState matchState)
    {
        // Every public Finish method repeats this gate, so none of the rule-specific checkers
        // below re-check the profile type or the player count.
        if (IsValidForJudication(matchState) == false)
            return;

        // Only ClassicTenPin has throw-level achievements. The other listed rules are accepted and
        // ignored, and an unlisted rules value also does nothing.
        switch (matchState.gameRules)
        {
            case Strike.eGameRules.ClassicTenPin:
                
                FinishThrow_ClassicTenPin(matchState);
                break;
            
            case Strike.eGameRules.MiniGame:
            case Strike.eGameRules.MegaLane:
                // Nothing to do here
                break;
                
            case Strike.eGameRules.DuckPin:
            case Strike.eGameRules.RubberBandDuckPin:
            case Strike.eGameRules.CandlePin:
                break;
        }
    }
    
    // Fired after a frame ends. (if a strike occurs, this is actually 3 throws)
    public static void FinishFrame(MatchState matchState)
    {
        if (IsValidForJudication(matchState) == false)
            return;

        // Frame-level achievements exist only for classic ten-pin; NoScoreFrame and Closed10th are
        // judged once the frame is complete.
        switch (matchState.gameRules)
        {
            case Strike.eGameRules.ClassicTenPin:
                FinishFrame_ClassicTenPin(matchState);
                break;
                
            case Strike.eGameRules.MiniGame:
            case Strike.eGameRules.MegaLane:
                // Nothing to do here
                break;
            
            case Strike.eGameRules.DuckPin:
            case Strike.eGameRules.RubberBandDuckPin:
            case Strike.eGameRules.CandlePin:
                break;
        }
    }
    
    // Fired when a game ends.
    public static void FinishGame(MatchState matchState)
    {
        if (IsValidForJudication(matchState) == false)
            return;

        switch (matchState.gameRules)
        {
            case Strike.eGameRules.ClassicTenPin:
                FinishGame_ClassicTenPin(matchState);
                break;
                
            case Strike.eGameRules.MiniGame:
            case Strike.eGameRules.MegaLane:
            case Strike.eGameRules.DuckPin:
            case Strike.eGameRules.RubberBandDuckPin:
            case Strike.eGameRules.CandlePin:
                // Nothing to do here
                break;
        }
    }
    
    // Fired when a match ends (this can be a single game, or several)
    public static void FinishMatch(TournamentConfig config, MatchState matchState)
    {
        if (IsValidForJudication(matchState) == false)
            return;

        // This is the only hook that passes the TournamentConfig through, because the mini-game
        // checker picks its achievement from config.identifier.
        switch (matchState.gameRules)
        {
            case Strike.eGameRules.ClassicTenPin:
                FinishMatch_ClassicTenPin(matchState);
                break;
            
            case Strike.eGameRules.MiniGame:
            case Strike.eGameRules.MegaLane:
                FinishMatch_MiniGame(config, matchState);
                break;
            
            case Strike.eGameRules.DuckPin:
            case Strike.eGameRules.RubberBandDuckPin:
            case Strike.eGameRules.CandlePin:
                break;
        }
    }
    
    /// <summary>
    /// Unlike the Finish methods, this takes no MatchState, skips IsValidForJudication and reads
    /// the profile from ProfileManager. It never raises newAchievementEvent.
    /// </summary>
    public static void RatedTheGame()
    {
        // Counted only: the achievements card has no icon for it (AchievementsCard skips it), so it queues no card.
        ProfileManager.mainProfile.progress.IncrementCountForAchievement(Strike.eAchievement.RatedTheGame);
    }

    //
    // Rules Judication
    // 
    private static void FinishThrow_ClassicTenPin(MatchState matchState)
    {
        // The cast cannot give null here, because IsValidForJudication already required
        // profiles[0] to be an iMainProfile.
        iMainProfile profile = matchState.profiles[0] as iMainProfile;
        
        PlayerGameInfo currentGame = matchState.matchInfos[0].LastGame;
        PlayerFrameInfo frame  = currentGame.LastFrame();
        PlayerThrowInfo lastThrow   = frame.LastThrow;
        // frameNumber is 1-based: IndexOf returns 0 for the first frame, giving 1, and it is
        // passed in that form to StrikesInARowAtFrameNumber.
        int             frameNumber = currentGame.frames.IndexOf(frame) + 1;
        
        // All pins toppled
        if (lastThrow.AreAllPinsToppled())
        {
            // What sort of throw was it
            int strikesInARow = GameRulesJudicator.StrikesInARowAtFrameNumber(currentGame, frameNumber);
            
            // A count of 0 with every pin down means the rack was cleared without a strike, so the
            // spare checks run. Only the counts 2, 3, 5 and 10 have a streak achievement; any
            // other positive count, such as 4, gets only the Strike award below. Example: a third
            // strike in a row gives 3, so Turkey is processed and then Strike.
            switch (strikesInARow)
            {
                // The split checks all read the toppled layout of this same throw, so Spare,
                // Split, 7-10 Split and Sleeper Pin can all be awarded for one throw.
                case 0:

                    // Spare
                    ProcessAchievement(profile, Strike.eAchievement.Spare);
                    
                    // Spare Strike
                    if (lastThrow.StartingPinLayout.IsFullRack())
                        ProcessAchievement(profile, Strike.eAchievement.SpareStrike);
                    
                    // Split
                    if (SplitsChecker.IsSplit(lastThrow.ToppledPinLayout))
                        ProcessAchievement(profile, Strike.eAchievement.Split);
                    
                    // 7 - 10 Split
                    if (SplitsChecker.Is710Split(lastThrow.ToppledPinLayout))
                        ProcessAchievement(profile, Strike.eAchievement._7_10Split);
                    
                    // Sleeper Pin
                    if (SplitsChecker.HasSleeperPin(lastThrow.ToppledPinLayout))
                        ProcessAchievement(profile, Strike.eAchievement.SleeperPin);
                    
                    break;
                
                // Double Strike
                case 2 :
                    ProcessAchievement(profile, Strike.eAchievement.DoubleStrike);
                    break;
                    
                // Turkey
                case 3 :
                    ProcessAchievement(profile, Strike.eAchievement.Turkey);
                    break;
                    
                // 5 Bagger
                case 5 :
                    ProcessAchievement(profile, Strike.eAchievement._5Bagger);
                    break;
                    
                // 10 Bagger
                case 10 :
                    // 10 is the highest streak checked. An eleventh or twelfth strike in a row
                    // matches no case and earns only Strike.
                    ProcessAchievement(profile, Strike.eAchievement._10Bagger);
                    break;
            }
            
            // Did it include a Strike
            if (strikesInARow > 0)
                ProcessAchievement(profile, Strike.eAchievement.Strike);
        }
        else
        // Gutter ball (first throw only)
        {
            // See STRIKE-1727 - we require a full rack of pins to award gutter ball,
            // and it must be the first throw (not a pick-up throw)
            if (lastThrow.ballLandedInGutter && lastThrow.StartingPinLayout.IsFullRack() && lastThrow.ToppledPinLayout.TotalPins == 0)
                ProcessAchievement(profile, Strike.eAchievement.GutterBall);
        }
    }
    
    /// <summary>
    /// Runs once per completed frame. NoScoreFrame is awarded when PointsForFrame gives 0, and
    /// Closed10th only when the frame at index 9 (frameNumber 10) is closed.
    /// </summary>
    private static void FinishFrame_ClassicTenPin(MatchState matchState)
    {
        iMainProfile profile = matchState.profiles[0] as iMainProfile;

        PlayerGameInfo currentGame = matchState.matchInfos[0].LastGame;
        PlayerFrameInfo frame = currentGame.LastFrame();
        PlayerThrowInfo lastThrow   = frame.LastThrow;
        int             frameNumber = currentGame.frames.IndexOf(frame) + 1;
        
        int framePoints = GameRulesJudicator.PointsForFrame(frame);
        
        // 0 points
        if (framePoints == 0)
            ProcessAchievement(profile, Strike.eAchievement.NoScoreFrame);
        
        // Close 10th
        if (frameNumber == 10 && frame.IsClosed())
        {
            ProcessAchievement(profile, Strike.eAchievement.Closed10th);
        }
    }
    
    private static void FinishGame_ClassicTenPin(MatchState matchState)
    {
        iMainProfile profile = matchState.profiles[0] as iMainProfile;

        PlayerMatchInfo overallMatchInfo = matchState.matchInfos[0];
        PlayerGameInfo currentGame = overallMatchInfo.LastGame;
        // The score thresholds below are checked independently from highest to lowest, so one game
        // can earn several. A 260 game processes _250Game, _225Game and _200Game, while a 300 game
        // processes all five.
        int gameScore = GameRulesJudicator.CurrentScore(currentGame);
        
        // Closed Game
        if (currentGame.AreAllFramesClosed())
        {
            ProcessAchievement(profile, Strike.eAchievement.ClosedGame);
        }
        
        // High score achievements
        if (gameScore >= 300)
            ProcessAchievement(profile, Strike.eAchievement._300Game);

        if (gameScore >= 275)
            ProcessAchievement(profile, Strike.eAchievement._275Game);
        
        if (gameScore >= 250)
            ProcessAchievement(profile, Strike.eAchievement._250Game);
        
        if (gameScore >= 225)
            ProcessAchievement(profile, Strike.eAchievement._225Game);
        
        if (gameScore >= 200)
            ProcessAchievement(profile, Strike.eAchievement._200Game);
    }
    
    private static void FinishMatch_ClassicTenPin(MatchState matchState)
    {
        // SeriesPlayed is awarded only when the match was set up for exactly three games; a match
        // of any other length earns nothing here.
        iMainProfile profile = matchState.profiles[0] as iMainProfile;
        
        // Need to know if we're only playing one game or whether there are several games in the series to decide if
        // we give the "Series played" achievement.
        if (matchState.totalGames == 3)
        {
            ProcessAchievement(profile, Strike.eAchievement.SeriesPlayed);
        }
    }
    
    private static void FinishMatch_MiniGame(TournamentConfig config, MatchState matchState)
    {
        iMainProfile profile = matchState.profiles[0] as iMainProfile;

        // Nothing is awarded unless MiniGame_IsGameClear reports the match as cleared.
        if (GameRulesJudicator.MiniGame_IsGameClear(matchState))
        {
            // UNDEFINED is the no-award marker. A tournament ID not listed below leaves it
            // unchanged, and the check at the end then skips processing.
            Strike.eAchievement achievement = Strike.eAchievement.UNDEFINED;
            
            switch (config.identifier)
            {
                case Strike.eTournament.MiniGame_Spares:
                    // The level, cast to int, is added to the base enum value, so this relies on
                    // each mini-game's Easy member being followed by its harder levels in enum
                    // order. A level value of 2 selects the member two places after SparesEasy.
                    achievement = Strike.eAchievement.SparesEasy + (int)matchState.level;
                    break;
                    
                case Strike.eTournament.MiniGame_Splits:
                    achievement = Strike.eAchievement.SplitsEasy + (int)matchState.level;
                    break;
                    
                case Strike.eTournament.MiniGame_KingPin:
                    achievement = Strike.eAchievement.KingPinEasy + (int)matchState.level;
                    break;

                case Strike.eTournament.MiniGame_MegaLane:
                    // Mega lane has a single achievement whatever the level.
                    achievement = Strike.eAchievement.MegaLaneCompleted;
                    break;
            }
            
            if (achievement != Strike.eAchievement.UNDEFINED)
                ProcessAchievement(profile, achievement);
        }
    }
    
    
    //
    // Utility
    // 
    private static void ProcessAchievement(iMainProfile mainProfile, Strike.eAchievement achievement)
    {
        // The count is incremented before it is read, so a count of 1 means this is the first
        // award. Repeat awards only raise the stored count and show nothing.
        iProgression mainProgress = mainProfile.progress;

        // Increment the count
        mainProgress.IncrementCountForAchievement(achievement);

        // If this is the first time the player has gotten the achievement, alert the tournament tally-ho controller
        if (mainProgress.CountForAchievement(achievement) == 1)
        {
            // The card is only queued here; it appears when AlertBoxQueue is processed later.
            AlertBoxQueue.QueueAchievement(achievement);
            
            // With no subscribers the event field is null, so the check skips the call.
            if (newAchievementEvent != null)
                newAchievementEvent(achievement, null);
        }
    }
}
