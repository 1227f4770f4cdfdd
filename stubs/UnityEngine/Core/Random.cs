// Stand-in for Unity's UnityEngine.Random: a seeded pseudo-random source with Unity's ranges.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int seedValue;

		public static int seed { get { return seedValue; } set { InitState(value); } }
		public static void InitState(int seed) { seedValue = seed; rng = new System.Random(seed); }

		public static float value { get { return (float)rng.NextDouble(); } }
		// Float ranges include max; int ranges exclude it (and give min when max <= min).
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static Vector2 insideUnitCircle { get { float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
	}
}
