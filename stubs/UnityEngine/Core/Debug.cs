// Stand-in for Unity's UnityEngine.Debug: log lines written to the console and handed to Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum StackTraceLogType { None, ScriptOnly, Full }

	public static class Debug
	{

		static void Write(LogType type, string message, string stackTrace)
		{
			Console.WriteLine(type == LogType.Log ? message : type + ": " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
			Application.OnLog(message, stackTrace, type);
		}

		public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, Text(message), ""); }
		public static void LogError(object message) { Write(LogType.Error, Text(message), Environment.StackTrace); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
		/// <summary>
		/// This stub draws nothing. Unity draws the ray as a line in the Scene view for the given
		/// duration.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
