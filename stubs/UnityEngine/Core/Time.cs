// Stand-in for Unity's UnityEngine.Time: frame time advanced by EngineLoop by one fixed step (captureDeltaTime, 1/60 s) per frame, times timeScale.
namespace UnityEngine
{
	public static class Time
	{
		static float timeScaleField = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Unsmoothed here, unlike Unity's average over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		/// <summary>
		/// Frame-stepped game clock here, not Unity's real elapsed time.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float captureDeltaTime { get; set; } = 1f / 60f;
		public static float timeScale { get { return timeScaleField; } set { timeScaleField = value < 0f ? 0f : value; } }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = captureDeltaTime > 0f ? captureDeltaTime : 1f / 60f;
			unscaledTime += unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * timeScaleField;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
			frameCount = 0;
			timeScaleField = 1f;
			fixedDeltaTime = 0.02f;
			captureDeltaTime = 1f / 60f;
		}
	}
}
