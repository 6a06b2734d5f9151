/*
 * Shows the online rematch box, which lists each player with a tick if they want a rematch or a
 * pin if not. ShowRematch loads the box, passes it to loadedCallback, stores the completion
 * callback, fills the rows from the sorted players and animates the box in. Cancel, the TV menu
 * and the back button all submit the cancel button, which runs the callback and then dismisses
 * when autoDismiss is set.
 */
#pragma warning disable 
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;

using PlayFab;
using PlayFab.ClientModels;

using QUAVITO.DataIO;

public class RematchAlertBox : MonoBehaviour, IAlertBoxAnimationTarget, ITVMenuHandler
	{
		public GameObject background;
		public GameObject contents;
		
		public Button cancelButton;
		public BallIcon[] ballIcons;
		public Text[] nameLabels;
		public GameObject[] ticks;
		public GameObject[] pins;
		
		protected Action<RematchAlertBox> completionCallback;
		
		/// <summary>
		/// When true, cancelling also dismisses the box after the callback. Otherwise the box stays
		/// until Dismiss is called.
		/// </summary>
		protected bool autoDismiss = true;
		
		public static void ShowRematch(Action<RematchAlertBox> loadedCallback, Action<RematchAlertBox> callback)
		{
			AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_RematchAlertBox.GetStringValue(), delegate(GameObject loadedObject) {
				RematchAlertBox alertBox = loadedObject.GetComponent<RematchAlertBox>();
				// loadedCallback runs before Configure, so it receives the box before its rows are
				// filled.
				loadedCallback.Invoke(alertBox);
				alertBox.completionCallback = callback;
				alertBox.Configure();
				
				AlertBoxAnimator.Show(alertBox, null);
			});
		}
		
		// MARK: - IAlertBoxAnimationTarget
		
		public GameObject ScriptGameObject 
		{
			get { return gameObject; }
		}
		
		public GameObject Background 
		{
			get { return background; }
		}
		
		public GameObject Contents 
		{
			get { return contents; }
		}
		
		public GameObject DefaultButton 
		{
			get { return cancelButton.gameObject; }
		}
		
		void OnWillShowAlertBox()
		{
			TimeScaleController.Instance.IncrementFreezeCount();
		}
		
		void OnDidHideAlertBox()
		{
			TimeScaleController.Instance.DecrementFreezeCount();
		}

		// MARK: - ITVMenuHandler

		public void OnTVMenu(BaseEventData eventData)
		{
			ExecuteEvents.Execute(cancelButton.gameObject, null, ExecuteEvents.submitHandler);			
		}

		// MARK: - Lifecycle
		
		void Update()
		{
			if (cancelButton != null && Input.GetButtonUp("Android Back")) {
				ExecuteEvents.Execute(cancelButton.gameObject, null, ExecuteEvents.submitHandler);
				Input.ResetInputAxes();
			}
		}
		
		// MARK: - Configuration
		public void Configure()
		{
			int playerNumber = 0;
			foreach(var photonPlayer in StrikePhotonHelper.SortedPlayers())
			{
				// Players without a profile are skipped without using a slot, so the filled rows
				// stay contiguous. Each of the four arrays must have at least as many entries as
				// there are players with a profile.
				iProfile profile = photonPlayer.TagObject as iProfile;
				if (profile == null)
					continue;
				
				ballIcons[playerNumber].ConfigureWithProfile(profile);
				nameLabels[playerNumber].text = profile.displayName;
				
				var wants = OnlineRematchHandler.WantsRematch(photonPlayer);
				// Each row shows exactly one of pin or tick.
				pins[playerNumber].SetActive(!wants);
				ticks[playerNumber].SetActive(wants);
				playerNumber++;
			}
		}
				
		// MARK: - Action
		
		public void CancelButtonPushed()
		{
			if (completionCallback != null)
			{
				completionCallback(this);
			}
			
			if (autoDismiss)
			{
				Dismiss();
			}
		}
		
		public void Dismiss()
		{
			var anim = GetComponent<AlertBoxAnimator>();
			if (anim != null)
			{
				DestroyImmediate(anim);
			}
			
			AlertBoxAnimator.Hide(this, delegate() {
				Destroy(gameObject);
			});
		}		
	}
