using System;
using Catapult.Network.Connections;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Emitted when an attempt to manually connect is made when the connection sate isn't idle/disconnected
    /// </summary>
    public class ConnectionAlreadyConnectingOrConnectedException : Exception
    {
        /// <summary>
        /// The current state is put into the message so the caller can tell connecting from
        /// connected.
        /// </summary>
        public ConnectionAlreadyConnectingOrConnectedException(NetConnectionState currentState)
            : base(message: $"Connection is already connecting or connected, check the state first: {currentState}") { }
    }
}
