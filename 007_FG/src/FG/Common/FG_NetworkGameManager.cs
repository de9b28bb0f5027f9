/*
 * Provides a host-side network manager with no transport, static LAN discovery helpers on the
 * active transport, and a scene object kept as a single persistent instance. HostServer builds a
 * FG_LoopbackNetworkManager, gives it server-side stats and a host message handler, and wraps it
 * in a NetworkRequest; if any step throws, it shuts the manager down and returns null. Bytes
 * coming from a LoopbackGameConnection are parsed into a game message and handed to the message
 * processor supplied at hosting time. The discovery methods share one static host id, so whichever
 * of broadcasting or listening starts first owns it and the other becomes a no-op.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine.Networking;
using MIVAREX.Utility;
using UnityEngine;
using System.Text;
using FallGuys.Player.Protocol;
using FallGuys.Player.Protocol.Client;

namespace FG.Common
{
    public class LocalPlayer
    {
    }

    /// <summary>
    /// Most overrides return constants: always host and connected, address localhost on port 0,
    /// zero RTT, loss, packet and queue counts. The setters ignore whatever is written.
    /// </summary>
    public class FG_LoopbackNetworkManager : FG_NetworkManager
    {
        /// <summary>
        /// Returns null when setup throws: the exception is logged as a warning and the partly
        /// built manager is shut down. Shutdown is safe at that point because connectionToServer is
        /// still null.
        /// </summary>
        public static FG_NetworkManager.NetworkRequest HostServer(INetworkMessageProcessor msgProc)
        {
            GDbg.assert(msgProc != null);
            FG_NetworkManager.NetworkRequest networkRequest = null;
            FG_LoopbackNetworkManager networkManager = new FG_LoopbackNetworkManager(msgProc);
            try
            {
                // Stats must exist before the handler is built, because the handler is given
                // _networkMessageStats. The true argument creates them as server stats.
                networkManager.CreateNetworkStats(true);
                networkManager.NetMsgHandler = new UnityNetworkMessageHandler(isHost: true, null, msgProc, networkManager._networkMessageStats);
                networkRequest = new FG_NetworkManager.NetworkRequest(networkManager);
            }
            catch (Exception e)
            {
                Debug.LogWarning("HostServer error - " + e.Message);
            }
            if (networkRequest == null)
            {
                networkManager.Shutdown();
                networkManager = null;
            }
            else
            {
                // The connection and local players are created only when setup succeeded.
                networkManager.connectionToServer = new LoopbackGameConnection(networkManager);
                // Adds one LocalPlayer per joystick Rewired reports at hosting time; with no
                // joysticks the list stays empty.
                foreach (var joystick in Rewired.ReInput.controllers.GetJoysticks())
                {
                    LocalPlayer localPlayer = new LocalPlayer();
                    networkManager.LocalPlayers.Add(localPlayer);
                }
            }
            return networkRequest;
        }

        public List<LocalPlayer> LocalPlayers { get; set; } = new List<LocalPlayer>();

        /// <summary>
        /// Private, so instances come only from HostServer. The NetworkMessage and its reader are
        /// built once and reused for every incoming message.
        /// </summary>
        private FG_LoopbackNetworkManager(INetworkMessageProcessor msgProc)
        {
            _msgProc = msgProc;
            _netMsg = new NetworkMessage();
            _netMsg.reader = new NetworkReader(new byte[0]);
        }

        public override bool IsHost
        {
            get { return true; }
            set { }
        }

        public override string HostIPAddr
        {
            get { return "localhost"; }
            set { }
        }

        public override int HostPortNo
        {
            get { return 0; }
            set { }
        }

        public override bool IsConnected
        {
            get { return true; }
        }

        public override float RTT
        {
            get { return 0; }
        }

        public override int PacketLost
        {
            get { return 0; }
        }

        public override int PacketSent
        {
            get { return 0; }
        }

        public override int TotalIncomingMessageQueueSize
        {
            get { return 0; }
        }

        public override int MaxIncomingTransportMessageQueueSize
        {
            get { return 0; }
        }

        /// <summary>
        /// TotalMessagesSent and TotalMessagesReceived read _networkMessageStats, so this needs
        /// CreateNetworkStats to have run, which HostServer does.
        /// </summary>
        public override void LogMetrics()
        {
            string strMetricInfo = string.Format("Networking Metrics after  {0}s of operation: \n", Time.realtimeSinceStartup) +
                string.Format("    Messages Sent:                         {0}\n", TotalMessagesSent) +
                string.Format("    Messages Received:                     {0}\n", TotalMessagesReceived) +
                string.Format("    Max Transport Message Queue Size (In): {0}\n", MaxIncomingTransportMessageQueueSize);
            Debug.Log(strMetricInfo);
        }

        public override void LogMovementMessageAges()
        {
        }

        /// <summary>
        /// Returns all-zero figures with Disconnected quality.
        /// </summary>
        public override NetworkInfo GetNetworkInfo()
        {
            NetworkInfo result = new NetworkInfo();
            result.Reset();
            return result;
        }

        /// <summary>
        /// Ends the loopback connection with a graceful reason when one exists; does nothing
        /// otherwise.
        /// </summary>
        public override void Shutdown()
        {
            if (connectionToServer != null)
            {
                connectionToServer.Disconnect(EnumDisconnectReasonForced.ClientDisconnectingGracefully);
            }
        }

        /// <summary>
        /// The first byte is the message ID and the rest is the message body. For example byte 60
        /// maps to enum value 3 through GetMessageType. The shared _netMsg reader is overwritten on
        /// each call, so one message must be handed on before the next arrives.
        /// </summary>
        internal void ReceiveMessageFromLoopbackConnection(LoopbackGameConnection loopbackGameConnection, byte[] msg)
        {
            GDbg.assert(msg != null);

            _netMsg.reader.Replace(msg);
            _netMsg.msgType = _netMsg.reader.ReadByte();

            GameMessageBase gameMessage;
            GameMessageFactory.TryCreateMessageFromReader(FG_NetworkManager.GetMessageType(_netMsg.msgType), _netMsg.reader, out gameMessage);

            _msgProc.processMessage(loopbackGameConnection, gameMessage);
        }

        private NetworkMessageDelegate _onServerConnected;
        private NetworkMessageDelegate _onServerDisconnected;
        private NetworkMessageDelegate _onServerError;
        private NetworkMessageDelegate _onServerAddPlayer;
        private NetworkMessageDelegate _onServerRemovePlayer;
        private GameConnection connectionToServer = null;
        private NetworkMessage _netMsg = null;
    }

    public static class FG_NetworkDiscovery
    {
        public const int LanBroadcastPort = 54333;

        public const int DiscoveryKey = 245634;
        public const int DiscoveryVersion = 1;
        public const int DiscoverySubversion = 1;

        /// <summary>
        /// Returns at once if a discovery host already exists, whether it was made here or by
        /// StartListeningForDiscoveryBroadcasts. Otherwise it adds a host with one unreliable
        /// channel and starts sending the UTF-8 payload once every second.
        /// </summary>
        public static void StartBroadcastingForDiscovery()
        {
            if (m_DiscoveryHostId != -1)
            {
                return;
            }

            ConnectionConfig cc = new ConnectionConfig();
            cc.AddChannel(QosType.Unreliable);
            HostTopology hc = new HostTopology(cc, 150);

            m_DiscoveryHostId = NetworkManager.activeTransport.AddHost(hc, 0, null);

            byte err;
            byte[] data = Encoding.UTF8.GetBytes("FallGuysServer");
            int interval = 1000; // milliseconds

            NetworkManager.activeTransport.StartBroadcastDiscovery(m_DiscoveryHostId, LanBroadcastPort, DiscoveryKey, DiscoveryVersion, DiscoverySubversion, data, data.Length, interval, out err);
        }

        /// <summary>
        /// Unlike broadcasting, this initialises the transport first, then binds a one-connection
        /// host to LanBroadcastPort. It sets the key, version and subversion that incoming
        /// broadcasts are checked against.
        /// </summary>
        public static void StartListeningForDiscoveryBroadcasts()
        {
            if (m_DiscoveryHostId != -1)
            {
            }
            else
            {
                NetworkManager.activeTransport.Init();

                ConnectionConfig cc = new ConnectionConfig();
                cc.AddChannel(QosType.Unreliable);
                HostTopology hc = new HostTopology(cc, 1);

                m_DiscoveryHostId = NetworkManager.activeTransport.AddHost(hc, LanBroadcastPort, null);

                byte err;
                NetworkManager.activeTransport.SetBroadcastCredentials(m_DiscoveryHostId, DiscoveryKey, DiscoveryVersion, DiscoverySubversion, out err);
            }
        }

        /// <summary>
        /// Holds the address of the most recent sender found; CheckForDiscoveryBroadcasts also
        /// returns it.
        /// </summary>
        static string senderAddr;

        /// <summary>
        /// Drains events from the discovery host until the first broadcast or until the transport
        /// reports Nothing. Non-broadcast events are discarded. It returns the first sender's
        /// address, or null when none is queued.
        /// </summary>
        public static string CheckForDiscoveryBroadcasts()
        {
            NetworkEventType recData;
            do
            {
                int recConnectionId;
                int recChannelId;
                byte err;

                byte[] tempRecBuffer = new byte[k_MaxBroadcastMsgSize + 1];
                recData = NetworkManager.activeTransport.ReceiveFromHost(m_DiscoveryHostId, out recConnectionId, out recChannelId, tempRecBuffer, k_MaxBroadcastMsgSize, out int recvSize, out err);
                if (recData == NetworkEventType.BroadcastEvent)
                {
                    NetworkManager.activeTransport.GetBroadcastConnectionMessage(m_DiscoveryHostId, tempRecBuffer, k_MaxBroadcastMsgSize, out recvSize, out err);
                    NetworkManager.activeTransport.GetBroadcastConnectionInfo(m_DiscoveryHostId, out senderAddr, out int senderPort, out err);
                    return senderAddr;
                }
            } while (recData != NetworkEventType.Nothing);
            return null;
        }

        public static void StopListeningForDiscoveryBroadcasts()
        {
        }

        /// <summary>
        /// -1 means no discovery host has been added yet; both start methods test for it.
        /// </summary>
        static int m_DiscoveryHostId = -1;
        static int k_MaxBroadcastMsgSize = 1024;
    }

    /// <summary>
    /// pCreateLocalObject sets the single instance and OnDestroy clears it; getLocalInstance
    /// returns whichever is current.
    /// </summary>
    public class FG_NetworkGame : MonoBehaviour
    {
        // Static methods
        public static FG_NetworkGame getLocalInstance()
        {
            return _pLocalInstance;
        }

        /// <summary>
        /// Asserts that no instance exists yet. It creates the object, keeps it across scene loads
        /// and registers it before resetting globals. BootstrapNetworkObjects calls it only when
        /// getLocalInstance returns null.
        /// </summary>
        public static FG_NetworkGame pCreateLocalObject()
        {
            GDbg.assert(_pLocalInstance == null);

            GameObject gameObj = new GameObject("FG_NetworkGame");
            GDbg.assert(gameObj != null);

            FG_NetworkGame game = gameObj.AddComponent<FG_NetworkGame>();
            GDbg.assert(game != null);

            // Do not destroy this object when we switch scenes since it's how we can control
            // when the game is actually reset.
            GameObject.DontDestroyOnLoad(game.gameObject);

            GDbg.assert(_pLocalInstance == null);
            _pLocalInstance = game;

            _resetGlobals();
            return game;
        }

        // Statics
        private static FG_NetworkGame _pLocalInstance;

        // MonoBehavior implementations
        void Start()
        {
        }

        /// <summary>
        /// Clears the static only if this object is the registered one, so destroying any other
        /// copy leaves the registered instance in place.
        /// </summary>
        void OnDestroy()
        {
            if (_pLocalInstance == this)
            {
                _pLocalInstance = null;
            }
        }

        // FG_NetworkGame methods
        public void prepareForShutdown()
        {
        }

        private static void _resetGlobals()
        {
        }
    }
}
