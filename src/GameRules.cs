/*
 * Fills the rules label from the match description, keeping the old text when that is empty, and
 * hands the match to the attempts indicator; null references are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRules : MonoBehaviour {
	
	public Text gameRulesLabel;
	public AttemptsRemainingIndicator attemptsRemainingIndicator;
	
	public void Configure(MatchState matchState) {
		
		if (gameRulesLabel != null && !string.IsNullOrEmpty(matchState.rulesDescription)) {
			gameRulesLabel.text = matchState.rulesDescription;
		}
		
		if (attemptsRemainingIndicator != null) {
			attemptsRemainingIndicator.ConfigureWithMatchState(matchState);
		}
	}
}
