// Stand-in for the engine's per-log-type stack trace setting: kept so it can be read back; the console log does not use it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum StackTraceLogType { None, ScriptOnly, Full }

    public static partial class Application
    {
        private static readonly Dictionary<LogType, StackTraceLogType> _stackTraceLogTypes = new Dictionary<LogType, StackTraceLogType>();

        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType) => _stackTraceLogTypes[logType] = stackTraceType;
    }
}
