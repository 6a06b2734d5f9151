using UnityEngine;
using PlayFab.Json;

using Strike;

public class LegacyProgression : iProgression
{
	public static readonly string keyPrefixProgress = "Progress:";

	public LegacyProgression()
	{
	}

	string ScoreKeyForID(string legacyScoreID)
	{
		return legacyScoreID + "_Strike_Profile_Score";
	}

	string MaxScoreKeyForID(string legacyScoreID)
	{
		return legacyScoreID + "_Strike_Profile_MaxScore";
	}
	
	/// <summary>
	/// Returns -1 when no score was ever stored under the old key.
	/// </summary>
	public int BestScoreForGame(string scoreID)
	{
		return PlayerPrefs.GetInt(MaxScoreKeyForID(scoreID), -1);
	}

	public void SetBestScoreForGame(int score, string scoreID)
	{
		//does not need implementing, it can never overwrite a score
	}

	public int WonCountForTrophy(eTrophy trophy)
	{
		//does not need implementing, started counting with new profile
		return 0;
	}

	public int CountForAchievement(eAchievement achievement)
	{
		//does not need implementing, started counting with new profile
		return 0;
	}

	public void IncrementCountForAchievement(eAchievement achievement)
	{
		//does not need implementing, started counting with new profile
	}
}
