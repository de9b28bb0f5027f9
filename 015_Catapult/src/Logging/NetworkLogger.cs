using System.Diagnostics;
using Catapult.Logging.Enrichers;
using Catapult.Logging.Policies;
using Catapult.Logging.Serialization;

namespace Catapult.Logging
{
    public static class NetworkLogger
    {
        public static ILogger Logger { get; private set; }

        [Conditional("DEBUG")]
        public static void Debug(string messageTemplate) => Logger.Debug(messageTemplate);

        [Conditional("DEBUG")]
        public static void Debug<T1>(string messageTemplate, T1 param1) => Logger.Debug(messageTemplate, param1);

        [Conditional("DEBUG")]
        public static void Debug<T1, T2>(string messageTemplate, T1 param1, T2 param2) =>
            Logger.Debug(messageTemplate, param1, param2);

        [Conditional("DEBUG")]
        public static void Debug<T1, T2, T3>(string messageTemplate, T1 param1, T2 param2, T3 param3) =>
            Logger.Debug(messageTemplate, param1, param2, param3);

        [Conditional("DEBUG")]
        public static void Debug(string messageTemplate, params object[] propertyValues) =>
            Logger.Debug(messageTemplate, propertyValues);

        [Conditional("DEBUG")]
        public static void Information(string messageTemplate) => Logger.Information(messageTemplate);

        [Conditional("DEBUG")]
        public static void Information<T1>(string messageTemplate, T1 param1) =>
            Logger.Information(messageTemplate, param1);

        [Conditional("DEBUG")]
        public static void Information<T1, T2>(string messageTemplate, T1 param1, T2 param2) =>
            Logger.Information(messageTemplate, param1, param2);

        [Conditional("DEBUG")]
        public static void Information<T1, T2, T3>(string messageTemplate, T1 param1, T2 param2, T3 param3) =>
            Logger.Information(messageTemplate, param1, param2, param3);

        [Conditional("DEBUG")]
        public static void Warning(string messageTemplate) => Logger.Warning(messageTemplate);

        [Conditional("DEBUG")]
        public static void Warning<T1>(string messageTemplate, T1 param1) => Logger.Warning(messageTemplate, param1);

        [Conditional("DEBUG")]
        public static void Warning<T1, T2>(string messageTemplate, T1 param1, T2 param2) =>
            Logger.Warning(messageTemplate, param1, param2);

        [Conditional("DEBUG")]
        public static void Warning<T1, T2, T3>(string messageTemplate, T1 param1, T2 param2, T3 param3) =>
            Logger.Warning(messageTemplate, param1, param2, param3);

        [Conditional("DEBUG")]
        public static void Warning(string messageTemplate, params object[] propertyValues) =>
            Logger.Warning(messageTemplate, propertyValues);

        [Conditional("DEBUG")]
        public static void Error(string messageTemplate) => Logger.Error(messageTemplate);

        [Conditional("DEBUG")]
        public static void Error<T1, T2>(string messageTemplate, T1 param1, T2 param2) =>
            Logger.Error(messageTemplate, param1, param2);

        static NetworkLogger()
        {
            const bool UseUnityLogger = false;
            
#if DEBUG
            const bool LogToFile = true;
            const Serilog.Events.LogEventLevel DebugLogMinimum = Serilog.Events.LogEventLevel.Verbose;
            const Serilog.Events.LogEventLevel ReleaseLogMinimum = Serilog.Events.LogEventLevel.Warning;
#else
            const bool LogToFile = false;
            const Serilog.Events.LogEventLevel DebugLogMinimum = Serilog.Events.LogEventLevel.Warning;
            const Serilog.Events.LogEventLevel ReleaseLogMinimum = Serilog.Events.LogEventLevel.Warning;
#endif

            if(!UseUnityLogger)
            {
                Logger = CatapultLogging.CreateLogger(
                    "CatapultNet", "catapult_network_logs", LogToFile,
                    out var logsFilePath, DebugLogMinimum, ReleaseLogMinimum,
                    "* {Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} - {Level} ({ThreadId}){NewLine}{Message}{NewLine}{NewLine}{NewLine}");

                PathManagement.SetFilePath(logsFilePath);
            }
        }

        public static class PathManagement
        {
            static string FilePath { get; set; }

            public static void SetFilePath(string filePath)
            {
                FilePath = filePath;
            }
        }
    }
}
