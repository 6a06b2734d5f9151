using Strike;

/// <summary>
/// Best scores, trophies won and achievement counts of a profile.
/// </summary>
public interface iProgression
{
	/// <summary>
	/// Returns -1 when there is no score for the game.
	/// </summary>
	int BestScoreForGame(string scoreID);
	void SetBestScoreForGame(int score, string scoreID);

	int WonCountForTrophy(eTrophy trophy);

	int CountForAchievement(eAchievement achievement);
	void IncrementCountForAchievement(eAchievement achievement);
}
