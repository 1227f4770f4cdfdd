// Stand-in for Unity's UnityEngine.Profiling.Profiler: the managed heap's figures from the .NET garbage collector.
namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static long GetMonoUsedSize() { return System.GC.GetTotalMemory(false); }
		public static long GetMonoHeapSize() { return System.GC.GetGCMemoryInfo().HeapSizeBytes; }
	}
}
