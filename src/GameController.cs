using System.Collections;
using QUAVITO.DataIO;
using Strike;
using UnityEngine;

/// <summary>
/// Runs the alley scene: puts a bowler on the lane for each profile of the current match, picks the umpire for the
/// match's rules, plays the intro and starts (or resumes) the game, and shows the results, the pause and the next
/// game when asked.
/// </summary>
public class GameController : MonoBehaviour
{
	public CameraDirector camDirector;
	public StrikeActionReplayController actionReplayController;
	public LaneController[] lanes;
	public PlayerController bowlerPrefab;

	public MC mc;
	public BaseUmpire localUmpire;

	private bool isPaused;

	private IEnumerator Start()
	{
		MatchState matchState = TournamentController.instance.CurrentMatchState();

		AuxObjectLoader.LoadObject(eSceneID.UIObject_MC.GetStringValue(), (GameObject loadedObject) =>
		{
			mc = loadedObject.GetComponent<MC>();
			mc.transform.SetParent(camDirector.transform, false);
		});

		LaneController lane = lanes[matchState.localLaneNumber - 1];
		localUmpire = CreateUmpire(matchState.gameRules);
		localUmpire.gameController = this;
		localUmpire.camDirector = camDirector;
		localUmpire.laneController = lane;
		localUmpire.pinSetter = lane.GetComponentInChildren<PinSetter>();
		localUmpire.actionReplayController = actionReplayController;

		for (int index = 0; index < matchState.profiles.Count; index++)
		{
			PlayerController bowler = Instantiate(bowlerPrefab);
			bowler.name = matchState.profiles[index].displayName;
			bowler.transform.SetParent(lane.transform, false);
			bowler.playerNumber = index + 1;
			bowler.matchInfo = matchState.matchInfos[index];
			bowler.camDirector = camDirector;
			bowler.AssignLane(lane);
			bowler.UseBall(matchState.profiles[index].ballIDs[0]);
			localUmpire.bowlers.Add(bowler);
		}
		camDirector.SetTargetLane(lane);

		while (mc == null || !camDirector.IsReady())
		{
			yield return null;
		}
		SceneFader.FadeIn();

		if (GameRulesJudicator.IsNewMatch(matchState))
		{
			localUmpire.PrepareNewGame();
			camDirector.GameIntro(localUmpire.StartGame);
		}
		else
		{
			camDirector.GameIntro(localUmpire.ResumeExistingGame);
		}
	}

	private BaseUmpire CreateUmpire(eGameRules gameRules)
	{
		switch (gameRules)
		{
			case eGameRules.ClassicTenPin:
			case eGameRules.DuckPin:
			case eGameRules.RubberBandDuckPin:
			case eGameRules.CandlePin:
				return gameObject.AddComponent<ClassicTenPinUmpire>();
			case eGameRules.MiniGame:
				return gameObject.AddComponent<MiniGameUmpire>();
			case eGameRules.MegaLane:
				return gameObject.AddComponent<MegaLaneUmpire>();
		}
		Debug.LogError("GameController: no umpire for " + gameRules);
		return null;
	}

	/// <summary>
	/// After the delay the match's results are worked out when it is over, and the results are shown.
	/// </summary>
	public void FinishedPlayingGame(float delay)
	{
		Invoke("ShowResults", delay);
	}

	private void ShowResults()
	{
		MatchState matchState = TournamentController.instance.CurrentMatchState();
		if (GameRulesJudicator.IsMatchFinished(matchState))
		{
			GameRulesJudicator.CalcMatchResults(matchState);
			BestScoreJudicator.FinishMatch(matchState);
			AchievementsJudicator.FinishMatch(TournamentController.instance.config, matchState);
		}
		mc.ShowResults();
		camDirector.GameResults();
	}

	/// <summary>
	/// The next game of a match of several games.
	/// </summary>
	public void NextGame()
	{
		localUmpire.PrepareNewGame();
		camDirector.GameIntro(localUmpire.StartGame);
	}

	public void PauseGame()
	{
		if (isPaused)
		{
			return;
		}
		isPaused = true;
		TimeScaleController.Instance.IncrementFreezeCount();
		camDirector.ShowPauseUI();
	}

	// A match restarted or left from the pause menu leaves the paused scene behind; time runs again.
	private void OnDestroy()
	{
		UnPauseGame();
	}

	public void UnPauseGame()
	{
		if (!isPaused)
		{
			return;
		}
		isPaused = false;
		camDirector.HidePauseUI();
		TimeScaleController.Instance.DecrementFreezeCount();
	}
}
