/*
 * Covers the runtime profiler in three ways. One test formats a hand-built report as text. One
 * records live sections on two threads and checks the report that is kept and logged. Two tests
 * check the per-frame FPS and memory statistics. The engine is stepped with EngineLoop so frame
 * times are fixed and known. Because the profiler's recording state is static and outlives a test,
 * the recording test first ends any recording still open.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FG.Benchmarking;
using Rennelor.Automation.Utility.Profiling;
using UnityEngine;
using Xunit;

namespace Tests.Tools
{
    public class ProfilingTests
    {
        [Fact]
        public void Report_PrintsEachSectionsTimesNestedByDepth()
        {
            // Built by hand so the text format can be checked against fixed times, with no real
            // timing involved.
            var report = new RuntimeProfilerReport
            {
                Platform = "Linux",
                GameVer = "1.0",
                TimeStamp = "now",
                Machine = new RuntimeProfilerReport.MachineReport { OS = "os", TargetFPS = 0 },
                ThreadReports = new[]
                {
                    new RuntimeProfilerReport.ThreadReport
                    {
                        ThreadName = "Main",
                        Sections = new[]
                        {
                            new RuntimeProfilerReport.Section
                            {
                                // The printed end is Start + Length, so Boot shows 1.50 -> 1.75
                                // and its child CMS shows 1.50 -> 1.70.
                                Type = "Boot", Start = 1.5f, Length = 0.25f,
                                SubSections = new List<RuntimeProfilerReport.Section> { new RuntimeProfilerReport.Section { Type = "CMS", Start = 1.5f, Length = 0.2f } }
                            }
                        }
                    }
                }
            };

            string text = report.ToString();
            // Platform, version in parentheses, then " @ " and the timestamp, ending in a newline.
            Assert.StartsWith("Linux (1.0) :  @ now\n", text);
            // A TargetFPS of 0 is expected to print as "Inf".
            Assert.Contains("TargetFPS: Inf", text);
            // Top-level sections start with " * " and each nesting level adds one tab before " *
            // ". Times print with two decimals.
            Assert.Contains("Thread: Main\n * Boot (1.50 -> 1.75, Time = 0.25 seconds)\n\t * CMS (1.50 -> 1.70, Time = 0.20 seconds)\n", text);
            // A second call gives the same text, so formatting leaves the report unchanged.
            Assert.Equal(text, report.ToString());
        }

        [Fact]
        public void Recording_TimesSectionsPerThreadNestedAsBegun_AndKeepsTheLoggedReport()
        {
            RuntimeProfiler.StopRecordingAndProcessReport(null); // a recording an earlier test left running ends here
            // Collects log messages so the report written at stop can be found among them.
            var logged = new List<string>();
            // Only the message text is kept; stack trace and log type are dropped.
            Application.LogCallback log = (condition, _, type) => logged.Add(condition);
            Application.logMessageReceived += log;
            // The finally removes the handler even if an assertion or call throws, so later tests
            // don't keep feeding this list.
            try
            {
                RuntimeProfiler.StartRecording();
                RuntimeProfiler.Begin<FG.Benchmarking.Boot.StartUp>();
                // The sleep gives StartUp a length above zero.
                Thread.Sleep(5);
                RuntimeProfiler.StartRecording(); // as the title screen does: the boot's recording goes on
                // Ends StartUp and begins PreLoad. The assertions below check that StartUp ends no
                // later than PreLoad starts.
                RuntimeProfiler.BeginNext<FG.Benchmarking.Boot.StartUp, FG.Benchmarking.Boot.PreLoad>();
                RuntimeProfiler.Begin<FG.Benchmarking.Boot.PreLoad.LoadCMSAsset>();
                // A keyed section: the End call with the same key and a label yields the type
                // "FG.Benchmarking.Load: CMSLoader".
                RuntimeProfiler.Begin<FG.Benchmarking.Load>("guid");
                // Tick count taken before the sleep. LogEndCustom turns the span from this tick to
                // now into a LoadLocalisation section beside Load.
                long customStart = RuntimeProfiler.GetCurrentTimeTicks();
                Thread.Sleep(5);
                RuntimeProfiler.End<FG.Benchmarking.Load>("guid", "CMSLoader");
                RuntimeProfiler.LogEndCustom<FG.Benchmarking.LoadLocalisation>(customStart);
                RuntimeProfiler.Begin<FG.Benchmarking.MainMenuLoad.Login.Convenience.LoadStoreService>();
                // The discarded section leaves no trace: LoadCMSAsset ends up with exactly the two
                // children Load and LoadLocalisation.
                RuntimeProfiler.EndDiscard<FG.Benchmarking.MainMenuLoad.Login.Convenience.LoadStoreService>();
                RuntimeProfiler.End<FG.Benchmarking.Boot.PreLoad.LoadCMSAsset>();
                // Sections begun on another thread go into their own thread report, giving the two
                // reports asserted below.
                var worker = new Thread(() => { RuntimeProfiler.Begin<FG.Benchmarking.Parse>(); RuntimeProfiler.End<FG.Benchmarking.Parse>(); });
                worker.Start();
                worker.Join();
                // PreLoad is never ended, so this sleep gives it a length up to the stop.
                Thread.Sleep(5);
                // The argument becomes the report's ProfileType.
                RuntimeProfiler.StopRecordingAndProcessReport("MainMenu");
            }
            finally
            {
                Application.logMessageReceived -= log;
            }

            // The last entry in the kept reports is the one this recording just produced.
            var report = RuntimeProfiler.LastReportForAutomation.Reports.Last();
            Assert.Equal("MainMenu", report.ProfileType);
            Assert.Equal(SystemInfo.processorCount, report.Machine.Processors);
            Assert.Equal(2, report.ThreadReports.Length);
            // The main thread's report is found by its StartUp section rather than by position.
            var sections = report.ThreadReports.Single(t => t.Sections.Any(s => s.Type.EndsWith("StartUp"))).Sections;
            Assert.Equal(new[] { "FG.Benchmarking.Boot.StartUp", "FG.Benchmarking.Boot.PreLoad" }, sections.Select(s => s.Type));
            var cms = Assert.Single(sections[1].SubSections);
            Assert.Equal("FG.Benchmarking.Boot.PreLoad.LoadCMSAsset", cms.Type);
            Assert.Equal(new[] { "FG.Benchmarking.Load: CMSLoader", "FG.Benchmarking.LoadLocalisation" }, cms.SubSections.Select(s => s.Type));
            // Each section lies within the one it was begun in; PreLoad, still open, runs to the stop.
            Assert.All(sections.Concat(sections[1].SubSections).Concat(cms.SubSections), s => Assert.True(s.Length > 0, s.Type));
            Assert.True(sections[0].Start + sections[0].Length <= sections[1].Start);
            Assert.True(cms.Start >= sections[1].Start && cms.Start + cms.Length <= sections[1].Start + sections[1].Length);
            // The other report is picked by reference inequality to the main thread's section
            // array. It holds only the worker's Parse section.
            Assert.Equal("FG.Benchmarking.Parse", report.ThreadReports.Single(t => t.Sections != sections).Sections.Single().Type);
            // The logged message is the signature constant, a newline, then the report's text.
            Assert.Contains(RuntimeProfilerReport.kSignature + "\n" + report, logged);
        }

        [Fact]
        public void ProfilerLogging_ReportsFramesAndMemoryItTracked()
        {
            var go = new GameObject("profiler");
            var logging = go.AddComponent<ProfilerLogging>();
            // Five frames of fixed length, so every sample the component records is the same.
            EngineLoop.RunFrames(5);

            var stats = logging.GetProfilerStats();
            // With equal frames, the median FPS is the rounded reciprocal of the frame duration.
            int fps = Mathf.RoundToInt(1f / EngineLoop.FrameDuration);
            Assert.Equal(fps, stats.MedianValue);
            // Each of the five frames falls in exactly one bucket.
            Assert.Equal(5, stats.FPSBucket.Values.Sum());
            Assert.Equal(13, stats.FPSBucket.Count);
            Assert.Equal("0 - 4", stats.FPSBucket.Keys.First());
            Assert.Equal("60+", stats.FPSBucket.Keys.Last());
            // The longest frame equals the fixed duration because no frame differs.
            Assert.Equal(EngineLoop.FrameDuration, stats.FrameTimeMax);
            Assert.Equal("0.000 - 0.010", stats.FrameTimeBucket.Keys.First());
            Assert.Equal("0.061+", stats.FrameTimeBucket.Keys.Last());
            Assert.True(stats.AllocatedMemoryPeak > 0);

            // Reset clears both the memory and the frame counters to zero.
            logging.ProfilerStatsReset();
            Assert.Equal(0, logging.MemoryStats.AllocatedMemory);
            Assert.Equal(0, logging.FpsStats.TotalFrames);
            Object.DestroyImmediate(go);
        }

        [Fact]
        public void FrameStats_BucketByInclusiveUpperBounds()
        {
            var fps = new FPSStats(2);
            float frame = EngineLoop.FrameDuration;
            // One frame is run and its duration read beforehand; the three RecordFps calls below
            // all happen within that same frame.
            EngineLoop.RunFrames(1);
            fps.RecordFps();
            fps.RecordFps();
            fps.RecordFps();
            // The rounded rate is used as a boundary so the samples sit exactly on an upper bound.
            int rate = Mathf.RoundToInt(1f / frame);
            // One more bucket than boundaries: up to rate - 1, above that up to rate, and above
            // rate.
            var buckets = new int[3];
            // Upper bounds are inclusive. For example, if rate is 60 the boundaries are 59 and 60,
            // and a sample of 60 lands in the middle bucket because 60 <= 60.
            fps.PopulateBucketsForBoundaries(new[] { rate - 1, rate }, ref buckets);
            Assert.Equal(new[] { 0, 2, 0 }, buckets);
            // The buckets hold two samples while TotalFrames counts all three calls.
            Assert.Equal(3, fps.TotalFrames);
        }
    }
}
