/*
 * Serializable QoS sample holding a location, a region, latency as a uint and packet loss as a
 * float.
 */
using System;
using FallGuys.Lobby.Protocol.Client.CreateLobby;

namespace BrisaRa.Qos
{
    [Serializable] public struct QosResultMultiplay
    {
        public long Location;
        public string Region;
        public uint Latency;
        public float PacketLoss;
    }
}
