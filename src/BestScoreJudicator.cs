using Strike;

/// <summary>
/// Records best scores and, through won tournaments, trophies and rank-ups for the main profile.
/// </summary>
public static class BestScoreJudicator
{
    public static void FinishMatch(MatchState matchState)
    {
        if ((matchState.profiles[0] is iMainProfile) == false)
            return;
        
        if (matchState.profiles.Count > 1 )
            return;
        
        switch (matchState.gameRules)
        {
            case Strike.eGameRules.ClassicTenPin:
            case Strike.eGameRules.DuckPin:
            case Strike.eGameRules.RubberBandDuckPin:
            case Strike.eGameRules.CandlePin:
                FinishMatch_ClassicTenPin(matchState);
                break;
            
            case Strike.eGameRules.MiniGame:
            case Strike.eGameRules.MegaLane:
                FinishMatch_MiniGame(matchState);
                break;
        }
    }
    
    private static void FinishMatch_ClassicTenPin(MatchState matchState)
    {
        iMainProfile mainProfile = matchState.profiles[0] as iMainProfile;
        iProgression mainProgress = mainProfile.progress;
        string bestScoreID = matchState.bestScoreID;

        PlayerMatchInfo matchInfo = matchState.matchInfos[0];

        // We are hackily making some assumptions here - basically that we can only have more than one game
        // in a tournament that has been played in one sitting.

        int score = 0;
        // A single game uses that game's score; longer matches use the series total.
        if (matchState.totalGames == 1)
        {
            score = GameRulesJudicator.CurrentScore(matchInfo.LastGame);
        }
        else
        {
            score = GameRulesJudicator.SeriesScore(matchInfo);
        }
        
        // Need to reset this flag, the real one will be calculated below (it's a saved flag).
        matchInfo.isNewHighScore = false;

        // A score of 0 is never a new high; with no saved best (-1) any positive score is one.
        if (score > 0)
        {
            if (mainProgress.BestScoreForGame(bestScoreID) != -1)
            {
                matchInfo.isNewHighScore = (score > mainProgress.BestScoreForGame(bestScoreID));
            }
            else
            {
                matchInfo.isNewHighScore = (score > 0);
            }
        }

        // Store the new best score
        mainProgress.SetBestScoreForGame(score, bestScoreID);
    }
    
    private static void FinishMatch_MiniGame(MatchState matchState)
    {
        iMainProfile mainProfile = matchState.profiles[0] as iMainProfile;
        iProgression mainProgress = mainProfile.progress;
        
        string bestScoreID = matchState.bestScoreID;
        PlayerMatchInfo matchInfo = matchState.matchInfos[0];
        
        // Store the best number of frames cleared
        int framesCleared = matchInfo.LastGame.TotalFramesCleared();
        
        // A stored -1 means no best recorded yet.
        if (mainProgress.BestScoreForGame(bestScoreID) > -1)
        {
            matchInfo.isNewHighScore = (framesCleared > mainProgress.BestScoreForGame(bestScoreID));
        }
        else
        {
            matchInfo.isNewHighScore = (framesCleared > 0);
        }
        
        mainProgress.SetBestScoreForGame(framesCleared, bestScoreID);
    }
    
    public static void WonTournament(TournamentConfig wonTournamentConfig, iMainProfile profile, out bool wonTrophy )
    {
        wonTrophy = false;
        
        Progression mainProgress = profile.progress as Progression;
        if (mainProgress == null)
            return;
        
        if (wonTournamentConfig.trophy == Strike.eTrophy.NoTrophy)
            return;

        // The rank is read before the trophy count goes up so any rank change can be detected.
        Strike.eRank playerCurrentRank = profile.rank;
        
        mainProgress.IncrementWonCountForTrophy(wonTournamentConfig.trophy);
        wonTrophy = true;

        // Check to see if they ranked up!
        Strike.eRank newRank = profile.rank;
        // Tournament unlocks are only checked when the rank changes.
        if (newRank != playerCurrentRank)
        {
            AlertBoxQueue.QueueRankUp(newRank);
                
            // Check to see if any tournaments were unlocked
            foreach(Strike.eTournament tournament in System.Enum.GetValues(typeof(Strike.eTournament)))
            {
                TournamentConfig config = tournament.LoadConfig();
                
                // Skip nulls
                if (config == null)
                    continue;
                    
                // Check to see if the new rank has unlocked the tournament
                if (playerCurrentRank.TotalStars() < config.rankStarsRequired &&
                    newRank.TotalStars() >= config.rankStarsRequired)
                {
                    AlertBoxQueue.QueueTournamentUnlocked(tournament);
                }
            }
        }
    }
    
    /// <summary>
    /// Adds one win for the trophy and queues an alert only on the first win.
    /// </summary>
    private static void ProcessTrophyWon(iMainProfile mainProfile, Strike.eTrophy trophy)
    {
        Progression mainProgress = mainProfile.progress as Progression;
        if (mainProgress == null)
            return;

        // Increment the count
        mainProgress.IncrementWonCountForTrophy(trophy);

        // If this is the first time the player has got the trophy, alert the tournament tally-ho controller
        if (mainProgress.WonCountForTrophy(trophy) == 1)
            AlertBoxQueue.QueueTrophy(trophy);
    }
}
