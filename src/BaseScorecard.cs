using UnityEngine;
using UnityEngine.UI;

public abstract class BaseScorecard : MonoBehaviour {
	

	public virtual void Awake() {
		// Disable the button if we're not in DEBUG Mode
		if (Debug.isDebugBuild == false) {
			Button button	= GetComponent<Button>();
			if (button != null) {
				button.interactable = false;
			}
		}
		
		// Disable Aspect Preservation:
		Image image = GetComponent<Image>();
		if (image != null) {
			if (image.preserveAspect == true) {
				Debug.LogError ("Scorecard image must not have preserceAspect enabled as this ruins the text alignment.  Disabling...");
			}
			
			// Forced off even without the error so the text stays lined up with the image.
			image.preserveAspect	= false;
		}
	}
	
	public virtual void ButtonPushed() {
		if (Debug.isDebugBuild) {
		}
	}
	
	public abstract void Configure(PlayerGameInfo gameInfo);
	
	/// <summary>
	/// Desired behaviour: font size of pin icon should be equal to the size/10 of the icon
	/// </summary>
	/// <param name='label'>
	/// Label.
	/// </param>
	protected void AdjustFontSize(Text label) {
		RectTransform rect	= GetComponent<RectTransform>();
		
		// As per the design spec (see the graphics folder), the icon's size is 44,44.
		// We want the label to be exactly the same size, which we can follow as we know the
		// fontSize is 44...
		float fontSizeRatio	= 0.0f;
		// Scales the label against a 44-unit reference, e.g. an 88-high card doubles the font
		// size.
		fontSizeRatio		= rect.rect.height / 44.0f;
		
		label.fontSize		= Mathf.RoundToInt(label.fontSize * fontSizeRatio);		
	}
}
