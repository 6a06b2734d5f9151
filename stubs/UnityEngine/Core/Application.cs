// Stand-in for the Unity engine (UnityEngine.Application, Screen, SystemInfo): the device the code runs as.
// platform is settable (the host's --platform) and sets the screen; OpenURL logs the URL instead of opening it; Quit
// stops the loop.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		tvOS = 31
	}

	public enum SystemLanguage
	{
		English = 10,
		Unknown = 42
	}

	public static class Application
	{
		static RuntimePlatform _platform = RuntimePlatform.Android;

		/// <summary>Setting it gives the device's screen too: a TV's landscape one for tvOS, else a phone's portrait one.</summary>
		public static RuntimePlatform platform
		{
			get { return _platform; }
			set
			{
				_platform = value;
				Screen.width = value == RuntimePlatform.tvOS ? 1920 : 1080;
				Screen.height = value == RuntimePlatform.tvOS ? 1080 : 1920;
			}
		}
		public static string version { get; set; } = "1.0";
		public static string identifier { get; set; } = "com.example.bowling";
		public static string productName { get; set; } = "Bowling";
		public static string unityVersion
		{
			get { return "stand-in"; }
		}
		public static bool isEditor
		{
			get { return false; }
		}
		public static bool isMobilePlatform
		{
			get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
		}
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The folder named by the STRIKE_DATA environment variable (default: a folder under the home folder).</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("STRIKE_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".strike-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			Debug.Write("OpenURL: " + url);
		}

		public static void Quit()
		{
			Debug.Write("Application.Quit");
			Engine.QuitRequested = true;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 420f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum DeviceType
	{
		Unknown = 0,
		Handheld = 1,
		Console = 2,
		Desktop = 3
	}

	public static class SystemInfo
	{
		/// <summary>A stable id per data folder, so that each STRIKE_DATA folder is one device.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(file))
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}

		public static string deviceModel
		{
			get { return Application.platform == RuntimePlatform.tvOS ? "AppleTV" : "Stand-in Device"; }
		}

		public static DeviceType deviceType
		{
			get { return Application.platform == RuntimePlatform.tvOS ? DeviceType.Console : DeviceType.Handheld; }
		}

		public static string operatingSystem
		{
			get { return Application.platform == RuntimePlatform.tvOS ? "tvOS 12.0" : "Android OS 9"; }
		}
	}
}
