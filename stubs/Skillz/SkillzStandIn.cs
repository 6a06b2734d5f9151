// Stand-in only, not part of the Skillz SDK: starts a Skillz match for a signed-in player, as the Skillz app would
// hand one to the game, and records how the last match ended (the reported score, or aborted).
namespace SkillzSDK.StandIn
{
	public static class SkillzStandIn
	{
		public static bool MatchInProgress { get; private set; }

		public static Player CurrentPlayer { get; private set; }

		// The score of the last match that ended with ReportFinalScore; null if it was aborted or none has ended.
		public static int? ReportedScore { get; private set; }

		public static bool LastMatchAborted { get; private set; }

		public static void StartMatch(string playerDisplayName)
		{
			CurrentPlayer = new Player(playerDisplayName);
			MatchInProgress = true;
			ReportedScore = null;
			LastMatchAborted = false;
		}

		// Back to the starting state: no player, no match, no outcome.
		public static void Reset()
		{
			CurrentPlayer = null;
			MatchInProgress = false;
			ReportedScore = null;
			LastMatchAborted = false;
		}

		internal static void EndMatch(int? score, bool aborted)
		{
			MatchInProgress = false;
			ReportedScore = score;
			LastMatchAborted = aborted;
		}
	}
}
