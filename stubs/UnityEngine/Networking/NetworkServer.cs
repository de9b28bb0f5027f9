// Stand-in for the engine's networking (UNet) server: it opens a listening host on the active transport, polls it for
// connect/data/disconnect events (NetworkIdentity's static update), keeps the connections by id and hands received
// messages to the handlers registered for their type.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.Networking
{
    /// <summary>System message ids of the server and client (game messages are numbered after these).</summary>
    public enum EnumSystemMessageType : byte { Connect = 32, Disconnect = 33, Error = 34, Ready = 35, NotReady = 36, AddPlayer = 37, RemovePlayer = 38 }

    public delegate void MessageTypeErrorDelegate(int connectionId, byte msgType, byte lastKnownMsgType);
    public delegate void ReceivedMessageTypesDelegate(ArraySegment<byte> msgTypes, int connectionId);

    public static class NetworkServer
    {
        private static readonly Dictionary<byte, NetworkMessageDelegate> s_Handlers = new Dictionary<byte, NetworkMessageDelegate>();
        private static readonly List<NetworkConnection> s_Connections = new List<NetworkConnection>();
        private static readonly ReadOnlyCollection<NetworkConnection> s_ReadOnly = s_Connections.AsReadOnly();
        private static readonly byte[] s_Buffer = new byte[ushort.MaxValue];
        private static MessageTypeErrorDelegate s_TypeError;
        private static ReceivedMessageTypesDelegate s_ReceivedTypes;
        private static ConnectionConfig s_Config;
        private static int s_MaxConnections = 8;

        public static bool active { get; private set; }
        public static int serverHostId { get; private set; } = -1;
        public static HostTopology hostTopology { get; private set; }
        public static ReadOnlyCollection<NetworkConnection> connections => s_ReadOnly;

        public static void RegisterHandler(byte msgType, NetworkMessageDelegate handler) => s_Handlers[msgType] = handler;
        public static void UnregisterHandler(byte msgType) => s_Handlers.Remove(msgType);
        public static void RegisterMessageTypeErrorHandler(MessageTypeErrorDelegate handler) => s_TypeError = handler;
        public static void RegisterReceivedMessageTypesHandler(ReceivedMessageTypesDelegate handler) => s_ReceivedTypes = handler;

        public static bool Configure(ConnectionConfig config, int maxConnections)
        {
            s_Config = config;
            s_MaxConnections = maxConnections;
            hostTopology = new HostTopology(config, maxConnections);
            return true;
        }

        /// <summary>Opens the listening host on the given address and port; false if the transport refuses it.</summary>
        public static bool Listen(string ipAddress, int serverPort)
        {
            // Unlike UNet, no handlers for ready, add-player or command messages are registered
            // when listening starts, so only handlers added through RegisterHandler run.
            INetworkTransport transport = NetworkManager.activeTransport;
            if (!transport.IsStarted) transport.Init();
            hostTopology ??= new HostTopology(s_Config ?? new ConnectionConfig(), s_MaxConnections);
            serverHostId = transport.AddHost(hostTopology, serverPort, ipAddress);
            if (serverHostId == -1) return false;
            active = true;
            return true;
        }

        /// <summary>Takes every pending event off the listening host.</summary>
        internal static void Update()
        {
            // Only the transport is polled; UNet's server update also sends the changed state of
            // spawned objects, which this stub does not do.
            if (!active) return;
            INetworkTransport transport = NetworkManager.activeTransport;
            while (true)
            {
                NetworkEventType ev = transport.ReceiveFromHost(serverHostId, out int connectionId, out int channelId, s_Buffer, s_Buffer.Length, out int received, out byte error);
                if (ev == NetworkEventType.Nothing) return;
                if (error != 0 && ev != NetworkEventType.DisconnectEvent) Debug.LogError("[NetworkServer] transport error " + (NetworkError)error);
                switch (ev)
                {
                    case NetworkEventType.ConnectEvent: HandleConnect(transport, connectionId); break;
                    case NetworkEventType.DataEvent:
                        NetworkConnection conn = Find(connectionId);
                        if (conn != null) conn.TransportReceive(s_Buffer, received, channelId);
                        else Debug.LogError("[NetworkServer] data from unknown connection " + connectionId);
                        break;
                    case NetworkEventType.DisconnectEvent: HandleDisconnect(connectionId); break;
                }
            }
        }

        private static NetworkConnection Find(int connectionId) => connectionId >= 0 && connectionId < s_Connections.Count ? s_Connections[connectionId] : null;

        private static void HandleConnect(INetworkTransport transport, int connectionId)
        {
            transport.GetConnectionInfo(serverHostId, connectionId, out string address, out _, out _, out _, out _);
            var conn = new NetworkConnection();
            conn.Initialize(address, serverHostId, connectionId, hostTopology);
            conn.SetHandlers(s_Handlers);
            conn.SetMessageTypeHandlers(s_TypeError, s_ReceivedTypes);
            while (s_Connections.Count <= connectionId) s_Connections.Add(null);
            s_Connections[connectionId] = conn;
            conn.InvokeHandlerNoData((byte)EnumSystemMessageType.Connect);
        }

        private static void HandleDisconnect(int connectionId)
        {
            NetworkConnection conn = Find(connectionId);
            if (conn == null) return;
            conn.InvokeHandlerNoData((byte)EnumSystemMessageType.Disconnect);
            s_Connections[connectionId] = null;
            conn.Dispose();
        }

        /// <summary>Disconnects every connection and closes the listening host.</summary>
        public static void Shutdown()
        {
            if (!active) return;
            foreach (NetworkConnection conn in s_Connections) conn?.Disconnect();
            s_Connections.Clear();
            NetworkManager.activeTransport.RemoveHost(serverHostId);
            active = false;
            serverHostId = -1;
        }

        /// <summary>Forgets handlers and settings so a later Listen starts from nothing.</summary>
        public static void Reset()
        {
            // UNet's Reset shuts the transport down and starts it again; this one leaves the
            // active transport running and only clears the server's own handlers and settings.
            Shutdown();
            s_Handlers.Clear();
            s_TypeError = null;
            s_ReceivedTypes = null;
            s_Config = null;
            hostTopology = null;
        }
    }
}
