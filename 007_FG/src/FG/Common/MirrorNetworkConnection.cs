/*
 * Network connection for mirrored clients. Every send method forwards its arguments unchanged to
 * MetricNetworkConnection, while the two transport hooks are replaced so that no bytes are
 * actually sent or received.
 */
using UnityEngine.Networking;

/// <summary>
/// Handles networking code for the MirrorConnectionManager.
/// These connections do not allow ready or reconnect events
///     and do not call them upon networking events
/// </summary>
namespace FG.Common
{
    public class MirrorNetworkConnection : MetricNetworkConnection
    {
        public override void Initialize(string networkAddress, int networkHostId, int networkConnectionId,
            HostTopology hostTopology)
        {
            base.Initialize(networkAddress, networkHostId, networkConnectionId, hostTopology);
        }

        public override bool Send(byte msgType, MessageBase msg)
        {
            return base.Send(msgType, msg);
        }

        public override bool SendByChannel(byte msgType, MessageBase msg, int channelId)
        {
            return base.SendByChannel(msgType, msg, channelId);
        }

        public override bool SendBytes(byte[] bytes, int numBytes, int channelId)
        {
            return base.SendBytes(bytes, numBytes, channelId);
        }

        public override bool SendUnreliable(byte msgType, MessageBase msg)
        {
            return base.SendUnreliable(msgType, msg);
        }

        public override bool SendWriter(NetworkWriter writer, int channelId)
        {
            return base.SendWriter(writer, channelId);
        }

        /// <summary>
        /// Incoming bytes are discarded without any processing.
        /// </summary>
        public override void TransportReceive(byte[] bytes, int numBytes, int channelId)
        {
            // do nothing
        }

        /// <summary>
        /// Reports success with error code 0 without transmitting anything, so callers that check
        /// the result treat every send as delivered.
        /// </summary>
        public override bool TransportSend(byte[] bytes, int numBytes, int channelId, out byte error)
        {
            error = 0;
            return true;
        }
    }
}
