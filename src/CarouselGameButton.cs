using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A concretized carousel item type that allows for simple game selction from within the
/// carousel.  It reflects locked/unlocked state and lets the user navigate to any of those
/// levels (thus in a sense bypassing the currently active progression mechanism).
/// </summary>
public class CarouselGameButton : StrikeButton
{
	public Text titleText;
    public Image padlockImage;
    public Image medalImage;
    public Text bestScoreText;

    public void ConfigureWithMatchConfig(MatchConfig matchConfig, bool isLocked)
    {
		// default - hide everything
        padlockImage.gameObject.SetActive(false);
        // Every indicator is reset first because buttons may be reused for different configs.
        bestScoreText.gameObject.SetActive(false);
		if (medalImage != null)
			medalImage.gameObject.SetActive(false);

        Button button = GetComponent<Button>();
        // Locked items cannot be pressed.
        button.interactable = !isLocked;
		
        if (isLocked)
        {
			titleText.text = "Locked";
            padlockImage.gameObject.SetActive(true);
        }
        else
        {
			// A config with level NA gets a generic Play title.
			if (matchConfig.level == Strike.eLevel.NA)
			{
				titleText.text = "Play";
			}
			else
			{
                titleText.text = matchConfig.level.GetStringValue();
			}

            iMainProfile profile = ProfileManager.mainProfile;
            iProgression progression = profile.progress;

			int bestScore = progression.BestScoreForGame(matchConfig.bestScoreID);
			bool maxScoreReached = GameRulesJudicator.IsMaxScoreReached(bestScore, matchConfig);
			
			// Without a medal image, a max score shows the best score text instead.
			if (medalImage != null && maxScoreReached)
            {
				medalImage.gameObject.SetActive(true);
            }
            else
            {
				bestScoreText.gameObject.SetActive(true);
	            
				// A best score of -1 or lower means the game has never been scored, so it shows
				// New.
				if (progression.BestScoreForGame(matchConfig.bestScoreID) > -1)
                {
		            bestScoreText.text = ScoreFormatter.BestScoreDescription(profile, matchConfig);
                }
                else
                {
		            bestScoreText.text = "New";
				}
			}
        }
	}
}
