/*
 * Collects performance data for each server round and reports it through TrackEvent when the round
 * ends, or when a disconnect cuts a recorded round short. A round starts when the server starts
 * the game. From then on, Update samples latency and FPS every half second, and each pong message
 * adds a round-trip time. Start subscribes the handlers and End removes them, so this must be
 * started before a round begins.
 */
using System.Collections.Generic;
using FG.Common;
using BrisaRa;

using static CatapultAnalyticsClient.Performance.RoundPerformanceEvent;

public class RoundPerformanceAnalyticProcessor : IAnalyticProcessor
{
    /// <summary>
    /// This is the capacity passed to FPSStats. At one sample per 0.5 s it covers 600 s of a round.
    /// </summary>
    private const int MaxFPSSamples = 1200;
    private const float TimeBetweenSamples = 0.5f;

    /// <summary>
    /// Each boundary is an upper bound in milliseconds and also the bucket's key. A 120 ms round
    /// trip lands in 150, and int.MaxValue catches anything slower.
    /// </summary>
    public static readonly int[] RTTBoundaries = new[] { 50, 100, 150, 200, int.MaxValue };
    /// <summary>
    /// These 12 boundaries yield 13 FPS buckets in ReportRoundPerformance.
    /// </summary>
    public static readonly int[] FPSBoundaries = new[] { 4, 9, 14, 19, 24, 29, 34, 39, 44, 49, 54, 59 };

    private Dictionary<int, long> _rttBuckets;
    private float _rttSum;
    private float _rttSampleCount;

    private float _latencySum;
    private float _latencySampleCount;

    private bool _isInRound;
    private FPSStats _fpsStats;
    /// <summary>
    /// This carries over between rounds, so the first Update of a new round may take a sample at
    /// once.
    /// </summary>
    private float _remainingTimeForSample;

    /// <summary>
    /// The registration handle is kept so End can deregister exactly this subscription.
    /// </summary>
    private Events.EventSystem.Handle? _disconnectFromServerHandle;

    public void Start()
    {
        _rttBuckets = new Dictionary<int, long>(RTTBoundaries.Length);
        CGMDespatcher.m_onGameServerStartGame += HandleServerStartGame;
        CGMDespatcher.m_onGameServerEndRound += HandleServerEndRound;
        CGMDespatcher.HandlePongMessage += HandlePongMessage;
        CGMDespatcher.m_onDisconnection += HandleOnDisconnected;
        _disconnectFromServerHandle = Events.Broadcaster.Instance.Register<OnDisconnectFromServer>(HandleDisconnectionFromServer);
    }

    public void Update(float dt)
    {
        if (!_isInRound)
        {
            return;
        }

        // At most one sample is taken per Update. A frame longer than 0.5 s leaves the timer
        // negative, so the following frames catch up one sample each.
        _remainingTimeForSample -= dt;
        if (_remainingTimeForSample < 0f)
        {
            _remainingTimeForSample += TimeBetweenSamples;
            // Latency is summed as read here and scaled by 1000 in ReportRoundPerformance.
            _latencySum += GameStateView.Instance.CurrentEstimatedLatency;
            _latencySampleCount += 1;
            _fpsStats?.RecordFps();
        }

    }

    public void End()
    {
        CGMDespatcher.m_onGameServerStartGame -= HandleServerStartGame;
        CGMDespatcher.m_onGameServerEndRound -= HandleServerEndRound;
        CGMDespatcher.HandlePongMessage -= HandlePongMessage;
        CGMDespatcher.m_onDisconnection -= HandleOnDisconnected;
        Events.Broadcaster.Instance.Deregister(_disconnectFromServerHandle);
    }

    private void HandleServerStartGame(GameMessageServerStartGame msg)
    {
        InitialiseFPSStats();
        InitialiseLatencyStats();
        InitialiseRTTStats();
    }

    private void InitialiseFPSStats()
    {
        _isInRound = true;
        _fpsStats = new FPSStats(MaxFPSSamples);
    }

    private void InitialiseLatencyStats()
    {
        _latencySum = 0f;
        _latencySampleCount = 0f;
    }

    private void InitialiseRTTStats()
    {
        _rttSum = 0f;
        _rttSampleCount = 0f;
        // Every bucket key is written back to zero, so the report always carries all five buckets.
        foreach (var bucket in RTTBoundaries)
        {
            _rttBuckets[bucket] = 0;
        }
    }

    private void HandleServerEndRound(GameMessageServerEndRound msg)
    {
        // An end-of-round message without a matching start, or after a disconnect, reports
        // nothing.
        if (!_isInRound)
        {
            return;
        }

        ReportRoundPerformance(hasCompletedRound: true);
        _isInRound = false;
        _fpsStats = null;
    }

    private void ReportRoundPerformance(bool hasCompletedRound)
    {
        var fpsBuckets = new int[FPSBoundaries.Length + 1];
        _fpsStats.PopulateBucketsForBoundaries(FPSBoundaries, ref fpsBuckets);

        float avgRtt = 0f;
        if (_rttSampleCount > 0f)
        {
            avgRtt = _rttSum / _rttSampleCount;
        }

        float avgLatency = 0f;
        if (_latencySampleCount > 0f)
        {
            // For example, samples of 0.04 and 0.06 average to 0.05, which is reported as 50.
            avgLatency = _latencySum / _latencySampleCount * 1000f;
        }

        int currentPacketLost = GameStateView.Instance.CurrentPacketLost;
        int currentPacketSent = GameStateView.Instance.CurrentPacketSent;
        // This is a fraction rather than a multiple of 100. For example, 5 lost of 200 sent gives
        // 0.025, and nothing sent gives 0.
        float packetLossPercentage = currentPacketSent == 0 ? 0f : (float) currentPacketLost / currentPacketSent;

        TrackEvent(_rttBuckets, fpsBuckets, avgRtt, avgLatency,
            currentPacketLost, currentPacketSent, packetLossPercentage, hasCompletedRound);
    }

    private void HandlePongMessage(GameMessagePong msg)
    {
        if (!_isInRound)
        {
            return;
        }

        ProcessRTT(msg);
    }

    private void ProcessRTT(GameMessagePong msg)
    {
        float roundTripDurationMs = msg.RoundTripDurationSeconds * 1000;
        _rttSum += roundTripDurationMs;
        _rttSampleCount += 1;
        
        foreach (var bucket in RTTBoundaries)
        {
            // The buckets are checked in ascending order and the first bound above the sample
            // wins. A value exactly at a bound, such as 50, goes to the next bucket.
            if (roundTripDurationMs < bucket)
            {
                _rttBuckets[bucket]++;
                break;
            }
        }
    }

    private void HandleDisconnectionFromServer(OnDisconnectFromServer obj)
    {
        HandleOnDisconnected();
    }

    private void HandleOnDisconnected()
    {
        // A partial round is reported only if some FPS was recorded. A null _fpsStats makes the
        // comparison false.
        if (_isInRound && _fpsStats?.TotalFrames > 0)
        {
            ReportRoundPerformance(hasCompletedRound: false);
        }

        _isInRound = false;
        _fpsStats = null;
    }
}
