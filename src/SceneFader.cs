using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the screen to black and back between scenes. One overlay lives across scene loads; it
/// runs on unscaled time so a frozen game can still leave its scene.
/// </summary>
public static class SceneFader
{
	private static SceneFaderOverlay overlay;
	private static string previousSceneName;

	public static void FadeIn()
	{
		Overlay().Fade(0f, null);
	}

	public static void FadeOutAndLoadScene(Strike.eSceneID scene)
	{
		FadeOutAndLoadScene(scene.GetStringValue());
	}

	public static void FadeOutAndLoadScene(string sceneName)
	{
		FadeOutWithCompletion(() =>
		{
			previousSceneName = SceneManager.GetActiveScene().name;
			TimeScaleController.Instance.ReleaseAll();
			SceneManager.LoadScene(sceneName);
		});
	}

	public static void FadeOutWithCompletion(Action onFadedOut)
	{
		Overlay().Fade(1f, onFadedOut);
	}

	/// <summary>
	/// The scene that was showing before the last fade-out load, or null.
	/// </summary>
	public static string PreviousSceneName()
	{
		return previousSceneName;
	}

	private static SceneFaderOverlay Overlay()
	{
		if (overlay == null)
		{
			GameObject overlayObject = new GameObject("SceneFader");
			UnityEngine.Object.DontDestroyOnLoad(overlayObject);
			overlayObject.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
			overlayObject.AddComponent<CanvasGroup>().alpha = 1f;
			overlay = overlayObject.AddComponent<SceneFaderOverlay>();
		}
		return overlay;
	}
}

/// <summary>
/// The black overlay that SceneFader fades.
/// </summary>
public class SceneFaderOverlay : MonoBehaviour
{
	private const float fadeTime = 0.3f;

	private CanvasGroup canvasGroup;
	private float targetAlpha;
	private Action onFinished;

	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public void Fade(float alpha, Action finished)
	{
		targetAlpha = alpha;
		onFinished = finished;
	}

	void Update()
	{
		canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, targetAlpha, Time.unscaledDeltaTime / fadeTime);
		canvasGroup.blocksRaycasts = canvasGroup.alpha > 0f;
		if (canvasGroup.alpha == targetAlpha && onFinished != null)
		{
			Action finished = onFinished;
			onFinished = null;
			finished();
		}
	}
}
