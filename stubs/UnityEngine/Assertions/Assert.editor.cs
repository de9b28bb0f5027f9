// Stand-in for the engine's Assert: equality check.
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public static partial class Assert
    {
        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual))
                throw new AssertionException($"Values are not equal.\nExpected: {expected} == {actual}", message);
        }
    }
}
