// Stand-in for the engine's networking (UNet) client: it configures its host and connects through the active
// transport; the default transport has no network, so a connect never completes.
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
        public void UnregisterHandler(byte msgType)
        {
            m_Handlers.Remove(msgType);
            connection?.UnregisterHandler(msgType);
        }

        /// <summary>Opens a host on the transport and makes the connection object; it stays unconnected until the
        /// transport reports a connect, which the default transport never does.</summary>
        public void Connect(string serverIp, int serverPort)
        {
            INetworkTransport transport = NetworkManager.activeTransport;
            if (!transport.IsStarted) transport.Init();
            hostTopology ??= new HostTopology(m_Config ?? new ConnectionConfig(), 8);
            m_HostId = transport.AddHost(hostTopology, 0, null);
            connection = (NetworkConnection)Activator.CreateInstance(m_ConnectionClass);
            connection.Initialize(serverIp, m_HostId, -1, hostTopology);
            connection.SetHandlers(m_Handlers);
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
            m_HostId = -1;
        }
        public int GetRTT()
        {
            if (connection == null) return 0;
            return NetworkManager.activeTransport.GetCurrentRTT(m_HostId, connection.connectionId, out _);
        }
    }
}
