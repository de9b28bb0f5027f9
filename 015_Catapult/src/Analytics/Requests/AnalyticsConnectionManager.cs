/*
 * Keeps the client's analytics connection authenticated and closes it when idle, on top of the
 * shared connection manager base. Session start events store auth values. The values are sent
 * right away if connected and not yet authenticating, otherwise at the next OnConnected. A session
 * that arrives after auth began forces a reconnect instead. Every disconnect resets the auth
 * flags, so each connection authenticates afresh. Update runs the base update and then the idle
 * check. Reconnects follow a randomized delay policy capped by attempt number.
 */
using System;
using Catapult.Events;
using Catapult.Logging;
using Catapult.Network;
using Catapult.Network.Connections;
using Catapult.Network.Connections.Config;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using Catapult.Network.Requests;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using UniRx;
using UnityEngine;

namespace Catapult.Analytics.Requests
{
    public class AnalyticsConnectionManager : BaseConnectionManager
    {
        /// <summary>
        /// Reconnect policy: a short random delay before the first retry, longer ones after it, and
        /// a cap on attempt numbers.
        /// </summary>
        public struct AnalyticsReconnectConfig : IReconnectConfig
        {
            public int MaxReconnectAttempts { get; set; }

            private static readonly int FirstRetryDelayMinSecs = 8;
            private static readonly int FirstRetryDelayMaxSecs = 15;
            private static readonly int SubsequentRetryMinSecs = 45;
            private static readonly int SubsequentRetryMaxSecs = 60;
            
            public AnalyticsReconnectConfig(int maxAttempts)
            {
                MaxReconnectAttempts = maxAttempts;
            }
            
            public bool CanReconnect(int reconnectNum)
            {
                // The bound is inclusive: with the default of 3, reconnect numbers 1 through 3 are
                // allowed and 4 is refused.
                return reconnectNum <= MaxReconnectAttempts;
            }

            public TimeSpan GetDelay(int reconnectNum)
            {
                // Reconnect numbers of 1 or less, including 0, use the first-retry range.
                var isFirstDelay = reconnectNum <= 1;
                
                var minRetryDelaySecs = isFirstDelay ? FirstRetryDelayMinSecs : SubsequentRetryMinSecs;
                var maxRetryDelaySecs = isFirstDelay ? FirstRetryDelayMaxSecs : SubsequentRetryMaxSecs;
                // Unity's integer Random.Range excludes its maximum, hence the +1. The first retry
                // waits 8 to 15 seconds inclusive, and later ones wait 45 to 60.
                var retryDelaySecs = UnityEngine.Random.Range(minRetryDelaySecs, maxRetryDelaySecs + 1);
                
                return TimeSpan.FromSeconds(retryDelaySecs);
            }
        }
        
        public struct InactivityConfig
        {
            /// <summary>
            /// Default has a zero timeout and no batch callback, so IsActive is false and idle
            /// disconnects never happen.
            /// </summary>
            public static readonly InactivityConfig Default = new InactivityConfig();
            
            public Func<bool> IsBatchEmpty { get; set; }
            public float CloseInactiveConnectionAfterSecs { get; set; }

            /// <summary>
            /// Needs both a positive timeout and a batch-empty callback.
            /// </summary>
            public bool IsActive => CloseInactiveConnectionAfterSecs > 0f && IsBatchEmpty != null;
        }

        /// <summary>
        /// Used when the constructor receives no reconnect config: three attempts.
        /// </summary>
        private static readonly IReconnectConfig DefaultReconnectConfig = new AnalyticsReconnectConfig(3);
        
        private readonly IAnalyticsRemoteService _remoteService;
        private readonly InactivityConfig _inactivityConfig;

        private CatapultEvents.Handle _sessionStartedEventHandler;
        private CatapultEvents.Handle _sessionClearedEventHandler;

        private AuthValues _authValues;
        private IDisposable _authSub;
        private bool _hasAuthedSuccessfully;
        /// <summary>
        /// Seconds the connection has continuously met the idle conditions. Any pass that fails
        /// them sets it back to 0.
        /// </summary>
        private float _inactivityTimer;
        
        /// <summary>
        /// Registers as the "analytics" connection with requiresAuth false; authentication is
        /// instead driven by this class after connecting.
        /// </summary>
        public AnalyticsConnectionManager(
            IAnalyticsRemoteService remoteService,
            INetworkHost networkHost,
            ConnectionConfig config,
            InactivityConfig inactivityConfig,
            IReconnectConfig reconnectConfig = null) : base(
                "analytics", 
                networkHost,
                requiresAuth: false,
                config, 
                reconnectConfig ?? DefaultReconnectConfig)
        {
            _remoteService = remoteService;
            _inactivityConfig = inactivityConfig;

            // The handles are kept so Dispose can deregister them.
            _sessionStartedEventHandler = CatapultEvents.Instance.Register<SessionStartedEvent>(HandleSessionStarted);
            _sessionClearedEventHandler = CatapultEvents.Instance.Register<SessionClearedEvent>(HandleSessionCleared);

            // Subscribed so the auth state is reset on every disconnect; Dispose removes it again.
            OnDisconnected += HandleDisconnected;
        }

        public override void Update()
        {
            base.Update();
            
            CheckForInactivity();
        }

        private void CheckForInactivity()
        {
            // Evaluated left to right, so IsBatchEmpty is invoked only when the config is active
            // and the connection is connected.
            var canCheckForInactivity =
                _inactivityConfig.IsActive &&
                State == NetConnectionState.Connected &&
                _inactivityConfig.IsBatchEmpty();

            if (!canCheckForInactivity)
            {
                // Timer is never counted if the conditions to check for inactivity are not met
                _inactivityTimer = 0f;
                return;
            }

            // Do not disconnect the analytics connection if the gateway connection still has outstanding requests
            // because the analytics batcher might still send analytics events with those requests
            var hasOutstandingGatewayRequests = CatapultGatewayConnection.Instance != null &&
                                                CatapultGatewayConnection.Instance.CurrentState != CatapultGatewayConnection.State.Disconnected;
            if (hasOutstandingGatewayRequests)
            {
                _inactivityTimer = 0f;
                return;
            }
            
            // Adds the whole frame's time, so the timer assumes one Update per frame. For example,
            // with CloseInactiveConnectionAfterSecs of 30, just over 30 seconds of qualifying
            // frames trigger the disconnect.
            _inactivityTimer += Time.deltaTime;
            if (_inactivityTimer > _inactivityConfig.CloseInactiveConnectionAfterSecs)
            {
                // Disconnect but not permanently, because the AnalyticsConnectionManager will attempt to connect again
                // when an analytics event comes for tracking. This will still help us avoid having connections that
                // are open without any use
                Disconnect("Inactivity");
            }
        }

        private void HandleSessionStarted(SessionStartedEvent evt)
        {
            // A new session replaces any stored values, which may force a reconnect in
            // SetAuthValues.
            var values = AuthValues.FromSessionStartedEvent(evt);
            SetAuthValues(values);
        }

        private void HandleSessionCleared(SessionClearedEvent evt)
        {
            // Only forgets the values. An open connection stays open and keeps its authenticated
            // flag, and the next OnConnected skips authentication.
            ClearAuthValues();
        }

        protected override void ConfigureConnection(INetConnectionDecoratorSettingsBuilder builder)
        {
            // Attaches the analytics remote service to the connection being configured.
            builder.WithRemoteService(_remoteService);
        }

        protected override void OnConnected()
        {
            // Base handling runs first. Authentication is then tried only if a session has
            // supplied values.
            base.OnConnected();

            if (_authValues != null)
            {
                SendAuthenticationRequest();
            }
        }

        private void SetAuthValues(AuthValues values)
        {
            // Stored before any branch, so a later OnConnected uses the newest values.
            _authValues = values;

            var isNotConnected = State != NetConnectionState.Connected;
            
            if (isNotConnected)
            {
                // Once connected, try to authenticate. This will retry once each time a connection is made
                return;
            }

            // Connected at this point
            var canAttemptToAuthenticate = !_hasAuthedSuccessfully && _authSub == null;
            if (canAttemptToAuthenticate)
            {
                // Connected already but we haven't tried to authenticate yet, so authenticate
                SendAuthenticationRequest();
                return;
            }

            // Connected but we have either already authenticated successfully OR we are currently authenticating
            // which means we need to reconnect
            Disconnect("NewSessionStarted");
            
            if (!GaveUpReconnecting)
            {
                // If finished gave up reconnecting before. then we don't want to automatically reconnect
                ResetAndReconnect();
            }
        }

        private void ClearAuthValues()
        {
            _authValues = null;
        }

        private void SendAuthenticationRequest()
        {
            // All three values must be non-blank; otherwise no request is made and _authSub stays
            // null. Both callers reach this with non-null values.
            if (!_authValues.IsValid())
            {
                NetworkLogger.Warning(
                    "ConnectionManager - {ServiceName} Unable to authenticate due to invalid AuthValues ({AuthValues}), requests will still be sent but those events will be missing some player specific data",
                    "analytics",
                    _authValues.ToString());
                return;
            }

            var request = _authValues.ToAuthenticationRequest();

            var sender = new DefaultRetryingRequestSender();
            // A non-null _authSub marks an authentication in flight. SetAuthValues reads it to
            // choose between authenticating and reconnecting.
            _authSub = _remoteService.Authenticate(sender, RequestSenderConfig.Defaults.Config, request)
                .Subscribe(
                    HandleAuthenticateSucceeded,
                    HandleAuthenticateFailed);
        }

        private void HandleAuthenticateSucceeded(Result<AuthenticationResponse> result)
        {
            // Clearing the subscription and setting the flag means a later session start triggers
            // a reconnect rather than a second authenticate.
            _authSub = null;
            
            _hasAuthedSuccessfully = true;
        }

        private void HandleAuthenticateFailed(Exception error)
        {
            _authSub = null;

            // Only this one server error code leads to a reconnect. Any other failure, including
            // errors that are not server results, is only logged.
            var auth2uthedBefore = error is ErrorResultException errorResultException &&
                errorResultException.ServerCode == 200011002; // Attempted_to_authenticate_after_authenticating

            if (auth2uthedBefore)
            {
                // This shouldn't happen because a new session should have been received under this circumstance
                Disconnect("AlreadyAuthedBefore");
                // After the reconnect, OnConnected authenticates again with the current values,
                // since the disconnect handler reset the flags.
                ResetAndReconnect();
            }
            else
            {
                NetworkLogger.Warning(
                    "ConnectionManager - {ServiceName} Failed to authenticate, requests will still be sent but those events will be missing some player specific data. Error: {Error}",
                    "analytics",
                    error.ToString());    
            }
        }

        private void HandleDisconnected(Exception error, bool willReconnect)
        {
            // Reset on every disconnect, whether or not a reconnect follows, so the next
            // connection authenticates from scratch.
            _authSub = null;
            _hasAuthedSuccessfully = false;
        }

        public override void Dispose()
        {
            // The event system may already be gone during shutdown, in which case deregistration
            // is skipped.
            if (CatapultEvents.Instance != null)
            {
                CatapultEvents.Instance.Deregister(_sessionStartedEventHandler);
                CatapultEvents.Instance.Deregister(_sessionClearedEventHandler);
            }

            OnDisconnected -= HandleDisconnected;
            
            // Disposing an in-flight authentication stops its callbacks from reaching this manager
            // after disposal.
            _authSub?.Dispose();
            
            base.Dispose();
        }

        #region AuthValues
        public class AuthValues
        {
            public string ProtocolVersion;
            public string SessionToken;
            public string ETag;

            /// <summary>
            /// Each of the three fields must be non-null and not only whitespace.
            /// </summary>
            public bool IsValid()
            {
                return !string.IsNullOrWhiteSpace(ProtocolVersion) &&
                       !string.IsNullOrWhiteSpace(SessionToken) &&
                       !string.IsNullOrWhiteSpace(ETag);
            }

            public AuthenticationRequest ToAuthenticationRequest()
            {
                // ETag is sent as ContentEtag, and SessionToken is sent as Token.
                return new AuthenticationRequest
                {
                    ProtocolVersion = ProtocolVersion,
                    ContentEtag = ETag,
                    Token = SessionToken,
                };
            }

            public override string ToString()
            {
                // Non-blank tokens are masked as ***. Blank or null tokens print as they are, so
                // logs show when one was missing.
                var sessionTokenText = string.IsNullOrWhiteSpace(SessionToken) ? SessionToken : "***";
                return $"ProtocolVersion = {ProtocolVersion}, SessionToken = {sessionTokenText}, ETag = {ETag}";
            }

            public static AuthValues FromSessionStartedEvent(SessionStartedEvent evt)
            {
                return new AuthValues
                {
                    ProtocolVersion = evt.ProtocolVersion,
                    SessionToken = evt.SessionToken,
                    ETag = evt.ETag
                };
            }
        }
        #endregion
    }
}
