using Catapult.Protocol;
using System;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Thrown when trying to send a request to a connection that hasn't authed yet. 
    /// You should check CanSendRequests and make a request when it's true
    /// </summary>
    public class ConnectionNotAuthedYetException : Exception
    {
        /// <summary>
        /// The message points callers to the connection state to check before sending.
        /// </summary>
        public ConnectionNotAuthedYetException(Message message, uint channelLocalId)
            : base(
                $"Channel with local id '{channelLocalId}' requires Authentication and isn't yet authed. Failed to send message of type '{message.GetTypeName()}'." +
                " Check to make sure the state is 'NetConnectionState.Connected' first (or use BaseConnectionRemoteService.CanSendRequests)"
            ) { }
    }
}
