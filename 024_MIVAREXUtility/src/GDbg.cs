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
    }
}
