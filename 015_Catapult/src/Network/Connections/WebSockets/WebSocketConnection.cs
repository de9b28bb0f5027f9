/*
 * Wraps a WebSocket client as an INetConnection that queues outgoing messages, sends them one at a
 * time from Update, and matches incoming replies to requests by the request id in their
 * OperationHeader. SendRequestAsync registers a PendingOperation and queues a RequestOperation.
 * Update later dequeues and sends it, and the reply or ErrorMessage completes the pending
 * operation's subject. A reply to a request that already timed out is held for a while and passed
 * to a later attempt with the same activity id. The queue and dictionaries are used without locks,
 * results are moved to the main thread, and closing through OnChannelClosed is one-way.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Catapult.Logging;
using Catapult.Network;
using Catapult.Network.Connections;
using Catapult.Network.Connections.Config;
using Catapult.Network.Connections.Operations;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using Catapult.Network.Monitoring;
using Catapult.Network.Reporting;
using Catapult.Network.Requests;
using Catapult.Network.Serialization;
using Catapult.Protocol;
using Catapult.Protocol.Headers;
using Catapult.Protocol.Internal;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Utils;
using UniRx;

namespace Catapult.Network.Connections.WebSockets
{
    public partial class WebSocketConnection : INetConnection
    {
        /// <summary>
        /// Completes after a single OnNext carrying the final close reason, so subscribers see at
        /// most one disconnect.
        /// </summary>
        private readonly Subject<Exception> _onDisconnectedSubject;
        /// <summary>
        /// Carries every non-reply server message and every successful reply, with batches split
        /// into their inner messages.
        /// </summary>
        private readonly Subject<Message> _onOperationSubject;
        private readonly string _serviceName;
        private readonly INetworkHost _host;
        private readonly IWebSocketClient _webSocketClient;
        private readonly IMessageSerializer _messageSerializer;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IBufferPool _bufferPool;
        /// <summary>
        /// Taken from _bufferPool in the constructor and handed back in OnChannelClosed, so the
        /// pool owns it again once the channel is closed.
        /// </summary>
        private readonly byte[] _receiveMessageBuffer;
        /// <summary>
        /// When true, only an AuthenticationRequest may be sent until a successful
        /// AuthenticationResponse arrives, and State reports Authenticating until then.
        /// </summary>
        private readonly bool _requiresAuth;
        private readonly TimeSpan _connectTimeout;
        private readonly TimeSpan _defaultSendTimeout;
        /// <summary>
        /// How long a timed-out request stays in _timedOutPendingOperations, counted from its
        /// TimeoutTime, before CheckToClearOldTimedOutOperations drops it.
        /// </summary>
        private readonly TimeSpan _trackSendTimeoutsFor;
        private readonly bool _sendKeepAliveMessages;
        private readonly TimeSpan _keepAliveMessagePeriod;
        /// <summary>
        /// Null turns off the pause check; otherwise a gap between two Update calls longer than
        /// this many seconds closes the channel.
        /// </summary>
        private readonly TimeSpan? _disconnectAfterPausedFor;
        /// <summary>
        /// May be null; every use goes through a null check.
        /// </summary>
        private readonly INetConnectionTrafficMonitor _monitor;
        private readonly Queue<RequestOperation> _requestQueue; // Queue of operations waiting to be sent
        private readonly Dictionary<Guid, PendingOperation> _pendingOperationsByRequestId; // Active operations, waiting for a reply
        private readonly Dictionary<Guid, TimedOutOperation> _timedOutPendingOperations; // Operations that have timed out and are being tracked
        /// <summary>
        /// Set only by a successful AuthenticationResponse while _requiresAuth is true; nothing
        /// resets it.
        /// </summary>
        private bool _authRequestCompleted;
        /// <summary>
        /// One-way flag set first thing in OnChannelClosed, so every later call to it returns at
        /// once.
        /// </summary>
        private bool _isClosed;
        private IDisposable _keepAliveSubscription;
        /// <summary>
        /// Null until the first Update with pause checking on, so the first frame never counts as a
        /// pause.
        /// </summary>
        private float? _realtimeSinceStartupLastUpdate;
        private SessionClosedReason? _sessionClosedReason; // Reason Gateway sent us, if present
        private HashSet<Type> _ignoredMessageTypesInLog; // Null by default, set via Debug_DisableLoggingForMessageTypes

        public uint LocalId { get; private set; }
        /// <summary>
        /// True from dequeue until the send's Do callbacks run, which limits the channel to one
        /// message on the socket at a time.
        /// </summary>
        public bool IsRequestActive { get; private set; }

        /// <summary>
        /// Maps the socket state onto the connection state, with the local closed flag taking
        /// priority over whatever the socket reports.
        /// </summary>
        public NetConnectionState State
        {
            get
            {
                // Checked before the socket, so a closed connection reports Closed even while the
                // socket object still says Open.
                if (_isClosed) return NetConnectionState.Closed;
                if (_webSocketClient == null) return NetConnectionState.None;

                switch (_webSocketClient.GetState())
                {
                    case global::System.Net.WebSockets.WebSocketState.None:
                        return NetConnectionState.None;
                    case global::System.Net.WebSockets.WebSocketState.Connecting:
                        return NetConnectionState.Connecting;
                    case global::System.Net.WebSockets.WebSocketState.Open:
                    // A closing handshake still counts as usable. For example, CloseReceived with
                    // auth required but not yet done gives Authenticating, and otherwise
                    // Connected.
                    case global::System.Net.WebSockets.WebSocketState.CloseSent:
                    case global::System.Net.WebSockets.WebSocketState.CloseReceived:
                        if (_requiresAuth && !_authRequestCompleted) return NetConnectionState.Authenticating;
                        return NetConnectionState.Connected;
                    case global::System.Net.WebSockets.WebSocketState.Closed:
                    case global::System.Net.WebSockets.WebSocketState.Aborted:
                        return NetConnectionState.Closed;
                }

                // Reached only for a WebSocketState value outside the listed cases; it is logged
                // and treated as Closed.
                NetworkLogger.Error("Channel {channel}: Unhandled WebSocketState {state}, returning 'Closed' state", ToString(), _webSocketClient.GetState());
                return NetConnectionState.Closed;
            }
        }

        /// <summary>
        /// Both events are observed on the main thread, so subscribers run there whichever thread
        /// raised them.
        /// </summary>
        public IObservable<Message> OperationReceivedEvent => _onOperationSubject.ObserveOnMainThread();
        public IObservable<Exception> DisconnectedEvent => _onDisconnectedSubject.ObserveOnMainThread();

        public WebSocketConnection(
            INetworkHost host,
            string serviceName,
            uint localId,
            IMessageSerializer serializer,
            ConnectionStatusReporting.Context connectionStatusReporting,
            IBufferPool bufferPool,
            int receiveBufferSize,
            bool requiresAuth,
            TimeSpan connectTimeout,
            TimeSpan defaultSendTimeout,
            TimeSpan trackSendTimeoutsFor,
            bool sendKeepAliveMessages,
            TimeSpan keepAliveMessagePeriod,
            TimeSpan? disconnectAfterPausedFor,
            IWebSocketClient websocket)
        {
            _serviceName = serviceName;
            _host = host;
            _messageSerializer = serializer;
            _cancellationTokenSource = new CancellationTokenSource();
            _bufferPool = bufferPool;
            // Rents the receive buffer now. OnChannelClosed returns it, so a connection that is
            // never closed keeps the buffer.
            _receiveMessageBuffer = _bufferPool.Take(receiveBufferSize);
            _requiresAuth = requiresAuth;
            _connectTimeout = connectTimeout;
            _defaultSendTimeout = defaultSendTimeout;
            _trackSendTimeoutsFor = trackSendTimeoutsFor;
            _sendKeepAliveMessages = sendKeepAliveMessages;
            _keepAliveMessagePeriod = keepAliveMessagePeriod;
            _disconnectAfterPausedFor = disconnectAfterPausedFor;

            _onOperationSubject = new Subject<Message>();
            _onDisconnectedSubject = new Subject<Exception>();
            // Initial capacities of 8 only presize the collections; they grow as needed.
            _requestQueue = new Queue<RequestOperation>(8);
            _pendingOperationsByRequestId = new Dictionary<Guid, PendingOperation>(8);
            _timedOutPendingOperations = new Dictionary<Guid, TimedOutOperation>(8);

            LocalId = localId;
            _webSocketClient = websocket;

            // Only warns; status reporting is not wired up for this connection type at all.
            if (connectionStatusReporting != null && !connectionStatusReporting.Disabled) NetworkLogger.Warning("ConnectionStatusReporting is not enabled for WebSockets, due to not being able to distinguish between failed attempts and various network issues");
        }

        /// <summary>
        /// Observable.Create defers the connect until subscription, so each subscriber runs
        /// CreateConnectSubscription again.
        /// </summary>
        public IObservable<Unit> ConnectAsync()
        {
            return Observable.Create<Unit>(CreateConnectSubscription);
        }

        /// <summary>
        /// A connect timeout is wrapped in ConnectTimeoutException so listeners can tell it apart
        /// from a request timeout, and then the channel closes.
        /// </summary>
        private void OnConnectFailed(Exception ex)
        {
            if (ex is TimeoutException)
                ex = new ConnectTimeoutException(ex);

            OnChannelClosed(ex);
        }

        /// <summary>
        /// Tells the socket wrapper it is connected before starting keep-alives, which only begin
        /// after a successful connect.
        /// </summary>
        private void OnConnected(Unit u)
        {
            NetworkLogger.Debug("Channel {channel}: Has connected", ToString());

            _webSocketClient.OnConnected();

            if (_sendKeepAliveMessages)
            {
                // Trigger repeating task to send keep alive messages
                _keepAliveSubscription = Observable.RepeatSafe(Observable.Timer(_keepAliveMessagePeriod, Scheduler.MainThreadIgnoreTimeScale))
                    .Subscribe(CheckToQueueKeepAliveMessage, OnChannelClosed);
            }
        }

        /// <summary>
        /// Returns an observable that yields the reply and does not complete when the send
        /// finishes, since the send completion is chained into the reply future.
        /// </summary>
        public IObservable<Message> SendRequestAsync(Message request, RequestConfigOverrides configOverrides = null)
        {
            Exception preQueueEx = null;
            // Closed is checked before auth, so a closed unauthenticated channel reports
            // ConnectionIsClosedException.
            if (_isClosed)
            {
                preQueueEx = new ConnectionIsClosedException(request, LocalId);
            }
            else if (_requiresAuth && !_authRequestCompleted && request is not Message<AuthenticationRequest>)
            {
                preQueueEx = new ConnectionNotAuthedYetException(request, LocalId);
            }
            if (preQueueEx != null)
            {
                // Refused requests are still reported to the monitor, marked as failing before
                // they reached the queue.
                _monitor?.HandleOutgoingMessageErrorPreQueuing(request, preQueueEx);
                return Observable.Throw<Message>(preQueueEx);
            }

            // The activity id ties retries of one logical request together; it is used for
            // timed-out reply matching and for the header reuse check.
            request.TryGetActivityId(out var activityId);

            var operationType = OperationType.Request;
            // Makes sure the message has an OperationHeader and yields the request id that the
            // reply will carry back.
            ConfigureOperationHeader(request, operationType, activityId.HasValue, out var requestId);

            Debug_CheckToAddDateTimeOverrideHeader(request);

            var replyReceivedFuture = new AsyncSubject<Message>();
            var pendingOperation = new PendingOperation(request, requestId, activityId, replyReceivedFuture);
            // Registered before queueing so that BeginTimeoutForRequest can find it when Update
            // dequeues the message. Dictionary.Add throws if the same request id is already
            // pending.
            _pendingOperationsByRequestId.Add(requestId, pendingOperation);

            // Chain: the queued send must finish first, then the caller waits on the reply future.
            // A send error removes the pending entry right away. A reply error or completion
            // removes it as well, and a TimeoutException also keeps it around as a timed-out
            // operation.
            return QueueRequest(request, operationType, requestId, configOverrides)
                .DoOnError(_ => DisposeAndRemovePendingOperation(pendingOperation, requestId))
                .ContinueWith(u => replyReceivedFuture.DoOnTerminate(error =>
                {
                    DisposeAndRemovePendingOperation(pendingOperation, requestId);

                    if (error is TimeoutException)
                        CheckToTrackTimedOutException(pendingOperation);
                },
                () => DisposeAndRemovePendingOperation(pendingOperation, requestId)))
                .ObserveOnMainThread();
        }

        /// <summary>
        /// After close this does nothing, because OnChannelClosed has already disposed every
        /// pending operation and failed the unfinished ones.
        /// </summary>
        private void DisposeAndRemovePendingOperation(PendingOperation pendingOperation, Guid requestId)
        {
            if (_isClosed)
                return;

            pendingOperation.Dispose();
            _pendingOperationsByRequestId.Remove(requestId);
        }

        /// <summary>
        /// Fire-and-forget send: it completes when the bytes are written and registers no pending
        /// operation, so no reply is matched to it.
        /// </summary>
        public IObservable<Unit> Send(Message msg, OperationType operationType, RequestConfigOverrides configOverrides = null)
        {
            if (_isClosed)
            {
                var ex = new ConnectionIsClosedException(msg, LocalId);
                _monitor?.HandleOutgoingMessageErrorPreQueuing(msg, ex);
                return Observable.Throw<Unit>(ex);
            }

            // The returned flag is not used; ConfigureOperationHeader reads activityId.HasValue
            // directly.
            var hasActivityId = msg.TryGetActivityId(out var activityId);
            ConfigureOperationHeader(msg, operationType, activityId.HasValue, out var requestId);

            Debug_CheckToAddDateTimeOverrideHeader(msg);

            return QueueRequest(msg, operationType, requestId, configOverrides);
        }

        /// <summary>
        /// Each queue pass first trims stale timed-out entries, so the trimming depends on new
        /// traffic rather than on a timer.
        /// </summary>
        private IObservable<Unit> QueueRequest(Message msg, OperationType operationType, Guid requestId, RequestConfigOverrides configOverrides = null)
        {
            CheckToClearOldTimedOutOperations();
            LogMessage("Channel {channel}\n* QUEUE MESSAGE: {messageType}", msg, ToString(), msg.GetTypeName());

            // AsyncSubject keeps its last value, so a subscriber that arrives after the send
            // finished still gets the completion.
            var subject = new AsyncSubject<Unit>();
            var requestOp = new RequestOperation(requestId, subject, msg, operationType, configOverrides);
            _requestQueue.Enqueue(requestOp);

            // ShouldLogMessage also gates monitor callbacks, so message types muted for logging
            // are left out of traffic stats too.
            if (_monitor != null && ShouldLogMessage(requestOp.Request))
                _monitor.HandleOutgoingMessageQueued(requestOp.Request);

            return subject.ObserveOnMainThread();
        }

        /// <summary>
        /// Main-thread tick. It must be called regularly, because only this method starts sends and
        /// measures pauses.
        /// </summary>
        public void Update()
        {
            if (_isClosed)
                return;

            // Runs first because it may close the channel; the State read below then returns
            // Closed and nothing is sent.
            CheckPauseDuration();

            // Pushes the state to the monitor only when it differs from what the monitor last
            // recorded.
            if (_monitor != null && _monitor.ConnectionStateEnum != State)
            {
                _monitor.HandleConnectionStateChanged(State);
            }

            var state = State;
            // Sending is allowed while Authenticating so the auth request itself can go out; any
            // other request was already refused in SendRequestAsync.
            if ((state == NetConnectionState.Authenticating || state == NetConnectionState.Connected) && !IsRequestActive && _requestQueue.Count > 0)
            {
                SendNextRequest();
            }
        }

        /// <summary>
        /// Sets IsRequestActive before dequeueing, and SendImpl clears it in both its success and
        /// error paths.
        /// </summary>
        private void SendNextRequest()
        {
            IsRequestActive = true;

            var operation = _requestQueue.Dequeue();

            // Only Request operations start a reply timeout. One queued through Send with this
            // type has no pending entry, so BeginTimeoutForRequest just logs a warning.
            if (operation.OperationType == OperationType.Request)
            {
                BeginTimeoutForRequest(operation);
            }

            SendImpl(operation)
                .SubscribeWithOnError(e =>
                {
                    // The TCS may already have been failed by
                    // CancelRequestAndPendingOperationObservables, so a second OnError is skipped.
                    if (operation.TCS.IsCompleted)
                        return;

                    operation.TCS.OnError(e);
                    _monitor?.HandleOutgoingMessageError(operation.Request, e);
                });
        }

        /// <summary>
        /// The same timeout limits the socket write here and, through BeginTimeoutForRequest, the
        /// wait for the reply.
        /// </summary>
        private IObservable<Unit> SendImpl(RequestOperation operation)
        {
            var sendTimeout = GetSendTimeoutForRequest(operation);

            // Serialization and the write run on the thread pool; ToObservable brings the result
            // back to the main thread, and the timeout runs on real time.
            return SerializeAndSendMessageAsync(operation.Request).ToObservable(Scheduler.MainThread)
            .Timeout(sendTimeout, Scheduler.MainThreadIgnoreTimeScale)
            .Do(u =>
            {
                // Cleared whether or not the TCS is already done, so the next Update can send
                // again even if this operation was cancelled.
                IsRequestActive = false;

                if (operation.TCS.IsCompleted)
                    return;

                operation.TCS.OnNext(u);
                operation.TCS.OnCompleted();
            },
            e =>
            {
                IsRequestActive = false;

                // Wrapped so callers can see it was this request's send that timed out, not the
                // connection.
                if (e is TimeoutException)
                    e = new RequestTimeoutException(operation.Request, e);

                NetworkLogger.Warning("Channel {channel}: Sending request {requestId} failed with error: {error}", ToString(), operation.RequestId.ToString(), e.ToString());

                if (operation.TCS.IsCompleted)
                    return;

                operation.TCS.OnError(e);
                _monitor?.HandleOutgoingMessageError(operation.Request, e);
            });
        }

        /// <summary>
        /// Runs on a pool thread, so the logging and monitor callbacks inside it run off the main
        /// thread.
        /// </summary>
        private async Task SerializeAndSendMessageAsync(Message message)
        {
            // Passing the token means a cancel before the work starts ends the task with
            // TaskCanceledException, which OnChannelClosed turns into a manual disconnect.
            await Task.Run(async () =>
            {
                var bytes = _messageSerializer.Serialize(message);
                // Wraps the whole serialized array, so data.Count is the full payload size sent
                // and reported to the monitor.
                var data = new ArraySegment<byte>(bytes);
                LogMessage("Channel {channel}\n* OUTGOING MESSAGE: {messageType} ({sizeKB:N2}KB)\n{@message:l}", message, ToString(), message.GetTypeName(), data.Count.BytesToKilobytes(), message);

                if (_monitor != null && ShouldLogMessage(message))
                {
                   _monitor.HandleOutgoingMessageSent(message, data.Count);
                }

                await _webSocketClient.SendAsync(data, global::System.Net.WebSockets.WebSocketMessageType.Binary, _cancellationTokenSource.Token);
            }, _cancellationTokenSource.Token);
        }

        /// <summary>
        /// Starts the pending operation's reply timer when the request actually leaves the queue,
        /// so time spent waiting in the queue is not counted against it.
        /// </summary>
        private void BeginTimeoutForRequest(RequestOperation operation)
        {
            if (!_pendingOperationsByRequestId.TryGetValue(operation.RequestId, out var pendingOperation))
            {
                NetworkLogger.Warning("Channel {channel}: Unable to find request with id {RequestId} to begin timeout", ToString(), operation.RequestId.ToString());
                return;
            }

            var timeout = GetSendTimeoutForRequest(operation);
            pendingOperation.BeginTimeout(timeout);
        }

        /// <summary>
        /// Per-request override wins over the default. For example, an override of 5s gives 5s even
        /// if the default is 30s.
        /// </summary>
        private TimeSpan GetSendTimeoutForRequest(RequestOperation operation)
        {
            if (operation.ConfigOverrides?.SendTimeoutOverride != null)
                return operation.ConfigOverrides.SendTimeoutOverride.Value;

            return _defaultSendTimeout;
        }

        /// <summary>
        /// Keyed by request id, so a late reply can be found by the id in its OperationHeader.
        /// </summary>
        private void CheckToTrackTimedOutException(PendingOperation pendingOperation)
        {
            // Could have multiple timeouts from the same original request if it hit a timeout, cancelled it, retried, then hit a timeout on the retry.
            // If we already have another timed out operation with the same activity id, we ignore this one
            var alreadyTrackedOperationWithSameActivityId = false;
            foreach (var operation in _timedOutPendingOperations.Values)
            {
                if (operation.SharesActivityIdWith(pendingOperation))
                {
                    alreadyTrackedOperationWithSameActivityId = true;
                    break;
                }
            }

            if (!alreadyTrackedOperationWithSameActivityId)
            {
                var timedOutOperation = new TimedOutOperation(pendingOperation);
                _timedOutPendingOperations.Add(pendingOperation.RequestId, timedOutOperation);

                // An empty string stands in for a missing activity id, only for logging.
                var activityId = timedOutOperation.ActivityId.HasValue ? timedOutOperation.ActivityId.Value.ToString() : string.Empty;
                NetworkLogger.Debug("Channel {channel}: Tracking new timed out operation. RequestId: {requestId}, ActivityId: {activityId}, Message: {messageType}, TimeoutsCount: {timeoutsCount}",
                    ToString(), timedOutOperation.RequestId.ToString(), activityId, timedOutOperation.Request.GetTypeName(), _timedOutPendingOperations.Count);
            }
            else
            {
                var activityId = pendingOperation.ActivityId.HasValue ? pendingOperation.ActivityId.Value.ToString() : string.Empty;
                NetworkLogger.Debug("Channel {channel}: Ignoring timed out operation, already tracking another with the same activity id. RequestId: {requestId}, ActivityId: {activityId}, Message: {messageType}, TimeoutsCount: {timeoutsCount}",
                    ToString(), pendingOperation.RequestId.ToString(), activityId, pendingOperation.Request.GetTypeName(), _timedOutPendingOperations.Count);
            }
        }

        /// <summary>
        /// Argument is the timer tick value and is not used.
        /// </summary>
        private void CheckToQueueKeepAliveMessage(long timerDuration)
        {
            // If we've got other messages queued, just let them handle the keep alive ping
            if (_requestQueue.Count > 0)
                return;

            // Skips keep-alives while connecting or authenticating; only a fully connected channel
            // gets pinged.
            if (State != NetConnectionState.Connected)
                return;

            // A keep-alive send failure closes the whole channel, not just this message.
            Send(new KeepAliveMessage(), OperationType.Keepalive).SubscribeWithOnError(OnChannelClosed);
        }

        /// <summary>
        /// Gives every outgoing message a request id. A new header gets a fresh Guid; an existing
        /// header keeps its id only when the message has an activity id.
        /// </summary>
        private void ConfigureOperationHeader(Message request, OperationType operationType, bool hasActivityId, out Guid requestId)
        {
            var operationHeader = request.GetHeader<OperationHeader>();

            if (operationHeader == null)
            {
                // If no operation header, add one here
                requestId = Guid.NewGuid();
                request.AttachHeader(new OperationHeader(requestId, operationType));
            }
            else
            {
                // If it has an operation header, but no activity id, that means it's being sent directly to the
                // connection.  This is not recommended as we don't have a good way of tracking repeat usages,
                // and you'll lose traceability in logging for example.
                if (!hasActivityId)
                {
                    var reusedId = operationHeader.RequestId;
                    operationHeader.RequestId = Guid.NewGuid();

                    NetworkLogger.Warning(
                        "Assigning new RequestId to Message which was re-used and has no CorellationHeader (sent directly to Connection, not via an IRequestSender), " +
                        "it is recommended that you do NOT re-use these types of messages (instantiate a new one every time instead). " +
                        "RequestType: {RequestType}, PreviousId: {prevRequestId}, NewId: {newRequestId}",
                        request.GetTypeName(), reusedId.ToString(), operationHeader.RequestId.ToString());
                }

                requestId = operationHeader.RequestId;
            }
        }

        /// <summary>
        /// Entry point for incoming bytes: it deserializes them, then sends replies to their
        /// waiting operation and everything else to OnIncomingMessage.
        /// </summary>
        private void ProcessIncomingRequest(ArraySegment<byte> data)
        {
            _messageSerializer.TryDeserialize(data, out var msg);
            // A result of the bare Message base type counts as a failed decode, just like null,
            // and the data is dropped.
            if (msg == null || msg.GetType() == typeof(Message))
            {
                NetworkLogger.Warning("Channel {channel}: Failed to deserialize incoming data onto Message", ToString());
                return;
            }

            var byteLength = data.Count;
            LogMessage("Channel {channel}\n* INCOMING MESSAGE: {messageType} ({sizeKB:N2}KB)\n{@message:l}", msg, ToString(), msg.GetTypeName(), byteLength.BytesToKilobytes(), msg);

            // Response messages
            if (msg.TryGetHeader<OperationHeader>(out var operationHeader) && operationHeader.Type == OperationType.Response)
            {
                if (_pendingOperationsByRequestId.TryGetValue(operationHeader.RequestId, out var pendingOperation))
                {
                    // If the pending operation already finished, for example through an error, a
                    // duplicate reply is dropped silently.
                    if (!pendingOperation.TCS.IsCompleted)
                        ProcessIncomingRequest(pendingOperation, msg, byteLength);
                }
                else if (_timedOutPendingOperations.TryGetValue(operationHeader.RequestId, out var timedOutOperation))
                {
                    ProcessIncomingRequestWhichTimedOut(timedOutOperation, msg, byteLength);
                }
                else
                {
                    NetworkLogger.Debug("Channel {channel}: No pending request found for incoming message which was marked as a 'Reply'. Message will be ignored, this is probably a cancelled retry from a timeout which has since completed. RequestId: {requestId}, Message: {messageType}",
                        ToString(), operationHeader.RequestId.ToString(), msg.GetTypeName());
                }

                // Replies never reach OnIncomingMessage from here; only ProcessIncomingRequest
                // decides whether to publish them.
                return;
            }

            // Not a request, just handle as a server message
            OnIncomingMessage(msg, data.Count);
        }

        /// <summary>
        /// Completes one pending operation with a reply. The duration runs from the operation's
        /// StartTime, so it includes the time spent queued.
        /// </summary>
        private void ProcessIncomingRequest(PendingOperation pendingOperation, Message msg, int byteLength)
        {
            var duration = (int)(DateTime.UtcNow - pendingOperation.StartTime).TotalMilliseconds;
            LogMessage("Channel {channel}: COMPLETED request with id: {requestId} ({messageType}) in {durationMs}ms (including queuing)",
                msg, ToString(), pendingOperation.RequestId.ToString(), pendingOperation.Request.GetTypeName(), duration);

            var err = msg as ErrorMessage;
            // An ErrorMessage fails the request with ErrorResultException and is not published on
            // OperationReceivedEvent.
            if (err != null)
            {
                NetworkLogger.Warning("Channel {channel}: FAILED request with id: {requestId} ({messageType}) with ({errorCode}) '{error:l}' in {durationMs}ms\n* Message: {message}\n* TechnicalMessage: {technicalMessage}\n* ServerCode: {serverCode}",
                    ToString(), pendingOperation.RequestId.ToString(), pendingOperation.Request.GetTypeName(), err.Error?.ErrorCode, err.Error?.ErrorString, duration,
                        err.Error?.Message, err.Error?.Details?.TechnicalMessage, err.Error?.Details?.ServerCode);

                pendingOperation.TCS.OnError(ErrorResultException.Create(err, pendingOperation.Request));

                _monitor?.HandleIncomingError(err, byteLength, null);
                return;
            }

            // Server can send multiple messages for one request
            OnIncomingMessage(msg, byteLength);

            // Notify that request has completed
            pendingOperation.TCS.OnNext(msg);
            // Completing the AsyncSubject releases the reply to the caller, and its DoOnTerminate
            // removes the pending entry.
            pendingOperation.TCS.OnCompleted();
        }

        /// <summary>
        /// Gives a late reply to a still-pending request with the same activity id, so a retry
        /// finishes with whichever reply arrives first.
        /// </summary>
        private void ProcessIncomingRequestWhichTimedOut(TimedOutOperation timedOutOperation, Message msg, int byteLength)
        {
            // Removed up front, so a second late reply with this id falls through to the "no
            // pending request" branch.
            _timedOutPendingOperations.Remove(timedOutOperation.RequestId);

            // When a request times out, we retry the operation, so it is possible that the original operation
            // could complete at the same time as the retry.
            // To compensate for this we track timed out operations, and when either of them succeed, we can
            // notify the other of success.
            // We use activity ids as they're our way of tying multiple requests together.

            if (!timedOutOperation.ActivityId.HasValue)
            {
                NetworkLogger.Warning("Channel {channel}: A request which timed out was received later but the request had no activity id. RequestId: {requestId}, Message: {messageType}",
                    ToString(), timedOutOperation.RequestId.ToString(), msg.GetTypeName());
                _monitor?.HandleIncomingError(msg, byteLength, "A request which timed out was received later but the request had no activity id");
                return;
            }

            var requestHandled = false;

            // Only the pending operations are checked here for one with the same activity id.
            foreach (var pendingOperation in _pendingOperationsByRequestId.Values.ToArray())
            {
                if (pendingOperation.TCS.IsCompleted)
                    continue;

                var sameActivityId = timedOutOperation.SharesActivityIdWith(pendingOperation);
                if (!sameActivityId)
                    continue;

                // Only the first matching unfinished operation receives the reply; any others keep
                // waiting for their own.
                ProcessIncomingRequest(pendingOperation, msg, byteLength);
                requestHandled = true;
                break;
            }

            if (!requestHandled)
            {
                NetworkLogger.Warning("Channel {channel}: A request which timed out was received later but we were unable to find another request with the same activity id. RequestId: {requestId}, ActivityId: {activityId}, Message: {messageType}",
                    ToString(), timedOutOperation.RequestId.ToString(), timedOutOperation.ActivityId.Value.ToString(), msg.GetTypeName());
                _monitor?.HandleIncomingError(msg, byteLength, "A request which timed out was received later but no request with the same activity id was found");
            }
        }

        /// <summary>
        /// Example: with _trackSendTimeoutsFor at 60s, an entry that timed out 75s ago is removed
        /// and one that timed out 40s ago stays.
        /// </summary>
        private void CheckToClearOldTimedOutOperations()
        {
            if (_timedOutPendingOperations.Count == 0)
                return;

            // Ids are collected first, because removing from a Dictionary while enumerating it
            // would throw.
            var operationsToRemove = new List<Guid>();
            var now = DateTime.UtcNow;

            foreach (var (requestId, timedOutOperation) in _timedOutPendingOperations)
            {
                // Mark timed out operations for being cleared, if we've been tracking them for a while
                var trackingDuration = now - timedOutOperation.TimeoutTime;
                if (trackingDuration > _trackSendTimeoutsFor)
                    operationsToRemove.Add(requestId);
            }

            if (operationsToRemove.Count > 0)
            {
                var count = operationsToRemove.Count;
                NetworkLogger.Debug("Channel {channel}: Clearing {count} timed out operations which were tracked for longer than {time}",
                    ToString(), count.ToString(), _trackSendTimeoutsFor.ToString());

                for (var i = 0; i < count; i++)
                {
                    var requestId = operationsToRemove[i];
                    _timedOutPendingOperations.Remove(requestId);

                    NetworkLogger.Debug("Channel {channel}: Removed timed out operation which was tracked beyond time limit. RequestId: {requestId}",
                        ToString(), requestId.ToString());
                }
            }
        }

        /// <summary>
        /// Batch results are split so that each inner message is checked and published on its own;
        /// a failed batch result is published whole.
        /// </summary>
        private void OnIncomingMessage(Message msg, int byteLength)
        {
            if (msg is Result<MessageBatch> batchResult && batchResult.IsSuccess)
            {
                using var enumerator = batchResult.Body.Messages.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var m = enumerator.Current;
                    CheckForSpecificIncomingMessageTypes(m);
                    _onOperationSubject.OnNext(m);

                    if (_monitor != null && ShouldLogMessage(m))
                       _monitor.HandleIncomingMessage(m, byteLength);
                }
            }
            else
            {
                CheckForSpecificIncomingMessageTypes(msg);
                _onOperationSubject.OnNext(msg);
                if (_monitor != null && ShouldLogMessage(msg))
                   _monitor.HandleIncomingMessage(msg, byteLength);
            }
        }

        /// <summary>
        /// Watches for messages that change connection state: auth success unlocks normal sends,
        /// and a session-closed notice sets the reason used when the channel closes.
        /// </summary>
        private void CheckForSpecificIncomingMessageTypes(Message msg)
        {
            if (msg is Result<AuthenticationResponse> authResp)
            {
                // An auth failure leaves the flag unset, so sends stay blocked.
                if (_requiresAuth && authResp.IsSuccess)
                    _authRequestCompleted = true;
            }
            else if (msg is Message<SessionClosedMessage> closedMessage)
            {
                _sessionClosedReason = closedMessage.Body.Reason;
            }
        }

        /// <summary>
        /// Uses realtimeSinceStartup, which keeps counting while the app is paused. Example: limit
        /// 30s, last Update at 100.0, this one at 135.5, so the diff is 35.5 and the channel
        /// closes.
        /// </summary>
        private void CheckPauseDuration()
        {
            if (!_disconnectAfterPausedFor.HasValue)
                return;

            var realtimeSinceStartup = UnityEngine.Time.realtimeSinceStartup;
            if (_realtimeSinceStartupLastUpdate.HasValue)
            {
                var diff = realtimeSinceStartup - _realtimeSinceStartupLastUpdate.Value;
                if (diff > _disconnectAfterPausedFor.Value.TotalSeconds)
                {
                    Disconnect(new ManualDisconnectException($"App was paused for {_disconnectAfterPausedFor.Value.TotalSeconds}s or longer", true));
                }
            }

            // Saved even after a disconnect, so each diff only covers the gap between two updates.
            _realtimeSinceStartupLastUpdate = realtimeSinceStartup;
        }

        /// <summary>
        /// Single teardown path used by connect failures, keep-alive errors, Disconnect and
        /// Dispose. The flag makes any later call do nothing.
        /// </summary>
        private void OnChannelClosed(Exception ex)
        {
            if (_isClosed)
                return;

            _isClosed = true;

            // A reason the server sent overrides whatever local error caused the close, including
            // a null one.
            if (_sessionClosedReason != null)
                ex = new SessionClosedException(_sessionClosedReason.Value);

            ex ??= new UnknownDisconnectException();

            // A cancelled send task, such as one cut off by the token cancel below, counts as a
            // manual close and is logged at Debug level.
            if (ex is TaskCanceledException)
                ex = new ManualDisconnectException("TaskCancelled", false);

            if (ex is ManualDisconnectException)
            {
                NetworkLogger.Debug("Channel {channel}: is closing. Details: {exception}", ToString(), ex.ToString());
            }
            else
            {
                NetworkLogger.Warning("Channel {channel}: is closing. Details: {exception}", ToString(), ex.ToString());
            }

            // Events are completed before operations are cancelled, so disconnect listeners run
            // before the callers' error handlers.
            _onDisconnectedSubject.OnNext(ex);
            _onDisconnectedSubject.OnCompleted();
            _onOperationSubject.OnCompleted();

            _keepAliveSubscription?.Dispose();

            // Runs while the queue and pending dictionary are still filled;
            // DisposeAndRemovePendingOperation leaves them as they are once _isClosed is set.
            CancelRequestAndPendingOperationObservables(ex);

            // Notify active task to close
            _webSocketClient?.Abort();
            // Cancel comes before Dispose; disposing the source first would make Cancel throw
            // ObjectDisposedException.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();

            _monitor?.HandleConnectionClosed(ex);
            _monitor?.HandleConnectionStateChanged(NetConnectionState.Closed);
            _monitor?.HandleConnectionDisposed();

            // Return the buffer to the pool
            _bufferPool?.Return(_receiveMessageBuffer);
        }

        /// <summary>
        /// Queued operations have not been sent, so only their send subjects fail. Pending ones are
        /// all disposed, but only those not yet finished are failed and reported.
        /// </summary>
        private void CancelRequestAndPendingOperationObservables(Exception ex)
        {
            var requestOperationsToCancel = new List<AsyncSubject<Unit>>(_requestQueue.Count);
            foreach (var op in _requestQueue)
            {
                if (!op.TCS.IsCompleted)
                {
                    requestOperationsToCancel.Add(op.TCS);
                    _monitor?.HandleOutgoingMessageError(op.Request, ex);
                }
            }
            CancelOperations(requestOperationsToCancel, ex);

            var pendingOperationsToCancel = new List<AsyncSubject<Message>>(_pendingOperationsByRequestId.Count);
            foreach (var op in _pendingOperationsByRequestId.Values)
            {
                op.Dispose();
                if (!op.TCS.IsCompleted)
                {
                    pendingOperationsToCancel.Add(op.TCS);
                    _monitor?.HandleOutgoingMessageError(op.Request, ex);
                }
            }
            CancelOperations(pendingOperationsToCancel, ex);
        }

        /// <summary>
        /// Each error is caught on its own, so a subscriber that throws cannot stop the remaining
        /// operations from being cancelled.
        /// </summary>
        private void CancelOperations<T>(IEnumerable<AsyncSubject<T>> operations, Exception ex)
        {
            // Cancel all queued requests, and pending requests which are awaiting a response
            using var enumerator = operations.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var op = enumerator.Current;
                try
                {
                    op.OnError(new RequestCancelledByConnectionClosingException(ex));
                }
                catch (Exception cancelException)
                {
                    NetworkLogger.Warning("Channel {channel}: Unhandled exception during channel closed notification, details: {exception}", ToString(), cancelException.ToString());
                }
            }
        }

        public void Disconnect(Exception reason)
        {
            OnChannelClosed(reason);
        }

        /// <summary>
        /// Logs only for an open channel; Disconnect on an already closed one does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!_isClosed)
                NetworkLogger.Debug("Channel {channel}: is disposing", ToString());

            Disconnect(new ManualDisconnectException("Dispose", false));
        }

        public override string ToString()
        {
            return "NetChannel<ServiceName:" + _serviceName + ", Id:" + LocalId + ">";
        }

        /// <summary>
        /// Attaches a DateTimeOverrideHeader when the gateway singleton has debug time overrides.
        /// An absolute time is applied first, and an offset is added to it or used alone.
        /// </summary>
        private void Debug_CheckToAddDateTimeOverrideHeader(Message request)
        {
            if (CatapultGatewayConnection.Instance == null) return;

            DateTimeOverrideHeader dateTimeOverrideHeader = null;

            if (CatapultGatewayConnection.Instance.Debug_AbsoluteDateTimeUtcOverride.HasValue)
            {
                dateTimeOverrideHeader = new DateTimeOverrideHeader(
                    CatapultGatewayConnection.Instance.Debug_AbsoluteDateTimeUtcOverride.Value);
            }

            if (CatapultGatewayConnection.Instance.Debug_DateTimeOffsetOverride != null)
            {
                if (dateTimeOverrideHeader == null)
                {
                    dateTimeOverrideHeader = new DateTimeOverrideHeader(
                        CatapultGatewayConnection.Instance.Debug_DateTimeOffsetOverride.Value);
                }
                else
                {
                    dateTimeOverrideHeader.Offset = CatapultGatewayConnection.Instance.Debug_DateTimeOffsetOverride.Value;
                }
            }

            if (dateTimeOverrideHeader != null)
            {
                request.AttachHeader(dateTimeOverrideHeader);
            }
        }

        /// <summary>
        /// Replaces the whole set; passing null turns filtering off again.
        /// </summary>
        public void Debug_DisableLoggingForMessageTypes(HashSet<Type> types)
        {
            _ignoredMessageTypesInLog = types;
        }

        private bool ShouldLogMessage(Message message)
        {
            // If we have nothing to ignore, it's obv all allowed
            if (_ignoredMessageTypesInLog == null)
                return true;

            // Matches the exact runtime type, so subclasses of a listed type are still logged.
            return !_ignoredMessageTypesInLog.Contains(message.GetType());
        }

        /// <summary>
        /// With Conditional, calls are dropped from non-DEBUG builds along with their argument
        /// evaluation, including ToString and size calculations.
        /// </summary>
        [Conditional("DEBUG")]
        private void LogMessage<T1, T2>(string format, Message message, T1 param1, T2 param2)
        {
            if (!ShouldLogMessage(message))
                return;

            NetworkLogger.Debug(format, param1, param2);
        }

        [Conditional("DEBUG")]
        private void LogMessage<T1, T2, T3, T4>(string format, Message message, T1 param1, T2 param2, T3 param3, T4 param4)
        {
            if (!ShouldLogMessage(message))
                return;

            NetworkLogger.Debug(format, param1, param2, param3, param4);
        }
    }
}
