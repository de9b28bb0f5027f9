/*
 * Exception for a requested disconnect, carrying the reason in its message and whether
 * reconnection should follow.
 */
using System;
using System.Diagnostics;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Thrown when a manual call to NetConnection.Disconnect is invoked
    /// </summary>
    public class ManualDisconnectException : Exception
    {

        /// <summary>
        /// Kept on the instance but hidden from the debugger view; the message text already
        /// includes it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string Reason { set; get; }

        public bool AutoReconnect { get; private set; }
        
        public ManualDisconnectException(string reason, bool autoReconnect)
            : base(message: $"Disconnected due to manual request: {reason}, autoReconnect: {autoReconnect}")
        {
            Reason = reason;
            AutoReconnect = autoReconnect;
        }
}
}
