// Stand-in for the Unity engine's Android Java bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject) and the device
// behind it: the Unity activity, its display metrics (the stand-in Screen's dpi) and a package manager that knows of no
// other installed apps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string m_ClassName;
		readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		public T Get<T>(string fieldName)
		{
			object value;
			return m_Fields.TryGetValue(fieldName, out value) ? (T)value : default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Call<object>(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			switch (m_ClassName + "." + methodName)
			{
				case "android.app.Activity.getWindowManager":
					return (T)(object)new AndroidJavaObject("android.view.WindowManager");
				case "android.view.WindowManager.getDefaultDisplay":
					return (T)(object)new AndroidJavaObject("android.view.Display");
				case "android.view.Display.getMetrics":
					AndroidJavaObject metrics = (AndroidJavaObject)args[0];
					metrics.m_Fields["xdpi"] = Screen.dpi;
					metrics.m_Fields["ydpi"] = Screen.dpi;
					return default(T);
				case "android.app.Activity.getPackageManager":
					return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.content.pm.PackageManager.getLaunchIntentForPackage":
					return default(T);
				default:
					throw new InvalidOperationException("Android Java method " + m_ClassName + "." + methodName + " is not in the stand-in");
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		/// <summary>
		/// Ignores fieldName and always gives a new Activity object, unlike Unity, which reads the
		/// named static field.
		/// </summary>
		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)new AndroidJavaObject("android.app.Activity");
		}
	}
}
