// Stand-in for the engine's StackTraceUtility: the managed stack trace of the caller.
namespace UnityEngine
{
    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() => new System.Diagnostics.StackTrace(1, true).ToString();
    }
}
