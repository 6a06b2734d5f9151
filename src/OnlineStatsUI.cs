/*
 * Writes online match statistics into optional labels; a null stats object or Clear blanks every
 * label by passing -1 as a no-value marker.
 */
using UnityEngine;
using UnityEngine.UI;


public class OnlineStatsUI : MonoBehaviour {
	public Text matchWinsLabel;
	public Text matchLossesLabel;
	public Text matchDrawsLabel;
	public Text matchesPlayedLabel;
	public Text matchWinRateLabel;
	
	public Text bestGameScoreLabel;
	public Text bowlingAverageLabel;
	
	public Text forfeitsLabel;
	
	public void Clear() {
		ConfigureLabel(matchWinsLabel, -1);
		ConfigureLabel(matchLossesLabel, -1);
		ConfigureLabel(matchDrawsLabel, -1);
		ConfigureLabel(matchesPlayedLabel, -1);
		ConfigurePercentLabel(matchWinRateLabel, -1.0f);
		
		ConfigureLabel(bestGameScoreLabel, -1);
		ConfigureLabel(bowlingAverageLabel, -1);
		
		ConfigureLabel(forfeitsLabel, -1);
	}
	
	public void Configure(OnlineStats stats) {
		if (stats == null) {
			Clear ();
			return;
		}
		
		ConfigureLabel(matchWinsLabel, stats.matchWins);
		// Losses include forfeits, e.g. 4 losses and 1 forfeit show 5.
		ConfigureLabel(matchLossesLabel, stats.matchLosses+stats.matchForfeits);
		ConfigureLabel(matchDrawsLabel, stats.matchDraws);
		ConfigureLabel(matchesPlayedLabel, stats.matchesPlayed);
		ConfigurePercentLabel(matchWinRateLabel, stats.matchWinRate);
		
		ConfigureLabel(bestGameScoreLabel, stats.bestGameScore);
		ConfigureLabel(bowlingAverageLabel, stats.bowlingAverage);
		
		ConfigureLabel(forfeitsLabel, stats.matchForfeits);
	}
	
	/// <summary>
	/// Any negative value blanks the label; zero still shows "0".
	/// </summary>
	private void ConfigureLabel(Text label, int score) {
		if (label == null) { return; }
		
		if (score >= 0) {
			label.text = string.Format("{0}", score);
		} else {
			label.text = string.Empty;
		}
	}
	
	private void ConfigurePercentLabel(Text label, float scorePercent) {
		if (label == null) { return; }
		
		if (scorePercent >= 0) {
			// The rate is a fraction floored to a whole percentage: 0.456 shows 45.
			float percent = Mathf.FloorToInt(scorePercent * 100.0f);
			label.text = string.Format("{0}", percent);
		} else {
			label.text = string.Empty;
		}
	}
}
