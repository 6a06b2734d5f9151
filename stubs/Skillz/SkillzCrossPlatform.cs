// Stand-in for the Skillz SDK (SkillzCrossPlatform): offline, no Skillz server. LaunchSkillz opens the Skillz app of
// the stand-in (SkillzStandIn): the player picks one of its tournaments and, on a later frame, the match begins through
// the game's SkillzMatchDelegate. No match is in progress and no player is signed in otherwise (or unless
// SkillzStandIn.StartMatch began one). ReportFinalScore and AbortMatch log, keep the outcome for SkillzStandIn to read,
// end the match and return to the Skillz app, which the player leaves for the game (OnSkillzWillExit, a later frame).
using UnityEngine;
using SkillzSDK.StandIn;

public static class SkillzCrossPlatform
{
	public static void LaunchSkillz(SkillzMatchDelegate matchDelegate)
	{
		SkillzStandIn.Launch(matchDelegate);
	}

	public static bool IsMatchInProgress()
	{
		return SkillzStandIn.MatchInProgress;
	}

	// Null until a player has signed in (Skillz was launched or a match was started).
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
