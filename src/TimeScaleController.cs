using UnityEngine;

/// <summary>
/// Freezes game time while anything holds a freeze (alert boxes): the first freeze stops time, the
/// last release puts back the scale that was in force before.
/// </summary>
public class TimeScaleController
{
	private static TimeScaleController instance;

	private int freezeCount;
	private float savedTimeScale = 1f;

	public static TimeScaleController Instance
	{
		get
		{
			if (instance == null)
				instance = new TimeScaleController();
			return instance;
		}
	}

	public void IncrementFreezeCount()
	{
		if (freezeCount++ == 0)
		{
			savedTimeScale = Time.timeScale;
			Time.timeScale = 0f;
		}
	}

	public void DecrementFreezeCount()
	{
		if (freezeCount == 0)
			return;
		if (--freezeCount == 0)
			Time.timeScale = savedTimeScale;
	}

	/// <summary>
	/// A scene loaded in place of the others starts with time running: what held a freeze went with the scene left.
	/// </summary>
	public void ReleaseAll()
	{
		if (freezeCount > 0)
		{
			freezeCount = 0;
			Time.timeScale = savedTimeScale;
		}
	}
}
