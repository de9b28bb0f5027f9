/*
 * Builds Serilog loggers that write to the Unity console at a chosen level and, when asked, also
 * append to a new text file under the app's persistent data folder. For file output, CreateLogger
 * first prunes older files in that folder, then opens the file sink and adds it to a static list.
 * Adding the first sink hooks Unity's log callback, so exceptions and asserts logged anywhere in
 * Unity are written as Fatal events straight into every file sink in the list. That sink list and
 * the lazily built template processor are static and shared by every logger made here.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Catapult.Logging.Policies;
using Catapult.Logging.Serialization;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;
using Serilog.Parameters;
using Serilog.Sinks.IOTextWriter;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Catapult.Logging
{
    public static class CatapultLogging
    {
        /// <summary>
        /// Built on first use by WriteExceptionDirectlyToSink and reused for every later exception.
        /// </summary>
        private static MessageTemplateProcessor _exceptionProcessor;

        /// <summary>
        /// On return, filePath is null when saveFile is false; otherwise it holds the full path of
        /// the new log file.
        /// </summary>
        public static ILogger CreateLogger(string logContext, string folderName, bool saveFile, 
            out string filePath, 
            LogEventLevel fileLoggingLevel = LogEventLevel.Verbose, 
            LogEventLevel unityLoggingLevel = LogEventLevel.Warning,
            string messageFormat = "* {Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} - {Level} ({ThreadId}){NewLine}{Message}{NewLine}{NewLine}")
        {
            filePath = null;
            
            // Registers a destructuring policy for Protocol.Message that is built on
            // LoggerJsonSerializer.
            var ignoreQuotePolicy = new SerializeToJsonDestructuringPolicy<Protocol.Message>(new LoggerJsonSerializer());
            var config = Log.BuildDefaultConfig(fileLoggingLevel, unityLoggingLevel)
                .Destructure.With(ignoreQuotePolicy);

            if (saveFile)
            {
                var folderPath = BuildPath(folderName);
                // Pruning runs only when the folder already existed, because a freshly created
                // folder has nothing to delete.
                var didCreateDirectory = CreateLogDirectoryIfNecessary(folderPath);

                if (!didCreateDirectory)
                {
                    CheckToDeleteOldFiles(folderPath);
                }

                // The file name is made of the UTC time, the platform, the device identifier and a
                // three-digit random number.
                filePath = $"{folderPath}{Path.DirectorySeparatorChar}{BuildFileNameString()}";
                config = AddLogSinkToConfig(logContext, config, filePath, messageFormat, out ILogEventSink logToFileSink);
                // This call must follow AddLogSinkToConfig, which creates the sink through its out
                // parameter.
                ConfigureExceptionLogging(logToFileSink);
            }
            
			var baseLogger = config.CreateLogger();
			var logger = new SerilogLogger(baseLogger);
            
			return logger.ForContext(logContext);
        }

        /// <summary>
        /// Opens the file in append mode with an invariant-culture formatter and attaches it at
        /// Verbose, so only the configuration's minimum level filters what reaches the file. The
        /// sink is also handed back so that exception logging can write to it directly.
        /// </summary>
        private static LoggerConfiguration AddLogSinkToConfig(string logContext, LoggerConfiguration config, string filePath, string messageFormat, out ILogEventSink sink)
        {
            Debug.LogFormat("{0} log sink initialized to path: {1}", logContext, filePath);
            var fileFormatter = new MessageTemplateTextFormatter(messageFormat, CultureInfo.InvariantCulture);
            sink = new TextWriterSink(new StreamWriter(filePath, true), fileFormatter);
            
            return config.Enrich.With(
                    // adds a thread id to all logs
                    new Enrichers.ThreadIdEnricher())
                .WriteTo.Sink(sink, LogEventLevel.Verbose);
        }

        /// <summary>
        /// Returns true only when the folder was missing and has just been created.
        /// </summary>
        private static bool CreateLogDirectoryIfNecessary(string folderPath)
        {
            if (!Directory.Exists(folderPath))
            {
                Debug.Log($"Creating folder for logs: {folderPath}");
                Directory.CreateDirectory(folderPath);
                return true;
            }

            return false;
        }

        public static string BuildPath(string folderName)
        {
            return $"{Application.persistentDataPath}{Path.DirectorySeparatorChar}{folderName}";
        }

        private static string BuildFileNameString()
        {
            var nowUtcString = DateTime.UtcNow.ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
            var deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
            var platform = Application.platform.ToString().ToLower();
            var randomInt = UnityEngine.Random.Range(0, 1000);
            
            // Random.Range with int arguments excludes the upper bound, so the suffix runs from
            // 000 to 999, padded to three digits (7 becomes 007). This separates files started in
            // the same second.
            var fileName = $"{nowUtcString}_{platform}_{deviceUniqueIdentifier}_{randomInt.ToString("000")}.txt";
            return fileName;
        }


	    /// <summary>
	    /// Builds a Fatal event by hand and emits it straight to the sink, bypassing the logger
	    /// pipeline, so logger minimum levels and enrichers are not applied. Returns without doing
	    /// anything when sink is null.
	    /// </summary>
	    public static void WriteExceptionDirectlyToSink(ILogEventSink sink, string condition, string stackTrace)
	    {
		    if(sink == null) return;
		    
		    if (_exceptionProcessor == null)
		    {
				var converter = new PropertyValueConverter(new Type[] {}, new IDestructuringPolicy[] {});
				_exceptionProcessor = new MessageTemplateProcessor(converter);
		    }
		    
		    // Template properties are filled by position: condition becomes Exception and
		    // stackTrace becomes StackTrace.
		    _exceptionProcessor.Process("Exception occured: {Exception}\n{StackTrace}", new[]
			    {
				    condition,
				    stackTrace
			    },
			    out var template,
			    out var properties);
		    
		    // Uses local time with its offset, which the zzz part of the file format prints.
		    var logEvent = new LogEvent(DateTimeOffset.Now, LogEventLevel.Fatal, null, template, properties);
		    
		    sink.Emit(logEvent);
	    }

        /// <summary>
        /// Trims the folder to at most MaxLogFiles - 1 old files, so the file about to be created
        /// brings the count to MaxLogFiles. Outside the editor (limit 20), 25 files give 25 - 19 =
        /// 6 deletions, and 100 files give 81, capped at 50. The oldest files go first because the
        /// list is sorted by ascending last write time. A failed delete is logged and the loop
        /// moves on. A failure to list the folder is caught by the outer handler, so logger
        /// creation still continues.
        /// </summary>
        private static void CheckToDeleteOldFiles(string folderPath)
        {
            try
            {
                var filePaths = Directory.GetFiles(folderPath).ToList();
                var filesToDeleteCount = Math.Min(filePaths.Count - (MaxLogFiles - 1),
                                                 50); // don't delete more than 50 at a time so we don't risk locking app if there are lots of old logs

                if (filesToDeleteCount > 0)
                {
                    Debug.LogFormat("Deleting {0} old logs in folder: {1}", filesToDeleteCount, folderPath);
                    filePaths.Sort(SortByLastWriteTime);
                    for (var i = 0; i < filesToDeleteCount; i++)
                    {
                        var filePath = filePaths[i];

                        try
                        {
                            Debug.LogFormat("Deleting log file at path: {0}", filePath);
                            File.Delete(filePath);
                        }
                        catch (Exception e)
                        {
                            Debug.LogErrorFormat("Unable to delete old log at path: {0}, exception: {1}", filePath, e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Failed to delete old logs in folder: {0}, exception: {1}", folderPath, e);
            }
        }

        /// <summary>
        /// Orders files by ascending UTC last write time, so index 0 is the oldest file.
        /// </summary>
        private static int SortByLastWriteTime(string path1, string path2)
        {
            DateTime last1 = File.GetLastWriteTimeUtc(path1);
            DateTime last2 = File.GetLastWriteTimeUtc(path2);

            if (last1 > last2)
            {
                return 1;
            }

            if (last1 < last2)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// The editor keeps 50 files and player builds keep 20.
        /// </summary>
        private static readonly int MaxLogFiles = Application.isEditor ? 50 : 20;

        /// <summary>
        /// Every file sink stays in the list for the life of the process. The Unity callback is
        /// added only with the first sink, so each Unity exception is written once per sink rather
        /// than once per subscription.
        /// </summary>
        private static void ConfigureExceptionLogging(ILogEventSink logToFileSink)
        {
            _fileLogSinks.Add(logToFileSink);

            // make sure we're actually logging to a file before checking for logged exceptions
            if (_fileLogSinks.Count == 1)
            {
                Application.logMessageReceived += HandleUnityLogEntry;
            }
        }

        /// <summary>
        /// Only Assert and Exception entries are copied; every other log type falls through the
        /// switch untouched.
        /// </summary>
        private static void HandleUnityLogEntry(string condition, string stackTrace, LogType type)
        {
            switch (type)
            {
                case LogType.Assert:
                case LogType.Exception:
					if (string.IsNullOrEmpty(stackTrace))
					{
						// When Unity supplies no trace, the trace of this handler's own call is
						// captured instead.
						stackTrace = new StackTrace().ToString();
					}

	                for (var i = 0; i < _fileLogSinks.Count; i++)
	                {
		                var sink = _fileLogSinks[i];
						WriteExceptionDirectlyToSink(sink, condition, stackTrace);
	                }
                    break;
            }
        }

        /// <summary>
        /// Shared by every logger that writes a file, and filled only by ConfigureExceptionLogging.
        /// </summary>
        private static System.Collections.Generic.List<ILogEventSink> _fileLogSinks = new System.Collections.Generic.List<ILogEventSink>();
    }
}
