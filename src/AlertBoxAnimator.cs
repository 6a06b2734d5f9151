using System;
using UnityEngine;

/// <summary>
/// Shows and hides alert boxes. While a box animates, an AlertBoxAnimator sits on it; the box gets
/// OnWillShowAlertBox / OnDidShowAlertBox and OnWillHideAlertBox / OnDidHideAlertBox. It runs on
/// unscaled time, since a box usually freezes game time. A hide asked for while another animation
/// is still on the box is aborted.
/// </summary>
public class AlertBoxAnimator : MonoBehaviour
{
	private const float duration = 0.25f;

	private IAlertBoxAnimationTarget target;
	private bool showing;
	private Action completion;
	private float elapsed;

	public static void Show(IAlertBoxAnimationTarget target, Action onDidShow = null)
	{
		Animate(target, true, onDidShow);
	}

	public static void Hide(IAlertBoxAnimationTarget target, Action onDidHide)
	{
		Animate(target, false, onDidHide);
	}

	private static void Animate(IAlertBoxAnimationTarget target, bool show, Action completion)
	{
		GameObject box = target.ScriptGameObject;
		if (box.GetComponent<AlertBoxAnimator>() != null)
		{
			Debug.LogWarning("AlertBoxAnimator: " + box.name + " is still animating; " + (show ? "show" : "hide") + " aborted");
			return;
		}

		AlertBoxAnimator animator = box.AddComponent<AlertBoxAnimator>();
		animator.target = target;
		animator.showing = show;
		animator.completion = completion;

		box.SetActive(true);
		box.SendMessage(show ? "OnWillShowAlertBox" : "OnWillHideAlertBox", SendMessageOptions.DontRequireReceiver);
		animator.Apply(0f);
	}

	void Update()
	{
		elapsed += Time.unscaledDeltaTime;
		Apply(Mathf.Clamp01(elapsed / duration));
		if (elapsed < duration)
			return;

		GameObject box = target.ScriptGameObject;
		DestroyImmediate(this);
		box.SendMessage(showing ? "OnDidShowAlertBox" : "OnDidHideAlertBox", SendMessageOptions.DontRequireReceiver);
		if (completion != null)
			completion();
	}

	private void Apply(float t)
	{
		float shown = showing ? t : 1f - t;
		if (target.Background != null)
		{
			CanvasGroup group = target.Background.GetComponent<CanvasGroup>();
			if (group != null)
				group.alpha = shown;
		}
		if (target.Contents != null)
			target.Contents.transform.localScale = Vector3.one * Mathf.Lerp(0.5f, 1f, shown);
	}
}
