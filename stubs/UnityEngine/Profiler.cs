// Stand-in for the engine's Profiler: samples mark nothing; memory figures come from the .NET runtime.
using System;

namespace UnityEngine.Profiling
{
    public static partial class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }

        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
        public static long GetTotalReservedMemoryLong() => GC.GetGCMemoryInfo().TotalCommittedBytes;
    }
}
