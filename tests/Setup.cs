using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one program-wide state, as the engine is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class Setup
    {
        /// <summary>
        /// Points Application.persistentDataPath at a fresh folder before any test touches it.
        /// </summary>
        [ModuleInitializer]
        internal static void PersistentDataPathForTests()
        {
            if (Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") != null) return;
            string path = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
        }
    }
}
