/*
 * Exposes one shared Serilog logger for analytics, built in the static constructor through
 * CatapultLogging.CreateLogger with file output turned on. It also wraps a few logger methods so
 * that calls to them compile only in DEBUG builds.
 */
using System.Diagnostics;
using Serilog;
using Serilog.Events;

namespace Catapult.Logging
{
	public static class AnalyticsLogger
	{
		public static ILogger Logger { get; private set; }

		/// <summary>
		/// Because of Conditional, callers built without DEBUG lose these calls entirely, and the
		/// arguments are not evaluated either.
		/// </summary>
		[Conditional("DEBUG")] public static void Debug(string messageTemplate) { Logger.Debug(messageTemplate); }
		[Conditional("DEBUG")] public static void Debug<T1>(string messageTemplate, T1 param1) { Logger.Debug(messageTemplate, param1); }
		[Conditional("DEBUG")] public static void Debug<T1, T2>(string messageTemplate, T1 param1, T2 param2) { Logger.Debug(messageTemplate, param1, param2); }
		[Conditional("DEBUG")] public static void Warning(string messageTemplate) { Logger.Warning(messageTemplate); }
		[Conditional("DEBUG")] public static void Warning<T1>(string messageTemplate, T1 param1) { Logger.Warning(messageTemplate, param1); }
		[Conditional("DEBUG")] public static void Error<T1>(string messageTemplate, T1 param1) { Logger.Error(messageTemplate, param1); }

		static AnalyticsLogger()
		{
			bool saveFile = true;
			// The Unity console receives Warning and above, while the file sink still takes events
			// down to Verbose.
			LogEventLevel unityLoggingLevel = LogEventLevel.Warning;

			Logger = CatapultLogging.CreateLogger("CatapultAnalytics", "catapult_analytics_logs", saveFile, out _, 
				LogEventLevel.Verbose,
				unityLoggingLevel,
				"* {Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} - {Level} ({ThreadId}){NewLine}{Message}{NewLine}{NewLine}{NewLine}");
		}
	}
}
