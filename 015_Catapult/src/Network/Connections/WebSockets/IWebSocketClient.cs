using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace Catapult.Network.Connections.WebSockets
{
    /// <summary>
    /// A web socket client abstraction.
    /// </summary>
    public interface IWebSocketClient
    {
        /// <summary>
        /// Get the current state of the client.
        /// </summary>
        /// <returns>The state of the client.</returns>
        WebSocketState GetState();

        /// <summary>
        /// Connects to the host uri.
        /// </summary>
        /// <param name="uri">The uri of the host.</param>
        /// <param name="localID">The id of the connection.</param>
        /// <param name="tokenSource">A cancellation token source.</param>
        /// <param name="connectTimeout">How long to wait before timing out.</param>
        /// <param name="receiveMessageBuffer">The buffer used to read input into.</param>
        /// <param name="closeChannel">The action to call when the channel closes.</param>
        /// <param name="onReceivedChannel">The action to call when the channel receives a message.</param>
        /// <returns>A task that wraps around the connect process.</returns>
        Task ConnectAsync(string uri, uint localID, CancellationTokenSource tokenSource, TimeSpan connectTimeout, byte[] receiveMessageBuffer, Action<Exception> closeChannel, Action<ArraySegment<byte>> onReceivedChannel);

        /// <summary>
        /// Any post connection steps go here.
        /// </summary>
        void OnConnected();

        /// <summary>
        /// Sends the supplied buffer over the socket.
        /// </summary>
        /// <param name="buffer">The buffer to send.</param>
        /// <param name="messageType">The web socket message type.</param>
        /// <param name="cancellationToken">The cancellation token used to cancel the send process.</param>
        /// <returns>A task that wraps a send process.</returns>
        Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, CancellationToken cancellationToken);

        /// <summary>
        /// Aborts the connection.
        /// </summary>
        void Abort();
    }
}
