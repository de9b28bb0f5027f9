/*
 * Collects per-frame performance data in a MonoBehaviour and packages it into one serializable
 * report. Start creates the FPS, frame-time and memory collectors, and Update feeds each of them
 * every frame. GetProfilerStats reads quartiles, bucket counts and memory peaks from the
 * collectors and turns the bucket arrays into range-labelled dictionaries. GetProfilerStats
 * dereferences the collectors directly, so Start must have run first; ProfilerStatsReset can be
 * called earlier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rennelor.Automation.Utility.Profiling
{
    public class ProfilerLogging : MonoBehaviour
    {
        /// <summary>
        /// Each value is the upper end of a range label, and values above the last one fall into a
        /// final open-ended bucket.
        /// </summary>
        public static readonly int[] FPSBoundaries = { 4, 9, 14, 19, 24, 29, 34, 39, 44, 49, 54, 59 };
        public static readonly int[] DeltaTimeBoundaries = { 10, 20, 30, 40, 50, 60 };

        private FPSStats _fpsStats;
        public FPSStats FpsStats { get { return _fpsStats; } }
        private MemoryStats _memoryStats;
        public MemoryStats MemoryStats { get { return _memoryStats; } }
        private FrameTimeStats _frameTimeStats;
        public FrameTimeStats FrameTimeStats { get { return _frameTimeStats; } }

        private void Start()
        {
            int numRecords = 120;
            _fpsStats = new FPSStats(numRecords);
            _frameTimeStats = new FrameTimeStats(4000, true);
            _memoryStats = new MemoryStats(true);

            // The MemoryStats constructor has just taken a baseline, so this reset zeroes it again
            // and the peaks restart from the totals seen at the first Update.
            ProfilerStatsReset();
        }

        private void Update()
        {
            _fpsStats.RecordFps();
            _frameTimeStats.Track();
            _memoryStats.Track();
        }

        public void ProfilerStatsReset()
        {
            _fpsStats?.Reset();
            _frameTimeStats?.Reset();
            _memoryStats?.Clear();
        }

        [Serializable]
        public class ProfilerLoggingStats
        {
            public int LowerQuatileValue;
            public int MedianValue;
            public int UpperQuatileValue;
            public Dictionary<string, int> FPSBucket;

            public long AllocatedMemoryPeak;
            public long ReservedMemoryPeak;

            public float FrameTimeMin;
            public float FrameTimeMax;
            public float FrameTimeLowerQuartile;
            public float FrameTimeMedian;
            public float FrameTimeUpperQuartile;
            public Dictionary<string, int> FrameTimeBucket;

            public FG.Benchmarking.RuntimeProfilerReportArray ProfilerReports;
        }

        public ProfilerLoggingStats GetProfilerStats()
        {
            int lowQuartile, median, upQuartile;
            _fpsStats.CalcQuartilesFromArray(out lowQuartile, out median, out upQuartile);

            // Sized one slot larger than the boundary count; the extra slot holds whatever falls
            // beyond the last boundary.
            int[] fpsBucket = new int[ProfilerLogging.FPSBoundaries.Length + 1];
            _fpsStats.PopulateBucketsForBoundaries(ProfilerLogging.FPSBoundaries, ref fpsBucket);

            float frameTimeLowQuartile, frameTimeMedian, frameTimeUpQuartile;
            _frameTimeStats.CalcQuartilesFromArray(out frameTimeLowQuartile, out frameTimeMedian, out frameTimeUpQuartile);

            int[] frameTimeBucket = new int[ProfilerLogging.DeltaTimeBoundaries.Length + 1];
            _frameTimeStats.PopulateBucketsForBoundaries(ProfilerLogging.DeltaTimeBoundaries, ref frameTimeBucket);

            var stats = new ProfilerLoggingStats()
            {
                LowerQuatileValue = lowQuartile,
                MedianValue = median,
                UpperQuatileValue = upQuartile,
                FPSBucket = BuildBucketDictionary(fpsBucket, ProfilerLogging.FPSBoundaries),

                AllocatedMemoryPeak = _memoryStats.AllocatedMemory,
                ReservedMemoryPeak = _memoryStats.ReservedMemory,

                FrameTimeMin = _frameTimeStats.FrameTimeMin,
                FrameTimeMax = _frameTimeStats.FrameTimeMax,
                FrameTimeLowerQuartile = frameTimeLowQuartile,
                FrameTimeMedian = frameTimeMedian,
                FrameTimeUpperQuartile = frameTimeUpQuartile,
                FrameTimeBucket = BuildBucketDictionary(frameTimeBucket, ProfilerLogging.DeltaTimeBoundaries, 0.001f, "0.000"),

                ProfilerReports = FG.Benchmarking.RuntimeProfiler.LastReportForAutomation
            };

            return stats;
        }

        /// <summary>
        /// Each label runs from one past the previous boundary up to the current boundary, with
        /// both ends multiplied by modifier. For the FPS boundaries the labels cover 0 to 4, 5 to
        /// 9, and so on up to 55 to 59, then 60 and above. The frame-time call with 0.001 and
        /// "0.000" gives "0.000 - 0.010", "0.011 - 0.020", ..., "0.051 - 0.060" and "0.061+".
        /// Dictionary.Add throws if two labels format the same.
        /// </summary>
        private Dictionary<string, int> BuildBucketDictionary(int[] bucket, int[] boundaryBucket, float modifier = 1.0f, string stringFormat = "")
        {
            Dictionary<string, int> bucketDictionary = new Dictionary<string, int>(boundaryBucket.Length);
            int prevBoundary = 0;
            string fpsRange = "";
            int currentBoundary = 0;
            for (int i = 0; i < bucket.Length; i++)
            {
                if (i < boundaryBucket.Length)
                {
                    currentBoundary = boundaryBucket[i];
                    fpsRange = (prevBoundary * modifier).ToString(stringFormat) + " - " + (currentBoundary * modifier).ToString(stringFormat);
                }
                else
                {
                    // Past the last boundary, the label starts one above it, which is where the
                    // next range would have started.
                    currentBoundary++;
                    fpsRange = (currentBoundary * modifier).ToString(stringFormat) + "+";
                }
                bucketDictionary.Add(fpsRange, bucket[i]);
                prevBoundary = currentBoundary + 1;
            }
            return bucketDictionary;
        }
    }
}
