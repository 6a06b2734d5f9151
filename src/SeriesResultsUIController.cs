/*
 * Shows the results after a game in a series. It displays a subtitle with the game number, one
 * scorecard per played game, a running or final series total, the best score if one is recorded,
 * and the buttons for what comes next. The button set depends on whether the match is finished.
 * ConfigureButtons also sets defaultButton, which the base class later selects for controller
 * users.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeriesResultsUIController : ResultsUIController
{
	public Text			subTitleLabel;

	public BaseScorecard[]scorecards;
	public Text[]		gameScoreLabels;

	public Text			seriesScoreTitleLabel;
	public Text			seriesScoreDescLabel;

	public Text			bestScoreTitleLabel;
	public Text			bestScoreDescLabel;

	public Text 		recordLabel;

	public GameObject	nextGameButton;
	public GameObject	playAgainButton;
	public GameObject	finishButton;
	public GameObject	exitButton;
	public GameObject	saveExitButton;

	// ResultsUIController

	public override void Configure(MatchState matchState)
	{
		var mainProfile = matchState.profiles[0] as iMainProfile;
		var progress = mainProfile.progress;
		PlayerMatchInfo matchInfo = matchState.matchInfos[0];

		subTitleLabel.text = string.Format("Game {0} Results", matchInfo.games.Count);

		ConfigureScorecards(matchInfo);

		// The record label replaces the series title only at the end of the match with a new high
		// score; during the series the title always shows.
		if(GameRulesJudicator.IsMatchFinished(matchState) && matchInfo.isNewHighScore)
		{
			recordLabel.gameObject.SetActive(true);
		}
		else
		{
			recordLabel.gameObject.SetActive(false);
		}
		seriesScoreTitleLabel.gameObject.SetActive(!recordLabel.gameObject.activeSelf);

		seriesScoreTitleLabel.text = GameRulesJudicator.IsMatchFinished(matchState) ?  "Final Total" : "Running Total";
		int seriesScore = GameRulesJudicator.SeriesScore(matchInfo);
		seriesScoreDescLabel.text = ScoreFormatter.TenPinScoreDescription(seriesScore);

		if(progress.BestScoreForGame(matchState.bestScoreID) > -1)
		{
			bestScoreTitleLabel.gameObject.SetActive(true);
			bestScoreDescLabel.gameObject.SetActive(true);
			bestScoreDescLabel.text = ScoreFormatter.BestScoreDescription(mainProfile, matchState);
		}
		else
		{
			bestScoreTitleLabel.gameObject.SetActive(false);
			bestScoreDescLabel.gameObject.SetActive(false);
		}

		ConfigureButtons(matchState);
	}

	// Private funcs

	private void ConfigureScorecards(PlayerMatchInfo matchInfo)
	{
		for(int index = 0; index < scorecards.Length; index++)
		{
			var scorecard = scorecards[index];
			// Cards past the number of games played are hidden. For example, after game 2, index 2
			// onward is hidden.
			if(index >= matchInfo.games.Count)
			{
				scorecard.gameObject.SetActive(false);
				continue;
			}
			scorecard.gameObject.SetActive(true);

			var game = matchInfo.games[index];
			scorecard.Configure(game);
			gameScoreLabels[index].text = ScoreFormatter.ScoreDescription(game);
		}
	}

	private void ConfigureButtons(MatchState matchState)
	{
		bool isMatchFinished = GameRulesJudicator.IsMatchFinished(matchState);
		nextGameButton.SetActive(!isMatchFinished);
		playAgainButton.SetActive(isMatchFinished);
		finishButton.SetActive(isMatchFinished);

		// Exit buttons appear only mid-series, and then just one of them, chosen by whether the
		// tournament allows saving.
		if(isMatchFinished)
		{
			exitButton.SetActive(false);
			saveExitButton.SetActive(false);
		}
		else
		{
			var config = TournamentController.instance.config;
			exitButton.SetActive(!config.canSaveGame);
			saveExitButton.SetActive(config.canSaveGame);
		}

		// Focus goes to finish once the series is over, and to next game otherwise.
		defaultButton = isMatchFinished ? finishButton : nextGameButton;
	}
}
