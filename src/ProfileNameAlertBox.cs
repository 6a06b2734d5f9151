/*
 * Shows a modal box where the player enters or edits the main profile's display name, saves it
 * through the profile, and then closes. Show loads the box, fills the title and field from the
 * profile, stores the callback and hands the box to AlertBoxAnimator, whose show and hide hooks
 * hide the ad banner and freeze time, then restore both. Input is limited to upper-case letters
 * and digits, at least three characters. Saving runs a coroutine that checks a bad-word filter,
 * waits for the profile's save and keeps the busy alert up for a minimum time.
 */
#pragma warning disable 
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

using QUAVITO;
using QUAVITO.Admob;
using QUAVITO.DataIO;

using Crosstales.BWF.Manager;
using PlayFab;
using PlayFab.ClientModels;

public class ProfileNameAlertBox : MonoBehaviour, IAlertBoxAnimationTarget
	{
		public Text titleLabel;
		public Text subTitleLabel;
		[Header("IAlertBoxAnimator")]
		public GameObject background;
		public GameObject contents;
		[Header("Name Fields")]
		public InputField displayNameInputField;
		public Text displayNameErrorLabel;
		[Header("Buttons")]
		public Button editButton;
		public Button saveButton;
		public Button cancelButton;
		
		/// <summary>
		/// Profile being edited. It stays null until ConfigureWithMainProfile runs, and Start and
		/// OnEnable check it to decide whether to keep or refill the field.
		/// </summary>
		private PlayFabMainProfile mainProfile;
		private Action<ProfileNameAlertBox> completionCallback;
		/// <summary>
		/// Banner placement saved before the box appeared. OnDidHideAlertBox puts it back.
		/// </summary>
		private eAdmobBannerPlacement origPlacement;
		
		public static void Show(PlayFabMainProfile profile, Action<ProfileNameAlertBox> callback = null)
		{
			// Everything is set inside the load callback, so nothing is configured until the
			// object exists. The profile is applied before the animator shows the box.
			AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_ProfileNameAlertBox.GetStringValue(), delegate(GameObject loadedObject) {
				ProfileNameAlertBox profileNameAlertBox = loadedObject.GetComponent<ProfileNameAlertBox>();
				profileNameAlertBox.ConfigureWithMainProfile(profile);
				profileNameAlertBox.completionCallback = callback;
				AlertBoxAnimator.Show(profileNameAlertBox, null);
			});
		}
		
		// MARK: - IAlertBoxAnimationTarget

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
			// Controller players land on the edit button so they can open the keyboard. Touch
			// players land on cancel.
			get { return StrikeDevice.IsControllerInput ? editButton.gameObject : cancelButton.gameObject; }
		}

		void OnWillShowAlertBox()
		{
			// The placement is saved before hiding so the hide hook can restore it. The freeze
			// count raised here is lowered in OnDidHideAlertBox, so the two hooks must pair.
			origPlacement = AdmobController.Instance.BannerPlacement;
			AdmobController.Instance.BannerPlacement = eAdmobBannerPlacement.Hidden;
			TimeScaleController.Instance.IncrementFreezeCount();
		}

		void OnDidShowAlertBox()
		{
			if (StrikeDevice.IsTouchInput)
			{
				ShowKeyboard();
			}
		}

		void OnDidHideAlertBox()
		{
			AdmobController.Instance.BannerPlacement = origPlacement;
			TimeScaleController.Instance.DecrementFreezeCount();
		}
		
		// MARK: - Lifecycle

		void OnEnable()
		{
			// Subscribing here and unsubscribing in OnDisable means only an enabled box reacts to
			// profile changes. Re-enabling refreshes the title and field from a profile already
			// set.
			ProfileManager.profileUpdatedEvent += OnProfileUpdated;

			if (mainProfile != null)
			{
				ConfigureWithMainProfile(mainProfile);
			}
		}
		
		void OnDisable()
		{
			ProfileManager.profileUpdatedEvent -= OnProfileUpdated;
		}
		
		void Start()
		{
			HideTouchToEditMsg();
			// A name that Show has already configured is kept.
			if (mainProfile == null)
			{
				displayNameInputField.text = string.Empty;
			}
			displayNameErrorLabel.text = string.Empty;
			ConfigureSaveButton();
			if (StrikeDevice.IsTouchInput)
			{
				ValidateInputField();
			}
		}
		
		// MARK: - Configuration
		
		void ConfigureWithMainProfile(PlayFabMainProfile profile)
		{
			mainProfile = profile;
			if (!mainProfile.IsDisplayNameSetForOnlinePlay)
			{
				titleLabel.text = "Enter Player Name";
				displayNameInputField.text = string.Empty;
			}
			else
			{
				titleLabel.text = "Edit Player Name";
				displayNameInputField.text = mainProfile.displayName;
			}
		}
		
		void OnProfileUpdated(object sender, EventArgs e)
		{
			if (mainProfile == null)
				return;

			// Only an update for this same profile instance, compared by reference, refreshes the
			// box.
			if (sender == (object)mainProfile)
			{
				ConfigureWithMainProfile(mainProfile);
			}
		}

		public void ShowTouchToEditMsg()
		{
			if (StrikeDevice.IsTouchInput)
			{
				subTitleLabel.gameObject.SetActive(true);
			}
		}

		public void HideTouchToEditMsg()
		{
			if (StrikeDevice.IsTouchInput)
			{
				subTitleLabel.gameObject.SetActive(false);
			}
		}

		void ShowKeyboard()
		{
			displayNameInputField.ActivateInputField();
			HideTouchToEditMsg();

			if (StrikeDevice.IsControllerInput)
			{
				displayNameErrorLabel.text = string.Empty;
			}
		}
		
		public void ConfigureSaveButton()
		{
			// A name needs three characters to be saved. For example, AB keeps the button disabled
			// and ABC enables it.
			saveButton.interactable = (displayNameInputField.text.Length >= 3);
		}
		
		public void ValidateInputField()
		{
			string text = displayNameInputField.text;
			// Because the text is upper-cased first, lower-case letters survive the filter and
			// raise no error. For example, ab-1 becomes AB-1 and the filter yields AB1. Since AB1
			// differs from AB-1, the character error is shown and the field is set to AB1.
			text = text.ToUpper();
			string pattern = "[^0-9A-Z]"; // REGEX expression matching any characters outside the range A-Z and 0-9.
			string replacement = string.Empty;
			string filteredText = System.Text.RegularExpressions.Regex.Replace(text, pattern, replacement);
			displayNameInputField.text = filteredText;

			if (string.Compare(filteredText, text) != 0)
			{
				displayNameErrorLabel.text = "A-Z 0-9 characters only";
			}
			else if (filteredText.Length < 3)
			{
				displayNameErrorLabel.text = "3 characters minimum";
			}
		}

		public void OnEndEdit()
		{
			// Deal with touch on-screen keyboard ending
			if (StrikeDevice.IsTouchInput)
			{
				TouchScreenKeyboard keyboard = displayNameInputField.touchScreenKeyboard;
				if (keyboard == null) { return; }

				// On touch, the keyboard's status decides. Done saves when the name is long enough
				// and otherwise cancels, Canceled closes the box, and closing by tapping outside
				// only shows the hint to touch again.
				switch (keyboard.status)
				{
					case TouchScreenKeyboard.Status.Done:
						if (saveButton.interactable)
						{
							SaveButtonPushed();
						}
						else
						{
							CancelButtonPushed();
						}
						break;
					case TouchScreenKeyboard.Status.Canceled:
						CancelButtonPushed();
						break;
					case TouchScreenKeyboard.Status.LostFocus:
						// Keyboard closed by touching outside of the region
						ShowTouchToEditMsg();
						break;
				}
			}

			// Controller input never saves or cancels here. It only moves focus to save, edit or
			// cancel so the next press acts on that button, and it falls back to save or edit when
			// there is no keyboard object.
			if (StrikeDevice.IsControllerInput)
			{
				// work out what to do next
				var keyboard = displayNameInputField.touchScreenKeyboard;
				if (keyboard != null)
				{
					switch (keyboard.status)
					{
						case TouchScreenKeyboard.Status.Done:
							EventSystem.current.SetSelectedGameObject(saveButton.interactable ? saveButton.gameObject : editButton.gameObject);
							break;
						case TouchScreenKeyboard.Status.Canceled:
						case TouchScreenKeyboard.Status.LostFocus:
							EventSystem.current.SetSelectedGameObject(cancelButton.gameObject);
							break;
						default:
							// no change
							break;
					}
				}
				else
				{
					EventSystem.current.SetSelectedGameObject(saveButton.interactable ? saveButton.gameObject : editButton.gameObject);
				}
			}
		}
		
		void Update()
		{
			if (cancelButton != null && Input.GetButtonUp("Android Back")) {
				// Releasing the back button acts like pressing cancel. Resetting the input axes
				// stops other scripts from seeing the same release again this frame.
				ExecuteEvents.Execute(cancelButton.gameObject, null, ExecuteEvents.submitHandler);
				Input.ResetInputAxes();
			}
		}
		
		// MARK: - Actions
		
		public void EditButtonPushed()
		{
			ShowKeyboard();
		}
		
		public void SaveButtonPushed()
		{
			StandardAlertBox.ShowBusy("Saving...", delegate(StandardAlertBox savingAlertBox) {
				// Read before the save starts so it reflects whether a name existed beforehand.
				// That decides whether the online-play notice follows.
				bool firstTimeSettingDisplayName = !mainProfile.IsDisplayNameSetForOnlinePlay;
				StartCoroutine(SaveProfile(delegate() {
					ProfileManager.ProfileUpdated(mainProfile);
					
					savingAlertBox.Dismiss();
					Dismiss();
					if (firstTimeSettingDisplayName)
					{
						StandardAlertBox.ShowSimple("Online Play Now Available", "OK");
					}
				}, delegate() {
					// On failure, SaveProfile has already written the error label. The busy alert
					// closes and focus returns to the name so the player can try again.
					HideTouchToEditMsg();

					savingAlertBox.Dismiss(delegate() {
						if (StrikeDevice.IsTouchInput)
						{
							ShowKeyboard();
						}
						if (StrikeDevice.IsControllerInput)
						{
							EventSystem.current.SetSelectedGameObject(editButton.gameObject);
						}
					});
				}));
			});
		}
		
		IEnumerator SaveProfile(Action OnSuccess, Action OnFailure)
		{
			int errorCount = 0;
			var startTime = Time.unscaledTime;
			// Filtering again here makes the saved name whatever upper-case letters and digits are
			// now in the field.
			ValidateInputField();
			string newName = displayNameInputField.text;

			// Each failure path increments errorCount and writes the error label. Only a name that
			// passes both filter checks reaches the profile save.
			if (!BadWordManager.isReady)
			{
				// bad word filter might not be ready.
				errorCount++;
				displayNameErrorLabel.text = "Network is Busy\nPlease try again in a moment...";
			}
			else if (BadWordManager.Contains(newName))
			{
				errorCount++;
				displayNameErrorLabel.text = "Invalid name\nPlease choose another name";
			}
			else
			{
				bool isFinished = false;
				mainProfile.SaveDisplayName(displayNameInputField.text, 
				() => {
					isFinished = true;
				}, 
				errorMsg => {
					isFinished = true;
					errorCount++;
					displayNameErrorLabel.text = errorMsg;
				});

				// Polls once per frame until either save callback sets isFinished.
				while (!isFinished) {
					yield return new WaitForEndOfFrame();
				}
			}

			// calculate remaining time to stop loading indicator.
			var saveDuration = Time.unscaledTime - startTime;
			// Real time is used so a frozen time scale does not stall the wait. For example, a
			// save taking 0.1 s waits another 0.15 s, while one taking 0.4 s gives a negative
			// value and no wait.
			float remainingTime = 0.25f - saveDuration; // Note: the 0.25 represents the minimum amount of time to show the busy alert.

			if (remainingTime > 0)
			{
				yield return new WaitForSecondsRealtime(remainingTime);
			}

			if (errorCount == 0) 
				OnSuccess();
			else				 
				OnFailure();
		}

		public void CancelButtonPushed()
		{
			Dismiss();
		}
		
		public void Dismiss()
		{
			// The callback runs before the hide animation starts. The object is destroyed only
			// after the animation finishes.
			if(completionCallback != null)
			{
				completionCallback(this);
			}
			
			AlertBoxAnimator.Hide(this, delegate() {
				Destroy(gameObject);
			});
		}
	}
