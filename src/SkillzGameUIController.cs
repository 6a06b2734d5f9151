/*
 * Extends the ten-pin game UI with a lane-conditions label, shown only when the match enables
 * them; the text is always set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillzGameUIController : ClassicTenPinGameUIController {
	
	public Text laneConditionsLabel;
	
	public override void Configure(MatchState matchState, int playerNumber) {
		base.Configure(matchState, playerNumber);
		
		laneConditionsLabel.gameObject.SetActive(matchState.isLaneConditionsEnabled);
		laneConditionsLabel.text = matchState.LaneConditionsDescription();
	}
}
