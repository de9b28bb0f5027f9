/*
 * Wraps one Unity NetworkConnection as a GameConnection, tracking its login state, remote
 * identity, object subscriptions and traffic figures. The state moves from Connecting to
 * Unauthenticated to LoggedIn through the Advance methods, or starts at a connected state when
 * created server side. Disconnect and Cleanup set Disconnecting, after which both send methods
 * return without sending. Traffic counts come from the shared NetworkMessageStats, keyed by the
 * Unity connection ID. UpdateConnectionQualityMetrics must be called periodically to feed
 * MessagesReceivedPerSecond, and lag figures exist only after StartTrackingLag creates the
 * tracker.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Types;
using System.Collections.Generic;
using MIVAREX.Utility;

namespace FG.Common
{
	public class UnityNetworkingGameConnection : GameConnection, ILagTrackingGameConnection
	{
    /// <summary>
    /// Uses the realtime clock, so TimeInConnectionState is unaffected by time scaling.
    /// </summary>
    private float _timeEnteredConnectionState = 0.0f;
    private readonly NetworkConnection _unityConnection;
    private GameConnectionLagTracker _lagTracker;
    /// <summary>
    /// Stays 0 until FindRemotePort runs, so RemoteAddress shows port 0 for a connection that has
    /// not yet reached a connected state.
    /// </summary>
    private int _remotePort;
    private GameConnectionManager _gameConnectionManager;
    private readonly NetworkMessageStats _networkMessageStats;
    private FG_NetworkID _remoteNetworkID;
    private string _remotePlatformAccountName;

    /// <summary>
    /// Every state change goes through here so that the time spent in the new state restarts at
    /// zero.
    /// </summary>
    private void SetConnectionState(GameConnection.ConnectionState value)
    {
      _timeEnteredConnectionState = Time.realtimeSinceStartup;
      _connectionState = value;
    }

    public int ConnectionId { get { return _unityConnection.connectionId; } }
    public int HostId { get { return _unityConnection.hostId; } }
		public override string RemoteAddress { get { return (_unityConnection != null) ? _unityConnection.address + ":" + _remotePort : "<none>"; } }
		public override FG_NetworkID LocalNetworkID { get; set; }
		public override FG_NetworkID RemoteNetworkID
		{
			get { return _remoteNetworkID; }
			set
			{
				_remoteNetworkID = value;
				// The ID is copied onto the underlying connection when it is a
				// MetricNetworkConnection, so its metrics carry the same identity.
				if (_unityConnection is MetricNetworkConnection metricConnection)
				{
					metricConnection.RemoteNetworkID = _remoteNetworkID;
				}
			}
		}

		public override string RemotePlatformAccountName
		{
			get { return _remotePlatformAccountName; }
			set
			{
				_remotePlatformAccountName = value;
				if (_unityConnection is MetricNetworkConnection metricConnection)
				{
					metricConnection.PlayerID = _remotePlatformAccountName;
				}
			}
		}

		public override string RemotePlayerGeneratedName { get; set; }
		public override string RemotePlayerPlatformID { get; set; }

		public override bool IsTrusted { get; set; } = false;
		/// <summary>
		/// Unauthenticated already counts as connected; Connecting, Disconnecting and Disconnected
		/// do not.
		/// </summary>
		public override bool IsConnected { get { return _connectionState == GameConnection.ConnectionState.Unauthenticated || _connectionState == GameConnection.ConnectionState.LoggedIn; } }
		public override bool IsUnauthenticated { get { return _connectionState == GameConnection.ConnectionState.Unauthenticated; } }
		public override bool IsLoggedIn { get { return _connectionState == GameConnection.ConnectionState.LoggedIn; } }
    public override float TimeInConnectionState { get { return Time.realtimeSinceStartup - _timeEnteredConnectionState; } }
    private GameConnection.ConnectionState _connectionState = GameConnection.ConnectionState.Disconnected;
		public override bool ReadyForGameplay { get; set; }
		/// <summary>
		/// Both counters are read live from NetworkMessageStats and are not stored per instance.
		/// </summary>
		public override uint MessagesSent => _networkMessageStats.MessagesSentByConnection(_unityConnection.connectionId);
		public override uint MessagesReceived => _networkMessageStats.MessagesReceivedByConnection(_unityConnection.connectionId);
		private float _messagesReceivedTimer = 0;
		private uint _previousNumMessagesReceived = 0;
		/// <summary>
		/// Built with a size of 5; each entry is the count received during one interval of roughly
		/// a second, pushed by UpdateConnectionQualityMetrics.
		/// </summary>
		private readonly Ringbuffer<uint> _messagesReceivedHistory = new Ringbuffer<uint>(5);
		public override float MessagesReceivedPerSecond
		{
			get
			{
				if (_messagesReceivedHistory.Count == 0)
					return 0;

				uint sum = 0;
				for (int index = 0; index < _messagesReceivedHistory.Count; index++)
				{
					sum += _messagesReceivedHistory[index];
				}

				// The result is the mean of the stored counts; for example 10, 12 and 14 give 12
				// messages per second.
				return sum / (float)_messagesReceivedHistory.Count;
			}
		}

		public override float SimulatedExtraLatency { get; set; }
		public override string PlatformAccountID { get; set; }
		/// <summary>
		/// Starts at construction time and is refreshed by
		/// UnityNetworkMessageHandler.PeekAndHandleMessage for each message that decodes.
		/// </summary>
		public override float TimeLastInboundMessageReceived { get; set; } = Time.realtimeSinceStartup;

    private HashSet<MIVAREXNetID> _subscriptions = new HashSet<MIVAREXNetID>();
		/// <summary>
		/// netMessageStats is stored without a check, yet the send methods, the message counters
		/// and Disconnect all read from it.
		/// </summary>
		public UnityNetworkingGameConnection(NetworkConnection unityConnection, GameConnection.ConnectionState initialState, NetworkMessageStats netMessageStats)
		{
			_unityConnection = unityConnection;
      SetConnectionState(initialState);

      _networkMessageStats = netMessageStats;

			// if we are server, we assume we will immediately be connected,
			// so we should try to locate our remote port
			if (initialState == GameConnection.ConnectionState.Unauthenticated ||
				initialState == GameConnection.ConnectionState.LoggedIn)
			{
				// A client-side connection starts in Connecting, and its port is looked up later
				// in AdvanceToConnectedState.
				FindRemotePort();
			}
		}

		public override void SubscribeTo(MIVAREXNetID netObjectId)
		{
			// A duplicate subscribe only logs an error; the set is left unchanged.
			if (IsSubscribedTo(netObjectId))
			{
				Debug.LogError($"[UnityNetworkingGameConnection] {this} was already subscribed to {netObjectId}, but was asked to re-subscribe");
			}
			else
			{
				_subscriptions.Add(netObjectId);
			}
		}
		public override void UnsubscribeFrom(MIVAREXNetID netObjectId)
		{
			// Unsubscribing from an ID that is not in the set logs an error and changes nothing.
			if (!IsSubscribedTo(netObjectId))
			{
				Debug.LogError($"[UnityNetworkingGameConnection] {this} was not subscribed to {netObjectId}, but was asked to un-subscribe");
			}
			else
			{
				_subscriptions.Remove(netObjectId);
			}
		}
		public override bool IsSubscribedTo(MIVAREXNetID netObjectId)
		{
			return _subscriptions.Contains(netObjectId);
		}

		public override string ToString()
		{
			return "<GameConnection ConnectionId=" + ((_unityConnection != null) ? _unityConnection.connectionId.ToString() : "null") + " RemoteNetworkID=" + RemoteNetworkID.ToString() + ">";
		}

		/// <summary>
		/// Must be called only from Connecting; the remote port is looked up here because the
		/// transport now knows the connection.
		/// </summary>
		public override void AdvanceToConnectedState() // our call to connect must have finished for us to be in this state
		{
			GDbg.assert(_connectionState == GameConnection.ConnectionState.Connecting);
			SetConnectionState(GameConnection.ConnectionState.Unauthenticated);
			FindRemotePort();
		}
		public override void AdvanceToLoggedInState() // they passed authentication, let them through
		{
			// Login is only allowed straight from Unauthenticated.
			GDbg.assert(_connectionState == GameConnection.ConnectionState.Unauthenticated);
			SetConnectionState(GameConnection.ConnectionState.LoggedIn);
		}

		/// <summary>
		/// Calling this a second time returns early, so the event and the low-level disconnect
		/// happen once per connection.
		/// </summary>
		public override void Disconnect(EnumDisconnectReasonForced reason)
		{
			GDbg.assert(_connectionState == GameConnection.ConnectionState.Unauthenticated ||
						_connectionState == GameConnection.ConnectionState.LoggedIn ||
						_connectionState == GameConnection.ConnectionState.Disconnecting);

			// if we are already in the process of disconnecting, do nothing -- no problem
			if (_connectionState == GameConnection.ConnectionState.Disconnecting)
			{
				return;
			}
			else
			{
				// On the server the peer is identified by the remote ID; on a client the log uses
				// the local ID.
				var remoteNetID = GameStateView.Instance.IsGameServer ? RemoteNetworkID : LocalNetworkID;
				Debug.LogFormat("[UnityNetworkingGameConnection] Disconnecting : {0}  Reason: {1}\nMessage Stats:\n{2}", remoteNetID, reason, _networkMessageStats.GetStatsStringForConnection(_unityConnection.connectionId));

				if (_unityConnection.isConnected)
				{
					Debug.LogFormat("[UnityNetworkingGameConnection] Also disconnecting low level connection <{0}>", _unityConnection.ToString());

					// Pending channel data is flushed before the low-level connection closes.
					_unityConnection.FlushChannels();
					_unityConnection.Disconnect();
				}

				// The event is broadcast before Cleanup runs, so listeners still see the previous
				// connection state.
				Events.Broadcaster.Instance.Broadcast(new DisconnectInfoEvent(this, reason, DateTime.UtcNow));
				Cleanup();
			}
		}

        /// <summary>
        /// This sets Disconnecting without touching the low-level connection, so both send methods
        /// and any later Disconnect call stop early.
        /// </summary>
        public override void Cleanup()
        {
            SetConnectionState(GameConnection.ConnectionState.Disconnecting);
        }

		public override void SendReliable(ArraySegment<byte> message)
		{
			GDbg.assert(_connectionState >= GameConnection.ConnectionState.Unauthenticated);
			GDbg.assert(message.Count != 0, "Trying to send an empty byte array");

			// if we are disconnecting, do nothing -- no problem
			if (_connectionState == GameConnection.ConnectionState.Disconnecting)
			{
				return;
			}
			else
			{
				// This is a direct bypass of Sending Game Messages - Use Judiciously!

				// QOS Playbook: Channel 0 maps to Reliable Sequenced
				bool success = _unityConnection.Send(message, (int)BrisaRa.QoSChannel.ReliableSequenced); // use our direct version
				// A failed send is only logged; the message is still counted as sent below.
				if (!success)
				{
					Debug.LogFormat("[UnityNetworkingGameConnection] Failed to DIRECT SEND RELIABLE message. Last Error: {0}", Enum.GetName(typeof(NetworkError), _unityConnection.lastError));
				}

				// The first byte of the segment holds the message type ID and is mapped through
				// FG_NetworkManager for the per-type statistics.
				EnumGameMessageType type = FG_NetworkManager.GetMessageType(message.Array[message.Offset]);
				if (type != EnumGameMessageType.GMT_NUM_TYPES) // make sure it's a real type instead of a placeholder value
				{
					_networkMessageStats.GameMessageSent(type, _unityConnection.connectionId);
				}
			}
		}

		public override void SendUnreliable(ArraySegment<byte> message)
		{
			GDbg.assert(_connectionState >= GameConnection.ConnectionState.Unauthenticated);
			GDbg.assert(message.Count != 0, "Trying to send an empty byte array");

			// if we are disconnecting, do nothing -- no problem
			if (_connectionState == GameConnection.ConnectionState.Disconnecting)
			{
				return;
			}
			else
			{
				// QOS Playbook: Channel 1 maps to Unreliable (Our internal Sequenced works better for our purposes)
				bool success = _unityConnection.Send(message, (int)BrisaRa.QoSChannel.UnreliableSequenced); // use our direct version
				// Unreliable failures log at warning level, while reliable failures use the
				// ordinary log level.
				if (!success)
				{
					Debug.LogWarningFormat("[UnityNetworkingGameConnection] Failed to DIRECT SEND UN-RELIABLE message. Last Error: {0}", Enum.GetName(typeof(NetworkError), _unityConnection.lastError));
				}
				EnumGameMessageType type = FG_NetworkManager.GetMessageType(message.Array[message.Offset]);
				if (type != EnumGameMessageType.GMT_NUM_TYPES) // make sure it's a real type instead of a placeholder value
				{
					_networkMessageStats.GameMessageSent(type, _unityConnection.connectionId);
				}
			}
		}

		/// <summary>
		/// Records, for this connection, a message that a broadcast skipped.
		/// </summary>
		public override void IncrementMessageExcludedFromBroadcast()
		{
			_networkMessageStats.GameMessageExcluded(_unityConnection.connectionId);
		}

		/// <summary>
		/// On the first call the history is empty, so a sample is pushed at once; the timer then
		/// goes negative (for example 0.016 - 1 = -0.984) and the next sample waits about 1.98 s.
		/// </summary>
		public override void UpdateConnectionQualityMetrics()
		{
			// track our own messages received/sec
			_messagesReceivedTimer += Time.unscaledDeltaTime;
			if (_messagesReceivedTimer > 1.0f || _messagesReceivedHistory.Count == 0)
			{
				// Subtracting one second instead of resetting keeps the overshoot; for example a
				// timer of 1.03 leaves 0.03.
				--_messagesReceivedTimer; // keep leftover time for next calculation
				uint totalReceived = MessagesReceived;
				// The first sample is the whole total received so far, because the previous total
				// starts at 0.
				_messagesReceivedHistory.Push(totalReceived - _previousNumMessagesReceived);
				_previousNumMessagesReceived = totalReceived;
			}
		}

		public override float CurrentRtt()
		{
			byte unusedError;
			// Asks the active transport for the round-trip time using this connection's host and
			// connection IDs; the error code it returns is discarded.
			return NetworkManager.activeTransport.GetCurrentRTT(_unityConnection.hostId, _unityConnection.connectionId, out unusedError);
		}

		public override float CurrentLag()
		{
			// Returns the lag of the current long spike, or 0 while no lag tracker exists.
			return GetCurrentLongSpikeLag();
		}

		/// Sampling the remote device decides to delay ALL network receive handling as a way for us to track it!
		/// We could also do this by hooking into a timer and looking for huge deltas between iterations...
		/// But this is the cleaner approach because it also detects pause menus, so it's a better filter
		public void SampleRemoteDelayTime(int remoteDelayTimeMs)
		{
			// Forwarded only when the underlying connection is a MetricNetworkConnection;
			// otherwise the sample is dropped.
			if (_unityConnection is MetricNetworkConnection metricConnection)
			{
				metricConnection.SampleRemoteDelayTime(remoteDelayTimeMs);
			}
		}

		private void FindRemotePort()
		{
			NetworkID unusedID;
			NodeID unusedNodeID;
			byte unusedByte;
			string remoteAddress;
			// Only the port is kept; the address comes from the NetworkConnection itself in
			// RemoteAddress.
			NetworkManager.activeTransport.GetConnectionInfo(this._unityConnection.hostId, this._unityConnection.connectionId, out remoteAddress, out _remotePort, out unusedID, out unusedNodeID, out unusedByte);
		}

		#region ILagTrackingGameConnection

		public bool IsTrackingLag()
		{
			return _lagTracker != null;
		}

		/// <summary>
		/// Replaces any existing tracker, so samples recorded before this call are lost.
		/// </summary>
		public void StartTrackingLag(int samplesPerSecond, FGDisconnectValues disconnectValues)
		{
			_lagTracker = new GameConnectionLagTracker(samplesPerSecond, disconnectValues);
		}

		public void TrackLag(float lag, float secondsSinceStart)
		{
			// Samples are ignored until StartTrackingLag has run.
			_lagTracker?.TrackLag(lag, secondsSinceStart);
		}

		public bool IsThereALongSpike()
		{
			// Reports false when no tracker exists.
			return _lagTracker?.IsThereALongHighLagSpike() ?? false;
		}

		public bool AreThereTooManyShortSpikes()
		{
			return _lagTracker?.AreThereTooManyShortSpikes() ?? false;
		}

		public float GetCurrentLongSpikeLag()
		{
			return _lagTracker?.GetCurrentLongSpikeLag() ?? 0;
		}

		#endregion // ILagTrackingGameConnection

		#region Fall Guys Additions

		/// <summary>
		/// Lets callers reach the metrics wrapper directly; connectionOut is null when the
		/// underlying connection is a plain NetworkConnection.
		/// </summary>
		public bool TryGetMetricNetworkConnection(out MetricNetworkConnection connectionOut)
		{
			if (_unityConnection is MetricNetworkConnection metricConnection)
			{
				connectionOut = metricConnection;
				return true;
			}

			connectionOut = null;
			return false;
		}

		#endregion // Fall Guys Additions
    }
}
