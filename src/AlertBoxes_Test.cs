/*
 * Test panel whose button handlers open each kind of alert box with fixed titles and texts. A feed
 * checker on the same object raises Updated, whose handler reveals the news button; NewsAlertBox
 * then shows the feed's first item as a card. Start shows the next rating prompt date, selects the
 * start button and hides the news button until the feed updates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Strike;
using CorruptedSmileStudio.Feeds;
using QUAVITO.Feeds;

public class AlertBoxes_Test : MonoBehaviour
{
	public Text ratePromptDateLabel;
	public Button newsButton;
	public Button startButton;

	#region Properties

	QUAVITOFeedChecker _feedChecker;
	/// <summary>
	/// Fetched from this GameObject on first use and cached; OnEnable already subscribes through
	/// it, so the component has to be on the same object.
	/// </summary>
	QUAVITOFeedChecker feedChecker
	{
		get 
		{
			if (_feedChecker == null)
			{
				_feedChecker = GetComponent<QUAVITOFeedChecker>();
			}
			return _feedChecker;
		}
	}
	
	#endregion  // Properties

	#region MonoBehaviour

	void OnEnable()
	{
		feedChecker.Updated += OnFeedUpdated;
	}

	/// <summary>
	/// Unsubscribing mirrors OnEnable, so a disabled panel stops reacting to feed updates and
	/// re-enabling does not add a second handler.
	/// </summary>
	void OnDisable()
	{
		feedChecker.Updated -= OnFeedUpdated;
	}

	private void Start()
	{
		this.ratePromptDateLabel.text = "Next prompt date = " + RateTheGameAlertBox.PromptDate.ToLongDateString();
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(this.startButton.gameObject);
        this.newsButton.gameObject.SetActive(false);
    }

	#endregion  // MonoBehaviour

	#region Events

	/// <summary>
	/// Runs the rating check against a new, default MatchState and prompts only if it passes;
	/// RateTheGameButtonPushed prompts without that check.
	/// </summary>
	public void CheckToRateTheGame()
	{
		MatchState matchState = new MatchState();
		if (RateTheGameAlertBox.ShouldPromptForRating(matchState))
		{
			RateTheGameAlertBox.PromptForRating();
		}
	}

	public void RateTheGameButtonPushed()
	{
		RateTheGameAlertBox.PromptForRating();
	}

	public void WarningAlertBoxButtonPushed()
	{
        StandardAlertBox.ShowWarning(
            "Exit the game?",
            "All progress will be lost",
            "Cancel",
            "Exit"
            );
    }

	public void StandardAlertBoxButtonPushed()
	{
		StandardAlertBox.ShowNormal(
			"Normal AlertBox",
			"Standard alert box body",
			"Cancel",
			"OK"
			);
	}

	public void SimpleAlertBoxButtonPushed()
	{
		StandardAlertBox.ShowSimple(
			"Simple AlertBox",
			"Cancel",
			"OK"
		);
	}

    public void ImportGameCenterData()
    {
		GameCenterAlertBox.Show();
    }

    public void BusyAlertBox()
    {
		StandardAlertBox.ShowBusy(
			"Loading...",
			alertBox => {
				StartCoroutine(DismissBusyAlertox(alertBox));
			});
    }

    /// <summary>
    /// Started from the busy box's callback: after two real-time seconds the busy box is dismissed,
    /// and the error box opens in the dismiss callback, so it appears only once the busy box is
    /// gone.
    /// </summary>
    public IEnumerator DismissBusyAlertox(StandardAlertBox alertBox)
    {
        yield return new WaitForSecondsRealtime(2.0f);
        alertBox.Dismiss(()=>
		{
			StandardAlertBox.ShowError("Failed to Restore Purchases", "Please check your internet connection and try again.", "OK");
		});
    }

    public void OnFeedUpdated(object sender, System.EventArgs e)
    {
		this.newsButton.gameObject.SetActive(true);
	}

	public void NewsAlertBox()
	{
		// Reads the first feed item, so the feed needs at least one item; the button that calls
		// this is shown only after a feed update.
		var feedItem = feedChecker.feed.Items[0];
		CardAlertBox.ShowNewsFlash(feedItem, () => {
		});
	}

	public void BallRewardOffer()
	{
		RewardOfferAlertBox.ShowBallOffer("10", false,
			buttonIndex =>
			{
			}
			);
	}

	public void OnlineMatchUp()
	{
		OnlineMatchUpAlertBox.Show(alertBox => {} );
	}

	public void PlayFabConnection()
	{
		PlayFabConnectionAlertBox.ValidateConnection( () =>
		{
			StandardAlertBox.ShowSimple("PlayFab Connection Successful", "OK");
		});
	}

	public void Rematch()
	{
		RematchAlertBox.ShowRematch(alertBox => {}, alertBox => {} );
	}

	public void AutoResume()
	{
		StandardAlertBox.ShowResumeAutoSavedGame();
	}

	public void Save()
	{
		StandardAlertBox.ShowSave(
			"Exit Match?",
			"Your game will be saved.",
			"Cancel",
			"Save & Exit",
			(alertBox, buttonIndex) =>
			{
				if (buttonIndex == 1)
				{
					alertBox.Dismiss();
				}
				else
				{
					alertBox.Dismiss();
				}
			},
			false
		);
	}

	public void Achievements()
	{
		CardAlertBox.ShowNewAchievement(Strike.eAchievement.Closed10th);
	}
	
	#endregion  // Events
}
