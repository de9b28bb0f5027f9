// Stand-in for the Hazel transport the game plugs into the engine's networking: it keeps its settings and hands
// every call to the transport it replaces (the engine's default, over UDP on this machine).
using System;
using UnityEngine.Networking;
using UnityEngine.Networking.Types;

public class HazelNetworkTransportConfig
{
    public int ConnectionAttemptTimeoutMs;
    public bool VerboseLogs;
    public int MaxPingTrackingTime;
    public int NumWorkers;
    public bool EnablePacketSequencing;
    public bool EnableFlushProcessingBuffer;
    public bool LogRawData;
    public int GracePeriodForLateConnections;
    public bool SimpleConnections;
    public int MissingServerPingsUntilDisconnect;
}

public class HazelNetworkTransport : INetworkTransport
{
    /// <summary>
    /// Every call goes to whatever transport was active when this object was created, so nothing
    /// here reads Config. The Hazel transport runs its own connections with these settings.
    /// </summary>
    private readonly INetworkTransport _inner = NetworkManager.activeTransport;

    public HazelNetworkTransport(HazelNetworkTransportConfig config) => Config = config ?? throw new ArgumentNullException(nameof(config));

    public HazelNetworkTransportConfig Config { get; }

    /// <summary>Names the disconnect reason byte a connection's disconnect message carries.</summary>
    public static string GetHazelErrorType(byte disconnectReason) => $"Hazel disconnect reason {disconnectReason}";

    public bool IsStarted => _inner.IsStarted;
    public void Init() => _inner.Init();
    public void Shutdown() => _inner.Shutdown();
    public int AddHost(HostTopology topology, int port, string ip) => _inner.AddHost(topology, port, ip);
    public bool RemoveHost(int hostId) => _inner.RemoveHost(hostId);
    public int Connect(int hostId, string address, int port, int exceptionConnectionId, out byte error) => _inner.Connect(hostId, address, port, exceptionConnectionId, out error);
    public bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error) => _inner.Send(hostId, connectionId, channelId, buffer, size, out error);
    public bool Disconnect(int hostId, int connectionId, out byte error) => _inner.Disconnect(hostId, connectionId, out error);
    public NetworkEventType ReceiveFromHost(int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
        => _inner.ReceiveFromHost(hostId, out connectionId, out channelId, buffer, bufferSize, out receivedSize, out error);
    public bool StartBroadcastDiscovery(int hostId, int broadcastPort, int key, int version, int subversion, byte[] buffer, int size, int timeout, out byte error)
        => _inner.StartBroadcastDiscovery(hostId, broadcastPort, key, version, subversion, buffer, size, timeout, out error);
    public bool SetBroadcastCredentials(int hostId, int key, int version, int subversion, out byte error) => _inner.SetBroadcastCredentials(hostId, key, version, subversion, out error);
    public void GetBroadcastConnectionMessage(int hostId, byte[] buffer, int bufferSize, out int receivedSize, out byte error) => _inner.GetBroadcastConnectionMessage(hostId, buffer, bufferSize, out receivedSize, out error);
    public void GetBroadcastConnectionInfo(int hostId, out string address, out int port, out byte error) => _inner.GetBroadcastConnectionInfo(hostId, out address, out port, out error);
    public void GetConnectionInfo(int hostId, int connectionId, out string address, out int port, out NetworkID network, out NodeID dstNode, out byte error)
        => _inner.GetConnectionInfo(hostId, connectionId, out address, out port, out network, out dstNode, out error);
    public int GetCurrentRTT(int hostId, int connectionId, out byte error) => _inner.GetCurrentRTT(hostId, connectionId, out error);
    public int GetIncomingPacketLossCount(int hostId, int connectionId, out byte error) => _inner.GetIncomingPacketLossCount(hostId, connectionId, out error);
    public int GetOutgoingPacketNetworkLossPercent(int hostId, int connectionId, ref byte error) => _inner.GetOutgoingPacketNetworkLossPercent(hostId, connectionId, ref error);
    public int GetJitteringPacketCount(int hostId, int connectionId, ref byte error) => _inner.GetJitteringPacketCount(hostId, connectionId, ref error);
    public int GetAckBufferCount(int hostId, int connectionId, ref byte error) => _inner.GetAckBufferCount(hostId, connectionId, ref error);
    public int GetMaxAllowedBandwidth(int hostId, int connectionId, out byte error) => _inner.GetMaxAllowedBandwidth(hostId, connectionId, out error);
    public int GetIncomingMessageQueueSize(int hostId, out byte error) => _inner.GetIncomingMessageQueueSize(hostId, out error);
    public int GetOutgoingMessageQueueSize(int hostId, out byte error) => _inner.GetOutgoingMessageQueueSize(hostId, out error);
    public int GetOutgoingPacketCount() => _inner.GetOutgoingPacketCount();
    public int GetOutgoingFullBytesCount() => _inner.GetOutgoingFullBytesCount();
    public int GetOutgoingMessageCount() => _inner.GetOutgoingMessageCount();
    public int GetIncomingPacketCountForAllHosts() => _inner.GetIncomingPacketCountForAllHosts();
    public int GetIncomingPacketDropCountForAllHosts() => _inner.GetIncomingPacketDropCountForAllHosts();
    public int GetNetworkTimestamp() => _inner.GetNetworkTimestamp();
    public void AcceptNewConnections() => _inner.AcceptNewConnections();
    public void RejectNewConnections() => _inner.RejectNewConnections();
    public void LogRejectedConnections() => _inner.LogRejectedConnections();
}
