using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Attempts remaining indicator.  Simply displays the total attempts remaining.
/// </summary>
public class AttemptsRemainingIndicator : MonoBehaviour 
{
	public Text totalLabel;

	/// <summary>
	/// Configures with match state.
	/// </summary>
	public void ConfigureWithMatchState(MatchState matchState)
    {
		// Shows the count as a plain number with no formatting.
		totalLabel.text = "" + matchState.totalAttempts;
	}

	/// <summary>
	/// Configures with game info.
	/// </summary>
	public void ConfigureWithGameInfo(PlayerGameInfo gameInfo)
    {
		// Same label as ConfigureWithMatchState, filled from the player's game info.
		totalLabel.text = "" + gameInfo.totalAttemptsRemaining;
	}
}
