// Stand-in for the engine's UnityEngine.Assertions.Assert: a failed check throws AssertionException.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    public static class Assert
    {
        public static void IsTrue(bool condition) => IsTrue(condition, null);
        public static void IsTrue(bool condition, string message) { if (!condition) throw new AssertionException("Value was False", message); }
        public static void IsNull(object value, string message) { if (value != null) throw new AssertionException("Value was not Null", message); }
    }
}
