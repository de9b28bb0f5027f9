// Stand-in for the engine's networking (UNet) transport layer: the transport interface the connections send
// through (the default transport, over UDP on this machine, is in NetworkTransport.loopback.cs).
using System;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { Invalid = ulong.MaxValue }
    public enum NodeID : ushort { Invalid = 0 }
}

namespace UnityEngine.Networking
{
    public interface INetworkTransport
    {
        bool IsStarted { get; }
        void Init();
        void Shutdown();
        int AddHost(HostTopology topology, int port, string ip);
        /// <summary>Closes the host and forgets its connections.</summary>
        bool RemoveHost(int hostId);
        /// <summary>Starts connecting the host to a server; the connect arrives later as a ConnectEvent. A transport
        /// with no network refuses.</summary>
        int Connect(int hostId, string address, int port, int exceptionConnectionId, out byte error)
        {
            // Unlike the engine's interface, which declares Connect with no body, this default
            // lets a transport that does not implement Connect still compile, and every call then
            // reports WrongOperation and returns -1.
            error = (byte)NetworkError.WrongOperation;
            return -1;
        }
        bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error);
        bool Disconnect(int hostId, int connectionId, out byte error);
        NetworkEventType ReceiveFromHost(int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error);
        bool StartBroadcastDiscovery(int hostId, int broadcastPort, int key, int version, int subversion, byte[] buffer, int size, int timeout, out byte error);
        bool SetBroadcastCredentials(int hostId, int key, int version, int subversion, out byte error);
        void GetBroadcastConnectionMessage(int hostId, byte[] buffer, int bufferSize, out int receivedSize, out byte error);
        void GetBroadcastConnectionInfo(int hostId, out string address, out int port, out byte error);
        void GetConnectionInfo(int hostId, int connectionId, out string address, out int port, out NetworkID network, out NodeID dstNode, out byte error);
        int GetCurrentRTT(int hostId, int connectionId, out byte error);
        int GetIncomingPacketLossCount(int hostId, int connectionId, out byte error);
        int GetOutgoingPacketNetworkLossPercent(int hostId, int connectionId, ref byte error);
        int GetJitteringPacketCount(int hostId, int connectionId, ref byte error);
        int GetAckBufferCount(int hostId, int connectionId, ref byte error);
        int GetMaxAllowedBandwidth(int hostId, int connectionId, out byte error);
        int GetIncomingMessageQueueSize(int hostId, out byte error);
        int GetOutgoingMessageQueueSize(int hostId, out byte error);
        int GetOutgoingPacketCount();
        int GetOutgoingFullBytesCount();
        int GetOutgoingMessageCount();
        int GetIncomingPacketCountForAllHosts();
        int GetIncomingPacketDropCountForAllHosts();
        int GetNetworkTimestamp();
        void AcceptNewConnections();
        void RejectNewConnections();
        void LogRejectedConnections();
    }

    /// <summary>Holds the transport that connections send through (the default one unless another is set).</summary>
    public partial class NetworkManager : MonoBehaviour
    {
        private static INetworkTransport s_Transport = new DefaultNetworkTransport();

        public static INetworkTransport activeTransport
        {
            get => s_Transport;
            set
            {
                if (s_Transport != null && s_Transport.IsStarted) throw new InvalidOperationException("Cannot change network transport while current transport object is active");
                s_Transport = value ?? throw new ArgumentNullException(nameof(value));
            }
        }

        public static void SetActiveNetworkTransport<T>(Func<T> create) where T : INetworkTransport
        {
            if (s_Transport is T) return;
            if (s_Transport.IsStarted) s_Transport.Shutdown();
            s_Transport = create();
        }
    }
}
