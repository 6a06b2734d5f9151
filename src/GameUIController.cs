using UnityEngine;

/// <summary>
/// The UI shown over the bowler's view during a game: its scores, and the pause (menu) button.
/// </summary>
public abstract class GameUIController : StrikeUIController
{
	public GameObject menuButton;
	public GameObject pauseButton;

	public abstract void Configure(MatchState matchState, int playerNumber);

	public void PauseButtonPushed()
	{
		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().PauseGame();
	}
}
