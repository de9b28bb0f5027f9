// Stand-in for the engine's default logger: a message logged with a type goes to the engine log like Debug's own calls.
namespace UnityEngine
{
    public class Logger
    {
        public bool logEnabled { get; set; } = true;

        public void Log(LogType logType, object message)
        {
            if (logEnabled) Application.RaiseLog(message?.ToString() ?? "Null", System.Environment.StackTrace, logType);
        }
    }
}
