using System;
using UnityEngine;

/// <summary>
/// Flies over the alley before a game while the intro UI shows the match, then tells the game controller that the
/// intro has finished.
/// </summary>
public class IntroCamera : StrikeCamera
{
	public float introDuration = 3.0f;
	public Action introFinished;

	private void OnEnable()
	{
		Invoke("FinishIntro", introDuration);
	}

	private void OnDisable()
	{
		CancelInvoke("FinishIntro");
	}

	private void FinishIntro()
	{
		Action completion = introFinished;
		introFinished = null;
		if (completion != null)
		{
			completion();
		}
	}
}
