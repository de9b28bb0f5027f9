/*
 * Shows the local party on a row of main-menu preview characters and drives the party buttons, the
 * group menu, emotes and the start of party matchmaking. RefreshPartyMainMenuDisplay must run
 * first: it fills the preview array and the input player, subscribes the party and voice handlers
 * once, and replays every known member through UpdateMember. UpdateMember is the shared path for
 * live and replayed member data. It updates the name tag and visibility, mirrors remote
 * customisation and emotes, and can start matchmaking. Starting matchmaking unsubscribes those
 * handlers until the next refresh, and OnDestroy releases everything.
 */
using System.Collections;
using System.Collections.Generic;
using Catapult.Modules.Items.Protocol;
using Events;
using FG.Common;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using BrisaRa.ShowSelector;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Slot 0 of the preview array is used for the local player. Remote members are placed by their
    /// MenuIndex, so every index a member can carry must exist in the array.
    /// </summary>
    public class MainMenuPartyDisplay : ViewModel
    {
        /// <summary>
        /// Minimum seconds between local emotes. The check rejects when Time.time - 3 &lt;= last
        /// play time. With the last play at 10s, a press at 12.5s gives 9.5 and is rejected, while
        /// a press at 13.1s gives 10.1 and plays. Because the last time starts at 0, presses in the
        /// first 3 seconds are rejected too.
        /// </summary>
        private const float EmoteLocalPlayLimit = 3f;

        /// <summary>
        /// SetData pairs tag i with preview character i, looping over this array's length, so the
        /// character array must be at least this long.
        /// </summary>
        [SerializeField] private PartyNameTag[] _partyNameTags;
        [SerializeField] private GameObject _buttonParty;
        [SerializeField] private GameObject _buttonAddFriends;
        [SerializeField] private GameObject _loadingRoomSpinner;
        [SerializeField] private GameObject _buttonGroupMenu;
        [SerializeField] private GameObject _FGPartyGroupMenu;
        [SerializeField] private GameObject _onlineFriendPanel;
        [SerializeField] private GameObject _partyDisplayDefaultIcon;
        [SerializeField] private GameObject _inviteNotificationPanel;
        /// <summary>
        /// Comes from SetData or, when empty, from child components during a refresh; indexed by
        /// IPartyMember.MenuIndex throughout.
        /// </summary>
        private MainMenuFallGuy[] _mainMenuFallGuys;
        /// <summary>
        /// Set at the end of each refresh; UpdateInput does nothing while it is null.
        /// </summary>
        private Player _rewiredPlayer;
        /// <summary>
        /// Taken in Start if the services already exist, otherwise when their initialise event
        /// arrives.
        /// </summary>
        private ILobbyService _lobbyService;
        
        [SerializeField]
        private MainMenuViewModel _mainMenuViewModel;
        
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField]
        protected LocalisedStrings _localisedStrings;
        
        [DefaultToFirstInstance(typeof(PlayerProfile))]
        [SerializeField]
        private PlayerProfile _playerProfile;

        /// <summary>
        /// Static, so one flag is shared by every instance; CloseGroupMenu only restores input and
        /// buttons while it is true.
        /// </summary>
        public static bool IsMenuOpen = false;

        /// <summary>
        /// Cap for the friend counter: 999 or more is shown as "999+".
        /// </summary>
        private const int MaxAmountOfPlayers = 999;

        /// <summary>
        /// True once party data has supplied a non-whitespace private lobby code (see
        /// OnPartyDataUpdated).
        /// </summary>
        public bool IsPrivateLobbyEntryCodeValid => !string.IsNullOrWhiteSpace(_privateLobbyEntryCode);

        /// <summary>
        /// Keeps RegisterEvents from adding handlers twice and DeregisterEvents from removing
        /// handlers that were never added.
        /// </summary>
        private bool _eventsRegistered = false;

        /// <summary>
        /// Reused buffer for the show keys, so the selection dictionary is written only after its
        /// keys have been copied out, never while they are being enumerated.
        /// </summary>
        private List<ShowData> _reusableShowList = new List<ShowData>();

        /// <summary>
        /// Handles from Awake and Start, released in OnDestroy; the nullable ones are set in Start.
        /// </summary>
        private EventSystem.Handle _notificationPartyInviteHandle;
        private EventSystem.Handle _toastNotificationDisplay;
        private EventSystem.Handle? _targetsUpdatedHandle;
        private EventSystem.Handle? _partyPromptUpdatedHandle;
        
        /// <summary>
        /// While true, the invite input in UpdateInput is ignored.
        /// </summary>
        private bool _isToastNotificationOnDisplay = false;
        private float _lastTimeLocalEmotePlayed;

        /// <summary>
        /// One pending remote emote together with the slot's handler that must play it.
        /// </summary>
        private struct EmoteToPlayRequest
        {
            public EmotesOption emotesOption;
            public FallGuyPreviewEmoteHandler emoteHandler;
        }

        /// <summary>
        /// Remote emotes waiting for their slot's current preview to finish; drained first-in
        /// first-out by PlayQueuedEmotes and emptied in OnDisable.
        /// </summary>
        private readonly Queue<EmoteToPlayRequest> _remoteEmotesToPlayQueue = new Queue<EmoteToPlayRequest>();

        /// <summary>
        /// Server Unix time when the local player joined, null outside a party. Emotes stamped at
        /// or before it are ignored, so joining at 1000 skips an emote stamped 990. While null, the
        /// lifted comparison is false and nothing is skipped.
        /// </summary>
        private long? _partyLocalPlayerJoinedTimestamp;
        /// <summary>
        /// Non-null only while PlayQueuedEmotes is draining the queue.
        /// </summary>
        private Coroutine _playQueuedEmotesCoroutine;

        private string _privateLobbyEntryCode;

        private bool _showOpenPartyPrompt = false;

        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged.
        /// </summary>
        public bool ShowOpenPartyPrompt
        {
            get => _showOpenPartyPrompt;
            set
            {
                _showOpenPartyPrompt = value;
                RaisePropertyChanged(nameof(ShowOpenPartyPrompt), _showOpenPartyPrompt);
            }
        }

        /// <summary>
        /// Display text set by OnOnlineFriendsCountUpdated; it keeps its last value while the count
        /// is zero.
        /// </summary>
        public string AmountOfFriendsOnline { get; private set; }

        /// <summary>
        /// Sets the starting visibility of the friend panel, default icon and invite badge, and
        /// registers the three handlers whose handles OnDestroy releases.
        /// </summary>
        private void Awake()
        {
            _onlineFriendPanel.SetActive(false);
            _partyDisplayDefaultIcon.SetActive(true);
            _inviteNotificationPanel.SetActive(false);

            _partyPromptUpdatedHandle = Broadcaster.Instance.Register<OnOpenPartyPromptVisibilityChanged>(evt =>
            {
                ShowOpenPartyPrompt = evt.ShowPrompt;
            });

            _toastNotificationDisplay = Broadcaster.Instance.Register<OnToastNotificationDisplay>(OnToastNotificationDisplay);
            _notificationPartyInviteHandle = Broadcaster.Instance.Register<OnInvitationReceived>(OnInviteReceivedPartyButtonUpdate);
        }

        /// <summary>
        /// The lobby service may not exist yet, so this falls back to waiting for the services'
        /// initialise event.
        /// </summary>
        private void Start()
        {
            if (CatapultServices.CatapultServices.Instance != null && CatapultServices.CatapultServices.Instance.LobbyService != null)
            {
                _lobbyService = CatapultServices.CatapultServices.Instance.LobbyService;
            }
            else
            {
                // Registered without a handle; OnCatapultInitialised removes itself after its
                // first call.
                Broadcaster.Instance.Register<InitializeCatapultServicesEvent>(OnCatapultInitialised);
            }

            // Keeps the party button's visibility in step with the party setting whenever targets
            // change.
            _targetsUpdatedHandle = Broadcaster.Instance.Register<OnTargetsUpdatedEvent>(_ =>
            {
                if (_buttonParty != null)
                    _buttonParty.SetActive(PlayerTargetSettings.PartiesEnabled);
            });
        }

        /// <summary>
        /// Stopping the coroutine drops any pending remote emotes. Clearing the field lets the next
        /// queued emote start a fresh drain.
        /// </summary>
        private void OnDisable()
        {
            if (_playQueuedEmotesCoroutine != null)
            {
                StopCoroutine(_playQueuedEmotesCoroutine);
                _playQueuedEmotesCoroutine = null;
            }
            _remoteEmotesToPlayQueue.Clear();
        }

        private void OnCatapultInitialised(InitializeCatapultServicesEvent e)
        {
            _lobbyService = CatapultServices.CatapultServices.Instance.LobbyService;
            Broadcaster.Instance.Deregister<InitializeCatapultServicesEvent>(OnCatapultInitialised);
        }

        /// <summary>
        /// Anything other than a MainMenuFallGuy[] leaves the array null, and no tags are wired.
        /// </summary>
        public override void SetData(object data)
        {
            _mainMenuFallGuys = data as MainMenuFallGuy[];

            if (_mainMenuFallGuys != null)
            {
                for (int i = 0; i < _partyNameTags.Length; i++)
                {
                    _mainMenuFallGuys[i].partyNameTag = _partyNameTags[i];
                }
            }
        }

        /// <summary>
        /// Public entry point for rebuilding the party display; also resubscribes handlers that
        /// matchmaking removed.
        /// </summary>
        public void RefreshPartyMainMenuDisplay()
        {
            RefreshPartyDisplay();
        }

        /// <summary>
        /// Order matters: buttons first, then handler registration and member-state resets. The
        /// preview array must be filled before ReloadPartyMemberData indexes it, and the input
        /// player is fetched last.
        /// </summary>
        private void RefreshPartyDisplay()
        {
            if (PartyStateManager.Instance == null)
            {
                // Something has gone wrong in initialising.
                Debug.Log("Disabling parties");
                DisableAllPartyUI();
                return;
            }

            // With other members present, the group-menu button replaces the add-friends button
            // and the spinner is hidden.
            if (PartyStateManager.Instance.IsInPartyWithOthers())
            {
                if (_buttonGroupMenu != null)
                    _buttonGroupMenu.SetActive(true);
                if (_buttonAddFriends != null)
                    _buttonAddFriends.SetActive(false);
                if (_loadingRoomSpinner != null)
                    _loadingRoomSpinner.SetActive(false);
            }
            else
            {

                // Alone, the spinner shows instead of the add-friends button while a party is
                // being created.
                bool isSearchingOrCreatingParty = PartyStateManager.Instance.IsTryingToCreateParty();

                if (_buttonGroupMenu != null)
                    _buttonGroupMenu.SetActive(false);
                if (_buttonAddFriends != null)
                    _buttonAddFriends.SetActive(!isSearchingOrCreatingParty);
                if (_loadingRoomSpinner != null)
                    _loadingRoomSpinner.SetActive(isSearchingOrCreatingParty);
            }
            
            // Handlers are subscribed here rather than in Awake, so they only exist after a
            // refresh and are added back after matchmaking removed them.
            RegisterEvents();

            if (!PartyStateManager.Instance.IsLocalPlayerJoining())
            {
                // This is a fallback when exiting the menu but has failed to set the status to not ready,
                // or if the player was kicked by the Leader.
                PartyStateManager.Instance.SetLocalMemberGameState(PartyService.MemberGameState.NotReady);
            }

            // Blanks the per-member region and show entries this member publishes to the party.
            if (PartyStateManager.Instance.IsInParty())
            {
                PartyStateManager.Instance.SetStringPartyMemberData("PreferredMatchmakingRegionId", "");
                PartyStateManager.Instance.SetStringPartyMemberData("SelectedShowId", "");
            }

            // Runs before ReloadPartyMemberData, which reads this array.
            if (_mainMenuFallGuys == null || _mainMenuFallGuys.Length == 0)
            {
                Debug.LogWarning("MainMenuFallGuys not assigned, trying to find components in the scene.");
                _mainMenuFallGuys = GetComponentsInChildren<MainMenuFallGuy>();
            }

            // Replays all members through UpdateMember, which can also run the all-ready check and
            // start matchmaking.
            ReloadPartyMemberData();

            // Fallback lookup in parents when the view model was not assigned; Update reads it to
            // decide whether to take input.
            if (!_mainMenuViewModel)
            {
                Debug.LogWarning("MainMenuManager not assigned, trying to find component in the scene.");
                _mainMenuViewModel = GetComponentInParent<MainMenuViewModel>(); 
            }

            // Rewired player 0 provides every main-menu action read in UpdateInput.
            _rewiredPlayer = ReInput.players.GetPlayer(0);
        }

        /// <summary>
        /// Cancels the current preview on every slot that has an emote handler.
        /// </summary>
        private void OnMainMenuLoseFocus(MainMenuLoseFocusEvent obj)
        {
            foreach (var fallGuy in _mainMenuFallGuys)
            {
                var emoteHandler = fallGuy.PreviewEmoteHandler;
                if (emoteHandler)
                {
                    emoteHandler.CancelPreviewingEmote();
                }
            }
        }

        /// <summary>
        /// A null option or one inside the cooldown is ignored. The cooldown restarts and the emote
        /// is sent to the party only when slot 0 actually plays it, so a press while slot 0 is busy
        /// is neither sent nor counted.
        /// </summary>
        private void PlayEmoteFromLocalPlayer(EmotesOption emotesOption)
        {
            if (emotesOption == null || Time.time - EmoteLocalPlayLimit <= _lastTimeLocalEmotePlayed)
            {
                return;
            }

            if (TryPlayEmote(emotesOption, 0, queueIfPlaying: false))
            {
                _lastTimeLocalEmotePlayed = Time.time;
                PartyStateManager.Instance.SendEmote(emotesOption);
            }
        }

        /// <summary>
        /// Returns true when the emote played at once or was queued. It returns false for an
        /// out-of-range slot, a missing handler, or a busy handler when queueing is off.
        /// </summary>
        private bool TryPlayEmote(EmotesOption emotesOption, int fallGuyIndex, bool queueIfPlaying)
        {
            if (fallGuyIndex < 0 || fallGuyIndex >= _mainMenuFallGuys.Length)
            {
                return false;
            }
            
            var emoteHandler = _mainMenuFallGuys[fallGuyIndex].PreviewEmoteHandler;
            // Unity's overloaded equality also treats destroyed handlers as false here.
            if (emoteHandler == false)
            {
                return false;
            }

            // A null preview coroutine means the handler is idle, so the emote plays at once.
            if (emoteHandler.PreviewCoroutine == null)
            {
                emoteHandler.PlayEmoteAnimation(emotesOption);
                return true;
            }

            if (queueIfPlaying)
            {
                _remoteEmotesToPlayQueue.Enqueue(new EmoteToPlayRequest
                {
                    emoteHandler = emoteHandler,
                    emotesOption = emotesOption
                });

                // Only one drain coroutine runs; later requests join its queue.
                if (_playQueuedEmotesCoroutine == null)
                {
                    _playQueuedEmotesCoroutine = StartCoroutine(PlayQueuedEmotes());
                }

                return true;
            }

            return false;

        }

        /// <summary>
        /// Requests are handled strictly in order. A request waiting on a busy handler also delays
        /// later requests for idle handlers. Requests added during the wait are picked up because
        /// the loop re-checks the count.
        /// </summary>
        private IEnumerator PlayQueuedEmotes()
        {
            while (_remoteEmotesToPlayQueue.Count > 0)
            {
                var request = _remoteEmotesToPlayQueue.Dequeue();

                // Wait until preview emote coroutine finishes
                while (request.emoteHandler.PreviewCoroutine != null)
                {
                    yield return null;
                }

                request.emoteHandler.PlayEmoteAnimation(request.emotesOption);
            }

            // Cleared on normal completion so the next queued emote starts a new coroutine.
            _playQueuedEmotesCoroutine = null;
        }

        /// <summary>
        /// The flag is set after the block, so later calls add nothing until DeregisterEvents
        /// clears it.
        /// </summary>
        private void RegisterEvents()
        {
            if (_eventsRegistered == false)
            {
                Broadcaster.Instance.Register<MainMenuLoseFocusEvent>(OnMainMenuLoseFocus);
                PartyStateManager.Instance.OnMemberDetailsUpdated += OnMemberDetailsUpdated;
                PartyStateManager.Instance.OnPlayerJoinedOrLeft += OnPlayerJoinedOrLeft;
                PartyStateManager.Instance.OnPartyJoined += OnPartyJoined;
                PartyStateManager.Instance.OnPartyLeft += OnPartyLeft;
                PartyStateManager.Instance.OnCreatePartyFailed += OnCreatePartyError;
                PartyStateManager.Instance.OnPartyJoinFailed += OnPartyJoinedError;
                PartyStateManager.Instance.OnPartyDataUpdated += OnPartyDataUpdated;
                PartyStateManager.Instance.OnPartyLeaderChanged += OnPartyLeaderChanged;
                PartyStateManager.Instance.VoicePartyManager.OnMemberDetailsUpdated += OnMemberDetailsUpdatedVoice;
                PartyStateManager.Instance.VoicePartyManager.OnMemberUpdateReceiving += OnUpdateVoiceReceiving;
                Broadcaster.Instance.Register<OnEOSOverlayChangedEvent>(OnEOSOverlayChange);
                Broadcaster.Instance.Register<OnEOSNativePopupAccepted>(OnEOSNativePopupAccepted);
                Broadcaster.Instance.Register<PlayerNameOrVisibilityChanged>(OnPlayerNameChanged);
            }

            _eventsRegistered = true;
        }

        /// <summary>
        /// Shared path for live and replayed member updates. An index outside the preview array is
        /// logged and skipped. Otherwise the name tag, visibility, customisation, leader mark and
        /// emote are updated, then the party UI, and finally the all-ready check runs.
        /// </summary>
        private void UpdateMember(IPartyMember partyMember, bool isUpdateFromPartyLeader)
        {
            if (partyMember.MenuIndex < 0 || partyMember.MenuIndex >= _mainMenuFallGuys.Length)
            {
                Debug.Log($"Menu index is out of bounds {partyMember.MenuIndex}");
                return;
            }

            MainMenuFallGuy fallGuy = _mainMenuFallGuys[partyMember.MenuIndex];

            fallGuy.ShowNameTag(true); // Always show the NameTag even if the local player is a Fall Guy model.
            fallGuy.partyNameTag.SetPlatformIcon(partyMember.PlatformId);
            fallGuy.partyNameTag.TryRetrievePlayerName(partyMember);
            fallGuy.partyNameTag.SetStatus(partyMember.GameState);
            fallGuy.partyNameTag.SetVoiceChatState(partyMember);

            // A slot marked as waiting by OnPlayerJoinedOrLeft stays hidden until the member can
            // be displayed. It is then activated and the mark cleared.
            if (fallGuy.waitingForPlayerInfo)
            {
                if (partyMember.CanDisplayInMenu)
                {
                    fallGuy.SetFallGuyActive(true, true);
                    fallGuy.waitingForPlayerInfo = false;
                }
            }
            else
            {
                fallGuy.SetFallGuyActive(true, false); // Make sure they are visible in case VisibleTimestamp is later (e.g. Party appears "Not Ready")
            }

            // Only remote members whose loadout differs are re-applied, so repeated updates don't
            // reset an unchanged character.
            if (!partyMember.IsLocal && partyMember.Customisation != null && !partyMember.Customisation.LoadoutSelectionEquals(fallGuy.CustomisationSelection))
            {
                // We try to refresh the whole loadout tree here.
                fallGuy.CustomisationSelection = partyMember.Customisation;
            }

            // A follower auto-starts only if it has not asked to leave and is not NotReady itself.
            // The leader's update must show Ready with a recorded previous state, the main menu
            // must be on the Lobby view, and the mode must not be PrivateLobbyMinimal, which
            // OnPartyDataUpdated handles through the entry code.
            if (!PartyStateManager.Instance.IsLocalPlayerPartyLeader()
                && isUpdateFromPartyLeader
                && !PartyStateManager.Instance.IsRequestingLeaveParty()
                && PartyStateManager.Instance.PartyLocalPlayer.GameState != PartyService.MemberGameState.NotReady)
            {
                // If local player isn't the party leader, and the party is Ready + In Menu, then trigger matchmaking.
                if (partyMember.GameState == PartyService.MemberGameState.Ready &&
                    partyMember.PreviousGameState.HasValue &&
                    MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.TryFindMainMenuManager() is { CurrentNavigationView: MainMenuViews.Lobby } &&
                    Singleton<ShowsManager>.Instance.SelectedGameMode != ShowsManager.GameMode.PrivateLobbyMinimal)
                {
                    StartMatchmakingWithParty();
                }
            }

            // The leader mark follows the flag computed by the caller for this member.
            fallGuy.partyNameTag.SetPartyLeader(isUpdateFromPartyLeader);

            // Called after the visibility updates above, so the slot is already active when a
            // remote emote is played or queued.
            TryPlayEmoteFromRemotePlayer(partyMember);

            UpdatePartyUI();

            // Runs after each member update, so the leader starts matchmaking as soon as the last
            // member turns Ready.
            CheckAndNotifyAllMembersAreReady();
        }

        /// <summary>
        /// Handlers are removed first, so member updates caused by setting the local state to Ready
        /// no longer reach this object until the next refresh.
        /// </summary>
        private void StartMatchmakingWithParty()
        {
            DeregisterEvents();
            Broadcaster.Instance.Broadcast(new StartPartyMatchmaking());
            PartyStateManager.Instance.SetLocalMemberGameState(PartyService.MemberGameState.Ready);
        }

        /// <summary>
        /// Called only from UpdateMember after its index check. Emotes stamped before joining are
        /// skipped. Only a stamp newer than the slot's last played stamp is played, so stamps 500
        /// then 500 again play once, while 500 then 520 play twice.
        /// </summary>
        private void TryPlayEmoteFromRemotePlayer(IPartyMember partyMember)
        {
            if (partyMember.PlayedEmoteAtUnixTimestamp <= _partyLocalPlayerJoinedTimestamp)
            {
                return;
            }

            if (partyMember.PlayedEmoteAtUnixTimestamp > _mainMenuFallGuys[partyMember.MenuIndex].LastPlayedEmoteServerTimestamp)
            {
                // This condition is to check if the current played emote is not the same as the previous played emote.
                _mainMenuFallGuys[partyMember.MenuIndex].LastPlayedEmoteServerTimestamp = partyMember.PlayedEmoteAtUnixTimestamp;
                
                // The id is cast to uint for the lookup; an unknown id yields null and nothing
                // plays.
                var emotes = Singleton<CustomisationManager>.Instance.GetEmoteOptionsWithId((uint)partyMember.PlayedEmoteId);
                
                if (emotes != null)
                {
                    // Remote emotes queue behind a running preview instead of being dropped.
                    TryPlayEmote(emotes, partyMember.MenuIndex, queueIfPlaying: true);
                }
            }
        }

        /// <summary>
        /// Voice activity only refreshes the slot's voice indicator, and only for an index inside
        /// the array.
        /// </summary>
        private void OnUpdateVoiceReceiving(IPartyMember partyMember)
        {
            if (partyMember.MenuIndex >= 0 &&
                partyMember.MenuIndex < _mainMenuFallGuys.Length)
            {
                var currentFallGuy = _mainMenuFallGuys[partyMember.MenuIndex];
                currentFallGuy.partyNameTag.SetVoiceChatState(partyMember);
            }
        }

        /// <summary>
        /// Zero hides the friend panel and shows the default icon without raising a change. Any
        /// other count shows the panel and text: 42 gives "42", 1500 gives "999+", and a negative
        /// count is shown as is.
        /// </summary>
        public void OnOnlineFriendsCountUpdated(int onlineFriendsCount)
        {
            if (onlineFriendsCount == 0)
            {
                _onlineFriendPanel.SetActive(false);
                _partyDisplayDefaultIcon.SetActive(true);
            }
            else
            {
                // The panels are swapped only when the friend panel is not already active in the
                // hierarchy.
                if (_onlineFriendPanel.gameObject.activeInHierarchy == false)
                {
                    _partyDisplayDefaultIcon.SetActive(false);
                    _onlineFriendPanel.SetActive(true);
                }

                if (onlineFriendsCount >= MaxAmountOfPlayers)
                {
                    AmountOfFriendsOnline = MaxAmountOfPlayers + "+";
                }
                else
                {
                    AmountOfFriendsOnline = onlineFriendsCount.ToString();
                }

                RaisePropertyChanged(nameof(AmountOfFriendsOnline));
            }
        }

        public void OnToastNotificationDisplay(OnToastNotificationDisplay evt)
        {
            _isToastNotificationOnDisplay = evt.IsShowing;
        }

        /// <summary>
        /// Any invitation shows the badge. Invite input, an input-exclusive overlay or an accepted
        /// native popup hides it.
        /// </summary>
        public void OnInviteReceivedPartyButtonUpdate(OnInvitationReceived evt)
        {
            if (_inviteNotificationPanel.activeInHierarchy == false)
            {
                _inviteNotificationPanel.SetActive(true);
            }
        }

        /// <summary>
        /// Followers only, and only when the shows manager exists. A valid entry code in
        /// PrivateLobbyMinimal mode starts matchmaking. The show selection is then mirrored from
        /// the party: every known show is set to false, the party's shows are set to true (added if
        /// absent), and the result is broadcast.
        /// </summary>
        public void OnPartyDataUpdated()
        {
            PartyStateManager partyStateManager = PartyStateManager.Instance;
            
            if (!partyStateManager.IsLocalPlayerPartyLeader())
            {
                if (Singleton<ShowsManager>.Instance != null)
                {
                    _privateLobbyEntryCode = partyStateManager.GetLobbyEntryCode();
                    
                    if (IsPrivateLobbyEntryCodeValid && Singleton<ShowsManager>.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobbyMinimal)
                    {
                        Singleton<ShowsManager>.Instance.PrivateLobbyEntryCode = _privateLobbyEntryCode;
                        StartMatchmakingWithParty();
                    }
                    
                    // Reset selection status of all shows and fill from Shows in Party
                    _reusableShowList.Clear();
                    foreach (var def in Singleton<ShowsManager>.Instance.SelectedShowDef.Keys)
                    {
                        _reusableShowList.Add(def);
                    }
                    for (var i = 0; i < _reusableShowList.Count; i++)
                    {
                        Singleton<ShowsManager>.Instance.SelectedShowDef[_reusableShowList[i]] = false;
                    }
                    for (var i = 0; i < partyStateManager.SelectedShows.Count; i++)
                    {
                        Singleton<ShowsManager>.Instance.SelectedShowDef[partyStateManager.SelectedShows[i]] = true;
                    }
                    
                    Broadcaster.Instance.Broadcast(new ShowSelectedChanged { ShowDefs = Singleton<ShowsManager>.Instance.SelectedShowDef });
                    // End of Shows in Party
                }
            }
        }

        /// <summary>
        /// Nothing happens when alone or while any member is not Ready. With all Ready, only the
        /// leader starts matchmaking; followers start through UpdateMember when they see the leader
        /// turn Ready.
        /// </summary>
        private void CheckAndNotifyAllMembersAreReady()
        {
            if (PartyStateManager.Instance.IsInPartyWithOthers())
            {
                if (!PartyStateManager.Instance.AreAllMembersReady())
                {
                    return;
                }

                Debug.Log("Broadcast All players ready");

                if (PartyStateManager.Instance.IsLocalPlayerPartyLeader())
                {
                    DeregisterEvents();
                    Broadcaster.Instance.Broadcast(new StartPartyMatchmaking());
                    PartyStateManager.Instance.SetLocalMemberGameState(PartyService.MemberGameState.Ready);
                }
            }
        }

        /// <summary>
        /// A name or visibility change rebuilds every slot rather than just the one that changed.
        /// </summary>
        private void OnPlayerNameChanged(PlayerNameOrVisibilityChanged obj)
        {
            ReloadPartyMemberData();
        }

        /// <summary>
        /// Releases the party handlers and the four handles kept from Awake and Start before the
        /// base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            DeregisterEvents();
            Broadcaster.Instance.Deregister(_targetsUpdatedHandle);
            Broadcaster.Instance.Deregister(_partyPromptUpdatedHandle);
            Broadcaster.Instance.Deregister(_toastNotificationDisplay);
            Broadcaster.Instance.Deregister(_notificationPartyInviteHandle);
            base.OnDestroy();
        }

        /// <summary>
        /// The flag is cleared before removal. Broadcaster handlers are removed even without a
        /// party manager, and voice handlers only when a voice manager exists.
        /// </summary>
        private void DeregisterEvents()
        {
            if (_eventsRegistered == false)
            {
                return;
            }

            _eventsRegistered = false;
            Broadcaster.Instance.Deregister<MainMenuLoseFocusEvent>(OnMainMenuLoseFocus);
            Broadcaster.Instance.Deregister<OnEOSOverlayChangedEvent>(OnEOSOverlayChange);
            Broadcaster.Instance.Deregister<OnEOSNativePopupAccepted>(OnEOSNativePopupAccepted);
            Broadcaster.Instance.Deregister<PlayerNameOrVisibilityChanged>(OnPlayerNameChanged);
            if (PartyStateManager.Instance == null)
            {
                return;
            }

            PartyStateManager.Instance.OnPartyJoined -= OnPartyJoined;
            PartyStateManager.Instance.OnPartyLeft -= OnPartyLeft;
            PartyStateManager.Instance.OnMemberDetailsUpdated -= OnMemberDetailsUpdated;
            PartyStateManager.Instance.OnPlayerJoinedOrLeft -= OnPlayerJoinedOrLeft;
            PartyStateManager.Instance.OnCreatePartyFailed -= OnCreatePartyError;
            PartyStateManager.Instance.OnPartyJoinFailed -= OnPartyJoinedError;
            PartyStateManager.Instance.OnPartyDataUpdated -= OnPartyDataUpdated;
            PartyStateManager.Instance.OnPartyLeaderChanged -= OnPartyLeaderChanged;

            if (PartyStateManager.Instance.VoicePartyManager != null)
            {
                PartyStateManager.Instance.VoicePartyManager.OnMemberDetailsUpdated -= OnMemberDetailsUpdatedVoice;
                PartyStateManager.Instance.VoicePartyManager.OnMemberUpdateReceiving -= OnUpdateVoiceReceiving;
            }
        }

        /// <summary>
        /// The invite badge is hidden only when the overlay takes exclusive input.
        /// </summary>
        private void OnEOSOverlayChange(OnEOSOverlayChangedEvent evt)
        {
            if (evt.isInputExclusive == true)
            {
                _inviteNotificationPanel.SetActive(false);
            }
        }

        private void OnEOSNativePopupAccepted(OnEOSNativePopupAccepted evt)
        {
            _inviteNotificationPanel.SetActive(false);
        }

        /// <summary>
        /// Input is read only while the main menu view model exists and is active and enabled.
        /// </summary>
        void Update()
        {
            if (_mainMenuViewModel != null && _mainMenuViewModel.isActiveAndEnabled)
            {
                UpdateInput();
            }
        }

        /// <summary>
        /// The group-menu action only closes the menu, and does nothing unless it is open. The
        /// emote directions are an if/else chain, so at most one emote per frame, with top checked
        /// first. Invite input is ignored while a toast shows.
        /// </summary>
        private void UpdateInput()
        {
            if (_rewiredPlayer is null)
            {
                return;
            }
            
            if (_rewiredPlayer.GetButtonDown((int)MainMenuActions.OpenGroupMenu))
            {
                CloseGroupMenu();
            }
            
            if (_rewiredPlayer.GetButtonDown((int)MainMenuActions.EmoteWheel_Top))
            {
                PlayEmoteFromLocalPlayer(_playerProfile.CustomisationSelections.EmoteTopOption);
            }
            else if (_rewiredPlayer.GetButtonDown((int)MainMenuActions.EmoteWheel_Right))
            {
                PlayEmoteFromLocalPlayer(_playerProfile.CustomisationSelections.EmoteRightOption);
            }
            else if (_rewiredPlayer.GetButtonDown((int)MainMenuActions.EmoteWheel_Bottom))
            {
                PlayEmoteFromLocalPlayer(_playerProfile.CustomisationSelections.EmoteBottomOption);
            }
            else if (_rewiredPlayer.GetButtonDown((int)MainMenuActions.EmoteWheel_Left))
            {
                PlayEmoteFromLocalPlayer(_playerProfile.CustomisationSelections.EmoteLeftOption);
            }

            if (_rewiredPlayer.GetButtonDown((int)MainMenuActions.InviteFriends) && _isToastNotificationOnDisplay == false)
            {
                InviteFriendsOrOpenGroupMenu();
            }
        }

        public void LeavePartyPressed()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
            LeaveParty(PartyService.LeaveReason.ActiveLeave);
        }

        /// <summary>
        /// Closes the group menu and drops ready state before leaving, then clears cached party
        /// names.
        /// </summary>
        private void LeaveParty(PartyService.LeaveReason reason)
        {
            CloseGroupMenu();
            PartyStateManager.Instance.SetLocalMemberGameState(PartyService.MemberGameState.NotReady);
            PartyStateManager.Instance.LeaveParty(reason);
            Singleton<PlayerNameManager>.Instance.PartyMemberNameCache.ClearPartyNames();
        }

        /// <summary>
        /// Does nothing while button 12 of the first joystick is held (false when there is no
        /// joystick) or when parties are disabled. Otherwise it hides the invite badge and opens
        /// the invite flow.
        /// </summary>
        public void InviteFriendsOrOpenGroupMenu()
        {
            bool isTouchpadPressed = _rewiredPlayer.controllers.GetController(ControllerType.Joystick, 0)?.GetButtonById(12) ?? false;
            
            if (isTouchpadPressed)
            {
                return;
            }

            if (!PlayerTargetSettings.PartiesEnabled)
            {
                return;
            }

            _inviteNotificationPanel.SetActive(false);
            InviteFriends();
        }

        public void InviteFriendsPressed()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
            InviteFriends();
        }

        /// <summary>
        /// The group menu is closed before the invite flow starts.
        /// </summary>
        private void InviteFriends()
        {
            CloseGroupMenu();
            PartyStateManager.Instance.TryTriggerCoreInviteFlow();
        }

        /// <summary>
        /// Blocked during main-menu transitions. Switches input to the group-menu map, disables the
        /// play button and top bar, and sets the shared flag that CloseGroupMenu checks before
        /// undoing these steps.
        /// </summary>
        public void OpenGroupMenu()
        {
            if (MainMenuViewModel.IsInBlockingTransition()) return;
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears);
            
            Singleton<RewiredManager>.Instance.SetActiveMap((int)Rewired.ControllerMapCategory.Menu_GroupMenu);

            _FGPartyGroupMenu.SetActive(true);
            Broadcaster.Instance.RaiseEvent(new TogglePlayButtonEnabledEvent { Enable = false });
            Broadcaster.Instance.Broadcast(new TopBarBlockEvent(false)); 
            
            IsMenuOpen = true; 
        }
        
        public void CloseGroupMenuPressed()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
            CloseGroupMenu();
        }

        /// <summary>
        /// Input map, play button and top bar are restored once per open, even if the menu object
        /// is already inactive. The cancel sound and button changes happen only when the menu
        /// object is active.
        /// </summary>
        private void CloseGroupMenu()
        {
            if (!IsMenuOpen) return;
            
            Singleton<RewiredManager>.Instance.RestorePreviousMapState(0);
            Broadcaster.Instance.RaiseEvent(new TogglePlayButtonEnabledEvent { Enable = true });
            Broadcaster.Instance.Broadcast(new TopBarBlockEvent(true)); 
            
            IsMenuOpen = false;

            if (!_FGPartyGroupMenu.activeSelf)
            {
                return;
            }

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel);

            if (PartyStateManager.Instance.IsInParty())
            {
                if (_buttonAddFriends != null)
                    _buttonAddFriends.SetActive(false);
                _FGPartyGroupMenu.SetActive(false);
                SetReadyButtonStatus();
            }
            else
            {
                if (_buttonAddFriends != null)
                    _buttonAddFriends.SetActive(true);
                if (_buttonGroupMenu != null)
                    _buttonGroupMenu.SetActive(false);
                _FGPartyGroupMenu.SetActive(false);
            }
        }

        /// <summary>
        /// Forwards to the party menu only when both the manager and its menu exist.
        /// </summary>
        public void OpenPartyMenuPressed()
        {
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.PartyMenu != null)
            {
                PartyStateManager.Instance.PartyMenu.OnPartyPromptPressed();
            }
        }

        /// <summary>
        /// Records the join time used to ignore emotes that were played before joining.
        /// </summary>
        private void OnPartyJoined()
        {
            _partyLocalPlayerJoinedTimestamp  = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTimeInUnixTimestamp();
            UpdatePartyUI();
        }

        /// <summary>
        /// The join time is cleared after the UI update, so later emotes are no longer filtered
        /// until the next join.
        /// </summary>
        private void OnPartyLeft(PartyService.LeaveReason reason)
        {
            CloseGroupMenu();
            UpdatePartyUI();
            _partyLocalPlayerJoinedTimestamp = null;
        }

        /// <summary>
        /// Any create failure falls back to the party-less layout; reason and error are not used
        /// here.
        /// </summary>
        private void OnCreatePartyError(PartyService.CreatePartySource source, PartyService.CreateFailedReason reason, string error, ErrorPopupInfo errorInfo = null)
        {
            DisableAllPartyUI();
        }

        private void OnPartyJoinedError(PartyService.JoinFailedReason reason, string error, ErrorPopupInfo errorInfo = null)
        {
            // Don't worry about tracking state, since the Create Party failing will handle all of that.
            DisableAllPartyUI();
        }

        /// <summary>
        /// Slot 0 stays visible with only its name tag hidden; every other slot is hidden. Null
        /// entries are skipped.
        /// </summary>
        private void DisablePartiesPlayerDisplay()
        {
            for (int i = 0; i < _mainMenuFallGuys.Length; i++)
            {
                if (i == 0)
                {
                    _mainMenuFallGuys[i]?.ShowNameTag(false);
                    //No return to set 0 not active further down.
                }
                else
                {
                    _mainMenuFallGuys[i]?.SetFallGuyActive(false);
                }
            }
        }

        /// <summary>
        /// Hides all slots, then replays the local member and each remote member through the live
        /// update path before the final UI update. Stored emote stamps stop already-played emotes
        /// from replaying.
        /// </summary>
        private void ReloadPartyMemberData()
        {
            DisablePartiesPlayerDisplay();

            if (PartyStateManager.Instance.IsInParty())
            {
                OnMemberDetailsUpdated(PartyStateManager.Instance.PartyLocalPlayer);

                foreach (IPartyMember partyMember in PartyStateManager.Instance.PartyRemoteMembers.Values)
                {
                    OnMemberDetailsUpdated(partyMember);
                }
            }

            UpdatePartyUI();
        }

        /// <summary>
        /// Leadership is looked up by member id on every update.
        /// </summary>
        private void OnMemberDetailsUpdated(IPartyMember partyMember)
        {
            UpdateMember(partyMember, PartyStateManager.Instance.IsMemberPartyLeader(partyMember.Id));
        }

        /// <summary>
        /// Voice updates flagged as coming from the party manager are skipped.
        /// </summary>
        private void OnMemberDetailsUpdatedVoice(IPartyMember partyMember, bool updateFromPartyManager)
        {
            // Only process voice events where the id is not in the party member's list.
            if (updateFromPartyManager == false)
            {
                OnMemberDetailsUpdated(partyMember);
            }
        }

        /// <summary>
        /// Any join or leave drops the local player back to NotReady. Remote slots above 0 are
        /// shown on login, or marked as waiting if the member can't be displayed yet, and hidden on
        /// logout. The name cache, party UI and leader marks are then refreshed.
        /// </summary>
        private void OnPlayerJoinedOrLeft(IPartyMember partyMember, PartyService.RemoteMemberLoginState loginState)
        {
            if (PartyStateManager.Instance.IsLocalPlayerReady())
            {
                PartyStateManager.Instance.SetLocalMemberGameState(PartyService.MemberGameState.NotReady);
            }

            if (!partyMember.IsLocal && partyMember.MenuIndex > 0)
            {
                if (loginState == PartyService.RemoteMemberLoginState.Login)
                {
                    if (partyMember.CanDisplayInMenu)
                    {
                        _mainMenuFallGuys[partyMember.MenuIndex].SetFallGuyActive(true, true);
                    }
                    else
                    {
                        _mainMenuFallGuys[partyMember.MenuIndex].waitingForPlayerInfo = true;
                    }
                }
                else
                {
                    _mainMenuFallGuys[partyMember.MenuIndex].SetFallGuyActive(false, true);
                }
            }

            Singleton<PlayerNameManager>.Instance.PartyMemberNameCache.ClearPartyNames();
            UpdatePartyUI();
            UpdateLeaderUI();
        }

        private void OnPartyLeaderChanged(CrossPlatformMemberID newLeaderId)
        {
            UpdateLeaderUI();
        }

        /// <summary>
        /// With other members present, slot 0's tag and the group-menu button are shown. Otherwise
        /// everything falls back to DisableAllPartyUI. Both paths raise the show-selector update.
        /// </summary>
        private void UpdatePartyUI()
        {
            if (PartyStateManager.Instance.IsInPartyWithOthers())
            {
                Broadcaster.Instance.RaiseEvent(new UpdateShowSelectorButtonEvent());
                _mainMenuFallGuys[0].ShowNameTag(true);
                if (_buttonAddFriends != null)
                    _buttonAddFriends.SetActive(false);
                if (_buttonGroupMenu != null)
                    _buttonGroupMenu.SetActive(true);
                SetReadyButtonStatus();
            }
            else
            {
                DisableAllPartyUI();
            }
        }

        /// <summary>
        /// Walks members by position and sets each slot's leader mark; members that can't be found
        /// are logged and skipped.
        /// </summary>
        private void UpdateLeaderUI()
        {
            int numMembers = PartyStateManager.Instance.GetNumMembers();
            for (int i = 0; i < numMembers; i++)
            {
                CrossPlatformMemberID memberId = PartyStateManager.Instance.GetMemberIdByIndex(i);
                IPartyMember partyMember = PartyStateManager.Instance.GetPartyMember(memberId);

                if (partyMember == null)
                {
                    Debug.LogWarning("[MainMenuPartyDisplay] Failed to find member");
                    continue;
                }

                var isPartyLeader = PartyStateManager.Instance.IsMemberPartyLeader(memberId);
                _mainMenuFallGuys[partyMember.MenuIndex].partyNameTag.SetPartyLeader(isPartyLeader);
            }
        }

        /// <summary>
        /// Also reached from RefreshPartyDisplay when there is no party manager, which is why a
        /// missing instance counts as not creating a party.
        /// </summary>
        private void DisableAllPartyUI()
        {
            Broadcaster.Instance.RaiseEvent(new UpdateShowSelectorButtonEvent());

            bool isSearchingOrCreatingParty = PartyStateManager.Instance != null && PartyStateManager.Instance.IsTryingToCreateParty();

            if (_loadingRoomSpinner != null)
                _loadingRoomSpinner.SetActive(isSearchingOrCreatingParty);
            if (_buttonAddFriends != null)
                _buttonAddFriends.SetActive(!isSearchingOrCreatingParty);
            if (_buttonGroupMenu != null)
                _buttonGroupMenu.SetActive(isSearchingOrCreatingParty); // Show when trying to connect to party
            _FGPartyGroupMenu?.SetActive(false);

            DisablePartiesPlayerDisplay();
        }

        /// <summary>
        /// Only raises the show-selector update; the button's state is decided by whoever handles
        /// that event.
        /// </summary>
        private void SetReadyButtonStatus()
        {
            Broadcaster.Instance.RaiseEvent(new UpdateShowSelectorButtonEvent());
        }
    }
}
