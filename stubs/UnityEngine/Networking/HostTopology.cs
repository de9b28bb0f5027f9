// Stand-in for the engine's networking (UNet) transport settings and result codes.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public enum QosType { Unreliable = 0, UnreliableFragmented = 1, UnreliableSequenced = 2, Reliable = 3, ReliableFragmented = 4, ReliableSequenced = 5, StateUpdate = 6, ReliableStateUpdate = 7, AllCostDelivery = 8, UnreliableFragmentedSequenced = 9, ReliableFragmentedSequenced = 10 }
    public enum ConnectionAcksType { Acks32 = 1, Acks64 = 2, Acks96 = 3, Acks128 = 4 }
    public enum NetworkEventType { DataEvent = 0, ConnectEvent = 1, DisconnectEvent = 2, Nothing = 3, BroadcastEvent = 4 }
    public enum NetworkError { Ok = 0, WrongHost = 1, WrongConnection = 2, WrongChannel = 3, NoResources = 4, BadMessage = 5, Timeout = 6, MessageToLong = 7, WrongOperation = 8, VersionMismatch = 9, CRCMismatch = 10, DNSFailure = 11, UsageError = 12 }

    public class ChannelQOS
    {
        public ChannelQOS(QosType value) { QOS = value; }
        public QosType QOS { get; }
    }

    public class ConnectionConfig
    {
        private readonly List<ChannelQOS> m_Channels = new List<ChannelQOS>();

        public ushort PacketSize { get; set; } = 1440;
        public ushort FragmentSize { get; set; } = 500;
        public uint ResendTimeout { get; set; } = 1200;
        public uint DisconnectTimeout { get; set; } = 2000;
        public uint ConnectTimeout { get; set; } = 2000;
        public uint MinUpdateTimeout { get; set; } = 10;
        public uint PingTimeout { get; set; } = 500;
        public uint ReducedPingTimeout { get; set; } = 100;
        public uint AllCostTimeout { get; set; } = 20;
        public byte NetworkDropThreshold { get; set; } = 5;
        public byte OverflowDropThreshold { get; set; } = 5;
        public byte MaxConnectionAttempt { get; set; } = 10;
        public uint AckDelay { get; set; } = 33;
        public uint SendDelay { get; set; } = 10;
        public ushort MaxCombinedReliableMessageSize { get; set; } = 100;
        public ushort MaxCombinedReliableMessageCount { get; set; } = 10;
        public ushort MaxSentMessageQueueSize { get; set; } = 512;
        public ConnectionAcksType AcksType { get; set; } = ConnectionAcksType.Acks32;
        public bool IsAcksLong { get => AcksType != ConnectionAcksType.Acks32; set => AcksType = value ? ConnectionAcksType.Acks64 : ConnectionAcksType.Acks32; }
        public int ChannelCount => m_Channels.Count;
        public List<ChannelQOS> Channels => m_Channels;

        /// <summary>
        /// Past 256 channels the byte index wraps, so the 257th channel gets 0; Unity's AddChannel
        /// throws once 256 channels exist.
        /// </summary>
        public byte AddChannel(QosType value)
        {
            m_Channels.Add(new ChannelQOS(value));
            return (byte)(m_Channels.Count - 1);
        }
        public QosType GetChannel(byte idx) => m_Channels[idx].QOS;
    }

    public class HostTopology
    {
        /// <summary>
        /// A null config or a maxDefaultConnections of zero or less is stored as given here;
        /// Unity's HostTopology constructor throws for either.
        /// </summary>
        public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections)
        {
            DefaultConfig = defaultConfig;
            MaxDefaultConnections = maxDefaultConnections;
        }

        public ConnectionConfig DefaultConfig { get; }
        public int MaxDefaultConnections { get; }
        public ushort ReceivedMessagePoolSize { get; set; } = 1024;
        public ushort SentMessagePoolSize { get; set; } = 1024;
        public float MessagePoolSizeGrowthFactor { get; set; } = 0.75f;
    }
}
