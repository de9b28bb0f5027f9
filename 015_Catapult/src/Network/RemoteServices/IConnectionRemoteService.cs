using Catapult.Logging;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Serialization;
using Catapult.Services.Gateway.Protocol.Client;

namespace Catapult.Network.RemoteServices
{
    /// <summary>
    /// A connection remote service which has the ability to interact/send messages via the connection..
    /// </summary>
    public interface IConnectionRemoteService
    {
        /// <summary>
        /// Determines whether this net connection can send requests.
        /// </summary>
        bool CanSendRequests { get; }

        /// <summary>
        /// Initializes the remote service.
        /// </summary>
        /// <param name="owner">The owner.</param>
        void Init(NetConnectionDecorator owner);

        /// <summary>
        /// Allows you to handle the disconnection step. Fires when a connection is closed.
        /// </summary>
        void OnDisconnected();
    }
}
