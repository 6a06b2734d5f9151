/*
 * Decides when to ask the player to rate the game and shows the request box. ShouldPromptForRating
 * checks the finished match against a prompt date kept in PlayerPrefs, and PromptForRating loads
 * and animates the box. Rating records the achievement, then opens a store link after the box
 * hides. Putting it off moves the stored date a fixed interval ahead.
 */
#pragma warning disable 
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;

using QUAVITO.DataIO;

public class RateTheGameAlertBox : MonoBehaviour, IAlertBoxAnimationTarget, ITVMenuHandler
	{
		const string kRateAppURL_Android = "http://rate-android.example/strike/rate";
		const string kRateAppURL_iOS = "http://rate-ios.example/strike/rate";				
		const string kPromptDateKey = "RateTheGame_PromptDate";
		const float kMaybeLaterInterval = 604800f; // 1 week
		
		public GameObject background;
		public GameObject contents;

		public Button maybeLaterButton;
		public Button rateItButton;
		
		protected Action completionCallback;
		
		/// <summary>
		/// The date is stored as the string form of DateTime.ToBinary and read back with
		/// FromBinary. The first read with no saved value stores now plus the interval, so the
		/// first check always falls before the date.
		/// </summary>
		public static DateTime PromptDate
		{
			get 
			{ 
				if (!PlayerPrefs.HasKey(kPromptDateKey))
				{
					PromptDate = DateTime.Now.AddSeconds(kMaybeLaterInterval);
				}					
				
				string datePref = PlayerPrefs.GetString(kPromptDateKey);
				return DateTime.FromBinary(Convert.ToInt64(datePref));
			}
			set 
			{
				PlayerPrefs.SetString(kPromptDateKey, value.ToBinary().ToString());
				PlayerPrefs.Save();
			}
		}
		
		/// <summary>
		/// Each test can rule out the prompt. The first player must be the main profile instance,
		/// the game must not be rated yet, and the stored date must have passed. After that, the
		/// last game's result decides according to the rule set.
		/// </summary>
		public static bool ShouldPromptForRating(MatchState matchState)
		{
			// Should we prompt for a rating?
			if ((object)matchState.profiles[0] != (object)ProfileManager.mainProfile)
				return false;
			
			if (ProfileManager.mainProfile.progress.CountForAchievement(Strike.eAchievement.RatedTheGame) > 0)
				return false;

			if (DateTime.Now.CompareTo(PromptDate) < 0)
				return false;
			
			var info = matchState.matchInfos[0];
			PlayerGameInfo lastGame = info.LastGame;
			int lastGameScore = GameRulesJudicator.CurrentScore(lastGame);
			
			switch (matchState.gameRules)
			{
				case Strike.eGameRules.ClassicTenPin:
					// Classic games need a score of at least 150.
					return (lastGameScore >= 150);
					
				case Strike.eGameRules.MiniGame:
					// Exclude expert level.
					if (matchState.level == Strike.eLevel.Expert)
						return false;
					
					var framesToClear = matchState.TotalFrames;
					// The float cast makes the division fractional. For example, 7 of 10 frames
					// cleared gives 0.7, which passes, while 6 of 10 does not.
					var framesCleared = (float)info.LastGame.TotalFramesCleared();
					var clearedLevelPercent = (framesCleared / framesToClear);
					return (clearedLevelPercent >= 0.7f);
					
				default:
					return false;
			}
		}
		
		public static void PromptForRating(Action onCompletion = null)
		{
			AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_RateGameAlertBox.GetStringValue(), delegate(GameObject loadedObject) {
				RateTheGameAlertBox rateTheGameAlertBox = loadedObject.GetComponent<RateTheGameAlertBox>();
				rateTheGameAlertBox.completionCallback = onCompletion;

				AlertBoxAnimator.Show(rateTheGameAlertBox, null);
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
			get { return rateItButton.gameObject; }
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
			ExecuteEvents.Execute(maybeLaterButton.gameObject, null, ExecuteEvents.submitHandler);			
		}
		
		// MARK: - Lifecycle
		
		void Update()
		{
			if (maybeLaterButton != null && Input.GetButtonUp("Android Back")) {
				ExecuteEvents.Execute(maybeLaterButton.gameObject, null, ExecuteEvents.submitHandler);
				Input.ResetInputAxes();
			}
		}
		
		void OnApplicationFocus(bool hasFocus)
		{
			if (hasFocus)
			{
				// When the app regains focus, all queued alerts are processed.
				AlertBoxQueue.ProcessAllItems(null);
			}
		}
		
		// MARK: - Action
		
		public void RateItButtonPushed()
		{
			AchievementsJudicator.RatedTheGame();
			// The link opens and the callback runs only after the hide animation has finished.
			Dismiss(delegate(){
				Application.OpenURL(kRateAppURL_Android);
				if (completionCallback != null)
				{
					completionCallback();
				}			
			});
		}

		public void MaybeLaterButtonPushed()
		{
			// Sets the next possible prompt one interval past now, then dismisses the box and runs
			// the callback once it is hidden.
			PromptDate = DateTime.Now.AddSeconds(kMaybeLaterInterval);
			Dismiss(completionCallback);
		}

		public void Dismiss(Action onCompletion = null)
		{
			var anim = GetComponent<AlertBoxAnimator>();
			if (anim != null)
			{
				DestroyImmediate(anim);
			}

			AlertBoxAnimator.Hide(this, delegate() {
				Destroy(gameObject);
				if (onCompletion != null)
				{
					onCompletion();
				}
			});
		}
	}
