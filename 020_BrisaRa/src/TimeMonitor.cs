/*
 * Compares the frame delta the caller passes in with the real UTC time between calls, and
 * disconnects the client when too many recent frames disagree. While Running, each Update records
 * the absolute difference in a fixed-size ring of samples. Once the ring is full, each Update
 * counts the samples above the threshold.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;


public class TimeMonitor
{
    /// <summary>
    /// Update does nothing while this is false.
    /// </summary>
    public bool Running = false;
    
    private List<float> _samples;
    private int         _sampleIndex = 0;
    
    private DateTime?   _lastTime = null;
    private float       _frameTimeDifferenceThreshold = 0.001f;
    private float       _proportionOfFramesAllowedOverThreshold = 0.5f;
    private int         _sampleCount = 100;

    public TimeMonitor(float frameTimeDifferenceThreshold, float proportionOfFramesAllowedOverThreshold, int sampleCount)
    {
        _frameTimeDifferenceThreshold = frameTimeDifferenceThreshold;
        _proportionOfFramesAllowedOverThreshold = proportionOfFramesAllowedOverThreshold;
        _sampleCount = sampleCount;

        _samples = new List<float>(_sampleCount);
    }
    
    public void Update(float deltaTime)
    {
        if (!Running)
            return;

        var now = DateTime.UtcNow;

        if (_lastTime != null)
        {
            TimeSpan timeSpan = now - _lastTime.Value;
            // The wall-clock gap is capped at Time.maximumDeltaTime, the same limit Unity applies
            // to its frame delta, so a long stall alone does not count as a mismatch.
            float    cappedDeltaTime = Mathf.Min((float)timeSpan.TotalSeconds, Time.maximumDeltaTime);
            float    frameTimeDifferenceSec = Mathf.Abs(deltaTime - cappedDeltaTime);

            // The list fills up to _sampleCount with no check. After that, each new sample
            // overwrites the oldest and a check runs.
            if (_samples.Count < _sampleCount)
            {
                _samples.Add(frameTimeDifferenceSec);
            }
            else
            {
                _samples[_sampleIndex] = frameTimeDifferenceSec;
                _sampleIndex = (_sampleIndex + 1) % _sampleCount;

                int badFrames = 0;
                // With a proportion of 0.5 and 100 samples this gives 50, so the 51st sample above
                // the threshold triggers the disconnect.
                int maxBadFrames = (int)(_proportionOfFramesAllowedOverThreshold * _sampleCount);
                
                foreach (float sample in _samples)
                {
                    if (sample > _frameTimeDifferenceThreshold)
                    {
                        badFrames++;
                    }

                    // Checked inside the loop so the disconnect fires as soon as the limit is
                    // passed. The break keeps it from firing twice in one Update.
                    if (badFrames > maxBadFrames)
                    {
                        Debug.LogError("Time check failed");
                        Singleton<GlobalGameStateClient>.Instance.SwitchToDisconnectingState(EnumDisconnectReasonGraceful.AndroidMemory);
                        break;
                    }
                }
            }
        }

        _lastTime = now;
    }
}
