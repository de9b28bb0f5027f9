using System.Collections.Generic;
using System.Linq;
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
                                Type = "Boot", Start = 1.5f, Length = 0.25f,
                                SubSections = new List<RuntimeProfilerReport.Section> { new RuntimeProfilerReport.Section { Type = "CMS", Start = 1.5f, Length = 0.2f } }
                            }
                        }
                    }
                }
            };

            string text = report.ToString();
            Assert.StartsWith("Linux (1.0) :  @ now\n", text);
            Assert.Contains("TargetFPS: Inf", text);
            Assert.Contains("Thread: Main\n * Boot (1.50 -> 1.75, Time = 0.25 seconds)\n\t * CMS (1.50 -> 1.70, Time = 0.20 seconds)\n", text);
            Assert.Equal(text, report.ToString());
        }

        [Fact]
        public void ProfilerLogging_ReportsFramesAndMemoryItTracked()
        {
            var go = new GameObject("profiler");
            var logging = go.AddComponent<ProfilerLogging>();
            EngineLoop.RunFrames(5);

            var stats = logging.GetProfilerStats();
            int fps = Mathf.RoundToInt(1f / EngineLoop.FrameDuration);
            Assert.Equal(fps, stats.MedianValue);
            Assert.Equal(5, stats.FPSBucket.Values.Sum());
            Assert.Equal(13, stats.FPSBucket.Count);
            Assert.Equal("0 - 4", stats.FPSBucket.Keys.First());
            Assert.Equal("60+", stats.FPSBucket.Keys.Last());
            Assert.Equal(EngineLoop.FrameDuration, stats.FrameTimeMax);
            Assert.Equal("0.000 - 0.010", stats.FrameTimeBucket.Keys.First());
            Assert.Equal("0.061+", stats.FrameTimeBucket.Keys.Last());
            Assert.True(stats.AllocatedMemoryPeak > 0);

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
            EngineLoop.RunFrames(1);
            fps.RecordFps();
            fps.RecordFps();
            fps.RecordFps();
            int rate = Mathf.RoundToInt(1f / frame);
            var buckets = new int[3];
            fps.PopulateBucketsForBoundaries(new[] { rate - 1, rate }, ref buckets);
            Assert.Equal(new[] { 0, 2, 0 }, buckets);
            Assert.Equal(3, fps.TotalFrames);
        }
    }
}
