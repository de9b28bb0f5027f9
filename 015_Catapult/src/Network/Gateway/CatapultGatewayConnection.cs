/*
 * Drives a client's connection to the game backend as a state machine and publishes each
 * transition to subscribers. Connect picks a full HTTP login, a session-token refresh, or a direct
 * gateway connection depending on whether a session token and a pending content update exist. A
 * successful login stores the session and content details, then opens the gateway connection,
 * authenticates over it and, except on automatic reconnects, loads game services before reaching
 * Connected. Every failure is turned into a gateway disconnect, and HandleDisconnected resets to
 * Disconnected, drops pending subscriptions and raises DisconnectEvent. The owner must call Update
 * regularly so the active gateway connection is pumped.
 */
using System;
using System.Collections.Generic;
using Catapult.Events;
using Catapult.Logging;
using Catapult.Network.Connections;
using Catapult.Network.Connections.Config;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Content;
using Catapult.Network.Credentials;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway.Sessions;
using Catapult.Network.Gateway.States;
using Catapult.Network.Http;
using Catapult.Network.Http.ErrorHandling;
using Catapult.Network.Http.Middleware;
using Catapult.Network.Identities;
using Catapult.Network.Requests;
using Catapult.Network.RemoteServices;
using Catapult.Network.RemoteServices.HttpRequests;
using Catapult.Network.RemoteServices.Registries;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Network.Requests.ErrorHandling.Exceptions;
using Catapult.Network.Time;
using Catapult.SaveState;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.UserInfo;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Catapult.Network.Gateway
{
    /// <summary>
    /// Single instance created through CreateInstance and exposed as Instance; Dispose clears
    /// Instance so a new one can be created.
    /// </summary>
    public class CatapultGatewayConnection : IDisposable
    {
        public class Config
        {
            public string                  ClientVersion;                       // pre-upgrade client version, e.g. "1.0"
            public string                  ClientVersionSignature;              // 256bit sig 
            public string                  Platform;
            public string                  EventSource;                         // source string for catapult events
            public string                  ProtocolVersion;                     // manual version of the protocol, it needs to be a semver string
            public string                  ContentBranchOverride;               // content override of what we send to the auth server
            public HttpNetworkHost         LoginServerHost;
            public INetworkHost            GatewayServerHost;
            public ConnectionConfig        ConnectionConfig;                    // required for message encoding details
            public HttpConfig              HttpConfig;                          // required for http settings
            public ISaveStateStore         SaveStateStore;                      // store to save/load player account details

            /// <summary>
            /// Passed whole to LoginState, which does the actual credential ordering.
            /// </summary>
            public HashSet<string>         PrimaryLoginCredentialTypes;         // credential types attempt to login with first
            public Dictionary<string,string>ContentUserParameters;              // params defined per game
            
            // If this is null, the global default builder is used.
            public Func<ErrorHandlingPolicyConfigBuilder> DefaultErrorHandlingPolicyProvider;
            
            /// <summary>
            /// Exposed read-only through the IgnoreForceUpgradeContentNotifications property for
            /// callers to consult.
            /// </summary>
            public bool                    IgnoreForceUpgradeContentNotifications;
               
        }

        /// <summary>
        /// Values are ordered as declared except Connected, which is fixed at 99, so NoNetwork and
        /// InMatchmakingQueue take 100 and 101.
        /// </summary>
        public enum State
        {
            Disconnected,

            LoggingIn,
            ConnectingToGatewayServer,
            Authenticating,
            LoadingGameServices,
            Connected = 99,
            // States the game's client checks for: playing without a network (cabin mode) and
            // waiting in the matchmaking queue.
            NoNetwork,
            InMatchmakingQueue,
        }

        /// <summary>
        /// Payload of StateChangedEvent, carrying both sides of one transition.
        /// </summary>
        public struct StateChange
        {
            public State NewState { get; set; }
            public State PreviousState { get; set; }

            public StateChange(State state, State prevState)
            {
                NewState = state;
                PreviousState = prevState;
            }
        }

        /// <summary>
        /// Payload of DisconnectEvent; Error is null when the gateway reports a disconnect without
        /// an exception.
        /// </summary>
        public class DisconnectDetails
        {
            public State PreviousState { get; set; }
            public Exception Error { get; set; }
        }

        public static CatapultGatewayConnection Instance { get; private set; }

        public string ProtocolVersion => _config.ProtocolVersion;
        public bool IgnoreForceUpgradeContentNotifications => _config.IgnoreForceUpgradeContentNotifications;
        /// <summary>
        /// Changed only through ChangeState so every change is published on StateChangedEvent.
        /// </summary>
        public State CurrentState { get; private set; }
        public string ContentVersion { get; private set; }
        public string ContentUrl { get; private set; }
        public string ContentETag { get; private set; }
        /// <summary>
        /// Null means no session, so Connect runs a full login; cleared by ClearSession.
        /// </summary>
        public string SessionToken { get; private set; }
        public bool AccountCreatedThisSession { get; private set; }
        public HttpRemoteServiceRegistry HttpRemoteServices { get; private set; }
        public ConnectionRemoteServiceRegistry ConnectionRemoteServices { get; private set; }
        /// <summary>
        /// Write-only setter used by the constructor to fill the private field.
        /// </summary>
        private DefaultRetryingRequestSender RequestSender { set => _requestSender = value; }
        public NetConnectionDecorator GatewayConnection { get; private set; }
        public LoginCredential.ICredentialProvider LoginCredential { get; private set; }
        public IObservable<StateChange> StateChangedEvent => _onStateChangedSubject;
        public IObservable<DisconnectDetails> DisconnectEvent => _onDisconnectSubject;

        // Debug overrides

        public TimeSpan? Debug_DateTimeOffsetOverride { get; private set; } = null;

        public DateTime? Debug_AbsoluteDateTimeUtcOverride { get; private set; } = null;

        /// <summary>
        /// CreateInstance must not be called while an instance exists; the assertion fires in that
        /// case, and Dispose resets Instance to allow a second call.
        /// </summary>
        public static void CreateInstance(Config config, IContentService contentService, IContentDetailsStore contentDetailsStore, IGameServicesLoader gameServicesLoader, LoginCredential.ICredentialProvider credentialProvider)
        {
            Assert.IsNull(Instance, "An instance already exists");

            Instance = new CatapultGatewayConnection(config, contentService, contentDetailsStore, gameServicesLoader, credentialProvider);
        }

        private readonly Subject<StateChange> _onStateChangedSubject;
        private readonly Subject<DisconnectDetails> _onDisconnectSubject;
        private Config _config;
        private readonly ContentServiceWrapper _contentServiceWrapper;
        private readonly IContentDetailsStore _contentDetailsStore;
        private readonly IHttpAuthProviderInternal _httpAuthProvider;
        private readonly IGameServicesLoader _gameServicesLoader;
        private string _accountId;
        private bool _isAutomaticReconnect;
        /// <summary>
        /// Collects gateway connect, authenticate, service-loading and disconnect-watch
        /// subscriptions; HandleDisconnected clears it so late callbacks from an abandoned attempt
        /// are dropped.
        /// </summary>
        private CompositeDisposable _subscriptions = new CompositeDisposable();
        /// <summary>
        /// Non-null only while a login request is in flight; DisposeOfLoginState releases it and
        /// unhooks the account-created handler.
        /// </summary>
        private LoginState _loginState;
        /// <summary>
        /// Keyed by identity type id; entries are merged on each login and never removed.
        /// </summary>
        private readonly Dictionary<string, ExtraIdentity> _extraIdentities = new Dictionary<string, ExtraIdentity>(4);
        private Dictionary<string, string> _userAdditionalProperties;
        private Dictionary<string, bool> _clientFeatures;

        private DefaultRetryingRequestSender _requestSender;

        /// <summary>
        /// Config is applied before CreateServices because the login HTTP handler reads the login
        /// host and HTTP settings from _config.
        /// </summary>
        private CatapultGatewayConnection(Config config, IContentService contentService, IContentDetailsStore contentDetailsStore, IGameServicesLoader gameServicesLoader, LoginCredential.ICredentialProvider credentialProvider)
        {
            SetConfig(config);

            _contentServiceWrapper = new ContentServiceWrapper(contentService, contentDetailsStore);
            _contentDetailsStore = contentDetailsStore;
            _httpAuthProvider = config.HttpConfig.AuthProvider;
            _gameServicesLoader = gameServicesLoader;

            CurrentState = State.Disconnected;

            _onStateChangedSubject = new Subject<StateChange>();
            _onDisconnectSubject = new Subject<DisconnectDetails>();

            LoginCredential = credentialProvider;
            RequestSender = new DefaultRetryingRequestSender();
            CreateServices();
        }

        /// <summary>
        /// Logs the configuration and device details, stores the config and fills in the default
        /// error-handling builder when none is given, so Authenticate can always invoke the
        /// provider.
        /// </summary>
        private void SetConfig(Config config)
        {
            NetworkLogger.Debug(@"* INIT
* ClientVersion: {ClientVersion}
* ClientVersionSignature: {ClientVersionSignature}
* ProtocolVersion: {ProtocolVersion}
* ContentBranchOverride: {ContentBranchOverride}
* Platform: {Platform}
* DeviceName: {DeviceName}
* DeviceModel: {DeviceModel}
* DevicePlatform: {DevicePlatform}
* DeviceUid: {DeviceUid}
* LoginServer: {LoginServer:l}
* GatewayServer: {GatewayServer:l}",
            	config.ClientVersion,
            	config.ClientVersionSignature,
            	config.ProtocolVersion,
                config.ContentBranchOverride,
                config.Platform,
            	SystemInfo.deviceName,
            	SystemInfo.deviceModel,
            	Application.platform.ToString(),
            	SystemInfo.deviceUniqueIdentifier,
            	config.LoginServerHost.Uri,
            	config.GatewayServerHost.Uri);
            
            _config = config;

            if (_config.DefaultErrorHandlingPolicyProvider == null)
            {
                _config.DefaultErrorHandlingPolicyProvider = ErrorHandlingPolicy.Defaults.CreateDefaultBuilder;
            }
        }

        /// <summary>
        /// Builds the service registries once: HTTP services for login, account and identity calls,
        /// and connection services later attached to every gateway connection. The same time
        /// service is used both as HTTP middleware and as a gateway service.
        /// </summary>
        private void CreateServices()
        {
            // Login services
            var timeService = new TimeRemoteService(new RealtimeSinceStartupServerTimeProvider());
            // The middleware reads the HTTP Date header of login responses and feeds it to the
            // shared time service.
            var middleware = new IHttpRequestMiddleware[]
            {
                new ReadDateHeaderHttpRequestMiddleware(timeService)
            };

            HttpErrorHandlingPolicy errorHandlingPolicy = HttpUtils.GetDefaultLoginErrorHandlingPolicy();
            
            var loginHttpRequestHandler = new HttpRequestHandler(_config.LoginServerHost, _config.HttpConfig, errorHandlingPolicy, middleware);

            HttpRemoteServices = new HttpRemoteServiceRegistry();
            HttpRemoteServices.RegisterService<IAccountRemoteService>(new AccountRemoteService(loginHttpRequestHandler));
            HttpRemoteServices.RegisterService<ILoginRemoteService>(new LoginRemoteService(loginHttpRequestHandler));
            HttpRemoteServices.RegisterService<IIdentityRemoteService>(new IdentityRemoteService(loginHttpRequestHandler));

            // Gateway services
            ConnectionRemoteServices = new ConnectionRemoteServiceRegistry();
            ConnectionRemoteServices.RegisterService<IAuthenticationRemoteService>(new AuthenticationRemoteService());
            ConnectionRemoteServices.RegisterService<IContentUpdateRemoteService>(new ContentUpdateRemoteService());
            ConnectionRemoteServices.RegisterService<ITimeRemoteService>(timeService);

            // Service creation is delegated to the game loader here; it registers them on each new
            // gateway connection and later loads them.
            _gameServicesLoader.CreateServices();
        }

        /// <summary>
        /// Ignored unless the state is Disconnected. With no session token a full login runs; with
        /// a token and a pending update, a forced upgrade is reported and any other update
        /// refreshes the session; with a token and no update the stored session is reused to
        /// connect directly.
        /// </summary>
        public void Connect(bool isAutomaticReconnect, ContentUpdateNotification pendingContentUpdate)
        {
            // Stored before the state check, so even a rejected call changes whether the next
            // authentication skips game-service loading.
            _isAutomaticReconnect = isAutomaticReconnect;

            if (CurrentState != State.Disconnected)
            {
                NetworkLogger.Warning("CatapultGatewayConnection: Already connected or attempting to do so");
                return;
            }

            if (SessionToken == null)
            {
                Login();
            }
            else if (pendingContentUpdate != null)
            {
                if (pendingContentUpdate.ForceClientUpgrade)
                {
                    // Reported through DisconnectEvent without changing state, so the connection
                    // stays Disconnected and no login is attempted.
                    DisconnectDetails details = new DisconnectDetails
                    {
                        PreviousState = State.Disconnected,
                        Error = new ForceClientUpgradeException()
                    };
                    _onDisconnectSubject.OnNext(details);
                }
                else
                {
                    RefreshSessionToken(pendingContentUpdate);
                }
            }
            else
            {
                ConnectToGateway();
            }
        }

        /// <summary>
        /// Only states that own a live gateway connection pump it; LoggingIn, Disconnected and the
        /// game-defined states do nothing here.
        /// </summary>
        public void Update()
        {
            switch (CurrentState)
            {
                case State.ConnectingToGatewayServer:
                case State.Authenticating:
                case State.LoadingGameServices:
                case State.Connected:
                    GatewayConnection?.Update();
                    break;
            }
        }

        private void Login()
        {
            PerformLoginFlow(null);
        }

        private void RefreshSessionToken(ContentUpdateNotification pendingContentUpdate)
        {
            PerformLoginFlow(pendingContentUpdate);
        }

        /// <summary>
        /// Refresh details are kept only when an update is pending and both the session token and
        /// content URL are non-blank; in any other case the session is cleared and a fresh login
        /// starts.
        /// </summary>
        private void PerformLoginFlow(ContentUpdateNotification pendingContentUpdate)
        {
            RefreshSessionTokenDetails refreshDetails = null;
            if (pendingContentUpdate != null &&
                !String.IsNullOrWhiteSpace(SessionToken) &&
                !String.IsNullOrWhiteSpace(ContentUrl))
            {
                refreshDetails = new RefreshSessionTokenDetails(pendingContentUpdate, ContentUrl);
            }
            else 
            {
                ClearSession("login");
            }

            // Entered before the request is sent, so a disconnect during login sees a
            // non-Disconnected state and is handled.
            ChangeState(State.LoggingIn);
            var accountService = HttpRemoteServices.GetService<IAccountRemoteService>();
            var loginService = HttpRemoteServices.GetService<ILoginRemoteService>();
            _loginState = new LoginState(_config, accountService, loginService, _contentServiceWrapper, _contentDetailsStore, LoginCredential, refreshDetails);
            // Unhooked again in DisposeOfLoginState.
            _loginState.OnAccountCreated += HandleAccountCreated;
                        
            _loginState
                .Login()                                                    
                .Subscribe(HandleLoginSucceeded, HandleLoginFailed);
        }
        

        /// <summary>
        /// Marks the session as having created an account and forwards the new credential to the
        /// credential provider.
        /// </summary>
        private void HandleAccountCreated(LoginCredential credential)
        {
            AccountCreatedThisSession = true;
            LoginCredential.OnAccountCreated(credential);
        }

        /// <summary>
        /// The login state is released first in every case; if a disconnect arrived while waiting,
        /// the response is then discarded.
        /// </summary>
        private void HandleLoginSucceeded(HttpResponse<HttpLoginResponse> response)
        {
            DisposeOfLoginState();
            if (CurrentState == State.Disconnected) { return; } // in case of disconnecting while awaiting the response
            
            HttpLoginResponse httpLoginBody = response.Body;
            _accountId = httpLoginBody.AccountId;
            SessionToken = httpLoginBody.Token;
            ContentETag = httpLoginBody.ContentETag;
            ContentVersion = httpLoginBody.ContentVersion;
            ContentUrl = httpLoginBody.ContentUrl;

            // The same token is installed on the shared HTTP auth provider and cleared again by
            // ClearSession.
            _httpAuthProvider.SetToken(SessionToken);
            NetworkLogger.Debug("CatapultGatewayConnection: Logged in. ETag: {ETag}, ContentVersion: {ContentVersion}", ContentETag, ContentVersion);

            CheckForExtraIdentities(httpLoginBody);
            CheckForUserAdditionalProperties(httpLoginBody);
            CheckForClientFeatures(httpLoginBody);

            // Raised only after the session fields are set, so listeners can read them from this
            // instance.
            SessionStartedEvent sessionStartedEvent = new SessionStartedEvent(SessionToken, ContentETag, ProtocolVersion);
            CatapultEvents.Instance.RaiseEvent(sessionStartedEvent);

            ConnectToGateway();
        }

        /// <summary>
        /// A login failure goes straight to HandleDisconnected because no gateway connection exists
        /// yet to report it.
        /// </summary>
        private void HandleLoginFailed(Exception error)
        {
            HandleDisconnected(error);
        }

        /// <summary>
        /// Copies each returned identity into _extraIdentities, overwriting entries of the same
        /// type; a null list leaves earlier entries as they were.
        /// </summary>
        private void CheckForExtraIdentities(HttpLoginResponse httpLoginBody)
        {
            if (httpLoginBody.Identities == null)
            {
                return;
            }

            foreach (KeyValuePair<string, string> identity in httpLoginBody.Identities)
            {
                ExtraIdentity extraIdentity = new ExtraIdentity()
                {
                    TypeId = identity.Key,
                    Value = identity.Value
                };
                
                _extraIdentities[identity.Key] = extraIdentity;
            }
        }

        /// <summary>
        /// A null value keeps the properties from any earlier login rather than clearing them.
        /// </summary>
        private void CheckForUserAdditionalProperties(HttpLoginResponse httpLoginBody)
        {
            if (httpLoginBody.AdditionalProperties != null)
            {
                _userAdditionalProperties = httpLoginBody.AdditionalProperties;
            }
        }

        private void CheckForClientFeatures(HttpLoginResponse httpLoginBody)
        {
            if (httpLoginBody.ClientFeatures != null)
            {
                _clientFeatures = httpLoginBody.ClientFeatures;
            }
        }

        /// <summary>
        /// The connection is created before the state change so Update sees a connection in
        /// ConnectingToGatewayServer; a connect failure is routed to DisconnectDueToIssue.
        /// </summary>
        private void ConnectToGateway()
        {
            CreateGatewayConnection();

            ChangeState(State.ConnectingToGatewayServer);

            var subscription = GatewayConnection
                .Connect()
                .Subscribe(_ => HandleConnectedToGateway(), HandleGatewayRequestsFailed);
            _subscriptions.Add(subscription);
        }

        /// <summary>
        /// Any previous gateway connection is disposed before a new one is built from the current
        /// config, so a config replaced by the debug override applies to the next connection.
        /// </summary>
        private void CreateGatewayConnection()
        {
            GatewayConnection?.Dispose();
            GatewayConnection = _config.ConnectionConfig.CreateNetConnection("gateway", _config.GatewayServerHost, true, ConfigureGatewayConnection);

            // Game services are registered on every new connection, because each connect builds a
            // fresh connection object.
            _gameServicesLoader.RegisterServices(GatewayConnection);
            
            // Watch for subsequent disconnects
            IDisposable logoutWatcher = GatewayConnection.Connection.DisconnectedEvent.Subscribe(HandleDisconnected);
            _subscriptions.Add(logoutWatcher);
        }

        /// <summary>
        /// Attaches the connection service registry built in CreateServices to the new connection.
        /// </summary>
        private void ConfigureGatewayConnection(INetConnectionDecoratorSettingsBuilder builder)
        {
            builder.SetRemoteServiceRegistry(ConnectionRemoteServices);
        }

        /// <summary>
        /// Guards against a connect completing after a disconnect already reset the state.
        /// </summary>
        private void HandleConnectedToGateway()
        {
            if (CurrentState == State.Disconnected)
            {
                NetworkLogger.Warning("CatapultGatewayConnection: Connected to gateway but the CurrentState was disconnected, aborting");
                return;
            }
            
            Authenticate();
        }

        /// <summary>
        /// The error-handling provider is invoked per attempt, so each authentication gets its own
        /// policy builder.
        /// </summary>
        private void Authenticate()
        {
            ChangeState(State.Authenticating);

            var authenticateState = new AuthenticateState(
                _config.ProtocolVersion,
                _config.DefaultErrorHandlingPolicyProvider());
            var subscription = authenticateState
                .Authenticate(SessionToken, ContentETag)
                .ObserveOnMainThread()    // Necessary due to AuthenticateState racing / thread-affinity problems (Catapult-14500)
                .Subscribe(HandleAuthenticated, HandleGatewayRequestsFailed);
            _subscriptions.Add(subscription);
        }

        /// <summary>
        /// Automatic reconnects skip LoadingGameServices and go straight to Connected, since the
        /// services were loaded on the earlier connection.
        /// </summary>
        private void HandleAuthenticated(AuthenticationResponse response)
        {
            if (CurrentState == State.Disconnected) { return; } // in case of disconnecting while awaiting the response

            if (_isAutomaticReconnect)
            {
                HandleFinishedConnectingAndSendingRequests();
            }
            else
            {
                LoadGameServices();
            }
        }

        /// <summary>
        /// Completion and errors are moved to the main thread before the state machine handles
        /// them.
        /// </summary>
        private void LoadGameServices()
        {
            ChangeState(State.LoadingGameServices);
            var subscription = _gameServicesLoader
                .LoadServices()
                .ObserveOnMainThread()
                .Subscribe(HandleGameServicesLoaded, HandleGatewayRequestsFailed);
            _subscriptions.Add(subscription);
        }

        private void HandleGameServicesLoaded(Unit unit)
        {
            HandleFinishedConnectingAndSendingRequests();
        }

        /// <summary>
        /// Checks for Disconnected once more because service loading may finish after a disconnect.
        /// </summary>
        private void HandleFinishedConnectingAndSendingRequests()
        {
            if (CurrentState == State.Disconnected) { return; }
            
            ChangeState(State.Connected);
        }
        /// <summary>
        /// Gateway-stage failures are not handled here directly; they close the connection, and the
        /// resulting disconnect is reported through HandleDisconnected.
        /// </summary>
        private void HandleGatewayRequestsFailed(Exception error)
        {
            DisconnectDueToIssue(error);
        }

        /// <summary>
        /// Does nothing when no gateway connection has been created, for example while still
        /// logging in.
        /// </summary>
        public void Disconnect(string reason)
        {
            GatewayConnection?.Disconnect(reason);
        }

        private void DisconnectDueToIssue(Exception reason)
        {
            GatewayConnection?.DisconnectDueToIssue(reason);
        }

        /// <summary>
        /// Clears the token and ETag but keeps the account id, content URL and version; the cleared
        /// token forces a full login on the next Connect.
        /// </summary>
        public void ClearSession(string reason)
        {
            SessionToken = null;
            ContentETag = null;
            _httpAuthProvider.ClearToken();

            NetworkLogger.Debug("CatapultGatewayConnection: Session cleared - reason: {Reason}", reason);

            CatapultEvents.Instance.RaiseEvent(new SessionClearedEvent());
        }

        /// <summary>
        /// The session is cleared first so a reconnect triggered by the disconnect starts with a
        /// full login; autoReconnect is carried in the exception for disconnect listeners.
        /// </summary>
        public void DisconnectAndClearSession(string reason, bool autoReconnect)
        {
            ClearSession(reason);

            DisconnectDueToIssue(new ManualDisconnectException($"SessionCleared:{reason}", autoReconnect));
        }

        /// <summary>
        /// Returns at once when already Disconnected, so repeated reports from login and the
        /// gateway raise one event. Manual disconnects are logged as information and other errors
        /// as warnings.
        /// </summary>
        private void HandleDisconnected(Exception error)
        {
            if (CurrentState == State.Disconnected)
            {
                return;
            }

            if (error != null)
            {
                if (error is ManualDisconnectException)
                {
                    NetworkLogger.Information("CatapultGatewayConnection: Disconnected\n\tError: {error}", error.ToString());
                }
                else
                {
                    NetworkLogger.Warning("CatapultGatewayConnection: Disconnected\n\tError: {error}", error.ToString());    
                }
            }
            else { NetworkLogger.Information("CatapultGatewayConnection: Disconnected"); }

            DisposeOfLoginState();
            // Clearing disposes the pending gateway subscriptions so callbacks from the abandoned
            // attempt cannot move the state forward.
            _subscriptions.Clear();

            // Captured before the change so the event reports the stage at which the connection
            // was lost.
            State previousState = CurrentState;
            // Changed before DisconnectEvent fires so handlers that call Connect pass the
            // Disconnected check.
            ChangeState(State.Disconnected);

            DisconnectDetails eventDetails = new DisconnectDetails();
            eventDetails.PreviousState = previousState;
            eventDetails.Error = error;
            _onDisconnectSubject.OnNext(eventDetails);
            
        }

        /// <summary>
        /// Publishes every call, even when the new state equals the current one.
        /// </summary>
        private void ChangeState(State state)
        {
            NetworkLogger.Information("CatapultGatewayConnection: state changed to {state}", state.ToString());

            State oldState = CurrentState;
            CurrentState = state;

            _onStateChangedSubject.OnNext(new StateChange(CurrentState, oldState));
        }

        /// <summary>
        /// Completes both subjects, so subscribers get no further events, and clears Instance so
        /// CreateInstance can run again.
        /// </summary>
        public void Dispose()
        {
            GatewayConnection?.Dispose();
            DisposeOfLoginState();
            _subscriptions.Dispose();
            _onStateChangedSubject.OnCompleted();
            _onDisconnectSubject.OnCompleted();
            Instance = null;
        }

        /// <summary>
        /// Safe to call repeatedly; it returns when no login is in flight.
        /// </summary>
        private void DisposeOfLoginState()
        {
            if (_loginState == null) { return; }

            _loginState.OnAccountCreated -= HandleAccountCreated;
            _loginState.Dispose();
            _loginState = null;
        }
        
        // External helpers

        public IdentityManagementHelper CreateIdentityManagementHelper()
        {
            return new IdentityManagementHelper(HttpRemoteServices, LoginCredential);
        }

        /// <summary>
        /// Returns true only for a non-blank account id from a login; the id survives ClearSession.
        /// </summary>
        public bool TryGetAccountId(out string value)
        {
            if (!String.IsNullOrWhiteSpace(_accountId))
            {
                value = _accountId;
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Looks up identities stored by CheckForExtraIdentities, keyed by credential type id.
        /// </summary>
        public bool TryGetExtraIdentity(string credentialTypeId, out ExtraIdentity extraIdentity)
        {
            return _extraIdentities.TryGetValue(credentialTypeId, out extraIdentity);
        }

        /// <summary>
        /// Returns false when no login has supplied additional properties.
        /// </summary>
        public bool TryGetAdditionalProperty(string additionalPropertyKey, out string value)
        {
            if (_userAdditionalProperties == null)
            {
                value = null;
                return false;
            }

            return _userAdditionalProperties.TryGetValue(additionalPropertyKey, out value);
        }

        /// <summary>
        /// When no login has supplied client features, the dictionary is null, the lookup is
        /// skipped and defaultValue is returned.
        /// </summary>
        public bool TryGetClientFeature(string clientFeatureKey, bool defaultValue)
        {
            bool clientFeatureValue = defaultValue;
            return _clientFeatures?.TryGetValue(clientFeatureKey, out clientFeatureValue) ?? false
                ? clientFeatureValue
                : clientFeatureValue;
        }

        #region Debug config override 

        /// <summary>
        /// Clears the session and disconnects without auto-reconnect, then swaps the config;
        /// services from CreateServices keep the hosts of the first config, while later gateway
        /// connections use the new one.
        /// </summary>
        public void Debug_DisconnectAndOverrideConfig(Config config)
        {
             NetworkLogger.Warning(@"=====
CatapultGatewayConnection: CONFIG HAS BEEN OVERRIDDEN, UNEXPECTED CONSEQUENCES MAY OCCUR!
=====");
            DisconnectAndClearSession("OverrideConfig", false);
            SetConfig(config);
        }

        /// <summary>
        /// Only stored here and exposed through Debug_AbsoluteDateTimeUtcOverride; null removes the
        /// override.
        /// </summary>
        public void Debug_SetAbsoluteDateTimeOverride(DateTime? overrideUtc)
        {
            Debug_AbsoluteDateTimeUtcOverride = overrideUtc;
        }

        /// <summary>
        /// Only stored here and exposed through Debug_DateTimeOffsetOverride; null removes the
        /// offset.
        /// </summary>
        public void Debug_SetDateTimeOffsetOverride(TimeSpan? offset)
        {
            Debug_DateTimeOffsetOverride = offset;
        }

        #endregion
    }
}
