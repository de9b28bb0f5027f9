/*
 * Collects values into a capped list and answers percentile queries (min, median, max or any
 * other) over them. Record drops values matching RejectIf, transforms the rest with Map, then
 * appends them until the capacity is reached; after that, unless resizing is allowed, each new
 * value overwrites a random existing slot. Percentile sorts with T's default comparer only when
 * something was recorded since the last sort.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MIVAREX.Utility
{
    public class StatisticSampler<T>
    {
        public Predicate<T> RejectIf = (T obj) => false;
        public Func<T, T> Map = (T arg) => arg;
        protected List<T> Samples { get; }

        private StatisticSamplerConfig _config;

        public int Count { get => Samples.Count; }
        public T Min { get => Percentile(0); }
        public T Median { get => Percentile(50); }
        public T Max { get => Percentile(100); }

        public StatisticSampler(int maxNumSamples) : this(new StatisticSamplerConfig(maxNumSamples, false)) { }

        public StatisticSampler(StatisticSamplerConfig config)
        {
            Samples = new List<T>(config.InitialListCapacity);
            _config = config;
        }
        public void Record(T sample)
        {
            if (RejectIf(sample))
            {
                return;
            }
            sample = Map(sample);

            if (Samples.Count < _config.InitialListCapacity || _config.AllowResizing)
            {
                Samples.Add(sample);
            }
            else
            {
                // When full, a random index in [0, capacity) is replaced, so the list keeps its
                // size.
                Samples[UnityEngine.Random.Range(0, _config.InitialListCapacity)] = sample;
            }
            // Any recorded value, including an overwrite, can break sort order, so the next
            // Percentile re-sorts.
            _isSorted = false;
        }

        public T Percentile(float percentile)
        {
            EnsureIsSorted();
            if (Samples.Count == 0)
            {
                throw _percentileWhenEmptyException;
            }

            float LimitedPercentile = percentile / 100f;
            // With 10 samples, 50 gives index 5; 100 gives 10, which is clamped to 9, the largest.
            float Index = Count * LimitedPercentile;
            int IndexInt = (int)Index;
            IndexInt = Mathf.Clamp(IndexInt, 0, Count - 1);
            return Samples[IndexInt];
        }

        bool _isSorted = false;
        readonly ArithmeticException _percentileWhenEmptyException = new ArithmeticException("Attempted to calculate percentile of empty StatisticSampler");

        void EnsureIsSorted()
        {
            if (!_isSorted)
            {
                Samples.Sort();
                _isSorted = true;
            }
        }
    }

    public struct StatisticSamplerConfig
    {
        public StatisticSamplerConfig(int initialListCapacity, bool allowResizing)
        {
            InitialListCapacity = initialListCapacity;
            AllowResizing = allowResizing;
        }

        public int InitialListCapacity;
        public bool AllowResizing;
    }
}
