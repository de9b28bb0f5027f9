/*
 * Exception for a closed WebSocket channel, recording the close status, the socket state and
 * whether cancellation was requested.
 */
using Catapult.Network.Connections;
using System;
using System.Diagnostics;
using System.Net.WebSockets;

namespace Catapult.Network.Exceptions
{
    public class WebSocketConnectionClosedException : Exception
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WebSocketCloseStatus? CloseStatus { set; get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WebSocketState WebSocketState { set; get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool CancellationRequested { set; get; }

        /// <summary>
        /// A missing close status prints as "null" in the message. The three values are also kept
        /// in private properties that are hidden from the debugger view.
        /// </summary>
        public WebSocketConnectionClosedException(uint channelLocalId, WebSocketCloseStatus? closeStatus, WebSocketState webSocketState, bool isCancellationRequested)
            : base($"Channel with local id '{channelLocalId}' has closed, closeStatus: {(closeStatus.HasValue ? closeStatus.ToString() : "null")}, state: {webSocketState}, cancelRequested: {isCancellationRequested}") 
        {
            CloseStatus = closeStatus;
            WebSocketState = webSocketState;
            CancellationRequested = isCancellationRequested;
        }
    }
}
