/*
 * Shows an offer box with an amount and an optional last-chance note, and reports the index of the
 * pressed button to a callback. ShowBallOffer loads the box, configures it, stores the callback
 * and animates it in while time is frozen. Any button press passes its index on, then hides and
 * destroys the box.
 */
#pragma warning disable 
using UnityEngine;
using UnityEngine.UI;

using System;

using QUAVITO.DataIO;

using Strike;

public class RewardOfferAlertBox : MonoBehaviour, IAlertBoxAnimationTarget
	{
		public GameObject background;
		public GameObject contents;

		public Text titleLabel;
		public Text amountText;
		public Text lastChanceText;
		public Button yesButton;

		protected Action<int> completionCallback;
		
		public static void ShowBallOffer(string amount, bool isLastChance, Action<int> completionCallback)
		{
			AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_BallRewardOfferAlertBox.GetStringValue(), delegate(GameObject loadedObject) {
				RewardOfferAlertBox rewardOfferAlertBox = loadedObject.GetComponent<RewardOfferAlertBox>();
				rewardOfferAlertBox.Configure(amount, isLastChance);
				rewardOfferAlertBox.completionCallback = completionCallback;
				
				AlertBoxAnimator.Show(rewardOfferAlertBox, null);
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
			get { return yesButton.gameObject; }
		}

		void OnWillShowAlertBox()
		{
			TimeScaleController.Instance.IncrementFreezeCount();
		}

		void OnDidHideAlertBox()
		{
			TimeScaleController.Instance.DecrementFreezeCount();
		}

		// MARK: - Configure
		
		public void Configure(string amount, bool isLastChance)
		{
			amountText.text = amount;
			// The last-chance note is drawn only when isLastChance is true.
			lastChanceText.enabled = isLastChance;
		}

		public void ButtonPushed(int buttonIndex)
		{
			// The callback runs before the hide starts, while the box is still on screen.
			if (completionCallback != null)
			{
				completionCallback(buttonIndex);
			}

			Dismiss();
		}
		
		public void Dismiss()
		{
			// Any AlertBoxAnimator component on this object is removed at once, before the hide
			// animation begins.
			var anim = GetComponent<AlertBoxAnimator>();
			if (anim != null)
			{
				DestroyImmediate(anim);
			}
			
			AlertBoxAnimator.Hide(this, delegate() {
				Destroy(this.gameObject);
			});
		}
	}
