using System;
using System.Collections.Generic;
using Catapult.Network.Requests;
using Catapult.Protocol;
using Catapult.Protocol.Headers;
using UniRx;

namespace Catapult.Network.Connections
{
    /// <summary>
    /// A client connection.
    /// </summary>
    public interface INetConnection : IDisposable
    {
        /// <summary>
        /// The unique identifier for this connection.
        /// </summary>
        uint LocalId { get; }
        
        /// <summary>
        /// The connections current state.
        /// </summary>
        NetConnectionState State { get; }
        
        /// <summary>
        /// Observable emitted when the connection is disconnected.
        /// </summary>
        IObservable<Exception> DisconnectedEvent { get; }
        
        /// <summary>
        /// Observable emitted when a message is received.
        /// </summary>
        IObservable<Message> OperationReceivedEvent { get; }

        /// <summary>
        /// Establishes a connection with the server.
        /// </summary>
        /// <returns>And observable that emits when connection has been established.</returns>
        IObservable<Unit> ConnectAsync();

        /// <summary>
        /// Sends the message to the server without expecting a response.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <param name="operationType">The type of operation.</param>
        /// <param name="configOverrides">Config overrides to use when sending the request.</param>
        /// <returns>And observable that emits when the message has been sent.</returns>
        IObservable<Unit> Send(Message msg, OperationType operationType, RequestConfigOverrides configOverrides = null);
        
        /// <summary>
        /// Sends the message to the server and waits for the response.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="configOverrides">Config overrides to use when sending the request.</param>
        /// <returns>An observable that will emit the response</returns>
        IObservable<Message> SendRequestAsync(Message request, RequestConfigOverrides configOverrides = null);
        
        /// <summary>
        /// To be called every tick.  Handles dispatching pending messages. 
        /// </summary>
        void Update();
        
        /// <summary>
        /// Disconnects from the server.
        /// </summary>
        /// <param name="reason">The reason for the disconnect.</param>
        void Disconnect(Exception reason);

        /// <summary>
        /// Disables logging for the specified types of messages.
        /// </summary>
        /// <param name="types"></param>
        void Debug_DisableLoggingForMessageTypes(HashSet<Type> types);
    }
}
