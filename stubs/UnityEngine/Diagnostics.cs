// Stand-in for the engine's diagnostics utilities: a forced crash ends the process at once, as the engine's does.
using System;

namespace UnityEngine.Diagnostics
{
    public enum ForcedCrashCategory { AccessViolation = 0, FatalError = 1, Abort = 2, PureVirtualFunction = 3 }

    public static class Utils
    {
        public static void ForceCrash(ForcedCrashCategory crashCategory) => Environment.FailFast("ForceCrash: " + crashCategory);
    }
}
