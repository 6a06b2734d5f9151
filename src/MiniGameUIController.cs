/*
 * Fills one player's in-game HUD from the match state. The scorecard, ball icon and name are set
 * on every call. The pin layout, attempts indicator, frame number and total-pins labels are set
 * only when their references exist. Awake first fills any unassigned optional reference by looking
 * up a tagged scene object, so Configure must run after Awake for those lookups to count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGameUIController : GameUIController
{
	public BaseScorecard	scoreCard;
	public Text				nameLabel;
	public BallIcon			ballIcon;

	public PinLayoutIndicator	pinLayout;
	public AttemptsRemainingIndicator	attemptsRemaining;
	public Text			frameNumberLabel;
	public Text			totalPinsLabel;

	public override void Awake()
	{
		base.Awake();

		// Inspector assignments take priority. The tag lookup runs only for a missing reference,
		// and it leaves the field null when no tagged object or component is found, so Configure
		// then skips it.
		if(pinLayout == null)
		{
			GameObject pinLayoutIndicatorObj = GameObject.FindGameObjectWithTag("Pin Layout Indicator");
			if(pinLayoutIndicatorObj != null)
			{
				pinLayout = pinLayoutIndicatorObj.GetComponent<PinLayoutIndicator>();
			}
		}

		if(frameNumberLabel == null)
		{
			GameObject frameNumberObj = GameObject.FindGameObjectWithTag("Frame Number");
			if(frameNumberObj != null)
			{
				frameNumberLabel = frameNumberObj.GetComponent<Text>();
			}
		}

		if(totalPinsLabel == null)
		{
			GameObject totalPinsObj = GameObject.FindGameObjectWithTag("Total Pins");
			if(totalPinsObj != null)
			{
				totalPinsLabel = totalPinsObj.GetComponent<Text>();
			}
		}
	}

	// GameUIController

	public override void Configure(MatchState matchState, int playerNumber)
	{
		// playerNumber is one-based, so player 1 reads matchInfos[0]. The profile, however, is
		// always profiles[0], whatever the player number.
		PlayerGameInfo gameInfo = matchState.matchInfos[playerNumber-1].LastGame;
		iProfile profile = matchState.profiles[0];
		scoreCard.Configure(gameInfo);
		ballIcon.ConfigureWithProfile(profile);

		nameLabel.text = profile.displayName;

		if(pinLayout != null)
		{
			var frameInfo = gameInfo.LastFrame();
			if(frameInfo != null)
			{
				var throwInfo = frameInfo.LastThrow;
				if(throwInfo != null)
				{
					pinLayout.Configure(throwInfo.StartingPinLayout);
				}
			}
		}

		if(attemptsRemaining != null)
		{
			attemptsRemaining.ConfigureWithGameInfo(gameInfo);
		}

		if(frameNumberLabel != null)
		{
			frameNumberLabel.text = "Frame " + gameInfo.LastFrameNumber();
		}

		if(totalPinsLabel != null && gameInfo.LastFrame() != null && gameInfo.LastFrame().throws.Count > 0)
		{
			// Reads the first throw's starting layout, so the count is the layout the frame began
			// with rather than what is left. For example, 10 gives "10 Pins" and 1 gives "1 Pin".
			int totalPins = gameInfo.LastFrame().throws[0].StartingPinLayout.MaxPinNumberAllowed;
			string pinsText = totalPins + " Pin";
			if(totalPins != 1)
			{
				pinsText += "s";
			}
			totalPinsLabel.text = pinsText;
		}
	}
}
