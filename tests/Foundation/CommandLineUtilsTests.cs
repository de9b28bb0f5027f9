/*
 * Runs the assembly that holds Program as a child dotnet process with the given arguments, then
 * checks the three lines it prints, which the tests read as host, stress-test flag and fake client
 * count.
 */
using System.Diagnostics;
using Xunit;

namespace Tests.Foundation
{
    public class CommandLineUtilsTests
    {
        private static string[] RunWith(string arguments)
        {
            var start = new ProcessStartInfo("dotnet", $"\"{typeof(Program).Assembly.Location}\" {arguments}")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            using (Process p = Process.Start(start))
            {
                // All output is read before WaitForExit, so the child cannot stall on a full
                // output pipe while the test waits for it to exit.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Carriage returns are dropped and trailing newlines trimmed, so the output splits
                // into the same lines on every platform.
                return output.Replace("\r", "").TrimEnd('\n').Split('\n');
            }
        }

        [Fact]
        public void ReadsOptionsFromTheCommandLine()
        {
            string[] lines = RunWith("-host 127.0.0.1 -stresstest -fakeClientsCount 12");
            Assert.Equal(new[] { "127.0.0.1", "True", "12" }, System.Array.ConvertAll(lines, l => l.Trim()));
        }

        [Fact]
        public void KeyWithoutValueOrBadNumberIsNotRead()
        {
            string[] lines = RunWith("-fakeClientsCount many -host");
            // A count that is not a number and a last key with no value leave the host empty, the
            // flag False and the count printed as none.
            Assert.Equal(new[] { "", "False", "none" }, System.Array.ConvertAll(lines, l => l.Trim()));
        }
    }
}
