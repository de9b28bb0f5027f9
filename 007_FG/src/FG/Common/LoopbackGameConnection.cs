/*
 * Stands in for a network connection that delivers messages to an FG_LoopbackNetworkManager in the
 * same process. Every send copies the bytes and hands them straight to the manager's
 * ReceiveMessageFromLoopbackConnection, recording the receive time on the way. Login and
 * connection flags report fixed values, trust is settable, quality figures and counters stay at
 * zero, and subscription calls are ignored. A private connection-state field moves through
 * Unauthenticated, LoggedIn and Disconnected via the Advance methods and Disconnect/Cleanup,
 * independently of those flags.
 */
using UnityEngine;

namespace FG.Common
{
    public class LoopbackGameConnection : GameConnection
    {
        public override string RemoteAddress => "localhost";
        public override FG_NetworkID LocalNetworkID { get; set; }
        public override FG_NetworkID RemoteNetworkID { get; set; }
        public override string PlatformAccountID { get; set; }

        public override string RemotePlatformAccountName { get; set; }
        public override string RemotePlayerGeneratedName { get; set; }

        public override string RemotePlayerPlatformID { get; set; }

        public override bool IsConnected => true;
        public override bool IsUnauthenticated => true;
        /// <summary>
        /// This is constant true, so GameConnectionManager's Authenticated recipient filters always
        /// include a loopback connection, and KickConnectionsNotLoggedIn never disconnects it.
        /// </summary>
        public override bool IsLoggedIn => true;
        /// <summary>
        /// Trusted by default; unlike the login flags this one can be turned off, which drops the
        /// connection from Trusted broadcasts.
        /// </summary>
        public override bool IsTrusted { get; set; } = true;

        /// <summary>
        /// Starts false; AuthenticatedAndReady broadcasts read it and MarkAllConnectionsAsUnready
        /// clears it through this setter.
        /// </summary>
        public override bool ReadyForGameplay { get; set; }
        public override float TimeInConnectionState { get; } = 0f;
        public override float TimeLastInboundMessageReceived { get; set; }
        /// <summary>
        /// These counters are getter-only with no initializer, so they always read 0.
        /// </summary>
        public override uint MessagesSent { get; }
        public override uint MessagesReceived { get; }
        public override float MessagesReceivedPerSecond { get; }
        private float _simulatedExtraLatency;
        public override float SimulatedExtraLatency
        {
            get => _simulatedExtraLatency;
            set
            {
                // The value is stored and returned, but nothing in this class reads it to delay
                // delivery.
                Debug.LogWarning("[LoopbackGameConnection] SimulatedExtraLatency is being set, but this not implemented for loopback connections.");
                _simulatedExtraLatency = value;
            }
        }

        /// <summary>
        /// Starts as Disconnected; none of the overridden status properties above read it.
        /// </summary>
        private GameConnection.ConnectionState _connectionState = GameConnection.ConnectionState.Disconnected;
        private FG_LoopbackNetworkManager _networkManager;

        public LoopbackGameConnection(FG_LoopbackNetworkManager networkManager)
        {
            Debug.LogFormat("Created LoopbackGameConnection to {0}", networkManager);
            _networkManager = networkManager;
        }

        public override string ToString()
        {
            return "LoopbackGameConnection";
        }

        public override void AdvanceToConnectedState()
        {
            _connectionState = GameConnection.ConnectionState.Unauthenticated;
        }

        public override void AdvanceToLoggedInState()
        {
            _connectionState = GameConnection.ConnectionState.LoggedIn;
        }

        /// <summary>
        /// The reason is ignored; disconnecting only resets the internal state, and nothing here
        /// removes the connection from a GameConnectionManager.
        /// </summary>
        public override void Disconnect(EnumDisconnectReasonForced reason)
        {
            Cleanup();
        }

        public override void Cleanup()
        {
            _connectionState = GameConnection.ConnectionState.Disconnected;
        }

        /// <summary>
        /// This is a no-op, so exclusions from unreliable broadcasts are not counted for loopback
        /// connections.
        /// </summary>
        public override void IncrementMessageExcludedFromBroadcast() {}

        private void SendConnectionRequest(int numPlayers)
        {
            // The message carries a fixed network ID rather than RemoteNetworkID.
            FG_NetworkID networkID = new FG_NetworkID(123456);

            GameMessageClientConnectClient msg = GameMessageFactory.AllocateMessage<GameMessageClientConnectClient>();

            msg.playerNetworkID = networkID;
            // The player count is narrowed to a byte, so counts above 255 wrap.
            msg.numLocalPlayers = (byte)numPlayers;

            // The message goes through the same SendReliable path as outgoing traffic, so it
            // reaches the loopback network manager as if received from this connection.
            SendReliable(FG_NetworkManager.SerializeAndDeallocateGameMessage(msg));
        }

        private void SendReadyRequest(PlayerReadinessState readinessState)
        {
            FG_NetworkID networkID = new FG_NetworkID(123456);

            GameMessageClientSetReady msg = GameMessageFactory.AllocateMessage<GameMessageClientSetReady>();

            msg.playerNetworkID = networkID;
            msg.readinessState = readinessState;

            SendReliable(FG_NetworkManager.SerializeAndDeallocateGameMessage(msg));
        }

        private void SendSpawnRequest(uint playerID)
        {
            FG_NetworkID networkID = new FG_NetworkID(123456);

            GameMessageClientRequestSpawnPlayer msg = GameMessageFactory.AllocateMessage<GameMessageClientRequestSpawnPlayer>();

            msg._networkID = networkID;
            msg._playerID = playerID;
            msg._playerName = "LocalPlayer" + playerID;

            SendReliable(FG_NetworkManager.SerializeAndDeallocateGameMessage(msg));
        }

        /// <inheritdoc cref="GameConnection.SubscribeTo(MIVAREXNetID)"/>
        public override void SubscribeTo(MIVAREXNetID netObjectId)
        {
            // Do nothing. Loopback server sends the messages no matter what.
        }

        /// <inheritdoc cref="GameConnection.UnsubscribeFrom(MIVAREXNetID)"/>
        public override void UnsubscribeFrom(MIVAREXNetID netObjectId)
        {
            // Do nothing. Loopback server sends the messages no matter what.
        }

        /// <inheritdoc cref="GameConnection.IsSubscribedTo(MIVAREXNetID)"/>
        public override bool IsSubscribedTo(MIVAREXNetID netObjectId)
        {
            // Always false, since SubscribeTo records nothing.
            return false;
        }

        /// <inheritdoc cref="GameConnection.UpdateConnectionQualityMetrics"/>
        public override void UpdateConnectionQualityMetrics()
        {
            // Do nothing. Loopback server has no latency.
        }

        /// <inheritdoc cref="GameConnection.CurrentRtt"/>
        public override float CurrentRtt()
        {
            return 0;
        }

        /// <inheritdoc cref="GameConnection.CurrentLag"/>
        public override float CurrentLag()
        {
            return 0;
        }

        /// <summary>
        /// The copy starts at msg.Offset in the backing array. The receiver
        /// gets its own buffer, so it does not depend on the sender's array staying unchanged.
        /// </summary>
        public override void SendReliable(System.ArraySegment<byte> msg)
        {
            byte[] clone = new byte[msg.Count];
            System.Array.Copy(msg.Array, msg.Offset, clone, 0, msg.Count);

            // Delivery is synchronous: the network manager's receive call runs before SendReliable
            // returns, with no queue in between.
            ReceiveMessage(clone);
        }

        public override void SendUnreliable(System.ArraySegment<byte> msg)
        {
            // This behaves exactly like SendReliable, so unreliable sends are never dropped or
            // reordered over loopback.
            byte[] clone = new byte[msg.Count];
            System.Array.Copy(msg.Array, msg.Offset, clone, 0, msg.Count);

            ReceiveMessage(clone);
        }

        private void ReceiveMessage(byte[] msg)
        {
            // The time is stamped from unscaled real time, so pausing or scaling game time does
            // not affect it.
            TimeLastInboundMessageReceived = Time.realtimeSinceStartup;
            _networkManager.ReceiveMessageFromLoopbackConnection(this, msg);
        }
    }
}
