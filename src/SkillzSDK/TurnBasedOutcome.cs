/*
 * Outcome values for turn-based matches and rounds, each counting up from Loss = 0.
 */
namespace SkillzSDK
{
	public enum TurnBasedMatchOutcome {
		Loss = 0,
		Win,
		Draw,
		NoOutcome
	}

	public enum TurnBasedRoundOutcome {
		Loss = 0,
		Win,
		Draw,
		NoOutcome
	}
}
