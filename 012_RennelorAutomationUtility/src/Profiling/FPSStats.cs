using System;
using UnityEngine;

/// <summary>
/// Samples the frame rate, one whole-number value per RecordFps call, keeping the latest numRecords
/// samples for quartiles and buckets. TotalFrames counts every call.
/// </summary>
public class FPSStats
{
    private readonly int[] _records;
    private int _count;
    private int _next;

    public int TotalFrames { get; private set; }

    public FPSStats(int numRecords)
    {
        _records = new int[numRecords];
    }

    public void RecordFps()
    {
        float deltaTime = Time.unscaledDeltaTime;
        _records[_next] = deltaTime > 0f ? Mathf.RoundToInt(1f / deltaTime) : 0;
        _next = (_next + 1) % _records.Length;
        _count = Math.Min(_count + 1, _records.Length);
        TotalFrames++;
    }

    public void Reset()
    {
        _count = 0;
        _next = 0;
        TotalFrames = 0;
    }

    /// <summary>
    /// Quartiles of the kept samples, read from the sorted samples without interpolation. All are 0
    /// when nothing was recorded.
    /// </summary>
    public void CalcQuartilesFromArray(out int lowerQuartile, out int median, out int upperQuartile)
    {
        lowerQuartile = median = upperQuartile = 0;
        if (_count == 0)
            return;
        int[] sorted = new int[_count];
        Array.Copy(_records, sorted, _count);
        Array.Sort(sorted);
        lowerQuartile = sorted[(_count - 1) / 4];
        median = sorted[(_count - 1) / 2];
        upperQuartile = sorted[(_count - 1) * 3 / 4];
    }

    /// <summary>
    /// Counts each kept sample into the first bucket whose inclusive upper bound holds it; the
    /// last slot of buckets takes samples above every bound.
    /// </summary>
    public void PopulateBucketsForBoundaries(int[] boundaries, ref int[] buckets)
    {
        for (int i = 0; i < _count; i++)
        {
            int bucket = 0;
            while (bucket < boundaries.Length && _records[i] > boundaries[bucket])
                bucket++;
            buckets[bucket]++;
        }
    }
}
