// Stand-in for the engine's default logger (Debug.unityLogger): logs at a given level through the same console and event as Debug.Log.
namespace UnityEngine
{
    public static partial class Debug
    {
        public static readonly UnityLogger unityLogger = new UnityLogger();

        public sealed class UnityLogger
        {
            public void Log(LogType logType, object message) => Write(logType, message, null);
        }
    }
}
