/*
 * Wraps a ClientWebSocket so the main thread can send and receive text messages. Subscribing to
 * ConnectAsync opens the socket, and on success starts two background tasks: one takes queued
 * messages off SendQueue and sends them, and the other joins incoming frames in a fixed 512KB
 * buffer into UTF-8 strings. Those strings, and the reason for disconnection, go out through
 * subjects that are observed on the main thread. A failed connect, the end of either loop, or
 * Dispose all go through OnChannelClosed, which runs its cleanup once, reports the reason,
 * completes both subjects and tears down the socket and token.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FG.Common.Network.Exceptions;
using UniRx;
using UnityEngine;

namespace FG.Common.Network
{
    public class WebSocketClient : IDisposable
    {
        private const string ConnectionClosedErrorMessage = "The connection was closed. Cleaning client.";
        private const string ConnectionManuallyClosedErrorMessage = "Connection manually closed";
        /// <summary>
        /// OnNext is called from the background receive task and from OnChannelClosed, so
        /// subscribers reach these through the main-thread observables below, not directly.
        /// </summary>
        private readonly Subject<string> _onMessageReceivedSubject;
        private readonly Subject<Exception> _onDisconnectedSubject;

        private readonly ClientWebSocket _webSocket;
        private Uri _serverUri;
        private UTF8Encoding _encoder;

        private readonly TimeSpan _connectTimeout;
        private readonly CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Upper limit on the total bytes of one reassembled message, across all of its frames.
        /// </summary>
        private const int MaxBufferSize = 524288; //512KB
        private readonly byte[] _receiveMessageBuffer;
        private readonly int _bufferSize;
        /// <summary>
        /// False from the moment SendMessage queues bytes until the send loop empties the queue;
        /// read and written under _lockingObject because the send task and callers run on different
        /// threads.
        /// </summary>
        private bool _areAllMessagesSent;

        private const int ConnectTimeoutPeriod = 15; // seconds
        private const int SendAsyncWaitTimeMs = 15;

        private readonly object _lockingObject;
        /// <summary>
        /// Serializes OnChannelClosed, which the connect failure, both loops and Dispose can call
        /// at the same time.
        /// </summary>
        private readonly object _cleaningLockingObject;
        private bool _connectionCleaned;

        public BlockingCollection<ArraySegment<byte>> SendQueue { get; }

        public bool AreAllMessagesSent
        {
            get
            {
                lock (_lockingObject)
                {
                    return _areAllMessagesSent;
                }
            }
            private set
            {
                lock (_lockingObject)
                {
                    _areAllMessagesSent = value;
                }
            }
        }

        public bool ConnectionCleaned
        {
            get => _connectionCleaned;
            private set => _connectionCleaned = value;
        }
        
        /// <summary>
        /// ObserveOnMainThread moves emissions made on the receive task onto Unity's main thread,
        /// so handlers can use Unity APIs.
        /// </summary>
        public IObservable<string> MessageReceivedEvent => _onMessageReceivedSubject.ObserveOnMainThread();
        public IObservable<Exception> DisconectedEvent => _onDisconnectedSubject.ObserveOnMainThread();

        #region Public Interface

        public WebSocketClient(string serverURL, string authToken)
        {
            _encoder = new UTF8Encoding();
            _webSocket = new ClientWebSocket();
            _lockingObject = new object();
            _cleaningLockingObject = new object();
            ConnectionCleaned = false;
            // The Authorization header is only set when a token is given; an empty token connects
            // without it.
            if(!String.IsNullOrEmpty(authToken)) {
                _webSocket.Options.SetRequestHeader("Authorization", authToken);
            }

            _cancellationTokenSource = new CancellationTokenSource();
            _connectTimeout = TimeSpan.FromSeconds(ConnectTimeoutPeriod);
            _serverUri = new Uri(serverURL);
            _bufferSize = MaxBufferSize;
            _receiveMessageBuffer = new byte[_bufferSize];
            // Starts true because nothing has been queued yet.
            AreAllMessagesSent = true;

            _onMessageReceivedSubject = new Subject<string>();
            _onDisconnectedSubject = new Subject<Exception>();

            SendQueue = new BlockingCollection<ArraySegment<byte>>();
        }

        /// <summary>
        /// The connection starts on each subscription, not when this is called, so callers must
        /// subscribe for anything to happen.
        /// </summary>
        public IObservable<Unit> ConnectAsync()
        {
            return Observable.Create<Unit>(CreateConnectSubscription);
        }
        
        private IDisposable CreateConnectSubscription(IObserver<Unit> obs)
        {
            Exception ex = null;
            
            // A second subscription while the socket is connecting or open gets an error instead
            // of a second ConnectAsync on the same socket.
            if (IsConnecting() || IsConnectionOpen())
            {
                ex = new Exception("Already connecting or connected");
            }

            if (ex != null)
            {
                return  Observable.Throw<Unit>(ex).Subscribe(obs);
            }

            // The timeout runs on a scheduler that ignores time scale, so a paused game does not
            // stretch the 15 seconds; on error or timeout OnConnectFailed cleans the client before
            // the observer sees the error.
            return _webSocket.ConnectAsync(_serverUri, _cancellationTokenSource.Token)
                .ToObservable(Scheduler.MainThread)
                .Timeout(_connectTimeout, Scheduler.MainThreadIgnoreTimeScale)
                .Do(OnConnected)
                .DoOnError(OnConnectFailed)
                .Subscribe(obs);
        }

        private void OnConnectFailed(Exception ex)
        {
            OnChannelClosed(ex);
        }

        private void OnConnected(Unit u)
        {
            // The token only stops a task from starting if it is already cancelled; after that,
            // each loop checks the socket state or token itself.
            Task.Run(ReceiveMessagesAsync, _cancellationTokenSource.Token);
            Task.Run(SendMessagesAsync, _cancellationTokenSource.Token);
        }

        public bool IsConnecting()
        {
            return _webSocket.State == WebSocketState.Connecting;
        }

        public bool IsConnectionOpen()
        {
            return _webSocket.State == WebSocketState.Open;
        }

        private bool CanReceiveMessages(WebSocketCloseStatus? closeStatus)
        {
            return IsConnectionOpen() && closeStatus == null && !_cancellationTokenSource.IsCancellationRequested;
        }
        
        public void SendMessage(string message)
        {
            byte[] msgBytes = _encoder.GetBytes(message);
            ArraySegment<byte> byteMessage = new ArraySegment<byte> (msgBytes);
            // Cleared before the add, so a reader never sees true while a message is waiting in
            // the queue.
            AreAllMessagesSent = false;

            SendQueue.Add(byteMessage);
        }

        private async Task SendMessagesAsync()
        {
            try
            {
                while (IsConnectionOpen())
                {
                    while (SendQueue.Count > 0)
                    {
                        if (SendQueue.TryTake(out ArraySegment<byte> byteMessage))
                        {
                            // Awaiting each send before taking the next keeps only one send in
                            // flight, which ClientWebSocket requires.
                            await _webSocket.SendAsync(byteMessage, WebSocketMessageType.Text, true, CancellationToken.None);
                            if (SendQueue.Count == 0) 
                            {
                                AreAllMessagesSent = true;
                            }
                        }
                        else
                        {
                            await Task.Delay(SendAsyncWaitTimeMs);
                        }
                    }
                }
            
                // Reached once the socket leaves the Open state; reports the closure through the
                // single cleanup path.
                WebSocketException error = new WebSocketException(ConnectionClosedErrorMessage);
                OnChannelClosed(error);
            }
            catch (Exception e)
            {
                OnChannelClosed(e);
            }
        }

        private async Task ReceiveMessagesAsync()
        {
            try
            {
                // Any closeStatus set by the inner loop also ends the outer loop, because both
                // loop conditions check it.
                WebSocketCloseStatus? closeStatus = null;
                while (CanReceiveMessages(closeStatus))
                {
                    // Frames are written one after another into the shared buffer; for example
                    // frames of 300 and 200 bytes leave bufferOffset at 500, and the message is
                    // decoded from bytes 0 to 499.
                    int bufferOffset = 0;
                    WebSocketMessageType? expectedType = null;
                    while (CanReceiveMessages(closeStatus))
                    {
                        // The buffer is full and the message has not ended, so receiving stops
                        // with MessageTooBig.
                        if (bufferOffset >= _receiveMessageBuffer.Length)
                        {
                            closeStatus = WebSocketCloseStatus.MessageTooBig;
                            //Received bytes sent are greater than the buffer size, disconnect.
                            break;
                        }

                        ArraySegment<byte> arraySegment = new ArraySegment<byte>(_receiveMessageBuffer, bufferOffset,
                            _receiveMessageBuffer.Length - bufferOffset);
                        WebSocketReceiveResult result =
                            await _webSocket.ReceiveAsync(arraySegment, _cancellationTokenSource.Token);

                        if (_cancellationTokenSource.IsCancellationRequested)
                        {
                            break;
                        }

                        bufferOffset += result.Count;
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            closeStatus = WebSocketCloseStatus.NormalClosure;
                            break;
                        }

                        // Every later frame of a message must have the same type as its first
                        // frame.
                        if (expectedType != null && result.MessageType != expectedType.Value)
                        {
                            closeStatus = WebSocketCloseStatus.InvalidMessageType;
                            break;
                        }

                        if (!result.EndOfMessage)
                        {
                            expectedType = result.MessageType;
                        }
                        else
                        {
                            ArraySegment<byte> finalBytes = new ArraySegment<byte>(_receiveMessageBuffer, 0, bufferOffset);
                            // Decoded before the next receive reuses the buffer from offset 0.
                            ProcessIncomingRequest(finalBytes);
                            break;
                        }
                    }

                    expectedType = null;
                }

                WebSocketException error = new WebSocketException(ConnectionClosedErrorMessage);
                OnChannelClosed(error);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as a manual close; if cleanup already ran,
                // OnChannelClosed returns at once.
                Dispose();
            }
            catch (Exception e)
            {
                OnChannelClosed(e);
            }
        }

        /// <summary>
        /// Copies the received bytes into a stream and decodes them; an empty result is not
        /// emitted.
        /// </summary>
        private void ProcessIncomingRequest(ArraySegment<byte> data)
        {
            var ms = new MemoryStream();
            ms.Write(data.Array, data.Offset, data.Count);
            ms.Seek(0, SeekOrigin.Begin);

            string message = StreamToString(ms, System.Text.Encoding.UTF8);
            
            if (!String.IsNullOrEmpty(message))
            {
                _onMessageReceivedSubject.OnNext(message);
            }
        }

        /// <summary>
        /// Only decodes when given the Encoding.UTF8 instance; any other encoding returns an empty
        /// string. Disposing the reader also closes the stream.
        /// </summary>
        public static string StreamToString(MemoryStream ms, Encoding encoding)
        {
            string s = "";

            if (encoding == Encoding.UTF8)
            {
                using (StreamReader r = new StreamReader(ms, encoding))
                {
                    s = r.ReadToEnd();
                }
            }

            return s;
        }

        private void OnChannelClosed(Exception ex)
        {
            lock (_cleaningLockingObject)
            {
                // Each later call returns here, so subscribers get exactly one disconnection
                // reason.
                if (ConnectionCleaned)
                {
                    return;
                }

                Exception exceptionToSend = ex;
                //If we received a disconnectionMessage in capture 'OnMessageReceivedEvent', it's safe to assume that the remote didn't close the connection properly, so we force it here. 
                if (_webSocket.State == WebSocketState.CloseReceived)
                {
                    exceptionToSend = new OtherPartyDisconnectedException(ex.Message);
                }
                
                // The reason is emitted before completion, because a completed subject drops later
                // OnNext calls.
                _onDisconnectedSubject?.OnNext(exceptionToSend);
                _onDisconnectedSubject?.OnCompleted();
                _onMessageReceivedSubject?.OnCompleted();

                _webSocket?.Abort();
                
                _webSocket?.Dispose();
                // Cancelling makes CanReceiveMessages false and ends any ReceiveAsync waiting on
                // this token. Its exception then comes back here and returns early.
                _cancellationTokenSource?.Cancel();
                
                _cancellationTokenSource?.Dispose();
                
                ConnectionCleaned = true;
                
                Debug.Log("[WebSocketClient] FullyDisposed");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Remove this instance from the GC queue for finalization.
            GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing)
        {
            // Every manual dispose is reported to subscribers as a ManuallyClosedConnection, which
            // the service base does not treat as an error.
            Exception selfDisconnectedException = new ManuallyClosedConnection(ConnectionManuallyClosedErrorMessage);
            OnChannelClosed(selfDisconnectedException);
        }
        #endregion
    }
}
