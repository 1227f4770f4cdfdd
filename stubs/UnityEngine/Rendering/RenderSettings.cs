// Stand-in for Unity's RenderSettings (scene fog settings, kept) and the UnityEngine.Rendering namespace.
namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}
}

namespace UnityEngine.Rendering
{
	// The project's files import this namespace and use nothing from it yet.
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
