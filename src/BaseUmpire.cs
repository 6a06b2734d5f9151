using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the games of a match on one lane by its rules: whose turn it is, the pins of each throw and when a frame and
/// the game end. The game controller sets it up and starts it.
/// </summary>
public abstract class BaseUmpire : MonoBehaviour
{
	public GameController gameController;
	public CameraDirector camDirector;
	public LaneController laneController;
	public PinSetter pinSetter;
	public StrikeActionReplayController actionReplayController;
	public List<PlayerController> bowlers = new List<PlayerController>();

	public PlayerController ActiveBowler { get; set; }

	public abstract void PrepareNewGame();
	public abstract void StartGame();
	public abstract void StopGame();
	public abstract void ResumeExistingGame();

	/// <summary>
	/// The lane's oil as the match asks for it.
	/// </summary>
	protected void PrepareLaneForNewGame()
	{
		MatchState matchState = TournamentController.instance.CurrentMatchState();
		if (matchState.isLaneConditionsEnabled)
		{
			laneController.SetLaneWetness(matchState.laneWetness);
		}
	}
}
