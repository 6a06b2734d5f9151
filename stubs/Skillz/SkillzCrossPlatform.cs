// Stand-in for the Skillz SDK (SkillzCrossPlatform): offline, no Skillz app or server. No match is in progress and no
// player is signed in unless SkillzStandIn.StartMatch began one; ReportFinalScore and AbortMatch log, keep the outcome
// for SkillzStandIn to read, and end the match.
using UnityEngine;
using SkillzSDK.StandIn;

public static class SkillzCrossPlatform
{
	public static bool IsMatchInProgress()
	{
		return SkillzStandIn.MatchInProgress;
	}

	// Null until a player has signed in (a match was started).
	public static SkillzSDK.Player GetPlayer()
	{
		return SkillzStandIn.CurrentPlayer;
	}

	public static void ReportFinalScore(int score)
	{
		if (!SkillzStandIn.MatchInProgress)
		{
			Debug.LogWarning("Skillz stand-in: ReportFinalScore(" + score + ") with no match in progress, ignored");
			return;
		}
		Debug.Log("Skillz stand-in: final score " + score + " reported, match over");
		SkillzStandIn.EndMatch(score, false);
	}

	public static void AbortMatch()
	{
		if (!SkillzStandIn.MatchInProgress)
		{
			Debug.LogWarning("Skillz stand-in: AbortMatch with no match in progress, ignored");
			return;
		}
		Debug.Log("Skillz stand-in: match aborted");
		SkillzStandIn.EndMatch(null, true);
	}
}
