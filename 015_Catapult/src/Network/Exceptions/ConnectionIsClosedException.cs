using Catapult.Protocol;
using System;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Emitted when operations are attempted on a connection which is not open anymore (i.e is closing, or closed)
    /// </summary>
    public class ConnectionIsClosedException : Exception
    {
        /// <summary>
        /// Used when a send fails; the message records the channel and message type.
        /// </summary>
        public ConnectionIsClosedException(Message message, uint channelLocalId)
            : base(message: $"Channel with local id '{channelLocalId}' has closed, failed to send message of type '{message.GetTypeName()}'. Wait for a new connection to be created and connect")
        {
        }

        /// <summary>
        /// Used for actions that are not message sends; the action name replaces the message type.
        /// </summary>
        public ConnectionIsClosedException(string currentAction, uint channelLocalId)
            : base(message: $"Channel with local id '{channelLocalId}' has closed, failed to perform action '{currentAction}'. Wait for a new connection to be created and connect")
        {
        }
    }
}
