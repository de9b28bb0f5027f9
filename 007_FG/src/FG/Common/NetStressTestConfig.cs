/*
 * Holds inspector-set stress-test values: a simulated latency of 0 to 0.5 seconds, and proportions
 * from 0 to 1 of sent and received messages to drop.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

namespace FG.Common
{
    public class NetStressTestConfig : MonoBehaviour
    {
        [Header("Simulated Latency")]
        [Range(0f, 0.5f)] public float LatencySeconds = 0.05f;

        [Header("Simulated Message Loss")]
        [Range(0f, 1f)] public float TransmitLossProportion = 0.0f;
        [Range(0f, 1f)] public float ReceiveLossProportion = 0.0f;
    }
}
