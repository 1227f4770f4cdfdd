// Stand-in for Unity's UnityEngine.Random: a seeded pseudo-random source with Unity's ranges.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int seedValue;

		public static void InitState(int seed) { seedValue = seed; rng = new System.Random(seed); }

		public static float value { get { return (float)rng.NextDouble(); } }
		// Float ranges include max; int ranges exclude it (and give min when max <= min).
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static Vector2 insideUnitCircle { get { float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
	}
}
