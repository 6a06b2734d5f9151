/*
 * Holds inspector-assigned arrays for each scorecard type. Start is empty, so this component does
 * nothing with them at runtime.
 */
using UnityEngine;

public class Scorecards_Test : MonoBehaviour 
{
	public ClassicScorecard[] classicTenPinScorecards;
	public ClassicTasterScorecard[] tenPinTasterScorecards;
	public MiniGameScorecard[] miniGameScorecards;
	public MiniGameScorecard[] miniGameExpertScorecards;
	public MegaLaneMiniGameScorecard[] megaLaneScorecards;
	public DuckPinScorecard[] duckPinScoreCards;

	private void Start()
	{
	}
}
