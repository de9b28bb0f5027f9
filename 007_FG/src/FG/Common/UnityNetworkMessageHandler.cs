/*
 * Turns raw Unity networking messages into game messages through GameMessageFactory and hands each
 * one to the INetworkMessageProcessor given at construction, and optionally to mirror clients as
 * well. Messages enter at PeekAndHandleMessage. With no simulated latency they are processed and
 * deallocated at once; otherwise they wait in a queue stamped with Time.time until
 * ProcessDueInboundMessages releases them, so that method must then be called regularly. A decode
 * failure either only logs or disconnects the sender, depending on what GameMessageFactory
 * reports.
 */
using UnityEngine;
using UnityEngine.Networking;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;

namespace FG.Common
{
/*
 * This is a way to send messages from one class to another, using Unity's very quirky library.
 */
	public class UnityNetworkMessageHandler // replaces the GUMMessageHandler
	{
		/// <summary>
		/// The setter takes effect for later messages only; setting it back to zero still lets
		/// queued envelopes drain, because their due time becomes time + 0, which is already past.
		/// </summary>
		public float SimulatedExtraLatency { get { return _simulatedExtraLatency; } set { _simulatedExtraLatency = value; } }

		public UnityNetworkMessageHandler(bool isHost, NetworkClient pClient, INetworkMessageProcessor pMsgProc, NetworkMessageStats networkMessageStats)
		{
			GDbg.assert(true);
			// A host runs without a NetworkClient, while a non-host needs one; CanSend depends on
			// this split.
			GDbg.assert((isHost && pClient == null) || (!isHost && pClient != null));
			GDbg.assert(pMsgProc != null);

			_isHost = isHost;
			_pClient = pClient;
			_pMessageProcessor = pMsgProc;
      _networkMessageStats = networkMessageStats;

      if (_simulatedExtraLatency > 0)
			{
				Debug.LogWarning("Using locally simulated latency of " + _simulatedExtraLatency + " seconds on each inbound message.");
			}
		}

    public void ProcessDueInboundMessages()
		{
			// The inbox is filled in arrival order with non-decreasing Time.time stamps, so
			// stopping at the first envelope that is not yet due cannot skip a later due one.
			while (_InboundMessageDueForProcessing())
			{
				MessageEnvelope inboundEnvelope = _inbox.Dequeue();
				HandleAndFreeInboundGameMessage(inboundEnvelope);
			}
		}

    internal void PeekAndHandleMessage(NetworkMessage msg, GameConnection sender)
		{
      GDbg.assert(msg != null);
      GDbg.assert(msg.conn != null);

      // Create a copy of the incoming message type, as this frees up the NetworkMessage after this method exits.
      EnumGameMessageType messageType = FG_NetworkManager.GetMessageType(msg.msgType);
      // The reader is only valid during this call, so the message is fully decoded here before any
      // queuing happens.
      if (GameMessageFactory.TryCreateMessageFromReader(messageType, msg.reader, out GameMessageBase inMessage))
      {
				_lastProcessedMessageType = messageType;
				// Only successfully decoded messages refresh the sender's last-inbound time, so
				// undecodable traffic does not make a connection look alive.
				sender.TimeLastInboundMessageReceived = Time.realtimeSinceStartup;

				MessageEnvelope envelope = new MessageEnvelope
				{
					msg = inMessage,
					sender = sender,
          connection = msg.conn,
					time = Time.time
				};

				// Add debug processing delay
				if (_simulatedExtraLatency > 0)
				{
					// Example: with 0.2 s latency, an envelope stamped at Time.time 10.0 is
					// released by the first ProcessDueInboundMessages call at or after 10.2.
					_inbox.Enqueue(envelope);
				}
				else
				{
					HandleAndFreeInboundGameMessage(envelope);
				}
      }
      else
      {
        // When the factory reports that it has handled the error, the connection stays open and
        // only the type is logged, next to the last type that decoded.
        if (GameMessageFactory.HandleDeserializeErrorsInMessage(messageType, sender))
        {
          Debug.LogError(String.Format("Failed to deserialize {0}, last known message: {1}", messageType, _lastProcessedMessageType));
        }
        else
        {
          sender.Disconnect(EnumDisconnectReasonForced.CannotDecodeGameMessage);
        }
      }
		}

    /// <summary>
    /// Both the original message and every mirrored copy are deallocated right after processMessage
    /// returns, so processors see them only for the length of that call.
    /// </summary>
    private void HandleAndFreeInboundGameMessage(MessageEnvelope envelope)
		{
      GDbg.assert(envelope.msg != null);
			_pMessageProcessor.processMessage(envelope.sender, envelope.msg);

      if (MirrorConnectionManager.UseMirrorClients)
      {
        // Mirror clients are looked up by the Unity connection ID of the real sender; each one
        // gets its own mirrored copy, and a copy is processed only when MirrorMessage produces
        // one.
        IEnumerable<GameConnection> mirrorClients = MirrorConnectionManager.GetMirrorClients(envelope.connection.connectionId);
        foreach (GameConnection mirrorClient in mirrorClients)
        {
          if (MirrorConnectionManager.MirrorMessage(envelope.msg, mirrorClient, out GameMessageBase mirrorMessage))
          {
            _pMessageProcessor.processMessage(mirrorClient, mirrorMessage);
            GameMessageFactory.Deallocate(mirrorMessage);
          }
        }
      }

			GameMessageFactory.Deallocate(envelope.msg);
		}

    /// <summary>
    /// Unlike HandleAndFreeInboundGameMessage, this does no deallocation, so the caller keeps
    /// ownership of msg.
    /// </summary>
    internal void ProcessMirrorClientMessage(GameConnection gameConnection, GameMessageBase msg)
    {
      _pMessageProcessor.processMessage(gameConnection, msg);
    }

    private bool _InboundMessageDueForProcessing()
		{
			// There should be 0 or 1 due message at any time, so we can stop at the first match.
			return _inbox.Count > 0 &&
				_inbox.Peek().time + _simulatedExtraLatency <= Time.time;
		}

		/// <summary>
		/// A host can always send; a client can send only once its NetworkClient has a live
		/// connection.
		/// </summary>
		public bool CanSend { get { return _isHost || (_pClient != null && _pClient.connection != null); } }

		public void RegisterReceivedMessageTypes(ArraySegment<byte> msgTypeCollection, int connectionID)
		{
			_networkMessageStats.GameMessageReceived(msgTypeCollection, connectionID);
		}

		private bool _isHost = false;
		private NetworkClient _pClient = null;
		private INetworkMessageProcessor _pMessageProcessor = null;
    private NetworkMessageStats _networkMessageStats = null;
    /// <summary>
    /// GMT_NUM_TYPES serves as a placeholder until the first message decodes, so an early decode
    /// failure logs that value as the last known type.
    /// </summary>
    private EnumGameMessageType _lastProcessedMessageType = EnumGameMessageType.GMT_NUM_TYPES;

		// OTHER WORK
		private readonly Queue<MessageEnvelope> _inbox = new Queue<MessageEnvelope>(1000);

		// Testing tool - local latency simulation
		private float _simulatedExtraLatency = 0;
	}
}
