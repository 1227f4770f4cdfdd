// Stand-in for Unity's UnityEngine.Application: the game runs as in the editor's play mode; page calls go to a hook.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German,
		Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
		Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		// Set by the stand-in of the WebGL page: receives Application.ExternalCall(functionName, args) and ExternalEval(script).
		public static Action<string, object[]> externalCall;
		public static Action<string> externalEval;

		public static bool isEditor { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static string version { get; set; } = "1.0";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		internal static void OnLog(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
			logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
		}

		/// <summary>
		/// Does nothing here; Unity sets how much stack trace its log adds to messages of that log
		/// type.
		/// </summary>
		public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType) { }
		/// <summary>
		/// Only logs the address; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		// The editor ignores Quit.
		public static void Quit() { Debug.Log("Application.Quit"); }
		public static void ExternalCall(string functionName, params object[] args) { externalCall?.Invoke(functionName, args); }
		public static void ExternalEval(string script) { externalEval?.Invoke(script); }
	}
}
