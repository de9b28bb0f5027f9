/*
 * Checks that a logger from CatapultLogging writes events to the file whose path it hands back,
 * through the given output template, which puts the level, a thread id and the message between
 * pipes.
 */
using System.IO;
using Catapult.Logging;
using Serilog.Events;
using Xunit;

namespace Tests.Catapult
{
    public class LoggingTests
    {
        [Fact]
        public void LogEventsAreFormattedAndWrittenToTheLogFile()
        {
            var logger = CatapultLogging.CreateLogger("net", "catapult-test-logs", true, out var filePath,
                LogEventLevel.Verbose, LogEventLevel.Fatal, "{Level}|{ThreadId}|{Message}{NewLine}");

            logger.Information("connected to {Host} in {Ms}ms", "gateway", 42);
            logger.Debug("below nothing");

            var lines = File.ReadAllLines(filePath);
            // String properties are expected to appear in quotes and numbers bare, as Serilog
            // renders them inside a message.
            Assert.Contains(lines, l => l.StartsWith("Information|") && l.EndsWith("|connected to \"gateway\" in 42ms"));
            Assert.Contains(lines, l => l.StartsWith("Debug|") && l.Contains("below nothing"));
            // The thread id field between the pipes must be exactly four digits.
            Assert.Matches(@"^Information\|\d{4}\|", System.Array.Find(lines, l => l.StartsWith("Information|")));
        }
    }
}
