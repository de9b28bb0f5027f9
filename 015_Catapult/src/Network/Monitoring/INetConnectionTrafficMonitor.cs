using System;
using Catapult.Network.Connections;
using Catapult.Protocol;

namespace Catapult.Network.Monitoring
{
    /// <summary>
    /// Stores and manages all required data to use the network monitor.
    /// </summary>
    public interface INetConnectionTrafficMonitor
    {
        /// <summary>
        /// The current state of the connection.
        /// </summary>
        NetConnectionState  ConnectionStateEnum { get; }
        
        /// <summary>
        /// To be called when a message throws an error before it enters the send queue.
        /// </summary>
        /// <param name="message">The message that caused the error.</param>
        /// <param name="e"></param>
        void HandleOutgoingMessageErrorPreQueuing   (   Message message, Exception e    );
        
        /// <summary>
        /// To be called when a message enters the queue.
        /// </summary>
        /// <param name="message">The message entering the queue.</param>
        void HandleOutgoingMessageQueued            (   Message message                 );
        
        /// <summary>
        /// To be called when a message throws an error.
        /// </summary>
        /// <param name="message">The message that caused the error.</param>
        /// <param name="e">The exception.</param>
        void HandleOutgoingMessageError             (   Message message , Exception e   );
        
        /// <summary>
        /// To be called when a message has been successfully sent.
        /// </summary>
        /// <param name="message">The message sent</param>
        /// <param name="byteLength">The message size in bytes.</param>
        void HandleOutgoingMessageSent              (   Message message , int byteLength    );
        
        /// <summary>
        /// To be called when a message arrives.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="byteLength">The message size in bytes.</param>
        void HandleIncomingMessage                  (   Message message, int byteLength );
        
        /// <summary>
        /// To be called when a message errors.
        /// </summary>
        /// <param name="message">The incoming message.</param>
        /// <param name="byteLength">The message size in bytes.</param>
        /// <param name="errorDetails">The error details, if any.</param>
        void HandleIncomingError                    (   Message message, int byteLength, string errorDetails = null  );
        
        /// <summary>
        /// To be called when the connection state changes.
        /// </summary>
        /// <param name="state">The new state</param>
        void HandleConnectionStateChanged           (   NetConnectionState state          );
        
        /// <summary>
        /// To be called when the connection closes.
        /// </summary>
        /// <param name="reason">The reason for the disconnect.</param>
        void HandleConnectionClosed                 (   Exception reason                );
        
        /// <summary>
        /// To be called when the connection is disposed.
        /// </summary>
        void HandleConnectionDisposed               (                                  );
    }
}
