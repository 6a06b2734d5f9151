/*
 * Holds a player's online match record and scoring stats, taken from a PlayFab statistics list by
 * exact statistic name. It derives the played-match count and the win rate from the four result
 * counters. Values persist between updates, so a list that lacks a name leaves the earlier value
 * in place.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;


public class OnlineStats
{	
    const string winsKey = "Wins";
    const string lossesKey = "Losses";
    const string drawsKey = "Draws";
    const string forfeitsKey = "Forfeits";

    const string bestGameScoreKey = "Best Game Score";

    const string bowlingAverageKey = "Bowling Average";

    public int _matchWins;
    public int _matchLosses;
    public int _matchDraws;
    public int _matchForfeits;

    /// <summary>
    /// -1 means no statistic with this name has been received yet.
    /// </summary>
    int _bestGameScore = -1;
    int _bowlingAverage = -1;

    public static OnlineStats CreateFromPlayFabStats(List<StatisticValue> playFabStats)
    {
        OnlineStats stats = new OnlineStats ();

        stats.UpdateWithPlayFabStats (playFabStats);

        return stats;
    }

    public void UpdateWithPlayFabStats(List<StatisticValue> playFabStats)
    {
        // Each matching name overwrites its field, so a repeated name keeps its last value; names
        // outside the six keys are only logged.
        foreach (StatisticValue stat in playFabStats)
        {
            if (stat.StatisticName == winsKey)
            {
                _matchWins = stat.Value;
                continue;
            }
            if (stat.StatisticName == lossesKey)
            {
                _matchLosses = stat.Value;
                continue;
            }
            if (stat.StatisticName == drawsKey)
            {
                _matchDraws = stat.Value;
                continue;
            }
            if (stat.StatisticName == forfeitsKey)
            {
                _matchForfeits = stat.Value;
                continue;
            }
            if (stat.StatisticName == bestGameScoreKey)
            {
                _bestGameScore = stat.Value;
                continue;
            }
            if (stat.StatisticName == bowlingAverageKey)
            {
                _bowlingAverage = stat.Value;
                continue;
            }

            Debug.LogWarningFormat ("Unhandled stat '{0}'", stat.StatisticName);
        }
    }

    public int matchWins {
        get {
            return _matchWins;
        }
    }

    public int matchLosses {
        get {
            return _matchLosses;
        }
    }

    public int matchDraws {
        get {
            return _matchDraws;
        }
    }

    public int matchForfeits {
        get {
            return _matchForfeits;
        }
    }

    public int matchesPlayed {
        get {
            // Forfeits count as played matches.
            return matchWins + matchLosses + matchDraws + matchForfeits;
        }
    }

    public float matchWinRate{
        get {
            // -1 marks that no matches were played, so it cannot be mistaken for a 0% rate; 3 wins
            // out of 6 played gives 0.5.
            if (matchesPlayed == 0)
            {
                return -1;
            }

            return (float) matchWins / (float) matchesPlayed;
        }
    }

    public int bestGameScore {
        get {
            return _bestGameScore;
        }
    }

    public int bowlingAverage {
        get {
            return _bowlingAverage;
        }
    }
}
