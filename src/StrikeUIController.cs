/*
 * Shows and hides a panel instantly or through its show and hide clips, and reports whether it
 * counts as visible. Without both an Animation and a CanvasGroup it just toggles the object
 * active; with them, the object stays active after hiding and visibility comes from the playing
 * clip or the group's alpha.
 */
using UnityEngine;


/// <summary>
/// Strike UI Controller makes no judgments about what it should
/// contain or how it should be configured.  It's content
/// is determined entirely through its Show() and Hide() 
/// methods.
/// </summary>
public class StrikeUIController : MonoBehaviour {
	
	public AnimationClip showAnimation;
	public AnimationClip hideAnimation;
	public GameObject defaultButton;
	
	protected Animation animation_;
	private CanvasGroup canvasGroup;
	
	public virtual void Awake() {
		animation_ 	= GetComponent<Animation>();
		canvasGroup	= GetComponent<CanvasGroup>();
	}
	
	/// <summary>
	/// A playing clip decides first; when idle, an alpha of at least 0.1 counts as showing.
	/// </summary>
	public bool isShowing() {
		if (animation_ == null || canvasGroup == null){
			return gameObject.activeSelf;
		}
		if (gameObject.activeSelf == false) {
			return false;
		}
		if (animation_.IsPlaying(showAnimation.name)) {
			return true;
		}
		if (animation_.IsPlaying(hideAnimation.name)) {
			return false;
		}
		return ((canvasGroup.alpha>=0.1f));
	}
	
	public void Show() {
		Show(false);
	}
	
	public void ShowAnimated() {
		Show(true);
	}
	
	public void Hide() {
		Hide(false);
	}
	
	public void HideAnimated() {
		Hide(true);
	}
	
	private void Show(bool Animated) {
		if (animation_ == null || canvasGroup == null) {
			gameObject.SetActive(true);
			return;
		}
		// With time stopped, snap to the final frame instead of starting a clip.
		if (Time.timeScale < 0.001f) {
			Animated = false;
		}
		if (gameObject.activeSelf == false) {
			gameObject.SetActive(true);			
		} else if (animation_.isPlaying == false && canvasGroup.alpha >= 1.0f) {
			return;
		}
		if (Animated) {
			if (animation_.IsPlaying(showAnimation.name)) {
				return;
			}
			animation_.Play(showAnimation.name, PlayMode.StopAll);
		} else {
			animation_.Stop();
			// The instant path stops any clip and samples the clip's last frame to apply its end
			// state at once.
			showAnimation.SampleAnimation(gameObject, showAnimation.length);
		}
	}
	
	private void Hide(bool Animated) {
		if (animation_ == null || canvasGroup == null) {
			gameObject.SetActive(false);
			return;
		}
		if (Time.timeScale == 0) {
			Animated = false;
		}	
		if (gameObject.activeSelf == false) {
			return;
		}
		// Idle with zero alpha means already hidden; this path never deactivates the object.
		if (animation_.isPlaying == false && canvasGroup.alpha <= 0.0f) {
			return;
		}
		if (Animated) {
			if (animation_.IsPlaying(hideAnimation.name)) {
				return;
			}
			animation_.Play(hideAnimation.name, PlayMode.StopAll);
		} else {
			animation_.Stop();
			hideAnimation.SampleAnimation(gameObject, hideAnimation.length);
		}
	}
}
