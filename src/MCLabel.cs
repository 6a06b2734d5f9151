/*
 * Animated caption with main and optional sub text: Show uppercases the main text, activates the
 * object and restarts the show clip; Hide plays the hide clip once, skipping when inactive,
 * already faded or already hiding, and leaves the object active.
 */
using UnityEngine;
using UnityEngine.UI;

public class MCLabel : MonoBehaviour {
	
	public Text 				text;
	public Text					subText;
	
	public AnimationClip 		showAnimation;
	public AnimationClip		hideAnimation;
	
	private Animation 			animation_;
	private CanvasGroup	 		canvasGroup;
	
	public void Awake() {
		animation_ = GetComponent<Animation>();
		canvasGroup	= GetComponent<CanvasGroup>();
	}
	
	public void Show(string msg, string subMsg) {
		text.text = msg.ToUpper();

		if (subText != null) {
			subText.text = subMsg;
		}
		
		if (gameObject.activeSelf == false) {
			gameObject.SetActive(true);
		}
		
		
		animation_.Play(showAnimation.name, PlayMode.StopAll);
	}
	
	public void Show(string msg) {
		Show(msg, string.Empty);
	}
	
	public void Hide() {
		if (gameObject.activeSelf == false) {
			return;
		}
		
		if (animation_.isPlaying == false && canvasGroup.alpha < 1.0f) {
			return;
		}
		
		if (animation_.IsPlaying(hideAnimation.name)) {
			return;
		}
		
		animation_.Play(hideAnimation.name, PlayMode.StopAll);
	}
	
}
