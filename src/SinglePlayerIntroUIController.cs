/*
 * Completes the single-player intro screen after the base setup. It shows the first profile's
 * name, falling back to "Player 1" when that is empty. When the profile is a main profile with a
 * recorded score, it also shows the best score and a medal. The medal is white when the best score
 * reaches this match's maximum and black otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerIntroUIController : IntroUIController
{
	public Text			playerNameLabel;

	public Text			bestScoreTitleLabel;
	public Text			bestScoreDescLabel;
    public Image		medalImage;

	// IntroUIController

	public override void Configure(MatchState matchState)
	{
		base.Configure(matchState);

		// Player Name
		if(playerNameLabel != null)
		{
			string playerName = matchState.profiles[0].displayName;
			if(string.IsNullOrEmpty(playerName))
			{
				playerName = "Player 1";
			}
			playerNameLabel.text = playerName;
		}

		// Best Score
		if(bestScoreDescLabel != null)
		{
			int bestScore = -1;
			iMainProfile mainProfile = matchState.profiles[0] as iMainProfile;
			if(mainProfile != null)
			{
				bestScore = mainProfile.progress.BestScoreForGame(matchState.bestScoreID);
			}

			// A best score of -1 means none is recorded, which hides the title, the description
			// and the medal.
			if(mainProfile != null && bestScore > -1)
			{
				bestScoreTitleLabel.gameObject.SetActive(true);
				bestScoreDescLabel.gameObject.SetActive(true);
				bestScoreDescLabel.text = ScoreFormatter.BestScoreDescription(mainProfile, matchState);

				if (medalImage != null)
				{
					medalImage.gameObject.SetActive(true);
					if(GameRulesJudicator.IsMaxScoreReached(bestScore, matchState))
					{
						medalImage.color = Color.white;
					}
					else
					{
						medalImage.color = Color.black;
					}
				}
			}
			else
			{
				bestScoreTitleLabel.gameObject.SetActive(false);
				bestScoreDescLabel.gameObject.SetActive(false);
				if(medalImage != null)
				{
					medalImage.gameObject.SetActive(false);
				}
			}
		}
	}
}
