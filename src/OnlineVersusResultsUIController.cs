/*
 * Extends the multiplayer results screen for online matches with per-player stats and a rematch
 * message. After the base results are laid out, it fills stats from the profiles, then sets the
 * rematch button and message from the network player list. Finally, for controller input, it moves
 * selection to the finish button when rematch is unavailable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OnlineVersusResultsUIController : MultiPlayerResultsUIController
{
	public GameObject	rematchMsgObject;
	public Text			rematchPlayerNameLabel;
	public Text			rematchMsgLabel;
	public GameObject	finishButton;
	public Button		rematchButton;

	public OnlineStatsUI[]	statsUIs;

	// MultiPlayerResultsUIController

	public override void Configure(MatchState matchState)
	{
		base.Configure(matchState);
		ConfigureStatsUIs(matchState);
		ConfigureRematchMsgObject(matchState);

		// This check must run last, because ConfigureRematchMsgObject decides whether the rematch
		// button is interactable.
		if(StrikeDevice.IsControllerInput && rematchButton.interactable == false)
		{
			EventSystem.current.SetSelectedGameObject(finishButton);
		}
	}

	// Private -- StatsUIs

	private void ConfigureStatsUIs(MatchState matchState)
	{
		int index = 0;
		foreach(var anyProfile in matchState.profiles)
		{
			var profile = anyProfile as iOnlineProfile;
			statsUIs[index].Configure(profile.stats);
			index++;
		}
	}

	// Private -- Rematch Msg

	private void ConfigureRematchMsgObject(MatchState matchState)
	{
		// The local player cannot request twice: the button is disabled once they have asked for a
		// rematch.
		rematchButton.interactable = !OnlineRematchHandler.WantsRematch(PhotonNetwork.player);

		PlayerMatchInfo opponentMatchInfo = null;
		int index = 0;
		foreach(var anyProfile in matchState.profiles)
		{
			if(anyProfile is OnlineOpponentProfile)
			{
				var profile = anyProfile as OnlineOpponentProfile;
				opponentMatchInfo = matchState.matchInfos[index];
				rematchPlayerNameLabel.text = profile.displayName;
				break;
			}
			index++;
		}

		foreach(var photonPlayer in PhotonNetwork.playerList)
		{
			if(photonPlayer.IsLocal)
			{
				// Fewer connected players than profiles means the opponent has gone. A forfeit
				// hides the message; otherwise it reads "Has left the game". Rematch is blocked in
				// both cases.
				if(PhotonNetwork.playerList.Length < matchState.profiles.Count)
				{
					// other player has left the game
					if(opponentMatchInfo != null && opponentMatchInfo.result == Strike.ePlayResult.Forfeited)
					{
						rematchMsgObject.SetActive(false);
					}
					else
					{
						rematchMsgLabel.text = "Has left the game";
						rematchMsgObject.SetActive(true);
					}
					rematchButton.interactable = false;
					return;
				}
				continue;
			}

			// For each remote player, the message shows or hides according to that player's
			// rematch request; with several remote players, the last one decides.
			if(OnlineRematchHandler.WantsRematch(photonPlayer))
			{
				rematchMsgLabel.text = "Wants a rematch";
				rematchMsgObject.SetActive(true);
			}
			else
			{
				rematchMsgObject.SetActive(false);
			}
		}
	}
}
