// Stand-in for the engine's memory profiler: there is no native memory to capture, so a snapshot request reports
// back at once that no snapshot was written.
using System;

namespace UnityEngine.Profiling.Experimental
{
    public class DebugScreenCapture
    {
    }
}

namespace UnityEngine.Profiling.Memory.Experimental
{
    [Flags]
    public enum CaptureFlags : uint { ManagedObjects = 1, NativeObjects = 2, NativeAllocations = 4, NativeAllocationSites = 8, NativeStackTraces = 16 }

    public static class MemoryProfiler
    {
        public static void TakeSnapshot(string path, Action<string, bool> finishCallback, Action<string, bool, UnityEngine.Profiling.Experimental.DebugScreenCapture> screenshotCallback, CaptureFlags captureFlags = CaptureFlags.ManagedObjects | CaptureFlags.NativeObjects)
            => finishCallback?.Invoke(path, false);
    }
}
