/*
 * Sets up and runs the game's network layer over Unity's networking, as either a host that listens
 * for many clients or a client that joins one host. HostServer and JoinServer are the only ways to
 * build an instance. Each builds a connection config, registers system and game-message handlers,
 * and creates the message handler object, then starts listening or connecting. Transport events
 * then arrive through the OnServer* and OnClient* handlers, which create or remove GameConnection
 * objects and pass game messages to NetMsgHandler. Connection-quality stats are gathered in
 * GetNetworkInfo and rated against ping and packet-loss thresholds. Shutdown tears down the client
 * or server, the transport and the network clock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using MIVAREX.Utility;
using System.Collections.ObjectModel;
using FG.Common.CMS;

namespace FG.Common
{
    public class FG_UnityInternetNetworkManager : FG_NetworkManager
    {
        #region Network dev tools variables

        /// <summary>
        /// Holds running totals of ping and outgoing packet-loss samples plus a sample count, so
        /// that one reporting period can be turned into averages. Averages use integer division:
        /// AddData(60, 2) then AddData(40, 4) gives ping 100/2 = 50 and loss 6/2 = 3.
        /// </summary>
        public struct NetQualityAccumulator
        {
            /// <summary>
            /// Counts the AddData calls since the last Reset and is the divisor for both averages.
            /// </summary>
            private int _numEntries;
            private int _ping;
            private int _outPacketLossPercent;

            /// <summary>
            /// Only adds to the totals; nothing is averaged until GetAvgPing or
            /// GetAvgOutPacketLossPercent is called.
            /// </summary>
            public void AddData(int ping, int outPacketLossPercent)
            {
                _numEntries += 1;
                _ping += ping;
                _outPacketLossPercent += outPacketLossPercent;
            }

            public void Reset()
            {
                _numEntries = 0;
                _ping = 0;
                _outPacketLossPercent = 0;
            }

            /// <summary>
            /// Truncates toward zero, so samples of 10 and 11 ms average to 21/2 = 10.
            /// </summary>
            public int GetAvgPing()
            {
                return _ping / _numEntries;
            }

            public int GetAvgOutPacketLossPercent()
            {
                return _outPacketLossPercent / _numEntries;
            }
        }

        /// <summary>
        /// Added to the averaged ping in CalculateNetQuality after averaging and before the
        /// threshold checks. With default thresholds, an average of 40 ms plus 20 extra gives 60,
        /// which rates Medium instead of Good.
        /// </summary>
        public static int DebugExtraPing { get; set; }

        /// <summary>
        /// Added to the averaged outgoing packet-loss percent in CalculateNetQuality before rating.
        /// An average of 3 plus 5 gives 8, which fails the Good limit of 5 and falls through to
        /// Medium.
        /// </summary>
        public static int DebugExtraPktLoss { get; set; }

        /// <summary>
        /// When true, CalculateNetQuality logs the chosen rating and the adjusted ping and loss
        /// values each time it runs.
        /// </summary>
        public static bool DebugShowConnectionQualityLogs { get; set; }

        #endregion

        #region Defined in INetworkManager
        /// <summary>
        /// Set by the constructor; the host passes it to NetworkServer.Listen and the client to
        /// NetworkClient.Connect.
        /// </summary>
        public override string HostIPAddr { get; set; }

        public override int HostPortNo { get; set; }

        /// <summary>
        /// Chooses the host or client branch in almost every member below, and decides whether
        /// Shutdown tears down NetworkServer.
        /// </summary>
        public override bool IsHost { get; set; }

        /// <summary>
        /// Recomputes the state on each read: a host counts as connected while NetworkServer is
        /// active, and a client while its NetworkClient reports connected. A client with no
        /// NetworkClient reads as false.
        /// </summary>
        public override bool IsConnected
        {
            get
            {
                // update and return _isConnected
                bool newIsConnected = false;
                if (IsHost)
                {
                    newIsConnected = NetworkServer.active;
                }
                else if (_client != null)
                {
                    newIsConnected = _client.isConnected;
                }

                // Runs HandleConnection only on a false-to-true change, so its checks run once for
                // each new connection and not on every read.
                if (newIsConnected && !_isConnected)
                {
                    HandleConnection();
                }

                _isConnected = newIsConnected;
                return _isConnected;
            }
        }


        /// <summary>
        /// Reads the transport's incoming queue length for the server host, or for the client's
        /// host when not serving. It returns -1 when the transport reports an error code and -2
        /// when any exception is thrown, for example when no client exists.
        /// </summary>
        public override int TotalIncomingMessageQueueSize
        {
            get
            {
                try
                {
                    int queueSize = 0;
                    byte error = 0;
                    if(NetworkServer.active)
                    {
                        // NetworkServer.active is checked here rather than IsHost, so an instance
                        // whose server is no longer active reads from the client connection
                        // instead.
                        queueSize = NetworkManager.activeTransport.GetIncomingMessageQueueSize(NetworkServer.serverHostId, out error);
                    }
                    else
                    {
                        queueSize = NetworkManager.activeTransport.GetIncomingMessageQueueSize(_client.connection.hostId, out error);
                    }

                    // NetworkError.Ok is zero, so any nonzero error byte from the transport
                    // becomes -1.
                    NetworkError effort = (NetworkError)error;
                    if(effort != NetworkError.Ok)
                    {
                        return -1;
                    }

                    return queueSize;
                }
                catch (Exception ex)
                {
                    return -2;
                }
            }
        }

        /// <summary>
        /// Peak incoming queue length, updated only in RegisterReceivedMessageTypes, so it stays 0
        /// until messages have been received.
        /// </summary>
        public override int MaxIncomingTransportMessageQueueSize
        {
            get
            {
                return _maxIncomingMessageQueueSize;
            }
        }

        /// <summary>
        /// Creates a host instance, configures NetworkServer and starts listening on the given
        /// address and port. It returns a NetworkRequest wrapping the instance on success, or null
        /// after shutting the half-built instance down when Listen fails or any step throws.
        /// </summary>
        public static NetworkRequest HostServer(string hostIPAddress, int hostPortNumber, INetworkMessageProcessor messageProcessor)
        {
            GDbg.assert(messageProcessor != null, "Message processor was null");

            NetworkRequest request = null;
            // The transport is chosen before the connection config is built and before any
            // NetworkServer call below.
            SetNetworkTransportType();
            FG_UnityInternetNetworkManager internetNetwork = new FG_UnityInternetNetworkManager(hostIPAddress, hostPortNumber, true, messageProcessor);

            try
            {
                // Creates _connectionConfig and the channel IDs and loads the quality thresholds;
                // Configure below needs _connectionConfig to exist.
                internetNetwork.InitialiseConnectionConfig();

                // set up the server network handlers
                NetworkServer.RegisterHandler((byte)EnumSystemMessageType.Connect, internetNetwork.OnServerConnected);
                NetworkServer.RegisterHandler((byte)EnumSystemMessageType.Disconnect, internetNetwork.OnServerDisconnected);
                NetworkServer.RegisterHandler((byte)EnumSystemMessageType.Error, internetNetwork.OnServerError);
                NetworkServer.RegisterHandler((byte)EnumSystemMessageType.AddPlayer, internetNetwork.OnServerAddPlayer);
                NetworkServer.RegisterHandler((byte)EnumSystemMessageType.RemovePlayer, internetNetwork.OnServerRemovePlayer);

                // register all the discrete game messages the game uses
                foreach (EnumGameMessageType gameMessageType in Enum.GetValues(typeof(EnumGameMessageType)))
                {
                    NetworkServer.RegisterHandler(GetMessageID(gameMessageType), internetNetwork.ServerHandleMessageReceived);
                }

                // Message IDs with no handler go to HandleMessageTypeError, which counts them as
                // serialisation errors on that connection.
                NetworkServer.RegisterMessageTypeErrorHandler(internetNetwork.HandleMessageTypeError);
                // Each batch of received message types is passed to RegisterReceivedMessageTypes,
                // which also records the peak incoming queue size.
                NetworkServer.RegisterReceivedMessageTypesHandler(internetNetwork.RegisterReceivedMessageTypes);

                // initialise the network stats mechanism
                internetNetwork.CreateNetworkStats(true);

                // create the message handler object
                internetNetwork.NetMsgHandler = new UnityNetworkMessageHandler(internetNetwork.IsHost, null, messageProcessor, internetNetwork._networkMessageStats);

                // The second argument to NetworkServer.Configure is the maximum connection count,
                // here 200; both message pools are then raised to 65535 entries.
                NetworkServer.Configure(internetNetwork._connectionConfig, 200);
                NetworkServer.hostTopology.SentMessagePoolSize = ushort.MaxValue;
                NetworkServer.hostTopology.ReceivedMessagePoolSize = ushort.MaxValue;

                // Listen returns false when binding fails, which leaves request null and triggers
                // the shutdown below.
                bool listenToBound = NetworkServer.Listen(internetNetwork.HostIPAddr, internetNetwork.HostPortNo);

                if (listenToBound)
                {
                    // The update method is looked up only after a successful bind;
                    // PerformManualUNetStaticUpdate depends on this lookup having run.
                    FindInternalUNetStaticUpdateMethod();
                    request =  new NetworkRequest(internetNetwork);
                }

                // Reached whether or not Listen bound; if it did not, the Shutdown below also
                // calls ThreadedNetworkTime.Shutdown.
                ThreadedNetworkTime.Init();
            }
            catch (Exception ex)
            {
                Debug.LogWarning("HostServer error - " + ex.Message);
            }

            // A null request means failure, so Shutdown undoes whatever was set up and null is
            // returned to the caller.
            if (request == null)
            {
                internetNetwork.Shutdown();
                internetNetwork = null;
            }
            
            return request;
        }

        /// <summary>
        /// Creates a client instance, configures a NetworkClient and starts connecting to the host.
        /// The request is returned as soon as Connect is issued; the server's GameConnection is
        /// created later, in OnClientConnected. Unlike HostServer, this method does not call
        /// SetNetworkTransportType.
        /// </summary>
        public static NetworkRequest JoinServer(string hostIPAddr, int hostPortNumber, INetworkMessageProcessor messageProcessor, CommonConfig commonConfig)
        {
            GDbg.assert(messageProcessor != null, "Message processor was null");

            NetworkRequest request = null;
            FG_UnityInternetNetworkManager internetNetwork = new FG_UnityInternetNetworkManager(hostIPAddr, hostPortNumber, false, messageProcessor);

            try
            {
                internetNetwork.InitialiseConnectionConfig();
                // Overrides two of the shared config values for clients only: SendDelay stays 0,
                // and MinUpdateTimeout drops from 10 to 1.
                internetNetwork._connectionConfig.SendDelay = 0;
                internetNetwork._connectionConfig.MinUpdateTimeout = 1;

                // create a client and connect to the server port
                internetNetwork._client = new NetworkClient();
                // The connection class is set to MetricNetworkConnection so that GetNetworkInfo
                // can read byte totals from the client's connection.
                internetNetwork._client.SetNetworkConnectionClass<MetricNetworkConnection>();

                // A client needs only one connection, so the connection limit is 1.
                internetNetwork._client.Configure(internetNetwork._connectionConfig, 1);
                internetNetwork._client.hostTopology.SentMessagePoolSize = ushort.MaxValue;
                internetNetwork._client.hostTopology.ReceivedMessagePoolSize = ushort.MaxValue;

                // Only Connect, Disconnect and Error are registered on the client; AddPlayer and
                // RemovePlayer exist only on the server side.
                internetNetwork._client.RegisterHandler((byte)EnumSystemMessageType.Connect, internetNetwork.OnClientConnected);
                internetNetwork._client.RegisterHandler((byte)EnumSystemMessageType.Disconnect, internetNetwork.OnClientDisconnected);
                internetNetwork._client.RegisterHandler((byte)EnumSystemMessageType.Error, internetNetwork.OnClientError);

                // register all the discrete game messages the game uses
                foreach (EnumGameMessageType gameMessageType in Enum.GetValues(typeof(EnumGameMessageType)))
                {
                    internetNetwork._client.RegisterHandler(GetMessageID(gameMessageType), internetNetwork.ClientHandleMessageReceived);
                }

                internetNetwork._client.RegisterMessageTypeErrorHandler(internetNetwork.HandleMessageTypeError);
                internetNetwork._client.RegisterReceivedMessageTypesHandler(internetNetwork.RegisterReceivedMessageTypes);

                // initialise the network stats mechanism
                internetNetwork.CreateNetworkStats(false);

                // create the message handler object
                internetNetwork.NetMsgHandler = new UnityNetworkMessageHandler(internetNetwork.IsHost, internetNetwork._client, messageProcessor, internetNetwork._networkMessageStats);

                // HostIPAddr and HostPortNo come from the constructor arguments.
                internetNetwork._client.Connect(internetNetwork.HostIPAddr, internetNetwork.HostPortNo);
                request = new NetworkRequest(internetNetwork);
                ThreadedNetworkTime.Init();
            }
            catch (NullReferenceException ex)
            {
                // A NullReferenceException is logged with its stack trace and rethrown, so the
                // caller sees it and the shutdown below is skipped. Any other exception is only
                // logged, and the method then returns null.
                Debug.LogError("JoinServer failed with null reference exception - " + ex.Message + ". Exception raised from:\n" + ex.StackTrace);
                throw ex;
            }
            catch (Exception ex)
            {
                Debug.LogWarning("JoinServer failed - " + ex.Message);
            }

            // Reached with null only after a non-null-reference exception; Shutdown releases the
            // partly configured client.
            if (request == null)
            {
                internetNetwork.Shutdown();
                internetNetwork = null;
            }
            return request;
        }

        /// <summary>
        /// Invokes the looked-up static method with no target and no arguments. UNetStaticUpdate is
        /// assigned only by FindInternalUNetStaticUpdateMethod, which runs only after HostServer
        /// binds successfully.
        /// </summary>
        public void PerformManualUNetStaticUpdate()
        {
            UNetStaticUpdate.Invoke(null, new object[] { });
        }

        /// <summary>
        /// Returns the round-trip time in seconds. A host reports the first non-null server
        /// connection only, and a client reports its own connection. A host whose server is
        /// inactive returns 0.
        /// </summary>
        public override float RTT
        {
            get
            {
                float rtt = 0;
                if (IsHost)
                {
                    if (NetworkServer.active)
                    {
                        ReadOnlyCollection<NetworkConnection> connections = NetworkServer.connections;
                        for (int connIdx = 0; connIdx < connections.Count; ++connIdx)
                        {
                            NetworkConnection connection = connections[connIdx];
                            if (connection != null)
                            {
                                byte error;
                                // The error byte is not checked here, so the transport's returned
                                // value is used as is.
                                int totalRTT = NetworkManager.activeTransport.GetCurrentRTT(connection.hostId, connection.connectionId, out error);
                                //Convert to seconds
                                rtt = totalRTT * 0.001f;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Uses the client's own RTT in milliseconds, scaled the same way.
                    rtt = _client.GetRTT() * 0.001f;
                }
                return rtt;
            }
        }

        /// <summary>
        /// Counts incoming packets lost. A host sums over every non-null connection, and a client
        /// reads its single connection. A reading whose error byte is nonzero contributes nothing.
        /// </summary>
        public override int PacketLost
        {
            get
            {
                int packetLost = 0;
                if (IsHost)
                {
                    if (NetworkServer.active)
                    {
                        // Zero equals NetworkError.Ok, so only successful reads are added.
                        byte statsRequestSucceeded = 0;
                        ReadOnlyCollection<NetworkConnection> connections = NetworkServer.connections;
                        for (int connIdx = 0; connIdx < connections.Count; ++connIdx)
                        {
                            NetworkConnection connection = connections[connIdx];
                            if (connection != null)
                            {
                                int packetLostFromConnection;
                                byte error;
                                packetLostFromConnection = NetworkManager.activeTransport.GetIncomingPacketLossCount(connection.hostId, connection.connectionId, out error);
                                if (error == statsRequestSucceeded)
                                {
                                    // With two connections losing 3 and 5 packets, and both reads
                                    // succeeding, the host reports 8.
                                    packetLost += packetLostFromConnection;
                                }
                            }
                        }
                    }
                }
                else
                {
                    int packetLostFromConnection;
                    byte error;
                    packetLostFromConnection = NetworkManager.activeTransport.GetIncomingPacketLossCount(_client.connection.hostId, _client.connection.connectionId, out error);
                    if (error == 0)
                    {
                        packetLost = packetLostFromConnection;
                    }
                    
                }
                return packetLost;
            }
        }

        /// <summary>
        /// Reads the transport-wide outgoing packet count, the same figure for host and client and
        /// not split by connection.
        /// </summary>
        public override int PacketSent
        {
            get
            {
                int packetSent = 0;
                packetSent = NetworkManager.activeTransport.GetOutgoingPacketCount();
                return packetSent;
            }
        }

        /// <summary>
        /// Builds one multi-line report of message counts, transport totals and per-connection
        /// details, writes it to the Unity log and then dumps message-size data. On a host it also
        /// calls GetNetworkInfo for each connection, which adds quality samples to the shared
        /// accumulator.
        /// </summary>
        public override void LogMetrics()
        {
            float numBytesSent = NetworkManager.activeTransport.GetOutgoingFullBytesCount();
            int numPacketsSent = NetworkManager.activeTransport.GetOutgoingPacketCount();

            _logMessage.Clear();
            // Time.realtimeSinceStartup measures from application start, so this figure and the
            // bytes-per-second average below cover the whole run, not just the time networking has
            // been up.
            _logMessage.AppendFormat("[FG_InternetNetworkManager] Networking Metrics after {0} s of operation: \n", Time.realtimeSinceStartup);
            _logMessage.AppendFormat("    Messages Dropped before sending (ours):  {0}\n", TotalMessagesDropped);
            _logMessage.AppendFormat("    Messages Excluded before sending (ours):  {0}\n", TotalMessagesExcluded);
            _logMessage.AppendFormat("    Messages Sent (ours):                    {0}\n", TotalMessagesSent);
            _logMessage.AppendFormat("    Messages Received (ours):                {0}\n", TotalMessagesReceived);
            _logMessage.AppendFormat("    Bytes Sent (Network Transport):                      {0}\n", numBytesSent);
            _logMessage.AppendFormat("    Packets Sent (Network Transport):                    {0}\n", numPacketsSent);
            _logMessage.AppendFormat("    Messages Sent (Network Transport):                   {0}\n", NetworkManager.activeTransport.GetOutgoingMessageCount());
            _logMessage.AppendFormat("    Max Transport Message Queue Size (In):   {0}\n", MaxIncomingTransportMessageQueueSize);
            _logMessage.AppendFormat("    Avg sent bytes/s:                        {0}\n", numBytesSent / Time.realtimeSinceStartup);
            // Divides by 1 when no packets were sent, so 0 bytes over 0 packets logs 0 rather than
            // dividing by zero.
            _logMessage.AppendFormat("    Avg sent bytes/packet:                   {0}\n", numBytesSent / (numPacketsSent > 0 ? numPacketsSent : 1));
            _logMessage.AppendFormat("    Incoming Packet Drop Count (all):        {0}\n", NetworkManager.activeTransport.GetIncomingPacketDropCountForAllHosts());
            if (IsHost)
            {
                if (NetworkServer.active)
                {
                    ReadOnlyCollection<NetworkConnection> connections = NetworkServer.connections;
                    int activeConnections = 0;
                    // The connections list can hold null slots, so only non-null entries are
                    // counted as active.
                    for (int i = 0; i < connections.Count; ++i)
                    {
                        if (connections[i] != null)
                            ++activeConnections;
                    }

                    int outgoingTransportQueueSize = 0;
                    int incomingTransportQueueSize = 0;
                    byte error;
                    // Both queue-size reads share one error byte that is not checked, so the
                    // values are logged as returned.
                    outgoingTransportQueueSize = NetworkManager.activeTransport.GetOutgoingMessageQueueSize(NetworkServer.serverHostId, out error);
                    incomingTransportQueueSize = NetworkManager.activeTransport.GetIncomingMessageQueueSize(NetworkServer.serverHostId, out error);
                    // Per-connection figures are added only when there is at least one connection;
                    // for example, 30 queued messages over 4 connections logs 7.5.
                    if (activeConnections > 0)
                    {
                        _logMessage.AppendFormat("    Current Transport Queue Size (out): {0}  ({1:F1}/connection)\n", outgoingTransportQueueSize.ToString(), (float)outgoingTransportQueueSize / (float)activeConnections);
                        _logMessage.AppendFormat("    Current Transport Queue Size (in):  {0}  ({1:F1}/connection)\n", incomingTransportQueueSize.ToString(), (float)incomingTransportQueueSize / (float)activeConnections);
                    }
                    else
                    {
                        _logMessage.AppendFormat("    Current Transport Queue Size (out): {0}\n", outgoingTransportQueueSize.ToString());
                        _logMessage.AppendFormat("    Current Transport Queue Size (in):  {0}\n", incomingTransportQueueSize.ToString());
                    }

                    _logMessage.AppendFormat("    Number of client connections: {0}\n    -----------------------------------\n", activeConnections);
                    _logMessage.AppendFormat("     IPAddr          HostId ConnId RemoteID  RTT(ms) Lag(ms) AckBuf  PacketLossIn MaxBandwidth PacketsDroppedNet% ReliablePacketQueue UnreliablePacketQueue  OldMv   NewMV   AvgMv   MsgRec/s\n");
                    for (int connIdx = 0; connIdx < connections.Count; ++connIdx)
                    {
                        NetworkConnection connection = connections[connIdx];
                        if (connection != null)
                        { 
                            // The value returned here is used without a null check, so every live
                            // transport connection is expected to have a GameConnection registered
                            // under its connectionId.
                            GameConnection gameConn = _gameConnectionManager.GetConnectionForID(connection.connectionId);
                            int currentLag = (int)gameConn.CurrentLag();

                            NetworkInfo netConnInfo;
                            // Fills the row's stats and also feeds this sample into the quality
                            // accumulator.
                            GetNetworkInfo(connection, out netConnInfo);

                            // The width specifiers right-align each value under the header written
                            // just above.
                            _logMessage.AppendFormat("    {0,16}{1,7}{2,7}{3,10} ", connection.address, connection.hostId, connection.connectionId, gameConn.RemoteNetworkID);
                            _logMessage.AppendFormat("{0,7}{1,7}{2,7}{3,13}{4,13}", netConnInfo.rtt, currentLag, netConnInfo.ackCount, netConnInfo.packetLoss, netConnInfo.maxBandwidth);
                            _logMessage.AppendFormat("{0,19}", netConnInfo.outPacketLossPercent);
                            _logMessage.AppendFormat("{0,19}{1,21}", netConnInfo.reliablePacketQueue, netConnInfo.unreliablePacketQueue);
                            _logMessage.AppendFormat("  {0:0.000}s  {1:0.000}s  {2:0.000}s ", gameConn.OldestMovementMessageAge, gameConn.NewestMovementMessageAge, gameConn.AverageMovementMessageAge);
                            _logMessage.AppendFormat("{0,9}\n", gameConn.MessagesReceivedPerSecond);
                        }
                    }
                }
                
            }
            else
            {
                // A client reports only while connected; otherwise a single line is logged.
                if (_client != null && _client.isConnected)
                {

                    {
                        int outgoingTransportQueueSize = 0;
                        byte error;
                        outgoingTransportQueueSize = NetworkManager.activeTransport.GetOutgoingMessageQueueSize(_client.connection.hostId, out error);
                        _logMessage.AppendFormat("    Current Transport Queue Size (out) {0}\n", outgoingTransportQueueSize);
                        int incomingTransportQueueSize = 0;
                        incomingTransportQueueSize = NetworkManager.activeTransport.GetIncomingMessageQueueSize(_client.connection.hostId, out error);
                        _logMessage.AppendFormat("    Current Transport Queue Size (in) {0}\n", incomingTransportQueueSize);
                    }


                    // _serverGameConnection is created in OnClientConnected, so it exists once the
                    // client has connected.
                    _logMessage.AppendFormat("    Client address: {0}, Host: {1}, Connection: {2}, Local Network ID: {3}, RTT: {4}ms",
                        _client.connection.address, _client.connection.hostId, _client.connection.connectionId, _serverGameConnection.LocalNetworkID, _client.GetRTT());

                    NetworkConnection connection = _client.connection;
                    if (connection != null)
                    {
                        NetworkInfo netConnInfo;
                        GetNetworkInfo(connection, out netConnInfo);

                        _logMessage.AppendFormat("        RTT: {0}ms, Ack Buffer: {1}, Packet Loss (In): {2}, Max Bandwidth: {3}, ", netConnInfo.rtt, netConnInfo.ackCount, netConnInfo.packetLoss, netConnInfo.maxBandwidth);
                        _logMessage.AppendFormat("Packets dropped by network {0}%", netConnInfo.outPacketLossPercent);
                    }
                }
                else
                {
                    _logMessage.Append("    Client is disconnected.");
                }
                
            }

            // The buffer is cleared after logging so the next report starts empty and reuses the
            // same storage.
            Debug.Log(_logMessage);
            _logMessage.Clear();

            GameMessageBase.DumpGameMessageSizeData();
        }

        /// <summary>
        /// Logs the oldest, newest and mean movement-message age for each server connection with a
        /// known GameConnection. Nothing is logged when no line was produced. It reads
        /// NetworkServer.connections directly, without checking IsHost.
        /// </summary>
        public override void LogMovementMessageAges()
        {
            _logMessage.Clear();

            ReadOnlyCollection<NetworkConnection> connections = NetworkServer.connections;
            for (int connIdx = 0; connIdx < connections.Count; ++connIdx)
            {
                NetworkConnection connection = connections[connIdx];
                if (connection != null)
                {
                    GameConnection gameConn = _gameConnectionManager.GetConnectionForID(connection.connectionId);
                    if (gameConn != null)
                    {
                        _logMessage.AppendFormat("[MovementMessageAges] Oldest={0:0.000}s  Newest={1:0.000}s  Mean={2:0.000}s - {3}\n", gameConn.OldestMovementMessageAge, gameConn.NewestMovementMessageAge, gameConn.AverageMovementMessageAge, gameConn.ToString());
                    }
                }
            }


            if (_logMessage.Length > 0)
            {
                Debug.Log(_logMessage);
                _logMessage.Clear();
            }
        }

        /// <summary>
        /// Logs the base class's rejected connections; a host also asks the active transport to log
        /// its own.
        /// </summary>
        public override void LogRejectedConnections()
        {
            base.LogRejectedConnections();

            if (IsHost)
            {
                NetworkManager.activeTransport.LogRejectedConnections();
            }
        }

        /// <summary>
        /// Returns live stats for a connected client; a host, or a client without a connected
        /// connection, gets a default-initialised NetworkInfo.
        /// </summary>
        public override NetworkInfo GetNetworkInfo()
        {

            if (IsHost)
            {
                return new NetworkInfo();
            }
            else
            {
                // The null-conditional operator turns a missing client into a null connection,
                // which takes the empty-result branch.
                NetworkConnection connection = _client?.connection;
                if (connection != null && connection.isConnected)
                {
                    NetworkInfo netConnInfo;
                    GetNetworkInfo(connection, out netConnInfo);
                    return netConnInfo;
                }
                else
                {
                    return new NetworkInfo();
                }
                
            }
        }

        /// <summary>
        /// Tears down, in order: the base class state, the client if one exists, the server if
        /// hosting, the local game object, then the config, message handler, transport and network
        /// clock. Each teardown step catches and logs its own exceptions so the later steps still
        /// run.
        /// </summary>
        public override void Shutdown()
        {
            // The base class shuts down first, before this class touches the client or server.
            base.Shutdown();

            Debug.Log("[FG_UnityInternetNetworkManager] FG_NetworkManager commencing shutdown...");

            if (_client != null)
            {
                try
                {
                    //Done with the client handlers first so that in the event of an auto-rejoin they'll be ready to go again.
                    _client.UnregisterHandler((byte)EnumSystemMessageType.Connect);
                    _client.UnregisterHandler((byte)EnumSystemMessageType.Disconnect);
                    _client.UnregisterHandler((byte)EnumSystemMessageType.Error);

                    // Disconnect runs inside the try; Shutdown runs in the finally below, so it
                    // still runs if unregistering or disconnecting throws.
                    _client.Disconnect();
                }
                catch (Exception ex)
                {
                    Debug.LogError("[FG_UnityInternetNetworkManager] Client Network Shutdown Error: " + ex.Message);
                }
                finally
                {
                    try
                    {
                        _client.Shutdown();
                    }
                    catch
                    {
                        Debug.LogError("[FG_UnityInternetNetworkManager] Client Network Shutdown Error");
                    }
                    finally
                    {
                        // Cleared in the innermost finally, so _client becomes null even when the
                        // client's Shutdown throws.
                        _client = null;
                    }
                }
            }

            // Only the five system handlers are unregistered before NetworkServer is shut down and
            // reset.
            if (IsHost)
            {
                try
                {
                    NetworkServer.UnregisterHandler((byte)EnumSystemMessageType.Connect);
                    NetworkServer.UnregisterHandler((byte)EnumSystemMessageType.Disconnect);
                    NetworkServer.UnregisterHandler((byte)EnumSystemMessageType.Error);

                    NetworkServer.UnregisterHandler((byte)EnumSystemMessageType.AddPlayer);
                    NetworkServer.UnregisterHandler((byte)EnumSystemMessageType.RemovePlayer);

                    NetworkServer.Shutdown();
                    NetworkServer.Reset();
                }
                catch (Exception ex)
                {
                    Debug.LogError("[FG_UnityInternetNetworkManager] Host Network Shutdown Error: " + ex.Message);
                    Debug.LogException(ex);
                }
            }

            // clean up the local instance of the game
            if (FG_NetworkGame.getLocalInstance() != null)
            {
                // prepareForShutdown runs before the object is destroyed; DestroyImmediate removes
                // it at once rather than at the end of the frame.
                FG_NetworkGame.getLocalInstance().prepareForShutdown();
                UnityEngine.Object.DestroyImmediate(FG_NetworkGame.getLocalInstance().gameObject);
            }

            // reset to clean state
            _connectionConfig = null;
            // With NetMsgHandler null, messages that Unity still delivers reach the warning
            // branches in ClientHandleMessageReceived and RegisterReceivedMessageTypes instead of
            // being processed.
            NetMsgHandler = null;
            NetworkManager.activeTransport.Shutdown();

            // Pairs with the ThreadedNetworkTime.Init call made in HostServer and JoinServer.
            ThreadedNetworkTime.Shutdown();
            Debug.Log("[FG_UnityInternetNetworkManager] FG_NetworkManager shutdown completed!");
        }
        #endregion

        /// <summary>
        /// Non-null only on a client, from JoinServer until Shutdown sets it back to null.
        /// </summary>
        private UnityEngine.Networking.NetworkClient _client = null;

        private ConnectionConfig _connectionConfig = null;
        /// <summary>
        /// Stay -1 until InitialiseConnectionConfig adds the two channels; the reliable ID is used
        /// when channel options are set on each new connection.
        /// </summary>
        int _reliableChannelID = -1;
        int _unreliableChannelID = -1;
        /// <summary>
        /// Incremented on each server connect and decremented on each server disconnect; the
        /// disconnect handler asserts that it is positive first.
        /// </summary>
        private int _nConnectedClients;
        /// <summary>
        /// Last value seen by IsConnected, kept so that a change from false to true can be
        /// detected.
        /// </summary>
        private bool _isConnected = false;
        /// <summary>
        /// Highest incoming queue length seen so far; only RegisterReceivedMessageTypes raises it.
        /// </summary>
        private int _maxIncomingMessageQueueSize = 0;

        /// <summary>
        /// Starts with room for 35600 characters and is capped at 65535; StringBuilder throws if
        /// appends go past that maximum.
        /// </summary>
        StringBuilder _logMessage = new StringBuilder(35600, 65535);

        /// <summary>
        /// Static, so the method found by one host instance is the one used by every instance.
        /// </summary>
        private static MethodInfo UNetStaticUpdate;   

        /// <summary>
        /// Created with 30 slots; each pushed entry holds the samples from one period of just over
        /// two seconds.
        /// </summary>
        Ringbuffer<NetQualityAccumulator> _accumulatorBuffer = new Ringbuffer<NetQualityAccumulator>(30);
        /// <summary>
        /// Collects samples for the current period until UpdateNetQuality pushes it into the
        /// buffer.
        /// </summary>
        NetQualityAccumulator _currentAccumulator;
        /// <summary>
        /// Starts at 0, so the first sample taken more than two seconds after application start
        /// pushes a period at once.
        /// </summary>
        float _lastAccumTime = 0;


        /// <summary>
        /// Ping limits in milliseconds, checked with strict less-than, so a 50 ms average is not
        /// Good. InitializeConnectionQualitySettings may replace these defaults.
        /// </summary>
        int _pingGood = 50;
        int _pingMedium = 100;
        int _pingHigh = 200;

        /// <summary>
        /// Outgoing packet-loss percent limits, also exclusive, and replaced together with the ping
        /// limits when settings are found.
        /// </summary>
        int _pktLossGood = 5;
        int _pktLossMedium = 15;
        int _pktLossHigh = 30;

        const int initialCapacity = 35600;

        /// <summary>
        /// Private, so instances come only from HostServer or JoinServer, which finish the setup.
        /// </summary>
        private FG_UnityInternetNetworkManager(string ipAddr, int portNo, bool isHost, INetworkMessageProcessor msgProc)
        {
            HostIPAddr = ipAddr;
            HostPortNo = portNo;
            IsHost = isHost;
            _msgProc = msgProc;
        }

        /// <summary>
        /// Searches both instance and static non-public members; the result is invoked with a null
        /// target, so only a static match can run.
        /// </summary>
        private static void FindInternalUNetStaticUpdateMethod()
        {
            UNetStaticUpdate = typeof(NetworkIdentity).GetMethod("UNetStaticUpdate",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static);
        }

        /// <summary>
        /// Builds the shared ConnectionConfig used by both host and client: one reliable sequenced
        /// channel and one unreliable sequenced channel, packet and queue limits from the base
        /// class, and fixed timeout and ack settings. It then loads the quality thresholds.
        /// </summary>
        private void InitialiseConnectionConfig()
        {
            _connectionConfig = new ConnectionConfig();
            // The returned channel IDs are kept so that per-connection channel options can be set
            // later.
            _reliableChannelID = _connectionConfig.AddChannel(QosType.ReliableSequenced);
            _unreliableChannelID = _connectionConfig.AddChannel(QosType.UnreliableSequenced);
            // The base-class limits are narrowed to ushort to fit the config properties.
            _connectionConfig.PacketSize = (ushort)MaxPacketSize;
            _connectionConfig.MaxSentMessageQueueSize = (ushort)MaxSendMessageQueueSize;
            // Timeouts are in milliseconds: a connect attempt waits 1 s, up to 5 attempts are
            // made, and silence for 30 s disconnects.
            _connectionConfig.ConnectTimeout = 1000;
            _connectionConfig.MaxConnectionAttempt = 5;
            _connectionConfig.DisconnectTimeout = 30000;
            _connectionConfig.MinUpdateTimeout = 10;
            _connectionConfig.SendDelay = 0;
            _connectionConfig.NetworkDropThreshold = 50;
            _connectionConfig.OverflowDropThreshold = 10;
            _connectionConfig.AcksType = ConnectionAcksType.Acks64;
            _connectionConfig.AckDelay = 33;

            // Both HostServer and JoinServer call this method, so thresholds are loaded before any
            // quality rating can run.
            InitializeConnectionQualitySettings();
        }

        /// <summary>
        /// Initialize connection quality settings from the CMS, set them to the default if the CMS data is not available
        /// </summary>
        private void InitializeConnectionQualitySettings()
        {
            // With no loader, no CMS data or no quality manager, the method returns and the field
            // defaults stay in force.
            if (CMSLoader.Instance == null || CMSLoader.Instance.CMSData?.ConnectionQualityManager == null)
            {
                return;
            }
            // Reads the entry stored under the "singleton" key; all six thresholds are copied only
            // when that entry exists and has ActiveSettings.
            if (CMSLoader.Instance.CMSData.ConnectionQualityManager.TryGetValue("singleton", out ConnectionQualityManager connectionQualityManager) &&
                connectionQualityManager.ActiveSettings != null)
            {

                _pingGood = connectionQualityManager.ActiveSettings.PingGood;
                _pingMedium = connectionQualityManager.ActiveSettings.PingMedium;
                _pingHigh = connectionQualityManager.ActiveSettings.PingHigh;
                _pktLossGood = connectionQualityManager.ActiveSettings.PktLossGood;
                _pktLossMedium = connectionQualityManager.ActiveSettings.PktLossMedium;
                _pktLossHigh = connectionQualityManager.ActiveSettings.PktLossHigh;
            }
        }

        /// <summary>
        /// Only checks consistency when IsConnected first sees a connection: a host expects
        /// NetworkServer to be active, and a client expects its NetworkClient to report connected.
        /// </summary>
        private void HandleConnection()
        {
            if (IsHost)
            {
                GDbg.assert(NetworkServer.active);
            }

            if (_client != null)
            {
                GDbg.assert(_client.isConnected);
            }
        }

        /// <summary>
        /// Maps the transport connection ID to its GameConnection and hands the message to
        /// NetMsgHandler, which reads and dispatches it.
        /// </summary>
        private void ServerHandleMessageReceived(NetworkMessage msg)
        {
            GameConnection connection = GetConnectionForConnectionID(msg.conn.connectionId);
            GDbg.assert(connection != null);

            NetMsgHandler.PeekAndHandleMessage(msg, connection);     
        }

        /// <summary>
        /// A client always attributes messages to its server connection.
        /// </summary>
        private void ClientHandleMessageReceived(NetworkMessage msg)
        {
            if (NetMsgHandler != null)
            {
                NetMsgHandler.PeekAndHandleMessage(msg, ConnectionToServer);
            }
            else
            {
                Debug.LogWarning("[FG_UnityInternetNetworkManager].ClientHandleMessageReceived does not have a NetMsgHandler. This happens if we've shutdown the network but messages are still being processed by Unity networking.");
            }
        }

        /// <summary>
        /// Called for each batch of received message types. It first records the peak incoming
        /// queue size, then forwards the batch to NetMsgHandler if one exists.
        /// </summary>
        private void RegisterReceivedMessageTypes(ArraySegment<byte> msgTypeCollection, int connectionID)
        {
            // A failed queue read returns -1 or -2, which never raises the peak; a peak of 12
            // followed by a reading of 20 becomes 20.
            _maxIncomingMessageQueueSize = Mathf.Max(_maxIncomingMessageQueueSize, TotalIncomingMessageQueueSize);
            if (NetMsgHandler != null)
            {
                NetMsgHandler.RegisterReceivedMessageTypes(msgTypeCollection, connectionID);
            }
            else
            {
                Debug.LogWarning("[FG_UnityInternetNetworkManager].RegisterReceivedMessageTypes does not have a NetMsgHandler. This happens if we've shutdown the network but messages are still being processed by Unity networking.");
            }
        }

        /// <summary>
        /// Logs and asserts on an unknown message ID, including the last known ID and its type,
        /// then counts it as a serialisation error for that connection.
        /// </summary>
        private void HandleMessageTypeError(int connID, byte msgType, byte lastKnownMsgType)
        {
            string errorString = string.Format("Unknown message ID {0}, connId: {1}, last known message ID: {2}, last know message Type: {3}", msgType, connID, lastKnownMsgType, GetMessageType(lastKnownMsgType));
            Debug.LogError("[FG_UnityInternetNetworkManager].HandleMessageTypeError, " + errorString);
            GDbg.assert(false, errorString);
            HandleSerialisationError(connID);
        }

        /// <summary>
        /// Counts a decode failure on the affected GameConnection and forcibly disconnects it with
        /// CannotDecodeGameMessage once that connection's HandleSerialisationError returns true.
        /// Client and host find the connection in different ways.
        /// </summary>
        internal void HandleSerialisationError(int connID)
        {
            bool shouldDisconnect = false;

            // A client has _serverGameConnection set and ignores connID; a host looks the
            // connection up by connID and does nothing if it is unknown.
            if(_serverGameConnection != null)
            {
                shouldDisconnect = _serverGameConnection.HandleSerialisationError();
                if (shouldDisconnect)
                {
                    GDbg.DebugLog("[FG_UnityInternetNetworkManager] Max number of serialisation errors reached");
                    _serverGameConnection.Disconnect(EnumDisconnectReasonForced.CannotDecodeGameMessage);
                }
            }
            else
            {
                GameConnection connectionWithError = _gameConnectionManager.GetConnectionForID(connID);
                if (connectionWithError != null)
                {
                    shouldDisconnect = connectionWithError.HandleSerialisationError();
                    if(shouldDisconnect)
                    {
                        GDbg.DebugLog($"[FG_UnityInternetNetworkManager] Max number of serialisation errors reached, connection {connID}");
                        connectionWithError.Disconnect(EnumDisconnectReasonForced.CannotDecodeGameMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Lets mirror connections push a message into the same handler that processes real
        /// traffic; requires NetMsgHandler to be set.
        /// </summary>
        internal void HandleMirrorClientMessage(GameConnection gameConnection, GameMessageBase msg)
        {
            NetMsgHandler.ProcessMirrorClientMessage(gameConnection, msg);
        }

        /// <summary>
        /// Fills every NetworkInfo field from the transport for one connection, records a quality
        /// sample and attaches the resulting quality rating.
        /// </summary>
        private void GetNetworkInfo(NetworkConnection nc, out NetworkInfo ni)
        {
            // One error byte is shared by all the calls below, so the check at the end sees only
            // what the last call left in it.
            byte error;
            ni.maxBandwidth = NetworkManager.activeTransport.GetMaxAllowedBandwidth(nc.hostId, nc.connectionId, out error);
            ni.packetLoss = NetworkManager.activeTransport.GetIncomingPacketLossCount(nc.hostId, nc.connectionId, out error);
            ni.ackCount = NetworkManager.activeTransport.GetAckBufferCount(nc.hostId, nc.connectionId, ref error);
            ni.rtt = NetworkManager.activeTransport.GetCurrentRTT(nc.hostId, nc.connectionId, out error);
            ni.outPacketLossPercent = NetworkManager.activeTransport.GetOutgoingPacketNetworkLossPercent(nc.hostId, nc.connectionId, ref error);
            ni.reliablePacketQueue = nc.ReliablePacketQueue;
            ni.unreliablePacketQueue = nc.UnreliablePacketQueue;

            // Only MetricNetworkConnection instances carry byte totals; any other connection type
            // reports 0 for both.
            MetricNetworkConnection metricConnection = nc as MetricNetworkConnection;
            if (metricConnection != null)
            {
                //Get byte count
                ni.totalBytesSent = metricConnection.TotalBytesSent;
                ni.totalBytesReceived = metricConnection.TotalBytesReceived;
            }
            else
            {
                ni.totalBytesReceived = 0;
                ni.totalBytesSent = 0;
            }


            // Each call adds a sample to the shared accumulator, so on a host the samples from
            // every connection logged fall into the same periods.
            UpdateNetQuality(ni.rtt, ni.outPacketLossPercent);
            ni.stateQuality = CalculateNetQuality();

            NetworkError effort = (NetworkError)error;
            if (effort != NetworkError.Ok)
            {
                Debug.Log($"[FG_UnityInternetNetworkManager] Error in GetNetworkInfo: {effort}");
            }
        }

        /// <summary>
        /// Adds the sample to the current period. When more than two seconds have passed since the
        /// last push, it pushes the period into the ring buffer, resets it and starts the next
        /// period.
        /// </summary>
        private void UpdateNetQuality(int rtt, int outPacketLossPercent)
        {
            _currentAccumulator.AddData(rtt, outPacketLossPercent);

            float currentTime = Time.realtimeSinceStartup;
            // Strictly greater than 2.0, so samples at 0.5 s intervals after a push at t=10 push
            // again at t=12.5, not t=12.0.
            if (currentTime - _lastAccumTime > 2.0f)
            {
                _lastAccumTime = currentTime;

                _accumulatorBuffer.Push(_currentAccumulator);
                _currentAccumulator.Reset();
            }
        }

        /// <summary>
        /// Averages the per-period averages in the ring buffer, adds the debug offsets and rates
        /// the result against the thresholds, testing the best tier first. For example, periods
        /// averaging 60 and 100 ms give 80 ms.
        /// </summary>
        private NetConnQuality CalculateNetQuality()
        {
            int accuPing = 0;
            int accuPktLoss = 0;
            for (int i = 0; i < _accumulatorBuffer.Count; ++i)
            {
                accuPing += _accumulatorBuffer[i].GetAvgPing();
                accuPktLoss += _accumulatorBuffer[i].GetAvgOutPacketLossPercent();
            }

            int avgPing = (int)(accuPing / _accumulatorBuffer.Count);
            int avgPktLoss = (int)(accuPktLoss / _accumulatorBuffer.Count);

            // set to worst - innocent until proven guilty
            var state = NetConnQuality.Disconnected;

            avgPing += DebugExtraPing;
            avgPktLoss += DebugExtraPktLoss;

            // Both limits must hold for a tier: 80 ms with 3% loss fails Good on ping and meets
            // Medium, while 40 ms with 20% loss fails Good and Medium on loss and meets High.
            if (avgPing < _pingGood && avgPktLoss < _pktLossGood)
            {
                state = NetConnQuality.Good;
            }
            else if (avgPing < _pingMedium && avgPktLoss < _pktLossMedium)
            {
                state = NetConnQuality.Medium;
            }
            else if (avgPing < _pingHigh && avgPktLoss < _pktLossHigh)
            {
                state = NetConnQuality.High;
            }
            else
            {
                // Reached when either value reaches its High limit, for example 250 ms with any
                // loss, or 10 ms with 30% loss.
                state = NetConnQuality.Extreme;
            }

            if (DebugShowConnectionQualityLogs)
            {
                Debug.Log("[FG_UnityInternetNetworkManager] State:" + state.ToString() + " - Ping: " + avgPing.ToString() + " Pkt: " + avgPktLoss.ToString());
            }

            return state;
        }

        #region network event handlers
        /// <summary>
        /// Handles a new transport connection on the host. It bumps the client count, sets channel
        /// options, and wraps the connection in an unauthenticated GameConnection registered under
        /// its connectionId. It then notifies the base class and may attach mirror clients.
        /// </summary>
        private void OnServerConnected(NetworkMessage msg)
        {
            var connection = msg.conn;
            Debug.Log("[FG_UnityInternetNetworkManager] Server has received connection ConnectionID=" +
                connection.connectionId + " IP:" + connection.address);

            ++_nConnectedClients;

            // set up async reliable channel for all connections
            connection.SetChannelOption(_reliableChannelID, ChannelOption.MaxPendingBuffers, 32);
            // Allows at most 32 pending buffers on the reliable channel and turns fragmentation
            // off on it.
            connection.SetChannelOption(_reliableChannelID, ChannelOption.AllowFragmentation, 0);

            UnityNetworkingGameConnection gameConnection;
            try
            {
                // If building or registering the GameConnection throws, the transport connection
                // is dropped and no new-connection notice is raised.
                gameConnection = new UnityNetworkingGameConnection(connection, GameConnection.ConnectionState.Unauthenticated, _networkMessageStats);
                _gameConnectionManager.Add(connection.connectionId, gameConnection);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                connection.Disconnect();
                return;
            }
            

            // Raised only after the connection is registered, so later lookups by connectionId
            // find it.
            OnNewConnectionMade(gameConnection);

            if (MirrorConnectionManager.UseMirrorClients)
            {
                // Int32.MinValue means no exclusive owner is set, so every connection gets
                // mirrors; otherwise only the owner's connection does.
                if (MirrorConnectionManager.ExclusiveOwnerConnectionID == Int32.MinValue || MirrorConnectionManager.ExclusiveOwnerConnectionID == connection.connectionId)
                {
                    ConnectMirrorClients(connection.connectionId, connection.hostId);
                }
            }
        }

        /// <summary>
        /// Creates the mirror connections for an owner, then registers and announces each one like
        /// a real connection.
        /// </summary>
        public void ConnectMirrorClients(int ownerConnectionID, int hostID)
        {
            MirrorConnectionManager.CreateMirrorClients(ownerConnectionID, hostID, _networkMessageStats, NetworkServer.hostTopology);

            List<GameConnection> mirrors = MirrorConnectionManager.GetMirrorClients(ownerConnectionID);

            // The foreach variable type casts each element, so every mirror returned must be a
            // UnityNetworkingGameConnection.
            foreach (UnityNetworkingGameConnection mirror in mirrors)
            {
                _gameConnectionManager.Add(mirror.ConnectionId, mirror);

                OnNewConnectionMade(mirror);
            }
        }

        /// <summary>
        /// Handles a transport disconnect on the host. It logs message stats and any reason byte
        /// the transport attached, tells the message processor, then unregisters the connection and
        /// its mirrors.
        /// </summary>
        private void OnServerDisconnected(NetworkMessage msg)
        {
            GDbg.assert(_nConnectedClients > 0);
            --_nConnectedClients;

            UnityEngine.Networking.NetworkReader reader = msg.reader;

            GameConnection gameConnection = _gameConnectionManager.GetConnectionForID(msg.conn.connectionId);

            Debug.Log($"[FG_UnityInternetNetworkManager] connection {msg.conn.connectionId} message Stats:\n{_networkMessageStats?.GetStatsStringForConnection(msg.conn.connectionId)}");
            // A reader on the disconnect message means the transport sent a reason code, which is
            // read as one byte and turned into a string for the log.
            bool hasHazelDisconnect = reader != null;
            Debug.Log("[FG_UnityInternetNetworkManager] Server has received disconnection ConnectionID= " +
                msg.conn.connectionId + string.Format(" associated with GameConnection {0} hasHazelDisconnect: {1}", gameConnection, hasHazelDisconnect));

            if (hasHazelDisconnect)
            {
                byte disconnectReason = reader.ReadByte();
                string errorString = HazelNetworkTransport.GetHazelErrorType(disconnectReason);
                Debug.Log("[FG_UnityInternetNetworkManager] Hazel has reported an error: " + errorString);
            }

            // The processor is told before the connection is removed, and it gets the
            // GameConnection that was looked up before removal.
            _msgProc.handleDisconnection(gameConnection, hasHazelDisconnect);
            _gameConnectionManager.RemoveById(msg.conn.connectionId);

            // Runs whether or not mirror clients are in use.
            MirrorConnectionManager.RemoveConnectMessage(msg.conn.connectionId);

            if (MirrorConnectionManager.UseMirrorClients)
            {
                DisconnectMirrorClients(msg.conn.connectionId);
            }
        }

        /// <summary>
        /// Disconnects each mirror of the owner, then drops the owner's whole mirror group.
        /// </summary>
        public void DisconnectMirrorClients(int ownerConnectionID)
        {
            List<GameConnection> mirrors = MirrorConnectionManager.GetMirrorClients(ownerConnectionID);

            foreach (UnityNetworkingGameConnection mirror in mirrors)
            {
                DisconnectMirrorClient(mirror);
            }
            MirrorConnectionManager.RemoveMirrors(ownerConnectionID);
        }

        /// <summary>
        /// Handles a mirror like a normal disconnect with no transport reason: the processor is
        /// notified first, then the connection is removed.
        /// </summary>
        public void DisconnectMirrorClient(UnityNetworkingGameConnection mirror)
        {
            Debug.Log("[FG_UnityInternetNetworkManager] Disconnecting mirrored connection with ConnectionID" + mirror.ConnectionId.ToString());
            _msgProc.handleDisconnection(mirror, false);
            _gameConnectionManager.RemoveById(mirror.ConnectionId);
        }

        /// <summary>
        /// Logs the error code carried by the system error message.
        /// </summary>
        private void OnServerError(NetworkMessage msg)
        {
            DumpNetworkError("Server Error=", msg);
        }

        /// <summary>
        /// Only logs; adding a player has no other effect here.
        /// </summary>
        private void OnServerAddPlayer(NetworkMessage msg)
        {
            Debug.Log("[FG_UnityInternetNetworkManager] Server has Added Player, ConnectionID=" +
            msg.conn.connectionId + " IP:" + msg.conn.address);
        }

        private void OnServerRemovePlayer(NetworkMessage msg)
        {
            Debug.Log("[FG_UnityInternetNetworkManager] Server has Removed Player, ConnectionID=" +
                msg.conn.connectionId + " IP:" + msg.conn.address);
        }

        /// <summary>
        /// Creates the unauthenticated GameConnection for the server when the client connects. Only
        /// fragmentation is turned off; the pending-buffer limit set on host connections is not
        /// applied here.
        /// </summary>
        private void OnClientConnected(NetworkMessage msg)
        {
            Debug.Log($"[FG_UnityInternetNetworkManager] Client connected to Server, ConnectionID={msg.conn.connectionId} IP:{msg.conn.address}");
            GDbg.assert(_client != null);

            var connection = msg.conn;
            connection.SetChannelOption(_reliableChannelID, ChannelOption.AllowFragmentation, 0);
            _serverGameConnection = new UnityNetworkingGameConnection(connection, GameConnection.ConnectionState.Unauthenticated, _networkMessageStats);
        }

        /// <summary>
        /// Passes the server's GameConnection to the message processor as a disconnection with no
        /// transport reason, then clears it.
        /// </summary>
        private void OnClientDisconnected(NetworkMessage msg)
        {
            Debug.Log("[FG_UnityInternetNetworkManager] client quit - ConnectionID=" + msg.conn.connectionId.ToString());
            GameConnection connection = _serverGameConnection;

            Debug.Log("[FG_UnityInternetNetworkManager] message stats:\n" + _networkMessageStats?.GetStatsStringForConnection(msg.conn.connectionId));

            _msgProc.handleDisconnection(connection, false);
            _serverGameConnection = null;
        }

        private void OnClientError(NetworkMessage msg)
        {
            DumpNetworkError("Client Error=", msg);
        }

        /// <summary>
        /// Logs a warning with the decoded NetworkError when the error message parses, and an error
        /// when the message is null or unreadable. A null connection is labelled in the text
        /// instead of causing a throw.
        /// </summary>
        private static void DumpNetworkError(string msgPrefix, NetworkMessage msg)
        {
            string connectionIDString = "unknown";
            if (msg != null)
            {
                connectionIDString = (msg.conn != null) ? msg.conn.connectionId.ToString() : "null connection";
                NetworkSystem.ErrorMessage errorMessage = msg.ReadMessage<NetworkSystem.ErrorMessage>();
                if (errorMessage != null)
                {
                    var error = (NetworkError)errorMessage.errorCode;
                    Debug.LogWarning("[FG_UnityInternetNetworkManager] " + msgPrefix + error.ToString() + " ClientID =" + connectionIDString);
                }
                else
                {
                    Debug.LogError("[FG_UnityInternetNetworkManager] Unity called the error handler but couldn't parse its own error message  ClientID =" + connectionIDString);
                }
            }
            else
            {
                Debug.LogError("[FG_UnityInternetNetworkManager] Unity called the error handler but didn't give us an error message  ClientID =" + connectionIDString);
            }
        }

        #endregion

        /// <summary>
        /// Chooses the transport from CMS global settings. When UseUnityLLAPI is set it only logs
        /// and leaves the active transport as it is; otherwise it builds a transport config from
        /// the CMS values and enables HazelNetworkTransport.
        /// </summary>
        public static void SetNetworkTransportType()
        {
            if (CMSGlobalSettings.UseUnityLLAPI)
            {
                Debug.Log("[FG_UnityInternetNetworkManager] Network Transport: default");
            }
            else
            {
                int connectionTimeout = CMSGlobalSettings.HazelConnectionTimeout;
                // Every field of the config comes from CMSGlobalSettings, read at the moment of
                // this call.
                HazelNetworkTransportConfig config = new HazelNetworkTransportConfig
                {
                    ConnectionAttemptTimeoutMs = connectionTimeout,
                    VerboseLogs = CMSGlobalSettings.HazelVerboseLogs,
                    MaxPingTrackingTime = CMSGlobalSettings.HazelMaxPingTrackingTime,
                    NumWorkers = CMSGlobalSettings.HazelNumWorkers,
                    EnablePacketSequencing = CMSGlobalSettings.HazelPacketSequencing,
                    EnableFlushProcessingBuffer = CMSGlobalSettings.HazelFlushProcessingBuffer,
                    LogRawData = CMSGlobalSettings.HazelLogRawData,
                    GracePeriodForLateConnections = CMSGlobalSettings.HazelGracePeriodForLateConnections,
                    SimpleConnections = CMSGlobalSettings.HazelUseSimpleConnections,
                    MissingServerPingsUntilDisconnect = CMSGlobalSettings.HazelMissingServerPings
                };

                EnableHazelNetworkTransport(config);
            }
        }

        /// <summary>
        /// Swaps in a new HazelNetworkTransport only when the active transport is not already one,
        /// so a later call with a different config keeps the existing transport.
        /// </summary>
        private static void EnableHazelNetworkTransport(HazelNetworkTransportConfig transportConfig)
        {
            if (!(NetworkManager.activeTransport is HazelNetworkTransport))
            {

                // The factory captures transportConfig, and the transport is built from it when
                // NetworkManager invokes the factory.
                NetworkManager.SetActiveNetworkTransport<HazelNetworkTransport>(() => new HazelNetworkTransport(transportConfig));
            }
        }
    }
}
