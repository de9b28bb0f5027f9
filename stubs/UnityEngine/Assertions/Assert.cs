// Stand-in for the engine's UnityEngine.Assertions.Assert: a failed check throws AssertionException.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    public static partial class Assert
    {
        public static void IsTrue(bool condition) => IsTrue(condition, null);
        /// <summary>
        /// Always checks and throws, whereas Unity compiles Assert calls in only where
        /// UNITY_ASSERTIONS is defined.
        /// </summary>
        public static void IsTrue(bool condition, string message) { if (!condition) throw new AssertionException("Value was False", message); }
        public static void IsNull(object value, string message) { if (value != null) throw new AssertionException("Value was not Null", message); }

        public static void IsNotNull<T>(T value, string message) where T : class
        {
            if (value == null || (value is Object o && !o)) throw new AssertionException("Value was Null", message);
        }

        public static void IsNotNull(object value, string message) => IsNotNull<object>(value, message);
    }
}
