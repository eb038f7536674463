// Stand-in for UnityEngine.Debug: log messages go to standard error, prefixed "Log:", "Warning:", "Error:" or "Exception:", and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			// Always true, where Unity answers whether the player is a development build.
			get { return true; }
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		/// <summary>
		/// The context object is dropped here; Unity keeps it so the Console can point at that
		/// object.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Write(LogType.Log, message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write(LogType.Log, string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Write(LogType.Warning, string.Format(format, args));
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write(LogType.Error, string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write(LogType.Exception, exception);
		}

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "Log: " : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
			Console.Error.WriteLine(prefix + text);
			Application.Report(text, message is Exception ? ((Exception)message).StackTrace ?? "" : "", type);
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
