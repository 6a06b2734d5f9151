/*
 * Handles the exit, restart and next-game buttons, choosing a confirmation alert for the kind of
 * match and then running the chosen tournament or game action. Every path that restarts, leaves or
 * advances the match goes through ProcessMatchEndMessages, which first works through any queued
 * alert boxes and then gives an advert a chance to show before the completion action runs. Exit
 * choices are tested in order: one special game type, online-required matches, matches that can be
 * saved, and otherwise a plain exit.
 */
using System;
using UnityEngine;
using QUAVITO.Admob;


/// <summary>
/// Exit game options.
/// </summary>
public class ExitGameOptions : MonoBehaviour
{
	private GameController _gameController;

	/// <summary>
	/// Lazily finds the tagged GameController and caches it; stays null when no object carries the
	/// tag, so the lookup is tried again on the next access.
	/// </summary>
	private GameController gameController
	{
		get {
			if (_gameController == null)
            {
                GameObject gameControllerGO = GameObject.FindGameObjectWithTag("GameController");
				if (gameControllerGO != null)
					_gameController = gameControllerGO.GetComponent<GameController>();
			}
			
			return _gameController;
		}
	}
	
	/// <summary>
	/// Restarts the game.
	/// </summary>
	public void RestartGameButtonPushed()
	{
		StandardAlertBox.ShowWarning(
			"Restart?",
            "Your current game will be lost",
			"Cancel",
			"Restart",
			(alertBox, buttonIndex) =>
			{
				// Index 1 is the action button; these alerts are shown with autoDismiss false, so
				// the cancel path must dismiss the box itself.
				if (buttonIndex == 1)
				{
					ProcessMatchEndMessages(() =>
					                        {
						TournamentController.instance.RestartCurrentMatch();
					});
				} 
                else 
                {
					alertBox.Dismiss();
				}
			},
			false);
	}

	/// <summary>
	/// Exits the game.
	/// </summary>
    public void ExitGameButtonPushed()
    {
		MatchState matchState = TournamentController.instance.CurrentMatchState();

		// This game type asks to abort rather than exit, and the tournament controller carries out
		// the abort without the match-end steps.
		if (matchState.gameType == Strike.eGameType.Skillz)
        {
			StandardAlertBox.ShowWarning("Abort Match?", "You will forefeit the match if you choose to abort.",
                                         "Cancel", "Yes", (alertBox, buttonIndex) =>
            {
                if (buttonIndex == 1)
                {
                    TournamentController.instance.AbortSkillzTournament();
                }
                else
                {
                    alertBox.Dismiss();
                }
			}, false);
		}
        else if (TournamentController.instance.config.onlineRequired)
        {            
			// When already disconnected, the push is only logged and no alert appears.
			if (!PhotonNetwork.connected) 
            {
                Debug.LogWarning("ExitGameButtonPushed, player is already disconnected so ignoring this exit button push");
                return;
            }

            // A match not yet forfeited offers a forfeit; otherwise the alert offers to finish,
            // with body text saying it counts as a win.
            if (!GameRulesJudicator.IsMatchForfeited(matchState))
            {
				// Passing false for pauseTime keeps game time running while this alert is up.
				StandardAlertBox.ShowWarning("Forfeit Match?", "If you choose to forfeit the match it will be recorded as a loss.",
                                             "Cancel", "Forfeit", (alertBox, buttonIndex) =>
                {
                    if (buttonIndex == 1)
                    {
						// Disconnects first, then runs the match-end steps and exits the
						// tournament.
						if (PhotonNetwork.connected)
                            PhotonNetwork.Disconnect();

				        ProcessMatchEndMessages(() =>
	                    {
		                    TournamentController.instance.ExitTournament();
						});
                    }
                    else
                    {
		                alertBox.Dismiss();
                    }
	            }, 
                false,
                false);
            }
            else
            {
				string title = "Finish Match?";
                string body = "This match will be recorded as win to you.";

				// Shown with autoDismiss true, so no cancel branch is needed; the box dismisses
				// itself after the callback returns.
				StandardAlertBox.ShowNormal(title, body, "Cancel", "Finish", (alertBox, buttonIndex) =>
	            {
		            if (buttonIndex == 1)
	                {
						// The local umpire is stopped before the game is reported finished.
						gameController.localUmpire.StopGame();
						gameController.FinishedPlayingGame(0);
	                }
	            }, 
                true);
            }
        }
        else if (TournamentController.instance.config.canSaveGame)
        {
			StandardAlertBox.ShowSave("Exit Match?", "Your game will be saved.",
                                      "Cancel", "Save & Exit", (alertBox, buttonIndex) =>
            {
                if (buttonIndex == 1)
                {
                    ProcessMatchEndMessages(() =>
                    {
						TournamentController.instance.ExitTournament();
                    });
				}
                else
                {
					alertBox.Dismiss();
				}
            }, false);
        }
        else 
        {
			StandardAlertBox.ShowWarning("Exit Match?", "Your game will be lost.", 
                                         "Cancel", "Exit", (alertBox, buttonIndex) =>
            {
                if (buttonIndex == 1)
                {
                    ProcessMatchEndMessages(() =>
                    {
						TournamentController.instance.ExitTournament();
                    });
				}
                else
                {
					alertBox.Dismiss();
				}
            },
            false);	
		}
    }

	/// <summary>
	/// Advances to next game.
	/// </summary>
	public void NextGameButtonPushed()
	{
		ProcessMatchEndMessages(() =>
		{
			// Looks the GameController up again here rather than using the cached property.
			GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
			gameController.NextGame();
		});
	}

	/// <summary>
	/// Advances to the next match.
	/// </summary>
	public void NextMatchButtonPushed()
	{
		ProcessMatchEndMessages(() =>
		{
			TournamentController.instance.LaunchNextMatch();
		});
	}

	/// <summary>
	/// Advance to next level
	/// </summary>
	public void NextLevelButtonPushed()
	{
		// Runs the same action as NextMatchButtonPushed.
		ProcessMatchEndMessages(() =>
		{
			TournamentController.instance.LaunchNextMatch();
		});
	}

	/// <summary>
	/// Exits the tournament.
	/// </summary>
	public void FinishGameButtonPushed()
	{
		ProcessMatchEndMessages(() =>
		{
			TournamentController.instance.ExitTournament();
		});
	}

	/// <summary>
	/// Restarts the current match.
	/// </summary>
	public void PlayAgainButtonPushed()
	{
		ProcessMatchEndMessages(() =>
		{
			TournamentController.instance.RestartCurrentMatch();
		});
	}

	public void RematchButtonPushed()
	{
		// Only marks the local player as wanting a rematch; no match-end steps or advert run.
		OnlineRematchHandler.SetWantsRematch(PhotonNetwork.player, true);		
	}

	private void ProcessMatchEndMessages(Action completionHandler)
    {
		// Queued alert boxes are worked through before any advert, and the advert step follows
		// once they are all done.
		if (AlertBoxQueue.ContainsItems())
        {
			AlertBoxQueue.ProcessAllItems(() =>
			{
                AdvertBreak(completionHandler);
            });
		}
        else
        {
		    AdvertBreak(completionHandler);
        }
    }

	private void AdvertBreak(Action completionHandler)
    {
		// A due TV advert takes priority on TV devices; otherwise an interstitial is used when
		// enabled and ready. The completion handler is handed to whichever advert is shown, or
		// called directly when none is.
		if (StrikeDevice.IsTV && TVAdvertController.IsTimeToShowTVAdvert())
			TVAdvertController.ShowAdvert(completionHandler);
		else if (AdmobController.Instance.IsInterstitialAdsEnabled &&
		    AdmobController.Instance.IsReadyToShowInterstitialAdvert())
        {
			// Hides the banner and fades the scene out before the interstitial is requested.
			AdmobController.Instance.BannerPlacement = eAdmobBannerPlacement.Hidden;

			SceneFader.FadeOutWithCompletion(() => AdmobController.Instance.ShowInterstitialAd(completionHandler));
		}
        else
        {
		    completionHandler();
        }
    }
}
