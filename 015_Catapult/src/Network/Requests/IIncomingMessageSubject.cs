using System;
using Catapult.Network.Connections;
using Catapult.Protocol;
using UniRx;

namespace Catapult.Network.Requests
{
    /// <summary>
    /// A subject that holds incoming messages.
    /// This sits between a net connection and a request sender. 
    /// </summary>
    public interface IIncomingMessageSubject : IDisposable
    {
        /// <summary>
        /// The subject.
        /// </summary>
        Subject<Message>    Subject   { get; }
        
        /// <summary>
        /// Subscribes to the supplied net connection.
        /// </summary>
        /// <param name="connection">The connection to subscribe to.</param>
        void SubscribeToConnection( INetConnection connection );
    }
}
