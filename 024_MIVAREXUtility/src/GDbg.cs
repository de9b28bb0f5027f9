using UnityEngine;

namespace MIVAREX.Utility
{
    /// <summary>
    /// The game's debug log: messages and assertions go to the engine's log.
    /// </summary>
    public static class GDbg
    {
        public static void DebugLog(object message, Object context = null)
        {
            Debug.Log(message, context);
        }

        public static void DebugLogWarning(object message, Object context = null)
        {
            Debug.LogWarning(message, context);
        }

        public static void DebugLogError(object message, Object context = null)
        {
            Debug.LogError(message, context);
        }

        public static void assert(bool condition, object message = null, Object context = null)
        {
            if (!condition)
            {
                Debug.LogAssertion(message ?? "Assertion failed", context);
            }
        }

        public static bool DebugLogsEnabled = true;

        public static void Assert(bool condition, object message = null, Object context = null)
        {
            assert(condition, message, context);
        }

        /// <summary>
        /// Logs an error when the condition fails and hands the condition back to the caller.
        /// </summary>
        public static bool Ensure(bool condition, object message = null, Object context = null)
        {
            if (!condition)
            {
                Debug.LogError(message ?? "Ensure failed", context);
            }

            return condition;
        }

        /// <summary>
        /// Asserts that <paramref name="premise"/> implies <paramref name="conclusion"/>.
        /// </summary>
        public static void Implies(bool premise, bool conclusion, object message = null, Object context = null)
        {
            assert(!premise || conclusion, message, context);
        }

        public static void CriticalError(object message, Object context = null)
        {
            Debug.LogError(message, context);
        }

        /// <summary>
        /// A trace line of the game-server flow.
        /// </summary>
        public static void GSTrace(object message, Object context = null)
        {
            Debug.Log(message, context);
        }

        public static void DebugLogErrorWithSentryReporting(object message, Object context = null)
        {
            Debug.LogError(message, context);
        }

        /// <summary>
        /// The error-report client the Backtrace manager hands over once it exists (null before and after).
        /// </summary>
        public static Backtrace.Unity.Interfaces.IBacktraceClient _backtraceClient;

        public static void DebugLogErrorWithBacktraceReporting(object message, Object context = null)
        {
            Debug.LogError(message, context);
            _backtraceClient?.Send(message?.ToString());
        }

        private static bool IsFinite(float f) => !float.IsNaN(f) && !float.IsInfinity(f);

        public static void CheckIntegrityFast(Vector3 v)
        {
            assert(IsFinite(v.x) && IsFinite(v.y) && IsFinite(v.z), $"Vector {v} is not finite");
        }

        /// <summary>
        /// A rotation must be finite and of unit length.
        /// </summary>
        public static void CheckIntegrity(Quaternion q, string name)
        {
            bool finite = IsFinite(q.x) && IsFinite(q.y) && IsFinite(q.z) && IsFinite(q.w);
            float sqrLength = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            assert(finite && Mathf.Abs(sqrLength - 1f) < 1e-3f, $"{name} {q} is not a unit rotation");
        }
    }
}
