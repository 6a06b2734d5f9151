using System.Collections;
using System.Linq;
using QUAVITO.DataIO;
using Strike;
using UnityEngine;

/// <summary>
/// Runs the alley scene: puts a bowler on the lane for each profile of the current match, picks the umpire for the
/// match's rules, plays the intro and starts (or resumes) the game, and shows the results, the pause and the next
/// game when asked. Online each player bowls on a lane of their own, whose objects belong to that player; a player who
/// leaves before the end forfeits the match.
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
	private RematchAlertBox rematchAlertBox;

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
			LaneController bowlerLane = matchState.TotalLanes > 1 ? lanes[index] : lane;
			PlayerController bowler = Instantiate(bowlerPrefab);
			bowler.name = matchState.profiles[index].displayName;
			bowler.transform.SetParent(bowlerLane.transform, false);
			bowler.playerNumber = index + 1;
			bowler.matchInfo = matchState.matchInfos[index];
			bowler.camDirector = camDirector;
			bowler.AssignLane(bowlerLane);
			bowler.UseBall(matchState.profiles[index].ballIDs[0]);
			localUmpire.bowlers.Add(bowler);
		}
		camDirector.SetTargetLane(lane);
		if (matchState.gameType == eGameType.MultiPlayer_Online)
		{
			StartOnline(matchState);
		}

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
		// The match-up paused Photon's messages until the game was ready for them.
		PhotonNetwork.isMessageQueueRunning = true;
	}

	/// <summary>
	/// Each lane's views belong to the player who bowls there: view IDs by lane, the same for both players.
	/// </summary>
	private void StartOnline(MatchState matchState)
	{
		PhotonNetwork.OnEventCall = PhotonSFXCommunicator.EventReceived;
		if (matchState.guid == null)
		{
			matchState.guid = PhotonNetwork.room.Name;
		}

		PhotonPlayer[] players = StrikePhotonHelper.SortedPlayers();
		for (int index = 0; index < lanes.Length && index < players.Length; index++)
		{
			int viewNumber = 0;
			foreach (PhotonView view in lanes[index].GetComponentsInChildren<PhotonView>(true))
			{
				view.viewID = (index + 1) * 1000 + (++viewNumber) * 100;
				view.TransferOwnership(players[index]);
			}
			if (index != matchState.localLaneNumber - 1)
			{
				lanes[index].GetComponentInChildren<PinSetter>().ArrangePins(GameRulesJudicator.DefaultPinLayout(matchState.gameRules));
			}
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
		if (GameRulesJudicator.IsMatchFinished(matchState) || GameRulesJudicator.IsMatchForfeited(matchState))
		{
			GameRulesJudicator.CalcMatchResults(matchState);
			BestScoreJudicator.FinishMatch(matchState);
			AchievementsJudicator.FinishMatch(TournamentController.instance.config, matchState);
			if (matchState.gameType == eGameType.MultiPlayer_Online)
			{
				CloudScript.MatchResults(matchState, success => camDirector.PlayerStatsUpdated());
			}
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

	private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		MatchState matchState = TournamentController.instance.CurrentMatchState();
		if (GameRulesJudicator.IsMatchFinished(matchState) || GameRulesJudicator.IsMatchForfeited(matchState))
		{
			DismissRematchAlertBox();
			camDirector.RematchCancelled();
			return;
		}

		matchState.matchInfos[matchState.profiles.IndexOf(otherPlayer.TagObject as iProfile)].result = ePlayResult.Forfeited;
		localUmpire.StopGame();
		UnPauseGame();
		FinishedPlayingGame(0f);
	}

	/// <summary>
	/// After an online match: the rematch box shows while the local player wants a rematch, and the match is played
	/// again once every player wants it.
	/// </summary>
	private void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
	{
		MatchState matchState = TournamentController.instance.CurrentMatchState();
		if (!GameRulesJudicator.IsMatchFinished(matchState) && !GameRulesJudicator.IsMatchForfeited(matchState))
		{
			return;
		}

		PhotonPlayer[] players = PhotonNetwork.playerList;
		if (players.Length == matchState.profiles.Count && players.All(OnlineRematchHandler.WantsRematch))
		{
			DismissRematchAlertBox();
			OnlineRematchHandler.SetWantsRematch(PhotonNetwork.player, false);
			// Both players' results go under the same id, one of its own for each match of the room.
			matchState.guid += "+";
			// Incoming messages are paused while the alley reloads, as for the match-up, so none are handled before
			// the game is ready.
			PhotonNetwork.isMessageQueueRunning = false;
			TournamentController.instance.RestartCurrentMatch();
			return;
		}

		camDirector.RematchRequested();
		if (!OnlineRematchHandler.WantsRematch(PhotonNetwork.player))
		{
			DismissRematchAlertBox();
		}
		else if (rematchAlertBox != null)
		{
			rematchAlertBox.Configure();
		}
		else
		{
			RematchAlertBox.ShowRematch(alertBox => rematchAlertBox = alertBox, alertBox =>
			{
				rematchAlertBox = null;
				OnlineRematchHandler.SetWantsRematch(PhotonNetwork.player, false);
			});
		}
	}

	private void DismissRematchAlertBox()
	{
		if (rematchAlertBox != null)
		{
			rematchAlertBox.Dismiss();
			rematchAlertBox = null;
		}
	}
}
