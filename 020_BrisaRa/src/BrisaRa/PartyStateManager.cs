/*
 * Keeps the game's party state in step across a core party service shared by all members and an
 * optional native party service for the local platform. Awake registers the component so the
 * platform layer can hand over its services, and Start subscribes to their events. Update then
 * pumps both services every frame, runs backoff-timed retries to create or join either party, and
 * every few seconds pushes local member data. The core leader writes NativePartyInfo entries into
 * core party data to say who hosts each platform's native party. The native party stores the core
 * party id under "CorePartyId" so native joiners can find the core party.
 */
using MIVAREX.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UniRx;
using UnityEngine;

using FG.Common;
using FG.Common.CMS;
using static FG.Common.PartyService;

using Events;
using static FG.Common.GameStateMachine;
using BrisaRa.CatapultServices;
using BrisaRa.UI;
using FG.Common.Fraggle;
using static BrisaRa.PlatformAccountInfoService;
using static FG.Common.CorePartyInviteHookService;
using Rennelor.Tools.Utils;
using static FG.Common.PlatformServices;
using BrisaRa.UI.Core;
using PlayEveryWare.EpicOnlineServices;

namespace BrisaRa
{
    /// <summary>
    /// Implements both accessor interfaces so PlatformServices can inject the core, native,
    /// invite-hook and voice services through the explicit interface methods further down. A single
    /// live instance is exposed through Instance; the party state itself lives in the PartyDetails
    /// held by Party.
    /// </summary>
    public class PartyStateManager : MonoBehaviour, IPartyPlatformServiceAccessor, IVoicePlatformServiceAccessor
    {
        /// <summary>
        /// Localisation keys used as the default title and message of every join-failure popup when
        /// no more specific key is chosen.
        /// </summary>
        private const string DefaultJoinErrorTitle = "party_join_error_title";
        private const string DefaultJoinErrorDesc = "party_join_error_desc";

        /// <summary>
        /// Keys for core party data and member data. The leader writes the crossplay flag and both
        /// version keys when the party is created, and joiners read them back to decide whether to
        /// leave because of a mismatch.
        /// </summary>
        private const string CorePartyCrossplayMatchmakingEnabledKey = "CrossplayMatchmakingEnabled";
        private const string PartyMemberKeyPlatformId = "PlatformId";
        private const string CorePartyAppVersionKey = "AppVersion";
        private const string CorePartyContentVersionKey = "ContentVersion";

        /// <summary>
        /// Used only to size the native party: native max size = native members + (4 - core
        /// members). With 2 native members in a core party of 3, the native max becomes 2 + 1 = 3.
        /// </summary>
        private const int MaximumNumPartyMembers = 4;

        // NOTE: This abbreviation is used to refer to a native party service, but it may not really be a
        //       native party (service) in the semantic sense. Particularly, it may refer to a "party
        //       co-ordinator service" (e.g., on consoles, a "pseudo party service")
        private string _nativePartyServiceId = "none";

        /// <summary>
        /// Caps the periodic native-to-core join retries at 3. Once the counter reaches 3, the
        /// periodic check stops, and the next core join error falls through to the failure popup
        /// and leaves the native party.
        /// </summary>
        private const int JoinOrCreateCorePartyMaxRetries = 3;
        /// <summary>
        /// Starting delay for the native-to-core join retry. After each retry the delay becomes
        /// retries * 3 seconds, so it grows 1s, 3s, 6s, 9s rather than by a factor.
        /// </summary>
        private const float BaseTimeToRetryJoinCoreParty = 1f;

        /// <summary>
        /// First delay for background core party creation after a failure. Each later background
        /// failure multiplies it by 1.8 up to 60s: 5, 9, 16.2, 29.16, 52.49, then 60 seconds.
        /// </summary>
        private const float BaseTimeToRetryCreateCoreParty = 5f;

        /// <summary>
        /// First delay between periodic attempts to create or join the native party while in a core
        /// party. It grows by 1.8 per attempt up to 30s: 1, 1.8, 3.24, 5.83, 10.5, 18.9, then 30
        /// seconds.
        /// </summary>
        private const float BaseTimeToRetryCreateOrJoinNativeParty = 1f;

        private const float IncreaseRetryCreateCorePartyFactor = 1.8f;
        private const float IncreaseRetryCreateOrJoinNativePartyFactor = 1.8f;

        private const double MaxTimeToRetryCreateCoreParty = 60;
        private const double MaxTimeToRetryCreateOrJoinNativeParty = 30;

        /// <summary>
        /// Update skips the data push and leader checks until this much time has passed since
        /// _lastUpdateTime. That timestamp only moves when UpdateLocalMemberData gets past its
        /// guards, so while the guards fail the later steps run every frame.
        /// </summary>
        private static readonly TimeSpan SendUpdateTimeInterval = TimeSpan.FromSeconds(3);

        /// <summary>
        /// How long a designated native party host has to create its native party before the core
        /// leader may extend the designation or hand it to another member.
        /// </summary>
        private static readonly TimeSpan CoreDesignatedNativePartyLeaderTime = TimeSpan.FromSeconds(60);
        /// <summary>
        /// A designated member holds back from creating a native party when its designation ends
        /// within this window and other members share its native service. This avoids a party that
        /// is about to be reassigned.
        /// </summary>
        private static readonly TimeSpan CoreMemberMinTimeToCreateNativeParty = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Minimum spacing between core create requests. A request that arrives sooner is queued
        /// for now + 4s instead of being dropped, so it still runs later.
        /// </summary>
        private static readonly TimeSpan CoreMinTimeBetweenCreatePartyRequests = TimeSpan.FromSeconds(4);

        /// <summary>
        /// Bounds used by IETryLeavePartyBeforeAction. Every wait there gets the 10s cap, and the
        /// whole sequence takes at least half a second of real time before its callback runs.
        /// </summary>
        private const float MinTimeToWaitToLeaveParty = 0.5f;
        private const float MaxTimeToWaitToLeaveParty = 10f;
        /// <summary>
        /// The core leader rescans the NativePartyInfo entries at most once per second, measured
        /// with Time.time.
        /// </summary>
        private const float CoreLeaderCheckNativePartyInfosFrequencySecs = 1f;

        private bool _changingStatus = false;
        private bool _unlockingLobby = false;

        /// <summary>
        /// Profile read for customisation selections, crossplay graphics settings and voice chat
        /// audio settings. UpdateLocalMemberData does nothing while it is null.
        /// </summary>
        [DefaultToFirstInstance(typeof(PlayerProfile))]
        [SerializeField]
        private PlayerProfile _playerProfile;

        /// <summary>
        /// Set through the accessor interface during Awake. Many code paths dereference the core
        /// service without a null check, so they assume it was supplied.
        /// </summary>
        private PartyPlatformServiceBase _corePartyService;
        private PartyPlatformServiceBase _nativePartyService;
        /// <summary>
        /// Receives requests to send native invites on behalf of the core party. The results are
        /// routed back to it with the same UI event id.
        /// </summary>
        private ICorePartyInviteHookService _corePartyInviteHookService;

        private IPartyNameManager _nameManager;

        /// <summary>
        /// Non-null only between entering a core party (created or joined) and
        /// Core_HandlePartyLeft. Much of the class treats Party == null as "not in a core party"
        /// regardless of what the services report.
        /// </summary>
        private PartyDetails Party { get; set; }
        /// <summary>
        /// Starts at MinValue so the first Update that finds a Party sends member data immediately.
        /// </summary>
        private DateTime _lastUpdateTime = DateTime.MinValue;

        /// <summary>
        /// Kept even when not in a party. It is copied into Party when a party is entered, and it
        /// drives voice enabling and the menu checks.
        /// </summary>
        private MemberGameState _currentGameState;

        /// <summary>
        /// A null value disables the periodic native create-or-join check. DateTime.MinValue forces
        /// it on the next Update, and UtcNow from the error handlers schedules it after the current
        /// backoff delay.
        /// </summary>
        private DateTime? _lastCheckJoinOrCreateNativePartyFromCoreParty = null;
        private TimeSpan _retryJoinCorePartyDelay = TimeSpan.FromSeconds(BaseTimeToRetryJoinCoreParty);
        private TimeSpan _retryCreateOrJoinNativePartyDelay = TimeSpan.FromSeconds(BaseTimeToRetryCreateOrJoinNativeParty);
        /// <summary>
        /// Time.time of the leader's last NativePartyInfo scan, used to throttle that scan to once
        /// per second.
        /// </summary>
        private float _leaderLastCheckNativePartyInfos = 0f;

        /// <summary>
        /// A null value disables the periodic native-to-core join retry. It is set to UtcNow by a
        /// core join error while still in a native party, and by each retry.
        /// </summary>
        private DateTime? _lastCheckJoinCorePartyFromNativeParty = null;
        private int _joinOrCreateCorePartyNumRetries = 0;

        /// <summary>
        /// A null value means no background core creation is scheduled. A create error sets it to
        /// UtcNow and a join failure sets it to MinValue, which makes the very next Update
        /// eligible.
        /// </summary>
        private DateTime? _lastCheckCreateCorePartyBackground = null;
        private TimeSpan _retryCreateCorePartyBackgroundDelay = TimeSpan.FromSeconds(BaseTimeToRetryCreateCoreParty);

        /// <summary>
        /// Guards the all-members-eliminated broadcast so it happens once per game.
        /// GameStartedEvent clears it again.
        /// </summary>
        private bool _areAllMembersEliminatedSent = false;

        /// <summary>
        /// Time of the last core create request that was actually sent. CreateCoreParty compares it
        /// with CoreMinTimeBetweenCreatePartyRequests.
        /// </summary>
        private DateTime? _lastCreateCorePartyRequest = null;

        /// <summary>
        /// When set, a throttled create request is waiting. Core_PeriodicCheckCreateParty fires it
        /// with the stored source once this time passes, and non-queued create requests are ignored
        /// until then.
        /// </summary>
        private DateTime? _queuedCreateCorePartyAt = null;
        private CreatePartySource _queuedCreateCorePartySource;

        /// <summary>
        /// True only while a Manual creation is in flight. The create-failure popup is shown only
        /// when it is set, so background failures stay silent.
        /// </summary>
        private bool _createPartyRequestedByUser = false;

        /// <summary>
        /// Handle of the one-shot DefaultShowSelected subscription made by TryApplyPartyLeaderShow.
        /// It is also deregistered in OnDestroy.
        /// </summary>
        private EventSystem.Handle? _defaultShowSelectedHandle = null;

        /// <summary>
        /// Created lazily on entering the main menu or when the menu is first shown, and cleaned up
        /// in OnDestroy.
        /// </summary>
        private PartyMenuViewModel _partyMenuPanel;

        /// <summary>
        /// Set when the invite flow is triggered, and overwritten by each overlay event to visible
        /// and input-exclusive. While true, TryTriggerCoreInviteFlow does nothing.
        /// </summary>
        private bool _isSocialOverlayOpenOrOpening = false;

        /// <summary>
        /// Last count of core members on the local native service, used to compute the native party
        /// max size.
        /// </summary>
        private int _nativeReservedSlots;

        /// <summary>
        /// Created on first access by MatchmakerHandler.
        /// </summary>
        private IMatchmakingHandler _matchmakingHandler;

        /// <summary>
        /// Holds the subscriptions for remote user info requests. Core_HandlePartyLeft clears it,
        /// which in UniRx disposes any pending requests.
        /// </summary>
        private CompositeDisposable _requestUserInfoSubs = new CompositeDisposable(3);
        /// <summary>
        /// Members whose user info has already been requested, so each member is requested once per
        /// core party.
        /// </summary>
        private HashSet<CrossPlatformMemberID> _requestedUserInfoIds = new HashSet<CrossPlatformMemberID>();
        /// <summary>
        /// Members already reported to the native service. Cleared when either party is left so
        /// they are reported again in the next party.
        /// </summary>
        private HashSet<CrossPlatformMemberID> _notifiedNativeServiceOfMembers = new HashSet<CrossPlatformMemberID>();

        #region Debug
        /// <summary>
        /// Index into the JoinFailedReason values for the popup cycling cheat. It wraps to 0 past
        /// the end.
        /// </summary>
        private int _debugPopUpCount = 0;
        #endregion

        #region Matchmaking

        /// <summary>
        /// Snapshot taken on entering matchmaking: the core party id and the member count. On
        /// returning to the menu it is compared with the current values to choose a cancellation
        /// popup.
        /// </summary>
        private string _matchmakingStartPartyId = null;
        private int _matchmakingStartPartyMembers = 0;

        /// <summary>
        /// Set on entering matchmaking and cleared on game start or on return to the menu, so the
        /// popup logic runs only when matchmaking ended without a game.
        /// </summary>
        private bool _wasPreviouslyInMatchmaking = false;

        /// <summary>
        /// Set by CancelMatchmakingEvent and cleared when matchmaking starts. It stops the "another
        /// player cancelled" popup from showing to the player who cancelled.
        /// </summary>
        private bool _localUserInitiatedCancel = false;

        #endregion

        #region Singleton
        /// <summary>
        /// Assigned in Awake by the first instance. Later copies remove themselves and leave this
        /// unchanged.
        /// </summary>
        public static PartyStateManager Instance { get; private set; }
        #endregion

        /// <summary>
        /// Party id that the game server reported for the local player's tag. It is broadcast
        /// whenever it changes or is cleared.
        /// </summary>
        public string CurrentGameServerPartyId { get; private set; }

        /// <summary>
        /// Null when there is no core service or the party has no crossplay flag in its data. The
        /// mismatch checks treat null as "flag not set" and leave the party.
        /// </summary>
        public bool? PartyIsCrossplayEnabled => _corePartyService?.GetBoolPartyData(CorePartyCrossplayMatchmakingEnabledKey);

        public IMatchmakingHandler MatchmakerHandler
        {
            get
            {
                if (_matchmakingHandler == null)
                {
                    // Added to this GameObject on first access, so the handler shares the
                    // manager's lifetime.
                    _matchmakingHandler = gameObject.AddComponent<FNMMSPartyMatchmakingHandler>();
                }

                return _matchmakingHandler;
            }
        }

        /// <summary>
        /// Returns the cached state even outside a party.
        /// </summary>
        public MemberGameState LocalMemberGameState => _currentGameState;

        /// <summary>
        /// The first instance becomes the singleton and asks PlatformServices for the party and
        /// voice services. A duplicate removes only this component. The name manager is created in
        /// both branches.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                // Another version of this manager exists already, destroy this one and keep the old one. 
                // This can happen when changing android scenes.
                Destroy(this);
            }
            else
            {
                Instance = this;

                var partyPlatformServicesObtainingObject = (IPartyPlatformServiceAccessor)this;
                // The services arrive through the explicit IPartyPlatformServiceAccessor methods
                // below, which fill _corePartyService, _nativePartyService and
                // _corePartyInviteHookService.
                PlatformServices.RetrievePartyPlatformServices(partyPlatformServicesObtainingObject);

                var voiceChatPlatformServicesObtainingObject = (IVoicePlatformServiceAccessor)this;
                // Voice services arrive through RetrieveCoreVoicePlatformService, which sets
                // VoicePartyManager.
                PlatformServices.RetrieveVoicePlatformServices(voiceChatPlatformServicesObtainingObject);
            }

            CreateNameManager();
        }

        /// <summary>
        /// Subscribes to disconnects, game state changes and reload events, then wires up the
        /// services. The core service is set up only if one was injected, while
        /// SetupNativePartyService does its own null check. The invite hook and voice setup run
        /// unconditionally.
        /// </summary>
        private void Start()
        {
            var catapult = CatapultServicesManager.Instance;
            catapult.OnDisconnected += OnDisconnectedFromCatapult;

            GlobalGameStateClient.Instance.OnStateChanged += OnGameStateChanged;

            Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGame);

            if (_corePartyService != null)
            {
                SetupCorePartyService();
            }

            SetupNativePartyService();
            SetupCorePartyInviteHookService();
            SetupCoreVoiceChat();

            Debug_RegisterToCheatEvents();

            Broadcaster.Instance.Register<CrossplayMatchmakingSettingChangedEvent>(OnCrossplayMatchmakingSettingChanged);
            Broadcaster.Instance.Register<SpawnPlayerTagEvent>(CheckForPartyIdFromGameServer);
            // Re-arms the all-eliminated broadcast at the start of each game. Without a party
            // there is nothing to re-arm.
            Broadcaster.Instance.Register<GameStateEvents.GameStartedEvent>((evt) =>
            {
                if (Party != null)
                {
                    _areAllMembersEliminatedSent = false;
                }
            });

            // Matchmaking cancel and overlay events feed the cancellation popup logic and the
            // invite-flow guard.
            Broadcaster.Instance.Register<CancelMatchmakingEvent>(HandleCancelMatchmakingEvent);
            Broadcaster.Instance.Register<OnEOSOverlayChangedEvent>(OnEOSOverlayChange);
        }

        private void OnEOSOverlayChange(OnEOSOverlayChangedEvent evt)
        {
            // Only an overlay that is both visible and input-exclusive counts as open. Any other
            // event clears the flag, including one after TriggerCoreInviteFlow set it.
            _isSocialOverlayOpenOrOpening = evt.isVisible && evt.isInputExclusive;
        }

        /// <summary>
        /// Both services get the same handler set. The core service is given the crossplay query
        /// and the shared join gate, which defers joins while the menu is still booting.
        /// </summary>
        private void SetupCorePartyService()
        {
            _corePartyService.OnPartyCreated += Core_HandlePartyCreated;
            _corePartyService.OnPartyJoined += Core_HandlePartyJoined;
            _corePartyService.OnCreatePartyError += Core_HandleCreatePartyError;
            _corePartyService.OnPartyJoinError += Core_HandlePartyJoinError;
            _corePartyService.OnPartyLeft += Core_HandlePartyLeft;
            _corePartyService.OnPartyDataUpdated += Core_HandlePartyDataWasUpdated;
            _corePartyService.OnPlayerJoinedOrLeft += Core_HandlePlayerJoinedOrLeft;
            _corePartyService.OnRemoteMemberDataUpdated += Core_HandleRemoteMemberDataUpdated;
            _corePartyService.OnInvitationAccepted += Core_HandleInvitationAccepted;
            _corePartyService.OnLeaderChanged += Core_HandleLeaderChanged;
            _corePartyService.OnPartyCreatedRequestedByUser += Core_HandlePartyCreatedRequestedByUser;
            // Passes method groups, so the service queries the live crossplay setting and menu
            // state each time.
            _corePartyService.Setup(IsCrossplayMatchmakingEnabled, Shared_CanJoinPartyInCurrentState);
        }

        /// <summary>
        /// Unsubscribes every handler added in SetupCorePartyService, shuts the service down, then
        /// disposes the voice manager. The core service field itself is left set.
        /// </summary>
        private void DestroyCorePartyService()
        {
            _corePartyService.OnPartyCreated -= Core_HandlePartyCreated;
            _corePartyService.OnPartyJoined -= Core_HandlePartyJoined;
            _corePartyService.OnCreatePartyError -= Core_HandleCreatePartyError;
            _corePartyService.OnPartyJoinError -= Core_HandlePartyJoinError;
            _corePartyService.OnPartyLeft -= Core_HandlePartyLeft;
            _corePartyService.OnPartyDataUpdated -= Core_HandlePartyDataWasUpdated;
            _corePartyService.OnPlayerJoinedOrLeft -= Core_HandlePlayerJoinedOrLeft;
            _corePartyService.OnRemoteMemberDataUpdated -= Core_HandleRemoteMemberDataUpdated;
            _corePartyService.OnInvitationAccepted -= Core_HandleInvitationAccepted;
            _corePartyService.OnLeaderChanged -= Core_HandleLeaderChanged;
            _corePartyService.OnPartyCreatedRequestedByUser -= Core_HandlePartyCreatedRequestedByUser;
            _corePartyService.Shutdown();

            // ClearVoicePartyManager dereferences VoicePartyManager directly, so a voice manager
            // is expected to exist at this point.
            ClearVoicePartyManager();
        }

        /// <summary>
        /// Does nothing when the platform supplied no native service. In that case
        /// _nativePartyServiceId stays "none" and every native path is skipped by its null checks.
        /// </summary>
        private void SetupNativePartyService()
        {
            if (_nativePartyService == null)
            {
                return;
            }

            _nativePartyService.OnPartyCreated += Native_HandlePartyCreated;
            _nativePartyService.OnPartyJoined += Native_HandlePartyJoined;
            _nativePartyService.OnCreatePartyError += Native_HandleCreatePartyError;
            _nativePartyService.OnPartyJoinError += Native_HandlePartyJoinError;
            _nativePartyService.OnPartyLeft += Native_HandlePartyLeft;
            _nativePartyService.OnPartyDataUpdated += Native_HandlePartyDataWasUpdated;
            _nativePartyService.OnPlayerJoinedOrLeft += Native_HandlePlayerJoinedOrLeft;
            _nativePartyService.OnRemoteMemberDataUpdated += Native_HandleRemoteMemberDataUpdated;
            _nativePartyService.OnInvitationAccepted += Native_HandleInvitationAccepted;
            _nativePartyService.OnInvitationReceived += Native_HandleInvitationReceived;
            _nativePartyService.OnSendInviteToPlayerResult += Native_HandleSendInviteToPlayerResult;
            // The native service uses a stricter join gate that also waits while the core service
            // is creating a party.
            _nativePartyService.Setup(IsCrossplayMatchmakingEnabled, Native_CanJoinPartyInCurrentState);
        }

        /// <summary>
        /// After shutdown the field is nulled, so later native-dependent code behaves as if the
        /// platform has no native party.
        /// </summary>
        private void DestroyNativePartyService()
        {
            _nativePartyService.OnPartyCreated -= Native_HandlePartyCreated;
            _nativePartyService.OnPartyJoined -= Native_HandlePartyJoined;
            _nativePartyService.OnCreatePartyError -= Native_HandleCreatePartyError;
            _nativePartyService.OnPartyJoinError -= Native_HandlePartyJoinError;
            _nativePartyService.OnPartyLeft -= Native_HandlePartyLeft;
            _nativePartyService.OnPartyDataUpdated -= Native_HandlePartyDataWasUpdated;
            _nativePartyService.OnPlayerJoinedOrLeft -= Native_HandlePlayerJoinedOrLeft;
            _nativePartyService.OnRemoteMemberDataUpdated -= Native_HandleRemoteMemberDataUpdated;
            _nativePartyService.OnInvitationAccepted -= Native_HandleInvitationAccepted;
            _nativePartyService.OnInvitationReceived -= Native_HandleInvitationReceived;
            _nativePartyService.OnSendInviteToPlayerResult -= Native_HandleSendInviteToPlayerResult;
            _nativePartyService.Shutdown();
            _nativePartyService = null;
        }

        /// <summary>
        /// Init runs before the hook subscription, so native invite requests can only arrive once
        /// the handler is attached.
        /// </summary>
        private void SetupCorePartyInviteHookService()
        {
            _corePartyInviteHookService.Init();
            _corePartyInviteHookService.OnSendNativeInvite += CoreInviteHook_HandleSendNativeInvite;
        }

        /// <summary>
        /// Voice chat is initialised with no room. The RTC room is set up per core party in
        /// Core_SetupVoiceChat.
        /// </summary>
        private void SetupCoreVoiceChat()
        {
            VoicePartyManager.Initialize();
        }

        private void DestroyCorePartyInviteHookService()
        {
            _corePartyInviteHookService.OnSendNativeInvite -= CoreInviteHook_HandleSendNativeInvite;
        }

        /// <summary>
        /// Explicit interface implementations are reachable only through the accessor interface,
        /// which is how Awake hands this object to PlatformServices.
        /// </summary>
        void IPartyPlatformServiceAccessor.RetrieveCorePartyPlatformService(PartyPlatformServiceBase partyPlatformService)
        {
            _corePartyService = partyPlatformService;
        }

        void IPartyPlatformServiceAccessor.RetrieveCorePartyInviteHookService(ICorePartyInviteHookService corePartyInviteHookService)
        {
            _corePartyInviteHookService = corePartyInviteHookService;
        }

        void IPartyPlatformServiceAccessor.RetrieveNativePartyPlatformService(PartyPlatformServiceBase partyPlatformService)
        {
            // A null native service is ignored, leaving the field null and the id at "none".
            if (partyPlatformService == null)
            {
                return;
            }

            _nativePartyService = partyPlatformService;
            // Cached because the debug override can later swap this id for a sentinel without
            // touching the service.
            _nativePartyServiceId = _nativePartyService.PartyServiceId;
        }

        void IVoicePlatformServiceAccessor.RetrieveCoreVoicePlatformService(IVoicePartyManager voicePlatformService)
        {
            VoicePartyManager = voicePlatformService;
        }

        /// <summary>
        /// Disposes and drops the voice manager. Later voice calls in Update and
        /// Core_SetupVoiceChat use null-conditional access, so they become no-ops.
        /// </summary>
        public void ClearVoicePartyManager()
        {
            VoicePartyManager.Dispose();
            VoicePartyManager = null;
        }

        /// <summary>
        /// The same name manager is passed into each new PartyDetails.
        /// </summary>
        private void CreateNameManager()
        {
            _nameManager = new EosPartyNameManager();
        }

        /// <summary>
        /// A successful background creation resets the backoff, so a later failure starts again
        /// from 5 seconds.
        /// </summary>
        private void HandleCorePartyCreatedOnBackground()
        {
            _lastCheckCreateCorePartyBackground = null;
            _retryCreateCorePartyBackgroundDelay = TimeSpan.FromSeconds(BaseTimeToRetryCreateCoreParty);
        }

        /// <summary>
        /// After a user-requested creation, the invite flow is opened now unless the platform
        /// already opened it before creation.
        /// </summary>
        private void HandleCorePartyCreatedManually()
        {
            // If the core party service needs an invite flow before the party is created, the platform layer is responsible for triggering it whenever
            // the user selects to create a party.
            if (_corePartyService.CanTriggerInviteFlowBeforePartyCreated)
            {
                return;
            }

            TriggerCoreInviteFlow();
        }

        /// <summary>
        /// Null-safe cleanup that lets OnEnterMainMenu or ShowPartyMenu rebuild the panel later.
        /// </summary>
        private void CleanupPartyMenuViewModel()
        {
            if (_partyMenuPanel != null)
            {
                _partyMenuPanel.Cleanup();
                _partyMenuPanel = null;
            }
        }

        /// <summary>
        /// Tears down the core service and invite hook first, then the game state subscription,
        /// then the native service if present.
        /// </summary>
        private void OnApplicationQuit()
        {
            DestroyCorePartyService();
            DestroyCorePartyInviteHookService();

            GlobalGameStateClient.Instance.OnStateChanged -= OnGameStateChanged;

            if (_nativePartyService != null)
            {
                DestroyNativePartyService();
            }
        }

        /// <summary>
        /// Deregisters broadcaster subscriptions and the catapult disconnect handler. The catapult
        /// manager may already be gone during teardown, hence its null check.
        /// </summary>
        private void OnDestroy()
        {
            Broadcaster.Instance.Deregister<ReloadGameEvent>(OnReloadGame);

            if(CatapultServicesManager.Instance != null)
            {
                CatapultServicesManager.Instance.OnDisconnected -= OnDisconnectedFromCatapult;
            }
            Broadcaster.Instance.Deregister<CrossplayMatchmakingSettingChangedEvent>(OnCrossplayMatchmakingSettingChanged);
            Broadcaster.Instance.Deregister<SpawnPlayerTagEvent>(CheckForPartyIdFromGameServer);
            // Deregisters the one-shot show selection handle even if it already fired.
            Broadcaster.Instance.Deregister(_defaultShowSelectedHandle);
            Broadcaster.Instance.Deregister<CancelMatchmakingEvent>(HandleCancelMatchmakingEvent);
            Broadcaster.Instance.Deregister<OnEOSOverlayChangedEvent>(OnEOSOverlayChange);
            CleanupPartyMenuViewModel();
        }

        /// <summary>
        /// A disconnect with automatic reconnect keeps the party. Only a final disconnect leaves
        /// both parties.
        /// </summary>
        private void OnDisconnectedFromCatapult(bool willAutoReconnect)
        {
            if (!willAutoReconnect)
            {
                LeaveParty(LeaveReason.LeaderLostConnection);
            }
        }

        /// <summary>
        /// LeaveParty is not called when the reload skips the splash screen.
        /// </summary>
        private void OnReloadGame(ReloadGameEvent evt)
        {
            // If we're reloading without sending players to main menu/splash screen, we don't want to leave party
            if (!evt.SkipSplashScreen)
            {
                LeaveParty(LeaveReason.ReloadingGame);
            }
        }

        /// <summary>
        /// Only the local member's tag carries the party id that matters here. Tags for other
        /// players are ignored.
        /// </summary>
        private void CheckForPartyIdFromGameServer(SpawnPlayerTagEvent evt)
        {
            if (!evt.localMember)
            {
                return;
            }
            Debug.Log($"[{nameof(PartyStateManager)}] Local player party ID: {evt.partyId}");
            // Stored before broadcasting so listeners that read CurrentGameServerPartyId see the
            // new value.
            CurrentGameServerPartyId = evt.partyId;
            Broadcaster.Instance.Broadcast(new PartyIdReceivedFromGameServerEvent(CurrentGameServerPartyId));
        }

        /// <summary>
        /// Broadcasts with a null id so listeners clear their copy too.
        /// </summary>
        public void ClearGameServerPartyID()
        {
            CurrentGameServerPartyId = null;
            Broadcaster.Instance.Broadcast(new PartyIdReceivedFromGameServerEvent(CurrentGameServerPartyId));
        }


        /// <summary>
        /// The order matters. Services are pumped first so their events update Party this frame,
        /// then the two creation retries run while outside a core party, then the throttled data
        /// push and leader checks run while inside one.
        /// </summary>
        private void Update()
        {
            // Tell the platform services to process any protobuf messages and trigger events
            _corePartyService?.OnUpdate();
            _nativePartyService?.OnUpdate();

            // Process requests to join or create the core party from the native party
            if (Party == null && _corePartyService != null && _nativePartyService != null)
            {
                // Only relevant when in a native party but not yet in a core party. The method
                // itself checks whether a retry is scheduled.
                Native_PeriodicMemberCheckToCreateOrJoinCoreParty();
            }

            // Process requests to create the core party after we aren't in one, for example after being disconnected from the party
            if (Party == null && _corePartyService != null && !IsInParty())
            {
                // Runs whenever outside a core party. It fires either a queued create request or a
                // backed-off background creation.
                Core_PeriodicCheckCreateParty();
            }

            // The remaining work needs a party and runs at most every 3 seconds, limited by
            // SendUpdateTimeInterval.
            if (Party == null || DateTime.UtcNow - _lastUpdateTime < SendUpdateTimeInterval)
            {
                return;
            }

            // Send out any local member data changes periodically
            UpdateLocalMemberData();

            // Notify local client and remote clients when all members are eliminated
            if (Party.AreAllMembersEliminated() && !_areAllMembersEliminatedSent)
            {
                // Broadcast at most once per game, thanks to _areAllMembersEliminatedSent.
                Broadcaster.Instance.Broadcast(new Prefab_UI_Spectator_Game_Overlay.AllPartyMembersEliminatedEvent());
                _areAllMembersEliminatedSent = true;
            }

            // Leader checks if players are already in a native party and sets/updates data to allow joining
            if (_corePartyService != null && _nativePartyService != null)
            {
                // Inside the method, only a scheduled, due check acts, and only when not already
                // in or joining a native party.
                Core_PeriodicCheckToCreateOrJoinNativeParty();
            }

            // Leader checks if the NativePartyInfo entries need to be updated
            if (_corePartyService != null)
            {
                // The method returns early unless the local player leads a core party with others.
                Core_LeaderPeriodicCheckNativePartyInfos();
            }

            // Voice is enabled or disabled according to whether the local player is in a menu
            // state.
            VoicePartyManager?.TryEnableVoiceFromGameState(IsLocalPlayerInMenu());
        }

        /// <summary>
        /// Sends the local member's data into the core party. On the first successful call it
        /// initialises the local player with the current state and an id. After that it lets Party
        /// decide what changed: show selection for the leader, customisation for everyone.
        /// </summary>
        private void UpdateLocalMemberData()
        {
            // Ignore requests to update if we're not in a party
            // Ignore if we don't have reference to the player profile to read/compare the member data
            // Ignore if we don't have the all the selections yet, we'll try resending after we do
            if (Party == null ||
                _playerProfile == null ||
                _playerProfile.CustomisationSelections == null)
            {
                return;
            }

            // Runs once per Party. A new PartyDetails is built on every party entry, so each party
            // gets its own initialisation.
            if (!Party.LocalPlayer.Initialized)
            {
                // Broadcast our initial state
                CrossPlatformMemberID localPlayerId;
                // The local id comes from the native service when one exists, otherwise from the
                // Epic Online Services local user id cast through Utf8String.
                if (_nativePartyService != null)
                {
                    localPlayerId = _nativePartyService.GetLocalPlayerId();
                }
                else
                {
                    var eosLocalPlayerId = EOSManager.Instance.GetLocalUserId();
                    localPlayerId = (CrossPlatformMemberID)(Epic.OnlineServices.Utf8String)eosLocalPlayerId;
                }
                Party.InitializeLocalPlayer(_currentGameState, localPlayerId);
            }

            // Leader will broadcast the selected show(s)
            if (IsLocalPlayerPartyLeader())
            {
                // Only the leader's show selection is authoritative. Members read it back in
                // TryApplyPartyLeaderShow.
                Party.LeaderOnly_CheckToSendUpdatedShowSelection();
            }

            Party.CheckToSendUpdatedCustomisationSelections();
            // Reached only when every guard passed. This is what opens the next 3-second window in
            // Update.
            _lastUpdateTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Gate passed to both services. Joining is deferred while the main menu is uninitialised
        /// or on either splash screen. A missing MainMenuManager does not block once the menu is
        /// flagged initialised.
        /// </summary>
        private CanJoinPartyResult Shared_CanJoinPartyInCurrentState()
        {
            MainMenuManager mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();

            if (!MainMenuManager.IsInitialised || (mainMenuManager != null && (mainMenuManager.IsOnSplashScreen || mainMenuManager.IsOnBootSplashScreen)))
            {
                return CanJoinPartyResult.RetryInFewSeconds;
            }

            return CanJoinPartyResult.CanJoin;
        }

        /// <summary>
        /// A native join would otherwise race a core creation in progress, so it is deferred in the
        /// same way as the splash screen case.
        /// </summary>
        private CanJoinPartyResult Native_CanJoinPartyInCurrentState()
        {
            // Check if the core party service is in the process of creating a party
            if (_corePartyService != null && _corePartyService.IsWaitingForPartyCreation)
            {
                return CanJoinPartyResult.RetryInFewSeconds;
            }

            return Shared_CanJoinPartyInCurrentState();
        }

        /// <summary>
        /// Queried live each time, so a settings change is picked up without re-running Setup.
        /// </summary>
        private bool IsCrossplayMatchmakingEnabled()
        {
            return GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled();
        }

        /// <summary>
        /// Returns true when the local crossplay setting disagrees with a crossplay party, either
        /// because the enable prompt was shown or because the killswitch forced a leave. It returns
        /// false when crossplay is on locally, when the party flag is unset (leaves and shows a
        /// popup), or when the party flag is false.
        /// </summary>
        private bool CheckToShowEnableCrossplayPopup()
        {
            if (IsCrossplayMatchmakingEnabled())
            {
                return false;
            }

            // A party without the flag cannot be checked, so the player leaves and the reason is
            // attached to the popup.
            if (PartyIsCrossplayEnabled == null)
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Leaving party because it doesn't have the crossplay matchmaking flag set");
                var crossplayNotSet = LeaveReason.SelfLeaves_Internal_CrossplayNotSet;
                LeaveParty(crossplayNotSet);
                ShowUnableToJoinPartyPopup(DefaultJoinErrorTitle, "party_join_error_crossplay_not_set", new ErrorPopupInfo(crossplayNotSet));
                return false;
            }

            // Party has crossplay matchmaking enabled, but it's disabled locally
            if (PartyIsCrossplayEnabled.Value)
            {
                // We can't enable crossplay if it's killswitched
                if (PlayerTargetSettings.CrossplayMatchmakingEnabled)
                {
                    // The prompt only asks. The party is left or crossplay is enabled later in
                    // OnEnableCrossplayMatchmakingPromptClosed.
                    ShowEnableCrossplayMatchmakingPopup();
                }
                else
                {
                    Debug.LogWarning($"[{nameof(PartyStateManager)}] Leaving party because crossplay matchmaking is enabled but it's killswitched for us");
                    var crossplayKillswitched = LeaveReason.SelfLeaves_Internal_CrossplayKillswitched;
                    LeaveParty(crossplayKillswitched);
                    ShowUnableToJoinPartyPopup(DefaultJoinErrorTitle, "party_join_error_crossplay_killswitched", new ErrorPopupInfo(crossplayKillswitched));
                }
                // Both branches return true. Core_HandlePartyJoined then starts in JoiningParty,
                // and a ready member in Core_HandlePartyDataWasUpdated is moved back to
                // SelectingAnOption.
                return true;
            }

            // Party flag false: a non-crossplay party with crossplay also off locally needs no
            // prompt here. Platform group compatibility is checked separately.
            return false;
        }

        /// <summary>
        /// Captures the state at prompt time so that, if the player accepts, that state is
        /// reapplied and member data is resent.
        /// </summary>
        private void ShowEnableCrossplayMatchmakingPopup()
        {
            MemberGameState previousState = _currentGameState;
            PopupManager.Instance.Show(
                PopupInteractionType.Query,
                new ModalMessageData
                {
                    Title = "party_join_enable_crossplay_title",
                    Message = "party_join_enable_crossplay_message",
                    ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                    OkButtonType = UIModalMessage.OKButtonType.Positive,
                    Priority = PopupMessagePriority.PartyEnableCrossplay,
                    OnCloseButtonPressed = (bool wasOk) => OnEnableCrossplayMatchmakingPromptClosed(wasOk, previousState)
                },
                OnEnableCrossplayMatchmakingPromptFailedToShow);
        }

        /// <summary>
        /// Accepting asks the platform to resolve the crossplay permission. Success enables
        /// crossplay, while NotAllowed, Error and Cancel each leave the party with their own
        /// reason.
        /// </summary>
        private void OnEnableCrossplayMatchmakingPromptClosed(bool wasOk, MemberGameState previousState)
        {
            // Without PlatformServices.Current the prompt result is dropped and the player stays
            // in the party as is.
            if (PlatformServices.Current == null)
            {
                return;
            }
            if (wasOk)
            {
                // Result values other than Success, NotAllowed or Error fall through every branch,
                // which leaves both the party and the setting unchanged.
                PlatformServices.Current?.PlatformInterfaceProvider.CheckAndResolveUserPermission(PlatformPermissions.CrossplayMatchmaking, (result) =>
                {
                    if (result == ResolvePermissionResult.Success)
                    {
                        HandleCrossplayMatchmakingEnabledThroughPrompt(previousState);
                    }
                    else if (result == ResolvePermissionResult.NotAllowed)
                    {
                        Debug.Log($"[{nameof(PartyStateManager)}] Leaving party because user chose not to enable crossplay permission");
                        LeaveParty(LeaveReason.SelfLeaves_Internal_CrossplayOptOut);
                    }
                    else if (result == ResolvePermissionResult.Error)
                    {
                        Debug.Log($"[{nameof(PartyStateManager)}] Leaving party because of error in enabling crossplay permission");
                        LeaveParty(LeaveReason.SelfLeaves_Internal_CrossplayError);
                    }
                });
            }
            else
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Leaving party because user chose not to enable crossplay");
                LeaveParty(LeaveReason.SelfLeaves_Internal_CrossplayOptOut);
            }
        }

        /// <summary>
        /// The setting is saved with the EnabledWhenJoiningParty reason, which
        /// OnCrossplayMatchmakingSettingChanged ignores so members never write the party's
        /// crossplay flag.
        /// </summary>
        private void HandleCrossplayMatchmakingEnabledThroughPrompt(MemberGameState previousState)
        {
            _playerProfile.GraphicsSettings.SetCrossplayMatchmaking(true, CrossplayMatchmakingSettingChangedEvent.Reasons.EnabledWhenJoiningParty);
            _playerProfile.GraphicsSettings.SaveSettings();
            // Send out a game state change just to trigger the matchmaking check
            SetLocalMemberGameState(previousState);
        }

        /// <summary>
        /// Called when the popup manager refuses to show the prompt and passes the popup already on
        /// screen. Only a different popup blocking it causes a leave.
        /// </summary>
        private void OnEnableCrossplayMatchmakingPromptFailedToShow(PopupMessage existingPopup)
        {
            // Same priority means the crossplay prompt is already up, for example from a second
            // party data update right after joining, so the duplicate is dropped.
            if (existingPopup.Priority == PopupMessagePriority.PartyEnableCrossplay)
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Ignoring that we failed to show enable crossplay popup, the same popup is already active. We probably received a party data update straight after joining (steam does this)");
            }
            else
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Leaving party because we were unable to show the prompt to enable crossplay");
                LeaveParty(LeaveReason.SelfLeaves_Internal_CrossplayPopupFailedToShow);
            }
        }

        /// <summary>
        /// Only the leader republishes the flag, and not when the change came from the join prompt.
        /// The flag always mirrors the leader's live setting.
        /// </summary>
        private void OnCrossplayMatchmakingSettingChanged(CrossplayMatchmakingSettingChangedEvent evt)
        {
            // Only the leader broadcasts this update to the party
            if (evt.Reason != CrossplayMatchmakingSettingChangedEvent.Reasons.EnabledWhenJoiningParty &&
                _corePartyService.IsInParty() && _corePartyService.IsPartyLeader())
            {
                bool enableCrossplayMatchmaking = IsCrossplayMatchmakingEnabled();
                _corePartyService.SetBoolPartyData(CorePartyCrossplayMatchmakingEnabledKey, enableCrossplayMatchmaking);
            }
        }

        /// <summary>
        /// Checks run in order: platform group, then app version, then content version. The ||
        /// short-circuits, so the first mismatch leaves, shows its popup, and stops the remaining
        /// checks.
        /// </summary>
        private bool CheckConditionsToLeavePartyDueToMismatch()
        {
            return CheckPartyMismatch(ShouldLeaveNonCrossplayPartyDueToPlatformGroupMismatch) ||
                   (CheckPartyMismatch(ShouldLeavePartyDueToAppVersionMismatch) ||
                    CheckPartyMismatch(ShouldLeavePartyDueToContentVersionMismatch));
        }

        /// <summary>
        /// A check returns null to stay, or a LeaveReason to leave, and always outputs the popup
        /// message key to use.
        /// </summary>
        private delegate LeaveReason? CheckPartyMismatchDelegate(out string popupMessageId);

        /// <summary>
        /// Runs one mismatch check. On a mismatch it leaves both parties and shows the join-error
        /// popup with the message key the check chose.
        /// </summary>
        private bool CheckPartyMismatch(CheckPartyMismatchDelegate checkMismatchDelegate)
        {
            var leaveReason = checkMismatchDelegate(out var popupMessage);
            if (leaveReason == null)
            {
                return false;
            }

            // The leave is requested before the popup, so the popup shows while the services are
            // already leaving.
            LeaveParty(leaveReason.Value);

            ErrorPopupInfo popupInfo = null;
            // The four user-facing mismatch reasons get a plain popup. Every other, internal
            // reason attaches ErrorPopupInfo so its reason is shown with the error.
            if (leaveReason != LeaveReason.SelfLeaves_CrossplayMismatch &&
                leaveReason != LeaveReason.SelfLeaves_ContentVersionMismatch &&
                leaveReason != LeaveReason.SelfLeaves_AppVersionLeaderNewer &&
                leaveReason != LeaveReason.SelfLeaves_AppVersionLeaderOlder)
            {
                popupInfo = new ErrorPopupInfo(leaveReason.Value);
            }
            ShowUnableToJoinPartyPopup(DefaultJoinErrorTitle, popupMessage, popupInfo);

            return true;
        }

        /// <summary>
        /// Decides whether a member must leave a leader whose crossplay is off. The leader stays.
        /// Unset flag, missing leader, missing leader platform and different platform group each
        /// leave; a crossplay party or the same group stays.
        /// </summary>
        private LeaveReason? ShouldLeaveNonCrossplayPartyDueToPlatformGroupMismatch(out string popupMessageId)
        {
            popupMessageId = DefaultJoinErrorDesc;

            // The leader defines the party's platform group, so there is nothing to compare
            // against.
            if (IsLocalPlayerPartyLeader())
            {
                return null;
            }

            if (PartyIsCrossplayEnabled == null)
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Leaving party because it doesn't have the crossplay matchmaking flag set");
                popupMessageId = "party_join_error_crossplay_not_set";
                return LeaveReason.SelfLeaves_Internal_PartyCrossplayNotSet;
            }

            // We only want to prevent joining the party if the leader has crossplay disabled
            if (PartyIsCrossplayEnabled.Value)
            {
                // With crossplay enabled on the party, any platform group may join.
                return null;
            }

            // The leader's member data carries the platform id, so the check cannot run without a
            // known leader.
            CrossPlatformMemberID leaderMemberId = _corePartyService.GetLeaderId();
            if (leaderMemberId == CrossPlatformMemberID.Unknown)
            {
                Debug.LogError($"[{nameof(PartyStateManager)}] Leaving party, no leader was found to check crossplay incompatibility");
                return LeaveReason.SelfLeaves_Internal_CrossplayNoLeaderFound;
            }

            string partyCreatorPlatform = _corePartyService.GetStringPartyMemberData(leaderMemberId, PartyMemberKeyPlatformId);
            if (string.IsNullOrWhiteSpace(partyCreatorPlatform))
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Leaving party leader has no platform id set and crossplay is disabled");
                return LeaveReason.SelfLeaves_Internal_CrossplayLeaderPlatformUnset;
            }

            // Compared against the local platform group. Members in the same group may join a
            // non-crossplay party.
            if (!PlatformUtils.IsSamePlatformGroup(partyCreatorPlatform))
            {
                popupMessageId = "party_join_error_non_crossplay_message";
                return LeaveReason.SelfLeaves_CrossplayMismatch;
            }

            return null;
        }

        /// <summary>
        /// Compares the party's recorded app version with the local one, which may come from a
        /// parseable debug override. Equal stays, newer or older leaves with a direction-specific
        /// message, and any other result leaves as unhandled.
        /// </summary>
        private LeaveReason? ShouldLeavePartyDueToAppVersionMismatch(out string popupMessageId)
        {
            popupMessageId = DefaultJoinErrorDesc;

            // An empty version means the creator never wrote one, so the party cannot be checked
            // and is left.
            string partyCreatorAppVersion = _corePartyService.GetStringPartyData(CorePartyAppVersionKey);
            if (string.IsNullOrWhiteSpace(partyCreatorAppVersion))
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] App version not set on party data!");
                popupMessageId = "party_join_error_appversion_not_set";
                return LeaveReason.SelfLeaves_Internal_AppVersionNotSet;
            }

            // The local version goes through the same debug override that
            // Core_LeaderSetPartyDataOnCreation applies when writing, so test parties compare like
            // with like.
            var localAppVersion = AppVersionUtils.LocalVersion;

            // If a test version string has been set, override the app version used for party test matchmaking purposes.
            if (!string.IsNullOrWhiteSpace(FGDebug.GlobalDebug.PartyTestAppVersionOverride) &&
                AppVersionUtils.TryParseVersion(FGDebug.GlobalDebug.PartyTestAppVersionOverride, out var testVersion))
            {
                localAppVersion = testVersion;
            }

            // Passed through to the comparison, which decides how strictly versions must match.
            var relaxVersionChecks = PlayerTargetSettings.PartiesRelaxAppVersionChecksEnabled;

            // The local version comes first and the party creator's second, so OtherIsNewer means
            // the party leader runs the newer build.
            var comparisonResult = AppVersionUtils.CompareVersionAgainstLocal(localAppVersion, partyCreatorAppVersion, relaxVersionChecks);
            switch (comparisonResult)
            {
                case AppVersionUtils.ComparisonResult.Equal:
                    return null;

                case AppVersionUtils.ComparisonResult.OtherIsNewer:
                    popupMessageId = "party_join_error_appversion_party_is_newer";
                    return LeaveReason.SelfLeaves_AppVersionLeaderNewer;

                case AppVersionUtils.ComparisonResult.OtherIsOlder:
                    popupMessageId = "party_join_error_appversion_party_is_older";
                    return LeaveReason.SelfLeaves_AppVersionLeaderOlder;

                // Any comparison result added later is treated as a mismatch and leaves, rather
                // than staying silently.
                default:
                {
                    Debug.LogError(
                            $"[{nameof(PartyStateManager)}] Unhandled ComparisonResult '{comparisonResult}' when comparing app versions");
                    return LeaveReason.SelfLeaves_Internal_AppVersionUnhandledCase;
                }
            }
        }

        /// <summary>
        /// Content versions must match exactly as strings, for example "12" and "12" stay while
        /// "12" and "12.0" leave. Unlike the app version check, no relaxed comparison is applied.
        /// </summary>
        private LeaveReason? ShouldLeavePartyDueToContentVersionMismatch(out string popupMessageId)
        {
            popupMessageId = DefaultJoinErrorDesc;

            // An empty or whitespace value means the creator wrote no content version, so the
            // party is left.
            string partyCreatorContentVersion = _corePartyService.GetStringPartyData(CorePartyContentVersionKey);
            if (string.IsNullOrWhiteSpace(partyCreatorContentVersion))
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Content version not set on party data!");
                popupMessageId = "party_join_error_contentversion_not_set";
                return LeaveReason.SelfLeaves_Internal_ContentVersionNotSet;
            }

            string localContentVersion = CMSLoader.Instance.CMSData.ContentVersion;

            // The debug flag swaps the local value for a string no party will carry, forcing the
            // mismatch path.
            if (FGDebug.GlobalDebug.PartyTestContentVersionMismatch)
            {
                localContentVersion = "force_mismatch";
            }

            if (partyCreatorContentVersion == localContentVersion)
            {
                return null;
            }

            Debug.LogWarning($"[{nameof(PartyStateManager)}] Content version mismatch: {partyCreatorContentVersion} / {localContentVersion}");

            popupMessageId = "party_join_error_contentversion_mismatch";
            return LeaveReason.SelfLeaves_ContentVersionMismatch;
        }

        /// <summary>
        /// Entry point for the invite button. Inside a party it opens the invite flow. Outside one
        /// it opens the flow early where the platform allows it, then starts a Manual creation
        /// unless a create or join is already running.
        /// </summary>
        public void TryTriggerCoreInviteFlow()
        {
            // Repeated presses while the overlay is opening or open are ignored.
            if (_isSocialOverlayOpenOrOpening) return;
            if (IsInParty())
            {
                // Player is in a party, trigger the invite flow
                TriggerCoreInviteFlow();
            }
            else
            {
                // On platforms that invite before creation, the flow opens here and
                // HandleCorePartyCreatedManually skips opening it again.
                if (_corePartyService.CanTriggerInviteFlowBeforePartyCreated)
                {
                    TriggerCoreInviteFlow();
                }

                // If we're not in a party, try to create one
                if (!IsTryingToCreateParty() && !IsRequestingJoinParty())
                {
                    // Don't add a backoff delay to background core party creation if it failed from the user triggering the invite flow
                    _lastCheckCreateCorePartyBackground = null;
                    _retryCreateCorePartyBackgroundDelay = TimeSpan.FromSeconds(BaseTimeToRetryCreateCoreParty);
                    // Manual creation is throttled like any other request, but its failure shows a
                    // popup because _createPartyRequestedByUser becomes true.
                    CreateCoreParty(CreatePartySource.Manual);
                }
            }
        }

        /// <summary>
        /// Marks the overlay as opening straight away, so further presses are ignored until an
        /// overlay event clears the flag.
        /// </summary>
        private void TriggerCoreInviteFlow()
        {
            _corePartyService.TriggerInviteFlow();
            // Set here rather than waiting for the overlay event, because that event may arrive
            // after more button presses.
            _isSocialOverlayOpenOrOpening = true;
        }

        /// <summary>
        /// Source-specific handling runs first, then a Party is built with its initial state. The
        /// leader writes crossplay and version data, and the state is pushed. Finally, unless a
        /// native launch invite is being joined, the leader checks whether to create a native
        /// party.
        /// </summary>
        private void Core_HandlePartyCreated(CreatePartySource source)
        {
            switch (source)
            {
                case CreatePartySource.Manual:
                    HandleCorePartyCreatedManually();
                    break;
                case CreatePartySource.Background:
                    HandleCorePartyCreatedOnBackground();
                    break;
                // A native-first leader already has its native party, so
                // Core_LeaderCheckToCreateNativeParty below only records its info.
                case CreatePartySource.NativeLeaderRestart:
                    // No extra handling required, the native party create response will check to try create something again
                    break;
                default:
                    Debug.LogError($"[{nameof(PartyStateManager)}] Unhandled CreatePartySource: {source.ToString()}");
                    break;
            }

            Debug.Log($"[{nameof(PartyStateManager)}] Created core party, source: {source}");

            MemberGameState initialGameState = Core_HandlePartyEnteredAndGetInitialState();
            // Must follow Party creation, because members joining later read these keys in the
            // mismatch checks.
            Core_LeaderSetPartyDataOnCreation();

            // Pushes the initial state, and through UpdateLocalMemberData the member data, only if
            // the state differs from what Party holds.
            SetLocalMemberGameState(initialGameState);

            OnPartyCreated?.Invoke(source);

            // A native launch invite takes priority, so the leader does not create a competing
            // native party while joining one.
            if (_nativePartyService != null && _nativePartyService.TryToJoinLaunchInvite())
            {
                GDbg.DebugLog($"[{nameof(PartyStateManager)}] Not checking to create native party as we're in the process of joining one");
            }
            else
            {
                Core_LeaderCheckToCreateNativeParty();
            }
        }

        /// <summary>
        /// Builds Party first, because the mismatch and crossplay checks need it and may leave.
        /// Once compatible, it registers existing members without events, sets local state, raises
        /// OnPartyJoined, raises join events per member, and starts the native party check.
        /// </summary>
        private void Core_HandlePartyJoined()
        {
            Debug.Log($"[{nameof(PartyStateManager)}] Joined core party");

            MemberGameState initialGameState = Core_HandlePartyEnteredAndGetInitialState();

            // A mismatch has already left the party and shown a popup, so the joined flow stops
            // here.
            if (CheckConditionsToLeavePartyDueToMismatch())
            {
                return;
            }

            bool crossplayPopupTriggered = CheckToShowEnableCrossplayPopup();
            if (crossplayPopupTriggered)
            {
                // Keeps the member in JoiningParty while the crossplay prompt is pending.
                // Accepting later reapplies the state captured when the prompt opened.
                initialGameState = MemberGameState.JoiningParty;
            }

            // Check we're still in a party, the checks above leave the party if it is incompatible
            if (Party == null || !_corePartyService.IsInParty())
            {
                return;
            }

            // Add existing remote members
            int numMembers = _corePartyService.GetNumPartyMembers();
            // Existing members are added with dispatchEvent false. Their joined events are raised
            // after OnPartyJoined, so listeners see the party before its members.
            for (int i = 0; i < numMembers; i++)
            {
                CrossPlatformMemberID remoteMemberId = _corePartyService.GetMemberIdByIndex(i);
                // The local member is held in Party.LocalPlayer, so it is skipped here.
                if (!_corePartyService.IsLocalMember(remoteMemberId))
                {
                    AddOrRemovePlayerFromParty(remoteMemberId, RemoteMemberLoginState.LoggedIn, false);
                }
            }

            SetLocalMemberGameState(initialGameState);

            OnPartyJoined?.Invoke();

            // Each pre-existing member also gets a data update, which parses its member data and
            // triggers the leader and native checks for it.
            foreach (var member in Party.RemoteMembers.Values)
            {
                // Let interested parties know about the pre-existing remote members of the party we joined
                OnPlayerJoinedOrLeft?.Invoke(member, RemoteMemberLoginState.LoggedIn);
                Core_HandleRemoteMemberDataUpdated(member.Id);
            }

            // Reads the NativePartyInfo for the local platform and creates or joins the native
            // party that the core leader designated.
            Core_MemberCheckToCreateOrJoinNativeParty();

            // The party menu opens only outside gameplay, the level editor and build mode.
            if (!GlobalGameStateClient.Instance.IsInGameplay &&
                !FraggleCommonManager.Instance.IsInLevelEditor &&
                !FraggleCommonManager.Instance.IsInBuildMode)
            {
                Broadcaster.Instance.Broadcast(new OnEOSNativePopupAccepted());
                ShowPartyMenu();
            }
        }

        /// <summary>
        /// Shared by create and join. It resets native-to-core retries, builds a fresh
        /// PartyDetails, sends initial data, joins voice, and returns the state to publish:
        /// JoiningParty becomes SelectingAnOption, and Matchmaking becomes WaitingForMatchmaking
        /// for non-leaders.
        /// </summary>
        private MemberGameState Core_HandlePartyEnteredAndGetInitialState()
        {
            ResetRetriesToJoinCoreParty();

            // Each party entry replaces Party. The previous one is disposed only in
            // Core_HandlePartyLeft.
            Party = new PartyDetails(_nativePartyServiceId, _corePartyService, _nameManager, _playerProfile);
            UpdateLocalMemberData();
            Core_SetupVoiceChat(_corePartyService.GetLocalPlayerId(), _corePartyService.CurrentPartyId);

            Party.OnMemberNameUpdated += HandleRemoteMemberNameUpdated;

            // Any state other than the two mapped below is published unchanged.
            MemberGameState initialGameState = _currentGameState;
            switch (initialGameState)
            {
                case MemberGameState.JoiningParty:
                    initialGameState = MemberGameState.SelectingAnOption;
                    break;

                // Members cannot start matchmaking themselves, so a member who was matchmaking
                // waits for the leader instead.
                case MemberGameState.Matchmaking:
                    {
                        if (!IsLocalPlayerPartyLeader())
                        {
                            initialGameState = MemberGameState.WaitingForMatchmaking;
                        }
                        break;
                    }
            }

            return initialGameState;
        }

        /// <summary>
        /// Writes the crossplay flag (unless the service already set it during creation) and the
        /// app and content versions. Joiners read these in the mismatch checks.
        /// </summary>
        private void Core_LeaderSetPartyDataOnCreation()
        {
            // As a leader, make sure our party knows if we have crossplay matchmaking enabled
            if (!_corePartyService.CrossplayFlagSetDuringPartyCreation)
            {
                bool enableCrossplayMatchmaking = IsCrossplayMatchmakingEnabled();
                _corePartyService.SetBoolPartyData(CorePartyCrossplayMatchmakingEnabledKey, enableCrossplayMatchmaking);
            }

            // Version numbers are checked by members joining the party
            string appVersion = Application.version;
            // If a test version string has been set, override the app version used for party test matchmaking purposes.
            if (!string.IsNullOrWhiteSpace(FGDebug.GlobalDebug.PartyTestAppVersionOverride))
            {
                appVersion = FGDebug.GlobalDebug.PartyTestAppVersionOverride;
            }
            // Uses the same debug override that ShouldLeavePartyDueToAppVersionMismatch applies
            // locally, so test builds advertise the version they compare with.
            _corePartyService.SetStringPartyData(CorePartyAppVersionKey, appVersion);
            _corePartyService.SetStringPartyData(CorePartyContentVersionKey, CMSLoader.Instance.CMSData.ContentVersion);
        }

        /// <summary>
        /// Joins the voice room named by the core party id, using the talk mode, volume and input
        /// device from the saved audio settings.
        /// </summary>
        private void Core_SetupVoiceChat(CrossPlatformMemberID memberID, string lobbyId)
        {
            // Get Defaults
            VoiceChatTalkMode talkmode = VoiceChatTalkMode.PushToTalk;
            // These defaults are overwritten from the profile before use.
            float volume = 0;
            string inputDevice = null;

            // Use the values from the game save
            talkmode = _playerProfile.AudioSettings.VoiceChatTalkMode;
            volume = _playerProfile.AudioSettings.VoiceChatVolume;
            inputDevice = _playerProfile.AudioSettings.VoiceChatInputDevice;

            // Skipped when no voice manager was supplied or after it was cleared.
            VoicePartyManager?.SetupRTCRoom(lobbyId, memberID, inputDevice, talkmode, volume);
        }

        #region Native Party
        /// <summary>
        /// Checks if the core leader should be creating (and therefore hosting) a native party, and otherwise
        /// sets the native party info for the current native party.
        /// </summary>
        private void Core_LeaderCheckToCreateNativeParty()
        {
            // Both services and a Party are required. Without a native service there is nothing to
            // host.
            if (_nativePartyService == null || Party == null)
            {
                return;
            }

            Debug.Log($"[{nameof(PartyStateManager)}] Leader checking to create or join native party");
            bool isInNativeParty = _nativePartyService.IsInParty();
            // Being a native member while leading the core party conflicts with hosting, so the
            // native party is left first and treated as not joined.
            if (isInNativeParty && !_nativePartyService.IsPartyLeader())
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Leaving native party because we aren't the leader");
                _nativePartyService.LeaveParty(LeaveReason.SelfLeaves_Internal_JoiningNewParty);
                isInNativeParty = false;
            }

            // Creation finishes in Native_HandlePartyCreated, which then records the new native
            // party id.
            if (!isInNativeParty)
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Create native party");
                _nativePartyService.CreateParty(CreatePartySource.Leader);
            }
            else
            {
                // Already leading a native party, so its id is written straight into
                // NativePartyInfo.
                var localMemberId = GetLocalPlayerId();
                Core_LeaderSetNativePartyInfoForCurrentParty(localMemberId);
            }
        }

        /// <summary>
        /// Checks the NativePartyInfo set by the core leader to determine what this native member should do
        /// </summary>
        private void Core_MemberCheckToCreateOrJoinNativeParty()
        {
            // Wrapper that looks up the entry for the local native service id and hands it to the
            // overload below.
            if (_nativePartyService == null || Party == null)
            {
                return;
            }

            var lastNativePartyInfo = Party.TryGetNativePartyInfo(_nativePartyServiceId);
            Core_MemberCheckToCreateOrJoinNativeParty(lastNativePartyInfo);
        }

        /// <summary>
        /// Used by the periodic retry. It creates only while leading the core party and outside a
        /// native party, with the debug flag simulating a create error.
        /// </summary>
        private void Core_LeaderTryToCreateNativeParty()
        {
            bool canCreate = _corePartyService.IsPartyLeader() && !_nativePartyService.IsInParty();
            if (!canCreate)
            {
                return;
            }

            Debug.Log($"[{nameof(PartyStateManager)}] Create native party");
            // The debug flag goes through the real error handler so the retry path can be
            // exercised.
            if (FGDebug.GlobalDebug.DebugForceErrorCreatingNativeParty)
            {
                Native_HandleCreatePartyError(CreatePartySource.Leader, CreateFailedReason.Other, "FORCED ERROR");
            }
            else
            {
                _nativePartyService.CreateParty(CreatePartySource.Leader);
            }
        }

        /// <summary>
        /// Reacts to the NativePartyInfo for the local platform. No entry means wait. Already in
        /// the named party means done. Being the designated host means leave any other native party
        /// and create one. A set id means join it; no id means wait for the host.
        /// </summary>
        private void Core_MemberCheckToCreateOrJoinNativeParty(NativePartyInfo? nativePartyInfoNullable)
        {
            Debug.Log($"[{nameof(PartyStateManager)}] Member checking to create or join native party");

            if (nativePartyInfoNullable == null)
            {
                Debug.Log($"[{nameof(PartyStateManager)}] No info found for a native party for our platform, waiting for core leader to set data");
                return;
            }

            NativePartyInfo nativePartyInfo = nativePartyInfoNullable.Value;
            string nativePartyId = nativePartyInfo.PartyId;
            // Whitespace counts as unset, the same as null.
            bool nativePartyIdSet = !string.IsNullOrWhiteSpace(nativePartyId);

            // Already in native party that was created by the core leader
            if (nativePartyIdSet &&
                _nativePartyService.IsInParty() &&
                _nativePartyService.CurrentPartyId == nativePartyId)
            {
                return;
            }

            // Create a native party if we're the designated member
            if (nativePartyInfo.LeaderId == _corePartyService.GetLocalPlayerId())
            {
                // A designated host must lead a new native party, so any current membership is
                // dropped first.
                if (_nativePartyService.IsInParty())
                {
                    Debug.Log($"[{nameof(PartyStateManager)}] Leaving native party to create one instead");
                    _nativePartyService.LeaveParty(LeaveReason.SelfLeaves_Internal_JoiningNewParty);
                }

                Debug.Log($"[{nameof(PartyStateManager)}] Create native party");

                // Creation is skipped only when the designation is about to expire and others
                // could take it over.
                bool shouldCreate = true;
                // Don't create the native party if the designation is close to expiring and other members share our native party service
                DateTime utcNow = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();
                // With expiry at T+30s and server time T+26s, 26 + 5 >= 30, so creation is skipped
                // if another member shares the service. A null expiry never skips.
                if (nativePartyInfo.LeaderExpiresAt != null &&
                    utcNow + CoreMemberMinTimeToCreateNativeParty >= nativePartyInfo.LeaderExpiresAt)
                {
                    // Includes the local member's service in the count. A count of 1 means nobody
                    // else could take over, so creating is still worthwhile.
                    int numMembersWithPartyService = Party.GetNumMembersWithNativePartyServiceId(_nativePartyServiceId);
                    bool isOnlyMemberLeaderWithNativePartyService = numMembersWithPartyService <= 1;
                    if (!isOnlyMemberLeaderWithNativePartyService)
                    {
                        Debug.Log($"[{nameof(PartyStateManager)}] We are the leader in the NativePartyInfo but this already has or is close to expiring and there's other players with the same party platform service, not creating a native party");
                        shouldCreate = false;
                    }
                }

                if (shouldCreate)
                {
                    Debug.Log($"[{nameof(PartyStateManager)}] Create native party");

                    if (FGDebug.GlobalDebug.DebugForceErrorCreatingNativeParty)
                    {
                        Native_HandleCreatePartyError(CreatePartySource.Leader, CreateFailedReason.Other, "FORCED ERROR");
                    }
                    else
                    {
                        _nativePartyService.CreateParty(CreatePartySource.Leader);
                    }
                }
            }
            // Otherwise, we should try joining a party setup by the designated core leader
            else if (nativePartyIdSet)
            {
                if (FGDebug.GlobalDebug.DebugForceErrorJoiningNativePartyFromCoreParty)
                {
                    // A numeric id is bumped by one, for example 1000 becomes 1001, so the join
                    // targets a party that is not there. Non-numeric ids are replaced outright.
                    if (ulong.TryParse(nativePartyId, out ulong numericalId))
                    {
                        // Increment id by one to force client to leave/reenter to create a new id
                        nativePartyId = (numericalId + 1).ToString();
                    }
                    else
                    {
                        nativePartyId = "FORCING ERRORS";
                    }
                }

                Debug.Log($"[{nameof(PartyStateManager)}] Found a native party set on core party data, trying to join it now");
                // The join result arrives in Native_HandlePartyJoined, which checks the id against
                // NativePartyInfo, or in Native_HandlePartyJoinError.
                _nativePartyService.JoinPartyWithId(nativePartyId);
            }
            // Otherwise, wait for the designated core leader to setup a party
            else
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Found native party info but no id was set, waiting for it to be created");
            }
        }

        /// <summary>
        /// Some platforms don't update data quickly enough or don't have a native party, so regularly ping the services
        /// to try and join or create a party until we find that we're in a native party.
        /// </summary>
        private void Core_PeriodicCheckToCreateOrJoinNativeParty()
        {
            // Runs only in a core party that is not being left, with a check scheduled, and while
            // not in, joining or creating a native party. Scheduling comes from error handlers or
            // ForceCreateOrJoinNativePartyCheckNextUpdate.
            if (!_corePartyService.IsInParty() ||
                _corePartyService.IsRequestingLeaveParty ||
                Party == null ||
                _lastCheckJoinOrCreateNativePartyFromCoreParty == null ||
                _nativePartyService.IsInParty() ||
                _nativePartyService.IsRequestingJoinParty ||
                _nativePartyService.IsWaitingForPartyCreation)
            {
                return;
            }

            // Nullable DateTime arithmetic. The timestamp is known to be non-null here because of
            // the guard above.
            if ((DateTime.UtcNow - _lastCheckJoinOrCreateNativePartyFromCoreParty) < _retryCreateOrJoinNativePartyDelay)
            {
                return;
            }

            // The timestamp is refreshed and the delay grows before acting, so a synchronous
            // failure waits for the longer delay. For example, a 3.24s delay becomes 5.83s.
            _lastCheckJoinOrCreateNativePartyFromCoreParty = DateTime.UtcNow;
            double seconds = _retryCreateOrJoinNativePartyDelay.TotalSeconds;
            seconds = Math.Min(seconds * IncreaseRetryCreateOrJoinNativePartyFactor, MaxTimeToRetryCreateOrJoinNativeParty);
            _retryCreateOrJoinNativePartyDelay = TimeSpan.FromSeconds(seconds);


            // The core leader may only create, while members follow the designation in
            // NativePartyInfo.
            if (_corePartyService.IsPartyLeader())
            {
                Core_LeaderTryToCreateNativeParty();
            }
            else
            {
                Core_MemberCheckToCreateOrJoinNativeParty();
            }
        }

        /// <summary>
        /// The core leader updates native party infos itself to avoid race conditions as other clients may attempt
        /// updates pre-leader update causing the party to hang forever, e.g. leader updates info, member overrides as leader, leader updates data to same as local data, member never gets the update
        /// </summary>
        private void Core_LeaderPeriodicCheckNativePartyInfos()
        {
            // Only the leader of a core party with others manages designations. A solo leader has
            // nobody to designate.
            if (!IsInPartyWithOthers() || !_corePartyService.IsPartyLeader())
            {
                return;
            }

            // Uses Time.time because this is a local throttle, while designation expiry uses
            // server time.
            if (Time.time - _leaderLastCheckNativePartyInfos < CoreLeaderCheckNativePartyInfosFrequencySecs)
            {
                return;
            }
            _leaderLastCheckNativePartyInfos = Time.time;

            // Server time is used because LeaderExpiresAt values are compared on every client.
            var utcNow = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();
            // Every platform whose party service supports native parties gets its entry checked,
            // not only the leader's own platform.
            foreach (string nativePartyServiceId in PartyService.PartyServiceIdsWithNativeParty)
            {
                Core_LeaderCheckNativePartyInfo(nativePartyServiceId, utcNow);
            }

            // Debug version to force party updates to target an invalid native party service
            if (CanNativePartyServiceCreateParty(DebugGui_OverrideNativePartyServiceId))
            {
                // The debug sentinel id is checked too, but only when it maps to a native service
                // that can create parties.
                Core_LeaderCheckNativePartyInfo(DebugGui_OverrideNativePartyServiceId, utcNow);
            }
        }

        /// <summary>
        /// Repairs one stale NativePartyInfo entry. Entries that are missing, already have a party
        /// id, or are not yet expired are left alone. An expired one is reassigned to another
        /// eligible member, cleared if its leader is unknown or gone, or extended by 60s otherwise.
        /// </summary>
        private void Core_LeaderCheckNativePartyInfo(string partyServiceId, DateTime utcNow)
        {
            NativePartyInfo? nativePartyInfoNullable = Party.TryGetNativePartyInfo(partyServiceId);
            // Ignore missing entries or those that already have a party id, we're counting that as fully setup
            if (nativePartyInfoNullable == null || !string.IsNullOrWhiteSpace(nativePartyInfoNullable.Value.PartyId))
            {
                return;
            }

            // Check if the leader needs to be refreshed
            if (utcNow < nativePartyInfoNullable.Value.LeaderExpiresAt)
            {
                // A null LeaderExpiresAt makes this comparison false, so an entry with no party id
                // and no expiry is treated as expired.
                return;
            }

            var currentLeader = nativePartyInfoNullable.Value.LeaderId;

            // Party picks an eligible member on that native service, if any.
            var memberToCreateNativeParty = Party.LeaderOnly_TryGetMemberToCreateNativeParty(partyServiceId);
            // Reassigning to the same leader would change nothing, so that case falls through to
            // the checks below.
            if (memberToCreateNativeParty != null && memberToCreateNativeParty.Id != currentLeader)
            {
                Debug.Log($"[{nameof(PartyStateManager)}] {partyServiceId} - Timed out waiting for designated leader, designating another member as leader");
                Core_LeaderSetNativePartyInfoWithLeader(memberToCreateNativeParty.Id, partyServiceId);
            }
            else if (currentLeader == CrossPlatformMemberID.Unknown || !Party.RemoteMembers.ContainsKey(currentLeader))
            {
                Debug.Log($"[{nameof(PartyStateManager)}] {partyServiceId} - Invalid leader id found in NativePartyInfo and no other members have the same party service, clearing NativePartyInfo");
                // Clearing the entry lets Core_LeaderCheckPlayerNativePartyStatus designate afresh
                // when a suitable member's data next arrives.
                Party.LeaderOnly_SetNativePartyInfo(partyServiceId, null);
            }
            else
            {
                // Extend leader timeout if remote leader expiry time timed out but no one else has the correct platform set
                Debug.Log($"[{nameof(PartyStateManager)}] {partyServiceId} - Extending leader timeout, no other members have the same party service");
                var newNativePartyInfo = nativePartyInfoNullable.Value;
                // Only the expiry moves, for example from T to T+60s, so the same member keeps the
                // designation.
                newNativePartyInfo.LeaderExpiresAt = utcNow + CoreDesignatedNativePartyLeaderTime;
                Party.LeaderOnly_SetNativePartyInfo(partyServiceId,  newNativePartyInfo);
            }
        }

        /// <summary>
        /// Clears the user-request flag once the service reports that a user-requested creation
        /// happened.
        /// </summary>
        private void Core_HandlePartyCreatedRequestedByUser()
        {
            _createPartyRequestedByUser = false;
        }
        #endregion

        #region Core Party Regular Flow
        /// <summary>
        /// Retries joining the core party named in native party data. Each retry waits the current
        /// delay, then sets it to retries * 3 seconds: 3s, 6s, 9s. After 3 retries nothing more
        /// happens here.
        /// </summary>
        private void Native_PeriodicMemberCheckToCreateOrJoinCoreParty()
        {
            // Only process retries if we're in a native party but not in a core party or requesting to join or create one
            if (!_nativePartyService.IsInParty() ||
                Party != null ||
                _lastCheckJoinCorePartyFromNativeParty == null ||
                _corePartyService.IsInParty() ||
                _corePartyService.IsRequestingJoinParty ||
                _corePartyService.IsWaitingForPartyCreation)
            {
                // The delay only runs once a core join error has set
                // _lastCheckJoinCorePartyFromNativeParty, so this loop starts only after a
                // failure.
                return;
            }

            if ((DateTime.UtcNow - _lastCheckJoinCorePartyFromNativeParty) < _retryJoinCorePartyDelay)
            {
                return;
            }

            Debug.Log($"[{nameof(PartyStateManager)}] Periodic check to join/create native party is running");
            // At the cap the timestamp stays set but nothing is attempted. The next join error
            // then takes the failure path in Core_HandlePartyJoinError.
            if (_joinOrCreateCorePartyNumRetries < JoinOrCreateCorePartyMaxRetries)
            {
                _lastCheckJoinCorePartyFromNativeParty = DateTime.UtcNow;
                _joinOrCreateCorePartyNumRetries++;
                // Set before the attempt, so a synchronous error schedules the next retry with the
                // new delay.
                _retryJoinCorePartyDelay = TimeSpan.FromSeconds(_joinOrCreateCorePartyNumRetries * 3);

                Native_CheckToJoinCorePartyFromNativePartyData();
            }
        }

        /// <summary>
        /// Called on every party entry, leave and invite. It brings the native-to-core retries back
        /// to zero attempts, a 1s delay, and nothing scheduled.
        /// </summary>
        private void ResetRetriesToJoinCoreParty()
        {
            _joinOrCreateCorePartyNumRetries = 0;
            _lastCheckJoinCorePartyFromNativeParty = null;
            _retryJoinCorePartyDelay = TimeSpan.FromSeconds(BaseTimeToRetryJoinCoreParty);
        }
        #endregion

        /// <summary>
        /// Ignored outside a party. For members it refreshes local native info, rechecks the
        /// platform group, reacts to the crossplay flag, applies the leader's shows, and follows
        /// native designations. The leader only raises OnPartyDataUpdated, like everyone.
        /// </summary>
        private void Core_HandlePartyDataWasUpdated()
        {
            // Ignore cases where we don't care about the updated party info
            if (Party == null || !_corePartyService.IsInParty())
            {
                Debug.Log($"[{nameof(PartyStateManager)}] OnPartyDataUpdated but not in party");
                return;
            }

            // The leader changes NativePartyInfo itself in its periodic scan, so only members
            // react to it here.
            if (!_corePartyService.IsPartyLeader())
            {
                // Leader will update native party info, see Core_LeaderPeriodicCheckNativePartyInfos
                if (CanNativePartyServiceCreateParty(_nativePartyServiceId))
                {
                    // Only for native services that support parties. Other platforms have no entry
                    // to refresh.
                    Party.MemberOnly_UpdateNativePartyInfoForLocalPlatform();
                }

                // Skipped while already leaving. Otherwise a mismatch would leave and show the
                // popup a second time.
                if (!_corePartyService.IsRequestingLeaveParty && CheckPartyMismatch(ShouldLeaveNonCrossplayPartyDueToPlatformGroupMismatch))
                {
                    return;
                }

                bool crossplayPopupTriggered = CheckToShowEnableCrossplayPopup();
                // A ready member is moved back to SelectingAnOption while the crossplay prompt is
                // pending.
                if (crossplayPopupTriggered && Party != null && IsLocalPlayerReady())
                {
                    SetLocalMemberGameState(MemberGameState.SelectingAnOption);
                }

                // Applies the leader's show selection now, or once the shows manager reports a
                // default show.
                TryApplyPartyLeaderShow();

                Core_MemberCheckToCreateOrJoinNativeParty();
            }

            OnPartyDataUpdated?.Invoke();
        }

        /// <summary>
        /// Events from the service are forwarded to listeners, unlike the initial add in
        /// Core_HandlePartyJoined.
        /// </summary>
        private void Core_HandlePlayerJoinedOrLeft(CrossPlatformMemberID memberId, RemoteMemberLoginState loginState)
        {
            AddOrRemovePlayerFromParty(memberId, loginState, true);
        }

        /// <summary>
        /// Adds or removes a remote member in Party. It raises the join or leave event only when
        /// Party reports an actual change and dispatchEvent is set. Removals also make the leader
        /// fix that member's native designation, and make the native leader resize the native
        /// party.
        /// </summary>
        private void AddOrRemovePlayerFromParty(CrossPlatformMemberID memberId, RemoteMemberLoginState loginState, bool dispatchEvent)
        {
            if (Party == null)
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Login state updated but not in party");
                return;
            }

            // No member collection means nothing to update.
            if(Party.RemoteMembers == null)
            {
                return;
            }

            // Any login state other than LoggedIn counts as leaving.
            if (loginState == RemoteMemberLoginState.LoggedIn)
            {
                // Only dispatch external event if member is added
                var addedMember = Party.CheckToAddRemotePlayer(memberId);
                if (addedMember != null && dispatchEvent)
                {
                    OnPlayerJoinedOrLeft?.Invoke(addedMember, RemoteMemberLoginState.LoggedIn);
                }
            }
            else
            {
                // Null means the member was not known, so no event is raised and no designation is
                // touched.
                var removedMember = Party.CheckToRemoveRemotePlayer(memberId);
                if (removedMember != null)
                {
                    // A departing member might have been a designated native host, so the leader
                    // reassigns or clears that entry.
                    if (_corePartyService.IsPartyLeader())
                    {
                        Core_LeaderMemberLeftCheckToUpdateNativePartyInfo(removedMember);
                    }

                    if (dispatchEvent)
                    {
                        OnPlayerJoinedOrLeft?.Invoke(removedMember, RemoteMemberLoginState.LoggedOut);
                    }
                }

                // Runs even if the member was unknown, so the native max size follows the core
                // member count.
                if (_nativePartyService != null &&
                    _nativePartyService.IsInParty() &&
                    IsLocalPlayerNativePartyLeader())
                {
                    UpdateNativePartyMaxSize();
                }
            }
        }

        /// <summary>
        /// Re-reads a remote member from core data. The leader may designate a native host or
        /// record its native party id, user info is requested once, the native leader resizes the
        /// native party, and listeners get OnMemberDetailsUpdated.
        /// </summary>
        private void Core_HandleRemoteMemberDataUpdated(CrossPlatformMemberID memberId)
        {
            if (Party == null)
            {
                Debug.Log($"[{nameof(PartyStateManager)}] OnRemoteMemberDataUpdated but not in party");
                return;
            }

            var updatedMember = Party.UpdateRemotePlayerFromData(memberId);
            if (updatedMember == null)
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Remote member data was updated but didn't find member details");
            }
            else
            {
                // Only the core leader writes NativePartyInfo, based on what the member reported
                // about its native party.
                if (IsLocalPlayerPartyLeader())
                {
                    Core_LeaderCheckPlayerNativePartyStatus(updatedMember);
                }

                // The first call requests platform user info. Later calls notify the native
                // service once the account id is known.
                Core_CheckToRequestUserInfo(updatedMember);

                // Only the native party leader updates the max size, see method for explanation
                if (IsLocalPlayerNativePartyLeader())
                {
                    Core_CheckUpdateNativePartyMaxSizeOnMemberDataUpdated(updatedMember);
                }

                // Raised after the leader checks and the resize, so listeners see the member as it
                // was just parsed.
                OnMemberDetailsUpdated?.Invoke(updatedMember);
            }
        }

        /// <summary>
        /// Requests the member's platform user info once, when both platform id and provided
        /// account id are present. Later calls only try to notify the native service. The casts
        /// assume Party produces PartyMember instances.
        /// </summary>
        private void Core_CheckToRequestUserInfo(IPartyMember remoteMember)
        {
            PartyMember member = (PartyMember) remoteMember;
            string platformAccountIdAsString = (string) member.InternalProvidedPlatformAccountId;

            // We can only request user info if we have the platform id & platform account id
            if (string.IsNullOrWhiteSpace(remoteMember.PlatformId) || string.IsNullOrWhiteSpace(platformAccountIdAsString))
            {
                // Without both values there is nothing to look up. A later data update retries.
                return;
            }

            //Request only once
            if (!_requestedUserInfoIds.Contains(remoteMember.Id))
            {
                // Recorded before subscribing, so a failed request is not retried within this core
                // party.
                _requestedUserInfoIds.Add(remoteMember.Id);
                var accountId = (CrossPlatformMemberID) platformAccountIdAsString;
                // Errors are swallowed. On success the account id is stored and the native service
                // is notified.
                var userStatsSub = PlatformAccountInfoService.RequestUserInfo(remoteMember, accountId)
                    .Subscribe(info => HandleUserAccountPlatformInfoRetrieved(remoteMember, info), _ => { });
                // Kept so leaving the party disposes any request still in flight.
                _requestUserInfoSubs.Add(userStatsSub);
            }
            else
            {
                // Notify the native party service of the core member if we haven't yet
                CheckToNotifyNativePartyOfCoreMember(remoteMember);
            }
        }

        /// <summary>
        /// Stores the looked-up account id on the member, then notifies the native service and
        /// listeners. Both need the account id.
        /// </summary>
        private void HandleUserAccountPlatformInfoRetrieved(IPartyMember member, AccountInfo info)
        {
            var internalMember = (PartyMember) member;
            internalMember.PlatformAccountId = (CrossPlatformMemberID)info.AccountID;
            CheckToNotifyNativePartyOfCoreMember(member);
            OnMemberDetailsUpdated?.Invoke(member);
        }

        /// <summary>
        /// Reports a core member to the native service once per native party, and only when in a
        /// native party with the member's platform id and account id known.
        /// </summary>
        private void CheckToNotifyNativePartyOfCoreMember(IPartyMember member)
        {
            // Only notify the native party service once we have an account id and haven't already notified
            if (_nativePartyService == null ||
                !_nativePartyService.IsInParty() ||
                string.IsNullOrWhiteSpace(member.PlatformId) ||
                member.PlatformAccountId == CrossPlatformMemberID.Unknown ||
                _notifiedNativeServiceOfMembers.Contains(member.Id))
            {
                return;
            }

            _nativePartyService.OnCorePartyMemberJoined(member);
            // Recorded after the call. The set is cleared when either party is left, so members
            // are reported again for a new party.
            _notifiedNativeServiceOfMembers.Add(member.Id);
        }

        private void Core_HandleLeaderChanged(CrossPlatformMemberID newLeaderId)
        {
            OnPartyLeaderChanged?.Invoke(newLeaderId);
        }

        /// <summary>
        /// Accepting a core invite while in a native party leaves both, so neither party is carried
        /// into the new one. Without a native party nothing is left here.
        /// </summary>
        private void Core_HandleInvitationAccepted(string partyID)
        {
            if (_nativePartyService?.IsInParty() ?? false)
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Core invite accepted, leaving both parties");

                LeaveParty(LeaveReason.SelfLeaves_Internal_JoiningNewParty);
            }
        }

        /// <summary>
        /// The core leader tracks one remote member's native party state. The first member on a new
        /// native service becomes its host. For the designated host, a party id in its member data
        /// is copied into NativePartyInfo, and a cleared id restarts the 60s window.
        /// </summary>
        private void Core_LeaderCheckPlayerNativePartyStatus(IPartyMember remoteMember)
        {
            var remoteNativePartyServiceId = remoteMember.NativePartyServiceId;

            // Members without a native service id may still set one in a later update, which
            // triggers this check again.
            if(string.IsNullOrWhiteSpace(remoteNativePartyServiceId))
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Remote player is in party with no NativePartyServiceId set, hopefully they'll set it later");
                return;
            }

            // The leader's own platform is managed by Core_LeaderCheckToCreateNativeParty.
            // Services that are unset, "none" or unable to host are skipped.
            if (remoteNativePartyServiceId == _nativePartyServiceId ||
                !PartyDetails.IsNativePartyServiceIdSetAndNotNone(remoteNativePartyServiceId) ||
                !CanNativePartyServiceCreateParty(remoteNativePartyServiceId))
            {
                return;
            }

            var nativePartyInfoNullable = Party.TryGetNativePartyInfo(remoteNativePartyServiceId);
            // No NativePartyInfo exists for this platform yet, designate this member
            if (nativePartyInfoNullable == null)
            {
                // The first eligible member to report on a platform becomes its designated host,
                // with 60s to create the party.
                Core_LeaderSetNativePartyInfoWithLeader(remoteMember.Id, remoteNativePartyServiceId);
                return;
            }

            // This member isn't the designated native leader
            if (nativePartyInfoNullable.Value.LeaderId != remoteMember.Id)
            {
                // Only the designated host's member data can change the entry.
                return;
            }

            NativePartyInfo nativePartyInfo = nativePartyInfoNullable.Value;
            string partyIdSetOnMemberData = Party.TryGetNativePartyIdFromMemberData(remoteNativePartyServiceId, remoteMember.Id);
            // No id on the host's member data means it is not in a native party, or has left the
            // one it created.
            if (string.IsNullOrWhiteSpace(partyIdSetOnMemberData))
            {
                // Nothing was recorded before either, so there is nothing to clear.
                if (string.IsNullOrWhiteSpace(nativePartyInfo.PartyId))
                {
                    return;
                }

                // The host left its native party, so the id is cleared and the host gets a fresh
                // 60s window.
                DateTime utcNow = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();
                nativePartyInfo.PartyId = null;
                nativePartyInfo.LeaderExpiresAt = utcNow + CoreDesignatedNativePartyLeaderTime;
                Party.LeaderOnly_SetNativePartyInfo(remoteNativePartyServiceId, nativePartyInfo);
            }
            // If the native member is in a platform specific party, store that value as the native party id
            else
            {
                if (nativePartyInfo.PartyId == partyIdSetOnMemberData)
                {
                    return;
                }

                // The expiry is cleared once the party exists. Core_LeaderCheckNativePartyInfo
                // skips entries with a party id, so this designation no longer expires.
                nativePartyInfo.PartyId = partyIdSetOnMemberData;
                nativePartyInfo.LeaderExpiresAt = null;
                Party.LeaderOnly_SetNativePartyInfo(remoteNativePartyServiceId, nativePartyInfo);
            }
        }

        /// <summary>
        /// When the departing member was the designated host, the leader hands the designation to
        /// another member on that service with a fresh 60s window, or removes the entry if none
        /// remain.
        /// </summary>
        private void Core_LeaderMemberLeftCheckToUpdateNativePartyInfo(IPartyMember member)
        {
            var remoteNativePartyServiceId = member.NativePartyServiceId;

            // Entries for other services, or hosted by someone else, stay as they are.
            var nativePartyInfoNullable = Party.TryGetNativePartyInfo(remoteNativePartyServiceId);
            if (nativePartyInfoNullable == null || nativePartyInfoNullable.Value.LeaderId != member.Id)
            {
                return;
            }

            var memberToCreateNativeParty = Party.LeaderOnly_TryGetMemberToCreateNativeParty(remoteNativePartyServiceId);
            if (memberToCreateNativeParty != null)
            {
                // Designate another member with the same native party service as the leader
                DateTime utcNow = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();
                var nativePartyInfo = new NativePartyInfo
                {
                    LeaderId = memberToCreateNativeParty.Id,
                    LeaderExpiresAt = utcNow + CoreDesignatedNativePartyLeaderTime
                };
                Party.LeaderOnly_SetNativePartyInfo(remoteNativePartyServiceId, nativePartyInfo);
            }
            else
            {
                Party.LeaderOnly_SetNativePartyInfo(remoteNativePartyServiceId, null);
            }
        }

        // Platforms may have a max size limit, so we reserve slots based on the number of native players in the party +
        // the number of missing core party members.
        // Only the leader does this to avoid a race condition where multiple members
        // request new sizes based on their view and different max size values are sent back to different players.
        private void Core_CheckUpdateNativePartyMaxSizeOnMemberDataUpdated(IPartyMember remoteMember)
        {
            // Only members that report a native service id cause a resize. The native service must
            // exist to be resized.
            var remoteNativePartyServiceId = remoteMember.NativePartyServiceId;
            if(_nativePartyService == null)
            {
                return;
            }
            if(string.IsNullOrWhiteSpace(remoteNativePartyServiceId))
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Remote player is in party with no NativePartyServiceId set, hopefully they'll set it later");
                return;
            }

            // Recomputed from the whole party rather than from this member.
            UpdateNativePartyMaxSize();
        }

        /// <summary>
        /// Handles a failed core creation. It shows a popup only for user requests, raises
        /// OnCreatePartyFailed, and schedules the background retry with backoff: manual failures
        /// keep the current delay, background failures grow it by 1.8, for example 5s then 9s.
        /// </summary>
        private void Core_HandleCreatePartyError(CreatePartySource source, CreateFailedReason reason, string error, ErrorPopupInfo errorInfo = null)
        {
            Debug.LogWarning($"[{nameof(PartyStateManager)}] Failed to create a core party");
            // Must run before the flag below is cleared, because the popup checks that flag.
            ShowFailedToCreatePartyPopup(reason, errorInfo);
            _createPartyRequestedByUser = false;
            OnCreatePartyFailed?.Invoke(source, reason, error, errorInfo);

            // Use a larger delay when triggering retries in background method with an exponential back off
            // so as to not bombard services with continuous failing attempts.
            var seconds = _retryCreateCorePartyBackgroundDelay.TotalSeconds;
            // A non-null timestamp means a background attempt was already running, so the delay
            // grows. TryTriggerCoreInviteFlow nulls it first, so a manual failure does not
            // increase it.
            if (_lastCheckCreateCorePartyBackground != null)
            {
                seconds = Math.Min(seconds * IncreaseRetryCreateCorePartyFactor, MaxTimeToRetryCreateCoreParty);
                _retryCreateCorePartyBackgroundDelay = TimeSpan.FromSeconds(seconds);
            }

            // Starts the wait that Core_PeriodicCheckCreateParty compares against the delay.
            _lastCheckCreateCorePartyBackground = DateTime.UtcNow;
            Debug.Log($"[{nameof(PartyStateManager)}] Scheduling attempt to create a core party in {seconds:0.00}secs");
        }

        /// <summary>
        /// Handles a failed core join. Already being in the party rebuilds Party if needed. While
        /// in a native party with retries left, another retry is scheduled quietly. Otherwise
        /// retries reset, a popup is shown, the native party is left, and background creation
        /// starts next frame.
        /// </summary>
        private void Core_HandlePartyJoinError(JoinFailedReason reason, string error, ErrorPopupInfo errorInfo = null)
        {
            Debug.LogWarning($"[{nameof(PartyStateManager)}] Failed to join the core party");

            if (reason == JoinFailedReason.AlreadyInThisParty)
            {
                // If the platform services say we're in a party but our cached values don't, we need to fix the cached values
                if (Party == null)
                {
                    Debug.LogWarning($"[{nameof(PartyStateManager)}] Join error reason was AlreadyInThisParty but Party is null, reinitialising party data cache");
                    // The service says the party was joined but no Party exists, so the joined
                    // flow runs to rebuild it.
                    Core_HandlePartyJoined();
                }
                return;
            }

            // While still in a native party, retry joining the core party from the native party data
            bool isInNativeParty = (_nativePartyService?.IsInParty() ?? false) &&
                                   !(_nativePartyService?.IsRequestingLeaveParty ?? false);
            // Joins that come from native party data get up to 3 silent retries before the error
            // reaches the user.
            if (isInNativeParty && _joinOrCreateCorePartyNumRetries < JoinOrCreateCorePartyMaxRetries)
            {
                _lastCheckJoinCorePartyFromNativeParty = DateTime.UtcNow;
                return;
            }

            ResetRetriesToJoinCoreParty();
            ShowFailedToJoinPartyPopup(reason, errorInfo);
            OnPartyJoinFailed?.Invoke(reason, error, errorInfo);

            // The native party pointed at a core party that cannot be joined, so staying in it
            // serves no purpose.
            if (isInNativeParty)
            {
                _nativePartyService.LeaveParty(LeaveReason.SelfLeaves_Internal_NativePartyPartyPlatformFailure);
            }

            // Setting this to its minimum value will prompt a new core party creation attempt the next frame
            _lastCheckCreateCorePartyBackground = DateTime.MinValue;
        }

        /// <summary>
        /// Disposes Party and clears per-party caches and retry state. It drops cached party names,
        /// leaves any native party, and starts a new solo core party unless a create or join is
        /// running or the leave was one that expects something else to follow.
        /// </summary>
        private void Core_HandlePartyLeft(LeaveReason reason)
        {
            if (Party != null)
            {
                Party.OnMemberNameUpdated -= HandleRemoteMemberNameUpdated;
                // The handler is removed first so the disposed party cannot raise name updates.
                Party.Dispose();
            }

            Party = null;
            // Clear disposes any user info requests still pending for the old party.
            _requestUserInfoSubs.Clear();
            _requestedUserInfoIds.Clear();
            _notifiedNativeServiceOfMembers.Clear();
            _lastCheckJoinOrCreateNativePartyFromCoreParty = null;
            _retryCreateOrJoinNativePartyDelay = TimeSpan.FromSeconds(BaseTimeToRetryCreateOrJoinNativeParty);
            ResetRetriesToJoinCoreParty();

            if (PlatformServices.Current != null && PlatformServices.Current.PlayerDetailsService != null)
            {
                // Clear out cached player details that came from the party data
                PlatformServices.Current.PlayerDetailsService.ClearEntries(PlayerDetailsService.NameSource.Party);
            }

            // Both parties are kept together, so losing the core party also ends the native one.
            if (_nativePartyService?.IsInParty() ?? false)
            {
                _nativePartyService?.LeaveParty(LeaveReason.SelfLeaves_Internal_OriginalPartyPartyFinished);
            }

            // Restart creating parties after leaving one
            if (!IsTryingToCreateParty() &&
                !IsRequestingJoinParty() &&
                reason != LeaveReason.SelfLeaves_Internal_JoiningNewParty &&
                reason != LeaveReason.LeaderDisbandsAndChangesParty &&
                reason != LeaveReason.SelfLeaves_Internal_RestartIdlePartyOnMainMenu &&
                reason != LeaveReason.SelfLeaves_Internal_SwitchToSolo &&
                reason != LeaveReason.SelfLeaves_ToPrivateLobby
                )
            {
                // TryToCreateCoreParty skips creation while the splash screen is showing.
                TryToCreateCoreParty();
            }

            // Raised last, after all state is reset, so listeners see the manager outside any
            // party.
            OnPartyLeft?.Invoke(reason);
        }

        /// <summary>
        /// Fires a due queued create with its saved source, bypassing the duplicate guard.
        /// Otherwise it fires a background create once the backoff has elapsed. Either way the
        /// creation only happens when CanCreateParty passes.
        /// </summary>
        private void Core_PeriodicCheckCreateParty()
        {
            // Ignore requests where we don't have any backoff delay and haven't just failed to create a core party
            bool backgroundCreate = _queuedCreateCorePartyAt == null;
            // A queued request keeps the source it was queued with, for example Manual. Background
            // retries always use Background.
            CreatePartySource source = backgroundCreate ? CreatePartySource.Background : _queuedCreateCorePartySource;

            if (_queuedCreateCorePartyAt != null)
            {
                // While the queue time is in the future, background retries are not considered at
                // all.
                if (DateTime.UtcNow < _queuedCreateCorePartyAt)
                {
                    return;
                }
            }
            else
            {
                // A null timestamp means nothing is scheduled. MinValue is always due.
                if (_lastCheckCreateCorePartyBackground == null ||
                    (DateTime.UtcNow - _lastCheckCreateCorePartyBackground) < _retryCreateCorePartyBackgroundDelay)
                {
                    return;
                }
            }

            // If creation is not allowed, a queued request stays queued and is retried every frame
            // once due.
            if (CanCreateParty())
            {
                if (backgroundCreate)
                {
                    // Restarting the wait before the request means a failure lets
                    // Core_HandleCreatePartyError grow the delay.
                    _lastCheckCreateCorePartyBackground = DateTime.UtcNow;
                }

                CreateCoreParty(source, !backgroundCreate);
            }
        }

        /// <summary>
        /// Parties must be enabled in target settings. The player must be outside any party, create
        /// or join, private lobby mode, the level editor and any catapult lobby.
        /// </summary>
        private bool CanCreateParty()
        {
            // The lobby check treats a missing catapult instance or lobby service as "not in a
            // lobby".
            return PlayerTargetSettings.PartiesEnabled &&
                        !IsInParty() &&
                        !IsTryingToCreateParty() &&
                        !IsRequestingJoinParty() &&
                        ShowsManager.Instance.SelectedGameMode != ShowsManager.GameMode.PrivateLobby &&
                        !FraggleCommonManager.Instance.IsInLevelEditor &&
                        CatapultServices.CatapultServices.Instance?.LobbyService?.IsInLobby != true;
        }

        /// <summary>
        /// Builds the party menu panel hidden on first entry, then starts a background core party
        /// if one can be created.
        /// </summary>
        public void OnEnterMainMenu()
        {
            if (_partyMenuPanel == null)
            {
                InitializePartyMenuPanel(false);
            }

            if (!CanCreateParty())
            {
                return;
            }

            Debug.Log($"[{nameof(PartyStateManager)}] Attempting to create core party after returning to main menu");
            // Goes through the throttle like any other request, so a recent attempt queues this
            // one.
            CreateCoreParty(CreatePartySource.Background);
        }

        /// <summary>
        /// Sends a core create request, rate-limited to one per 4s. If the last request was at t=0
        /// and a new one arrives at t=1, it is queued for t=5. While queued, only the queued
        /// attempt itself gets through.
        /// </summary>
        private void CreateCoreParty(CreatePartySource source, bool isQueuedAttempt=false)
        {
            if (FGDebug.GlobalDebug.DebugForceErrorCreatingCoreParty)
            {
                Core_HandleCreatePartyError(source, CreateFailedReason.Other, "Force party creation fails cheat activated");
                return;
            }

            // Avoids stacking requests. The first queued source wins.
            if (!isQueuedAttempt && _queuedCreateCorePartyAt != null)
            {
                GDbg.DebugLogWarning($"[{nameof(PartyStateManager)}] Ignoring request to create party, we're already waiting to create one");
                return;
            }

            // Nullable comparison. No previous request means no throttling.
            if (_lastCreateCorePartyRequest != null && DateTime.UtcNow < _lastCreateCorePartyRequest + CoreMinTimeBetweenCreatePartyRequests)
            {
                // Queue another invoke of this request for later, so we always finish requests if they fail to trigger due to time limits
                GDbg.DebugLogWarning($"[{nameof(PartyStateManager)}] Queueing request to create party until later, we don't want to spam requests");
                // The queue time counts from now, not from the last request, so a queued request
                // waits the full 4s.
                _queuedCreateCorePartyAt = DateTime.UtcNow + CoreMinTimeBetweenCreatePartyRequests;
                _queuedCreateCorePartySource = source;
                return;
            }

            GDbg.DebugLog($"[{nameof(PartyStateManager)}] Creating core party, source: {source}");

            // Only Manual requests make a later failure visible to the user.
            _createPartyRequestedByUser = source == CreatePartySource.Manual ? true : false;

            // The timestamp and queue are updated after the call, so a synchronous error callback
            // still sees the old queue state.
            _corePartyService.CreateParty(source);
            _lastCreateCorePartyRequest = DateTime.UtcNow;
            _queuedCreateCorePartyAt = null;
        }

        /// <summary>
        /// Designates a member as native host for a service, with 60s to create its party. No party
        /// id is set yet.
        /// </summary>
        private void Core_LeaderSetNativePartyInfoWithLeader(CrossPlatformMemberID memberId, string remoteNativePartyServiceId)
        {
            DateTime utcNow = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();
            var nativePartyInfo = new NativePartyInfo { LeaderId = memberId, LeaderExpiresAt = utcNow + CoreDesignatedNativePartyLeaderTime };
            Party.LeaderOnly_SetNativePartyInfo(remoteNativePartyServiceId, nativePartyInfo);
        }

        /// <summary>
        /// Called when the local player hosts the native party. It stores the core party id in
        /// native data for native joiners and records this native party in NativePartyInfo with no
        /// expiry.
        /// </summary>
        private void Core_LeaderSetNativePartyInfoForCurrentParty(CrossPlatformMemberID leaderId)
        {
            _nativePartyService.SetStringPartyData("CorePartyId", _corePartyService.CurrentPartyId);
            var nativePartyInfo = new NativePartyInfo
            {
                LeaderId = leaderId,
                LeaderExpiresAt = null,
                PartyId = _nativePartyService.CurrentPartyId,
            };
            Party.LeaderOnly_SetNativePartyInfo(_nativePartyServiceId, nativePartyInfo);
        }

        /// <summary>
        /// Name updates outside a party, or for members not ready for display, are not forwarded.
        /// </summary>
        private void HandleRemoteMemberNameUpdated(IPartyMember member)
        {
            if (!IsInParty())
            {
                return;
            }

            if (member.CanDisplayInMenu)
            {
                OnMemberDetailsUpdated?.Invoke(member);
            }
        }

        /// <summary>
        /// After native creation, a native-first start with no core party creates the core party
        /// next, under the NativeLeaderRestart source. Otherwise the new native party is checked
        /// against the designation.
        /// </summary>
        private void Native_HandlePartyCreated(CreatePartySource source)
        {
            Debug.Log($"[{nameof(PartyStateManager)}] Native party created");
            Native_HandlePartyEntered();
            if (source == CreatePartySource.Native && !IsInParty())
            {
                // Create the core party after the native party
                CreateCoreParty(CreatePartySource.NativeLeaderRestart);
            }
            else
            {
                // Confirms the local player may host and publishes both party ids.
                Native_LeaderCheckCurrentNativeParty();
            }
        }

        /// <summary>
        /// Checks the joined native party is the designated one, then follows its CorePartyId into
        /// the core party.
        /// </summary>
        private void Native_HandlePartyJoined()
        {
            Debug.Log($"[{nameof(PartyStateManager)}] Joined native party as member");
            Native_HandlePartyEntered();
            Native_MemberCheckCurrentNativeParty();
        }

        /// <summary>
        /// Shared by create and join. It stops the periodic native check, resets its backoff, and
        /// passes known remote members to the native service.
        /// </summary>
        private void Native_HandlePartyEntered()
        {
            _lastCheckJoinOrCreateNativePartyFromCoreParty = null;
            _retryCreateOrJoinNativePartyDelay = TimeSpan.FromSeconds(BaseTimeToRetryCreateOrJoinNativeParty);

            // Only members with a platform id and a known account id are passed on and marked as
            // notified.
            if(IsInParty() && Party.RemoteMembers.Count > 0)
            {
                List<IPartyMember> remoteMembers = Party.RemoteMembers.Values.ToList();
                // Iterates backwards so RemoveAt does not shift entries that have not been visited
                // yet.
                for(int i = remoteMembers.Count-1; i >= 0; i--)
                {
                    var member = remoteMembers[i];
                    // Only proceed if the member has been setup from data and we have a cached platform account id
                    if(member.PlatformId == null || member.PlatformAccountId == CrossPlatformMemberID.Unknown)
                    {
                        remoteMembers.RemoveAt(i);
                        continue;
                    }

                    // Marked as notified here, so CheckToNotifyNativePartyOfCoreMember does not
                    // report them a second time.
                    _notifiedNativeServiceOfMembers.Add(member.Id);
                }

                // Some platforms (e.g. Steam) don't know about who's in a native party on join
                _nativePartyService.OnNotifyExistingCorePartyMembers(remoteMembers);
            }

            // Entering a native party ends any native-to-core retry sequence that was running.
            ResetRetriesToJoinCoreParty();
        }

        /// <summary>
        /// Validates a newly led native party. Without a core party both parties are left. A
        /// non-designated host leaves the native party and rechecks. Otherwise it publishes
        /// CorePartyId, records the native id (core leader) or puts it in member data (designated
        /// member), and resizes.
        /// </summary>
        private void Native_LeaderCheckCurrentNativeParty()
        {
            if (Party == null || !_corePartyService.IsInParty())
            {
                LeaveParty(LeaveReason.SelfLeaves_Internal_CouldBeNativePartyPlatformFailure);
                return;
            }

            // Check if we're the core leader or the designated native leader
            bool isLocalNativePartyLeader = _corePartyService.IsPartyLeader();
            // The core leader counts as native host whatever NativePartyInfo says.
            if (!isLocalNativePartyLeader)
            {
                var lastNativePartyInfo = Party.TryGetNativePartyInfo(_nativePartyServiceId);
                // A designation for someone else, or none, means this native party must not be
                // kept.
                if (lastNativePartyInfo == null || lastNativePartyInfo.Value.LeaderId != _corePartyService.GetLocalPlayerId())
                {
                    _nativePartyService.LeaveParty(LeaveReason.SelfLeaves_Internal_WasntNativePartyLeader);
                    ForceCreateOrJoinNativePartyCheckNextUpdate();
                    return;
                }
            }

            // Native joiners read this key in Native_CheckToJoinCorePartyFromNativePartyData to
            // find the core party.
            _nativePartyService.SetStringPartyData("CorePartyId", _corePartyService.CurrentPartyId);

            if (isLocalNativePartyLeader)
            {
                var localMemberId = GetLocalPlayerId();
                Core_LeaderSetNativePartyInfoForCurrentParty(localMemberId);
            }
            else
            {
                // A designated member cannot write NativePartyInfo. The core leader copies the id
                // from member data in Core_LeaderCheckPlayerNativePartyStatus.
                Party.MemberOnly_SetNativePartyIdForCurrentParty(_nativePartyService.CurrentPartyId);
            }

            // The host sizes the native party so core members can still fit.
            UpdateNativePartyMaxSize();
        }

        /// <summary>
        /// Validates a joined native party. Inside a core party it must match the designated id, or
        /// it is left and rechecked. Then the retry counter is reset and the core party from native
        /// data is joined.
        /// </summary>
        private void Native_MemberCheckCurrentNativeParty()
        {
            // Outside a core party, any native party is accepted and used to find the core party.
            if (_corePartyService.IsInParty())
            {
                var lastNativePartyInfo = Party.TryGetNativePartyInfo(_nativePartyServiceId);
                if (lastNativePartyInfo == null ||
                    lastNativePartyInfo.Value.PartyId != _nativePartyService.CurrentPartyId)
                {
                    _nativePartyService.LeaveParty(LeaveReason.SelfLeaves_Internal_WasntNativePartyDesignatedParty);
                    ForceCreateOrJoinNativePartyCheckNextUpdate();
                    return;
                }
            }

            // Even if we aren't missing party details, we may need to join/leave the core party and have retries
            _joinOrCreateCorePartyNumRetries = 0;

            // Joins the core party named in native data, or reports PartyIdNotFound through the
            // core join error path.
            Native_CheckToJoinCorePartyFromNativePartyData();
        }

        /// <summary>
        /// A missing CorePartyId becomes a core join error, which lets Core_HandlePartyJoinError
        /// schedule retries while in the native party.
        /// </summary>
        private void Native_CheckToJoinCorePartyFromNativePartyData()
        {
            string partyId = _nativePartyService.GetStringPartyData("CorePartyId");
            if (string.IsNullOrWhiteSpace(partyId))
            {
                JoinFailedReason reason = JoinFailedReason.PartyIdNotFound;
                ErrorPopupInfo errorInfo = new ErrorPopupInfo(reason);
                Core_HandlePartyJoinError(reason, "CorePartyIdNotSetInNativePartyData", errorInfo);
                return;
            }

            // An outstanding core request will produce its own callback, so another one is not
            // started.
            if (_corePartyService.IsRequestingJoinParty || _corePartyService.IsWaitingForPartyCreation)
            {
                return;
            }

            // Joins only when outside a core party or in a different one. Being in the named party
            // already is a no-op.
            if (!_corePartyService.IsInParty() || _corePartyService.CurrentPartyId != partyId)
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Found core party id {partyId} on native party data, trying to join it now");
                if (FGDebug.GlobalDebug.DebugForceErrorJoiningCorePartyFromNativeParty)
                {
                    Core_HandlePartyJoinError(JoinFailedReason.Unknown, "FORCED ERROR");
                    return;
                }
                _corePartyService.JoinPartyWithId(partyId);
            }
        }

        /// <summary>
        /// Outside a core party the error is shown directly. Inside one, an existing native party
        /// is rechecked as leader or member. Otherwise the periodic native check is scheduled after
        /// the current delay.
        /// </summary>
        private void Native_HandleCreatePartyError(CreatePartySource source, CreateFailedReason reason, string error, ErrorPopupInfo errorInfo = null)
        {
            // Only this path shows a popup. The create-failure popup still requires a
            // user-requested creation.
            if (!_corePartyService.IsInParty())
            {
                ShowFailedToCreatePartyPopup(reason, errorInfo);
                return;
            }

            Debug.Log($"[{nameof(PartyStateManager)}] Received error trying to create native party {reason}/{errorInfo}, checking what to do next");

            // Handle cases where we're in a native party anyway
            if (_nativePartyService.IsInParty())
            {
                // The service may report an error while still ending up in a native party, so that
                // party is validated like a fresh create or join.
                if (_nativePartyService.IsPartyLeader())
                {
                    Native_LeaderCheckCurrentNativeParty();
                }
                else
                {
                    Native_MemberCheckCurrentNativeParty();
                }
            }
            else
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Do nothing, not in a native party. We'll try create another later");
                // Scheduling by timestamp, not MinValue, means the retry waits the current backoff
                // delay.
                _lastCheckJoinOrCreateNativePartyFromCoreParty = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Native join errors show a popup only outside a core party. Inside one, the periodic
        /// native check is scheduled instead. Already-in-party errors are ignored.
        /// </summary>
        private void Native_HandlePartyJoinError(JoinFailedReason reason, string error, ErrorPopupInfo errorInfo = null)
        {
            // Ignore case where we're already in party
            if (reason == JoinFailedReason.AlreadyInThisParty)
            {
                return;
            }

            // This reason is expected while waiting for the host to admit the player, so it is
            // logged at info level.
            if (reason == JoinFailedReason.PartyNotYetJoinableCheckAgainSoon)
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Failed to join the native party, waiting to be added to the PSN whitelist by the native session host.");
            }
            else
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Failed to join the native party");
            }

            if (!_corePartyService.IsInParty())
            {
                ShowFailedToJoinPartyPopup(reason, errorInfo);
            }
            else
            {
                // Ask to check again to recreate or rejoin further down the line when the core party is waiting on the native party
                _lastCheckJoinOrCreateNativePartyFromCoreParty = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Resets the native per-party caches and retries. User-driven, kicked, disbanded, quit,
        /// reload and logout reasons leave the core party too. Any other reason clears the native
        /// id in member data and, unless it was a switch to a new party, forces a native recheck
        /// next Update.
        /// </summary>
        private void Native_HandlePartyLeft(LeaveReason reason)
        {
            _notifiedNativeServiceOfMembers.Clear();
            _lastCheckJoinOrCreateNativePartyFromCoreParty = null;
            _retryCreateOrJoinNativePartyDelay = TimeSpan.FromSeconds(BaseTimeToRetryCreateOrJoinNativeParty);
            ResetRetriesToJoinCoreParty();

            // Seven reasons mean the player is done with the party, so both parties are left.
            switch (reason)
            {
                case LeaveReason.SelfLeaves:
                case LeaveReason.SelfLeaves_SteamQuit:
                case LeaveReason.ReloadingGame:
                case LeaveReason.ApplicationQuits:
                case LeaveReason.KickedFromParty:
                case LeaveReason.PartyDisbanded:
                case LeaveReason.SelfLeaves_Internal_LoggedOut:
                    // Leaving the native party for these reasons also leaves the core party
                    LeaveParty(LeaveReason.OtherLeavesAndLeaderSkipsUi);
                    break;
                default:
                    if (_corePartyService.IsInParty())
                    {
                        // Clears the native party id that was put into member data.
                        Party.MemberOnly_SetNativePartyIdForCurrentParty(null);
                        // Don't try to rejoin a native party if we left it to join a new party
                        if (reason != LeaveReason.SelfLeaves_Internal_JoiningNewParty)
                        {
                            Debug.Log($"[{nameof(PartyStateManager)}] Checking to rejoin native party because it was left with reason: {reason}");
                            ForceCreateOrJoinNativePartyCheckNextUpdate();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Native members follow changes to CorePartyId in native data. The native host wrote that
        /// value itself, so it ignores the change.
        /// </summary>
        private void Native_HandlePartyDataWasUpdated()
        {
            if (!_nativePartyService.IsPartyLeader())
            {
                Native_CheckToJoinCorePartyFromNativePartyData();
            }
        }

        private void Native_HandlePlayerJoinedOrLeft(CrossPlatformMemberID memberId, RemoteMemberLoginState loginState)
        {
        }

        private void Native_HandleRemoteMemberDataUpdated(CrossPlatformMemberID memberId)
        {
        }

        /// <summary>
        /// An invite carrying a core party id joins that core party directly. Otherwise the current
        /// core party is left with JoiningNewParty so it is not recreated, and the core party id is
        /// later found through the native party data.
        /// </summary>
        private void Native_HandleInvitationAccepted(string optionalCorePartyId = "")
        {
            // If the invite carries the core party id we join it directly, otherwise we leave the core party and rejoin through the native party data
            if (!string.IsNullOrEmpty(optionalCorePartyId))
            {
                // The native party is not left here. The core join proceeds alongside it.
                _corePartyService?.JoinPartyWithId(optionalCorePartyId);
            }
            else if (_corePartyService.IsInParty())
            {
                // Resets native backoff so checks start fresh once the new native party is
                // entered.
                _lastCheckJoinOrCreateNativePartyFromCoreParty = null;
                _retryCreateOrJoinNativePartyDelay = TimeSpan.FromSeconds(BaseTimeToRetryCreateOrJoinNativeParty);
                ResetRetriesToJoinCoreParty();

                Debug.Log($"[{nameof(PartyStateManager)}] Native invite accepted, leaving core party");
                // JoiningNewParty stops Core_HandlePartyLeft from creating a solo party and stops
                // the native handler from forcing a rejoin.
                _corePartyService.LeaveParty(LeaveReason.SelfLeaves_Internal_JoiningNewParty);
            }
        }

        private void Native_HandleInvitationReceived(CrossPlatformMemberID invitationSenderMemberID)
        {

        }

        /// <summary>
        /// Passes results back to the hook service under the event id from the original request.
        /// </summary>
        private void Native_HandleSendInviteToPlayerResult(UInt64 uiEventId, CorePartyInviteHookService.Result result)
        {
            _corePartyInviteHookService.HandleSendNativeInviteResult(uiEventId, result);
        }

        /// <summary>
        /// MinValue makes the elapsed time huge, so the next eligible Update runs the native check
        /// without waiting for the backoff.
        /// </summary>
        private void ForceCreateOrJoinNativePartyCheckNextUpdate()
        {
            Debug.Log($"[{nameof(PartyStateManager)}] Forcing a check to join or create native party next update");
            _lastCheckJoinOrCreateNativePartyFromCoreParty = DateTime.MinValue;
        }

        /// <summary>
        /// Background creation failures stay silent. Only user-requested creations show this popup,
        /// and the reason does not change its text.
        /// </summary>
        private void ShowFailedToCreatePartyPopup(CreateFailedReason reason, ErrorPopupInfo errorInfo = null)
        {
            if(!_createPartyRequestedByUser)
            { //Only show create party failed messages if create was requested by user
                return;
            }

            PopupManager.Instance.Show(
                PopupInteractionType.Error,
                new ModalMessageData
                {
                    Title = "party_create_generic_error_title",
                    Message = "party_create_generic_error_desc",
                    ModalType = UIModalMessage.ModalType.MT_OK,
                    ErrorInfo = errorInfo
                }
            );
        }

        /// <summary>
        /// Maps the join failure reason to popup text keys. Reasons without a specific key, and
        /// unknown values, use the default title and message.
        /// </summary>
        private void ShowFailedToJoinPartyPopup(JoinFailedReason reason, ErrorPopupInfo errorInfo = null)
        {
            string title = DefaultJoinErrorTitle;
            string message = DefaultJoinErrorDesc;

            switch (reason)
            {
                case JoinFailedReason.PartyIsFull:
                    title = "party_is_full_title";
                    message = "party_is_full_desc";
                    break;
                case JoinFailedReason.AlreadyInThisParty:
                    message = "already_in_party_desc";
                    break;
                case JoinFailedReason.PartyNotJoinable:
                    message = "party_not_joinable_desc";
                    break;
                case JoinFailedReason.PartyNotFound:
                    message = "party_not_found_desc";
                    break;
                case JoinFailedReason.Unknown:
                case JoinFailedReason.PartyCreationError:
                case JoinFailedReason.PartyServiceUnavailable:
                case JoinFailedReason.PartyIdNotFound:
                    break;
                default:
                    Debug.LogWarning($"[{nameof(PartyStateManager)}] Unhandled JoinFailedReason ({reason}), using default popup");
                    break;
            }

            // Reasons without a specific key keep the default title and message set at the top.
            ShowUnableToJoinPartyPopup(title, message, errorInfo);
        }

        /// <summary>
        /// Builds the popup with the given keys. ErrorInfo is included only when the caller
        /// supplies it.
        /// </summary>
        private void ShowUnableToJoinPartyPopup(String title, String message, ErrorPopupInfo errorInfo = null)
        {
            PopupManager.Instance.Show(
                    PopupInteractionType.Error,
                    new ModalMessageData
                    {
                        Title = title,
                        Message = message,
                        ModalType = UIModalMessage.ModalType.MT_OK,
                        ErrorInfo = errorInfo
                    }
                );
        }

        /// <summary>
        /// The callback receives whether the confirm button was pressed. Leaving is up to the
        /// caller.
        /// </summary>
        public void ShowLeavePartyConfirmationPopup(string title, string message, Action<bool> callback)
        {
            PopupManager.Instance.Show(
                PopupInteractionType.Query,
                new ModalMessageData
                {
                    Title = title,
                    Message = message,
                    ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                    OnCloseButtonPressed = callback
                }
            );
        }

        /// <summary>
        /// Runs the leave sequence as a coroutine on this component, so it stops if the component
        /// is destroyed.
        /// </summary>
        public void TryLeavePartyBeforeAction(Action onOk, LeaveReason leavePartyReason, Action onError)
        {
            StartCoroutine(IETryLeavePartyBeforeAction(onOk, leavePartyReason, onError));
        }

        /// <summary>
        /// Waits for pending create or join requests, leaves any party, waits for the leave, and
        /// pads the total to at least 0.5s of real time. It calls onOk only if nothing is still in
        /// a party, creating or joining; otherwise it calls onError and shows an error popup.
        /// </summary>
        private IEnumerator IETryLeavePartyBeforeAction(Action onOk, LeaveReason leavePartyReason, Action onError)
        {
            // Real time, so the minimum wait holds even when game time is scaled.
            var startTime = UnityEngine.Time.realtimeSinceStartup;

            // Wait for any party creation or join requests to finish before checking the party state
            if (IsTryingToCreateParty())
            {
                yield return new WaitForSecondsOrCondition(MaxTimeToWaitToLeaveParty, () => !IsTryingToCreateParty());
            }

            if (IsRequestingJoinParty())
            {
                yield return new WaitForSecondsOrCondition(MaxTimeToWaitToLeaveParty, () => !IsRequestingJoinParty());
            }

            var shouldLeaveParty = IsInParty() || IsInNativeParty();

            // A debug flag can suppress the leave, which then falls through to the error path
            // while in a party.
            shouldLeaveParty = shouldLeaveParty && !FGDebug.GlobalDebug.DebugPrivateLobbiesDisableLeaveParty;

            if (shouldLeaveParty)
            {
                LeaveParty(leavePartyReason);
                // Each wait is given the 10s cap and a condition, so a hung service cannot block
                // the caller indefinitely.
                yield return new WaitForSecondsOrCondition(MaxTimeToWaitToLeaveParty, () => !IsInParty() && !IsInNativeParty());
            }

            // Wait extra time if we've waited less than the min time to leave party
            var timeWaited = UnityEngine.Time.realtimeSinceStartup - startTime;
            // If everything finished in 0.2s, a further 0.3s is waited. If it took longer than
            // 0.5s, nothing extra is waited.
            if (timeWaited < MinTimeToWaitToLeaveParty)
            {
                yield return new WaitForSecondsRealtime(MinTimeToWaitToLeaveParty - timeWaited);
            }

            // Rechecked after waiting, because a background creation may have started during the
            // leave.
            if (!IsInParty() &&
                !IsInNativeParty() &&
                !IsTryingToCreateParty() &&
                !IsRequestingJoinParty())
            {
                onOk.Invoke();
                yield break;
            }

            // Null-conditional, since callers may pass no error callback.
            onError?.Invoke();
            Debug.LogWarning($"[BaseLobbyWindow] Finished party checks after {Time.realtimeSinceStartup - startTime}s, IsInParty: {IsInParty()}, " +
                $"IsInNativeParty: {IsInNativeParty()}, IsCreating: {IsTryingToCreateParty()}, IsJoining: {IsRequestingJoinParty()}");
            PopupUtils.ShowErrorPopup("private_lobby_leave_party_failed_title", "private_lobby_leave_party_failed_message");
        }

        /// <summary>
        /// Stops native and core retry scheduling, then asks each service still in a party and not
        /// already leaving to leave. The rest of the cleanup happens in the PartyLeft handlers.
        /// </summary>
        public void LeaveParty(LeaveReason reason)
        {
            Debug.Log($"[{nameof(PartyStateManager)}] LeaveParty, reason: {reason}");

            // Reset first, so retries do not fire between the request and the leave callbacks.
            _lastCheckJoinOrCreateNativePartyFromCoreParty = null;
            _retryCreateOrJoinNativePartyDelay = TimeSpan.FromSeconds(BaseTimeToRetryCreateOrJoinNativeParty);
            ResetRetriesToJoinCoreParty();

            // Skipping services that are already leaving avoids duplicate leave requests.
            if (_corePartyService.IsInParty() && !_corePartyService.IsRequestingLeaveParty)
            {
                _corePartyService.LeaveParty(reason);
            }

            if (_nativePartyService != null && _nativePartyService.IsInParty() && !_nativePartyService.IsRequestingLeaveParty)
            {
                _nativePartyService.LeaveParty(reason);
            }
        }

        /// <summary>
        /// Always caches the state. In a party it is pushed to Party, and member data is resent and
        /// listeners notified only when the state actually changed.
        /// </summary>
        public void SetLocalMemberGameState(MemberGameState state)
        {
            _currentGameState = state;

            if (Party == null)
            {
                return;
            }

            // Party reports whether the value changed, which avoids resending identical member
            // data.
            Party.SetLocalPlayerState(state, out var hasChanged);
            if (!hasChanged)
            {
                return;
            }

            UpdateLocalMemberData();

            OnMemberDetailsUpdated?.Invoke(Party.LocalPlayer);
        }

        /// <summary>
        /// Only the leader of a party with others can kick. Other callers get an error log and
        /// nothing happens.
        /// </summary>
        public void KickMember(CrossPlatformMemberID memberId)
        {
            if(!IsInPartyWithOthers() || !IsLocalPlayerPartyLeader())
            {
                Debug.LogError($"[{nameof(PartyStateManager)}] Unable to kick members, you aren't the leader or aren't in a party with others");
                return;
            }

            _corePartyService.KickMemberWithId(memberId);
        }

        /// <summary>
        /// Event id 0 is passed as the UI event id, so any result carries no UI request to match.
        /// </summary>
        public void SendNativeInviteToPlayer(CrossPlatformMemberID userID)
        {
            if (_nativePartyService == null)
            {
                Debug.LogError("native party service null");
                return;
            }

            if (_corePartyService == null)
            {
                Debug.LogError("core party service null");
                return;
            }

            _nativePartyService.SendInviteToPlayer(0, userID, _corePartyService.CurrentPartyId, "");
        }

        /// <summary>
        /// The source string is passed to the core service along with the current core party id.
        /// </summary>
        public void SendCoreInviteToPlayer(CrossPlatformMemberID userID, string source = "")
        {
            if (_corePartyService == null)
            {
                Debug.LogError("core party service null");
                return;
            }

            _corePartyService.SendInviteToPlayer(0, userID, _corePartyService.CurrentPartyId, source);
        }

        /// <summary>
        /// Applies the leader's show selection now if the shows manager is ready. Otherwise it
        /// registers once for DefaultShowSelected to apply it then.
        /// </summary>
        public void TryApplyPartyLeaderShow()
        {
            if (ShowsManager.Instance.IsInitialized)
            {
                Party.ReadSelectedShowsFromPartyData();
            }
            else if (_defaultShowSelectedHandle == null)
            {
                // The handler deregisters itself after the first event. The null-conditional
                // covers the case where the party was left before it fired.
                _defaultShowSelectedHandle = Broadcaster.Instance.Register<DefaultShowSelected>(e =>
                {
                    Party?.ReadSelectedShowsFromPartyData();
                    Broadcaster.Instance.Deregister(_defaultShowSelectedHandle);
                });
            }
        }

        /// <summary>
        /// Only the leader writes the lobby code into core party data. Members' calls are ignored.
        /// </summary>
        public void SetLobbyEntryCode(string code)
        {
            if (IsLocalPlayerPartyLeader())
            {
                _corePartyService.SetStringPartyData("PrivateLobbyCode", code);
            }
        }

        /// <summary>
        /// Writes an empty string rather than removing the key. GetLobbyEntryCode maps both to
        /// empty.
        /// </summary>
        public void ResetLobbyEntryCode()
        {
            if (IsLocalPlayerPartyLeader())
            {
                _corePartyService.SetStringPartyData("PrivateLobbyCode", string.Empty);
            }
        }

        /// <summary>
        /// A null or empty value from party data is returned as string.Empty, so callers never
        /// receive null.
        /// </summary>
        public string GetLobbyEntryCode()
        {
            var value = _corePartyService.GetStringPartyData("PrivateLobbyCode");
            if(!value.IsNullOrEmpty())
            {
                return value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes only the local member's data. Other members' entries cannot be set through this
        /// class.
        /// </summary>
        public void SetIntPartyMemberData(string key, int value)
        {
            _corePartyService.SetIntPartyMemberData(key, value);
        }

        public int GetIntPartyMemberData(CrossPlatformMemberID memberId, string key)
        {
            // Returns -1 when the member has no value for the key.
            return _corePartyService.GetIntPartyMemberData(memberId, key, -1);
        }

        public void SetStringPartyMemberData(string key, string value)
        {
            _corePartyService.SetStringPartyMemberData(key, value);
        }

        public string GetStringPartyMemberData(CrossPlatformMemberID memberId, string key)
        {
            return _corePartyService.GetStringPartyMemberData(memberId, key);
        }

        /// <summary>
        /// Sets the native max size to the members on the local native service plus the free core
        /// slots, so invitations through either service fit within 4. For example, with 1 native
        /// member and 2 core members the size is 1 + 2 = 3.
        /// </summary>
        private void UpdateNativePartyMaxSize()
        {
            // Without a core party there are no counts to base the size on.
            if(!IsInParty())
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Unable to update native party max size, no longer in a party");
                return;
            }

            _nativeReservedSlots = Party.GetNumMembersWithNativePartyServiceId(_nativePartyServiceId);

            int nativeMaxSize = _nativeReservedSlots + (MaximumNumPartyMembers - _corePartyService.GetNumPartyMembers());
            _nativePartyService.SetPartyMaxSize(nativeMaxSize);
            Debug.Log($"[{nameof(PartyStateManager)}] UpdateNativePartyMaxSize new native max size: {nativeMaxSize}," +
                $" native members: {_nativeReservedSlots}, core members: {_corePartyService.GetNumPartyMembers()}");
        }

        /// <summary>
        /// Starts a background core creation unless the main menu manager reports the splash
        /// screen. A missing manager counts as not loading.
        /// </summary>
        private void TryToCreateCoreParty()
        {
            if (_mainMenuManager == null)
            {
                _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
            }

            bool mainMenuStillLoading = (_mainMenuManager != null) ? _mainMenuManager.IsOnSplashScreen : false;
            if (!mainMenuStillLoading)
            {
                // Don't set _lastCheckCreateCorePartyBackground here, if we trigger splash screen/main menu reload loops from crashes
                // the player may be unable to join parties until retries reach max delay
                CreateCoreParty(CreatePartySource.Background);
            }
        }
        /// <summary>
        /// Looked up lazily and cached, and shared with the matchmaking popup coroutine.
        /// </summary>
        private MainMenuManager _mainMenuManager = null;

        // We may have an invite ID before we're in a party and want to join it when possible
        public void TryToJoinLaunchInvite()
        {
            // A launch invite waits until no create or join is running. The caller has to try
            // again later.
            if (IsTryingToCreateParty() || IsRequestingJoinParty())
            {
                return;
            }

            // Core party can handle initial launch with invite
            if (_corePartyService?.WasLaunchedWithInvite ?? false)
            {
                // Core launch invites take priority, so at most one launch invite is attempted per
                // call.
                Debug.Log($"[{nameof(PartyStateManager)}] Trying to join core launch invite");
                _corePartyService.TryToJoinLaunchInvite();
                return;
            }

            if (_nativePartyService?.WasLaunchedWithInvite ?? false)
            {
                Debug.Log($"[{nameof(PartyStateManager)}] Trying to join native launch invite");
                _nativePartyService.TryToJoinLaunchInvite();
                return;
            }
        }

        /// <summary>
        /// Records that the local player cancelled, so the "another player cancelled" popup is
        /// suppressed for them.
        /// </summary>
        private void HandleCancelMatchmakingEvent(CancelMatchmakingEvent evt)
        {
            _localUserInitiatedCancel = true;
        }

        #region Matchmaking Cancelled popups
        /// <summary>
        /// Set when the server disconnect reason is MATCH_STILL_PROCESSING, and reset on entering
        /// matchmaking.
        /// </summary>
        private bool _disconnectedViaCancellation = false;
        /// <summary>
        /// At most one popup coroutine runs at a time. Further triggers are dropped until it
        /// finishes.
        /// </summary>
        private Coroutine _waitForMainMenuRoutine = null;

        /// <summary>
        /// Tracks matchmaking to explain an unexpected return to the menu. It snapshots the party
        /// on entering matchmaking, and on returning without a game picks a popup: fewer members,
        /// more members, or a cancellation by another member.
        /// </summary>
        private void OnGameStateChanged(IGameState newState)
        {
            // GetNumMembers returns 0 when solo, so snapshots and comparisons use 0 rather than 1
            // for a lone player.
            var numMembers = GetNumMembers();

            switch (newState)
            {
                case StateMatchmaking state:
                    _matchmakingStartPartyId = _corePartyService.CurrentPartyId;
                    _matchmakingStartPartyMembers = numMembers;

                    _wasPreviouslyInMatchmaking = true;
                    _localUserInitiatedCancel = false;
                    _disconnectedViaCancellation = false;
                    break;

                case StateGameInProgress state:
                    _wasPreviouslyInMatchmaking = false;
                    break;

                // Both menu states share this branch. The flag is cleared first, so only the first
                // of them acts.
                case StateReloadingToMainMenu reloadingMainMenuState:
                case StateMainMenu mainMenu:
                    if (_wasPreviouslyInMatchmaking)
                    {
                        _wasPreviouslyInMatchmaking = false;

                        // A different core party means the player moved on, so no popup is shown.
                        if (_corePartyService.IsInParty() && _corePartyService.CurrentPartyId != _matchmakingStartPartyId)
                        {
                            // Player has joined a new party, so don't show the cancelled popup
                            return;
                        }

                        // For example, starting with 3 members and returning solo (0) shows
                        // "player left", while starting solo and returning with 2 shows "player
                        // joined".
                        if (_matchmakingStartPartyMembers > numMembers)
                        {
                            TriggerMatchmakingCancelledPopup("matchmaking_cancelled", "matchmaking_cancelled_player_left");
                        }
                        else if (_matchmakingStartPartyMembers < numMembers)
                        {
                            TriggerMatchmakingCancelledPopup("matchmaking_cancelled", "matchmaking_cancelled_player_joined");
                        }
                        else if (_disconnectedViaCancellation && numMembers > 0 && !_localUserInitiatedCancel)
                        {
                            // Only shown for users who remain in the party when another member cancels matchmaking
                            TriggerMatchmakingCancelledPopup("matchmaking_cancelled", "matchmaking_cancelled_player_cancelled");
                        }
                    }
                    break;

                // The disconnect reason is recorded here, before the menu state arrives, for the
                // third popup case.
                case StateDisconnectingFromServer disconnecting:
                    var reason = disconnecting.GetDisconnectReason();
                    _disconnectedViaCancellation = reason == EnumDisconnectReasonGraceful.MATCH_STILL_PROCESSING;
                    break;
            }
        }

        /// <summary>
        /// Drops the request if a popup coroutine is already waiting.
        /// </summary>
        private void TriggerMatchmakingCancelledPopup(string title, string message)
        {
            if (_waitForMainMenuRoutine == null)
            {
                _waitForMainMenuRoutine = StartCoroutine(WaitForPlayerToBeInMainMenu(title, message));
            }
        }

        /// <summary>
        /// Waits until the player can see the popup: in a party, until the local state is a menu
        /// state; otherwise until the main menu manager reports the main menu. With no manager, the
        /// popup is abandoned.
        /// </summary>
        private IEnumerator WaitForPlayerToBeInMainMenu(string title, string message)
        {
            if (Party != null)
            {
                yield return CoroutineUtils.WaitUntil(IsLocalPlayerInMenu);
            }
            else
            {
                if (_mainMenuManager == null)
                {
                    _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
                }

                if (_mainMenuManager == null)
                {
                    // Exits without clearing _waitForMainMenuRoutine, so later popups are not
                    // scheduled.
                    yield break;
                }

                yield return CoroutineUtils.WaitUntil(() => _mainMenuManager != null && _mainMenuManager.IsOnMainMenu);
            }

            ShowCancelledMatchmakingPopup(title, message);
            // Cleared only after showing, so triggers while waiting are dropped.
            _waitForMainMenuRoutine = null;
        }

        private void ShowCancelledMatchmakingPopup(string title, string message)
        {
            PopupManager.Instance.Show(
                    PopupInteractionType.Info,
                    new ModalMessageData
                    {
                        Title = title,
                        Message = message,
                        ModalType = UIModalMessage.ModalType.MT_OK,
                    }
                );
        }
        #endregion

        /// <summary>
        /// A service can host if its id is in the native-party list. The debug sentinel id resolves
        /// to the real native service's answer.
        /// </summary>
        public bool CanNativePartyServiceCreateParty(string nativePartyServiceId)
        {
            if (nativePartyServiceId == DebugGui_OverrideNativePartyServiceId)
            {
                // The recursive call uses the real id, which is never the sentinel, so it cannot
                // recurse again.
                return _nativePartyService != null && CanNativePartyServiceCreateParty(_nativePartyService.PartyServiceId);
            }

            return PartyService.PartyServiceIdsWithNativeParty.Contains(nativePartyServiceId);
        }

        /// <summary>
        /// Sends a native invite requested by the hook service. A missing native service, a
        /// mismatched or absent core party, or a native service that cannot invite reports Failure
        /// straight back with the same event id.
        /// </summary>
        private void CoreInviteHook_HandleSendNativeInvite(ulong uiEventId, string targetNativeUserId, string corePartyId)
        {
            if (_nativePartyService == null)
            {
                Debug.LogError($"[{nameof(PartyStateManager)}] _nativePartyService is null, we shouldn't be asked to send a native invite");
                Native_HandleSendInviteToPlayerResult(uiEventId, CorePartyInviteHookService.Result.Failure);
                return;
            }

            // The request names the core party it was made for. If the player has since left or
            // changed party, the invite is refused.
            if (!_corePartyService.IsInParty() || corePartyId != _corePartyService.CurrentPartyId)
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Unable to send native invite to target user, no longer in core party");
                Native_HandleSendInviteToPlayerResult(uiEventId, CorePartyInviteHookService.Result.Failure);
                return;
            }

            if (!_nativePartyService.CanSendInvite())
            {
                Debug.LogWarning($"[{nameof(PartyStateManager)}] Unable to send native invite to target user, not in a native party");
                Native_HandleSendInviteToPlayerResult(uiEventId, CorePartyInviteHookService.Result.Failure);
                return;
            }

            var targetMemberId = (CrossPlatformMemberID)targetNativeUserId;
            // The final result arrives later through OnSendInviteToPlayerResult and
            // Native_HandleSendInviteToPlayerResult.
            _nativePartyService.SendInviteToPlayer(uiEventId, targetMemberId, corePartyId, "");
        }

        /// <summary>
        /// Delegates for the two events that pass IPartyMember instances.
        /// </summary>
        public delegate void MemberDataUpdatedDelegate(IPartyMember partyMember);
        public delegate void PlayerJoinedOrLeftDelegate(IPartyMember partyMember, RemoteMemberLoginState state);

        #region Events

        /// <summary>
        /// Raised after the manager's own state is updated, so handlers can query it.
        /// </summary>
        public event PartyCreated OnPartyCreated;
        public event PartyJoined OnPartyJoined;
        public event PartyLeft OnPartyLeft;

        /// <summary>
        /// Raised for every failure, including background ones that show no popup.
        /// </summary>
        public event CreatePartyFailed OnCreatePartyFailed;
        public event JoinPartyFailed OnPartyJoinFailed;

        /// <summary>
        /// Raised for members and the leader alike, after member-side reactions.
        /// </summary>
        public event PartyDataUpdated OnPartyDataUpdated;
        public event LeaderChanged OnPartyLeaderChanged;

        /// <summary>
        /// Raised for local state changes, remote data and name changes, and user info lookups.
        /// </summary>
        public event MemberDataUpdatedDelegate OnMemberDetailsUpdated;
        public event PlayerJoinedOrLeftDelegate OnPlayerJoinedOrLeft;

        #endregion

        #region Debug GUI
        /// <summary>
        /// Sentinel native service id used by the debug toggle. CanNativePartyServiceCreateParty
        /// and the leader scan map it to the real service.
        /// </summary>
        private const string DebugGui_OverrideNativePartyServiceId = "hack_override";

        /// <summary>
        /// Static and lazily built on the first open, so the texture is created once per process.
        /// </summary>
        private static GUIStyle DebugGui_ScrollViewStyle;

        /// <summary>
        /// Reused every frame, and keeps the last drawn text for the copy button and the log cheat.
        /// </summary>
        private static StringBuilder DebugGui_StringBuilder = new StringBuilder(512);

        /// <summary>
        /// _debugGuiEnabled shows the toggle button and _debugGuiOpen shows the panel. The cheat
        /// toggle sets both together.
        /// </summary>
        private bool _debugGuiEnabled;
        private bool _debugGuiOpen;
        private Vector2 _debugGuiScrollPos;

        /// <summary>
        /// Draws the debug panel when enabled. The manager's view of the party and each service's
        /// view are drawn and also collected into the shared builder for copying or logging.
        /// </summary>
        private void OnGUI()
        {
            if (!_debugGuiEnabled)
            {
                return;
            }

            GUI.color = Color.red;
            GUI.skin.label.fontSize = 24;
            GUI.skin.label.fontStyle = FontStyle.Bold;

            // The toggle button stays visible while the panel is closed, so it can be reopened.
            using (new GUILayout.HorizontalScope())
            {
                GUILayout.Space(45);
                if (GUILayout.Button($"Debug Party", GUILayout.Width(120)))
                {
                    _debugGuiOpen = !_debugGuiOpen;
                }
            }

            if (!_debugGuiOpen)
            {
                return;
            }

            if (DebugGui_ScrollViewStyle == null)
            {
                CreateDebugGuiScrollViewStyle();
            }

            _debugGuiScrollPos = GUILayout.BeginScrollView(_debugGuiScrollPos, DebugGui_ScrollViewStyle);

            // Rebuilt every frame the panel is open, so the copied text matches what is on screen.
            DebugGui_StringBuilder.Clear();

            string guiMessage = DrawPartyStateGui();
            DebugGui_StringBuilder.AppendLine(guiMessage);

            if (_corePartyService != null)
            {
                var corePartyMessage = DrawPartyServiceGui(_corePartyService, isCoreParty: true);

                DebugGui_StringBuilder.AppendLine();
                DebugGui_StringBuilder.AppendLine(corePartyMessage);
            }

            if (_nativePartyService != null)
            {
                var nativePartyMessage = DrawPartyServiceGui(_nativePartyService, isCoreParty: false);

                DebugGui_StringBuilder.AppendLine();
                DebugGui_StringBuilder.AppendLine(nativePartyMessage);
            }

            GUILayout.EndScrollView();

            if (GUILayout.Button("Copy Text"))
            {
                GUIUtility.systemCopyBuffer = DebugGui_StringBuilder.ToString();
            }
        }

        /// <summary>
        /// Lists the manager's own member view: count and each member's index, ids, platform,
        /// native service, locality and state.
        /// </summary>
        private string DrawPartyStateGui()
        {
            string message = $"{nameof(PartyStateManager)}:";
            if (Party != null)
            {
                message += $"\n  NumMembers = {Party.GetNumMembers()}";
                message += GetGuiStringForPartyStateMember(Party.LocalPlayer);
                foreach (var member in Party.RemoteMembers.Values)
                {
                    message += GetGuiStringForPartyStateMember(member);
                }
            }
            else
            {
                message += "\n  Not in party";
            }
            GUILayout.Label(message);
            return message;
        }

        /// <summary>
        /// Static formatter. Each field is on its own indented line under the member's menu index.
        /// </summary>
        private static string GetGuiStringForPartyStateMember(IPartyMember member)
        {
            return $"\n" +
                $"    MenuIndex = {member.MenuIndex}\n" +
                $"      Name = {member.NameKey}\n" +
                $"      Id = {member.Id}\n" +
                $"      Account Id = {member.AccountId}\n" +
                $"      Platform = {member.PlatformId}\n" +
                $"      NativePartyService = {member.NativePartyServiceId}\n" +
                $"      IsLocal = {member.IsLocal}\n" +
                $"      State = {member.GameState}";
        }

        /// <summary>
        /// Describes one service's view. In a party it shows id, leadership, NativePartyInfo (core
        /// only) and members with platform data from Party. Outside one it shows pending flags and
        /// the seconds left until each retry check.
        /// </summary>
        private string DrawPartyServiceGui(PartyPlatformServiceBase partyService, bool isCoreParty)
        {
            string serviceName = isCoreParty ? "CoreParty" : "NativeParty";
            string message = serviceName + " (" + partyService.PartyServiceId + ")";
            if (partyService.IsInParty())
            {
                message += $"\n" +
                    $"  IsInParty: {partyService.IsInParty()}\n" +
                    $"  PartyId: {partyService.CurrentPartyId}\n" +
                    $"  IsLeader: {partyService.IsPartyLeader()}";

                if (isCoreParty)
                {
                    message += $"\n" +
                        $"  NativePartyInfo:";

                    bool isLocalCoreLeader = IsLocalPlayerPartyLeader();
                    // The sentinel entry is drawn first, then every real native-capable service.
                    TryDrawNativePartyData(DebugGui_OverrideNativePartyServiceId, isLocalCoreLeader, ref message);
                    foreach (string nativePartyServiceId in PartyService.PartyServiceIdsWithNativeParty)
                    {
                        TryDrawNativePartyData(nativePartyServiceId, isLocalCoreLeader, ref message);
                    }
                }

                message += $"\n" +
                    $"  NumMembers: {partyService.GetNumPartyMembers()}";

                for (int i = 0, count = partyService.GetNumPartyMembers(); i < count; i++)
                {
                    CrossPlatformMemberID memberId = partyService.GetMemberIdByIndex(i);

                    string platformName;
                    string nativePartyServiceId;
                    // The local member's platform comes from build details. Remote members'
                    // platforms come from Party, or show "null" if not yet known.
                    if (partyService.IsLocalMember(memberId))
                    {
                        platformName = ClientBuildDetails.Platform;
                        nativePartyServiceId = _nativePartyServiceId;
                    }
                    else
                    {
                        if (Party != null && 
                            Party.RemoteMembers != null &&
                            Party.RemoteMembers.TryGetValue(memberId, out IPartyMember member))
                        {
                            platformName = member.PlatformId;
                            nativePartyServiceId = member.NativePartyServiceId;
                        }
                        else
                        {
                            platformName = "null";
                            nativePartyServiceId = "null";
                        }
                    }

                    message += $"\n" +
                        $"    Member {i}\n" +
                        $"      Platform = {platformName}\n" +
                        $"      NativePartyService = {nativePartyServiceId}\n" +
                        $"      MemberId = {memberId}\n" +
                        $"      IsLocal = {partyService.IsLocalMember(memberId)}\n" +
                        $"      IsLeader = {partyService.IsPartyLeader(memberId)}";
                }
            }
            else
            {
                message += $"\n" +
                    $"  Not in party\n" +
                    $"    CreatingParty: {partyService.IsWaitingForPartyCreation},\n" +
                    $"    JoiningParty: {partyService.IsRequestingJoinParty}\n" +
                    $"    State = {_currentGameState}";

                if (_lastCheckJoinOrCreateNativePartyFromCoreParty != null)
                {
                    // With a 3.24s delay and 1.2s elapsed this shows 2s. An overdue check is
                    // floored to 0.
                    double elapsedSecs = (DateTime.UtcNow - _lastCheckJoinOrCreateNativePartyFromCoreParty.Value).TotalSeconds;
                    double remainingSecs = _retryCreateOrJoinNativePartyDelay.TotalSeconds - elapsedSecs;
                    int roundedRemainingSecs = Mathf.Max(0, (int) remainingSecs);
                    message += $"\n    CheckingIn native: {roundedRemainingSecs}s";
                }

                // Drawn under each service that is not in a party, so the same countdowns can
                // appear twice.
                if (_lastCheckJoinCorePartyFromNativeParty != null)
                {
                    TimeSpan timeSinceLastCheck = DateTime.UtcNow - _lastCheckJoinCorePartyFromNativeParty.Value;
                    double remainingSecs = (_retryJoinCorePartyDelay - timeSinceLastCheck).TotalSeconds;
                    int roundedRemainingSecs = Mathf.Max(0, (int) remainingSecs);
                    message += $"\n    CheckingIn core: {roundedRemainingSecs}s";
                }
            }
            GUILayout.Label(message);
            return message;
        }

        /// <summary>
        /// The local platform's entry, or any entry when drawn by the core leader, uses the Party
        /// lookup. Other entries are read from raw party data. Missing entries are omitted.
        /// </summary>
        private void TryDrawNativePartyData(string partyServiceId, bool isCoreLeader, ref string message)
        {
            NativePartyInfo? nativePartyInfoNullable;
            if (partyServiceId == _nativePartyServiceId || isCoreLeader)
            {
                nativePartyInfoNullable = Party.TryGetNativePartyInfo(partyServiceId);
            }
            else
            {
                nativePartyInfoNullable = Party.TryReadNativePartyInfoFromPartyData(partyServiceId);
            }
            if (nativePartyInfoNullable != null)
            {
                message += $"\n    [{partyServiceId}] {nativePartyInfoNullable}";
            }
        }

        /// <summary>
        /// A 1x1 semi-transparent black texture used as the scroll view background.
        /// </summary>
        private static void CreateDebugGuiScrollViewStyle()
        {
            Texture2D tex = new Texture2D(1, 1);
            tex.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.6f));
            tex.Apply();

            DebugGui_ScrollViewStyle = new GUIStyle();
            DebugGui_ScrollViewStyle.normal.background = tex;
        }


        #endregion // Debug GUI

        #region Cheats

        /// <summary>
        /// Registers the cheat menu events. None of them are deregistered in OnDestroy.
        /// </summary>
        private void Debug_RegisterToCheatEvents()
        {
            Broadcaster.Instance.Register<SROptions.TogglePartyDebugMenu>(Debug_TogglePartyDebugMenu);
            Broadcaster.Instance.Register<SROptions.PartyDebugMenuLogText>(Debug_PartyDebugMenuLogText);
            Broadcaster.Instance.Register<SROptions.PartyTestEvent>(Debug_HandlePartyTestEvent);
            Broadcaster.Instance.Register<SROptions.PartyJoinByIdEvent>(Debug_JoinPartyById);
            Broadcaster.Instance.Register<SROptions.PartyCopyCurrentPartyIdToClipboardEvent>(Debug_CopyCurrentPartyIdToClipboard);
            Broadcaster.Instance.Register<SROptions.PartySendCoreInviteToPlayerEvent>(Debug_SendCoreInviteToPlayer);
            Broadcaster.Instance.Register<SROptions.PartyCopyCorePlayerIdToClipboardEvent>(Debug_CopyCorePlayerIdToClipboard);
            Broadcaster.Instance.Register<SROptions.PartyKickPlayerWithIndexEvent>(Debug_KickPlayerWithIndex);
            Broadcaster.Instance.Register<SROptions.ForceSetGameStateToMatchmaking>(Debug_SetGameStateToMatchmaking);
        }

        /// <summary>
        /// Turning the panel on also opens it. Turning it off closes it.
        /// </summary>
        private void Debug_TogglePartyDebugMenu(SROptions.TogglePartyDebugMenu evt)
        {
            _debugGuiEnabled = !_debugGuiEnabled;
            _debugGuiOpen = _debugGuiEnabled;
        }

        /// <summary>
        /// Logs whatever the panel last built. If it has never been drawn, an empty string is
        /// logged.
        /// </summary>
        private void Debug_PartyDebugMenuLogText(SROptions.PartyDebugMenuLogText evt)
        {
            Debug.Log(DebugGui_StringBuilder.ToString());
        }

        /// <summary>
        /// Runs the selected party test. Leave tests take the reason from the integer argument, and
        /// invite tests send a native invite to the given id.
        /// </summary>
        private void Debug_HandlePartyTestEvent(SROptions.PartyTestEvent evt)
        {
            Debug.LogWarning($"[{nameof(PartyStateManager)}] Running test event: {evt}");
            switch (evt.Test)
            {
                case SROptions.PartyTestEvent.TestType.LeaveParties:
                    // The integer is cast straight to LeaveReason, so any value, including one
                    // with no named member, is passed on.
                    LeaveReason reason = (LeaveReason) evt.IntArg1;
                    LeaveParty(reason);
                    break;

                // Leaving a single service exercises the other service's reactions, such as the
                // native handler following the core leave.
                case SROptions.PartyTestEvent.TestType.LeaveCoreParty:
                    LeaveReason reasonCore = (LeaveReason) evt.IntArg1;
                    _corePartyService?.LeaveParty(reasonCore);
                    break;

                case SROptions.PartyTestEvent.TestType.LeaveNativeParty:
                    LeaveReason reasonNative = (LeaveReason) evt.IntArg1;
                    _nativePartyService?.LeaveParty(reasonNative);
                    break;

                case SROptions.PartyTestEvent.TestType.ShowLeavePartyConfirmationPopupForCM:
                    // Whenever the popup closes, either button leaves with SwitchToSolo, so no new
                    // solo party is created afterwards.
                    ShowLeavePartyConfirmationPopup("voice_leave_party", "party_codes_leave_lobby", (leave) =>
                {
                    LeaveParty(LeaveReason.SelfLeaves_Internal_SwitchToSolo);
                });
                    break;

                // Switches the local native id between the real service id and the sentinel.
                case SROptions.PartyTestEvent.TestType.ToggleOverrideNativePartyServiceId:
                    Debug_ToggleOverrideNativePartyServiceId();
                    break;

                case SROptions.PartyTestEvent.TestType.CyclePartyJoinFailedReasonsPopup:
                    Debug_CycleJoinFailedPopups();
                    break;

                // Uses event id 0, so the result is not matched to a UI request.
                case SROptions.PartyTestEvent.TestType.InviteNativeFriend:
                    var userID = evt.StringArg1;
                    _nativePartyService?.SendInviteToPlayer(0, (CrossPlatformMemberID)userID, _corePartyService.CurrentPartyId, "");
                    break;
            }
        }

        // Join party test
        private void Debug_JoinPartyById(SROptions.PartyJoinByIdEvent evt)
        {
            // Joins by id directly through the core service, bypassing the launch invite and
            // native routes.
            _corePartyService.JoinPartyWithId(evt.PartyId);
        }

        // Party Id copy to clipboard test
        private void Debug_CopyCurrentPartyIdToClipboard(SROptions.PartyCopyCurrentPartyIdToClipboardEvent evt)
        {
            // Only a core party with an existing Party has an id worth copying.
            if (!IsInParty())
            {
                Debug.LogError($"[{nameof(PartyStateManager)}] Not in a party, can't copy id");
                return;
            }

            GUIUtility.systemCopyBuffer = _corePartyService.CurrentPartyId;
        }

        // Send invite test
        private void Debug_SendCoreInviteToPlayer(SROptions.PartySendCoreInviteToPlayerEvent evt)
        {
            // Sends with an empty party id and source.
            _corePartyService.SendInviteToPlayer(0, evt.PlayerId, "", "");
        }

        // Copy core player id to clipboard
        private void Debug_CopyCorePlayerIdToClipboard(SROptions.PartyCopyCorePlayerIdToClipboardEvent evt)
        {
            // Copies the core service's local player id as a string.
            GUIUtility.systemCopyBuffer = (string)_corePartyService.GetLocalPlayerId();
        }

        // Array index Leader kick test
        private void Debug_KickPlayerWithIndex(SROptions.PartyKickPlayerWithIndexEvent evt)
        {
            // The same leader and party checks as KickMember, repeated so an index outside the
            // party is never looked up.
            if (!IsInPartyWithOthers() || !IsLocalPlayerPartyLeader())
            {
                Debug.LogError($"[{nameof(PartyStateManager)}] Not in a party with others or not the leader, can't kick others");
                return;
            }

            // Negative indices are not rejected by this check.
            if (evt.Index >= Party.RemoteMembers.Count)
            {
                Debug.LogError($"[{nameof(PartyStateManager)}] Can't kick player at index {evt.Index}, out of range");
                return;
            }

            // The index follows the dictionary's enumeration order, which may differ from the menu
            // order.
            var member = Party.RemoteMembers.Values.ToArray()[evt.Index];
            KickMember(member.Id);
        }

        // Force the local member game state to matchmaking
        private void Debug_SetGameStateToMatchmaking(SROptions.ForceSetGameStateToMatchmaking evt)
        {
            // Goes through SetLocalMemberGameState, so in a party the change is sent to other
            // members.
            SetLocalMemberGameState(MemberGameState.Matchmaking);
        }

        //Set native service Id to hack_override so that we test the "can create party from native service" without changing the source code
        private void Debug_ToggleOverrideNativePartyServiceId()
        {
            // Toggles between the real service id and the sentinel. The leader scan and hosting
            // checks then follow the sentinel path.
            if (_nativePartyServiceId == _nativePartyService.PartyServiceId)
            {
                _nativePartyServiceId = DebugGui_OverrideNativePartyServiceId;
            }
            else
            {
                _nativePartyServiceId = _nativePartyService.PartyServiceId;
            }
            Debug.LogWarning($"[{nameof(PartyStateManager)}] Toggled overriding native party service id, id is now: {_nativePartyServiceId}");
        }

        //Cycle through all the popups for join party failed
        private void Debug_CycleJoinFailedPopups()
        {
            // Goes through every JoinFailedReason, one per call, wrapping to the first after the
            // last.
            JoinFailedReason[] allReasons = (JoinFailedReason[])Enum.GetValues(typeof(JoinFailedReason));
            if(_debugPopUpCount >= allReasons.Length)
            {
                _debugPopUpCount = 0;
            }
            Debug.Log($"Triggering popup for JoinFailedReason: {allReasons[_debugPopUpCount].ToString()}");
            var reason = allReasons[_debugPopUpCount];
            // Uses the normal popup mapping, so unmapped reasons show the default text.
            ShowFailedToJoinPartyPopup(reason, new ErrorPopupInfo(reason));
            _debugPopUpCount++;
        }
#endregion Cheats

        #region IPartyInfo
        /// <summary>
        /// Party-derived properties are null outside a party.
        /// </summary>
        public IPartyMember PartyLocalPlayer => Party?.LocalPlayer;

        /// <summary>
        /// Reads from the core service directly, so it may have a value while Party is null.
        /// </summary>
        public string CurrentPartyId { get => _corePartyService.CurrentPartyId; }

        public Dictionary<CrossPlatformMemberID, IPartyMember> PartyRemoteMembers => Party?.RemoteMembers;

        /// <summary>
        /// False outside a party.
        /// </summary>
        public bool AreAllMembersReady()
        {
            return Party?.AreAllMembersReady() ?? false;
        }

        /// <summary>
        /// Based on the cached state, so it works outside a party too.
        /// </summary>
        public bool IsLocalPlayerInMenu()
        {
            return PartyDetails.IsMainMenuGameState(_currentGameState);
        }

        public bool IsLocalPlayerReady()
        {
            return _currentGameState == MemberGameState.Ready;
        }

        public bool IsLocalPlayerJoining()
        {
            return _currentGameState == MemberGameState.JoiningParty;
        }

        /// <summary>
        /// Requires a core service, a core party, a Party and at least 2 members. Several public
        /// queries return 0 or null when this fails.
        /// </summary>
        public bool IsInPartyWithOthers()
        {
            return _corePartyService != null &&
                   _corePartyService.IsInParty() &&
                   Party != null &&
                   Party.GetNumMembers() > 1;
        }

        /// <summary>
        /// False when there is no core service.
        /// </summary>
        public bool IsMemberPartyLeader(CrossPlatformMemberID memberId)
        {
            return _corePartyService?.IsPartyLeader(memberId) ?? false;
        }

        public bool IsMemberLocalPlayer(CrossPlatformMemberID memberId)
        {
            return _corePartyService?.IsLocalMember(memberId) ?? false;
        }

        public bool IsLocalPlayerPartyLeader()
        {
            return _corePartyService?.IsPartyLeader() ?? false;
        }

        /// <summary>
        /// Leadership of the native party, which can differ from core leadership when a designated
        /// member hosts it.
        /// </summary>
        private bool IsLocalPlayerNativePartyLeader()
        {
            return _nativePartyService?.IsPartyLeader() ?? false;
        }

        public bool IsInPartyAndNotLeader()
        {
            return IsInPartyWithOthers() && !IsLocalPlayerPartyLeader();
        }

        /// <summary>
        /// Both Party and the core service must agree. Right after a leave request, one may still
        /// report a party while the other does not.
        /// </summary>
        public bool IsInParty()
        {
            return Party != null && (_corePartyService?.IsInParty() ?? false);
        }

        public bool IsInNativeParty()
        {
            return _nativePartyService?.IsInParty() ?? false;
        }

        /// <summary>
        /// Covers both services. A native creation alone also counts.
        /// </summary>
        public bool IsTryingToCreateParty()
        {
            return (_corePartyService?.IsWaitingForPartyCreation ?? false) ||
                   (_nativePartyService?.IsWaitingForPartyCreation ?? false);
        }

        public bool WasLaunchedWithInvite()
        {
            return (_corePartyService?.WasLaunchedWithInvite ?? false) ||
                   (_nativePartyService?.WasLaunchedWithInvite ?? false);
        }

        /// <summary>
        /// Either service joining counts, so core creation waits on native joins too.
        /// </summary>
        public bool IsRequestingJoinParty()
        {
            return (_corePartyService?.IsRequestingJoinParty ?? false) ||
                   (_nativePartyService?.IsRequestingJoinParty ?? false);
        }

        public bool IsRequestingLeaveParty()
        {
            return (_corePartyService?.IsRequestingLeaveParty ?? false) ||
                   (_nativePartyService?.IsRequestingLeaveParty ?? false);
        }

        /// <summary>
        /// Returns 0 rather than 1 for a solo party. The matchmaking popup logic relies on this.
        /// </summary>
        public int GetNumMembers()
        {
            if (!IsInPartyWithOthers())
            {
                return 0;
            }

            return Party.GetNumMembers();
        }

        /// <summary>
        /// Null when solo, even for the local player's own id.
        /// </summary>
        public IPartyMember GetPartyMember(CrossPlatformMemberID memberID)
        {
            if (!IsInPartyWithOthers())
            {
                return null;
            }

            return Party.GetMember(memberID);
        }

        /// <summary>
        /// Dereferences the core service without a check, so it needs the service to exist.
        /// </summary>
        public CrossPlatformMemberID GetLocalPlayerId()
        {
            return _corePartyService.GetLocalPlayerId();
        }

        public CrossPlatformMemberID GetMemberIdByIndex(int index)
        {
            return _corePartyService.GetMemberIdByIndex(index);
        }

        /// <summary>
        /// Null outside a party.
        /// </summary>
        public List<ShowData> SelectedShows => Party?.SelectedShows;

        /// <summary>
        /// Returns 0 when solo or outside a party.
        /// </summary>
        public int GetNumMembersStillPlaying()
        {
            if (!IsInPartyWithOthers())
            {
                return 0;
            }

            return Party.GetNumPlayersStillPlaying();
        }

        /// <summary>
        /// Emotes are sent only in a party with others, otherwise they are silently dropped.
        /// </summary>
        public void SendEmote(EmotesOption emotesOption)
        {
            if (!IsInPartyWithOthers())
                return;

            Party.SendEmote(emotesOption);
        }

        /// <summary>
        /// The name comes from the core service for any member id.
        /// </summary>
        public string GetFriendPersonaName(CrossPlatformMemberID memberId)
        {
            return _corePartyService.GetFriendPersonaName(memberId);
        }

        #endregion

        #region View Model
        /// <summary>
        /// Creates the party menu screen on the party menu stack, cached across pops, and
        /// configures it with voice, party state and local player. It then sets its visibility
        /// according to showAfterInit.
        /// </summary>
        private void InitializePartyMenuPanel(bool showAfterInit = true)
        {
            var screenMetaData = new ScreenMetaData
            {
                KeepInStackDuringRemoveAll = true,
                Transition = ScreenTransitionType.FadeInAndOut,
                TransitionTime = 0.3f,
                CacheDontDestroyOnPop = true,
                ScreenStack = ScreenStackType.PartyMenu,
                RewiredMap = 24
            };
            // The screen is kept during remove-all and cached on pop, so the same view model
            // survives menu changes.
            _partyMenuPanel = UIManager.Instance.ShowScreen<PartyMenuViewModel>(screenMetaData);
            // Configured with the state at creation time, so a panel made outside a party starts
            // with a null local player.
            _partyMenuPanel.Configure(VoicePartyManager, IsInParty(), PartyLocalPlayer);
            _partyMenuPanel.SetVisibility(showAfterInit, !showAfterInit);
        }

        /// <summary>
        /// Creates the panel if needed, already visible, then makes sure it is shown.
        /// </summary>
        public void ShowPartyMenu()
        {
            if (_partyMenuPanel == null)
            {
                InitializePartyMenuPanel();
            }

            _partyMenuPanel.SetVisibility(true);
        }

        /// <summary>
        /// No-op if the panel was never created.
        /// </summary>
        public void HidePartyMenu()
        {
            if (_partyMenuPanel != null)
            {
                _partyMenuPanel.SetVisibility(false);
            }
        }

        #endregion

        #region IPartyPlatformServiceAccessor

        /// <summary>
        /// Exposes the view model through its panel interface. It is null until the panel is
        /// created.
        /// </summary>
        public IPartyMenuPanel PartyMenu => _partyMenuPanel;

        #endregion

        #region Voice Chat

        /// <summary>
        /// Set by the platform layer through the voice accessor, and nulled by
        /// ClearVoicePartyManager.
        /// </summary>
        public IVoicePartyManager VoicePartyManager { get; private set; }

        #endregion
    }
}
