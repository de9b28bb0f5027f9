/*
 * Wraps a ClientWebSocket behind IWebSocketClient, reassembling fragmented messages in one
 * caller-supplied buffer and reporting every end of the connection through a single close
 * callback. ConnectAsync must run first, because it stores the cancellation source, the buffer and
 * both callbacks that the receive loop reads. OnConnected then starts that loop on the thread
 * pool. Each complete message goes to the receive callback, while a close frame, an oversized or
 * mixed-type message, cancellation or an exception ends the loop and reaches the close callback.
 * Dispose and Disconnect use that same close callback, and Abort clears both callbacks before
 * aborting the socket.
 */
namespace Catapult.Network.Connections.WebSockets
{
    using System;
    using System.Net.WebSockets;
    using System.Threading.Tasks;

    using Catapult.Logging;
    using Catapult.Network.Exceptions;

    public class SystemWebSocketClient : IWebSocketClient
    {
        private ClientWebSocket _webSocketClient;
        private Action<Exception> _closeChannel;
        private Action<ArraySegment<byte>> _onReceivedChannel;
        private byte[] _receiveMessageBuffer;
        private System.Threading.CancellationTokenSource _cancellationTokenSource;
        private uint _localId;

        public SystemWebSocketClient()
        {
            _webSocketClient = new ClientWebSocket();
            // The socket sends keep-alive pings every 30 seconds by itself.
            _webSocketClient.Options.KeepAliveInterval = TimeSpan.FromSeconds(30);
        }

        public void Abort()
        {
            // Callbacks are cleared first, so a later Disconnect or Dispose no longer reports to
            // the owner.
            _closeChannel = null;
            _onReceivedChannel = null;

            _webSocketClient?.Abort();
            _webSocketClient?.Dispose();
        }

        public Task ConnectAsync(string uri, uint localID, System.Threading.CancellationTokenSource tokenSource, TimeSpan connectTimeout, byte[] receiveMessageBuffer, Action<Exception> closeChannel, Action<ArraySegment<byte>> onReceivedChannel)
        {
            _localId = localID;
            _cancellationTokenSource = tokenSource;
            _closeChannel = closeChannel;
            _onReceivedChannel = onReceivedChannel;
            _receiveMessageBuffer = receiveMessageBuffer;

            return _webSocketClient.ConnectAsync(new Uri(uri), tokenSource.Token);
        }

        public WebSocketState GetState()
        {
            return _webSocketClient.State;
        }

        public Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, System.Threading.CancellationToken cancellationToken)
        {
            return _webSocketClient.SendAsync(buffer, messageType, true, cancellationToken);
        }

        private bool CanReceiveMessages(WebSocketCloseStatus? closeStatus)
        {
            var state = GetState();
            // Reading continues only while no close status has been chosen, the socket is open or
            // half-closed (CloseSent or CloseReceived), and cancellation has not been requested.
            return !closeStatus.HasValue && (state == WebSocketState.Open || state == WebSocketState.CloseSent || state == WebSocketState.CloseReceived) && !_cancellationTokenSource.IsCancellationRequested;
        }

        private async Task ReceiveMessagesAsync()
        {
            try
            {
                WebSocketCloseStatus? closeStatus = null;
                while (CanReceiveMessages(closeStatus))
                {
                    // Each message is written from the start of the buffer, so its fragments are
                    // appended at increasing offsets and the next message overwrites the previous
                    // one.
                    int bufferOffset = 0;

                    // expect all fragments to have the same type
                    WebSocketMessageType? expectedType = null;

                    while (CanReceiveMessages(closeStatus))
                    {
                        int remainingBufferSpace = _receiveMessageBuffer.Length - bufferOffset;
                        // Guards the read so a message never grows past the buffer; setting
                        // MessageTooBig here ends both loops.
                        if (remainingBufferSpace <= 0)
                        {
                            NetworkLogger.Warning("Channel {channel}: Ran out of space within the buffer, the message exceeded the max size ({limit})", ToString(), _receiveMessageBuffer.Length);
                            closeStatus = WebSocketCloseStatus.MessageTooBig;
                            break;
                        }

                        var recvBuffer = new ArraySegment<byte>(_receiveMessageBuffer, bufferOffset, remainingBufferSpace);
                        var result = await _webSocketClient.ReceiveAsync(recvBuffer, _cancellationTokenSource.Token);
                        // A cancelled read is dropped unprocessed; the outer condition then fails
                        // too, and the exception below records the cancellation.
                        if (_cancellationTokenSource.IsCancellationRequested)
                        {
                            break;
                        }

                        bufferOffset += result.Count;

                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            NetworkLogger.Warning("Channel {channel}: Received close request from server", ToString());
                            closeStatus = WebSocketCloseStatus.NormalClosure;
                            break;
                        }

                        if (expectedType != null && result.MessageType != expectedType)
                        {
                            NetworkLogger.Warning("Channel {channel}: Received different message type whilst waiting for all message fragments", ToString());
                            closeStatus = WebSocketCloseStatus.InvalidMessageType;
                            break;
                        }

                        // A full buffer is accepted only when the frame ends the message. For
                        // example, with a 4096-byte buffer, a fragment that brings the offset to
                        // 4096 without EndOfMessage is rejected as MessageTooBig, while the same
                        // fragment with EndOfMessage is delivered.
                        if (bufferOffset > _receiveMessageBuffer.Length || (bufferOffset >= _receiveMessageBuffer.Length && !result.EndOfMessage))
                        {
                            NetworkLogger.Warning("Channel {channel}: Message exceeded or will exceed max size ({size}/{limit}), IsFinalFragment:{isFinalFragment}", ToString(), bufferOffset, _receiveMessageBuffer.Length, result.EndOfMessage);
                            closeStatus = WebSocketCloseStatus.MessageTooBig;
                            break;
                        }

                        if (!result.EndOfMessage)
                        {
                            // The first unfinished fragment fixes the type that every later
                            // fragment of this message must match.
                            expectedType = result.MessageType;
                            continue;
                        }

                        // The segment points into the shared buffer, so its bytes stay valid only
                        // until the next message is read.
                        var finalBytes = new ArraySegment<byte>(_receiveMessageBuffer, 0, bufferOffset);
                        _onReceivedChannel.Invoke(finalBytes);
                        break;
                    }
                }

                // Reached when the loops stop without an exception. It carries the close status
                // chosen above (null if reading stopped because of state or cancellation), the
                // socket state and the cancellation flag.
                var reason = new WebSocketConnectionClosedException(_localId, closeStatus, GetState(), _cancellationTokenSource.IsCancellationRequested);
                _closeChannel.Invoke(reason);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported through Dispose, which hands the close callback a
                // ManualDisconnectException rather than the cancellation itself.
                Dispose();
            }
            catch (Exception e)
            {
                _closeChannel.Invoke(e);
            }
        }

        public void Dispose()
        {
            if (GetState() != WebSocketState.Closed) // do not log two close requests
            {
                NetworkLogger.Debug("Channel {channel}: is disposing", ToString());
            }

            Disconnect(new ManualDisconnectException("Dispose", false));
        }

        public void Disconnect(Exception reason)
        {
            _closeChannel?.Invoke(reason);
        }

        public void OnConnected()
        {
            // The loop's task is discarded, so its results and failures reach the owner only
            // through the two callbacks.
            _ = Task.Run(ReceiveMessagesAsync, _cancellationTokenSource.Token);
        }
    }
}
