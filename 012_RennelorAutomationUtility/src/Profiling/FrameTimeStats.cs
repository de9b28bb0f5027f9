using System;
using UnityEngine;

/// <summary>
/// Records frame times in seconds while tracking, keeping the latest numRecords for quartiles and
/// buckets; min and max cover every tracked frame since the last Reset.
/// </summary>
public class FrameTimeStats
{
    private readonly float[] _records;
    private int _count;
    private int _next;
    private bool _isTracking;

    public float FrameTimeMin { get; private set; }
    public float FrameTimeMax { get; private set; }

    public FrameTimeStats(int numRecords, bool isEnabled = true)
    {
        _records = new float[numRecords];
        _isTracking = isEnabled;
        Reset();
    }

    public void Track()
    {
        if (!_isTracking)
            return;
        float frameTime = Time.unscaledDeltaTime;
        _records[_next] = frameTime;
        _next = (_next + 1) % _records.Length;
        _count = Math.Min(_count + 1, _records.Length);
        FrameTimeMin = _count == 1 ? frameTime : Mathf.Min(FrameTimeMin, frameTime);
        FrameTimeMax = Mathf.Max(FrameTimeMax, frameTime);
    }

    public void Reset()
    {
        _count = 0;
        _next = 0;
        FrameTimeMin = 0f;
        FrameTimeMax = 0f;
    }

    public void CalcQuartilesFromArray(out float lowerQuartile, out float median, out float upperQuartile)
    {
        lowerQuartile = median = upperQuartile = 0f;
        if (_count == 0)
            return;
        float[] sorted = new float[_count];
        Array.Copy(_records, sorted, _count);
        Array.Sort(sorted);
        lowerQuartile = sorted[(_count - 1) / 4];
        median = sorted[(_count - 1) / 2];
        upperQuartile = sorted[(_count - 1) * 3 / 4];
    }

    /// <summary>
    /// Boundaries are inclusive upper bounds in milliseconds; the last slot of buckets takes frames
    /// longer than every bound.
    /// </summary>
    public void PopulateBucketsForBoundaries(int[] boundariesMs, ref int[] buckets)
    {
        for (int i = 0; i < _count; i++)
        {
            float frameTimeMs = _records[i] * 1000f;
            int bucket = 0;
            while (bucket < boundariesMs.Length && frameTimeMs > boundariesMs[bucket])
                bucket++;
            buckets[bucket]++;
        }
    }
}
