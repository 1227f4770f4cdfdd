// Stand-in for Unity's UnityEngine.PlayerPrefs: key/value preferences kept in memory for the run.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
		static void Set(string key, object value) { lock (values) values[key] = value; }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { lock (values) return values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (values) values.Remove(key); }
		public static void DeleteAll() { lock (values) values.Clear(); }
		/// <summary>
		/// Writes nothing here. Unity's Save writes the preferences to disk.
		/// </summary>
		public static void Save() { }
	}
}
