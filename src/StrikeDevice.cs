using UnityEngine;

/// <summary>
/// What kind of device the game runs on, from the platform: phones and tablets take touch input,
/// the TV takes its remote and game controllers.
/// </summary>
public static class StrikeDevice
{
	public static bool IsTV
	{
		get { return Application.platform == RuntimePlatform.tvOS; }
	}

	public static bool IsMobile
	{
		get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	public static bool IsTouchInput
	{
		get { return IsMobile; }
	}

	public static bool IsControllerInput
	{
		get { return IsTV; }
	}
}
