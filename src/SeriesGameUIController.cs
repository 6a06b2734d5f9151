/*
 * Fills the in-game HUD for a series from the first profile and first match info, whatever player
 * number is passed. It sets the name, the ball icon, the scorecard for the current game and the
 * pin layout of the last throw.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeriesGameUIController : GameUIController
{
	public BaseScorecard[]	scorecards;

	public Text nameLabel;
	public BallIcon ballIcon;
	public PinLayoutIndicator pinLayoutIndicator;

	// Configuration

	#region implemented abstract members of GameUIController

	public override void Configure(MatchState matchState, int playerNumber)
	{
		var profile = matchState.profiles[0];
		nameLabel.text = profile.displayName;
		ballIcon.ConfigureWithProfile(profile);

		var matchInfo = matchState.matchInfos[0];

		ConfigureScorecards(matchInfo);
		ConfigurePinLayout(matchInfo);
	}

	#endregion

	// Private -- Configuration

	void ConfigureScorecards(PlayerMatchInfo matchInfo)
	{
		int index = 0;
		foreach(var scorecard in scorecards)
		{
			// Only the slot whose position matches the number of games played is shown. For
			// example, with 2 games only scorecard index 1 is visible.
			if(matchInfo.games.Count == (index + 1))
			{
				scorecard.gameObject.SetActive(true);
				scorecard.Configure(matchInfo.games[index]);
			}
			else
			{
				scorecard.gameObject.SetActive(false);
			}
			index++;
		}
	}

	void ConfigurePinLayout (PlayerMatchInfo matchInfo)
	{
		var lastFrame = matchInfo.LastGame.LastFrame();
		if(lastFrame != null)
		{
			var lastThrow = lastFrame.LastThrow;
			if(lastThrow != null)
			{
				pinLayoutIndicator.Configure(lastThrow.StartingPinLayout);
			}
		}
	}
}
