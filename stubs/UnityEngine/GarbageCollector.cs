// Stand-in for the engine's garbage-collector control: the runtime here is not incremental, and an incremental collect runs a full collection.
namespace UnityEngine.Scripting
{
    public static class GarbageCollector
    {
        public static bool isIncremental => false;
        public static ulong incrementalTimeSliceNanoseconds { get; set; } = 3000000;

        public static bool CollectIncremental(ulong nanoseconds = 0)
        {
            System.GC.Collect();
            return false;
        }
    }
}
