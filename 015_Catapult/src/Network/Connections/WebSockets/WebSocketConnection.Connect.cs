using System;
using UniRx;

namespace Catapult.Network.Connections.WebSockets
{
    public partial class WebSocketConnection
    {
        /// <summary>
        /// Opens the socket within the connect timeout. Received data and the socket's close are
        /// handed to the main thread, where the queues and pending operations are kept.
        /// </summary>
        private IDisposable CreateConnectSubscription(IObserver<Unit> observer)
        {
            var connectTask = _webSocketClient.ConnectAsync(
                _host.Uri,
                LocalId,
                _cancellationTokenSource,
                _connectTimeout,
                _receiveMessageBuffer,
                ex => MainThreadDispatcher.Post(() => OnChannelClosed(ex)),
                data =>
                {
                    // The buffer is reused for the next message, so the bytes are copied first.
                    var copy = data.ToArray();
                    MainThreadDispatcher.Post(() => ProcessIncomingRequest(new ArraySegment<byte>(copy)));
                });

            return connectTask.ToObservable(Scheduler.MainThread)
                .Timeout(_connectTimeout, Scheduler.MainThreadIgnoreTimeScale)
                .Subscribe(u =>
                {
                    OnConnected(u);
                    observer.OnNext(u);
                    observer.OnCompleted();
                }, ex =>
                {
                    OnConnectFailed(ex);
                    observer.OnError(ex);
                });
        }
    }
}
