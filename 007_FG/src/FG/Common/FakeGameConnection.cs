/*
 * FakeGameConnection is a GameConnection that never touches a network. It reports fixed values:
 * always connected, logged in and trusted, an RTT of 1, a lag of 0.5 and 1000 messages each way.
 * Its sends, disconnects, state changes and metrics updates do nothing. The only real state is the
 * settable properties and a set of subscribed object ids, which SubscribeTo, UnsubscribeFrom and
 * IsSubscribedTo share.
 */
using System;
using System.Collections.Generic;

namespace FG.Common
{
	public class FakeGameConnection : GameConnection
	{
		public override string RemoteAddress => "255.255.255.250";
		public override FG_NetworkID LocalNetworkID { get; set; }
		public override FG_NetworkID RemoteNetworkID { get; set; }
		public override string RemotePlatformAccountName { get; set; }
		public override string RemotePlayerGeneratedName { get; set; }
		public override string RemotePlayerPlatformID { get; set; }
		public override float TimeLastInboundMessageReceived { get; set; }
		public override bool IsTrusted { get; set; } = true;
		public override bool ReadyForGameplay { get; set; } = true;
		public override bool IsConnected => true;
		public override bool IsUnauthenticated => true;
		public override bool IsLoggedIn => true;
		public override float TimeInConnectionState => 0.0f;
		public override uint MessagesSent => 1000u;
		public override uint MessagesReceived => 1000u;
		public override float MessagesReceivedPerSecond => 10.0f;
		public override float SimulatedExtraLatency { get; set; } = 0.0f;
		/// <summary>
		/// The set backs all three subscription methods and keeps at most one entry per id.
		/// </summary>
		private HashSet<MIVAREXNetID> _subscribedTo = new HashSet<MIVAREXNetID>();
		public override string PlatformAccountID { get; set; }

		public override void AdvanceToConnectedState() {}
		public override void AdvanceToLoggedInState() {}

		public override void Cleanup() {}

		public override float CurrentRtt()
		{
			return 1f;
		}

		public override float CurrentLag()
		{
			return 0.5f;
		}

		public override void Disconnect(EnumDisconnectReasonForced reason) {}

		public override void SendReliable(ArraySegment<byte> msg) {}

		public override void SendUnreliable(ArraySegment<byte> msg) {}

		public override void IncrementMessageExcludedFromBroadcast() {}

		public override void SubscribeTo(MIVAREXNetID netObjectId)
		{
			// HashSet.Add also ignores duplicates, so subscribing twice leaves one entry and a
			// single UnsubscribeFrom clears it.
			if (!IsSubscribedTo(netObjectId))
				_subscribedTo.Add(netObjectId);
		}

		public override void UnsubscribeFrom(MIVAREXNetID netObjectId)
		{
			// Removing an id that was never subscribed does nothing.
			_subscribedTo.Remove(netObjectId);
		}

		public override bool IsSubscribedTo(MIVAREXNetID netObjectId)
		{
			return _subscribedTo.Contains(netObjectId);
		}

		public override string ToString()
		{
			return "Fake Game Connection: " + RemoteNetworkID;
		}

		public override void UpdateConnectionQualityMetrics() {}
	}
}
