/*
 * Shows in-game alert dialogs one at a time: trophies, unlocked tournaments, rank-ups,
 * achievements, news, account creation and an import prompt. AlertBoxQueue collects notifications
 * and passes each one to a matching dialog class. It shows the next one only after the previous
 * dialog reports completion. Each dialog's static Show method loads its prefab through
 * AuxObjectLoader, configures it in the load callback and animates it with AlertBoxAnimator. The
 * dialogs' show and hide hooks pair an increment of the time-scale freeze count with a decrement,
 * and some of them also hide and restore the ad banner. AlertBoxUIControl moves controller
 * selection into a dialog while it is open and back out when it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using QUAVITO;
using QUAVITO.Admob;
using QUAVITO.DataIO;

using Strike;

/// <summary>
/// Static, so queued notifications and the busy flag are shared by every caller for the whole
/// session.
/// </summary>
public static class AlertBoxQueue {

	/// <summary>
	/// Holds boxed eTrophy, eTournament and eRank values in arrival order; an ArrayList allows the
	/// mixed types, and ShowAlertBoxForItem tells them apart with type tests.
	/// </summary>
	static ArrayList queue = new ArrayList();
	/// <summary>
	/// Kept apart from the main queue so that all pending achievements go into one card dialog
	/// instead of one dialog each.
	/// </summary>
	static List<eAchievement> achievements = new List<eAchievement>();
	
	/// <summary>
	/// Set only when a dialog was actually started and cleared only in OnCompletion. A dialog
	/// started by ProcessNextItem with a callback that never reaches OnCompletion therefore keeps
	/// later ProcessNextItem calls returning early.
	/// </summary>
	static bool isShowingAlertBox;
	/// <summary>
	/// Holds a single callback, so a second ProcessAllItems call replaces the first caller's
	/// callback.
	/// </summary>
	static Action queueClearedCompletion;
	
	/// <summary>
	/// Only enqueues; nothing appears until ProcessNextItem or ProcessAllItems runs.
	/// </summary>
	public static void QueueTrophy(eTrophy trophy) {
		queue.Add(trophy);
	}
	
	/// <summary>
	/// Duplicates are not filtered, so an achievement queued twice appears twice in the card.
	/// </summary>
	public static void QueueAchievement(eAchievement achievement) {
		achievements.Add(achievement);
	}
	
	public static void QueueTournamentUnlocked(eTournament tournament) {
		queue.Add(tournament);
	}
	
	public static void QueueRankUp(eRank rank) {
		queue.Add(rank);
	}
	
	public static bool ContainsItems() {
		return queue.Count > 0 || achievements.Count > 0;
	}
	
	/// <summary>
	/// Starts at most one dialog per call. The main queue always drains before achievements: with
	/// queue [trophy, rank] and two achievements, the order is trophy, then rank, then one card
	/// listing both achievements.
	/// </summary>
	public static void ProcessNextItem(Action completionCallback = null) {

		if (isShowingAlertBox) {
			return; // we're still busy
		}
		
		if (queue.Count > 0) {
			var item = queue[0];
			// The item is removed before it is shown, so an item that cannot be displayed is
			// dropped rather than retried.
			queue.RemoveAt(0);
			// ShowAlertBoxForItem returns false for an unrecognised item, which leaves the flag
			// clear so the next call can proceed.
			isShowingAlertBox = ShowAlertBoxForItem(item, completionCallback);
		} else if (achievements.Count > 0) {
			// Passes the list instance itself so that the reference check in ShowAlertBoxForItem
			// matches. The array copy is taken there before the Clear on the next line empties the
			// list; clearing first would show an empty card.
			isShowingAlertBox = ShowAlertBoxForItem(achievements, completionCallback);
			achievements.Clear();
		}
	}
	
	public static void ProcessAllItems(Action completionCallback = null) {
		queueClearedCompletion = completionCallback;
		// Each dialog's completion calls OnCompletion, which clears the busy flag and shows the
		// next item. That keeps the dialogs strictly one after another. With nothing shown or
		// queued, the queue is already clear.
		if (!isShowingAlertBox && !ContainsItems()) {
			// Here the completion runs synchronously, before ProcessAllItems returns.
			OnCompletion();
			return;
		}
		ProcessNextItem(() => OnCompletion());
	}

	/// <summary>
	/// Returning true means a dialog was requested. The prefab loads through a callback, so the box
	/// may not be on screen yet.
	/// </summary>
	static bool ShowAlertBoxForItem(object item, Action completionCallback) {
		if (item is eTrophy) {
			eTrophy trophy = (eTrophy)item;
			IconAlertBox.ShowTrophy(trophy, completionCallback);
			return true;
		} else if (item is eTournament) {
			eTournament tournament = (eTournament)item;
			// IconAlertBox takes a TournamentConfig rather than the enum, so the config is loaded
			// here.
			TournamentConfig config = tournament.LoadConfig();
			IconAlertBox.ShowTournamentUnlocked(config, completionCallback);
			return true;
		} else if (item is eRank) {
			eRank rank = (eRank)item;
			RankingAlertBox.ShowRankUp(rank, completionCallback);
			return true;
		} else if (item == achievements) {
			CardAlertBox.ShowNewAchievements(achievements.ToArray(), completionCallback);
			return true;
		} else {
			// Logs and returns false, so the busy flag stays false and the item is simply lost.
			Debug.LogError("Unable to display alert box for item " + item);
			return false;
		}
	}
	
	/// <summary>
	/// Each dialog's completion lands here. It clears the busy flag and either starts the next item
	/// with itself as the callback again, or reports that both lists are empty.
	/// </summary>
	static void OnCompletion() {
		isShowingAlertBox = false;
		if (ContainsItems()) {
			ProcessNextItem(() => OnCompletion());
		} else {
			// The stored callback is not reset after the call, so it stays assigned until the next
			// ProcessAllItems replaces it.
			if (queueClearedCompletion != null) {
				queueClearedCompletion();
			}
		}
	}
}
/// <summary>
/// Handles UI selection for controller input. It remembers what was selected before the dialog,
/// selects the dialog's default button once shown, and restores the earlier selection after the
/// hide.
/// </summary>
public class AlertBoxUIControl : MonoBehaviour {

	GameObject _finishUIObject;
	public GameObject finishUIObject {
		get { return _finishUIObject; }
		set { _finishUIObject = value; }
	}
	
	void Awake() {
		// Destroy is deferred to the end of the frame, so the rest of Awake still runs on touch
		// devices before the component goes away.
		if (!StrikeDevice.IsControllerInput) {
			// destroy this component after awake but still in time before any frames are rendered
			Destroy(this);
		}
		
		// Captured at creation, before the dialog takes selection. If nothing was selected,
		// OnDidHideAlertBox restores null.
		_finishUIObject = EventSystem.current.currentSelectedGameObject;
	}
	
	void OnWillShowAlertBox() {
		// Clears selection during the show animation so that a button behind the dialog is not
		// left highlighted or submittable.
		EventSystem.current.SetSelectedGameObject(null);
	}
	
	void OnDidShowAlertBox() {
		// The default button comes from the IAlertBoxAnimationTarget on the same GameObject; if
		// that component is absent, nothing is selected.
		var alertBoxAnimationTarget = GetComponent<IAlertBoxAnimationTarget>();
		if (alertBoxAnimationTarget != null) {
			EventSystem.current.SetSelectedGameObject(alertBoxAnimationTarget.DefaultButton);
		}
	}
	
	void OnWillHideAlertBox() {
		// if the selected button left in the alert box, deselect it now to prevent transitioning back to shown image
		var selectedObject = EventSystem.current.currentSelectedGameObject;
		// IsChildOf is also true for this transform itself, so a selected root object is cleared
		// too.
		if (selectedObject != null && selectedObject.transform.IsChildOf(transform)) {
			EventSystem.current.SetSelectedGameObject(null);
		}
	}
	
	void OnDidHideAlertBox() {
		EventSystem.current.SetSelectedGameObject(_finishUIObject);
	}
}
/// <summary>
/// Card-style dialog used for the achievements list and for news items. It hides the ad banner and
/// freezes time while open, and it calls its completion callback after the hide animation.
/// </summary>
public class CardAlertBox : MonoBehaviour, IAlertBoxAnimationTarget, ITVMenuHandler {

	public GameObject background;
	public Text titleLabel;
	public GameObject contents;
	public Button doneButton;
	
	/// <summary>
	/// Assigned by the static Show methods and invoked at most once, from the hide callback in
	/// Dismiss.
	/// </summary>
	Action completionCallback;


	/// <summary>
	/// Banner placement saved in OnWillShowAlertBox so that OnDidHideAlertBox can put it back.
	/// </summary>
	eAdmobBannerPlacement origPlacement;
	
	/// <summary>
	/// Shows the achievements card with a fixed title and reveals nothing new, unlike
	/// ShowNewAchievements.
	/// </summary>
	public static void Show(Action completionCallback = null) {
		AuxObjectLoader.LoadObject(eSceneID.UIObject_AchievementsAlertBox.GetStringValue(), (GameObject loadedObject) => {
			var cardAlertBox = loadedObject.GetComponent<CardAlertBox>();
			cardAlertBox.titleLabel.text = "Achievements";
			cardAlertBox.completionCallback = completionCallback;
			AlertBoxAnimator.Show(cardAlertBox);
		});
	}
	
	public static void ShowNewAchievement(eAchievement achievement, Action completionCallback = null) {
		ShowNewAchievements(new eAchievement[] { achievement }, completionCallback);
	}
	
	/// <summary>
	/// Title example: one achievement gives "New Achievement!" and three give "3 New
	/// Achievements!". An empty array gives "0 New Achievements!".
	/// </summary>
	public static void ShowNewAchievements(eAchievement[] achievements, Action completionCallback = null) {
		AuxObjectLoader.LoadObject(eSceneID.UIObject_AchievementsAlertBox.GetStringValue(), (GameObject loadedObject) => {
			var cardAlertBox = loadedObject.GetComponent<CardAlertBox>();
			string alertBoxTitle;
			if (achievements.Length == 1) {
				alertBoxTitle = "New Achievement!";
			} else {
				alertBoxTitle = string.Format("{0} New Achievements!", achievements.Length);
			}
			cardAlertBox.titleLabel.text = alertBoxTitle;
			cardAlertBox.completionCallback = completionCallback;
			
			var card = cardAlertBox.GetComponentInChildren<AchievementsCard>();
			card.QueueNewAchievements(achievements);
			
			// The reveal is handed to AlertBoxAnimator.Show as a callback instead of being called
			// here, so the new achievements animate as part of the show sequence.
			AlertBoxAnimator.Show(cardAlertBox, () => card.RevealNewAchievements(null));
		});
	}
	
	/// <summary>
	/// Loads the news prefab instead of the achievements one. Here the completion callback is a
	/// required argument.
	/// </summary>
	public static void ShowNewsFlash(CorruptedSmileStudio.Feeds.FeedItem feedItem, Action completionCallback) {
		AuxObjectLoader.LoadObject(eSceneID.UIObject_NewsAlertBox.GetStringValue(), (GameObject loadedObject) => {
			var cardAlertBox = loadedObject.GetComponent<CardAlertBox>();
			cardAlertBox.completionCallback = completionCallback;
			
			var card = cardAlertBox.GetComponentInChildren<NewsCard>();
			card.ConfigureWithFeedItem(feedItem);

			AlertBoxAnimator.Show(cardAlertBox);
		});
	}
	
	public GameObject ScriptGameObject {
		get { return gameObject; }
	}
	
	public GameObject Background {
		get { return background; }
	}
	
	public GameObject Contents {
		get { return contents; }
	}
	
	/// <summary>
	/// Read by AlertBoxUIControl to choose the button selected after the show.
	/// </summary>
	public GameObject DefaultButton {
		get { return doneButton.gameObject; }
	}

	void OnWillShowAlertBox() {
		// hide the ads
		origPlacement = AdmobController.Instance.BannerPlacement;
		// The previous placement must be stored before it is overwritten with Hidden, otherwise
		// the hide hook would restore Hidden.
		AdmobController.Instance.BannerPlacement = eAdmobBannerPlacement.Hidden;

		// The freeze count is a counter, so this increment must be matched by the decrement in
		// OnDidHideAlertBox or time stays frozen.
		TimeScaleController.Instance.IncrementFreezeCount();
	}
	
	void OnDidHideAlertBox() {
		// restore ads
		AdmobController.Instance.BannerPlacement = origPlacement;

		TimeScaleController.Instance.DecrementFreezeCount();
	}
	
	public void OnTVMenu(BaseEventData eventData) {
		// The TV menu button submits the done button, which follows the same path as a press of
		// that button.
		ExecuteEvents.Execute(DefaultButton, null, ExecuteEvents.submitHandler);
	}

	void Update() {
		// Could attach to Cancel, Submit and Inventory - but this is the easiest way to do this
		if (doneButton != null && Input.GetButtonUp("Android Back")) {
			// Submitting the button runs its normal click handlers. ResetInputAxes then clears
			// input for the rest of the frame so that other scripts do not also react to the same
			// Back release.
			ExecuteEvents.Execute(doneButton.gameObject, null, ExecuteEvents.submitHandler);
			Input.ResetInputAxes();
		}
	}
	
	public void ButtonPushed() {
		Dismiss();
	}
	
	public void Dismiss() {
		// have to remove this immediately so animation hide will not be aborted
		var anim = GetComponent<AlertBoxAnimator>();
		if (anim != null) {
			DestroyImmediate(anim);
		}
		
		AlertBoxAnimator.Hide(this, () => {

			// Destroy is deferred to the end of the frame, so the completion callback below still
			// runs on a live object.
			Destroy(gameObject);

			if (completionCallback != null) {
				completionCallback();
				// Cleared after use so that a repeated Dismiss does not fire the callback a second
				// time.
				completionCallback = null;
			}
		});
	}
}
/// <summary>
/// Embeds a card outside any dialog. It loads a card prefab, moves its AchievementsCard or NewsCard
/// under this object, then discards the rest of the prefab and this loader.
/// </summary>
public class CardLoader : MonoBehaviour {

	public eSceneID cardScene;

	void Awake() {
		AuxObjectLoader.LoadObject(cardScene.GetStringValue(), (GameObject loadedObject) => {
			var cardAlertBox = loadedObject.GetComponent<CardAlertBox>();
			var achievementsCard = cardAlertBox.GetComponentInChildren<AchievementsCard>();
			if (achievementsCard != null) {
				// With worldPositionStays false, the card keeps its local layout values under the
				// new parent, and its scale is then forced to one.
				achievementsCard.transform.SetParent(transform, false);
				achievementsCard.transform.localScale = Vector3.one;
				
			}
			var newsCard = cardAlertBox.GetComponentInChildren<NewsCard>();
			if (newsCard != null) {
				newsCard.transform.SetParent(transform, false);
				newsCard.transform.localScale = Vector3.one;
			}
			// The cards were moved out first, so destroying the loaded dialog object leaves them
			// in place.
			Destroy(cardAlertBox.gameObject);
			Destroy(this);
		});
	}
}
/// <summary>
/// Account-creation form with an email field and two password fields. It enables Save only while
/// the fields are consistent and runs the save as a coroutine behind a busy spinner.
/// </summary>
public class CreateAccountAlertBox : MonoBehaviour, IAlertBoxAnimationTarget {

	public Text titleLabel;
	public Text subTitleLabel;

	[Header("IAlertBoxAnimator")]
	public GameObject background;
	public GameObject contents;

	[Header("Name Fields")]
	public InputField emailInputField;
	public InputField passwordInputField;
	public InputField password2InputField;
	public Text errorLabel;

	[Header("Buttons")]
	public Button editButton;
	public Button saveButton;
	public Button cancelButton;
	
	PlayFabMainProfile mainProfile;
	/// <summary>
	/// Receives this box. Dismiss calls it before the hide animation starts, not after.
	/// </summary>
	Action<CreateAccountAlertBox> completionCallback;

	eAdmobBannerPlacement origPlacement;
	
	public static void Show(PlayFabMainProfile profile, Action<CreateAccountAlertBox> callback = null) {
		
		AuxObjectLoader.LoadObject(eSceneID.UIObject_CreateAccountAlertBox.GetStringValue(), (GameObject loadedObject) => {
			var alertBox = loadedObject.GetComponent<CreateAccountAlertBox>();
			
			alertBox.ConfigureWithMainProfile(profile);
			alertBox.completionCallback = callback;
			
			AlertBoxAnimator.Show(alertBox);
		});
	}
	
	public GameObject ScriptGameObject {
		get { return gameObject; }
	}
	
	public GameObject Background {
		get { return background; }
	}
	
	public GameObject Contents {
		get { return contents; }
	}
	
	public GameObject DefaultButton {
		// Controller users start on the edit button and touch users on cancel.
		get { return StrikeDevice.IsControllerInput ? editButton.gameObject : cancelButton.gameObject; }
	}

	void OnWillShowAlertBox() {

		// hide the ads
		origPlacement = AdmobController.Instance.BannerPlacement;
		AdmobController.Instance.BannerPlacement = eAdmobBannerPlacement.Hidden;
		
		TimeScaleController.Instance.IncrementFreezeCount();
	}
	
	void OnDidShowAlertBox() {
		// On touch devices the keyboard opens as soon as the box has finished appearing.
		if (StrikeDevice.IsTouchInput) {
			ShowKeyboard();
		}
	}
	
	void OnDidHideAlertBox() {

		// restore ads
		AdmobController.Instance.BannerPlacement = origPlacement;

		TimeScaleController.Instance.DecrementFreezeCount();
	}
	
	// Lifecycle

	void OnEnable() {
		// Subscribes while enabled. When a profile is already assigned, it re-applies it, which
		// also empties all three input fields.
		ProfileManager.profileUpdatedEvent += OnProfileUpdated;
		if (mainProfile != null) {
			ConfigureWithMainProfile(mainProfile);
		}
	}
	
	void OnDisable() {
		ProfileManager.profileUpdatedEvent -= OnProfileUpdated;
	}
	
	void Start() {
		// Runs before the first frame: all fields are empty at this point, so Save starts
		// disabled. On touch devices the password check immediately shows the minimum-length
		// message.
		HideTouchToEditMsg();
		
		emailInputField.text = string.Empty;
		errorLabel.text = string.Empty;
		
		ConfigureSaveButton();

		if (StrikeDevice.IsTouchInput) {
			ValidatePasswordInputField();
		}
	}
	// Setup
	
	void ConfigureWithMainProfile(PlayFabMainProfile profile) {
		// Empties all three inputs. Any profile update for this profile therefore also discards
		// whatever the user has typed.
		mainProfile = profile;

		titleLabel.text = "Enter Details to Create Account";

		emailInputField.text = string.Empty;
		passwordInputField.text = string.Empty;
		password2InputField.text = string.Empty;
	}
	
	void Update() {

		if (cancelButton != null && Input.GetButtonUp("Android Back")) {
			ExecuteEvents.Execute(cancelButton.gameObject, null, ExecuteEvents.submitHandler);
			Input.ResetInputAxes();
		}
	}

	void OnProfileUpdated(object sender, EventArgs e) {		
		if (mainProfile == null) {
			return;
		}
		// Reacts only to updates whose sender is the same profile instance this box was shown
		// with.
		if (sender == mainProfile) {
			ConfigureWithMainProfile(mainProfile);
		}
	}
	
	// Sub message
	
	public void ShowTouchToEditMsg() {
		// The touch hint exists only on touch devices; on other devices these two methods do
		// nothing.
		if (StrikeDevice.IsTouchInput) {
			subTitleLabel.gameObject.SetActive(true);
		}
	}

	public void HideTouchToEditMsg() {
		if (StrikeDevice.IsTouchInput) {
			subTitleLabel.gameObject.SetActive(false);
		}
	}
	// Show keyboard

	void ShowKeyboard() {
		// Focuses the email field and, on touch devices, opens the on-screen keyboard. The hint is
		// hidden because the user is now editing.
		emailInputField.ActivateInputField();
		HideTouchToEditMsg();
		
		if (StrikeDevice.IsControllerInput) {
			errorLabel.text = string.Empty;
		}
	}

	// Save Button enable/disable

	public void ConfigureSaveButton() {
		// Save is enabled only if the email is non-empty, the password is non-empty and both
		// passwords are equal. Example: "secret" and "secret" enables it, while "secret" and
		// "secreT" disables it. The six-character message comes from ValidatePasswordInputField,
		// not from this check.
		bool enable = true;
		
		// At least one character
		enable &= emailInputField.text.Length >= 1;
		
		enable &= passwordInputField.text.Length >= 1;

		// Password match
		enable &= password2InputField.text == passwordInputField.text;

		saveButton.interactable = enable;
	}

	public void ValidatePasswordInputField() {
		// Sets the first matching message only; a too-short password wins over a mismatch. When
		// both checks pass, the label keeps whatever text it already had.
		if (passwordInputField.text.Length < 6) {
			errorLabel.text = "6 characters minimum for password";
		} else if (password2InputField.text.Length > 0 && passwordInputField.text != password2InputField.text) {
			errorLabel.text = "Passwords don't match";
		}
	}
	
	// Email field events
	
	public void OnEndEdit() {

		// On touch devices, how the keyboard closed decides the action. Done submits when Save is
		// enabled and otherwise cancels; Canceled closes the box; LostFocus only shows the
		// tap-to-edit hint.
		if (StrikeDevice.IsTouchInput) {
			// Makes editing with keyboard more natural
			TouchScreenKeyboard keyboard = emailInputField.touchScreenKeyboard;
			
			if (keyboard == null) {
				return;
			}
			switch (keyboard.status) {
				case TouchScreenKeyboard.Status.Done:
				if (saveButton.interactable) {
					RegisterButtonPushed();
				} else {
						CancelButtonPushed();
					}
					break;
					
				case TouchScreenKeyboard.Status.Canceled:
					CancelButtonPushed();
					break;
					
				case TouchScreenKeyboard.Status.LostFocus:
					ShowTouchToEditMsg();
					break;
			}
		}

		if (StrikeDevice.IsControllerInput) {
			// For controllers, focus moves to the button the user most likely wants next: Save
			// when it is usable, otherwise Edit, or Cancel after the keyboard was cancelled.
			TouchScreenKeyboard keyboard = emailInputField.touchScreenKeyboard;
			if (keyboard != null) {

				// make buttons more natural to touch with controller
				switch (keyboard.status) {
					case TouchScreenKeyboard.Status.Done:
						EventSystem.current.SetSelectedGameObject(saveButton.interactable ? saveButton.gameObject : editButton.gameObject);
						break;
					case TouchScreenKeyboard.Status.Canceled:
					case TouchScreenKeyboard.Status.LostFocus:
						EventSystem.current.SetSelectedGameObject(cancelButton.gameObject);
						break;
				}
			} else {
				EventSystem.current.SetSelectedGameObject(saveButton.interactable ? saveButton.gameObject : editButton.gameObject);	
			}
		}
	}
	
	// Buttons
	
	public void EditButtonPushed() {
		ShowKeyboard();
	}

	public void RegisterButtonPushed() {
		
		// The spinner box is created first; the save coroutine starts from its callback and runs
		// on this component.
		StandardAlertBox.ShowBusy("Creating...", (savingAlertBox) => {
			
			// Captured before saving so that the backup message appears only the first time a
			// display name is set.
			bool firstTimeSettingDisplayName = !mainProfile.IsDisplayNameSetForOnlinePlay;
			
			StartCoroutine(SaveProfile(() => {
				// Success order: notify profile listeners, close the spinner, then close this
				// form.
				ProfileManager.ProfileUpdated(mainProfile);
				savingAlertBox.Dismiss();
				Dismiss();

				if (firstTimeSettingDisplayName) {
					StandardAlertBox.ShowSimple("Account now backed up", "OK");
				}

			}, () => {
				HideTouchToEditMsg();
				
				// On failure, only the spinner closes; focus returns to editing after its hide,
				// and the form stays open.
				savingAlertBox.Dismiss(() => {
					if (StrikeDevice.IsTouchInput) {
						ShowKeyboard();
					}
					if (StrikeDevice.IsControllerInput) {
						EventSystem.current.SetSelectedGameObject(editButton.gameObject);
					}
				});
			}));

		});
		
	}
	
	IEnumerator SaveProfile(Action OnSuccess, Action OnFailure) {
		
		int errorCount = 0;
		// Unscaled time and WaitForSecondsRealtime are unaffected by Time.timeScale, so the
		// minimum wait still passes while time is frozen.
		float startTime = Time.unscaledTime;
		
		ValidatePasswordInputField();
		
		string newName = emailInputField.text;


		bool isFinished = false;
		
		while (!isFinished) {
			yield return new WaitForEndOfFrame();
		}
			
		// Minimum time for spinner to be shown
		float saveDuration = Time.unscaledTime - startTime;
		// Keeps the spinner visible for at least 0.25 s. Example: a save that took 0.1 s waits
		// another 0.15 s, and one that took 0.3 s does not wait.
		float remainingTime = 0.25f - saveDuration;
		if (remainingTime > 0.0f) {
			yield return new WaitForSecondsRealtime(remainingTime);
		}
		
		if (errorCount == 0) {
			// The outcome depends only on errorCount.
			OnSuccess();
		} else {
			OnFailure();
		}
	}
	
	public void CancelButtonPushed() {
		Dismiss();
	}
	
	public void Dismiss() {
		// The callback fires before the hide, so the caller hears about the dismissal while the
		// box is still animating out.
		if (completionCallback != null) {
			completionCallback(this);
		}
		AlertBoxAnimator.Hide(this, () => {
			Destroy(gameObject);
		});
	}

}
/// <summary>
/// Prompt offering to import data through Unity's Social API. It authenticates the local user if
/// needed and toggles status views while that runs. Any dismissal is recorded in PlayerPrefs.
/// </summary>
public class GameCenterAlertBox : MonoBehaviour, IAlertBoxAnimationTarget, ITVMenuHandler {
	
	public GameObject background;
	public GameObject contents;

	public GameObject authenticatingView;
	public GameObject importingView;

	protected Action loggedInCallback;
	public Button cancelButton;
	public Button importButton;

	/// <summary>
	/// PlayerPrefs key for the flag below. It is stored as 1 or 0, and a missing key reads as 0,
	/// meaning not yet prompted.
	/// </summary>
	const string HasPromptedForImportKey = "HasPromptedForImportKey";
	static public bool HasPromptedForImport {
		get {
			int value = PlayerPrefs.GetInt(HasPromptedForImportKey, 0);
			return value == 1;
		}
		set {
			PlayerPrefs.SetInt(HasPromptedForImportKey, value ? 1 : 0);
		}
	}
	
	public static void Show() {
		AuxObjectLoader.LoadObject(eSceneID.UIObject_GameCenterAlertBox.GetStringValue(), (GameObject loadedObject) => {
			var alertBox = loadedObject.GetComponent<GameCenterAlertBox>();
			AlertBoxAnimator.Show(alertBox);
		});
	}
	
	void Awake() {
		// Both status views start hidden; LoadGameCenterProfile is what switches them on.
		authenticatingView.SetActive(false);
		importingView.SetActive(false);
	}
	
	public GameObject ScriptGameObject {
		get { return gameObject; }
	}
	
	public GameObject Background {
		get { return background; }
	}
	
	public GameObject Contents {
		get { return contents; }
	}
	
	public GameObject DefaultButton {
		get { return importButton.gameObject; }
	}
	
	void OnWillShowAlertBox() {
		TimeScaleController.Instance.IncrementFreezeCount();
	}
	
	void OnDidHideAlertBox() {
		TimeScaleController.Instance.DecrementFreezeCount();
	}
	
	public void OnTVMenu(BaseEventData eventData) {
		// The TV menu button acts as Cancel here, while DefaultButton for controller selection is
		// Import.
		ExecuteEvents.Execute(cancelButton.gameObject, null, ExecuteEvents.submitHandler);
	}
	
	void Update() {
		// Could attach to Cancel, Submit and Inventory - but this is the easiest way to do this
		if (cancelButton != null && Input.GetButtonUp("Android Back")) {
			ExecuteEvents.Execute(cancelButton.gameObject, null, ExecuteEvents.submitHandler);
			Input.ResetInputAxes();
		}
	}

	public void ImportButtonPushed() {
		ImportGameCenterData();
	}

	public void CancelButtonPushed() {
		Dismiss();
	}
	
	public void Dismiss(Action completion = null) {
		// Set on every path through Dismiss, including Cancel and the Back button, so the prompt
		// is recorded as shown however it was closed.
		HasPromptedForImport = true;

		// have to remove this immediately so animation hide will not be aborted
		var anim = GetComponent<AlertBoxAnimator>();
		if (anim != null) {
			DestroyImmediate(anim);
		}

		AlertBoxAnimator.Hide(this, () => {
			if (completion != null) {
				// The completion runs before the object is scheduled for destruction.
				completion();
			}
			Destroy(gameObject);
		});
	}

	void ImportGameCenterData() {
	}
	
	/// <summary>
	/// If the user is not authenticated, it shows the authenticating view and calls Authenticate.
	/// On success it switches to the importing view and loads data; on failure it reports false. An
	/// already authenticated user goes straight to importing.
	/// </summary>
	public void LoadGameCenterProfile(Action<bool> OnComplete) {
		if (!Social.localUser.authenticated) {
			authenticatingView.SetActive(true);
			importingView.SetActive(false);
			
			Social.localUser.Authenticate((bool success) => {
				authenticatingView.SetActive(false);
				
				if (success) {
					importingView.SetActive(true);
					LoadGameCenterData(OnComplete);
				} else {
					OnComplete(false);
				}
			});
		} else {
			authenticatingView.SetActive(false);
			importingView.SetActive(true);
			LoadGameCenterData(OnComplete);
		}
	}
	
	void LoadGameCenterData(Action<bool> OnComplete) {
	}
}
/// <summary>
/// Dialog with a title, body and one button, plus a 3D icon model placed under iconRootObject for a
/// TargetObjectCamera. It freezes time while open and calls the completion callback after hiding.
/// </summary>
public class IconAlertBox : MonoBehaviour, IAlertBoxAnimationTarget, ITVMenuHandler {
	
	public GameObject background;
	public GameObject contents;
	public Text titleLabel;
	public Text bodyLabel;
	public GameObject dismissButton;
	public Text dismissButtonLabel;

	public Image iconImage;
	public TargetObjectCamera iconCamera;
	public GameObject iconRootObject;
	
	protected Action completionCallback;
	
	public static void ShowTrophy(eTrophy trophy, Action completionCallback) {
		
		AuxObjectLoader.LoadObject(eSceneID.UIObject_IconAlertBox.GetStringValue(), (GameObject loadedObject) => {
			var alertBox = loadedObject.GetComponent<IconAlertBox>();
			
			// The trophy's config supplies both the body text and the icon model.
			var config = trophy.LoadConfig();
			
			alertBox.Configure("Congratulations", config.title, "OK");
			alertBox.completionCallback = completionCallback;
			
			var modelObject = GameObject.Instantiate(config.iconModel);
			var iconRootObject = alertBox.iconRootObject;
			// With worldPositionStays false, the model keeps its prefab local transform relative
			// to the icon root.
			modelObject.transform.SetParent(iconRootObject.transform, false);
			// An instantiated model keeps its own layers, so they are reset to the icon root's
			// layer here.
			iconRootObject.SetChildrensLayer(iconRootObject.layer);
			// Points the icon camera at the root holding the new model.
			alertBox.iconCamera.targetObject = iconRootObject;
			
			AlertBoxAnimator.Show(alertBox);
		});
	}
	
	public static void ShowTournamentUnlocked(TournamentConfig config, Action completionCallback) {
		
		AuxObjectLoader.LoadObject(eSceneID.UIObject_IconAlertBox.GetStringValue(), (GameObject loadedObject) => {
			var alertBox = loadedObject.GetComponent<IconAlertBox>();
			
			alertBox.Configure("Tournament Unlocked", config.title, "OK");
			alertBox.completionCallback = completionCallback;

			// A tournament has no model of its own, so the icon model comes from its location's
			// config.
			var locationConfig = config.location.LoadConfig();
			var modelObject = GameObject.Instantiate(locationConfig.iconModel);
			var iconRootObject = alertBox.iconRootObject;
			modelObject.transform.SetParent(iconRootObject.transform, false);
			iconRootObject.SetChildrensLayer(iconRootObject.layer);
			
			AlertBoxAnimator.Show(alertBox);
		});
	}

	public GameObject ScriptGameObject {
		get { return gameObject; }
	}
	
	public GameObject Background {
		get { return background; }
	}
	
	public GameObject Contents {
		get { return contents; }
	}
	
	public GameObject DefaultButton {
		get { return dismissButton.gameObject; }
	}
	
	void OnWillShowAlertBox() {
		TimeScaleController.Instance.IncrementFreezeCount();
	}
	
	void OnDidHideAlertBox() {
		TimeScaleController.Instance.DecrementFreezeCount();
	}
	
	public void OnTVMenu(BaseEventData eventData) {
		ExecuteEvents.Execute(dismissButton.gameObject, null, ExecuteEvents.submitHandler);
	}
	
	/// <summary>
	/// Only sets text; the icon is configured separately by the static Show methods.
	/// </summary>
	public void Configure(string title, string body, string buttonTitle) {
		titleLabel.text = title;
		bodyLabel.text = body;
		dismissButtonLabel.text = buttonTitle;
	}

	void Update() {
		// Could attach to Cancel, Submit and Inventory - but this is the easiest way to do this
		if (dismissButton != null && Input.GetButtonUp("Android Back")) {
			ExecuteEvents.Execute(dismissButton.gameObject, null, ExecuteEvents.submitHandler);
			Input.ResetInputAxes();
		}
	}
	
	public void DismissButtonPushed() {
		Dismiss();
	}
	
	public void Dismiss() {
		// have to remove this immediately so animation hide will not be aborted
		var anim = GetComponent<AlertBoxAnimator>();
		if (anim != null) {
			DestroyImmediate(anim);
		}
		
		AlertBoxAnimator.Hide(this, () => {
			// Destroy is deferred to the end of the frame, so the completion callback still runs
			// before the object is removed. Unlike CardAlertBox, the callback is not cleared after
			// use.
			Destroy(gameObject);
            if (completionCallback != null) {
                completionCallback();
            }
		});
	}
}
