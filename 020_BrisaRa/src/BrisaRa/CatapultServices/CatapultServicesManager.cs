/*
 * Runs client sign-in to the game services as a singleton component: it loads the services
 * environment asset, builds the gateway config from it, creates the gateway connection, and then
 * walks each BeginLoginRoutine call to exactly one success or failure callback. A login that
 * reaches the connected state goes on to load the store service and, when the content version or
 * URL has changed, to download and parse CMS content first. Repeated genuine failures start a
 * growing backoff, and attempts made during it fail on a timer without contacting the server.
 * Connection-manager events for reconnects, closed sessions, bans, maintenance, rate limits and
 * content updates are turned into popups, public flags and events. A non-null _onLoginFailed is
 * the shared signal that a login is in progress, and it decides whether each error is routed to
 * the login caller or shown as a standalone popup.
 */
namespace BrisaRa.CatapultServices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Rennelor.Tools.ParsingUtils;
    using UnityEngine;
    using FG.Common.CMS;
    using UniRx;
    using Catapult.Network.Connections;
    using Catapult.Network.Connections.Decorator;
    using Catapult.Network.Credentials;
    using Catapult.Network.Exceptions;
    using Catapult.Network.Gateway;
    using Catapult.Network.Requests;
    using Catapult.Network.Requests.ErrorHandling;
    using Catapult.Network.Requests.ErrorHandling.Exceptions;
    using Catapult.Protocol;
    using Catapult.Services.Gateway.Protocol.Client;
    using FallGuys.Gateway.Protocol.Client.Debug;
    using BrisaRa.CatapultServices.SaveStores;
    using BrisaRa.UI;
    using FGDebug;
    using Localisation;
    using FG.Common;
    using EOSNoExchangeCodeException = EvsaRa.FGCommon.EOSNoExchangeCodeException;
    using FG.Common.AnalyticsEventTimeTracker;
    using static FG.Common.CatapultAnalyticsService;
    using FG.Common.CatapultServices;
    using FG.Common.UGCNetworking;
    using Rennelor.Tools.Utils;
    using static Rennelor.Tools.Utils.CoroutineUtils;
    using Catapult.SaveState;
    using Events;
    using static SROptions;
    using static FGDebug.GlobalDebug;
    using MIVAREX.Utility;
    using FG.Benchmarking;
    using FG.Benchmarking.MainMenuLoad;
    using PlayEveryWare.EpicOnlineServices;
    using static FG.Benchmarking.MainMenuLoad.Login;
    using static FG.Benchmarking.MainMenuLoad.Login.Convenience;

    /// <summary>
    ///     Responsible for loading the Catapult Services Environment and then initialising the
    ///     Catapult Gateway Connection.
    /// </summary>
    public class CatapultServicesManager : MIVAREX.Utility.Singleton<CatapultServicesManager>
    {
        /// <summary>
        /// Signature of the static OnInstanceCreated event, which
        /// InitialiseCatapultGatewayConnectionRoutine raises right after the gateway connection
        /// singleton exists.
        /// </summary>
        public delegate void OnInstanceCreatedEvent();

        /// <summary>
        /// Static, so listeners can subscribe before this singleton is created; it fires once per
        /// connection creation, after CatapultGatewayConnection.CreateInstance returns.
        /// </summary>
        public static event OnInstanceCreatedEvent OnInstanceCreated;

        /// <summary>
        /// Failure callback handed to BeginLoginRoutine. OnLoginFailed fills in the popup text,
        /// type, flags and accept delay before calling it, so the receiver decides how, or whether,
        /// to show the error.
        /// </summary>
        public delegate void OnLoginFailedDelegate(Exception error, ErrorPopupInfo errorInfo,
            string popupTitle, string popupMessage,
            bool disableMessageLocalisation = false,
            UIModalMessage.ModalType popupType = UIModalMessage.ModalType.MT_OK,
            bool disablePopup = false, bool disableTracking = false, float acceptDelayInSecs = 0);

        /// <summary>
        /// Tracks LoadServicesEnvironmentRoutine so that concurrent callers wait on a load already
        /// under way instead of starting a second one.
        /// </summary>
        private enum ServicesEnvironmentStatus
        {
            NotLoaded,
            Loading,
            Loaded
        }

        /// <summary>
        /// Seconds before the login-failed popup can be accepted; OnLoginFailed applies it only
        /// while the splash screen is showing and passes 0 otherwise.
        /// </summary>
        private const float AcceptLoginFailedPopupDelayInSecs = 5f;
        private const float AcceptMaintenancePopupDelayInSecs = 5f;

        private const string GaveUpTryingToReconnectPopupTitle = "catapult_connection_error_title";
        private const string GaveUpTryingToReconnectPopupMessage = "catapult_connection_error_description";

        /// <summary>
        /// Backoff schedule used by UpdateLoginBackoff: the first backoff is 10s, then each genuine
        /// failure multiplies it by 1.5 up to 30s, so the sequence is 10, 15, 22.5, 30, 30 and so
        /// on.
        /// </summary>
        private const float LoginBackoffBaseSecs = 10f;
        private const float LoginBackoffIncreaseFactor = 1.5f;
        private const float LoginBackoffMaxSecs = 30f;

        /// <summary>
        /// Floor for the delay of a fake login attempt, so even a backoff with 0.5s left makes the
        /// fake attempt wait 3s before failing.
        /// </summary>
        private const float LoginAttemptBackoffMinSecs = 3f;

        /// <summary>
        /// Owns reconnect behaviour and raises the connection events that FirstLoginAttemptRoutine
        /// subscribes to; BeginLogin also uses it to reset and reconnect.
        /// </summary>
        [SerializeField] private CatapultGatewayConnectionManager _connectionManager;
        [SerializeField] private FG.Common.PlatformServices _platformServices;
        [SerializeField, DefaultToFirstInstance(typeof(PlayerProfile))] private PlayerProfile _playerProfile = null;
        [SerializeField] private LocalisedStrings _localisedStrings;

        /// <summary>
        /// Set only through SetServicesEnvironment, and also cleared by loads and environment
        /// changes; BuildCatapultConfig and InitAnalytics read server details from it.
        /// </summary>
        private FG.Common.CatapultServices.ServicesEnvironment _servicesEnvironment;
        /// <summary>
        /// Kept in step with _servicesEnvironment; HasServicesEnvironment requires both Loaded
        /// status and a non-null environment.
        /// </summary>
        private ServicesEnvironmentStatus _servicesEnvironmentStatus = ServicesEnvironmentStatus.NotLoaded;

        /// <summary>
        /// Logging-only subscription created once by SubscribeToStateChanges and kept for the
        /// component's lifetime.
        /// </summary>
        private IDisposable _stateChangedSubscription;
        /// <summary>
        /// Per-login subscription that waits for the connected state; disposed and replaced on each
        /// subscribe, and disposed in HandleConnected once it has fired.
        /// </summary>
        private IDisposable _connectedSubscription;
        /// <summary>
        /// Held so that OnLoginFailed can dispose an in-flight CMS load, parse and store chain.
        /// </summary>
        private IDisposable _parseCmsContentSubscription;
        /// <summary>
        /// Held so that OnLoginFailed can dispose an in-flight store-service load on the path that
        /// skips content parsing.
        /// </summary>
        private IDisposable _loadSymStoreServiceSubscription;

        /// <summary>
        /// Created in Awake, passed to the gateway connection on creation, used to load the store
        /// service after connecting, and disposed on application quit.
        /// </summary>
        private CatapultServices _gameServices;

        /// <summary>
        /// Created together with the gateway connection; supplies the content version and URL
        /// compared in HandleConnected, and the cached content that gets parsed.
        /// </summary>
        private GamefuelContentService _contentService;

        /// <summary>
        /// Success callback of the current login; invoked at most once and then nulled, together
        /// with _onLoginFailed.
        /// </summary>
        private Action _onLoginSucceeded;
        /// <summary>
        /// Non-null only between BeginLogin and that login's outcome, so the handlers below check
        /// it to decide whether an error ends a pending login or needs its own popup.
        /// </summary>
        private OnLoginFailedDelegate _onLoginFailed;

        /// <summary>
        /// Cleared only after the services environment is confirmed present, so a first attempt
        /// that fails for lack of an environment is repeated in full on the next BeginLogin.
        /// </summary>
        private bool _firstLoginAttempt = true;

        /// <summary>
        /// Last error passed to UpdateLoginBackoff, including fake backoff errors; it is wrapped by
        /// the next fake attempt and reset to null on success.
        /// </summary>
        private Exception _lastFailedLoginAttemptError;
        /// <summary>
        /// Null until the second consecutive genuine failure; afterwards it holds the current
        /// backoff length in seconds.
        /// </summary>
        private float? _loginBackoffDuration;
        /// <summary>
        /// Realtime deadline of the active backoff; BeginLogin fakes attempts made before it, and
        /// it is cleared after a fake attempt so that the following attempt is genuine.
        /// </summary>
        private float? _loginBackoffUntil;

        /// <summary>
        /// Content version and URL of the last successful parse; HandleConnected skips parsing when
        /// both still match.
        /// </summary>
        private string _lastParsedContentVersion;
        private string _lastParsedUrlVersion;

        private EpicAccountsHelper _epicAccountsHelper;

        /// <summary>
        /// Built by SetServicesEnvironment, and shared by reference with the gateway connection,
        /// content store and analytics, so the setters below that change its fields affect
        /// connections made later.
        /// </summary>
        public Catapult.Network.Gateway.CatapultGatewayConnection.Config GatewayConfig { get; private set; }

        /// <summary>
        /// Read by BuildCatapultConfig; set from the command line in Awake or at runtime through
        /// SetContentBranchOverrideAndDisconnectFromGateway.
        /// </summary>
        public string ContentBranchOverride { get; private set; } = "";

        /// <summary>
        /// Set once automatic reconnection has stopped, or a session closed outside a login;
        /// HandleEnteredMainMenu reports it, and BeginLogin resets it.
        /// </summary>
        public bool GaveUpTryingToReconnect { get; private set; }

        /// <summary>
        /// willAutoReconnect is true while the connection manager is still retrying and false once
        /// it has given up.
        /// </summary>
        public delegate void OnDisconnectedDelegate(bool willAutoReconnect);
        public event OnDisconnectedDelegate OnDisconnected;
        public event Action OnReconnect;
        /// <summary>
        /// Raised only when the session closes outside gameplay; during gameplay the player is sent
        /// to the disconnecting state instead.
        /// </summary>
        public event Action<SessionClosedReason> OnSessionClosed;

        /// <summary>
        /// Reason for the last session close; it keeps HandleGameplayStarted forcing a disconnect
        /// until a login starts or the session-closed popup is accepted with OK.
        /// </summary>
        public SessionClosedReason? SessionClosedInfo { get; private set; }

        /// <summary>
        /// Latest content update notice; BeginLogin hands it to ResetAndReconnect on a reconnect
        /// from Disconnected and then clears it.
        /// </summary>
        public ContentUpdateNotification PendingContentUpdate { get; private set; }
        public bool ContentUpdatePending => PendingContentUpdate != null;

        /// <summary>
        /// Both checks are needed because a failed load resets status to NotLoaded, and a debug
        /// environment change nulls the environment.
        /// </summary>
        private bool HasServicesEnvironment =>
            _servicesEnvironmentStatus == ServicesEnvironmentStatus.Loaded && _servicesEnvironment != null;

        /// <summary>
        /// Registers handlers for the debug and cheat events and reads an optional content branch
        /// override from the command line, for example "-contentBranchOverride someBranch" gives
        /// ContentBranchOverride "someBranch".
        /// </summary>
        private void Awake()
        {
            // Created here so that it exists before any connection is created, since
            // InitialiseCatapultGatewayConnectionRoutine passes it in.
            _gameServices = new CatapultServices();

            Broadcaster.Instance.Register<DebugDeleteCatapultAccountEvent>(Debug_DeleteAccount);
            Broadcaster.Instance.Register<DebugChangeCatapultEnvironmentEvent>(Debug_ChangeCatapultEnvironment);
            Broadcaster.Instance.Register<DebugCatapultAddPlatformIdentityEvent>(Debug_AddPlatformIdentity);
            Broadcaster.Instance.Register<DebugFakeCatapultContentUpdate>(Debug_FakeCatapultContentUpdate);
            Broadcaster.Instance.Register<DebugFakeCatapultSessionClosed>(Debug_FakeCatapultSessionClosed);
            Broadcaster.Instance.Register<DebugForceSingleCatapultDisconnect>(Debug_ForceSingleCatapultDisconnect);
            Broadcaster.Instance.Register<DebugForceCloseCatapultConnectionSilently>(Debug_ForceCloseConnectionSilently);
            Broadcaster.Instance.Register<DebugRequestLargeCatapultResponseEvent>(Debug_RequestLargeResponse);
            Broadcaster.Instance.Register<SetPlayerSkillScoreEvent>(Debug_SetPlayerSkillScore);

            // The override has to be set before the services environment loads, because
            // BuildCatapultConfig copies it into GatewayConfig then.
            bool hasContentBranchOverride = CommandLineUtils.TryGetCommandLineValue("-contentBranchOverride", out string branchOverride);

            if (hasContentBranchOverride)
            {
                this.ContentBranchOverride = branchOverride;
            }
        }

        /// <summary>
        /// Marks the environment loaded and derives the dependent state from it.
        /// </summary>
        private void SetServicesEnvironment(FG.Common.CatapultServices.ServicesEnvironment environment)
        {
            this._servicesEnvironment = environment;
            this._servicesEnvironmentStatus = ServicesEnvironmentStatus.Loaded;

            // The UGC networking layer receives the same environment so that it targets the same
            // servers.
            UGCNetworkAzure.SetEnvironmentService(environment);
            // Must come after _servicesEnvironment is assigned, because BuildCatapultConfig reads
            // server hosts and the version signature from it.
            GatewayConfig = BuildCatapultConfig();
        }

        /// <summary>
        /// To be used in our Metapod branches to set a custom content branch dynamically and cause an immediate gateway connection reset.
        /// This can be used as a cleaner method of switching metapod branches without requiring relaunching other clients.
        /// </summary>
        public void SetContentBranchOverrideAndDisconnectFromGateway(string contentBranchOverride)
        {
            this.ContentBranchOverride = contentBranchOverride;
            Debug.Log("[CatapultServicesManager] Content branch override set to: " + contentBranchOverride);

            // Without a built config the override is only stored, and BuildCatapultConfig picks it
            // up later; with a config the change also goes into the shared config object used for
            // later connections.
            if (GatewayConfig != null)
            {
                GatewayConfig.ContentBranchOverride = ContentBranchOverride;

                if (CatapultGatewayConnection.Instance != null)
                {
                    // Dropping the connection and its session makes the next connect use the new
                    // branch.
                    CatapultGatewayConnection.Instance.DisconnectAndClearSession("Changing content branch.", false);
                }
            }
        }

        /// <summary>
        /// Entry point for a login: the environment is loaded first when missing, so BeginLogin can
        /// assume GatewayConfig is built when loading succeeded. Exactly one of the two callbacks
        /// is expected to run per call.
        /// </summary>
        public IEnumerator BeginLoginRoutine(Action onSucceeded, OnLoginFailedDelegate onFailed)
        {
            if (!HasServicesEnvironment)
            {
                yield return LoadServicesEnvironmentRoutine();
            }

            // Runs even if loading failed; FirstLoginAttemptRoutine then reports
            // FailedToLoadServicesEnvironmentDetailsException through onFailed.
            BeginLogin(onSucceeded, onFailed);
        }

        /// <summary>
        /// Stores the callbacks, resets the disconnect flags and chooses one of four paths: the
        /// first-attempt flow, a fake failure during backoff, a reconnect from Disconnected, or an
        /// immediate success when already connected.
        /// </summary>
        private void BeginLogin(Action onSucceeded, OnLoginFailedDelegate onFailed)
        {
            // Replaces any callbacks from an earlier login that never finished, so only the latest
            // caller hears the outcome.
            _onLoginSucceeded = onSucceeded;
            _onLoginFailed = onFailed;

            // Clearing these also stops HandleGameplayStarted from forcing a disconnect for a
            // session closed earlier.
            GaveUpTryingToReconnect = false;
            SessionClosedInfo = null;

            // Analytics init returns early when already initialised, so calling it on every login
            // is harmless after the first.
            InitAnalytics();

            // Clear session if we're not logged into EOS as a safeguard.
            if (CatapultGatewayConnection.Instance != null)
            {
                // A missing EOS user ID or a status other than LoggedIn both count as not logged
                // in, and the stored session is then cleared so it is not reused.
                var userId = EOSManager.Instance.GetLocalUserId();
                if (userId == null || EOSManager.Instance.GetEOSAuthInterface().GetLoginStatus(userId) != Epic.OnlineServices.LoginStatus.LoggedIn)
                {
                    Debug.Log("[CatapultServicesManager][EOS] - Clearing catapult session because the player is not logged into EOS.");
                    CatapultGatewayConnection.Instance.ClearSession("EOS Auth: The Player Is Not Logged In");
                }
            }

            /*
             * 0. At the very first login attempt, begin the login flow
             *     - If the login attempt is successful:
             *         - Load CMS and Symphony Store if not cached
             *     - If the login attempt fails, setup the login attempt backoff which will affect 1 and 2:
             *         - 1. If during the backoff a login retry is attempted, perform a fake / delayed login and fail it with the same error
             *         - 2. Once the backoff expires, perform a genuine login retry and start the new backoff once it fails
             * 1. If the login attempt hasn't failed, check the current state:
             *     - If disconnected, reset and reconnect
             *     - If connected, return immediately
             *     - If unexpected state (connecting, authenticating, loading...):
             *         - Try to wait for connection to establish and return if successful
             */
            if (_firstLoginAttempt)
            {
                Debug.Log("[CatapultServicesManager] BeginLogin() - First login attempt, begin login flow");
                StartCoroutine(FirstLoginAttemptRoutine());
            }
            else if (_loginBackoffUntil is float until && until > Time.realtimeSinceStartup)
            {
                // Example: a backoff ending at 100s with the clock at 95.5s gives a 4.5s wait; at
                // 99s it gives the 3s minimum.
                var secsDelay = Math.Max(_loginBackoffUntil.Value - Time.realtimeSinceStartup, LoginAttemptBackoffMinSecs);
                GDbg.DebugLogWarning($"[CatapultServicesManager] A previous login attempt failed, login backoff is active. " +
                    $"This login attempt is fake and will fail in {secsDelay:0.00}secs");

                // The fake attempt reports a LoginBackoffException wrapping the previous error,
                // and UpdateLoginBackoff then clears the deadline so the next attempt is genuine.
                StartCoroutine(PerformFakeLoginAttempt(secsDelay));
            }
            else
            {
                // This branch relies on the gateway connection instance that the first-attempt
                // flow created.
                switch (CatapultGatewayConnection.Instance.CurrentState)
                {
                    case CatapultGatewayConnection.State.Disconnected:
                        Debug.Log($"[CatapultServicesManager] BeginLogin() - Currently disconnected, reset and reconnect");
                        // Subscribing before ResetAndReconnect means a connection that completes
                        // straight away is not missed.
                        SubscribeToConnectionStateChanges();
                        // Any pending content update goes with the reconnect and is then cleared,
                        // so it is applied once.
                        _connectionManager.ResetAndReconnect(PendingContentUpdate);
                        ClearPendingContentUpdate();

                        break;
                    case CatapultGatewayConnection.State.Connected:
                        Debug.Log($"[CatapultServicesManager] BeginLogin() - State was Connected, returning immediately");

                        // An existing connection counts as a success without reloading content or
                        // the store.
                        if (_onLoginSucceeded != null)
                        {
                            _onLoginSucceeded();
                            _onLoginSucceeded = null;
                        }
                        else
                        {
                            Debug.LogError("[CatapultServicesManager] _onLoginSucceeded callback was null, " +
                                "this will likely cause a softlock");
                        }

                        // Clearing the failure callback closes this login, which also marks it as
                        // no longer in progress.
                        _onLoginFailed = null;

                        break;
                    default:
                        Debug.LogWarning($"[CatapultServicesManager] BeginLogin() - State was " +
                            $"{CatapultGatewayConnection.Instance.CurrentState}, " +
                            $"trying to continue by waiting for connection to finish connecting");
                        // Waits for the connection already under way; it ends in HandleConnected
                        // or HandleLoginFailure.
                        SubscribeToConnectionStateChanges();

                        break;
                }
            }
        }

        /// <summary>
        /// Loads the environment asset for the player profile's matchmaking environment. Concurrent
        /// callers wait on the load in progress, a loaded environment returns at once, and a
        /// failure resets status to NotLoaded so a later call retries.
        /// </summary>
        public IEnumerator LoadServicesEnvironmentRoutine()
        {
            switch (_servicesEnvironmentStatus)
            {
                case ServicesEnvironmentStatus.Loading:
                    // Polls once per frame; after the loop, whether the load succeeded is found
                    // through HasServicesEnvironment or the fields.
                    while (_servicesEnvironmentStatus == ServicesEnvironmentStatus.Loading)
                    {
                        yield return null;
                    }
                    break;
                case ServicesEnvironmentStatus.Loaded:
                    yield break;
                default:
                    // Clears any stale environment first so that HasServicesEnvironment stays
                    // false during the load.
                    _servicesEnvironment = null;
                    _servicesEnvironmentStatus = ServicesEnvironmentStatus.Loading;

                    var loader = new ClientServicesEnvironmentLoader(_playerProfile.serverSettings.MatchmakingEnv);
                    var request = loader.LoadAsync();

                    // Waits frame by frame until the request has finished.
                    while (!request.isDone)
                    {
                        yield return null;
                    }

                    // Guards against another path having installed an environment while this
                    // request was pending; the loaded asset is then discarded.
                    if (!HasServicesEnvironment)
                    {
                        if (request.asset is FG.Common.CatapultServices.ServicesEnvironment environment)
                        {
                            SetServicesEnvironment(environment);
                        }
                        else
                        {
                            GDbg.DebugLogError("[CatapultServicesManager] Failed to load the ServicesEnvironment asset");
                            // Leaves the environment null, so BeginLogin's first-attempt flow
                            // fails with FailedToLoadServicesEnvironmentDetailsException.
                            _servicesEnvironmentStatus = ServicesEnvironmentStatus.NotLoaded;
                        }
                    }
                    else
                    {
                        // Status stays Loaded from the earlier SetServicesEnvironment call.
                        GDbg.DebugLogWarning("[CatapultServicesManager] The environment can't be set multiple times");
                    }
                    break;
            }
        }

        /// <summary>
        /// Fails a login during backoff without contacting the server, after waiting on the
        /// realtime clock so the result comes at the delay computed in BeginLogin.
        /// </summary>
        private IEnumerator PerformFakeLoginAttempt(float secsDelay)
        {
            // Created before the wait, so it wraps the error stored when this attempt began.
            var error = new LoginBackoffException(_lastFailedLoginAttemptError);

            yield return CoroutineUtils.WaitForSecondsRealtime.Get(secsDelay);

            // Tracking is off because this is not a real failure; OnLoginFailed unwraps the inner
            // error for the popup details.
            OnLoginFailed(error, "catapult_login_error_title", "catapult_login_error_description",
                popupType: UIModalMessage.ModalType.MT_OK, disableTracking: true); 
        }

        /// <summary>
        ///     Can be called at any time to change the language and locale Catapult uses
        ///     without restarting the game.
        /// </summary>
        public void UpdateLocalisationConfig()
        {
            // With no config yet this does nothing, and BuildCatapultConfig reads the current
            // codes itself when it runs.
            if (GatewayConfig != null)
            {
                // A new dictionary replaces the old one instead of editing entries in place.
                GatewayConfig.ContentUserParameters = new Dictionary<string, string>()
                {
                    { "lang", LocalisationUtils.LanguageCode },
                    { "locale", LocalisationUtils.LocaleCode }
                };
            }
        }

        /// <summary>
        /// Adds the state-change logger at most once, because the subscription is never disposed.
        /// </summary>
        private void SubscribeToStateChanges()
        {
            if (_stateChangedSubscription == null)
            {
                _stateChangedSubscription = CatapultGatewayConnection.Instance.StateChangedEvent
                    .Subscribe(LogStateChange);
            }
        }

        /// <summary>
        /// Completes on the first state change whose new state is Connected or later in the enum
        /// order, which runs HandleConnected. An error runs HandleLoginFailure. Callbacks are moved
        /// to the main thread because they touch Unity objects and start coroutines.
        /// </summary>
        private void SubscribeToConnectionStateChanges()
        {
            // Disposing the old subscription first keeps a single waiter, so HandleConnected runs
            // once per connection.
            _connectedSubscription?.Dispose();

            _connectedSubscription = CatapultGatewayConnection.Instance.StateChangedEvent
                .ObserveOnMainThread()
                .TakeWhile(stateChange => stateChange.NewState < CatapultGatewayConnection.State.Connected)
                .DoOnCompleted(HandleConnected)
                .DoOnError(HandleLoginFailure)
                .Subscribe();
        }

        /// <summary>
        /// Creates the gateway connection singleton once; later calls return at once while an
        /// instance exists.
        /// </summary>
        public IEnumerator InitialiseCatapultGatewayConnectionRoutine()
        {
            // Returns before loading the environment, so an existing connection keeps the config
            // it was created with.
            if (CatapultGatewayConnection.Instance != null)
            {
                yield break;
            }

            if (!HasServicesEnvironment)
            {
                yield return LoadServicesEnvironmentRoutine();
            }

            var credentialProvider = new EpicAuthCredentialProvider(
                GatewayConfig,
                _platformServices.IdentityProvider);

            // The content details store and the connection share the save state store from
            // GatewayConfig, so persisted content details and session data live in the same place.
            var contentDetailsStore = new Catapult.Network.Content.ContentDetailsStore(GatewayConfig.SaveStateStore);
            _contentService = new GamefuelContentService(contentDetailsStore);

            // The same content details store goes to both the content service and the connection,
            // so content version details are not duplicated.
            CatapultGatewayConnection.CreateInstance(GatewayConfig, _contentService, contentDetailsStore, _gameServices, credentialProvider);

            // Important that we do this after the instance is created so that
            // the instance can subscribe to it and create an analytics service.
            if (OnInstanceCreated != null)
            {
                OnInstanceCreated();
            }
        }

        /// <summary>
        /// Creates the connection, attaches every connection-manager handler, and then starts the
        /// connection manager. It fails the login straight away when the environment never loaded.
        /// </summary>
        private IEnumerator FirstLoginAttemptRoutine()
        {
            // _firstLoginAttempt stays true on this path, so the next BeginLogin runs this routine
            // again instead of using the reconnect branch.
            if (_servicesEnvironment == null)
            {
                OnLoginFailed(new FailedToLoadServicesEnvironmentDetailsException(), "catapult_login_error_title",
                    "catapult_login_error_description",
                    popupType: UIModalMessage.ModalType.MT_OK);

                yield break;
            }

            // Cleared before any yield, so a BeginLogin arriving mid-routine takes the state-based
            // branch instead of starting this routine twice.
            _firstLoginAttempt = false;

            // Begin of the Login Flow process according to our team's flowcharts:
            RuntimeProfiler.Begin<CreateConnection>();

            // Returns at once when a connection instance already exists.
            yield return InitialiseCatapultGatewayConnectionRoutine();

            // The connection instance exists at this point, so these subscriptions can attach to
            // its state stream.
            SubscribeToStateChanges();
            SubscribeToConnectionStateChanges();

            // Attached once here, since this routine runs only on the first successful attempt;
            // adding them again would duplicate popups.
            _connectionManager.OnReconnectingAfterDisconnect += HandleReconnectingAfterDisconnected;
            _connectionManager.OnGaveUpTryingToReconnect += HandleGaveUpTryingToReconnect;

            _connectionManager.OnContentUpdateAvailable += HandleContentUpdateAvailable;
            _connectionManager.OnSessionClosed += HandleSessionClosed;

            _connectionManager.OnClientUpgradeRequired += DisplayClientUpgradeRequiredError;
            _connectionManager.OnClientMaintenanceModeMessageReceived += DisplayServerMaintenanceModeError;
            _connectionManager.OnAccountIsBanned += DisplayAccountIsBannedError;

            _connectionManager.OnRateLimitExceeded += RateLimitExceededError;
            _connectionManager.OnServiceUnavailable += ServiceUnavailableError;

            // Init can trigger (and complete) a connection, so do this last.
            _connectionManager.Init();

            RuntimeProfiler.End<CreateConnection>();
        }

        /// <summary>
        /// Picks where the connection persists its state. "-catapultprefsindex 2" uses a prefs
        /// store with index 2, which lets several clients on one machine keep separate data; a
        /// missing or non-integer value keeps the file cache store.
        /// </summary>
        private ISaveStateStore CreateSaveStateStore() {
            ISaveStateStore saveStore = new FileIOCacheSaveStateStore();

            if (CommandLineUtils.HasCommandLineArg("-catapultprefsindex")) {
                string indexCmdLineStr = CommandLineUtils.GetCommandLineValue("-catapultprefsindex");

                if (int.TryParse(indexCmdLineStr, out int index)) {
                    saveStore = new MultiClientPlayerPrefsSaveStateStore(index);
                }
            }

            return saveStore;
        }

        /// <summary>
        /// Handles an error from the connected-state waiter by stopping this component's coroutines
        /// and asking the player to reload through the splash screen. It does not call the login
        /// callbacks.
        /// </summary>
        private void HandleLoginFailure(Exception e)
        {
            RuntimeProfiler.Begin<OnLoginFailed>();

            RuntimeProfiler.End<OnLoginFailed>();

            // If the connection to Catapult fails on game launch
            // always redirect the player back to the splash screen.
            Debug.LogWarning("[CatapultServicesManager] Failed to log in");
            // Stops the pending first-attempt routine and any other coroutine started on this
            // component; coroutines run through MainThreadDispatcher are not affected.
            StopAllCoroutines();

            ShowReloadGamePopup("catapult_login_error_title", "catapult_login_error_description",
                PopupMessagePriority.ReturnToSplash, false);
        }

        /// <summary>
        /// Updates backoff state from a failed attempt. The first failure after launch or after a
        /// success sets no backoff, a fake failure clears the deadline, and any other failure grows
        /// the duration. Example: genuine failures at t=0, 20 and 50 give no backoff, then backoff
        /// until 30, then until 65.
        /// </summary>
        private void UpdateLoginBackoff(Exception exception)
        {
            // The stored error is replaced on every failure, fake ones included, and it is what
            // the next fake attempt wraps.
            var previousError = _lastFailedLoginAttemptError;
            _lastFailedLoginAttemptError = exception;

            if (previousError == null)
            {
                // App just launched, don't increase backoff
            }
            // If an artificial login attempt triggered login backoff, don't increase backoff time
            else if (_lastFailedLoginAttemptError is LoginBackoffException)
            {
                GDbg.DebugLog("[CatapultServicesManager] Last login attempt was fake due to login backoff, next one will be genuine attempt");
                // Only the deadline is cleared; the duration stays, so the next genuine failure
                // continues the growth, for example from 15s to 22.5s.
                _loginBackoffUntil = null;
            }
            else
            {
                if (_loginBackoffDuration is float duration)
                {
                    // Example: 22.5s times 1.5 is 33.75s, which is capped to 30s.
                    _loginBackoffDuration = Math.Min(duration * LoginBackoffIncreaseFactor, LoginBackoffMaxSecs);
                }
                else
                {
                    _loginBackoffDuration = LoginBackoffBaseSecs;
                }

                GDbg.DebugLogWarning($"[CatapultServicesManager] Login backoff set to {_loginBackoffDuration:0.00}secs");
                // Measured on the realtime clock, which is the same clock BeginLogin compares
                // against.
                _loginBackoffUntil = Time.realtimeSinceStartup + (_loginBackoffDuration ?? 0);
            }
        }

        /// <summary>
        /// The connection manager is still retrying, so only listeners are told; the login
        /// callbacks are left alone.
        /// </summary>
        private void HandleReconnectingAfterDisconnected(Exception error)
        {
            Debug.LogWarning("[CatapultServicesManager] Attempting to reconnect after disconnect: " + error);

            if (OnDisconnected != null)
            {
                OnDisconnected(willAutoReconnect: true);
            }
        }

        /// <summary>
        /// Called once the connection manager stops retrying. During a login the error goes to the
        /// login caller; otherwise a reload popup and broadcast follow. Either way the flag and
        /// OnDisconnected mark the connection as closed.
        /// </summary>
        private void HandleGaveUpTryingToReconnect(Exception error)
        {
            // Login-error text is used during a login and connection-error text otherwise; content
            // download failures override both.
            string popupTitle = _onLoginFailed != null ? "catapult_login_error_title" : GaveUpTryingToReconnectPopupTitle;
            string popupMessage = _onLoginFailed != null ? "catapult_login_error_description" : GaveUpTryingToReconnectPopupMessage;
            CheckExceptionForSpecificPopupText(error, ref popupTitle, ref popupMessage);

            /*
             * If the player is on the login menu, we can safely return
             * the login results as error. Otherwise we need to show a
             * reconnection failed popup.
             */
            if (_onLoginFailed != null)
            {
                // Wrapped so that OnLoginFailed can tell this case apart and unwrap it back to the
                // original error.
                OnLoginFailed(new GaveUpTryingToReconnectException(error), popupTitle, popupMessage);
            }
            else
            {
                Debug.LogWarning("[CatapultServicesManager] Gave up trying to reconnect: " + error);
                ShowGaveUpTryingToReconnectPopup(popupTitle, popupMessage);

                Broadcaster.Instance.Broadcast(new GaveUpTryingToReconnectEvent());
            }

            // Set after the popup choice so HandleEnteredMainMenu reports the closed connection if
            // the player reaches the menu.
            GaveUpTryingToReconnect = true;
            OnDisconnected?.Invoke(willAutoReconnect: false);
        }

        /// <summary>
        /// Public so that other flows can show the same popup. It records the matchmaking error and
        /// an aborted start-flow analytics event, then offers a reload through the splash screen.
        /// </summary>
        public void ShowGaveUpTryingToReconnectPopup(
            string popupTitle = GaveUpTryingToReconnectPopupTitle,
            string popupMessage = GaveUpTryingToReconnectPopupMessage)
        {
            GlobalGameStateClient.Instance.TrackMatchmakingExperienceV1Error();
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "catapult_error", isFinal: true,
                                                           finalState: FinalState.Aborted,
                                                           errorReason: "disconnected_from_catapult");
            ShowReloadGamePopup(popupTitle, popupMessage, PopupMessagePriority.ReturnToSplash, false);
        }

        /// <summary>
        /// Called on entering the main menu. It reports through the out parameter whether the
        /// connection is closed and, if so, shows the session-closed popup when a close reason is
        /// stored, or the connection-error popup otherwise.
        /// </summary>
        public void HandleEnteredMainMenu(out bool connectionIsClosed)
        {
            connectionIsClosed = GaveUpTryingToReconnect;

            if (!connectionIsClosed)
            {
                return;
            }

            if (SessionClosedInfo.HasValue)
            {
                ShowSessionClosedPopup();
            }
            else
            {
                ShowGaveUpTryingToReconnectPopup(GaveUpTryingToReconnectPopupTitle, GaveUpTryingToReconnectPopupMessage);
            }
        }

        /// <summary>
        /// Called when gameplay starts: a stored session-close reason sends the player to the
        /// disconnecting state, and the out parameter tells the caller this happened.
        /// </summary>
        public void HandleGameplayStarted(out bool forcedDisconnectDueToSessionClosing)
        {
            forcedDisconnectDueToSessionClosing = false;

            if (SessionClosedInfo.HasValue)
            {
                ReturnPlayerToSplashDueToSessionClosed();
                forcedDisconnectDueToSessionClosing = true;
            }
        }

        /// <summary>
        /// Forced client upgrade; the popup is blocking, so the player cannot dismiss it.
        /// </summary>
        private void DisplayClientUpgradeRequiredError()
        {
            ShowBlockingPopup(
                "catapult_force_update_title",
                "catapult_force_update_description",
                new ForceClientUpgradeException());
        }

        /// <summary>
        /// Maintenance notice, shown through the same retry or quit popup as rate limits and
        /// unavailable services.
        /// </summary>
        private void DisplayServerMaintenanceModeError()
        {
            var popupMsg = new ModalMessageData
            {
                Title = "catapult_maintenance_title",
                Message = "catapult_maintenance_description"
            };

            ShowLoginPreventedPopup(popupMsg, new MaintenanceModeException());
        }

        /// <summary>
        /// OK reloads the game only on the splash screen or while matchmaking into an episode, and
        /// Cancel quits. OK anywhere else just closes the popup.
        /// </summary>
        private void HandleLoginPreventedPopupClosed(bool wasOk)
        {
            var splashManager = ServiceLocator.Service<MainMenuManager>.Get();

            bool isOnSplashScreen = splashManager != null && splashManager.IsOnSplashScreen;
            bool isLoggingIn = GlobalGameStateClient.Instance.AttemptingToMatchMakeIntoEpisode;

            // A null menu manager counts as not being on the splash screen.
            if (wasOk && (isOnSplashScreen || isLoggingIn))
            {
                Broadcaster.Instance.Broadcast(new ReloadGameEvent(false));
            }
            else if (!wasOk)
            {
                // Cancel is reachable only when ShowLoginPreventedPopup added the exit button,
                // which it does only when quitting is allowed.
                ApplicationUtils.Quit();
            }
        }

        /// <summary>
        /// Account ban; reported through the blocking popup path, so the player cannot continue.
        /// </summary>
        private void DisplayAccountIsBannedError()
        {
            ShowBlockingPopup(
                "account_is_banned_title",
                "account_is_banned_message",
                new AccountIsBannedException());
        }

        /// <summary>
        /// Rate-limit response; the OK button is relabelled as a retry.
        /// </summary>
        private void RateLimitExceededError()
        {
            var popupMsg = new ModalMessageData
            {
                Title = "catapult_429_error_title",
                Message = "catapult_429_error_description",
                OkTextOverrideId = "retry",
            };

            ShowLoginPreventedPopup(popupMsg, new RateLimitExceededException());
        }

        /// <summary>
        /// Service-unavailable response; same retry wording and popup flow as the rate-limit case.
        /// </summary>
        private void ServiceUnavailableError()
        {
            var popupMsg = new ModalMessageData
            {
                Title = "catapult_503_error_title",
                Message = "catapult_503_error_description",
                OkTextOverrideId = "retry",
            };

            ShowLoginPreventedPopup(popupMsg, new ServiceUnavailableException());
        }

        /// <summary>
        /// Ends a login in progress with the popup suppressed, since this method shows its own
        /// popup, and then shows a retry or quit popup whose OK is delayed by 5 seconds.
        /// </summary>
        private void ShowLoginPreventedPopup(ModalMessageData messageData, Exception exception)
        {
            // Skipped outside a login, where no caller is waiting for an outcome.
            if (_onLoginFailed != null)
            {
                OnLoginFailed(exception, "catapult_login_error_title", "catapult_login_error_description",
                              disablePopup: true, disableTracking: true);
            }

            var splashManager = ServiceLocator.Service<MainMenuManager>.Get();
            // An exit button is offered only on the splash screen when the platform allows
            // quitting; otherwise the popup has just OK.
            bool quitGameButton = splashManager != null && splashManager.IsOnSplashScreen && ApplicationUtils.CanQuitGame;

            messageData.CancelTextOverrideId = quitGameButton ? "exit" : null;
            // The 5-second timer delays accepting, so an immediate retry is not possible.
            messageData.AcceptWaitObservable = ModalMessageBaseData.CreateTimerObservable(AcceptMaintenancePopupDelayInSecs);
            messageData.ModalType = quitGameButton ? UIModalMessage.ModalType.MT_OK_CANCEL : UIModalMessage.ModalType.MT_OK;
            messageData.OkButtonType = quitGameButton ? UIModalMessage.OKButtonType.Retry : UIModalMessage.OKButtonType.Default;
            messageData.Priority = PopupMessagePriority.ExitGameOrReturnToSplash;
            messageData.OnCloseButtonPressed = HandleLoginPreventedPopupClosed;

            PopupManager.Instance.Show(
                PopupInteractionType.Error,
                messageData);
        }

        /// <summary>
        /// Ends a login in progress without its own popup, then shows a blocking popup with no
        /// close action.
        /// </summary>
        private void ShowBlockingPopup(string title, string message, Exception error)
        {
            // disablePopup stops the login caller from showing a second popup over the blocking
            // one.
            if (_onLoginFailed != null)
            {
                OnLoginFailed(error, "catapult_login_error_title", "catapult_login_error_description",
                              disablePopup: true, disableTracking: true);
            }

            PopupManager.Instance.Show(
                PopupInteractionType.Error,
                new ModalMessageData
                {
                    Title = title,
                    Message = message,
                    ModalType = UIModalMessage.ModalType.MT_BLOCKING,
                });
        }

        /// <summary>
        /// Shows an OK popup whose close action broadcasts a reload of the game, whichever button
        /// closed it, then runs the optional extra callback.
        /// </summary>
        private void ShowReloadGamePopup(string title, string message, PopupMessagePriority priority, 
            bool skipSplashScreen, Action<bool> onPopupClosed = null)
        {
            PopupManager.Instance.Show(
                PopupInteractionType.Error,
                new ModalMessageData
                {
                    Title = title,
                    Message = message,
                    ModalType = UIModalMessage.ModalType.MT_OK,
                    Priority = priority,
                    OnCloseButtonPressed = (wasOk) =>
                    {
                        // The reload is broadcast before the extra callback runs.
                        Broadcaster.Instance.Broadcast(new ReloadGameEvent(skipSplashScreen));
                        onPopupClosed?.Invoke(wasOk);
                    }
                });
        }

        /// <summary>
        /// Stores the notice for the next reconnect from Disconnected and broadcasts that an update
        /// is available.
        /// </summary>
        private void HandleContentUpdateAvailable(ContentUpdateNotification notification)
        {
            PendingContentUpdate = notification;
            Broadcaster.Instance.Broadcast(new ContentUpdateAvailableEvent());
        }

        /// <summary>
        /// Also called by BeginLogin after the notice has been handed to the connection manager.
        /// </summary>
        public void ClearPendingContentUpdate()
        {
            PendingContentUpdate = null;
        }

        /// <summary>
        /// Records the reason and the analytics error, then either pulls the player out of gameplay
        /// or shows the popup and raises OnSessionClosed.
        /// </summary>
        private void HandleSessionClosed(SessionClosedReason reason)
        {
            // Stored before branching, so HandleGameplayStarted and HandleEnteredMainMenu can act
            // on it later.
            SessionClosedInfo = reason;
            GlobalGameStateClient.Instance.TrackMatchmakingExperienceV1Error();
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "catapult_error", isFinal: true,
                                                           finalState: FinalState.Aborted,
                                                           errorReason: "catapult_session_closed");

            // During gameplay no popup is shown here; HandleEnteredMainMenu shows it once the
            // player reaches the menu, provided the connection is marked closed.
            if (GlobalGameStateClient.Instance.IsInGameplay)
            {
                ReturnPlayerToSplashDueToSessionClosed();
            }
            else
            {
                ShowSessionClosedPopup();
                OnSessionClosed?.Invoke(reason);
            }
        }

        /// <summary>
        /// Leaves gameplay through the graceful disconnect state with the reason set for this case.
        /// </summary>
        private void ReturnPlayerToSplashDueToSessionClosed()
        {
            GlobalGameStateClient.Instance.SwitchToDisconnectingState(EnumDisconnectReasonGraceful.DisconnectedCatapult);
        }

        /// <summary>
        /// Shows the session-closed message for the stored reason, as a login failure when a login
        /// is in progress or as a reload popup otherwise; with no stored reason it only logs.
        /// </summary>
        public void ShowSessionClosedPopup()
        {
            if (SessionClosedInfo == null)
            {
                Debug.LogError("[CatapultServicesManager] SessionClosedInfo is null, unable to show popup");
                return;
            }

            string title = "catapult_session_closing_unknown_title";
            string message = "catapult_session_closing_unknown_message";

            // Only LoggedInElsewhere has its own text; every other reason keeps the generic text.
            if (SessionClosedInfo == SessionClosedReason.LoggedInElsewhere)
            {
                title = "catapult_session_closing_login_elsewhere_title";
                message = "catapult_session_closing_login_elsewhere_message";
            }

            // A login is in progress, so the close becomes that login's failure.
            if (_onLoginFailed != null)
            {
                var error = new SessionClosedException(SessionClosedInfo.Value);
                OnLoginFailed(error, title, message);
            }
            else
            {
                // Marks the connection closed so the main menu reports it again if the player gets
                // there without reconnecting.
                GaveUpTryingToReconnect = true;
                ShowReloadGamePopup(title, message, PopupMessagePriority.ReturnToSplash, false, HandleSessionClosedPopupClosed);
            }
        }

        private void HandleSessionClosedPopupClosed(bool wasOk)
        {
            /* This callback *can* be called after the user has returned
               to the game, and we don't want to reset that flag until the
               reconnect flow has been completed, so we only reset it when
               reconnecting manually within this popup. */
            if (wasOk)
            {
                SessionClosedInfo = null;
            }
        }

        /// <summary>
        /// Runs once the connection waiter completes: it loads the store service, after downloading
        /// and parsing content first when the content version or URL changed, and then finishes the
        /// login. Failures go to OnLoginFailed or OnCmsLoadFailed.
        /// </summary>
        private void HandleConnected()
        {
            // Removing before adding keeps one handler no matter how many logins reach this point.
            _connectionManager.OnConnected -= HandleReconnect;
            _connectionManager.OnConnected += HandleReconnect;

            // The waiter has done its job; disposing it keeps a later state change from calling
            // this method again.
            _connectedSubscription?.Dispose();
            _connectedSubscription = null;

            RuntimeProfiler.Begin<HandleConnected>();
            RuntimeProfiler.End<HandleConnected>();

            string contentVersion = _contentService.ContentVersion;
            string contentUrl = _contentService.ContentUrl;

            // Example: last parse at version "A" with URL "U", and the service reports "A" and
            // "U", so parsing is skipped; a new version or URL, or a cleared last version, parses
            // again.
            if (_lastParsedContentVersion != null && _lastParsedContentVersion == contentVersion && _lastParsedUrlVersion == contentUrl)
            {
                Debug.Log("[CatapultServicesManager] Skip content parsing, content not updated: " + _lastParsedContentVersion);

                RuntimeProfiler.Begin<LoadStoreService>();
                // Even without new content the store service is loaded again for this connection.
                _loadSymStoreServiceSubscription = _gameServices.LoadSymphonyStoreService()
                    .Subscribe((Message _) =>
                    {
                        RuntimeProfiler.End<LoadStoreService>();
                        StartCoroutine(OnLoginSucceededRoutine());
                    },
                    (Exception error) =>
                    {
                        RuntimeProfiler.EndDiscard<LoadStoreService>();
                        OnLoginFailed(error);
                    });
            }
            else
            {
                if (CPUBoost.Instance != null)
                {
                    CPUBoost.Instance.StartFastLoad();
                }

                Debug.Log("[CatapultServicesManager] Loading and parsing content: " + contentVersion);

                RuntimeProfiler.Begin<LoadCmsAndStore>();
                // Runs in order: the cached content JSON, then parsing it into CMS data, then the
                // store service load, with the first error ending the chain.
                _parseCmsContentSubscription = _contentService.LoadCachedContent()
                    .ContinueWith(ParseCMSData)
                    .ContinueWith(_gameServices.LoadSymphonyStoreService())
                    .Subscribe((Message data) =>
                    {
                        RuntimeProfiler.End<LoadCmsAndStore>();
                        Debug.Log("[CatapultServicesManager] CMS data parsed successfully");

                        // Recorded only after parsing and the store load both succeed, so a
                        // failure leads to a full parse on the next connect.
                        _lastParsedContentVersion = contentVersion;
                        _lastParsedUrlVersion = contentUrl;
                        // Cached raw content is dropped after a successful parse, since the parsed
                        // result is what gets used.
                        _contentService.ClearCachedContent();

                        StartCoroutine(OnLoginSucceededRoutine());
                    },
                    (Exception error) =>
                    {
                        RuntimeProfiler.End<LoadCmsAndStore>();
                        OnCmsLoadFailed(error);
                    });
            }
        }

        /// <summary>
        /// Runs the success handling inside a coroutine started from the subscription callback
        /// instead of calling it from within the callback.
        /// </summary>
        private IEnumerator OnLoginSucceededRoutine()
        {
            OnLoginSucceeded();
            yield return null;
        }

        /// <summary>
        /// Turns the content JSON into CMS data and emits one Unit when finished. On combo servers
        /// the JSON is ignored and the routine waits for CMS data loaded elsewhere.
        /// </summary>
        private IObservable<Unit> ParseCMSData(string jsonData)
        {
            if (GlobalGameStateClient.Instance.GameStateView.IsComboServer)
            {
                // Client on combo servers expect CMS to be be available already. The CMS load resource is started
                // much earlier than the request to these servers and we should be able to take advantage of this
                return Observable.FromCoroutine(Debug_WaitForComboServerCMSAvailable);
            }

            // Parsing runs in parallel with CreateCMSData as the factory; its result is replaced
            // by a single Unit so both branches have the same type.
            return CMSLoader.Instance.ParseDataParallel(ClientBuildDetails.Platform, jsonData, CreateCMSData, _contentService.ContentUrl)
                .ContinueWith(Observable.ReturnUnit());
        }

        /// <summary>
        /// Waits frame by frame for CMS data, for up to 15 realtime seconds, and throws when the
        /// time runs out.
        /// </summary>
        private IEnumerator Debug_WaitForComboServerCMSAvailable()
        {
            const float debugCMSTimeout = 15.0f;

            float initialTime = Time.realtimeSinceStartup;

            while (CMSLoader.Instance.CMSData == null && (Time.realtimeSinceStartup - initialTime) < debugCMSTimeout)
            {
                yield return null;
            }

            // The elapsed time is checked again after the loop, so data that arrives before the
            // timeout lets the routine finish normally.
            if ((Time.realtimeSinceStartup - initialTime) >= debugCMSTimeout)
            {
                throw new Exception(
                    $"Unknown CMS load issue. CMS did not fully load in time or at all (hardcoded timeout={debugCMSTimeout:F1})");
            }

            yield return Observable.ReturnUnit().ToYieldInstruction();
        }

        /// <summary>
        /// Factory passed to the CMS parser, which picks the parsing mode from a server-sent client
        /// feature.
        /// </summary>
        private FallGuysCMSData CreateCMSData(Dictionary<string, object> jsonData, Rennelor.Tools.ParsingUtils.ILogger parsingLogger, BaseAsserts parsingAsserts, ParsingUtils.PauseApplicationDelegate pauseDelegate)
        {
            // The feature defaults to false when the server does not send it.
            bool useV2ContentParsing =
                CatapultGatewayConnection.Instance.TryGetClientFeature("UseV2ContentParsing", false);

            return new FallGuysCMSData(jsonData, parsingLogger, parsingAsserts, pauseDelegate, useV2ContentParsing);
        }

        /// <summary>
        /// Completes a successful login: it resets backoff, ends the CPU boost, loads customisation
        /// selections, calls the success callback once, clears both callbacks, and passes the
        /// session token to UGC networking.
        /// </summary>
        private void OnLoginSucceeded()
        {
            // Resetting all three means the next failure is treated as the first one and sets no
            // backoff.
            _lastFailedLoginAttemptError = null;
            _loginBackoffDuration = null;
            _loginBackoffUntil = null;

            if (CPUBoost.Instance != null)
            {
                CPUBoost.Instance.EndFastLoad();
            }

            // Loaded only after content parsing, presumably because selections refer to parsed
            // content; this method is also reached on the path that skips parsing.
            RuntimeProfiler.Begin<LoadCustomisationSelections>();
            _playerProfile.LoadCustomisationSelections();
            RuntimeProfiler.End<LoadCustomisationSelections>();

            if (_onLoginSucceeded != null)
            {
                _onLoginSucceeded();
                _onLoginSucceeded = null;
            }
            else
            {
                Debug.LogError("[CatapultServicesManager] _onLoginSucceeded callback was null, " +
                    "this will likely cause a softlock");
            }

            // Clearing the failure callback marks the login finished for every handler that checks
            // it.
            _onLoginFailed = null;

            // Run after the callbacks, so UGC networking receives the token of the connection that
            // just logged in.
            UGCNetworkAzure.SetSessionToken(CatapultGatewayConnection.Instance.SessionToken);
        }

        /// <summary>
        /// Handles a failure to load or parse content: it builds popup text, lets the content
        /// service react, drops the connection and session, and fails the login.
        /// </summary>
        private void OnCmsLoadFailed(Exception error)
        {
            bool isParsingException = false;
            var debugMessage = "content_parsing_failed_error_description";
            var wrappedError = new CmsParsingFailedException(error);

            // For parser errors the message is localised here with the parser's details appended,
            // which is why localisation is disabled in the OnLoginFailed call below. Other errors
            // keep the key.
            if (error is ParsingException parsingError)
            {
                isParsingException = true;
                debugMessage = _localisedStrings.GetString(debugMessage) + "\n\nDEBUG:\n" + parsingError.UserFriendlyMessage;
            }

            Debug.LogError("[CatapultServicesManager] Failed to load CMS data: " + wrappedError);

            _contentService.OnParseCmsFailed();
            // Clearing the session forces a fresh login and content fetch on the next attempt.
            CatapultGatewayConnection.Instance.DisconnectAndClearSession("ContentParsingFailed", false);
            OnLoginFailed(wrappedError, popupTitle: "content_parsing_failed_error_title",
                          popupMessage: debugMessage, disableMessageLocalisation: isParsingException); 
        }

        /// <summary>
        /// Single exit for failed logins. It cancels pending loads, updates backoff, unwraps fake
        /// and gave-up errors to the original error, picks popup text and type by error kind,
        /// reports genuine failures, calls the failure callback and then clears both callbacks.
        /// </summary>
        private void OnLoginFailed(Exception error,
            string popupTitle = "catapult_login_error_title",
            string popupMessage = "catapult_login_error_description",
            bool disableMessageLocalisation = false,
            UIModalMessage.ModalType popupType = UIModalMessage.ModalType.MT_OK,
            bool disablePopup = false, bool disableTracking = false)
        {
            // Ignore old login profilers started when connection failed permanently
            RuntimeProfiler.Begin<OnLoginFailed>();
            RuntimeProfiler.End<OnLoginFailed>();

            // Stops a content or store chain that might otherwise finish later and report success
            // after this failure.
            _parseCmsContentSubscription?.Dispose();
            _loadSymStoreServiceSubscription?.Dispose();

            // Runs with the wrapped error, so a fake attempt is recognised as a
            // LoginBackoffException before unwrapping.
            UpdateLoginBackoff(error);

            bool isFakeLoginAttempt = error is LoginBackoffException;

            if (isFakeLoginAttempt)
            {
                GDbg.DebugLogWarning("[CatapultServicesManager] Ignore login error below, login backoff was applied");
                // From here on the real earlier error drives the popup, while isFakeLoginAttempt
                // keeps reporting off.
                error = error.InnerException;
            }

            if (CPUBoost.Instance != null)
            {
                CPUBoost.Instance.EndFastLoad();
            }

            Debug.LogWarning("[CatapultServicesManager] Failed to login");

            ErrorPopupInfo errorPopupInfo = null;

            if (error is GaveUpTryingToReconnectException)
            {
                // The gave-up wrapper is only a marker; the inner error chooses the popup below.
                error = error.InnerException;
            }

            if (error is ErrorResultException errorResultException)
            {
                // One specific server code replaces the text with the blocked-new-accounts
                // message.
                if (errorResultException.ServerCode != null && errorResultException.ServerCode.Value == 905000420)
                {
                    popupTitle = "catapult_blocked_new_accounts_title";
                    popupMessage = "catapult_blocked_new_accounts_desc";
                }
            }
            else if (error is EOSException eosException)
            {
                // The EOS result code becomes part of the popup info and picks the message through
                // GetEOSLoginErrorMessage.
                errorPopupInfo = new ErrorPopupInfo(ErrorArea.CatapultEOS, eosException.EOSResult);

                popupTitle = "eos_account_login_error_title";
                popupMessage = GetEOSLoginErrorMessage(errorPopupInfo.Code);

                switch (eosException.EOSResult)
                {
                    // A cancelled EOS login is not tracked and gets its own message.
                    case Epic.OnlineServices.Result.Canceled:
                        disableTracking = true;
                        popupMessage = "eos_account_login_cancelled_message";
                        break;
                    case Epic.OnlineServices.Result.AuthExchangeCodeNotFound:
                    case Epic.OnlineServices.Result.AuthOriginatingExchangeCodeSessionExpired:
                        // Expired or missing exchange codes make the popup blocking, with no
                        // button to close it.
                        popupType = UIModalMessage.ModalType.MT_BLOCKING;
                        break;
                    case Epic.OnlineServices.Result.AuthNoRealId:
                        popupTitle = "real_id_validation_failed_title";
                        popupMessage = "real_id_validation_failed_message";
                        break;
                }

                // Fake attempts repeat an error that was already reported, so they are not sent
                // again.
                if (!isFakeLoginAttempt)
                {
                    FGReporting.SendForFailedEOSRequest("LoginFailed", eosException);
                }
            }
            else if (error is EOSNoExchangeCodeException)
            {
                popupTitle = "eos_account_login_error_title";
                popupMessage = "egs_no_exchange_token_message";
                popupType = UIModalMessage.ModalType.MT_BLOCKING;
            }
            else if (error is ContentVersionsNotSyncedException)
            {
                popupMessage = "The latest content hasn't been downloaded by the game services yet, please try again";
            }

            // Genuine failures are reported; a fake one instead sets the backoff flag on its popup
            // info.
            if (!isFakeLoginAttempt)
            {
                FGReporting.SendReportForFailedRequest("LoginFailed", error);
            }
            else
            {
                if (errorPopupInfo == null)
                {
                    errorPopupInfo = new ErrorPopupInfo(ErrorArea.Client, 0);
                }
                // The flag is set on the EOS info when one exists, otherwise on a new client-area
                // info with code 0.
                errorPopupInfo.Debug_IsBackoff = true;
            }

            if (errorPopupInfo == null)
            {
                errorPopupInfo = new ErrorPopupInfo(ErrorArea.CatapultGeneric, 0);
            }

            errorPopupInfo.Debug_Error = error;

            var splashManager = GlobalGameStateClient.Instance.TryFindMainMenuManager();
            // Example: a failure on the splash screen passes 5 seconds; anywhere else, or with no
            // menu manager, it passes 0.
            float acceptWaitInSecs = splashManager != null && splashManager.IsOnSplashScreen 
                ? AcceptLoginFailedPopupDelayInSecs : 0;

            // Called without a null check, so this method expects a login to be in progress; every
            // caller in this class checks that first, except the connection and content paths
            // started by BeginLogin, which sets the callback.
            _onLoginFailed(error,
                          errorPopupInfo,
                          popupTitle,
                          popupMessage,
                          disableMessageLocalisation,
                          popupType,
                          disablePopup,
                          disableTracking,
                          acceptWaitInSecs);
                                
            // Unregister current loginDelegates
            _onLoginSucceeded = null;
            _onLoginFailed = null;
        }

        /// <summary>
        /// Initialises the analytics service once, using the environment's analytics server and
        /// GatewayConfig, then tracks the device properties event. A missing service, environment
        /// or config only logs, and a later login tries again.
        /// </summary>
        private void InitAnalytics()
        {
            var analyticsService = ServiceLocator.Service<CatapultAnalyticsService>.Get();
            if (analyticsService == null)
            {
                Debug.LogError("[CatapultServicesManager] Unable to init analytics, CatapultAnalyticsService instance doesn't exist");
                return;
            }

            // Already initialised means nothing to do, so calling this on every BeginLogin is
            // cheap.
            if (analyticsService.IsInitialized)
            {
                return;
            }

            if (_servicesEnvironment == null)
            {
                Debug.LogError("[CatapultServicesManager] Unable to init analytics, _servicesEnvironment is null");
                return;
            }

            if (GatewayConfig == null)
            {
                Debug.LogError("[CatapultServicesManager] Unable to init analytics, GatewayConfig is null");
                return;
            }

            RuntimeProfiler.Begin<InitAnalytics>();
            string storedPlayerLoginModel = null;

            // Initialised with a null stored login model.
            analyticsService.Init_ClientOnly(_servicesEnvironment.AnalyticsServer, GatewayConfig, storedPlayerLoginModel);

            CatapultAnalyticsClient.Settings.DevicePropertiesEvent.TrackEvent();

            RuntimeProfiler.End<InitAnalytics>();
        }

        /// <summary>
        /// Attached to the connection manager's OnConnected in HandleConnected and forwards each
        /// connection as OnReconnect.
        /// </summary>
        private void HandleReconnect()
        {
            if (OnReconnect != null)
            {
                OnReconnect();
            }
        }

        /// <summary>
        /// Builds a new gateway config from the loaded environment, build details, the content
        /// branch override and the current language. Callers must load the environment first,
        /// because its server and signature fields are read here.
        /// </summary>
        private CatapultGatewayConnection.Config BuildCatapultConfig()
        {
            // Only EOS sign-in is a primary credential type, which matches the EOS token
            // credential provider used when creating the connection.
            CatapultGatewayConnection.Config config = new CatapultGatewayConnection.Config()
            {
                ClientVersion = ClientBuildDetails.AppVersion,
                ClientVersionSignature = _servicesEnvironment.ClientVersionSignature,
                Platform = ClientBuildDetails.Platform,
                ProtocolVersion = ClientBuildDetails.ProtocolVersion,
                ContentBranchOverride = ContentBranchOverride,
                EventSource = "client",
                LoginServerHost = _servicesEnvironment.LoginServer.ToHttpNetworkHost(),
                GatewayServerHost = _servicesEnvironment.GatewayServer.ToWebSocketNetworkHost(true),

                PrimaryLoginCredentialTypes = new HashSet<string>
                {
                    "EosSignIn",
                },

                ContentUserParameters = new Dictionary<string, string>
                {
                    { "lang", LocalisationUtils.LanguageCode },
                    { "locale", LocalisationUtils.LocaleCode },
                },

                DefaultErrorHandlingPolicyProvider = CreateDefaultErrorHandlingPolicyBuilder,

                ConnectionConfig = CatapultServicesSettings.ConnectionConfig,
                HttpConfig = CatapultServicesSettings.HttpConfig,

                SaveStateStore = CreateSaveStateStore()
            };

            return config;
        }

        /// <summary>
        /// Swaps in content-download text for download failures or cancellations; the title and
        /// message stay unchanged for any other error.
        /// </summary>
        private void CheckExceptionForSpecificPopupText(Exception error, ref string title, ref string message)
        {
            switch (error)
            {
                case GamefuelContentDownloader.DownloadFailedException _:
                case GamefuelContentService.DownloadCancelledException _:
                    title = "content_download_error_title";
                    message = "content_download_error_message";
                    break;
            }
        }

        /// <summary>
        /// Logs each state change and keeps a profiler segment per connection state. Leaving
        /// Disconnected opens a segment for the new state, reaching Connected or Disconnected
        /// closes the previous one, and any other change closes the previous segment and opens the
        /// next.
        /// </summary>
        private void LogStateChange(CatapultGatewayConnection.StateChange stateChange)
        {
            Debug.Log($"[CatapultServicesManager] State changed from '{stateChange.PreviousState}' to " +
                                        $"'{stateChange.NewState}'");

            // Example: Disconnected to X begins "X"; X to Y ends "X" and begins "Y"; Y to
            // Connected ends "Y".
            if (stateChange.PreviousState == CatapultGatewayConnection.State.Disconnected)
            {
                RuntimeProfiler.Begin<LoginState>(stateChange.NewState.ToString());
            }
            else
            {
                switch (stateChange.NewState)
                {
                    // Final states in sequence
                    case CatapultGatewayConnection.State.Disconnected:
                    case CatapultGatewayConnection.State.Connected:
                        RuntimeProfiler.End<LoginState>(stateChange.PreviousState.ToString());
                        break;
                    default:
                        RuntimeProfiler.BeginNext<LoginState, LoginState>(stateChange.PreviousState.ToString(), stateChange.NewState.ToString());
                        break;
                }
            }
        }

        /// <summary>
        /// Starts from the library's default error handling and adds the closed-connection step at
        /// high priority. It is also set as GatewayConfig's default policy provider.
        /// </summary>
        public static ErrorHandlingPolicyConfigBuilder CreateDefaultErrorHandlingPolicyBuilder()
        {
            return ErrorHandlingPolicy.Defaults.CreateDefaultBuilder()
                .AddErrorHandlingStep(new ConnectionIsClosedErrorHandlingStep(), highPriority: true);
        }

        /// <summary>
        /// Builds a policy from the same default builder, so policies created here match the
        /// connection's default.
        /// </summary>
        public static ErrorHandlingPolicy CreateDefaultErrorHandlingPolicy()
        {
            var config = CreateDefaultErrorHandlingPolicyBuilder();
            return ErrorHandlingPolicy.Create(config);
        }

        /// <summary>
        /// Request sender for callers outside this class that need the same error handling as the
        /// connection.
        /// </summary>
        public static IRequestSender CreateDefaultRequestSender()
        {
            return new RequestSenderWithErrorHandling(CreateDefaultErrorHandlingPolicy());
        }

        /// <summary>
        /// Cleanup disposable connections
        /// </summary>
        protected override void OnApplicationQuit()
        {
            // Game services are disposed before the singleton base class runs its own quit
            // handling.
            _gameServices?.Dispose();
            base.OnApplicationQuit();
        }

        /// <summary>
        /// Example: code 42 gives the key "eos_login_error_42" when a localised string exists for
        /// it, and the generic EOS body key otherwise.
        /// </summary>
        private string GetEOSLoginErrorMessage(int errorCode)
        {
            var eosErrorKey = "eos_login_error_" + errorCode;
            return _localisedStrings.ContainsString(eosErrorKey) ? eosErrorKey : "eos_account_login_error_body";
        }

        /// <summary>
        /// Lets debug tools exercise the content-update path without a server notice.
        /// </summary>
        public void Debug_FakeContentUpdateNotification(ContentUpdateNotification notification)
        {
            HandleContentUpdateAvailable(notification);
        }

        private void Debug_DeleteAccount(DebugDeleteCatapultAccountEvent evt)
        {
            StartCoroutine(Debug_UnlinkAccountRoutine());
        }

        /// <summary>
        /// Debug account deletion: it loads the environment if needed, signs in with the local EOS
        /// user's auth token, and runs the delete routine on the global dispatcher. With no EOS
        /// user it shows an error popup and stops.
        /// </summary>
        private IEnumerator Debug_UnlinkAccountRoutine()
        {
            // Load the environment asset if it hasn't been loaded yet
            if (_servicesEnvironment == null)
            {
                yield return LoadServicesEnvironmentRoutine();
            }

            // Generate the AuthToken from EOS to use to make the CC reques
            var eosManager = EOSManager.Instance;
            var userId = eosManager.GetLocalUserId();
            // The EOS user exists only after an earlier login attempt got through EOS sign-in,
            // which the popup text asks the tester to do.
            if (userId == null)
            {
                ModalMessageData popup = new ModalMessageData
                {
                    Title = "Error",
                    Message = "Please make a login attempt (even if you know it'll fail) and try again after." +
                              "\nWe're unable to delete an account until the EOS login section has completed.",
                    ModalType = UIModalMessage.ModalType.MT_OK
                };
                PopupManager.Instance.Show(PopupInteractionType.Error, popup);
                Debug.LogError("[CatapultServicesManager] Invalid EOS User when trying to unlink accounts.");
                yield break;
            }

            // The access token becomes an EosSignIn credential, the same type the gateway config
            // accepts as primary.
            var authToken = eosManager.GetUserAuthTokenForAccountId(eosManager.GetLocalUserId());

            var eosCredential = new LoginCredential
            {
                Value = authToken.Value.AccessToken,
                CredentialTypeId = "EosSignIn"
            };

            var credentialProvider = new BasicCredentialProvider(eosCredential);

            // Builds a config when none exists yet, so this works before any login.
            if (GatewayConfig == null)
            {
                GatewayConfig = BuildCatapultConfig();
            }

            var routine = DebugDeleteAccountLogic.DeleteAccountRoutine(credentialProvider, GatewayConfig);
            // Runs on the global dispatcher rather than this component, so StopAllCoroutines here
            // does not interrupt it.
            MainThreadDispatcher.StartCoroutine(routine);
        }

        /// <summary>
        /// Starts the environment switch as a coroutine, since loading the new environment takes
        /// frames.
        /// </summary>
        private void Debug_ChangeCatapultEnvironment(DebugChangeCatapultEnvironmentEvent evt)
        {
            StartCoroutine(Debug_ChangeCatapultEnvironmentRoutine(evt.Environment));
        }

        /// <summary>
        /// Debug environment switch: it deletes player data, sets the new matchmaking environment,
        /// reloads the environment asset, updates the config and connection, re-initialises
        /// analytics, and offers a reload.
        /// </summary>
        private IEnumerator Debug_ChangeCatapultEnvironmentRoutine(MatchmakingEnvironment environment)
        {
            Debug.LogWarning("=====\n" + 
                "CatapultServicesManager: CATAPULT ENVIRONMENT WAS CHANGED, UNEXPECTED CONSEQUENCES MAY OCCUR!" + 
                "\n=====");

            GlobalDebug.DeletePlayerData();

            GlobalGameStateClient.Instance.SetMatchmakingEnvironment(environment);

            // Resetting both fields makes LoadServicesEnvironmentRoutine load the new environment
            // instead of returning early.
            _servicesEnvironment = null;
            _servicesEnvironmentStatus = ServicesEnvironmentStatus.NotLoaded;

            yield return LoadServicesEnvironmentRoutine();

            // Rebuilt only when a config already existed; otherwise the load above has already
            // built one through SetServicesEnvironment if it succeeded.
            if (GatewayConfig != null)
            {
                GatewayConfig = BuildCatapultConfig();
            }

            if (CatapultGatewayConnection.Instance != null)
            {
                // The live connection disconnects and takes the new config, so its next connection
                // targets the new environment.
                CatapultGatewayConnection.Instance.Debug_DisconnectAndOverrideConfig(GatewayConfig); 
            }

            // Analytics is torn down and initialised again, so events go to the new environment's
            // analytics server.
            var analyticsService = ServiceLocator.Service<CatapultAnalyticsService>.Get();
            if (analyticsService != null)
            {
                analyticsService.Debug_UninitialiseAnalyticsService();
                InitAnalytics();
            }     

            ShowReloadGamePopup("Environment Set",
                $"Environment set to \"{environment}\" and necessary variables cleared"
                    + "\n\n"
                    + "WARNING: Unexpected consequences may occur!\n"
                    + "Make sure to test without this cheat if you encounter something",
                PopupMessagePriority.ReturnToSplash, false);
        }

        /// <summary>
        /// Adds the platform identity using a credential provider from the platform identity
        /// provider, run on the global dispatcher.
        /// </summary>
        private void Debug_AddPlatformIdentity(DebugCatapultAddPlatformIdentityEvent evt)
        {
            LoginCredential.ICredentialProvider credentialProvider = _platformServices.IdentityProvider.CreateCredentialProvider();
            MainThreadDispatcher.StartCoroutine(DebugAddPlatformIdentity.AddPlatformIdentityRoutine(credentialProvider));
        }

        /// <summary>
        /// Forgetting the last parsed version and URL makes the next HandleConnected parse content
        /// again.
        /// </summary>
        private void Debug_FakeCatapultContentUpdate(DebugFakeCatapultContentUpdate evt)
        {
            _lastParsedContentVersion = null;
            _lastParsedUrlVersion = null;
        }

        /// <summary>
        /// Simulates a session close by disconnecting with a SessionClosedException of reason
        /// Unknown.
        /// </summary>
        private void Debug_FakeCatapultSessionClosed(DebugFakeCatapultSessionClosed evt)
        {
            var error = new SessionClosedException(SessionClosedReason.Unknown);
            Debug_DisconnectDueToIssue(error);
        }

        /// <summary>
        /// Simulates a single dropped connection, which the connection manager should treat as a
        /// reconnectable issue.
        /// </summary>
        private void Debug_ForceSingleCatapultDisconnect(DebugForceSingleCatapultDisconnect evt)
        {
            var error = new Exception("DebugForceDisconnect");
            Debug_DisconnectDueToIssue(error);
        }

        /// <summary>
        /// Calls the connection decorator's non-public DisconnectDueToIssue through reflection with
        /// the given error. Any failure, including a missing method, is caught and logged.
        /// </summary>
        private void Debug_DisconnectDueToIssue(Exception ex)
        {
            try
            {
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // Looked up by name each call, with NonPublic and Instance flags matching a
                // private instance method.
                var disconnectDueToMethod = typeof(NetConnectionDecorator).GetMethod("DisconnectDueToIssue", flags);
                var netConnectionDecorator = CatapultGatewayConnection.Instance.GatewayConnection;

                disconnectDueToMethod.Invoke(netConnectionDecorator, new object[] {ex});
            }
            catch (Exception e)
            {
                Debug.LogError("[CatapultServicesManager] Failed to force disconnect: " + e);
            }
        }

        /// <summary>
        /// Disconnects without any popup; setting the flag makes the next main-menu entry report
        /// the closed connection.
        /// </summary>
        private void Debug_ForceCloseConnectionSilently(DebugForceCloseCatapultConnectionSilently evt)
        {
            CatapultGatewayConnection.Instance.Disconnect("CloseConnectionSilently");
            GaveUpTryingToReconnect = true;
        }

        /// <summary>
        /// Passes the event's skill score to the skill score service's debug setter.
        /// </summary>
        private void Debug_SetPlayerSkillScore(SetPlayerSkillScoreEvent evt)
        {
            CatapultServices.Instance.SkillScoreService.DebugChangeSkillScore(evt.SkillScore);
        }

        /// <summary>
        /// Asks the server for a debug string of the requested size to test large responses. It
        /// needs a connected gateway, ignores the response and logs any error.
        /// </summary>
        private void Debug_RequestLargeResponse(DebugRequestLargeCatapultResponseEvent evt)
        {
            var gatewayConnection = CatapultGatewayConnection.Instance.GatewayConnection;

            // Both the missing connection and any state other than Connected stop the request.
            if (gatewayConnection?.Connection == null || gatewayConnection.State != NetConnectionState.Connected)
            {
                Debug.LogError("[CatapultServicesManager] Failed to request large response, not connected");
                return;
            }

            // Uses 1000 bytes per KB: for example 512 KB requests 512000 bytes.
            int largeResponseSizeInBytes = evt.SizeInKB * 1000;
            var request = new GenerateDebugStringCommand()
            {
                Size = largeResponseSizeInBytes
            };

            // Send GenerateDebugStringCommand
            gatewayConnection.Connection.SendRequestAsync(request.ToMessage())
                .Subscribe((Message _) => { },
                (Exception e) =>
                    Debug.LogError("[CatapultServicesManager] Failed to request large response: " + e));
        }
    }
}
