/*
 * Shows modal alert boxes through static factory methods, each loading its own prefab
 * asynchronously and setting labels, the completion callback and dismissal flags before handing
 * the box to AlertBoxAnimator. Buttons call ButtonPushed with their index, which runs the callback
 * and, when autoDismiss is set, hides and destroys the box. A box with pauseTime set holds a
 * time-freeze count from show until hide. The Android back button and the TV menu both act as a
 * press of the cancel button.
 */
using System;
using QUAVITO;
using QUAVITO.DataIO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Standard alert box.
/// </summary>
public class StandardAlertBox : MonoBehaviour, IAlertBoxAnimationTarget, ITVMenuHandler
{
	// Public

	public GameObject background;
	public GameObject contents;

	public Text titleLabel;
	public Text bodyLabel;
	public Text warningLabel;

	// properties of an alert box, set by convenience constructors

	public GameObject cancelButton;
	public Text cancelButtonLabel;
	public GameObject actionButton;
	public Text actionButtonLabel;	
	
	public GameObject defaultButton;	// button to be selected with keypad/D-pad control
	

	// Intrinsic

	// fields

	protected Action<StandardAlertBox, int> completionCallback;
	/// <summary>
	/// True by default: any button press dismisses the box right after the callback runs.
	/// </summary>
	protected bool autoDismiss = true;
    /// <summary>
    /// When true, the box adds one to the time freeze count while shown and removes it on hide.
    /// </summary>
    protected bool pauseTime = true;

	// Factory Methods
	// convenience methods to simplify creation of standard alert boxes
	
	public static void ShowNormal(string title, string body, string cancelTitle, string actionTitle,
	                               Action<StandardAlertBox, int> callback = null, bool autoDismiss = true)
	{
		// Loading is asynchronous, so this returns before the box exists and callers cannot reach
		// the instance from here.
		AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_StandardAlertBox.GetStringValue(), (loadedObject) =>
		{
			StandardAlertBox alertBox = loadedObject.GetComponent<StandardAlertBox>();
			alertBox.Configure(title, body, cancelTitle, actionTitle);
			alertBox.completionCallback = callback;
			alertBox.autoDismiss = autoDismiss;

			AlertBoxAnimator.Show(alertBox);
		});
	}

	/// <summary>
	/// Shows the normal alert box with only one button (titled here as dismissTitle)
	/// </summary>
	public static void ShowNormal(string title, string body, string dismissTitle,
	                               Action<StandardAlertBox, int> callback = null, bool autoDismiss = true)
	{
		// A null action title makes Configure hide the action button and move the cancel button to
		// the centre.
		ShowNormal(title, body, dismissTitle, null, callback, autoDismiss);
	}

	public static void ShowSimple(string title, string cancelTitle, string actionTitle,
	                               Action<StandardAlertBox, int> callback = null, bool autoDismiss = true)
	{
		AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_SimpleAlertBox.GetStringValue(), (loadedObject) =>
		{
			StandardAlertBox alertBox = loadedObject.GetComponent<StandardAlertBox>();
			// Simple boxes get no body text; Configure skips the body label if the prefab has
			// none.
			alertBox.Configure(title, null, cancelTitle, actionTitle);
			alertBox.completionCallback = callback;
			alertBox.autoDismiss = autoDismiss;
			
			AlertBoxAnimator.Show(alertBox);
		});
	}
	
	/// <summary>
	/// Shows the simple alert box with only one button (titled here as dismissTitle).
	/// </summary>
	public static void ShowSimple(string title, string dismissTitle,
	                               Action<StandardAlertBox, int> callback = null, bool autoDismiss = true)
	{
		ShowSimple(title, dismissTitle, null, callback, autoDismiss);
	}

	public static void ShowWarning(string title, string body, string cancelTitle, string actionTitle, 
	                               Action<StandardAlertBox, int> callback = null, bool autoDismiss = true, bool pauseTime = true)
	{
		AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_WarningAlertBox.GetStringValue(), (loadedObject) =>
		{
			StandardAlertBox alertBox = loadedObject.GetComponent<StandardAlertBox>();
			alertBox.Configure(title, body, cancelTitle, actionTitle);
			// Warning and error boxes share one prefab and differ only in this label text.
			alertBox.warningLabel.text = "Warning";
			alertBox.completionCallback = callback;
			alertBox.autoDismiss = autoDismiss;
			alertBox.pauseTime = pauseTime;
			
			AlertBoxAnimator.Show(alertBox);
		});
	}

	public static void ShowError(string title, string body, string cancelTitle, string actionTitle, 
	                               Action<StandardAlertBox, int> callback = null, bool autoDismiss = true, bool pauseTime = true)
	{
		AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_WarningAlertBox.GetStringValue(), (loadedObject) =>
		{
			StandardAlertBox alertBox = loadedObject.GetComponent<StandardAlertBox>();
			alertBox.Configure(title, body, cancelTitle, actionTitle);
			alertBox.warningLabel.text = "Error";     
			alertBox.completionCallback = callback;
			alertBox.autoDismiss = autoDismiss;
			alertBox.pauseTime = pauseTime;

			AlertBoxAnimator.Show(alertBox);
		});
	}
	
	public static void ShowError(string title, string body, string dismissTitle,
	                               Action<StandardAlertBox, int> callback = null, bool autoDismiss = true, bool pauseTime = true)
	{
		ShowError(title, body, dismissTitle, null, callback, autoDismiss, pauseTime);
	}
	
	
	/// <summary>
	/// Shows the busy alert box.  This needs to be dismissed by hand by the caller.
	/// </summary>
	/// <param name="title">Title.</param>
	public static void ShowBusy(string title, Action<StandardAlertBox> loadedCallback)
	{
		AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_BusyAlertBox.GetStringValue(), (loadedObject) =>
        {
			StandardAlertBox alertBox = loadedObject.GetComponent<StandardAlertBox>();
			// All-null titles hide both buttons where the prefab has them, so the box cannot
			// dismiss itself; the caller gets it through loadedCallback, passed to
			// AlertBoxAnimator.Show, and must call Dismiss later.
			alertBox.Configure(title, null, null, null);
			alertBox.completionCallback = null;
			alertBox.autoDismiss = false;
			 
			AlertBoxAnimator.Show(alertBox, () =>
			{
				loadedCallback(alertBox);
			});
		});
	}

	/// <summary>
	/// Shows the save alert box with two buttons: cancelButtonTitle and actionButtonTitle
	/// </summary>
	public static void ShowSave(string title, string body, string cancelTitle, string actionTitle,
	                              Action<StandardAlertBox, int> callback = null, bool autoDismiss = true)
	{
		AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_SaveAlertBox.GetStringValue(), (loadedObject) =>
		{
			StandardAlertBox alertBox = loadedObject.GetComponent<StandardAlertBox>();
			alertBox.Configure(title, body, cancelTitle, actionTitle);
			alertBox.completionCallback = callback;
			alertBox.autoDismiss = autoDismiss;

			AlertBoxAnimator.Show(alertBox);
		});
	}

	/// <summary>
	/// Shows the resume autosaved game alert box with two buttons.
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <param name="autoDismiss">If set to <c>true</c> auto dismiss.</param>
	public static void ShowResumeAutoSavedGame(Action<StandardAlertBox, int> callback = null, bool autoDismiss = true)
	{
		// Configure is not called, so every label and button keeps the prefab's own text.
		AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_ResumeAutoSaveAlertBox.GetStringValue(), (loadedObject) =>
		{
			StandardAlertBox alertBox = loadedObject.GetComponent<StandardAlertBox>();
			alertBox.completionCallback = callback;
			alertBox.autoDismiss = autoDismiss;

			AlertBoxAnimator.Show(alertBox);
		});
	}

	/// <summary>
	/// Show privacy policy http link alert box.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public static void ShowPrivacyPolicy(Action<StandardAlertBox, int> callback = null)
	{
		AuxObjectLoader.LoadObject(Strike.eSceneID.UIObject_PrivacyPolicyAlertBox.GetStringValue(), (loadedObject) =>
		{
			StandardAlertBox alertBox = loadedObject.GetComponent<StandardAlertBox>();
			alertBox.autoDismiss = true;
			alertBox.completionCallback = callback;
			// Configure is not called here either; only the body label is changed to the policy
			// link text.
			alertBox.bodyLabel.text = "https://www.iubenda.com/privacy-policy/PRIVACY_POLICY_ID";
			
			AlertBoxAnimator.Show(alertBox);
		});
	}


	// Convenience methods for configuration

	public void Configure(string title, string body, string cancelTitle, string actionTitle)
	{
		titleLabel.text = title;
		
		// The body label and each button are optional per prefab, so each is null-checked before
		// use.
		if (bodyLabel != null)
			bodyLabel.text = body;
		
		if (cancelButton != null) 
		{
			// A null or empty title hides the button rather than showing it with a blank label.
			if (string.IsNullOrEmpty(cancelTitle))
				cancelButton.gameObject.SetActive(false);
			else
				cancelButtonLabel.text = cancelTitle;
		}
		
		if (actionButton != null)
		{
			if (string.IsNullOrEmpty(actionTitle))
			{
				actionButton.gameObject.SetActive(false);

				if (cancelButton != null)
				{
					// With the action button hidden, the cancel button is moved to local x 0 so
					// the single remaining button sits centred.
					Vector3 cPosition = cancelButton.transform.localPosition;
					cPosition.x = 0f;
					cancelButton.transform.localPosition = cPosition;
				}
				
				// Keeps controller focus on a button that is still visible.
				if (defaultButton == actionButton)
					defaultButton = cancelButton;
			}
			else
			{
				actionButtonLabel.text = actionTitle;
			}
		}
		
	}

	// IAlertBoxAnimationTarget properties

	public GameObject ScriptGameObject { get { return gameObject; } }
	public GameObject Background { get { return background; } }
	public GameObject Contents { get { return contents; } }

	public GameObject DefaultButton { get { return defaultButton; } }

	/// <summary>
	/// Increment and decrement must pair up, so pauseTime must not change between show and hide or
	/// the freeze count stays off by one.
	/// </summary>
	void OnWillShowAlertBox()
	{
		if (pauseTime)
			TimeScaleController.Instance.IncrementFreezeCount();
	}
	
	void OnDidHideAlertBox()
	{
        if (pauseTime)
			TimeScaleController.Instance.DecrementFreezeCount();
	}

	public void OnTVMenu(BaseEventData eventData)
	{
		// The TV menu press submits the cancel button, running its handlers as if the user had
		// chosen it.
		if (cancelButton != null)
			ExecuteEvents.Execute<ISubmitHandler>(cancelButton, null, ExecuteEvents.submitHandler);
	}

	void Update()
	{
		if (cancelButton != null && Input.GetButtonUp("Android Back"))
		{
			ExecuteEvents.Execute<ISubmitHandler>(cancelButton, null, ExecuteEvents.submitHandler);
			// Resetting input axes keeps other scripts from also acting on the same back press
			// this frame.
			Input.ResetInputAxes();
		}
	}

	/// <summary>
	/// The callback runs before dismissal, so it still sees the box; with autoDismiss false the
	/// callback is responsible for calling Dismiss.
	/// </summary>
	public virtual void ButtonPushed(int buttonIndex)
	{
		if (completionCallback != null)
			completionCallback(this, buttonIndex);

		if (autoDismiss)
		{
			Dismiss();
		}
	}


	// Dismissal
	
	public virtual void Dismiss(Action onDidHide = null)
	{
		// Any animator component already on the box is removed at once, before
		// AlertBoxAnimator.Hide starts the hide; the GameObject is destroyed only after the hide
		// completes and onDidHide has run.
		AlertBoxAnimator animator = GetComponent<AlertBoxAnimator>();
		if (animator != null)
		{
			DestroyImmediate(animator);
		}

		AlertBoxAnimator.Hide(this, () =>
		{
			if (onDidHide != null)
				onDidHide();
			
			Destroy(gameObject);
		});
	}
}
