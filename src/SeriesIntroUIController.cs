/*
 * Prepares the intro screen before a game in a series. It shows a "Game N of M" subtitle,
 * scorecards for games that already have a score, the running series total, and the best score
 * when one is recorded. The series block shows only when the first scorecard is active; otherwise
 * the rules panel takes its place.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeriesIntroUIController : IntroUIController
{
	public Text			subTitleLabel;

	public BaseScorecard[]scorecards;
	public Text[]		gameScoreLabels;

	public Text			seriesScoreDescLabel;
	public Text			bestScoreDescLabel;

	public GameObject	seriesScoreObject;
	public GameObject	bestScoreObject;
	public GameObject	gameRulesObject;

	// IntroUIController

	public override void Configure(MatchState matchState)
	{
		var mainProfile = matchState.profiles[0] as iMainProfile;
		var progress = mainProfile.progress;
		PlayerMatchInfo matchInfo = matchState.matchInfos[0];

		subTitleLabel.text = string.Format("Game {0} of {1}", matchInfo.games.Count, matchState.totalGames);

		ConfigureScorecards(matchInfo);
		seriesScoreObject.SetActive(scorecards[0].gameObject.activeSelf);

		int seriesScore = GameRulesJudicator.SeriesScore(matchInfo);
		seriesScoreDescLabel.text = ScoreFormatter.TenPinScoreDescription(seriesScore);

		if(progress.BestScoreForGame(matchState.bestScoreID) > -1)
		{
			bestScoreObject.gameObject.SetActive(true);
			bestScoreDescLabel.text = ScoreFormatter.BestScoreDescription(mainProfile, matchState);
		}
		else
		{
			bestScoreObject.gameObject.SetActive(false);
		}
		gameRulesObject.SetActive(!seriesScoreObject.activeSelf);
	}

	// Private funcs

	private void ConfigureScorecards(PlayerMatchInfo matchInfo)
	{
		for(int index = 0; index < scorecards.Length; index++)
		{
			var scorecard = scorecards[index];
			// Every card starts hidden and is shown only for a game whose CurrentScore is not -1.
			// A game without a score leaves its card hidden and its score label untouched.
			scorecard.gameObject.SetActive(false);

			if(index < matchInfo.games.Count)
			{
				var game = matchInfo.games[index];
				var score = GameRulesJudicator.CurrentScore(game);
				if(score != -1)
				{
					scorecard.gameObject.SetActive(true);
					scorecard.Configure(game);
					gameScoreLabels[index].text = ScoreFormatter.TenPinScoreDescription(score);
				}
			}
		}
	}
}
