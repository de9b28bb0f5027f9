/*
 * Prefixes every message with its category in brackets and passes it to UnityEngine.Debug's Log,
 * LogWarning or LogError; the Debug and Release classes both go through the same Format helper.
 */
namespace Rennelor.Logging
{
    /// <summary>
    /// Categorised logging. <see cref="Debug"/> is for development lines, <see cref="Release"/> for
    /// lines kept in shipped builds; both go to the engine's log with the category in front.
    /// </summary>
    public static class MTLog
    {
        private static string Format(Category category, string format, object[] args)
        {
            // string.Format runs only when arguments are given, so a message with literal braces
            // and no args passes through unchanged, while with args a bad placeholder makes
            // string.Format throw. Example: a category printing as Net, "took {0} ms" and 12 give
            // "[Net] took 12 ms".
            string message = args != null && args.Length > 0 ? string.Format(format, args) : format;
            return $"[{category}] {message}";
        }

        public static class Debug
        {
            public static void Log(Category category, string format, params object[] args)
            {
                UnityEngine.Debug.Log(Format(category, format, args));
            }

            public static void LogWarning(Category category, string format, params object[] args)
            {
                UnityEngine.Debug.LogWarning(Format(category, format, args));
            }

            public static void LogError(Category category, string format, params object[] args)
            {
                UnityEngine.Debug.LogError(Format(category, format, args));
            }
        }

        public static class Release
        {
            public static void Log(Category category, string format, params object[] args)
            {
                UnityEngine.Debug.Log(Format(category, format, args));
            }

            public static void LogWarning(Category category, string format, params object[] args)
            {
                UnityEngine.Debug.LogWarning(Format(category, format, args));
            }

            public static void LogError(Category category, string format, params object[] args)
            {
                UnityEngine.Debug.LogError(Format(category, format, args));
            }
        }
    }
}
