using Catapult.Services.Gateway.Protocol.Client;
using System;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Thrown when a connection has been closed due to the session being closed
    /// This can happen if
    /// - Client/ClientVersion Is Invalid
    /// - An auth key was pushed (user logged in elsewhere)
    /// - An internal server error has occurred
    /// </summary>
    public class SessionClosedException : Exception
    {
        public SessionClosedReason Reason { get; private set; }
        
        /// <summary>
        /// The server-given reason is exposed so callers can react differently to each case.
        /// </summary>
        public SessionClosedException(SessionClosedReason reason)
            : base($"Session is being closed by the server, reason: {reason}") 
        {
            Reason = reason;
        }
    }
}
