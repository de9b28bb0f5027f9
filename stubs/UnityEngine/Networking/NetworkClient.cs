// Stand-in for the engine's networking (UNet) client: it configures its host and connects through the active
// transport; it is connected once the transport reports the server's accept (a ConnectEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        private readonly Dictionary<byte, NetworkMessageDelegate> m_Handlers = new Dictionary<byte, NetworkMessageDelegate>();
        private Type m_ConnectionClass = typeof(NetworkConnection);
        private ConnectionConfig m_Config;
        private int m_HostId = -1;
        private MessageTypeErrorDelegate m_TypeError;
        private ReceivedMessageTypesDelegate m_ReceivedTypes;
        private static readonly List<NetworkClient> s_Clients = new List<NetworkClient>();

        /// <summary>Every client made and not yet shut down; a client is active while there is one.</summary>
        public static List<NetworkClient> allClients => s_Clients;
        public static bool active => s_Clients.Count > 0;

        public NetworkClient() => s_Clients.Add(this);
        private static readonly byte[] s_Buffer = new byte[ushort.MaxValue];

        public NetworkConnection connection { get; private set; }
        public HostTopology hostTopology { get; private set; }
        public bool isConnected { get; private set; }

        public void SetNetworkConnectionClass<T>() where T : NetworkConnection => m_ConnectionClass = typeof(T);
        public bool Configure(ConnectionConfig config, int maxConnections)
        {
            m_Config = config;
            hostTopology = new HostTopology(config, maxConnections);
            return true;
        }
        public void RegisterHandler(byte msgType, NetworkMessageDelegate handler)
        {
            m_Handlers[msgType] = handler;
            connection?.RegisterHandler(msgType, handler);
        }
        public void RegisterMessageTypeErrorHandler(MessageTypeErrorDelegate handler) => m_TypeError = handler;
        public void RegisterReceivedMessageTypesHandler(ReceivedMessageTypesDelegate handler) => m_ReceivedTypes = handler;
        public void UnregisterHandler(byte msgType)
        {
            m_Handlers.Remove(msgType);
            connection?.UnregisterHandler(msgType);
        }

        /// <summary>Opens a host on the transport and makes the connection object; it stays unconnected until the
        /// transport reports a connect.</summary>
        public void Connect(string serverIp, int serverPort)
        {
            INetworkTransport transport = NetworkManager.activeTransport;
            if (!transport.IsStarted) transport.Init();
            hostTopology ??= new HostTopology(m_Config ?? new ConnectionConfig(), 8);
            m_HostId = transport.AddHost(hostTopology, 0, null);
            // The server address goes to the transport exactly as given; Unity's
            // NetworkClient.Connect first resolves a host name through DNS before connecting.
            int connectionId = transport.Connect(m_HostId, serverIp, serverPort, 0, out _);
            connection = (NetworkConnection)Activator.CreateInstance(m_ConnectionClass);
            connection.Initialize(serverIp, m_HostId, connectionId, hostTopology);
            connection.SetHandlers(m_Handlers);
            connection.SetMessageTypeHandlers(m_TypeError, m_ReceivedTypes);
        }

        /// <summary>Takes every pending event off each connecting or connected client's host.</summary>
        internal static void UpdateClients()
        {
            foreach (NetworkClient client in s_Clients.ToArray()) client.Update();
        }

        private void Update()
        {
            INetworkTransport transport = NetworkManager.activeTransport;
            while (connection != null)
            {
                NetworkEventType ev = transport.ReceiveFromHost(m_HostId, out int connectionId, out int channelId, s_Buffer, s_Buffer.Length, out int received, out _);
                if (ev == NetworkEventType.Nothing) return;
                switch (ev)
                {
                    case NetworkEventType.ConnectEvent:
                        isConnected = true;
                        connection.InvokeHandlerNoData((byte)EnumSystemMessageType.Connect);
                        break;
                    case NetworkEventType.DataEvent:
                        connection.TransportReceive(s_Buffer, received, channelId);
                        break;
                    case NetworkEventType.DisconnectEvent:
                        isConnected = false;
                        connection.InvokeHandlerNoData((byte)EnumSystemMessageType.Disconnect);
                        break;
                }
            }
        }
        public void Disconnect()
        {
            isConnected = false;
            connection?.Disconnect();
            connection = null;
        }
        public void Shutdown()
        {
            Disconnect();
            if (m_HostId != -1) NetworkManager.activeTransport.RemoveHost(m_HostId);
            m_HostId = -1;
            s_Clients.Remove(this);
        }
        public int GetRTT()
        {
            if (connection == null) return 0;
            return NetworkManager.activeTransport.GetCurrentRTT(m_HostId, connection.connectionId, out _);
        }
    }
}
