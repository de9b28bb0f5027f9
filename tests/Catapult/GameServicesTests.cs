/*
 * Integration tests that run the game's gateway client, request senders and analytics sender
 * against a GameServicesHost on loopback, driving engine frames by hand. xUnit builds one instance
 * of the class per test, so each test gets its own host, its own Game double and a listener that
 * records every GatewayDisconnectedEvent; Dispose tears these down along with the manager's
 * GameObject and the gateway instance. StartGateway points login (HTTP) and the gateway
 * (websocket) at the host and attaches a CatapultGatewayConnectionManager, and ConnectGateway then
 * waits for the Connected state. RunUntil is the shared wait: asynchronous replies are only
 * observed as frames run, so every assertion on them goes through it. Tests set switches on the
 * host (refusing connections, maintenance, expired sessions, dropped connections) before watching
 * how the client reacts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Catapult.Analytics;
using Catapult.Analytics.Batching;
using Catapult.Analytics.Requests;
using Catapult.Events;
using Catapult.Network.Connections;
using Catapult.Network.Connections.Config;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Content;
using Catapult.Network.Credentials;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using Catapult.Network.Http;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Network.Requests.ErrorHandling.Exceptions;
using Catapult.Network.Requests.ErrorHandling.Steps;
using Catapult.Network.Requests.Retries;
using Catapult.Network.Serialization;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using GameServices;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using Xunit;
using State = Catapult.Network.Gateway.CatapultGatewayConnection.State;

namespace Tests.Catapult
{
    /// <summary>The part's client against the game services stand-in on loopback.</summary>
    public sealed class GameServicesTests : IDisposable
    {
        /// <summary>
        /// Started as the test instance is built and stopped in Dispose.
        /// </summary>
        private readonly GameServicesHost _server = GameServicesHost.Start();
        /// <summary>
        /// Handed to the gateway as content service, detail store and services loader, and to
        /// analytics as serializer, so tests read back through it what the client did.
        /// </summary>
        private readonly Game _game = new Game();
        /// <summary>
        /// Every disconnect raised during the test, in order; tests assert on it, and
        /// ConnectGateway prints its errors when a connect times out.
        /// </summary>
        private readonly List<GatewayDisconnectedEvent> _disconnects = new List<GatewayDisconnectedEvent>();
        /// <summary>
        /// CatapultEvents.Instance is shared, so the registration is kept and undone in Dispose;
        /// without that, this list would keep receiving events after its test.
        /// </summary>
        private readonly CatapultEvents.Handle _disconnectHandle;
        /// <summary>
        /// Set by StartGateway; stays null in tests that never start the gateway, which Dispose
        /// checks for.
        /// </summary>
        private CatapultGatewayConnectionManager _manager;

        public GameServicesTests()
        {
            _disconnectHandle = CatapultEvents.Instance.Register<GatewayDisconnectedEvent>(_disconnects.Add);
        }

        /// <summary>
        /// Read on each use rather than cached, so it always reflects the static Instance.
        /// </summary>
        private static CatapultGatewayConnection Gateway => CatapultGatewayConnection.Instance;

        /// <summary>
        /// Each call gives a new config whose serializer provider builds a Protobuf serializer over
        /// the generated client messages; the gateway and the analytics sender each take their own.
        /// </summary>
        private ConnectionConfig ConnectionConfig() => new ConnectionConfig
        {
            SerializerProvider = () => new ProtobufMessageSerializer(new ClientGeneratedProtoSerializer()),
        };

        private void ConnectGateway()
        {
            StartGateway();
            // The failure message carries the last state and every disconnect error, so a timeout
            // shows why the connection never came up.
            Assert.True(RunUntil(() => Gateway.CurrentState == State.Connected), "gateway state: " + Gateway.CurrentState + " " + string.Join(";", _disconnects.ConvertAll(d => d.Error?.ToString())));
        }

        private void StartGateway()
        {
            // Login and gateway share the host's address and port; the websocket host is created
            // with false as its last argument, the same as for the analytics sender.
            var config = new CatapultGatewayConnection.Config
            {
                ClientVersion = "1.0", Platform = "test", ProtocolVersion = "1.0.0", EventSource = "tests",
                LoginServerHost = new HttpNetworkHost(_server.Address, _server.Port),
                GatewayServerHost = new WebSocketNetworkHost(_server.Address, _server.Port, false),
                ConnectionConfig = ConnectionConfig(),
                HttpConfig = new HttpConfig { AuthProvider = new HttpAuthProvider() },
            };
            // A new random GUID serves as the device-id credential value in each test.
            var credential = new LoginCredential { CredentialTypeId = LoginCredential.DeviceIdCredentialTypeId, Value = Guid.NewGuid().ToString() };
            CatapultGatewayConnection.CreateInstance(config, _game, _game, _game, new BasicCredentialProvider(credential));
            // The manager is created and initialised only after CreateInstance, so it works on
            // this test's gateway instance.
            _manager = new GameObject("gateway").AddComponent<CatapultGatewayConnectionManager>();
            _manager.Init();
        }

        /// <summary>Runs engine frames in real time until the condition holds or the time is up.</summary>
        private static bool RunUntil(Func<bool> condition, double seconds = 10, Action eachFrame = null)
        {
            var clock = Stopwatch.StartNew();
            // The condition is checked before each frame, so a condition that already holds
            // returns true without running one.
            while (!condition())
            {
                // Time is checked only between frames, so the wait can overrun by one frame plus
                // the sleep; RunUntil(() => false, 0.3) serves as a plain wait of just over 0.3 s.
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                EngineLoop.RunFrame();
                // Lets a test update objects it drives itself, as the analytics test does with its
                // sender and service.
                eachFrame?.Invoke();
                // The 5 ms sleep gives the host and the sockets time to deliver between frames.
                Thread.Sleep(5);
            }
            return true;
        }

        public void Dispose()
        {
            // Destroying the manager's GameObject comes first; the gateway is then disposed before
            // the listener goes, so disconnects raised while closing still land in this test's
            // list.
            if (_manager != null) UnityEngine.Object.DestroyImmediate(_manager.gameObject);
            Gateway?.Dispose();
            CatapultEvents.Instance.Deregister(_disconnectHandle);
            _server.Dispose();
        }

        [Fact]
        public void LoginOpensTheGatewaySessionWithTheKeptToken()
        {
            ConnectGateway();

            string token = Gateway.SessionToken;
            // The host holds a session for the very token the client kept.
            Assert.True(_server.HasSession(token));
            // The gateway connection authenticated with the token the login handed out.
            Assert.Equal(1, _server.ConnectionCount(token));
            // The id itself is discarded; the test only checks that an account id is known.
            Assert.True(Gateway.TryGetAccountId(out _));
            // The content tag the client keeps matches the host's, so the login reply's content
            // details were taken up.
            Assert.Equal(_server.ContentETag, Gateway.ContentETag);
            // The new content was fetched and its tag stored, as the login asked for.
            Assert.Equal(_server.ContentUrl, _game.DownloadedUrl);
            // This reads the Game double's store, that is, what the client passed to SaveDetail.
            Assert.True(_game.TryGetValue(DetailType.ETag, out ContentDetail etag) && etag.Value == _server.ContentETag);
        }

        [Fact]
        public void LoginServiceUnavailableIsReportedAndNotRetried()
        {
            // Set before StartGateway, so the very first login attempt is refused.
            _server.RefuseConnections = true;
            bool reported = false;
            StartGateway();
            // The callback is set after StartGateway has returned; the wait that follows runs for
            // up to the default 10 s.
            _manager.OnServiceUnavailable = () => reported = true;

            Assert.True(RunUntil(() => reported));
            // Assert.Single also proves that no second attempt raised another disconnect.
            var disconnect = Assert.Single(_disconnects);
            Assert.IsType<ServiceUnavailableException>(disconnect.Error);
            // WillReconnect false marks the failure as final.
            Assert.False(disconnect.WillReconnect);
            Assert.Equal(State.Disconnected, Gateway.CurrentState);
        }

        [Fact]
        public void OfTwoRequestsWaitingToBeSentAgainTheCancelledOneStopsAndTheOtherGetsItsReply()
        {
            // A send that fails with a dropped connection is sent again after the policy's delay.
            var retries = RequestSenderConfig.Defaults.CreateDefaultRetryPolicyBuilder();
            // Only IOException is made retryable, matching the exception FailingOnce throws.
            retries.Build().RetryOnExceptionRules.Add(type => type == typeof(System.IO.IOException));
            // A 50 ms wait before each resend gives the cancel time to land while the first
            // request waits, and stays far below the 2 s the test allows.
            retries.Build().DelayProvider = _ => TimeSpan.FromMilliseconds(50);
            var config = new RequestSenderConfig { RetryPolicy = RetryPolicy.Create(retries), Middleware = RequestSenderConfig.Defaults.CreateDefaultMiddleware() };
            var sender = new DefaultRetryingRequestSender();
            CancelledRequestStopsAndTheOtherGetsItsReply(sender, config);
        }

        [Fact]
        public void OfTwoRequestsWhoseErrorStepAsksToSendAgainTheCancelledOneStopsAndTheOtherGetsItsReply()
        {
            // A dropped connection is not retried by the send itself; the error step asks to send again after the policy's delay.
            var policy = new ErrorHandlingPolicyConfigBuilder().AddErrorHandlingStep(new SendAgainOnDroppedConnectionStep());
            // The same 50 ms delay as in the retrying-sender test, here applied to resends that
            // the error step asks for.
            policy.Build().RetryDelayProvider = _ => TimeSpan.FromMilliseconds(50);
            var sender = new RequestSenderWithErrorHandling(ErrorHandlingPolicy.Create(policy));
            // The default config is used, so any resend comes from the error step rather than from
            // the sender's own retries.
            var config = RequestSenderConfig.Defaults.Config;
            CancelledRequestStopsAndTheOtherGetsItsReply(sender, config);
        }

        // Two requests whose first send fails with a dropped connection; the first is cancelled while it waits to be sent again.
        private void CancelledRequestStopsAndTheOtherGetsItsReply(IRequestSender sender, RequestSenderConfig config)
        {
            // Each request's first send fails; the next one gets the reply.
            Func<Message, IObservable<Message>> FailingOnce(List<Message> sent) => message =>
            {
                // Each attempt is recorded before its outcome is chosen, so the list counts
                // attempts.
                sent.Add(message);
                // sent.Count is 1 only on the first attempt, which fails; every later attempt
                // replies. Each request has its own list, so each fails exactly once.
                return sent.Count == 1 ? Observable.Throw<Message>(new System.IO.IOException("connection dropped")) : Observable.Return<Message>(new Message<string>("reply"));
            };
            var firstSends = new List<Message>();
            var secondSends = new List<Message>();
            Message reply = null;
            // The subscription is kept so that disposing it cancels this request.
            IDisposable first = sender.SendRequest(new Message<string>("first"), config, FailingOnce(firstSends)).Subscribe(_ => { });
            sender.SendRequest(new Message<string>("second"), config, FailingOnce(secondSends)).Subscribe(r => reply = r);
            // Cancelled right after both requests start, while the first is failing or waiting out
            // its 50 ms before a resend.
            first.Dispose();

            Assert.True(RunUntil(() => reply != null, 2));
            Assert.Equal("reply", ((Message<string>)reply).Body);
            // Two sends: the one that failed and the resend that got the reply.
            Assert.Equal(2, secondSends.Count);
            // A plain 0.3 s wait, six times the retry delay, so a resend of the cancelled request
            // would have happened by now.
            RunUntil(() => false, 0.3);
            // Only the failed first send of the cancelled request ever happened.
            Assert.Single(firstSends);
        }

        [Fact]
        public void RequestGetsItsTypedResultAndAnErrorReplyGoesThroughErrorHandling()
        {
            ConnectGateway();
            var sender = new RequestSenderWithErrorHandling(ErrorHandlingPolicy.Create(ErrorHandlingPolicy.Defaults.CreateDefaultBuilder()));

            Result<TimestampResponse> result = null;
            Exception error = null;
            // Clock is assigned only in _game.CreateServices, so this call relies on the connect
            // having called it.
            _game.Clock.Now(sender).Subscribe(r => result = r, e => error = e);
            Assert.True(RunUntil(() => result != null || error != null));
            Assert.Null(error);
            // The host's UTC time must lie within 10 s of the local clock, since both run on this
            // machine.
            Assert.True(Math.Abs((result.Body.Utc - DateTime.UtcNow).TotalSeconds) < 10);

            // The host now answers with maintenance; error is not reset here, but it was asserted
            // null above.
            _server.MaintenanceMode = true;
            result = null;
            _game.Clock.Now(sender).Subscribe(r => result = r, e => error = e);
            Assert.True(RunUntil(() => result != null || error != null));
            // The maintenance reply comes back through onError as a MaintenanceModeException, not
            // as a result.
            Assert.IsType<MaintenanceModeException>(error);
        }

        [Fact]
        public void ErrorReplyWithoutAHandlingStepReachesTheCallerWithItsCodes()
        {
            ConnectGateway();
            var sender = new RequestSenderWithErrorHandling(ErrorHandlingPolicy.Create(ErrorHandlingPolicy.Defaults.CreateDefaultBuilder()));

            Exception error = null;
            // The gateway is already authenticated: a second authentication is refused.
            var request = new AuthenticationRequest { Token = Gateway.SessionToken, ProtocolVersion = "1.0.0" };
            // The service comes from the live gateway connection, so the request goes out over the
            // already authenticated session.
            Gateway.GatewayConnection.GetService<IAuthenticationRemoteService>()
                .Authenticate(sender, RequestSenderConfig.Defaults.Config, request)
                .Subscribe(_ => { }, e => error = e);
            Assert.True(RunUntil(() => error != null));

            var result = Assert.IsType<ErrorResultException>(error);
            // ErrorCode holds the status, 400; ServerCode holds the host's own code for this
            // refusal.
            Assert.Equal(400, result.ErrorCode);
            Assert.Equal(GameServicesHost.AlreadyAuthenticatedServerCode, result.ServerCode);
            // An error reply leaves the gateway connected.
            Assert.Equal(State.Connected, Gateway.CurrentState);
        }

        [Fact]
        public void AnalyticsBatchWaitsWhileItCannotBeSentAndGoesOutAfterReconnecting()
        {
            // Refused before the sender exists, so its first connection attempts fail.
            _server.RefuseConnections = true;
            var remote = new AnalyticsRemoteService();
            // It is given up to 20 reconnect attempts from a 20 ms base; one of them must succeed
            // within the 10 s wait after refusal ends.
            var sender = new RemoteServiceAnalyticsRequestSender(new WebSocketNetworkHost(_server.Address, _server.Port, false),
                ConnectionConfig(), AnalyticsConnectionManager.InactivityConfig.Default, remote,
                new ReconnectConfig { MaxReconnectAttempts = 20, RetryBaseMs = 20 });
            // Two events fill a batch; timed sends run every 0.05 s, need at least one event and
            // wait no time after the last event was added.
            var batching = new TimedAnalyticsBatching(new TimedAnalyticsBatching.Settings
            {
                SendAtBatchSize = 2, SendWithFrequencySecs = 0.05f, SendWithFrequencyMinBatchSize = 1, SendWithFrequencyMinTimeAfterEventAddedSecs = 0f,
            });
            var analytics = new AnalyticsService(new AnalyticsConfig { AppVersion = "1.0", Platform = "test", EventSource = "tests", Serializer = _game, Batching = batching }, sender);
            // After each frame the test updates the sender and the analytics service itself,
            // passing the frame's delta time.
            Action pump = () => { sender.Update(); analytics.Update(Time.deltaTime); };
            try
            {
                analytics.TrackEvent(new TestEvent("round_started", 1));
                analytics.TrackEvent(new TestEvent("round_ended", 2));

                // The batch is full but the analytics connection is refused: the events stay batched.
                Assert.False(RunUntil(() => analytics.IsBatchEmpty(), 0.5, pump));
                Assert.Empty(_server.AnalyticsEvents);

                _server.RefuseConnections = false;
                // Once connections are accepted, reconnecting and the next send deliver both
                // events.
                Assert.True(RunUntil(() => _server.AnalyticsEvents.Count == 2, 10, pump));
                Assert.True(analytics.IsBatchEmpty());
                IReadOnlyList<LogAnalyticsEventCommand> events = _server.AnalyticsEvents;
                // The events arrive in the order they were tracked.
                Assert.Equal(new[] { "round_started", "round_ended" }, new[] { events[0].EventType, events[1].EventType });
                // The properties are the TestEvent as Newtonsoft.Json writes its public
                // properties, in declaration order.
                Assert.Equal("{\"EventType\":\"round_ended\",\"Score\":2}", events[1].EventProperties);
                // Every event here goes out on the "analytics" pipeline.
                Assert.Equal("analytics", events[0].Pipeline);
            }
            finally
            {
                // Disposed in finally, so a failed assertion still shuts the analytics service
                // down.
                analytics.Dispose();
            }
        }

        [Fact]
        public void ServerClosingTheSessionIsReportedWithItsReasonAndNotRetried()
        {
            ConnectGateway();
            SessionClosedReason? reason = null;
            _manager.OnSessionClosed = r => reason = r;
            string token = Gateway.SessionToken;

            // Wait blocks until the host has sent the close; the same cast value is compared
            // below, so the reason must arrive unchanged.
            _server.CloseSession(token, (SessionClosedReason)3).Wait();

            Assert.True(RunUntil(() => reason != null));
            Assert.Equal((SessionClosedReason)3, reason);
            Assert.Equal(State.Disconnected, Gateway.CurrentState);
            // A server close also clears the kept session token.
            Assert.Null(Gateway.SessionToken);
            var disconnect = Assert.Single(_disconnects);
            Assert.IsType<SessionClosedException>(disconnect.Error);
            Assert.False(disconnect.WillReconnect);
            // Past the manager's retry delay nothing has reconnected.
            RunUntil(() => false, 1.5);
            // After the 1.5 s wait the gateway is still disconnected.
            Assert.Equal(State.Disconnected, Gateway.CurrentState);
        }

        [Fact]
        public void LostConnectionIsRetriedWithTheKeptSession()
        {
            ConnectGateway();
            string token = Gateway.SessionToken;

            // Only the connections are dropped; the sessions are not expired as they are in the
            // next test.
            _server.DropConnections();

            Assert.True(RunUntil(() => _disconnects.Count > 0));
            // The first disconnect must announce that a reconnect will follow.
            Assert.True(_disconnects[0].WillReconnect);
            // Connected again with exactly one connection authenticated by the old token.
            Assert.True(RunUntil(() => Gateway.CurrentState == State.Connected && _server.ConnectionCount(token) == 1));
            // No new login took place; the token is unchanged.
            Assert.Equal(token, Gateway.SessionToken);
        }

        [Fact]
        public void ReconnectWithATokenTheServerNoLongerKnowsLogsInAgain()
        {
            ConnectGateway();
            string token = Gateway.SessionToken;

            // Order matters: sessions are forgotten before the drop, so the reconnect presents a
            // token the host no longer knows.
            _server.ExpireSessions();
            _server.DropConnections();

            // The kept token is refused, the unauthenticated step clears it, and the retry logs in afresh.
            Assert.True(RunUntil(() => Gateway.CurrentState == State.Connected && Gateway.SessionToken != null && Gateway.SessionToken != token, 15));
            // The new token has exactly one connection.
            Assert.Equal(1, _server.ConnectionCount(Gateway.SessionToken));
        }

        [Fact]
        public void ReconnectForAContentUpdateRefreshesTheSessionWithTheKeptToken()
        {
            ConnectGateway();
            string token = Gateway.SessionToken;
            // The gateway is disconnected on purpose, so ResetAndReconnect starts from
            // Disconnected.
            Gateway.Disconnect("content update");
            Assert.True(RunUntil(() => Gateway.CurrentState == State.Disconnected));

            // The notice names version 2, but the services have moved on to 3: the refresh is retried with 3.
            _server.ContentVersion = "3";
            // A concurrent queue, since it is filled through the host's log callback while this
            // thread reads it.
            var requests = new System.Collections.Concurrent.ConcurrentQueue<string>();
            _server.Log = requests.Enqueue;
            _manager.ResetAndReconnect(new ContentUpdateNotification { ContentVersion = "2", ContentUrl = "elsewhere" });

            Assert.True(RunUntil(() => Gateway.CurrentState == State.Connected));
            // The refresh issued a new token and the old session is gone.
            Assert.NotEqual(token, Gateway.SessionToken);
            Assert.False(_server.HasSession(token));
            // The notice's own URL, "elsewhere", was not used; the content came from the host's
            // URL.
            Assert.Equal(_server.ContentUrl, _game.DownloadedUrl);
            Assert.Equal("3", Gateway.ContentVersion);
            // The first two requests are both refreshes: the one for version 2 and its retry for
            // 3.
            Assert.Equal(new[] { "POST /login/refresh", "POST /login/refresh" }, requests.ToArray()[..2]);
            // DoesNotContain compares whole entries, so "POST /login/refresh" does not match and a
            // full login never happened.
            Assert.DoesNotContain("POST /login", requests);
        }

        [Fact]
        public void PushedContentUpdateIsRaisedOnlyForANewVersion()
        {
            ConnectGateway();
            var updates = new List<string>();
            _manager.OnContentUpdateAvailable = n => updates.Add(n.ContentVersion);

            // This push names the version the client already has.
            _server.Push(Gateway.SessionToken, new Message<ContentUpdateNotification>(new ContentUpdateNotification { ContentVersion = _server.ContentVersion })).Wait();
            // This push names a new version, 2.
            _server.Push(Gateway.SessionToken, new Message<ContentUpdateNotification>(new ContentUpdateNotification { ContentVersion = "2", ContentUrl = "u2" })).Wait();

            Assert.True(RunUntil(() => updates.Count > 0));
            // A further 0.2 s, so a late update from either push would still be counted.
            RunUntil(() => false, 0.2);
            // Only version 2 raised an update.
            Assert.Equal(new[] { "2" }, updates);
        }

        /// <summary>
        /// An analytics event whose EventType and Score are what gets serialized into the event
        /// properties.
        /// </summary>
        private sealed class TestEvent : IAnalyticsEvent
        {
            public TestEvent(string type, int score) { EventType = type; Score = score; }
            public string EventType { get; }
            public int Score { get; }
        }

        /// <summary>An error step that asks for a request whose connection dropped to be sent again.</summary>
        private sealed class SendAgainOnDroppedConnectionStep : IErrorHandlingStep
        {
            public short Priority => 0;
            /// <summary>
            /// Replies carrying a status code are left to other steps; only thrown IOExceptions are
            /// taken.
            /// </summary>
            public bool DoesHandle(Message request, int statusCode, int? serverCode) => false;
            public IObservable<ErrorHandlingResult> RunStep(Message request, IResult response) => throw new NotSupportedException();
            public bool DoesHandle(Message request, Exception exception) => exception is System.IO.IOException;
            /// <summary>
            /// The step only asks for the request to be sent again; the wait before that comes from
            /// the policy's RetryDelayProvider.
            /// </summary>
            public IObservable<ErrorHandlingResult> RunStep(Message request, Exception exception) => Observable.Return(ErrorHandlingResult.RetryRequest);
        }

        /// <summary>A game service asking the gateway for its clock.</summary>
        private sealed class ClockService : BaseConnectionRemoteService
        {
            /// <summary>
            /// The sender is passed in, so each test chooses which error handling the clock request
            /// goes through.
            /// </summary>
            public IObservable<Result<TimestampResponse>> Now(IRequestSender sender) =>
                SendRequest<TimestampRequest, TimestampResponse>(sender, RequestSenderConfig.Defaults.Config, new TimestampRequest().ToMessage());
        }

        /// <summary>The game's side of the client: content download, content tag store, its services, analytics serializer.</summary>
        private sealed class Game : IContentService, IContentDetailsStore, IGameServicesLoader, IJsonSerializer
        {
            /// <summary>
            /// Keeps the last detail saved per type; ClearAllDetails empties it.
            /// </summary>
            private readonly Dictionary<DetailType, ContentDetail> _details = new Dictionary<DetailType, ContentDetail>();
            public string DownloadedUrl;
            public ClockService Clock;

            /// <summary>
            /// Records the URL and completes at once; nothing is downloaded, and the version and
            /// token are ignored.
            /// </summary>
            public IObservable<Unit> DownloadContent(string url, string contentVersion, CancellationToken token = default)
            {
                DownloadedUrl = url;
                return Observable.ReturnUnit();
            }

            public void SaveDetail(ContentDetail detail) => _details[detail.Type] = detail;
            public void ClearAllDetails() => _details.Clear();
            public bool TryGetValue(DetailType type, out ContentDetail detail) => _details.TryGetValue(type, out detail);

            /// <summary>
            /// Clock is created here and registered on a connection only in RegisterServices.
            /// </summary>
            public void CreateServices() => Clock = new ClockService();
            public void RegisterServices(NetConnectionDecorator connection) => connection.RegisterService(Clock);
            public IObservable<Unit> LoadServices() => Observable.ReturnUnit();
            public void Dispose() { }

            /// <summary>
            /// Newtonsoft.Json with default settings, which gives the compact JSON the analytics
            /// test compares.
            /// </summary>
            public string SerializeObject(object value) => JsonConvert.SerializeObject(value);
        }
    }
}
