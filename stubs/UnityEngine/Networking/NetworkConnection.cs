// Stand-in for the engine's networking (UNet) connection and message: a connection frames messages
// ([size:2][type:1][body]) and hands them to the active transport; received bytes are split back into messages and
// passed to the handler registered for their type.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Message types are bytes here; Unity's UNet API uses 16-bit short message types.
    /// </summary>
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class NetworkMessage
    {
        public byte msgType;
        public NetworkConnection conn;
        public NetworkReader reader;
        public int channelId;

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(reader);
            return msg;
        }
        public void ReadMessage<TMsg>(TMsg msg) where TMsg : MessageBase => msg.Deserialize(reader);
    }

    public partial class NetworkConnection : IDisposable
    {
        private readonly Dictionary<byte, NetworkMessageDelegate> m_Handlers = new Dictionary<byte, NetworkMessageDelegate>();
        private readonly NetworkWriter m_Writer = new NetworkWriter();
        private readonly NetworkMessage m_Message = new NetworkMessage();
        private readonly List<byte> m_ReceivedTypeList = new List<byte>();
        private MessageTypeErrorDelegate m_TypeError;
        private ReceivedMessageTypesDelegate m_ReceivedTypes;
        private byte m_LastKnownType;

        public int hostId = -1;
        public int connectionId = -1;
        public bool isReady;
        public string address;
        public float lastMessageTime;
        /// <summary>
        /// Nothing here reads this flag; in Unity it makes the connection log the messages it sends
        /// and receives.
        /// </summary>
        public bool logNetworkMessages;
        public bool isConnected => hostId != -1;
        public HostTopology hostTopology { get; private set; }

        public virtual void Initialize(string networkAddress, int networkHostId, int networkConnectionId, HostTopology hostTopology)
        {
            address = networkAddress;
            hostId = networkHostId;
            connectionId = networkConnectionId;
            this.hostTopology = hostTopology;
        }

        public void Dispose() => Dispose(true);
        /// <summary>
        /// Dispose does nothing in this stub; Unity's connection releases its channel buffers here.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        public void Disconnect()
        {
            address = string.Empty;
            isReady = false;
            if (hostId == -1) return;
            NetworkManager.activeTransport.Disconnect(hostId, connectionId, out _);
        }

        public void RegisterHandler(byte msgType, NetworkMessageDelegate handler) => m_Handlers[msgType] = handler;
        public void UnregisterHandler(byte msgType) => m_Handlers.Remove(msgType);
        internal void SetHandlers(Dictionary<byte, NetworkMessageDelegate> handlers)
        {
            m_Handlers.Clear();
            foreach (var kv in handlers) m_Handlers[kv.Key] = kv.Value;
        }
        internal void SetMessageTypeHandlers(MessageTypeErrorDelegate typeError, ReceivedMessageTypesDelegate receivedTypes)
        {
            m_TypeError = typeError;
            m_ReceivedTypes = receivedTypes;
        }
        public bool CheckHandler(byte msgType) => m_Handlers.ContainsKey(msgType);

        public bool InvokeHandlerNoData(byte msgType) => InvokeHandler(msgType, null, 0);
        public bool InvokeHandler(byte msgType, NetworkReader reader, int channelId)
        {
            if (!m_Handlers.TryGetValue(msgType, out NetworkMessageDelegate handler)) return false;
            m_Message.msgType = msgType;
            m_Message.conn = this;
            m_Message.reader = reader;
            m_Message.channelId = channelId;
            handler(m_Message);
            return true;
        }
        public bool InvokeHandler(NetworkMessage netMsg)
        {
            if (!m_Handlers.TryGetValue(netMsg.msgType, out NetworkMessageDelegate handler)) return false;
            handler(netMsg);
            return true;
        }

        public virtual bool Send(byte msgType, MessageBase msg) => SendByChannel(msgType, msg, Channels.DefaultReliable);
        public virtual bool SendUnreliable(byte msgType, MessageBase msg) => SendByChannel(msgType, msg, Channels.DefaultUnreliable);
        public virtual bool SendByChannel(byte msgType, MessageBase msg, int channelId)
        {
            m_Writer.StartMessage(msgType);
            msg.Serialize(m_Writer);
            m_Writer.FinishMessage();
            return SendWriter(m_Writer, channelId);
        }
        public virtual bool SendWriter(NetworkWriter writer, int channelId) => Send(writer.AsArraySegment(), channelId);
        public virtual bool SendBytes(byte[] bytes, int numBytes, int channelId) => Send(new ArraySegment<byte>(bytes, 0, numBytes), channelId);
        /// <summary>
        /// The bytes go straight to the transport with no channel-id check; Unity first checks the
        /// channel id and queues the bytes in that channel's buffer, which sends them when it is
        /// flushed.
        /// </summary>
        public virtual bool Send(ArraySegment<byte> arraySegment, int channelId)
        {
            if (arraySegment.Count > ushort.MaxValue) { Debug.LogError("NetworkConnection:SendBytes cannot send packet larger than " + ushort.MaxValue + " bytes"); return false; }
            if (arraySegment.Count <= 0) { Debug.LogError("NetworkConnection:SendBytes cannot send zero bytes"); return false; }
            byte[] bytes = new byte[arraySegment.Count];
            Array.Copy(arraySegment.Array, arraySegment.Offset, bytes, 0, arraySegment.Count);
            bool sent = TransportSend(bytes, bytes.Length, channelId, out byte error);
            lastError = (NetworkError)error;
            return sent;
        }

        public virtual bool TransportSend(byte[] bytes, int numBytes, int channelId, out byte error)
            => NetworkManager.activeTransport.Send(hostId, connectionId, channelId, bytes, numBytes, out error);

        public virtual void TransportReceive(byte[] bytes, int numBytes, int channelId)
        {
            var reader = new NetworkReader(bytes);
            HandleReader(reader, numBytes, channelId);
        }

        /// <summary>A packet is one message: its type byte, then the body to the end of the packet.</summary>
        /// <summary>The types of the packet's messages go to the received-types handler first; an unknown type goes to
        /// the type-error handler (with the last known type) and ends the packet.</summary>
        protected virtual void HandleReader(NetworkReader reader, int receivedSize, int channelId)
        {
            if (m_ReceivedTypes != null)
            {
                m_ReceivedTypeList.Clear();
                if (reader.Position < receivedSize) m_ReceivedTypeList.Add(reader.ReadByte());
                m_ReceivedTypes(new ArraySegment<byte>(m_ReceivedTypeList.ToArray()), connectionId);
                reader.SeekZero();
            }
            // Each packet is taken as one message with a one-byte type and no size header; Unity's
            // HandleReader reads a 2-byte size and a 2-byte type for each message and can find
            // several messages in one packet.
            while (reader.Position < receivedSize)
            {
                byte msgType = reader.ReadByte();
                byte[] body = reader.ReadBytes(receivedSize - (int)reader.Position);
                lastMessageTime = Time.time;
                if (!InvokeHandler(msgType, new NetworkReader(body), channelId))
                {
                    if (m_TypeError != null) m_TypeError(connectionId, msgType, m_LastKnownType);
                    else Debug.LogError("Unknown message ID " + msgType + " connId:" + connectionId);
                    break;
                }
                m_LastKnownType = msgType;
            }
        }

        public override string ToString() => $"hostId: {hostId} connectionId: {connectionId} isReady: {isReady}";
    }

    public static class Channels
    {
        public const int DefaultReliable = 0;
        public const int DefaultUnreliable = 1;
    }
}
