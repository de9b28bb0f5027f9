// Stand-in for the engine's networking (UNet) default transport, carried over UDP on this machine: each host is a
// UDP socket; a connect is a request the other host accepts (asked again each ConnectTimeout, given up after
// MaxConnectionAttempt tries with a Timeout disconnect), data goes out as [kind][channel][bytes], and a host's
// connect, data and disconnect events are read off its socket when the host is polled (ReceiveFromHost).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
    internal sealed class DefaultNetworkTransport : INetworkTransport
    {
        private const byte ConnectRequest = 1, ConnectAccept = 2, Data = 3, DisconnectNote = 4;

        private sealed class Link
        {
            public IPEndPoint Remote;
            public bool Connected;
            public int Attempts;
            public long NextAttemptMs;
        }

        private sealed class Host
        {
            public Socket Socket;
            public HostTopology Topology;
            public int NextConnectionId = 1;
            public readonly Dictionary<int, Link> Links = new Dictionary<int, Link>();
            public readonly Queue<(NetworkEventType Type, int ConnectionId, int ChannelId, byte[] Bytes, NetworkError Error)> Events =
                new Queue<(NetworkEventType, int, int, byte[], NetworkError)>();
        }

        private readonly Dictionary<int, Host> m_Hosts = new Dictionary<int, Host>();
        private readonly byte[] m_Datagram = new byte[ushort.MaxValue];
        private readonly Stopwatch m_Clock = Stopwatch.StartNew();
        private int m_NextHost;
        private int m_Sent, m_SentBytes, m_Received;
        private bool m_Accepting = true;

        public bool IsStarted { get; private set; }
        public void Init() => IsStarted = true;

        public void Shutdown()
        {
            foreach (Host host in m_Hosts.Values) host.Socket.Dispose();
            m_Hosts.Clear();
            IsStarted = false;
        }

        /// <summary>Binds a UDP socket on the address (any when none) and port (a free one when 0); -1 when it can't.</summary>
        public int AddHost(HostTopology topology, int port, string ip)
        {
            if (!IsStarted) return -1;
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                socket.Bind(new IPEndPoint(string.IsNullOrEmpty(ip) ? IPAddress.Any : IPAddress.Parse(ip), port));
            }
            catch (Exception e) when (e is SocketException || e is FormatException)
            {
                socket.Dispose();
                Debug.LogError($"[NetworkTransport] cannot open a host on {ip}:{port}: {e.Message}");
                return -1;
            }
            m_Hosts[m_NextHost] = new Host { Socket = socket, Topology = topology };
            return m_NextHost++;
        }

        public bool RemoveHost(int hostId)
        {
            if (!m_Hosts.Remove(hostId, out Host host)) return false;
            host.Socket.Dispose();
            return true;
        }

        public int Connect(int hostId, string address, int port, int exceptionConnectionId, out byte error)
        {
            if (!m_Hosts.TryGetValue(hostId, out Host host)) { error = (byte)NetworkError.WrongHost; return -1; }
            IPAddress ip;
            try
            {
                ip = Dns.GetHostAddresses(address).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            }
            catch (SocketException)
            {
                ip = null;
            }
            if (ip == null) { error = (byte)NetworkError.DNSFailure; return -1; }
            int connectionId = host.NextConnectionId++;
            host.Links[connectionId] = new Link { Remote = new IPEndPoint(ip, port) };
            error = (byte)NetworkError.Ok;
            return connectionId;
        }

        public bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error)
        {
            if (!TryGetLink(hostId, connectionId, out Host host, out Link link, out error) || !link.Connected)
            {
                error = (byte)NetworkError.WrongConnection;
                return false;
            }
            // Every channel goes out as one plain datagram that is never resent, reordered or
            // split, whatever quality of service the topology gives that channel, unlike the
            // engine's transport. The channel id is also cut to one byte.
            var packet = new byte[size + 2];
            packet[0] = Data;
            packet[1] = (byte)channelId;
            Array.Copy(buffer, 0, packet, 2, size);
            SendTo(host, link.Remote, packet);
            m_Sent++;
            m_SentBytes += size;
            return true;
        }

        public bool Disconnect(int hostId, int connectionId, out byte error)
        {
            if (!TryGetLink(hostId, connectionId, out Host host, out Link link, out error)) return false;
            if (link.Connected) SendTo(host, link.Remote, new[] { DisconnectNote });
            host.Links.Remove(connectionId);
            return true;
        }

        public NetworkEventType ReceiveFromHost(int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
        {
            connectionId = channelId = receivedSize = 0;
            if (!m_Hosts.TryGetValue(hostId, out Host host)) { error = (byte)NetworkError.WrongHost; return NetworkEventType.Nothing; }
            Pump(host);
            error = (byte)NetworkError.Ok;
            if (host.Events.Count == 0) return NetworkEventType.Nothing;
            var ev = host.Events.Dequeue();
            connectionId = ev.ConnectionId;
            channelId = ev.ChannelId;
            error = (byte)ev.Error;
            if (ev.Bytes != null)
            {
                if (ev.Bytes.Length > bufferSize) { error = (byte)NetworkError.MessageToLong; return ev.Type; }
                Array.Copy(ev.Bytes, buffer, ev.Bytes.Length);
                receivedSize = ev.Bytes.Length;
            }
            return ev.Type;
        }

        /// <summary>Reads every datagram waiting on the host's socket into events, and asks again (or gives up) for connects not yet accepted.</summary>
        private void Pump(Host host)
        {
            EndPoint from = new IPEndPoint(IPAddress.Any, 0);
            while (host.Socket.Available > 0)
            {
                int size;
                try
                {
                    size = host.Socket.ReceiveFrom(m_Datagram, ref from);
                }
                catch (SocketException)
                {
                    continue; // a port with nothing on it, reported back by some systems
                }
                if (size > 0) Handle(host, (IPEndPoint)from, size);
            }

            ConnectionConfig config = host.Topology.DefaultConfig;
            foreach (var pair in host.Links.Where(l => !l.Value.Connected).ToArray())
            {
                Link link = pair.Value;
                if (m_Clock.ElapsedMilliseconds < link.NextAttemptMs) continue;
                if (link.Attempts >= config.MaxConnectionAttempt)
                {
                    host.Links.Remove(pair.Key);
                    host.Events.Enqueue((NetworkEventType.DisconnectEvent, pair.Key, 0, null, NetworkError.Timeout));
                    continue;
                }
                link.Attempts++;
                link.NextAttemptMs = m_Clock.ElapsedMilliseconds + config.ConnectTimeout;
                SendTo(host, link.Remote, new[] { ConnectRequest });
            }
        }

        private void Handle(Host host, IPEndPoint from, int size)
        {
            var known = host.Links.FirstOrDefault(l => l.Value.Remote.Equals(from));
            int connectionId = known.Key;
            Link link = known.Value;
            switch (m_Datagram[0])
            {
                case ConnectRequest:
                    if (link == null)
                    {
                        if (!m_Accepting || host.Links.Count >= host.Topology.MaxDefaultConnections) return;
                        connectionId = host.NextConnectionId++;
                        host.Links[connectionId] = new Link { Remote = from, Connected = true };
                        host.Events.Enqueue((NetworkEventType.ConnectEvent, connectionId, 0, null, NetworkError.Ok));
                    }
                    SendTo(host, from, new[] { ConnectAccept }); // again for a repeated request: the first answer may be lost
                    break;
                case ConnectAccept:
                    if (link == null || link.Connected) return;
                    link.Connected = true;
                    host.Events.Enqueue((NetworkEventType.ConnectEvent, connectionId, 0, null, NetworkError.Ok));
                    break;
                case Data:
                    if (link == null || !link.Connected || size < 2) return;
                    m_Received++;
                    host.Events.Enqueue((NetworkEventType.DataEvent, connectionId, m_Datagram[1], m_Datagram.AsSpan(2, size - 2).ToArray(), NetworkError.Ok));
                    break;
                case DisconnectNote:
                    if (link == null) return;
                    host.Links.Remove(connectionId);
                    host.Events.Enqueue((NetworkEventType.DisconnectEvent, connectionId, 0, null, NetworkError.Ok));
                    break;
            }
        }

        private static void SendTo(Host host, IPEndPoint to, byte[] packet)
        {
            try
            {
                host.Socket.SendTo(packet, to);
            }
            catch (SocketException e)
            {
                Debug.LogWarning($"[NetworkTransport] send to {to} failed: {e.SocketErrorCode}");
            }
        }

        private bool TryGetLink(int hostId, int connectionId, out Host host, out Link link, out byte error)
        {
            link = null;
            if (!m_Hosts.TryGetValue(hostId, out host)) { error = (byte)NetworkError.WrongHost; return false; }
            if (!host.Links.TryGetValue(connectionId, out link)) { error = (byte)NetworkError.WrongConnection; return false; }
            error = (byte)NetworkError.Ok;
            return true;
        }

        private int Known(int hostId, int connectionId, out byte error)
        {
            TryGetLink(hostId, connectionId, out _, out _, out error);
            return 0;
        }

        public bool StartBroadcastDiscovery(int hostId, int broadcastPort, int key, int version, int subversion, byte[] buffer, int size, int timeout, out byte error)
        {
            // Only the host id is checked and nothing is broadcast, so discovery here never finds
            // a server, unlike the engine's transport, which broadcasts on the given port.
            error = (byte)(m_Hosts.ContainsKey(hostId) ? NetworkError.Ok : NetworkError.WrongHost);
            return error == 0;
        }
        public bool SetBroadcastCredentials(int hostId, int key, int version, int subversion, out byte error) => StartBroadcastDiscovery(hostId, 0, key, version, subversion, null, 0, 0, out error);
        /// <summary>
        /// These two calls always report WrongOperation with empty results, where the engine hands
        /// back the last broadcast received.
        /// </summary>
        public void GetBroadcastConnectionMessage(int hostId, byte[] buffer, int bufferSize, out int receivedSize, out byte error) { receivedSize = 0; error = (byte)NetworkError.WrongOperation; }
        public void GetBroadcastConnectionInfo(int hostId, out string address, out int port, out byte error) { address = string.Empty; port = 0; error = (byte)NetworkError.WrongOperation; }
        public void GetConnectionInfo(int hostId, int connectionId, out string address, out int port, out NetworkID network, out NodeID dstNode, out byte error)
        {
            network = NetworkID.Invalid;
            dstNode = NodeID.Invalid;
            bool known = TryGetLink(hostId, connectionId, out _, out Link link, out error);
            address = known ? link.Remote.Address.ToString() : string.Empty;
            port = known ? link.Remote.Port : 0;
        }
        // Nothing is lost or resent on this machine: no loss, no jitter, no acks waiting, a round trip of (nearly) nothing.
        public int GetCurrentRTT(int hostId, int connectionId, out byte error) => Known(hostId, connectionId, out error);
        public int GetIncomingPacketLossCount(int hostId, int connectionId, out byte error) => Known(hostId, connectionId, out error);
        public int GetOutgoingPacketNetworkLossPercent(int hostId, int connectionId, ref byte error) => Known(hostId, connectionId, out error);
        public int GetJitteringPacketCount(int hostId, int connectionId, ref byte error) => Known(hostId, connectionId, out error);
        public int GetAckBufferCount(int hostId, int connectionId, ref byte error) => Known(hostId, connectionId, out error);
        public int GetMaxAllowedBandwidth(int hostId, int connectionId, out byte error) { Known(hostId, connectionId, out error); return int.MaxValue; }
        public int GetIncomingMessageQueueSize(int hostId, out byte error)
        {
            error = (byte)(m_Hosts.ContainsKey(hostId) ? NetworkError.Ok : NetworkError.WrongHost);
            return m_Hosts.TryGetValue(hostId, out Host host) ? host.Events.Count : 0;
        }
        /// <summary>
        /// This is always 0, since each send goes straight to the socket and nothing is queued,
        /// unlike the engine's transport.
        /// </summary>
        public int GetOutgoingMessageQueueSize(int hostId, out byte error) { error = (byte)(m_Hosts.ContainsKey(hostId) ? NetworkError.Ok : NetworkError.WrongHost); return 0; }
        public int GetOutgoingPacketCount() => m_Sent;
        public int GetOutgoingFullBytesCount() => m_SentBytes;
        public int GetOutgoingMessageCount() => m_Sent;
        public int GetIncomingPacketCountForAllHosts() => m_Received;
        /// <summary>
        /// This is always 0, because datagrams that the socket drops are not counted here.
        /// </summary>
        public int GetIncomingPacketDropCountForAllHosts() => 0;
        public int GetNetworkTimestamp() => (int)(Time.realtimeSinceStartup * 1000f);
        public void AcceptNewConnections() => m_Accepting = true;
        public void RejectNewConnections() => m_Accepting = false;
        public void LogRejectedConnections() { if (!m_Accepting) Debug.Log("[NetworkTransport] new connections are being rejected"); }
    }
}
