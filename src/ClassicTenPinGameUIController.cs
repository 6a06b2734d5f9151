using UnityEngine.UI;

/// <summary>
/// Game UI of a ten-pin, duck-pin or candle-pin game: each bowler's name and scorecard, and the pins standing for the
/// bowler whose turn it is.
/// </summary>
public class ClassicTenPinGameUIController : GameUIController
{
	public Text[] nameLabels;
	public BaseScorecard[] scorecards;
	public PinLayoutIndicator pinLayoutIndicator;

	public override void Configure(MatchState matchState, int playerNumber)
	{
		for (int index = 0; index < scorecards.Length; index++)
		{
			bool hasPlayer = index < matchState.matchInfos.Length && matchState.matchInfos[index].LastGame != null;
			scorecards[index].gameObject.SetActive(hasPlayer);
			nameLabels[index].gameObject.SetActive(hasPlayer);
			if (hasPlayer)
			{
				nameLabels[index].text = matchState.profiles[index].displayName;
				scorecards[index].Configure(matchState.matchInfos[index].LastGame);
			}
		}

		PlayerThrowInfo lastThrow = matchState.matchInfos[playerNumber - 1].LastThrow;
		if (pinLayoutIndicator != null && lastThrow != null)
		{
			pinLayoutIndicator.Configure(lastThrow.StartingPinLayout);
		}
	}
}
