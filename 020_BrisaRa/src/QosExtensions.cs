/*
 * Converts multiplay QoS measurements into matchmaking and lobby result records, and picks the
 * best region from a set of results. Both conversions raise latency to at least one millisecond,
 * so converted results pass the latency test in IsValid.
 */
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using BrisaRa.Qos;
using FG.Common;

public static class QosExtensions
{
    /// <summary>
    /// Latency below this is raised to it on conversion, and IsValid rejects anything lower.
    /// </summary>
    private const uint MinQoSLatency = 1;
    /// <summary>
    /// A result counts as valid only when its packet loss is strictly below this value.
    /// </summary>
    private const float MaxQoSPacketLoss = 1.0f;

    public static QosResultDto ToMatchmakingQosResultDto(this QosResultMultiplay result)
    {
        return new QosResultDto
        {
            RegionId = result.Region,
            MillisecondLatency = (uint)(result.Latency < MinQoSLatency ? MinQoSLatency : result.Latency),
            PacketLoss = result.PacketLoss
        };
    }

    public static FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto ToLobbyQosResultDto(this QosResultMultiplay result)
    {
        return new FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto
        {
            RegionId = result.Region,
            MillisecondLatency = (uint)(result.Latency < MinQoSLatency ? MinQoSLatency : result.Latency),
            PacketLoss = result.PacketLoss
        };
    }

    public static bool IsValid(this QosResultDto result)
    {
        return !string.IsNullOrWhiteSpace(result.RegionId) && result.MillisecondLatency >= MinQoSLatency && result.PacketLoss < MaxQoSPacketLoss;
    }

    public static string GetBestRegionToPlayIn(this QosResultsDto result)
    {
        var bestRegion = string.Empty;

        // Mutates the caller's list: invalid entries are removed in place and the rest are
        // reordered.
        result.QoSResults.RemoveAll(x => !x.IsValid());

        if (!result.QoSResults.IsNullOrEmpty())
        {
            result.QoSResults.Sort((a, b) =>
            {
                int compareResult = 0;
                
                // Orders by latency, then by packet loss: (40 ms, 0.1) comes before (40 ms, 0.2),
                // and both come before (50 ms, 0.0).
                if (a.MillisecondLatency != b.MillisecondLatency)
                {
                    compareResult = a.MillisecondLatency < b.MillisecondLatency ? -1 : 1;
                }
                else if (a.PacketLoss != b.PacketLoss)
                {
                    compareResult = a.PacketLoss < b.PacketLoss ? -1 : 1;
                }
                
                return compareResult;
            });

            // An empty string is returned when no valid result remains.
            bestRegion = result.QoSResults[0].RegionId;
        }

        return bestRegion;
    }
}
