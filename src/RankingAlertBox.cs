/*
 * Shows a rank-up box naming the new rank with a row of stars, and runs a callback once the box
 * has been hidden. ShowRankUp loads the box, stores the callback, configures it for the rank and
 * animates it in while time is frozen. The button, the TV menu action and the back button all
 * submit the same button, which dismisses the box.
 */
#pragma warning disable 
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;

using QUAVITO.DataIO;
using Strike;

public class RankingAlertBox : MonoBehaviour, IAlertBoxAnimationTarget, ITVMenuHandler
	{
		public GameObject background;
		public GameObject contents;
		
		public Text titleLabel;
		public Text bodyLabel;
		public Image[] rankingStars;
		
		public GameObject button;
		public Text buttonLabel;
		
		protected Action completionCallback;
		
		public static void ShowRankUp(Strike.eRank rank, Action completionCallback)
		{
			AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_RankingAlertBox.GetStringValue(), delegate(GameObject loadedObject) {
				RankingAlertBox rankingAlertBox = loadedObject.GetComponent<RankingAlertBox>();
				rankingAlertBox.completionCallback = completionCallback;
				rankingAlertBox.Configure(rank);

				AlertBoxAnimator.Show(rankingAlertBox, null);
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
			get { return button.gameObject; }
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
			ExecuteEvents.Execute(button, null, ExecuteEvents.submitHandler);
		}
		
		// MARK: - Lifecycle
		
		void Update()
		{
			if (button != null && Input.GetButtonUp("Android Back")) {
				ExecuteEvents.Execute(button.gameObject, null, ExecuteEvents.submitHandler);
				Input.ResetInputAxes();
			}
		}
		
		// MARK: - Configuration
		
		public void Configure(Strike.eRank rank)
		{
			titleLabel.text = "Rank Up!";
			bodyLabel.text = rank.Name();
			buttonLabel.text = "OK";

			int starNo = 1;
			foreach(var star in rankingStars)
			{
				// The assignment enables each star's Animator when the star's position is within
				// the rank's star total, and otherwise dims the star to quarter alpha. For a rank
				// with 3 stars and 5 images, stars 1 to 3 animate and stars 4 and 5 are dimmed.
				if (!(star.GetComponent<Animator>().enabled = starNo <= rank.TotalStars()))
					star.color = new Color(1, 1, 1, 0.25f);
				starNo++;
			}
		}
		
		// MARK: - Action
		
		public void ButtonPushed()
		{
			Dismiss();
		}

		public void Dismiss()
		{
			// Any AlertBoxAnimator component on this object is removed at once, before the hide
			// starts.
			var anim = GetComponent<AlertBoxAnimator>();
			if (anim != null)
			{
				DestroyImmediate(anim);
			}

			AlertBoxAnimator.Hide(this, delegate() {
				Destroy(gameObject);
				
				// Destroy only takes effect later in the frame, so the callback still runs here.
				// Clearing it afterwards means a second hide completion finds nothing to call.
				if (completionCallback != null)
				{
					completionCallback();
					completionCallback = null;
				}
			});
		}
	}
