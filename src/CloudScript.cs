/*
 * Sends a two-player match result to a PlayFab Cloud Script function and copies the statistics it
 * returns onto each player's profile. MatchResults scores both games, picks the forfeit, win-lose
 * or draw case, and passes an argument object to one of three private senders. Each sender goes
 * through Execute, which calls the Live revision, logs server output, retries after a renewed
 * session, and ends by calling exactly one of its two callbacks. ExtractStatistics turns each
 * named part of the JSON reply into statistic values, and completion reports true only when both
 * players' statistics were found.
 */
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CloudScript
{
    /// <summary>
    /// Runs a named Cloud Script function and calls OnSuccess with its JsonObject result or OnError
    /// otherwise; retryCount limits re-sends after session renewal, so the default 3 allows at most
    /// four requests (3, 2, 1, then 0 stops).
    /// </summary>
    private static void Execute(string functionName, object args, Action<JsonObject> OnSuccess, Action OnError, int retryCount = 3)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest()
        {
            FunctionName = functionName,
            FunctionParameter = args == null ? new { } : args,
            RevisionSelection = CloudScriptRevisionOption.Live,
            GeneratePlayStreamEvent = false
        };

        PlayFabClientAPI.ExecuteCloudScript( request, result =>
        {
            // Server-side log lines are echoed before the error check, so they also appear for
            // failed runs.
            foreach (var log in result.Logs)
            {
                Debug.LogFormat("{0} Log: {1}\n Data:{2}", log.Level, log.Message, log.Data);
            }

            // A function that failed on the server arrives as result.Error inside this success
            // callback, so it is checked here, apart from the request error handler below.
            if (result.Error != null)
            {
                Debug.LogErrorFormat("There was error in the Cloud Script function {0}:\n Error Code: {1}\n Message: {2}\n StackTrace: {3}",
                    result.FunctionName,
                    result.Error.Error,
                    result.Error.Message,
                    result.Error.StackTrace);

                OnError();
            }
            else
            {   
                // Only a JSON object result is accepted; a null or non-object result goes to
                // OnError.
                JsonObject json = result.FunctionResult as JsonObject;
                if (json == null)
                {
                    Debug.LogErrorFormat("Failed to convert function result in to json object for cloud script function '{0}'", functionName);
                    OnError();
                }
                else
                {
                    OnSuccess(json);
                }
            }
        },
        error =>
        {
            // Request-level errors go to the login manager, which reports whether an expired
            // session was renewed; only then is the same call repeated with one fewer retry.
            PlayFabLoginManager.ProcessErrorForExpiredSession( error, (renewedSession) =>
            {
                if( renewedSession == true && retryCount > 0 )
                {
                    Execute( functionName, args, OnSuccess, OnError, retryCount - 1 );
                }
                else
                {
                    Debug.LogErrorFormat( "PlayFabError '{0}' when executing cloud script function '{1}'", error.ToString(), functionName );
                    OnError();
                }
            });
        });
    }

    /// <summary>
    /// Sent to Cloud script to update the player's statistics upon returning from a live match
    /// </summary>
    /// <param name="onCompletion">Is called after attempting to update the statistics - true if success</param>
    public static void MatchResults( MatchState matchState, Action<bool> onCompletion )
    {
        // Indexes 0 and 1 of profiles and matchInfos are taken as the same two players in the same
        // order; a profile that is not an iOnlineProfile becomes null here.
        string matchID = matchState.guid;
        iOnlineProfile profile1 = matchState.profiles[0] as iOnlineProfile;
        iOnlineProfile profile2 = matchState.profiles[1] as iOnlineProfile;
        PlayerMatchInfo info1 = matchState.matchInfos[0];
        PlayerMatchInfo info2 = matchState.matchInfos[1];

        // Scores are read first; a game not finished within matchState.TotalFrames is then sent as
        // -1 instead of its score.
        int score1 = GameRulesJudicator.CurrentScore( info1.LastGame );
        int score2 = GameRulesJudicator.CurrentScore( info2.LastGame );

        //Invalidate unfinished games
        if( !GameRulesJudicator.IsClassicTenPinGameFinished( info1.LastGame, matchState.TotalFrames ) )
        {
            score1 = -1;
        }

        if( !GameRulesJudicator.IsClassicTenPinGameFinished( info2.LastGame, matchState.TotalFrames ) )
        {
            score2 = -1;
        }

        // Forfeit is checked before the result switch and takes precedence; the forfeiting
        // player's score is always sent as -1, and if both forfeited only player 1 is treated as
        // the forfeiter.
        if( info1.result == Strike.ePlayResult.Forfeited )
        {
            MatchResults_Forfeit( matchID, profile1, -1, profile2, score2, onCompletion );
            return;
        }
        else if( info2.result == Strike.ePlayResult.Forfeited )
        {
            MatchResults_Forfeit( matchID, profile2, -1, profile1, score1, onCompletion );
            return;
        }

        // The switch reads player 1's result: Winner makes player 1 the winner, Loser swaps the
        // argument order so player 2 is the winner, Draw keeps the order, and any other result
        // sends no request.
        switch( matchState.matchInfos[0].result )
        {
            case Strike.ePlayResult.Winner:
                MatchResults_WinLose( matchID, profile1, score1, profile2, score2, onCompletion );
                break;

            case Strike.ePlayResult.Loser:
                MatchResults_WinLose( matchID, profile2, score2, profile1, score1, onCompletion );
                break;

            case Strike.ePlayResult.Draw:
                MatchResults_Draw( matchID, profile1, score1, profile2, score2, onCompletion );
                break;

            default:
                break;
        }
    }

    private static void MatchResults_WinLose( string matchID, iOnlineProfile winningProfile, int winningGameScore, iOnlineProfile losingProfile, int losingGameScore, Action<bool> onCompletion)
    {
        // Property names of this anonymous object become the function's parameter names, so they
        // must match what the server script reads.
        object args = new
        {
            matchID = matchID,
            winnerGameID = winningProfile.membershipId,
            winnerScore = winningGameScore,
            loserGameID = losingProfile.membershipId,
            loserScore = losingGameScore
        };

        Execute("MatchResults_WinLose", args, (JsonObject jsonResult) =>
        {
            // Each side's statistics are applied independently, so one profile may be updated even
            // when the other entry is missing and completion reports false.
            var winnerStats = ExtractStatistics( "WinnerStats", jsonResult );
            if( winnerStats != null )
            {
                winningProfile.stats.UpdateWithPlayFabStats( winnerStats );
            }

            var loserStats = ExtractStatistics( "LoserStats", jsonResult );
            if( loserStats != null )
            {
                losingProfile.stats.UpdateWithPlayFabStats( loserStats );
            }

            onCompletion(winnerStats != null && loserStats != null);
        },

        () =>
        {
            onCompletion(false);
        });
    }

    /// <summary>
    /// Returns the statistics stored under name in the reply, or null with a warning when the key
    /// is absent.
    /// </summary>
    private static List<StatisticValue> ExtractStatistics(string name, JsonObject json)
    {
        object statsValue;
        if (!json.TryGetValue(name, out statsValue))
        {
            Debug.LogWarningFormat("Failed to find stats for name '{0}'", name );
            return null;
        }

        // Serialising the value and parsing it again turns the loosely typed JSON node into a
        // typed List<StatisticValue>.
        string serializedJson = JsonWrapper.SerializeObject(statsValue);
        return JsonWrapper.DeserializeObject<List<StatisticValue>>(serializedJson);
    }

    private static void MatchResults_Draw( string matchID, iOnlineProfile profile1, int gameScore1, iOnlineProfile profile2, int gameScore2, Action<bool> onCompletion )
    {
        object args = new
        {
            matchID = matchID,
            gameID1 = profile1.membershipId,
            score1 = gameScore1,
            gameID2 = profile2.membershipId,
            score2 = gameScore2
        };

        Execute("MatchResults_Draw", args, (JsonObject jsonResult) =>
        {
            var stats1 = ExtractStatistics( "Draws1", jsonResult );
            if( stats1 != null )
            {
                profile1.stats.UpdateWithPlayFabStats( stats1 );
            }

            var stats2 = ExtractStatistics( "Draws2", jsonResult );
            if( stats2 != null )
            {
                profile2.stats.UpdateWithPlayFabStats( stats2 );
            }

            onCompletion(stats1 != null && stats2 != null);
        },

        () =>
        {
            onCompletion(false);
        });
   }

   private static void MatchResults_Forfeit( string matchID, iOnlineProfile forfeitingProfile, int forefeitingGameScore, iOnlineProfile otherProfile, int otherGameScore, Action<bool> onCompletion )
    {
        object args = new
        {
            matchID = matchID,
            forfeitingGameID = forfeitingProfile.membershipId,
            forfeitingScore = forefeitingGameScore,
            otherGameID = otherProfile.membershipId,
            otherMatchScore = otherGameScore
        };

        Execute("MatchResults_Forfeit", args, (JsonObject jsonResult) =>
        {
            // In a forfeit reply, "Forfeits" holds the forfeiting player's statistics and "Wins"
            // the other player's.
            var forfeitingPlayerStats = ExtractStatistics( "Forfeits", jsonResult );
            if( forfeitingPlayerStats != null )
            {
                forfeitingProfile.stats.UpdateWithPlayFabStats( forfeitingPlayerStats );
            }

            var winnerStats = ExtractStatistics( "Wins", jsonResult );
            if( winnerStats != null )
            {
                otherProfile.stats.UpdateWithPlayFabStats( winnerStats );
            }

            onCompletion(forfeitingPlayerStats != null && winnerStats != null);
        },

        () =>
        {
            onCompletion(false);
        });
    }
}
