// Stand-in for Unity's UnityEngine.Profiling.Profiler: the managed heap's figures from the .NET garbage collector.
namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static uint GetMonoUsedSize() { return (uint)System.GC.GetTotalMemory(false); }
		public static uint GetMonoHeapSize() { return (uint)System.GC.GetGCMemoryInfo().HeapSizeBytes; }
	}
}
