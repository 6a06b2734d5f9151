/*
 * Shows the results of a single-player game: the last game on every scorecard, its score, a record
 * banner for a new high score, the best score, and what to play next. A first profile of one
 * specific profile type gets no play-again or level buttons. Otherwise play-again is offered,
 * unless this match reached its maximum and the next level has no best score yet. In that case a
 * next-level button replaces it and becomes defaultButton. A rating prompt may follow.
 */
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerResultsUIController : ResultsUIController
{
	public Text			subTitleLabel;

	public Text			playerNameLabel;
	public Text			scoreTitleLabel;
	public Text			scoreDescLabel;

	public Text			recordLabel;

	public Text			bestScoreTitleLabel;
	public Text			bestScoreDescLabel;

	public BaseScorecard[]scoreCards;

	public Text			newLevelUnlockedLabel;
	public Button		playAgainButton;
	public Button		mediumLevelButton;
	public Button		hardLevelButton;
	public Button		expertLevelButton;

	// ResultsUIController

	public override void Configure(MatchState matchState)
	{
		PlayerMatchInfo matchInfo = matchState.matchInfos[0];
		PlayerGameInfo game = matchInfo.LastGame;

		subTitleLabel.text = string.Format("{0} {1}", matchState.title, matchState.subTitle);

		if(playerNameLabel != null)
		{
			playerNameLabel.text = matchState.profiles[0].displayName;
		}

		// score card
		foreach(BaseScorecard scorecard in scoreCards)
		{
			scorecard.Configure(game);
		}

		// score label
		scoreTitleLabel.gameObject.SetActive(true);
		// Starts with the title shown and the record hidden; the best-score check below can swap
		// them.
		recordLabel.gameObject.SetActive(false);

		// Total
		scoreDescLabel.text = ScoreFormatter.ScoreDescription(game);

		// Best Score
		int bestScore = -1;
		iMainProfile mainProfile = matchState.profiles[0] as iMainProfile;
		if(mainProfile != null)
		{
			// The record banner needs both a stored best score and the new-high-score flag on this
			// match.
			if(mainProfile.progress.BestScoreForGame(matchState.bestScoreID) > -1 && matchInfo.isNewHighScore)
			{
				scoreTitleLabel.gameObject.SetActive(false);
				recordLabel.gameObject.SetActive(true);
			}

			bestScore = mainProfile.progress.BestScoreForGame(matchState.bestScoreID);
			bestScoreDescLabel.text = ScoreFormatter.BestScoreDescription(mainProfile, matchState);
		}

		// bestScore stays -1 for a profile that is not a main profile, so the best-score labels
		// hide.
		bool showBestScore = (bestScore > -1);
		bestScoreTitleLabel.gameObject.SetActive(showBestScore);
		bestScoreDescLabel.gameObject.SetActive(showBestScore);

		if (matchState.profiles[0] as SkillzProfile != null)
		{
			playAgainButton.gameObject.SetActive(false);
		}
		else
		{
			// Level buttons and the unlock label are hidden again on each call, so only the one
			// chosen below ends up visible.
			playAgainButton.gameObject.SetActive(true);
			if(mediumLevelButton != null)
			{
				mediumLevelButton.gameObject.SetActive(false);
			}
			if(hardLevelButton != null)
			{
				hardLevelButton.gameObject.SetActive(false);
			}
			if(expertLevelButton != null)
			{
				expertLevelButton.gameObject.SetActive(false);
			}
			if(newLevelUnlockedLabel != null)
			{
				newLevelUnlockedLabel.gameObject.SetActive(false);
			}

			TournamentController tournament = TournamentController.instance;
			if(tournament.IsNextLevelAvailable())
			{
				MatchConfig nextMatchConfig = tournament.NextLevelConfig();
				// The next level counts as newly unlocked when this match's best reached the
				// maximum and the next level's best score is still -1. For example, reaching the
				// maximum on Easy shows the Medium button.
				if(GameRulesJudicator.IsMaxScoreReached(bestScore, matchState) && mainProfile.progress.BestScoreForGame(nextMatchConfig.bestScoreID) == -1)
				{
					newLevelUnlockedLabel.gameObject.SetActive(true);
					playAgainButton.gameObject.SetActive(false);
					// Any level other than Easy, Medium or Hard shows no level button, while
					// play-again stays hidden.
					switch (matchState.level)
					{
						case Strike.eLevel.Easy:
						{
							mediumLevelButton.gameObject.SetActive(true);
							defaultButton = mediumLevelButton.gameObject;
							break;
						}

						case Strike.eLevel.Medium:
						{
							hardLevelButton.gameObject.SetActive(true);
							defaultButton = hardLevelButton.gameObject;
							break;
						}

						case Strike.eLevel.Hard:
						{
							expertLevelButton.gameObject.SetActive(true);
							defaultButton = expertLevelButton.gameObject;
							break;
						}
					}
				}
			}
		}

		// A good game may ask for a rating of the game.
		if (RateTheGameAlertBox.ShouldPromptForRating(matchState))
		{
			RateTheGameAlertBox.PromptForRating();
		}
	}
}
