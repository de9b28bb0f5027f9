/*
 * Defines the base network manager: shared constants, the send and broadcast paths, and
 * bookkeeping that is the same for host and client. Every send raises MessageSent and then
 * serializes the message into the single static NetworkWriter. The message goes back to the
 * factory pool, and the bytes go to one GameConnection or to the GameConnectionManager for a
 * broadcast. A host works through _gameConnectionManager, which holds all client connections,
 * while a client works through _serverGameConnection. GameConnection adds scheduled disconnection,
 * movement-message age statistics and a serialization error limit. GameConnectionLagTracker
 * compares two moving averages of lag with MaxLag and keeps the times of short spikes inside a
 * sliding window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using MIVAREX.Utility;

namespace FG.Common
{
    public abstract partial class FG_NetworkManager : INetworkManager
    {
        public const int DefaultPortNumber = 15099;
        public const string DefaultMobileMatchmakingEntryCode = "9";
        public const int MaxPlayers = 200;
        public const float NetworkConnectionTimeoutSeconds = 5.0f;
        public const int MaxPacketSize = 1024;
        public const int MaxMessageSize = 924;
        /// <summary>
        /// Wire IDs are enum values offset by this base, so GetMessageID turns enum value 0 into
        /// byte 57. GetMessageType accepts bytes 57 to GameMessageTypeMaxID (104), which map back
        /// to enum values 0 to 47.
        /// </summary>
        internal const byte GameMessageTypeBase = 57;
        private const byte GameMessageTypeMaxID = 104;
        public const int PhysicsTickRate = 50;
        public const int SyncPhysicsTickFrequency = 2;
        public const int MovementMessageFrequency = 25;
        public const float SyncPeriod = 0.04f;
        protected const int MaxSendMessageQueueSize = 256;
        public const float PingTimeParticipant = 0.5f;
        public const float PingTimeSpectator = 0.5f;

        /// <summary>
        /// Shared by every manager and every send path through SerializeAndDeallocateGameMessage,
        /// so messages are serialized one at a time.
        /// </summary>
        public static readonly NetworkWriter NetworkWriter = new NetworkWriter();

        public static bool LocalClientIsSpectating { get; set; } = false;

        protected NetworkMessageStats _networkMessageStats;

        protected readonly GameConnectionManager _gameConnectionManager = new GameConnectionManager();
        protected GameConnection _serverGameConnection = null;
        protected UnityNetworkMessageHandler NetMsgHandler = null;
        protected INetworkMessageProcessor _msgProc = null;

        /// <summary>
        /// Infinity would mean never due, but the constructor always schedules a real time.
        /// </summary>
        private float _nextPingTime = float.PositiveInfinity;

        public event Action<GameMessageBase> MessageSent;
        public event Action<GameConnection> NewConnectionMade;

        public abstract bool IsHost { get; set; }
        public abstract string HostIPAddr { get; set; }
        public abstract int HostPortNo { get; set; }

        public abstract void LogMetrics();
        public abstract void LogMovementMessageAges();

        public abstract bool IsConnected { get; }
        public abstract float RTT { get; }
        public abstract int PacketLost { get; }
        public abstract int PacketSent { get; }
        public abstract int TotalIncomingMessageQueueSize { get; }
        public abstract int MaxIncomingTransportMessageQueueSize { get; }

        public abstract NetworkInfo GetNetworkInfo();

        /// <summary>
        /// A host counts its client connections; a client counts 1 when it has a server connection
        /// and 0 otherwise.
        /// </summary>
        public int ConnectionsCount
        {
            get
            {
                if (IsHost)
                {
                    return _gameConnectionManager.ConnectionsCount;
                }
                return _serverGameConnection != null ? 1 : 0;
            }
        }

        public GameConnection ConnectionToServer
        {
            get { return _serverGameConnection; }
        }

        public uint TotalMessagesSent
        {
            get { return _networkMessageStats.TotalMessagesSent; }
        }

        public uint TotalMessagesReceived
        {
            get { return _networkMessageStats.TotalMessagesReceived; }
        }

        public uint TotalMessagesDropped
        {
            get { return _networkMessageStats.TotalMessagesDropped; }
        }

        public uint TotalMessagesExcluded
        {
            get { return _networkMessageStats.TotalMessagesExcluded; }
        }

        /// <summary>
        /// The setter applies the value both to the inbound message handler and to the server
        /// connection, so both must exist when it is set.
        /// </summary>
        public float SimulatedExtraLatency
        {
            get { return NetMsgHandler.SimulatedExtraLatency; }
            set
            {
                NetMsgHandler.SimulatedExtraLatency = value;
                _serverGameConnection.SimulatedExtraLatency = value;
                Debug.LogFormat("Setting SimulatedExtraLatency to {0}", value);
            }
        }

        /// <summary>
        /// The constructor schedules the first ping with the default of 1 second. A new value takes
        /// effect from the next ping scheduled after a ping is sent.
        /// </summary>
        public float PingPeriod { get; set; } = 1.0f;

        public int ConnectedClients
        {
            get { return _gameConnectionManager.ConnectionsCount; }
        }

        protected FG_NetworkManager()
        {
            ScheduleNextPing();
        }

        /// <summary>
        /// Must run before any TotalMessages* property is read, since those dereference
        /// _networkMessageStats.
        /// </summary>
        public void CreateNetworkStats(bool isServer)
        {
            _networkMessageStats = new NetworkMessageStats(isServer);
        }

        public GameConnection GetConnectionForConnectionID(int networkID)
        {
            return _gameConnectionManager.GetConnectionForID(networkID);
        }

        public GameConnection GetConnectionForNetworkID(FG_NetworkID networkID)
        {
            return _gameConnectionManager.GetConnectionForNetworkID(networkID);
        }

        /// <summary>
        /// Updates each connection's metrics first, then the statistic samplers of every live
        /// MetricNetworkConnection.
        /// </summary>
        public void UpdateConnectionQualityMetrics()
        {
            _gameConnectionManager.UpdateConnectionQualityMetrics();
            UpdateNetworkQualityStatisticSamplers();
        }

        public void CheckForPendingDisconnections()
        {
            _gameConnectionManager.CheckForPendingDisconnections();
        }

        public void DisconnectAllConnections(EnumDisconnectReasonForced reason)
        {
            _gameConnectionManager.KickAllConnections(reason);
        }

        public void KickConnectionsNotLoggedIn()
        {
            _gameConnectionManager.KickConnectionsNotLoggedIn();
        }

        public void RejectNewConnections()
        {
            GDbg.DebugLog("[FG_NetworkManager] Reject new connections");
            NetworkManager.activeTransport.RejectNewConnections();
        }

        public void AcceptNewConnections()
        {
            GDbg.DebugLog("[FG_NetworkManager] Accept new connections");
            NetworkManager.activeTransport.AcceptNewConnections();
        }

        /// <summary>
        /// Host only, and the message must not already be back in the pool. MessageSent fires
        /// before serialization because serialization returns the message to the pool; callers must
        /// not touch msg after this call. The reliable path honours only excludedClient, while the
        /// unreliable path also skips excludedRecipients.
        /// </summary>
        public void BroadcastMessage<T>(T msg, DeliveryType deliveryType, GameConnection.RecipientList recipientList, GameConnection excludedClient = null, FG_NetworkID[] excludedRecipients = null, int amountExcluded = 0) where T : GameMessageBase, ICopyable<T>, new()
        {
            GDbg.Ensure(!msg.IsInMessagePool);
            GDbg.assert(IsHost);

            MessageSent?.Invoke(msg);

            ArraySegment<byte> serialisedMsg = SerializeAndDeallocateGameMessage(msg);
            if (deliveryType == DeliveryType.Reliable)
            {
                _gameConnectionManager.BroadcastMessageReliable(serialisedMsg, recipientList, excludedClient);
            }
            else
            {
                _gameConnectionManager.BroadcastMessageUnreliable(serialisedMsg, recipientList, excludedClient, excludedRecipients, amountExcluded);
            }
        }

        public void BroadcastMessage<T>(T msg, DeliveryType deliveryType, GameConnection.RecipientList recipientList, FG_NetworkID[] excludedRecipients, int amountExcluded = 0) where T : GameMessageBase, ICopyable<T>, new()
        {
            // The cast picks the overload that takes a GameConnection and excludes no single
            // client.
            BroadcastMessage(msg, deliveryType, recipientList, (GameConnection)null, excludedRecipients, amountExcluded);
        }

        public void BroadcastMessage<T>(T msg, DeliveryType deliveryType, GameConnection.RecipientList recipientList, FG_NetworkID excludedClientNetworkID) where T : GameMessageBase, ICopyable<T>, new()
        {
            // Resolves the network ID to its connection first; an unknown ID gives whatever the
            // manager returns for no match.
            GameConnection excludedClient = _gameConnectionManager.GetConnectionForNetworkID(excludedClientNetworkID);
            BroadcastMessage(msg, deliveryType, recipientList, excludedClient, null, 0);
        }

        /// <summary>
        /// When no connection matches, an error is logged and nothing is sent.
        /// </summary>
        public void SendMessageToClient(FG_NetworkID playerNetworkID, GameMessageBase msg, DeliveryType deliveryType)
        {
            GameConnection connection = _gameConnectionManager.GetConnectionForNetworkID(playerNetworkID);
            if (connection != null)
            {
                SendMessageToClient(connection, msg, deliveryType);
            }
            else
            {
                Debug.LogErrorFormat("[FG_NetworkManager] Sending message to client we couldn't find, with networkID = {0}", playerNetworkID);
            }
        }

        /// <summary>
        /// Follows the same order as BroadcastMessage: notify, serialize and return to the pool,
        /// then send on the chosen channel.
        /// </summary>
        public void SendMessageToClient(GameConnection gc, GameMessageBase msg, DeliveryType deliveryType)
        {
            GDbg.Ensure(!msg.IsInMessagePool);

            MessageSent?.Invoke(msg);

            ArraySegment<byte> serialisedMsg = SerializeAndDeallocateGameMessage(msg);
            if (deliveryType == DeliveryType.Reliable)
            {
                gc.SendReliable(serialisedMsg);
            }
            else
            {
                gc.SendUnreliable(serialisedMsg);
            }
        }

        /// <summary>
        /// Client-side path: the bytes go to ConnectionToServer, which must be set.
        /// </summary>
        public void SendMessageToServer(GameMessageBase msg, DeliveryType deliveryType)
        {
            GDbg.Ensure(!msg.IsInMessagePool);

            MessageSent?.Invoke(msg);

            ArraySegment<byte> serialisedMsg = SerializeAndDeallocateGameMessage(msg);
            if (deliveryType == DeliveryType.Reliable)
            {
                ConnectionToServer.SendReliable(serialisedMsg);
            }
            else
            {
                ConnectionToServer.SendUnreliable(serialisedMsg);
            }
        }

        public virtual void LogRejectedConnections()
        {
        }

        /// <summary>
        /// Returns a live view of the manager's connection dictionary, not a copy, so it reflects
        /// later changes.
        /// </summary>
        public Dictionary<int, GameConnection>.ValueCollection AllGameConnections()
        {
            return _gameConnectionManager.AllGameConnections;
        }

        public virtual void Shutdown()
        {
        }

        /// <summary>
        /// Hands off to the message handler, which must have been set by the concrete manager.
        /// </summary>
        public void ProcessDueInboundMessages()
        {
            NetMsgHandler.ProcessDueInboundMessages();
        }

        public void MarkAllConnectionsAsUnready()
        {
            _gameConnectionManager.MarkAllConnectionsAsUnready();
        }

        public void BootstrapNetworkObjects()
        {
            if (FG_NetworkGame.getLocalInstance() == null)
            {
                FG_NetworkGame.pCreateLocalObject();
            }
        }

        public void NotifyOfMessageSent(GameMessageBase msg)
        {
            MessageSent?.Invoke(msg);
        }

        protected void OnNewConnectionMade(GameConnection newConnection)
        {
            NewConnectionMade?.Invoke(newConnection);
        }

        /// <summary>
        /// Example: with PingPeriod 1 and a ping sent at 10.2 s, the next is due at 11.2 s. While
        /// the server connection is down, no new time is scheduled, so every later call checks
        /// again until it reconnects.
        /// </summary>
        public void SendPingIfDue()
        {
            if (Time.realtimeSinceStartup < _nextPingTime)
            {
                return;
            }

            if (!ConnectionToServer.IsConnected)
            {
                return;
            }

            GameMessagePing ping = GameMessageFactory.AllocateMessage<GameMessagePing>();
            ping.SetCreatedAtNow();
            SendMessageToClient(ConnectionToServer, ping, DeliveryType.Unreliable);
            ScheduleNextPing();
        }

        /// <summary>
        /// A client resets its server connection's count; otherwise, as on a host, every managed
        /// connection is reset.
        /// </summary>
        public void ResetSerializationErrors()
        {
            if (_serverGameConnection != null)
            {
                _serverGameConnection.ResetSerialisationErrors();
            }
            else
            {
                _gameConnectionManager.ResetSerializationErrors();
            }
        }

        private void ScheduleNextPing()
        {
            _nextPingTime = Time.realtimeSinceStartup + PingPeriod;
        }

        /// <summary>
        /// The message is serialized before it is returned to the pool, so the caller's reference
        /// must not be used afterwards.
        /// </summary>
        public static ArraySegment<byte> SerializeAndDeallocateGameMessage(GameMessageBase msg)
        {
            msg.Serialize(NetworkWriter);
            GameMessageFactory.Deallocate(msg);
            return NetworkWriter.AsArraySegment();
        }

        public static byte GetMessageID(EnumGameMessageType messageType)
        {
            return (byte)((int)messageType + GameMessageTypeBase);
        }

        /// <summary>
        /// The cast happens before the range check, but an out-of-range byte such as 56 or 105
        /// fails the assert and yields GMT_NUM_TYPES instead.
        /// </summary>
        public static EnumGameMessageType GetMessageType(byte messageID)
        {
            EnumGameMessageType messageType = (EnumGameMessageType)(messageID - GameMessageTypeBase);
            if (messageID < GameMessageTypeBase || messageID > GameMessageTypeMaxID)
            {
                GDbg.assert(false, string.Format("Could not get type of messageID {0}, ID is out of range for EnumGameMessageType", messageID));
                messageType = EnumGameMessageType.GMT_NUM_TYPES;
            }
            return messageType;
        }

        /// <summary>
        /// Entries whose Target is not a live MetricNetworkConnection are skipped rather than
        /// removed.
        /// </summary>
        private static void UpdateNetworkQualityStatisticSamplers()
        {
            for (int i = 0; i < MetricNetworkConnection.Connections.Count; i++)
            {
                MetricNetworkConnection connection = MetricNetworkConnection.Connections[i].Target as MetricNetworkConnection;
                connection?.UpdateQualityStatisticSamplers();
            }
        }

        /// <summary>
        /// Owns the manager until AbortConnection shuts it down and drops it. After that
        /// IsConnected is false, and a second abort does nothing.
        /// </summary>
        public class NetworkRequest
        {
            public FG_NetworkManager NetworkManager { get; private set; } = null;

            public NetworkRequest(FG_NetworkManager networkManager)
            {
                GDbg.assert(networkManager != null);
                NetworkManager = networkManager;
            }

            public bool IsConnected
            {
                get { return NetworkManager != null && NetworkManager.IsConnected; }
            }

            public void AbortConnection()
            {
                if (NetworkManager != null)
                {
                    NetworkManager.Shutdown();
                    NetworkManager = null;
                }
            }
        }

        public struct NetworkInfo
        {
            public int maxBandwidth;
            public int packetLoss;
            public int ackCount;
            public int rtt;
            public int outPacketLossPercent;
            public int totalBytesSent;
            public int totalBytesReceived;
            public int reliablePacketQueue;
            public int unreliablePacketQueue;
            public NetConnQuality stateQuality;

            /// <summary>
            /// Sets every field to zero and the quality to Disconnected; GetNetworkInfo in the
            /// loopback manager relies on this.
            /// </summary>
            public void Reset()
            {
                maxBandwidth = 0;
                packetLoss = 0;
                ackCount = 0;
                rtt = 0;
                outPacketLossPercent = 0;
                stateQuality = NetConnQuality.Disconnected;
                totalBytesSent = 0;
                totalBytesReceived = 0;
                reliablePacketQueue = 0;
                unreliablePacketQueue = 0;
            }
        }

        public enum DeliveryType
        {
            Reliable,
            Unreliable,
            None
        }

        public enum NetConnQuality
        {
            Disconnected,
            Good,
            Medium,
            High,
            Extreme
        }
    }

    public class ReliableMessageQueueOverflow : Exception
    {
        protected ReliableMessageQueueOverflow()
        {
        }

        public ReliableMessageQueueOverflow(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Beyond the abstract transport members, this keeps timer-based disconnection, snapshot age
    /// statistics and a serialization error counter. All of these use Time.realtimeSinceStartup.
    /// </summary>
    public abstract class GameConnection
    {
        public enum ConnectionState : byte
        {
            Disconnected,
            Connecting,
            Unauthenticated,
            LoggedIn,
            Disconnecting
        }

        public enum RecipientList
        {
            Authenticated, // Send only to connections that are logged in
            AuthenticatedAndReady, // "Ready" here means the connection has a player object and are waiting in lobby to play
            Trusted,
            AuthenticatedAndTrusted,
            All // Send to all connections including dead ones
        }

        public enum ResultStatus
        {
            Ok,
            ErrorFailedToFlushReliableMessage,
        }

        public abstract string RemoteAddress { get; }
        public abstract FG_NetworkID LocalNetworkID { get; set; }
        public abstract FG_NetworkID RemoteNetworkID { get; set; }
        public abstract bool IsConnected { get; }
        public abstract bool IsUnauthenticated { get; }
        public abstract bool IsLoggedIn { get; }
        public abstract bool IsTrusted { get; set; }
        public abstract float TimeInConnectionState { get; }
        public abstract string RemotePlatformAccountName { get; set; }
        public abstract string RemotePlayerGeneratedName { get; set; }
        public abstract string RemotePlayerPlatformID { get; set; }
        public abstract string PlatformAccountID { get; set; }
        public abstract bool ReadyForGameplay { get; set; }
        public abstract float TimeLastInboundMessageReceived { get; set; }
        public abstract uint MessagesSent { get; }
        public abstract uint MessagesReceived { get; }
        public abstract float MessagesReceivedPerSecond { get; }
        public abstract float SimulatedExtraLatency { get; set; }

        /// <summary>
        /// Positive infinity means no disconnection is pending, because CheckPendingDisconnection's
        /// time comparison can never pass.
        /// </summary>
        private float _disconnectAfter = float.PositiveInfinity;
        private EnumDisconnectReasonForced _pendingDisconnectReason;

        private int _numSnapshotSamples = 0;
        private float _totalSnapshotAges = 0.0f;
        /// <summary>
        /// These start at the opposite infinities so the first sample becomes both oldest and
        /// newest. Until then the properties report the infinities.
        /// </summary>
        private float _oldestSnapshot = float.NegativeInfinity;
        private float _newestSnapshot = float.PositiveInfinity;

        int _numSerialisationErrors = 0;
        const int MaxSerialisationErrors = 5;

        public abstract override string ToString();
        
        public abstract void AdvanceToConnectedState();
        public abstract void AdvanceToLoggedInState();

        public abstract void Disconnect(EnumDisconnectReasonForced reason);
        public abstract void Cleanup();
        
        public abstract void SendReliable(ArraySegment<byte> msg);
        public abstract void SendUnreliable(ArraySegment<byte> msg);
        
        public abstract void IncrementMessageExcludedFromBroadcast();

        public abstract void SubscribeTo(MIVAREXNetID netObjectId);
        public abstract void UnsubscribeFrom(MIVAREXNetID netObjectId);
        public abstract bool IsSubscribedTo(MIVAREXNetID netObjectId);

        public abstract void UpdateConnectionQualityMetrics();
        public abstract float CurrentRtt();

        public abstract float CurrentLag();

        /// <summary>
        /// Only an earlier deadline replaces a pending one. For example, with 12 s pending and
        /// delay 5 at time 10, the target of 15 is ignored; with delay 1 the target of 11 replaces
        /// both the time and the reason. An equal time keeps the existing reason.
        /// </summary>
        public void ScheduleDisconnection(EnumDisconnectReasonForced reason, float delay)
        {
            // Prevent combining a ClientDisconnectingGracefully reason with an EnumDisconnectReasonForced.ConnectionTimeout reason
            if (_disconnectAfter <= Time.realtimeSinceStartup + delay) return;

            _pendingDisconnectReason = reason;
            _disconnectAfter = Time.realtimeSinceStartup + delay;
        }

        public float PendingDisconnectionTime
        {
            get { return _disconnectAfter; }
        }

        /// <summary>
        /// Called for each connection through GameConnectionManager.CheckForPendingDisconnections.
        /// </summary>
        public void CheckPendingDisconnection()
        {
            if (Time.realtimeSinceStartup >= PendingDisconnectionTime)
            {
                Disconnect(_pendingDisconnectReason);
            }
        }

        public void RecordMovementMessageAge(float ageOfSnapshot)
        {
            _oldestSnapshot = Mathf.Max(ageOfSnapshot, _oldestSnapshot);
            _newestSnapshot = Mathf.Min(ageOfSnapshot, _newestSnapshot);
            _totalSnapshotAges += ageOfSnapshot;
            ++_numSnapshotSamples;
        }

        public float OldestMovementMessageAge
        {
            get { return _oldestSnapshot; }
        }

        public float NewestMovementMessageAge
        {
            get { return _newestSnapshot; }
        }

        public float AverageMovementMessageAge
        {
            // Returns 0 when nothing has been recorded, avoiding a division by zero.
            get { return (_numSnapshotSamples > 0) ? (_totalSnapshotAges / _numSnapshotSamples) : 0.0f; }
        }

        public string ToNameLogString()
        {
            return LoggingUtils.GetPrintablePlayerName(RemotePlatformAccountName, RemotePlayerGeneratedName, RemotePlayerPlatformID);
        }

        /// <returns>true if serialisation errors exceed threshold</returns>
        public bool HandleSerialisationError()
        {
            // Returns false for the first five errors and true from the sixth on, until
            // ResetSerialisationErrors sets the count back to zero.
            ++_numSerialisationErrors;
            return _numSerialisationErrors > MaxSerialisationErrors;
        }

        public void ResetSerialisationErrors()
        {
            _numSerialisationErrors = 0;
        }
    }

    /// <summary>
    /// Track lag using both a short-term and long-term moving average.
    /// Uses a short-term moving average to track the amount of "short spikes" of lag we have over relatively long periods of time.
    /// Otherwise, we can use a long-term moving average to track lag spikes over a shorter period of time.
    /// </summary>
    public class GameConnectionLagTracker
    {
        private readonly float _initialValue;
        private readonly FGDisconnectValues _disconnectValues;

        private MovingAverageWithMinSamples _longSpikeMovingAverage;
        private MovingAverageWithMinSamples _shortSpikeMovingAverage;

        private List<float> _shortSpikeSecondsSinceStartHistory;

        public GameConnectionLagTracker(int samplesPerSecond, FGDisconnectValues disconnectValues) : this(0.0f, samplesPerSecond, disconnectValues)
        {
        }

        /// <summary>
        /// Window lengths are samples per second times the configured seconds, rounded. For
        /// example, 10 samples per second over 3 seconds gives a 30-sample window.
        /// </summary>
        public GameConnectionLagTracker(float initialValue, int samplesPerSecond, FGDisconnectValues disconnectValues)
        {
            _initialValue = initialValue;
            _disconnectValues = disconnectValues;

            _longSpikeMovingAverage = new MovingAverageWithMinSamples(Mathf.RoundToInt(samplesPerSecond * disconnectValues.HighLagLongSpikeSeconds), initialValue);
            _shortSpikeMovingAverage = new MovingAverageWithMinSamples(Mathf.RoundToInt(samplesPerSecond * disconnectValues.HighLagShortSpikeSeconds), initialValue);

            _shortSpikeSecondsSinceStartHistory = new List<float>(10);
        }

        /// <summary>
        /// Fold the new lag data into the moving average estimates.
        /// Note! If this method is called at a much higher frequency (not near invoked in last 10ms) than the samplesPerSecond given in
        /// the constructor, moving averages will be invalid and lag will be incorrectly tracked.
        /// </summary>
        /// <param name="lag">Lag in seconds</param>
        /// <param name="secondsSinceStart">Non-resetting seconds since start used to track short lag spikes</param>
        public void TrackLag(float lag, float secondsSinceStart)
        {
            // Both averages take every sample, so the call rate must match the samplesPerSecond
            // passed to the constructor.
            _longSpikeMovingAverage.Update(lag);
            _shortSpikeMovingAverage.Update(lag);

            // When a spike is found, its time is recorded and the short average is reset to the
            // initial value. The next spike is then measured from new samples rather than from
            // those that made this one.
            if (IsThereAShortHighLagSpike())
            {
                StartNewShortSpike(secondsSinceStart);
            }

            // Remove old spikes that lay before the start of the current time window
            ClearOldSpikes(secondsSinceStart - _disconnectValues.HighLagShortSpikesTimeWindowSeconds);
        }

        public bool IsThereALongHighLagSpike()
        {
            return _longSpikeMovingAverage.IsValid && _longSpikeMovingAverage.CurrentValue >= _disconnectValues.MaxLag;
        }

        public bool IsThereAShortHighLagSpike()
        {
            return _shortSpikeMovingAverage.IsValid && _shortSpikeMovingAverage.CurrentValue >= _disconnectValues.MaxLag;
        }

        public bool AreThereTooManyShortSpikes()
        {
            // Strictly greater, so exactly the configured maximum number of spikes does not count
            // as too many.
            return GetNumShortSpikes() > _disconnectValues.HighLagMaxShortSpikesInTimeWindow;
        }

        public int GetNumShortSpikes()
        {
            return _shortSpikeSecondsSinceStartHistory.Count;
        }

        public float GetCurrentLongSpikeLag()
        {
            return _longSpikeMovingAverage.CurrentValue;
        }

        /// <summary>
        /// Entries are appended in time order when secondsSinceStart never decreases, so everything
        /// before the first entry newer than the cutoff is stale. If no entry is newer, the whole
        /// list is cleared; an empty list removes nothing.
        /// </summary>
        private void ClearOldSpikes(float recentSpikesSecondsSinceStart)
        {
            int firstRelevantSpikeIndex = _shortSpikeSecondsSinceStartHistory.Count;
            // Start at low index since this should contain few items
            for (int i = 0; i < _shortSpikeSecondsSinceStartHistory.Count; i++)
            {
                if (_shortSpikeSecondsSinceStartHistory[i] > recentSpikesSecondsSinceStart)
                {
                    firstRelevantSpikeIndex = i;
                    break;
                }
            }
            _shortSpikeSecondsSinceStartHistory.RemoveRange(0, firstRelevantSpikeIndex);
        }

        private void StartNewShortSpike(float secondsSinceStart)
        {
            _shortSpikeSecondsSinceStartHistory.Add(secondsSinceStart);
            _shortSpikeMovingAverage.Reset(_initialValue);
        }
    }
}
