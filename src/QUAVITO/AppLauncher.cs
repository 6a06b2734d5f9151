/*
 * Asks Android's package manager, through Unity's current activity, for an app's launch intent.
 * IsAppInstalled counts any intent as installed, and LaunchApp starts the activity only when an
 * intent exists, otherwise doing nothing.
 */
using UnityEngine;

namespace QUAVITO
{
	/// <summary>
	/// Finds and starts other installed apps through the Android package manager.
	/// </summary>
	public static class AppLauncher
	{
		private static AndroidJavaObject LaunchIntent(string bundleID)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
			// Android returns null here for a package that is not installed or has no launcher
			// activity.
			return packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
		}

		public static bool IsAppInstalled(string bundleID)
		{
			return LaunchIntent(bundleID) != null;
		}

		public static void LaunchApp(string bundleID)
		{
			AndroidJavaObject intent = LaunchIntent(bundleID);
			if (intent != null)
			{
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", intent);
			}
		}
	}
}
