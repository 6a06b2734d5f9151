// Stand-in for the Unity engine (UnityEngine.Debug): log lines go to standard output and to Engine.Output.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public interface ILogger
	{
		void LogFormat(LogType logType, string format, params object[] args);
	}

	public static class Debug
	{
		class Logger : ILogger
		{
			public void LogFormat(LogType logType, string format, params object[] args)
			{
				Debug.LogFormat(logType, format, args);
			}
		}

		public static bool isDebugBuild { get; set; }

		public static ILogger unityLogger { get; } = new Logger();

		internal static void Write(string line)
		{
			Engine.Output.Add(line);
			Console.WriteLine(line);
		}

		static void LogFormat(LogType type, string format, object[] args)
		{
			// The log type becomes a text prefix on the line, and with no arguments the format is
			// written unformatted, where Unity still runs string.Format and throws on a
			// placeholder that has no argument.
			Write(Prefix(type) + (args == null || args.Length == 0 ? format : string.Format(format, args)));
		}

		static string Prefix(LogType type)
		{
			switch (type)
			{
				case LogType.Warning: return "Warning: ";
				case LogType.Error: return "Error: ";
				case LogType.Exception: return "Exception: ";
				case LogType.Assert: return "Assert: ";
				default: return "";
			}
		}

		public static void Log(object message)
		{
			Write(message?.ToString() ?? "Null");
		}

		public static void LogFormat(string format, params object[] args)
		{
			LogFormat(LogType.Log, format, args);
		}

		public static void LogWarning(object message)
		{
			Write(Prefix(LogType.Warning) + message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			LogFormat(LogType.Warning, format, args);
		}

		public static void LogError(object message)
		{
			Write(Prefix(LogType.Error) + message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			LogFormat(LogType.Error, format, args);
		}

		public static void LogException(Exception exception)
		{
			Engine.Exceptions.Add(exception);
			Write(Prefix(LogType.Exception) + exception);
		}

	}
}
