using System;
using Strike;
using UnityEngine;

/// <summary>
/// The game's side of Skillz (its match delegate): a match that Skillz begins is played as the eSports tournament that
/// the match's "tournament" game parameter names; TournamentController reports its score or aborts it. When the player
/// leaves Skillz the game goes back to the eSports title.
/// </summary>
public class StrikeSkillzController : SkillzMatchDelegate
{
	/// <summary>The game parameter of a Skillz tournament that holds its eTournament value.</summary>
	public const string tournamentParam = "tournament";

	public void OnMatchWillBegin(SkillzSDK.Match matchInfo)
	{
		Debug.Log("Skillz match " + matchInfo.ID + " (" + matchInfo.Name + ") will begin");

		TournamentConfig config = LoadTournamentConfig(matchInfo);
		if (config == null)
		{
			// A match the game cannot play is handed back to Skillz rather than left hanging.
			SkillzCrossPlatform.AbortMatch();
			return;
		}

		TournamentController.CreateInstance(config);
		TournamentController.instance.LaunchNewTournament();
	}

	public void OnSkillzWillExit()
	{
		SceneFader.FadeOutAndLoadScene(eSceneID.eSports_Title);
	}

	/// <summary>
	/// The eSports tournament the match is played as, or null (logged) when its parameters name no Skillz tournament.
	/// </summary>
	private static TournamentConfig LoadTournamentConfig(SkillzSDK.Match matchInfo)
	{
		string value;
		int id;
		if (matchInfo.GameParams == null || !matchInfo.GameParams.TryGetValue(tournamentParam, out value)
		    || !int.TryParse(value, out id) || !Enum.IsDefined(typeof(eTournament), id))
		{
			Debug.LogError("Skillz match " + matchInfo.ID + " names no tournament of the game");
			return null;
		}

		TournamentConfig config = ((eTournament)id).LoadConfig();
		if (config == null || config.matchConfigs.Length == 0 || config.matchConfigs[0].gameType != eGameType.Skillz)
		{
			Debug.LogError("Skillz match " + matchInfo.ID + " names " + (eTournament)id + ", which is not a Skillz tournament");
			return null;
		}
		return config;
	}
}
