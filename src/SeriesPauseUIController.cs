/*
 * Adds series detail to the pause menu. After the base setup, it overwrites the subtitle with
 * "Game N of M", configures a scorecard and score label for each game played, and shows the series
 * total only when the first scorecard's object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeriesPauseUIController : PauseUIController
{
	public BaseScorecard[]scorecards;
	public Text[]		gameScoreLabels;

	public Text			seriesScoreDescLabel;

	public GameObject	seriesScoreObject;

	// PauseUIController

	public override void Configure(MatchState matchState)
	{
		base.Configure(matchState);

		PlayerMatchInfo matchInfo = matchState.matchInfos[0];
		subTitleLabel.text = string.Format("Game {0} of {1}", matchInfo.games.Count, matchState.totalGames);

		ConfigureScorecards(matchInfo);
		seriesScoreObject.SetActive(scorecards[0].gameObject.activeSelf);

		int seriesScore = GameRulesJudicator.SeriesScore(matchInfo);
		seriesScoreDescLabel.text = ScoreFormatter.TenPinScoreDescription(seriesScore);
	}

	// Private funcs

	private void ConfigureScorecards(PlayerMatchInfo matchInfo)
	{
		for(int index = 0; index < scorecards.Length; index++)
		{
			if(index < matchInfo.games.Count)
			{
				var game = matchInfo.games[index];
				scorecards[index].Configure(game);
				int score = GameRulesJudicator.CurrentScore(game);
				gameScoreLabels[index].text = ScoreFormatter.TenPinScoreDescription(score);
			}
			else
			{
				// Slots past the games played get an empty label; their scorecards are not hidden
				// here.
				gameScoreLabels[index].text = string.Empty;
			}
		}
	}
}
