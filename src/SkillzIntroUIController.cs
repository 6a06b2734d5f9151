/*
 * Extends the intro UI: the lane-conditions title shows only when enabled, while the description
 * text is always set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillzIntroUIController : IntroUIController {
	
	public Text laneConditionsTitleLabel;
	public Text laneConditionsLabel;
	
	public override void Configure(MatchState matchState) {
		base.Configure(matchState);
		
		laneConditionsTitleLabel.gameObject.SetActive(matchState.isLaneConditionsEnabled);
		laneConditionsLabel.text = matchState.LaneConditionsDescription();
	}
}
