/*
 * Drives the pause menu. Configure shows the subtitle and uses the tournament configuration to
 * decide which of restart, save-and-exit or plain exit appear. In online matches it disables exit
 * once leaving is no longer allowed. When the panel is selected, it waits briefly in unscaled time
 * and then gives controller focus to the resume button; deselecting cancels that pending step. TV
 * menu and play/pause presses submit the resume button. Resuming unpauses the tagged game
 * controller, or just hides the panel when there is none.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class PauseUIController : MonoBehaviour, ISelectHandler, IDeselectHandler, ITVMenuHandler, ITVPlayPauseHandler
{
	public Text subTitleLabel;
	public GameObject	resumeButton;
	public GameObject	restartButton;
	public GameObject	saveExitButton;
	public GameObject	exitButton;
	public Text onlineExitMsg;

	private Coroutine selectFirstSelectedButtonRoutine;

	// Configuration

	public virtual void Configure(MatchState matchState)
	{
		var config = TournamentController.instance.config;

		// Subtitle
		if(subTitleLabel != null)
		{
			subTitleLabel.text = string.Format("{0} {1}", matchState.title, matchState.subTitle);
		}

		// Restart Button
		if(restartButton != null)
		{
			restartButton.SetActive(config.canRestartMatch);
		}

		// Save and Exit Button
		if(saveExitButton != null)
		{
			saveExitButton.SetActive(config.canSaveGame);
		}

		// Exit Button
		if(exitButton != null)
		{
			// Exit and save-and-exit take opposite values of canSaveGame, so exactly one shows
			// when both references exist.
			exitButton.SetActive(!config.canSaveGame);
		}

		if(config.onlineRequired)
		{
			if(exitButton != null)
			{
				var exitButtonComponent = exitButton.GetComponent<Button>();
				exitButtonComponent.interactable = CanExitOnlineMatch(matchState);
			}
			if(onlineExitMsg != null)
			{
				onlineExitMsg.gameObject.SetActive(!CanExitOnlineMatch(matchState));
			}
		}
		else if(onlineExitMsg != null)
		{
			onlineExitMsg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Leaving is allowed when offline, when the match is already forfeited, or while every
	/// player's last game is at frame 5 or earlier. For example, any player on frame 6 blocks it.
	/// </summary>
	public bool CanExitOnlineMatch(MatchState matchState)
	{
		if(!PhotonNetwork.connected)
		{
			return true;
		}

		if(GameRulesJudicator.IsMatchForfeited(matchState))
		{
			return true;
		}

		foreach(var matchInfo in matchState.matchInfos)
		{
			var game = matchInfo.LastGame;
			if(game != null && game.LastFrameNumber() > 5)
			{
				return false;
			}
		}

		return true;
	}

	// Private Funcs -- Controller Support

	private IEnumerator SelectFirstSelectedButton()
	{
		// A realtime wait counts unscaled time, so the delay still elapses when the time scale is
		// zero.
		yield return new WaitForSecondsRealtime(0.1f);
		if(StrikeDevice.IsControllerInput)
		{
			EventSystem.current.SetSelectedGameObject(resumeButton);
		}
	}

	#region ISelectHandler implementation

	public void OnSelect(BaseEventData eventData)
	{
		selectFirstSelectedButtonRoutine = StartCoroutine(SelectFirstSelectedButton());
	}

	#endregion

	#region IDeselectHandler implementation

	public void OnDeselect(BaseEventData eventData)
	{
		if(selectFirstSelectedButtonRoutine != null)
		{
			// Stopping the stored routine prevents a late focus change after the panel has lost
			// selection.
			StopCoroutine(selectFirstSelectedButtonRoutine);
			selectFirstSelectedButtonRoutine = null;
		}
	}

	#endregion

	#region ITVMenuHandler and ITVPlayPauseHandler implementation

	public void OnTVMenu(BaseEventData eventData)
	{
		ExecuteEvents.Execute<ISubmitHandler>(resumeButton, null, ExecuteEvents.submitHandler);
	}

	public void OnTVPlayPause(BaseEventData eventData)
	{
		ExecuteEvents.Execute<ISubmitHandler>(resumeButton, null, ExecuteEvents.submitHandler);
	}

	#endregion

	// Buttons

	public void ResumeButtonPushed()
	{
		GameObject gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
		if(gameControllerObject != null)
		{
			var gameController = gameControllerObject.GetComponent<GameController>();
			gameController.UnPauseGame();
		}
		else
		{
			// gameController == null when paused in the main menu
			gameObject.SetActive(false);
		}
	}
}
