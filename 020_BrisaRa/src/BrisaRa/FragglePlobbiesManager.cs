/*
 * Keeps the private-lobby show browser's data: tabs built from ScriptableObject configuration, the
 * shows listed under each tab, the highlighted show and a favourites set saved in player prefs.
 * Once Rewired and the CMS are ready, Init builds the tabs, fills them with shows and selects the
 * first tab, and a later CMS parse event rebuilds them the same way. UI code reads the current tab
 * and highlighted show through the properties, changes them through SelectTab, ShowHighlighted and
 * ToggleSelectedShowFavourite, and redraws when a DataChanged event is broadcast. Selecting a show
 * asks the lobby service to switch shows; Fraggle levels first need an auth token. Coroutines fill
 * the Fraggle and my-levels tabs from played, searched and self-created levels fetched over the
 * network.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Catapult;
using Catapult.Protocol;
using Events;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Definition;
using FG.Common.UGCNetworking;
using FallGuys.Player.Protocol.Client.Episodes;
using BrisaRa.CatapultServices;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using BrisaRa.UI.PrivateLobby;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using Rennelor.Tools.ParsingUtils;
using Rennelor.Tools;
using BrisaRa.Fraggle.Permissions;
using UniRx;
using UnityEngine;
using MIVAREX;

namespace BrisaRa
{
    /// <summary>
    /// Singleton that owns every show list and the highlight state; all UI changes go through its
    /// public methods, which announce each change through the Broadcaster.
    /// </summary>
    public class FragglePlobbiesManager : Singleton<FragglePlobbiesManager>
    {
        #region Nested type(s)
        /// <summary>
        /// Event broadcast after any change to tabs, highlight, selection or favourites, so
        /// listeners know which part to redraw.
        /// </summary>
        public class DataChanged : IEvent
        {
            public readonly DataChangedReason Reason;
            public DataChanged(DataChangedReason reason)
            {
                Reason = reason;
            }

            /// <summary>
            /// ShowDataUpdated means the current tab's list changed, Highlighted means only the
            /// highlight moved, FavouritesChanged means a favourite flag changed while a
            /// non-favourite tab is showing, and ShowSelectedFailed follows a rejected or failed
            /// selection.
            /// </summary>
            public enum DataChangedReason
            {
                Highlighted,
                ShowSelected,
                ShowDataUpdated,
                FavouritesChanged,
                ShowSelectedFailed
            }
        }
        #endregion

        #region UIManager localisation Fields
        
        /// <summary>
        /// Localisation keys for the play-count text, one per magnitude bucket;
        /// GetPlayerCountString picks among these four.
        /// </summary>
        private const string PlayCountLocStringHundred = "wle_level_loading_tag_play_count_hundred";
        private const string PlayCountLocStringThousand = "wle_level_loading_tag_play_count_thousand";
        private const string PlayCountLocStringMillion = "wle_level_loading_tag_play_count_million";
        private const string PlayCountLocStringBillion = "wle_level_loading_tag_play_count_billion";
        
        [DefaultToFirstInstance(typeof(LocalisedStrings))] [SerializeField]
        protected LocalisedStrings _localisedStrings;
        #endregion

        #region Fields
        /// <summary>
        /// Configured tabs, read in InitializeAndOrderTabs; each entry supplies id, name, order and
        /// the favourite and Fraggle flags.
        /// </summary>
        [SerializeField] private PrivateLobbiesShowsTabsSO _privateLobbiesShowsTabsSO = null;
        /// <summary>
        /// Configured shows; each entry names the tab it belongs to and refers to the show
        /// definition that gives party sizes, name and image.
        /// </summary>
        [SerializeField] private PrivateLobbiesShowsSO _privateLobbiesShowsSO = null;

        /// <summary>
        /// Tabs sorted by Order; SelectTab and SilentTabReset index into this list, so indices
        /// follow the sorted order, not the configuration order.
        /// </summary>
        private List<PrivateLobbyShowTabData> _tabsData = null;
        /// <summary>
        /// The show the info panel describes; null when the tab is empty or after the enter-code
        /// button clears it, and many properties below dereference it directly.
        /// </summary>
        private PlayerLobbiesData _currentHighlightedShow = null;
        /// <summary>
        /// Used by Contains on the show lists so duplicates are found by the comparer rather than
        /// by reference.
        /// </summary>
        private readonly LevelComparer _levelComparer = new LevelComparer();
        private bool _isShowingEnterCodePanel;

        /// <summary>
        /// Settings read from CMS in Init; MaxRecentLevelsRequested caps the Fraggle and my-levels
        /// lists and the share-code request size.
        /// </summary>
        private FragglePrivateLobbiesSettings _privateLobbySettings;
        private FragglePlobbiesRequestUtil _fragglePlobbiesRequestUtil;

        /// <summary>
        /// Id of the show most recently marked favourite; removing a favourite does not clear it.
        /// </summary>
        private string _lastFavouritedShowId = string.Empty;
        /// <summary>
        /// Ids of the favourite and Fraggle tabs, captured while building tabs so favourites and
        /// fetched levels can be added to the right list.
        /// </summary>
        private string _favouriteTabId = string.Empty;
        private string _fraggleTabId = string.Empty;
        /// <summary>
        /// Show ids the player marked favourite, loaded from player prefs in Init and written back
        /// joined with ';' on every toggle.
        /// </summary>
        private HashSet<string> _favouriteShows;

        /// <summary>
        /// Maps each tab id to its shows in display order; a favourite show's object sits in both
        /// its own list and the favourites list, so a flag change on it shows in both.
        /// </summary>
        private Dictionary<string, LinkedList<PlayerLobbiesData>> _showDictionary =
            new Dictionary<string, LinkedList<PlayerLobbiesData>>();
        private PrivateLobbyShowTabData _currentTab;
        #endregion

        #region Constants / Readonly
        /// <summary>
        /// Tab id of the player's own levels; the tab only gets data when the configuration
        /// contains a tab with this id.
        /// </summary>
        public const string FraggleMyLevelsTabId = "mylevels";
        /// <summary>
        /// Extra share codes allowed beyond MaxRecentLevelsRequested when building the level
        /// request; with a maximum of 10 the request holds at most 16 codes.
        /// </summary>
        private const int OverheadShareCodesToRequest = 5;
        #endregion

        #region Properties
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the forced flag alone enables the feature;
        /// otherwise the player setting must be on and the client must not be automated.
        /// </summary>
        public bool IsFeatureAllowed => IsFeatureGateForced || PlayerTargetSettings.FragglePlobbiesEnabled && !GlobalGameStateClient.Instance.IsAutomatedClient;
        public bool IsFeatureGateForced { get; set; }
        
        /// <summary>
        /// Both conditions gate Init through the coroutine started in Awake.
        /// </summary>
        private bool IsRewiredReady => Rewired.ReInput.isReady;
        private bool IsCmsLoaded => CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.Active;
        public List<PrivateLobbyShowTabData> TabData => _tabsData;
        /// <summary>
        /// Each read builds a fresh copy of the current tab's list, so callers can keep or change
        /// the result without touching the stored lists.
        /// </summary>
        public List<PlayerLobbiesData> ShowData => FindShowsForCurrentTab();
        /// <summary>
        /// Indices 0 to Count-1 of the current tab's shows, taken from its own fresh copy.
        /// </summary>
        public IEnumerable<int> ShowDataIndex => Enumerable.Range(0, FindShowsForCurrentTab().Count);
        public bool IsShowDataNullOrEmpty => FindShowsForCurrentTab().IsNullOrEmpty();
        /// <summary>
        /// These properties read the highlighted show without a null check, so they may be used
        /// only while a show is highlighted.
        /// </summary>
        public string ShowName => _currentHighlightedShow.ShowName;
        public string ShowDescription => _currentHighlightedShow.ShowDescription();
        public string ShowId => _currentHighlightedShow.ShowId;
        public string ShareCode => _currentHighlightedShow.ShowShareCode();
        public string PlayersRequirementText => _currentHighlightedShow.PlayersRequirementText();
        public string ShowImage => _currentHighlightedShow.ShowImageCMS();
        public bool IsFavourite => _currentHighlightedShow.IsFavourite();
        public bool IsFraggle => _currentHighlightedShow.IsFraggle();
        public List<FragglePlobbiesLevelData.TagData> ShowTags => _currentHighlightedShow.Tags();
        public int TagsCount => _currentHighlightedShow.TagsCount();
        /// <summary>
        /// Resolves the creator's nickname option by the id stored on the highlighted show.
        /// </summary>
        public NicknameOption CreatorNickname
        {
            get
            {
                return CustomisationManager.Instance.GetNicknameOptionWithId(PlayerLobbiesDataExtension.CreatorNicknameID(_currentHighlightedShow));
            }
        }

        /// <summary>
        /// Resolves the creator's nameplate option through the customisation manager, in the same
        /// way as the nickname.
        /// </summary>
        public NameplateOption CreatorNameplate
        {
            get
            {
                return CustomisationManager.Instance.GetNameplateOptionWithId(PlayerLobbiesDataExtension.CreatorNameplate(_currentHighlightedShow));
            }
        }

        public string CreatorName => _currentHighlightedShow.CreatorName();
        public PlayerLobbiesData CurrentHighlightedShow => _currentHighlightedShow;
        /// <summary>
        /// Tab-type checks return false while no tab is selected yet.
        /// </summary>
        public bool IsFraggleTab => _currentTab?.IsFraggle ?? false;
        public bool IsFavouriteTab => _currentTab?.IsFavourite ?? false;
        public bool IsMyLevelsTab => _currentTab?.Id == FraggleMyLevelsTabId;
        /// <summary>
        /// Goes through FindShowsForCurrentTab, so a Fraggle tab counts as empty in cabin mode or
        /// without UGC permission.
        /// </summary>
        public bool HasShows => ShowData?.Count > 0;
        public string LastFavouritedShowId => _lastFavouritedShowId;
        public PrivateLobbyShowTabData CurrentTab => _currentTab;
        /// <summary>
        /// The missing-favourites panel is shown only on the favourites tab when it lists nothing.
        /// </summary>
        public bool IsShowingMissingFavouritesPanel => IsFavouriteTab && !HasShows;
        public bool IsShowingShowInfoPanel => HasShows && !IsShowingEnterCodePanel;

        /// <summary>
        /// The stored flag alone is not enough: the panel also needs the Fraggle tab and no
        /// highlighted show, which is why OnEnterCodeButtonPressed clears the highlight before
        /// setting it.
        /// </summary>
        public bool IsShowingEnterCodePanel
        {
            get => IsFraggleTab && _currentHighlightedShow == null && _isShowingEnterCodePanel;
            set
            {
                if (_isShowingEnterCodePanel != value)
                {
                    _isShowingEnterCodePanel = value;
                }
            }
        }
        #endregion
        /// <summary>
        /// Init reads CMS data and touches input-dependent UI, so it waits until Rewired is ready
        /// and the CMS loader is active.
        /// </summary>
        private void Awake()
        {
            StartCoroutine(
                CoroutineUtils.ExecuteAfterPredicate(() => IsRewiredReady && IsCmsLoaded, Init)
            );
        }

        /// <summary>
        /// Deregisters the CMS and debug handlers before the base singleton cleanup.
        /// </summary>
        protected override void OnDestroy()
        {
            UnregisterEvents();
            base.OnDestroy();
        }

        /// <summary>
        /// Returns null when the current tab lists nothing; otherwise the index goes straight to
        /// the list indexer, so it must lie inside the list.
        /// </summary>
        public PlayerLobbiesData GetShowFromIndex(int index)
        {
            var showList = FindShowsForCurrentTab();
            if (showList == null || showList.Count == 0)
            {
                return null;
            }

            return showList[index];
        }

        #region Register/Deregister Events

        /// <summary>
        /// Handles kept so OnDestroy can deregister exactly what RegisterEvents added.
        /// </summary>
        private Events.EventSystem.Handle? _cmsDataParsedEventHandler;
        private Events.EventSystem.Handle? FakeDataLoadLevelEventHandler;
        
        /// <summary>
        /// Called once from Init, after the tab list exists, so a CMS parse event can always
        /// rebuild it.
        /// </summary>
        private void RegisterEvents()
        {
            _cmsDataParsedEventHandler = Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsedEventHandler);
            
            RegisterDebugEvents();
        }

        private void UnregisterEvents()
        {
            Broadcaster.Instance.Deregister(_cmsDataParsedEventHandler);
            _cmsDataParsedEventHandler = null;

            UnregisterDebugEvents();
        }
        
        /// <summary>
        /// A new CMS parse rebuilds tabs and shows from scratch and then selects the first tab, the
        /// same chain Init runs.
        /// </summary>
        private void OnCMSDataParsedEventHandler(CMSDataParsedEvent evt)
        {
            InitializeAndOrderTabs(() => PopulateShows(() => SelectTab(0, false)));
        }
        #endregion

        #region Network events
        
        /// <summary>
        /// Order matters: favourites must be loaded before PopulateShows asks IsShowFavourite, and
        /// the tab list must exist before InitializeAndOrderTabs clears it.
        /// </summary>
        private void Init()
        {
            // Reads the private-lobby settings under the "singleton" entry of the CMS Fraggle
            // settings; this is why Init waits for the CMS.
            _privateLobbySettings = CMSLoader.Instance.CMSData.FraggleSettingsData["singleton"].PrivateLobbiesSettings;
            // Loads the stored favourite ids before any show is built.
            PopulateFavoriteShows();
            // Request helper used by LoadLevel.
            _fragglePlobbiesRequestUtil = new FragglePlobbiesRequestUtil(this);
            _tabsData = new List<PrivateLobbyShowTabData>();

            RegisterEvents();
            
            // Builds tabs, fills them with shows, then selects tab 0 without a tab sound.
            InitializeAndOrderTabs(() => PopulateShows(() => SelectTab(0, false)));
        }
        #endregion

        #region Tabs

        /// <summary>
        /// Initializes the tabs, ordering happens here too
        /// </summary>
        private void InitializeAndOrderTabs(Action onTabsInitialised)
        {
            // Clearing both collections lets a rebuild after a CMS parse start from empty; shows
            // are added again by PopulateShows.
            _tabsData.Clear();
            _showDictionary.Clear();
            PrivateLobbiesShowTabData privateLobbiesShowTabData = _privateLobbiesShowsTabsSO.PrivateLobbiesShowTabData;
            // Fraggle tabs are left out while the feature is disallowed, so their ids get no list
            // and later lookups find nothing.
            foreach (var tabData in privateLobbiesShowTabData)
            {
                if (tabData.Value.IsFraggle && !MIVAREX.Utility.Singleton<FragglePlobbiesManager>.Instance.IsFeatureAllowed)
                {
                    continue;
                }

                // Tab ids must be unique: the dictionary Add below throws ArgumentException on a
                // repeated id.
                string id = tabData.Value.Id;
                bool favourite = tabData.Value.IsFavourite;
                if (favourite)
                {
                    // If several tabs are flagged favourite or Fraggle, the last one read wins.
                    _favouriteTabId = id;
                }

                bool fraggle = tabData.Value.IsFraggle;
                if (fraggle)
                {
                    _fraggleTabId = id;
                }
                
                // Copies only the fields the UI needs into a new tab entry.
                _tabsData.Add(new PrivateLobbyShowTabData()
                {
                    Id = id,
                    Name = tabData.Value.Name,
                    Order = tabData.Value.Order,
                    IsFavourite = favourite,
                    IsFraggle = fraggle
                });
                // Every kept tab gets an empty list, so PopulateShows can skip shows whose tab was
                // left out.
                _showDictionary.Add(id, new LinkedList<PlayerLobbiesData>());
            }

            // Order the tabs by order value
            _tabsData = _tabsData.OrderBy(x => x.Order).ToList();
            
            // Populate the shows
            onTabsInitialised();
        }

        /// <summary>
        /// Selects the tab at newTabIndex in the sorted list and highlights its first show; the
        /// index is not range-checked.
        /// </summary>
        public void SelectTab(int newTabIndex, bool playAudioEvent)
        {
            // Reselecting the current tab does nothing: no sound and no broadcast.
            if (_currentTab != null && _currentTab.Id == _tabsData[newTabIndex].Id)
            {
                return;
            }
            if (playAudioEvent)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericTabMove);
            }
            
            // Runs before _currentTab changes, so it clears the enter-code flag only when the tab
            // being left is a Fraggle tab.
            TryUpdateEnterCodePanelVisibility(false);
            _currentTab = _tabsData[newTabIndex];
            // An empty list leaves no highlight, which lets the enter-code panel or the
            // empty-state panel show.
            if (_showDictionary.TryGetValue(_currentTab.Id, out var showList))
            {
                if (showList.Count > 0)
                {
                    _currentHighlightedShow = showList.First.Value;
                }
                else
                {
                    _currentHighlightedShow = null;
                }
            }

            // Listeners refresh the whole list for the new tab.
            Broadcaster.Instance.Broadcast(new DataChanged(DataChanged.DataChangedReason.ShowDataUpdated));
        }

        /// <summary>
        /// Moves back to the first tab without a broadcast and without changing the highlighted
        /// show.
        /// </summary>
        public void SilentTabReset()
        {
            _currentTab = _tabsData?.Count > 0 ? _tabsData[0] : null;
        }
        #endregion

        #region Private Events
        /// <summary>
        /// Adds each active configured show to its tab and, if favourite, also to the favourites
        /// tab, then runs the follow-up action.
        /// </summary>
        private void PopulateShows(Action onPopulated)
        {
            PrivateLobbiesShowData privateLobbiesShowData = _privateLobbiesShowsSO.PrivateLobbiesShowData;
            foreach (var showData in privateLobbiesShowData)
            {
                string tabId = showData.Value.Tab.Id;
                // Skips shows whose tab was not built, which includes Fraggle tabs while the
                // feature is disallowed, shows with no definition and inactive shows.
                if (!_showDictionary.ContainsKey(tabId) || showData.Value.ShowRef == null || !showData.Value.IsActive)
                {
                    continue;
                }

                // Party size defaults to the show's own limits, but a private lobby size of Party
                // subtype overrides both; for example 2 and 8 there give "2-8".
                int minPartySize = showData.Value.ShowRef.MinPartySize;
                int maxPartySize = showData.Value.ShowRef.MaxPartySize;
                if (showData.Value.ShowRef.PrivateLobbySize?.SizeSubType == SizeSwitch.ESizeSubType.Party)
                {
                    minPartySize = showData.Value.ShowRef.PrivateLobbySize.MinPlayers;
                    maxPartySize = showData.Value.ShowRef.PrivateLobbySize.MaxPlayers;
                }
                
                bool isFavourite = IsShowFavourite(showData.Value.ShowRef.Id);
                // One object is built and, for favourites, added to two lists, so both show the
                // same data.
                var showInfo = new PrivateLobbyShowData(showData.Value.ShowRef.Id,
                    showData.Value.ShowRef.ShowName,
                    showData.Value.ShowRef.ShowDescription,
                    showData.Value.ShowRef.ShowImageCMS?.Id,
                    PartySizeFormat(minPartySize, maxPartySize),
                    isFavourite);
                AddShowToTab(tabId, showInfo);
                
                if (isFavourite)
                {
                    AddShowToTab(_favouriteTabId, showInfo);
                }
            }

            onPopulated();
        }
        #endregion

        #region Public interface
        /// <summary>
        /// Appends to the end of the tab's list; an unknown tab id is ignored.
        /// </summary>
        private void AddShowToTab(string tabId, PrivateLobbyShowData showData)
        {
            if (_showDictionary.TryGetValue(tabId, out var showList))
            {
                showList.AddLast(showData);
            }
        }
        /// <summary>
        /// Returns a copy of the current tab's list, or null when the tab id is missing from the
        /// dictionary.
        /// </summary>
        private List<PlayerLobbiesData> FindShowsForCurrentTab()
        {
            // Fraggle levels are hidden in cabin mode and whenever UGC permission is anything
            // other than true; the fresh empty list makes the tab look empty rather than missing.
            if (IsFraggleTab && CabinModeStatusHelper.IsUserInCabinMode())
            {
                return new List<PlayerLobbiesData>();
            }

            if (IsFraggleTab && UGCPlatformPermissionsHandler.HasPermission != true)
            {
                return new List<PlayerLobbiesData>();
            }
            
            List<PlayerLobbiesData> foundShows = null;
            if (_showDictionary.TryGetValue(_currentTab.Id, out var showList))
            {
                foundShows = showList.ToList();
            }
            else
            {
                GDbg.DebugLogError("Tab doesn't exist in dictionary data ID -  " + _currentTab.Id);
            }
            
            return foundShows;
        }

        /// <summary>
        /// Highlights the show at the given index, which may be null for an empty tab, and leaves
        /// the enter-code panel.
        /// </summary>
        public void ShowHighlighted(int index)
        {
            //No need to run the check as it is called directly from the UI list component
            _currentHighlightedShow = GetShowFromIndex(index);
            TryUpdateEnterCodePanelVisibility(false);
            Broadcaster.Instance.Broadcast(new DataChanged(DataChanged.DataChangedReason.Highlighted));
        }

        /// <summary>
        /// With nothing highlighted it does nothing; otherwise it records the analytics event and
        /// picks a selection path.
        /// </summary>
        public void SelectShow()
        {
            if (_currentHighlightedShow != null)
            {
                CatapultAnalyticsClient.PrivateLobby.PrivateLobbyShowSelect.TrackEvent();
                // Fraggle levels need an auth token first: the spinner stays up until
                // FraggleShowChanged or OnChangeSelectedShowsError hides it.
                if (IsFraggle && _currentHighlightedShow.IsFraggle())
                {
                    UIManager.Instance.ShowSpinner();
                    AuthTokenParameters parameters = new AuthTokenParameters(ShareCode);
                    UGCNRequestManager.Instance.CreateManagedUGCNRequest(this,
                        UGCNetworkRequests.GetAuthTokenForPlaylistLevel, parameters, OnGetShowAuthToken);
                }
                else
                {
                    // Configured shows broadcast the selection at once, then ask the lobby
                    // service; a later failure arrives as ShowSelectedFailed.
                    Broadcaster.Instance.Broadcast(new PrivateLobbyHostShowSelectedEvent()
                    {
                        ShowName = _currentHighlightedShow.ShowName,
                        ShowImageCMS = this.ShowImage
                    });
                    UpdateCMSLobbyChosenShow();
                    Broadcaster.Instance.Broadcast(new DataChanged(DataChanged.DataChangedReason.ShowSelected));
                }
            }
        }
        /// <summary>
        /// Handles the auth-token reply: a parsed token goes on to the lobby change, while a
        /// missing or unsuccessful response hides the spinner and shows the error.
        /// </summary>
        private void OnGetShowAuthToken(ResponseHandlerObject result)
        {
            var response = result.Response as UGCNetworkAzure.WebResponse;

            if (response != null)
            {
                if (response.success)
                {
                    try
                    {
                        // Reads the token from the response JSON and passes it to the lobby change
                        // request.
                        UpdateFraggleLobbyChosenShow(CreativeModeJSONObject<FraggleAuthTokenDto>.DeserializeObject(response.text).TokenValue);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        UIManager.Instance.HideSpinner();
                        OnChangeSelectedShowsError(null);
                        throw;
                    }
                }
                else
                {
                    UIManager.Instance.HideSpinner();
                    OnChangeSelectedShowsError(null);
                }
            }
            else
            {
                UIManager.Instance.HideSpinner();
                OnChangeSelectedShowsError(null);
            }
        }
        /// <summary>
        /// Sends the highlighted show's id with the auth token; nothing is sent when no lobby
        /// service exists or the share code is empty.
        /// </summary>
        private void UpdateFraggleLobbyChosenShow(string authToken)
        {
            ILobbyService currentLobby = CatapultServices.CatapultServices.Instance.LobbyService;
            if (currentLobby != null && !string.IsNullOrEmpty(ShareCode))
            {
                List<string> shows = new List<string>()
                {
                    ShowId
                };
                // Do runs FraggleShowChanged on each result before the subscription, whose error
                // callback takes exceptions from the request.
                currentLobby
                    .HostChangeSelectedShows(shows, authToken)
                    .Do(FraggleShowChanged)
                    .SubscribeWithOnError(OnChangeSelectedShowsError);
            }
        }
        /// <summary>
        /// Hides the spinner on every result, but only a success broadcasts the selection; an
        /// unsuccessful result broadcasts nothing.
        /// </summary>
        private void FraggleShowChanged(Result<FallGuys.Lobby.Protocol.Client.Lobbies.LobbyDto> result)
        {
            UIManager.Instance.HideSpinner();
            if (result.IsSuccess)
            {
                Broadcaster.Instance.Broadcast(new PrivateLobbyHostShowSelectedEvent()
                {
                    ShowName = _currentHighlightedShow.ShowName,
                    ShowImageCMS = this.ShowImage
                });

                Broadcaster.Instance.Broadcast(new DataChanged(DataChanged.DataChangedReason.ShowSelected));
            }
        }

        /// <summary>
        /// Asks the lobby to switch to the highlighted configured show; it skips the request when
        /// no lobby service exists or ShowId is empty.
        /// </summary>
        public void UpdateCMSLobbyChosenShow()
        {
            ILobbyService currentLobby = CatapultServices.CatapultServices.Instance.LobbyService;
            if (currentLobby != null && !string.IsNullOrEmpty(ShowId))
            {
                List<string> shows = new List<string>()
                {
                    ShowId
                };
                currentLobby
                    .HostChangeSelectedShows(shows)
                    .SubscribeWithOnError(OnChangeSelectedShowsError);
            }
        }

        /// <summary>
        /// Shared failure path: hides the spinner, tells listeners selection failed and shows a
        /// generic error popup; the exception is not used.
        /// </summary>
        private void OnChangeSelectedShowsError(Exception e)
        {
            UIManager.Instance.HideSpinner();
            Broadcaster.Instance.Broadcast(new DataChanged(DataChanged.DataChangedReason.ShowSelectedFailed));
            PopupUtils.ShowErrorPopup("private_lobbies_error_title", "lobby_unknown_error_message");
        }

        /// <summary>
        /// Plain string equality against the highlighted show's id.
        /// </summary>
        private bool IsCurrentShow(string showId)
        {
            return string.Equals(ShowId, showId);
        }

        /// <summary>
        /// A missing show at the index is compared as an empty id.
        /// </summary>
        public bool IsCurrentShow(int index)
        {
            return IsCurrentShow(GetShowFromIndex(index)?.ShowId ?? string.Empty);
        }

        /// <summary>
        /// Clearing the highlight is what lets IsShowingEnterCodePanel become true, since its
        /// getter needs a null highlight.
        /// </summary>
        public void OnEnterCodeButtonPressed()
        {
            _currentHighlightedShow = null;
            TryUpdateEnterCodePanelVisibility(true);
            Broadcaster.Instance.Broadcast(new DataChanged(DataChanged.DataChangedReason.Highlighted));
        }

        /// <summary>
        /// Changes the flag only on a Fraggle tab; on other tabs it leaves it as it is.
        /// </summary>
        private void TryUpdateEnterCodePanelVisibility(bool active)
        {
            if (IsFraggleTab)
            {
                IsShowingEnterCodePanel = active;
            }
        }

        /// <summary>
        /// Shows the spinner, which OnLevelLoadAction hides when the request helper calls back.
        /// </summary>
        public void LoadLevel(string shareCode, int? version = null)
        {
            UIManager.Instance.ShowSpinner();
            _fragglePlobbiesRequestUtil.LoadPlayerLevel(shareCode, version, OnLevelLoadAction);
        }

        /// <summary>
        /// Puts a loaded level at the front of the Fraggle tab and hides the spinner.
        /// </summary>
        private void OnLevelLoadAction(System.Object data, ResponseOutcomeValue ResponseOutcome)
        {
            // A non-success outcome shows the download popup but does not return; the data is
            // still checked below.
            if (ResponseOutcome != ResponseOutcomeValue.Success)
            {
                FragglePopupUtil.ShowPopup(FragglePopupUtil.PopupType.FailedToDownloadLevel);
            }
            
            if (data is LevelInfoDto nrInfo)
            {
                // Broadcasts only if the level was added or moved to the front.
                if (TryAddFraggleLevel(nrInfo, _fraggleTabId, _privateLobbySettings.MaxRecentLevelsRequested))
                {
                    Broadcaster.Instance.Broadcast(new DataChanged(DataChanged.DataChangedReason.ShowDataUpdated));
                }
            }
            else
            {
                FragglePopupUtil.ShowPopup(FragglePopupUtil.PopupType.FailedToLoadLevel);
            }
            
            UIManager.Instance.HideSpinner();
        }

        /// <summary>
        /// Reads the ';'-joined favourite ids saved by ToggleSelectedShowFavourite.
        /// </summary>
        private void PopulateFavoriteShows()
        {
            string loadedString = PlayerPrefsSerializer.Load<string>(Keys.Prefs.FraggleShowList);
            try
            {
                // A null stored string makes Split throw, and the catch then starts from an empty
                // set.
                _favouriteShows = new HashSet<string>(loadedString.Split(';'));
            }
            catch (Exception)
            {
                _favouriteShows = new HashSet<string>();
            }
        }
        /// <summary>
        /// Adds the highlighted show to the end of the favourites tab unless the comparer finds it
        /// there already.
        /// </summary>
        private void AddCurrentShowToFavourite()
        {
            if (_showDictionary.TryGetValue(_favouriteTabId, out var showList) &&
                !showList.Contains(_currentHighlightedShow, _levelComparer))
            {
                showList.AddLast(_currentHighlightedShow);
            }
        }

        /// <summary>
        /// Removes the highlighted show from the favourites tab if the comparer finds it there.
        /// </summary>
        private void RemoveCurrentShowFromFavourite()
        {
            if (_showDictionary.TryGetValue(_favouriteTabId, out var showList) &&
                showList.Contains(_currentHighlightedShow, _levelComparer))
            {
                showList.Remove(_currentHighlightedShow);
            }
        }

        /// <summary>
        /// Toggles between favourite and non-favourite for the current show
        /// </summary>
        public void ToggleSelectedShowFavourite()
        {
            // Only configured shows, converted to PrivateLobbyShowData, can be favourited; any
            // other highlighted show returns without changes.
            if (!(_currentHighlightedShow.ConvertData<PrivateLobbyShowData>() is PrivateLobbyShowData showData))
            {
                return;
            }
            // Flips three records in step: the show's own flag, the id set and the favourites tab
            // list.
            if (IsFavourite)
            {
                showData.IsFavourite = false;
                _favouriteShows.Remove(ShowId);
                RemoveCurrentShowFromFavourite();
            }
            else
            {
                _lastFavouritedShowId = ShowId;
                showData.IsFavourite = true;
                _favouriteShows.Add(ShowId);
                AddCurrentShowToFavourite();
            }
            // Saves the whole set joined with ';', for example {"a","b"} becomes "a;b", the form
            // PopulateFavoriteShows splits.
            PlayerPrefsSerializer.Set(Keys.Prefs.FraggleShowList, string.Join(";", _favouriteShows));
            
            // IsFavourite is read after the change above, so the event carries the new state.
            Broadcaster.Instance.Broadcast(new FavouritedShowPrivateLobbyEvent(IsFavourite));
            // On the favourites tab the list itself changed and needs a full refresh; elsewhere
            // only the star changed.
            if (_currentTab.IsFavourite)
            {
                Broadcaster.Instance.Broadcast(new DataChanged(DataChanged.DataChangedReason.ShowDataUpdated));
            }
            else
            {
                Broadcaster.Instance.Broadcast(new DataChanged(DataChanged.DataChangedReason.FavouritesChanged));
            }
        }

        /// <summary>
        /// Looks the id up in the set loaded from player prefs.
        /// </summary>
        private bool IsShowFavourite(string showId)
        {
            return _favouriteShows.Contains(showId);
        }

        /// <summary>
        /// A missing show at the index is checked as an empty id.
        /// </summary>
        public bool IsShowFavourite(int index)
        {
            return IsShowFavourite(GetShowFromIndex(index)?.ShowId ?? string.Empty);
        }
        /// <summary>
        /// Formats a range as "min-max", for example 4 and 16 give "4-16".
        /// </summary>
        private string PartySizeFormat(int minPartySize, int maxPartySize)
        {
            return string.Format("{0}-{1}", minPartySize, maxPartySize);
        }
        #endregion


        /// <summary>
        /// Puts a level at the front of a tab's list, moving it there if it is already listed, and
        /// returns true when the list changed; an unknown tab returns false.
        /// </summary>
        private bool TryAddFraggleLevel(LevelInfoDto levelDto, string tabId, int maxLevelsToShow)
        {
            bool addedNewShow = false;

            if (_showDictionary.TryGetValue(tabId, out var showList))
            {
                // Wraps the DTO so it can sit in a show list beside configured shows.
                var fraggleLevel = new FragglePlobbiesLevelData(levelDto);

                // The comparer decides whether the level is already listed; the node itself is
                // then found by ShowId.
                if (showList.Contains(fraggleLevel, _levelComparer))
                {
                    if (showList.Count > 0)
                    {
                        LinkedListNode<PlayerLobbiesData> levelNode = null;
                        for (LinkedListNode<PlayerLobbiesData> node = showList.First; node != null; node = node.Next)
                        {
                            if (node.Value.ShowId == fraggleLevel.ShowId)
                            {
                                levelNode = node;
                                break;
                            }
                        }

                        // Replacing the old node with the new object brings the latest data to the
                        // front.
                        if (levelNode != null)
                        {
                            // remove the node and add the new one to the front
                            showList.Remove(levelNode);
                            showList.AddFirst(fraggleLevel);
                            
                            addedNewShow = true;
                        }
                    }
                }
                else
                {
                    showList.AddFirst(fraggleLevel);
                    addedNewShow = true;
                }

                // The length limit is checked only when something was inserted or moved.
                if (addedNewShow)
                {
                    if (showList.Count > maxLevelsToShow)
                    {
                        for (int levelIndex = maxLevelsToShow; levelIndex < showList.Count; levelIndex++)
                        {
                            showList.RemoveLast();
                        }
                    }
                }
            }

            return addedNewShow;
        }
        
        /// <summary>
        /// Debug hook: a fake load-level event loads the given code and version through LoadLevel.
        /// </summary>
        private void RegisterDebugEvents()
        {
            FakeDataLoadLevelEventHandler = Broadcaster.Instance.Register<SROptions.FakeDataLoadUserLevel>(
                level => LoadLevel(level.LevelCode, level.Version)
            );
        }

        /// <summary>
        /// Deregisters only when a handle was stored, then clears it.
        /// </summary>
        private void UnregisterDebugEvents()
        {
            if (FakeDataLoadLevelEventHandler.HasValue)
            {
                Broadcaster.Instance.Deregister(FakeDataLoadLevelEventHandler);
                FakeDataLoadLevelEventHandler = null;
            }
        }
        
        #region Private Levels methods
        
        /// <summary>
        /// The my-levels tab is refreshed only when the configuration contains it.
        /// </summary>
        private bool ShouldRefreshMyLevels()
        {
            return _showDictionary.ContainsKey(FraggleMyLevelsTabId);
        }
        
        /// <summary>
        /// Clears the my-levels list, fetches the player's levels and adds those with a published
        /// version, showing the spinner while it waits.
        /// </summary>
        private IEnumerator RefreshMyLevels()
        {
            LinkedList<PlayerLobbiesData> fraggleMyLevels;
            if (_showDictionary.TryGetValue(FraggleMyLevelsTabId, out fraggleMyLevels))
            {
                fraggleMyLevels.Clear();
            }

            UIManager.Instance.ShowSpinner();
            
            // The callback sets isDone; the coroutine waits for it before reading the response.
            bool isDone = false;
            GetLevelsResponse myLevelsResponse = new GetLevelsResponse();
            GetMyLevels(r =>
            {
                myLevelsResponse = r;
                isDone = true;
            });
            yield return CoroutineUtils.WaitUntil(() => isDone);

            // Each aggregate maps to the same array slot; levels without a published version leave
            // a null slot, which AddLevelsToUI skips.
            if (myLevelsResponse?.Aggregates != null && myLevelsResponse.Count > 0)
            {
                LevelInfoDto[] levelInfos = new LevelInfoDto[myLevelsResponse.Count];

                for (int i = 0; i < myLevelsResponse.Count; i++)
                {
                    LevelVersionMetadataDto latestVersionDto = myLevelsResponse.Aggregates[i].GetLatestPublishedVersion;

                    if (latestVersionDto != null)
                    {
                        levelInfos[i] = new LevelInfoDto(myLevelsResponse.Aggregates[i], latestVersionDto);
                    }
                }

                AddLevelsToUI(levelInfos, FraggleMyLevelsTabId, _privateLobbySettings.MaxRecentLevelsRequested);
            }
            
            UIManager.Instance.HideSpinner();
        }
        
        /// <summary>
        /// Get Levels created by me 
        /// </summary>
        private void GetMyLevels(Action<GetLevelsResponse> onResult)
        {
            // Calls onResult on every path, substituting an empty response when the request or
            // parsing fails, so a waiting coroutine always resumes.
            ResponseHandler onResponse = response =>
            {
                GetLevelsResponse responseBody = null;
                if (response.Succeeded)
                {
                    UGCNetworkAzure.WebResponse webResponse = response.Response as UGCNetworkAzure.WebResponse;
                    // Succeeded covers the request itself; the web response must also report
                    // success and parse as GetLevelsResponse.
                    if (webResponse != null && webResponse.success &&
                        UGCNetworkAzure.TryParseJson<GetLevelsResponse>(webResponse.text, out responseBody))
                    {
                        GDbg.DebugLog("FragglePlobbiesManager GetMyLevels response ok :" + webResponse.text);
                    }
                    else
                    {
                        GDbg.DebugLogError(
                            "FragglePlobbiesManager GetMyLevels unable to fetch levels, the request failed, is EGS active?");
                    }
                }

                if (responseBody == null)
                {
                    responseBody = new GetLevelsResponse();
                }

                onResult.Invoke(responseBody);
            };
            // The same handler is passed in the request data and to MakeRequest.
            WebRequestDataNoParams requestData = new WebRequestDataNoParams(this, onResponse);

            UGCNetworkAzure.MakeRequest(requestData, UGCNetworkRequests.CreateLevelListRequest, onResponse);
        }
        
        /// <summary>
        /// Attempt to refresh the UI shows that contains a Fraggle level (NetRally and UGC) from FG services
        /// </summary>
        public IEnumerator RefreshFraggleShows()
        {
            // Clear current data fraggle level shows
            LinkedList<PlayerLobbiesData> fraggleLvls;
            // Clears the Fraggle tab before refetching, so the list is rebuilt from the responses.
            if (_showDictionary.TryGetValue(_fraggleTabId, out fraggleLvls))
            {
                fraggleLvls.Clear();
            }

            UIManager.Instance.ShowSpinner();

            // Get Played NetRally level codes from request
            bool isDone = false;
            List<PlayedUgcLevelDto> playedUgcLevelsResult = new List<PlayedUgcLevelDto>();
            // The three fetches run one after another; each waits on isDone, which is reset before
            // the next request.
            GetLatestPlayedUgcLevels(r =>
            {
                playedUgcLevelsResult = r;
                isDone = true;
            });
            yield return CoroutineUtils.WaitUntil(() => isDone);


            // Get Searched UGC level codes
            isDone = false;
            SearchedLevelsResponse searchedLevels = null;
            GetLatestSearchedLevels(r =>
            {
                searchedLevels = r;
                isDone = true;
            });
            yield return CoroutineUtils.WaitUntil(() => isDone);

            // Combine codes to request in one single request
            var shareCodesToGet = FilterShareCodesRequest(playedUgcLevelsResult, searchedLevels);

            // Get Level info with the codes
            if (shareCodesToGet.Count > 0)
            {
                isDone = false;
                LevelsArrayJsonRoot levelsByShareCodesResult = null;
                // Only one request is made for all selected codes; a null result leaves the tab
                // empty.
                GetLevelsByShareCodes(shareCodesToGet, r =>
                {
                    levelsByShareCodesResult = r;
                    isDone = true;
                });
                yield return CoroutineUtils.WaitUntil(() => isDone);

                // Add them into the UI
                if (levelsByShareCodesResult?.Levels != null)
                {
                    AddLevelsToUI(levelsByShareCodesResult.Levels, _fraggleTabId,
                        _privateLobbySettings.MaxRecentLevelsRequested);
                }
            }
            
            // Hides the spinner before the my-levels refresh, which shows its own.
            UIManager.Instance.HideSpinner();
            
            // Update my levels tab
            if (ShouldRefreshMyLevels())
            {
                StartCoroutine(RefreshMyLevels());
            }
        }

        /// <summary>
        /// Formats a play count by magnitude: 999 gives the hundred key with 999, 1500 gives the
        /// thousand key with "1.5", 2,500,000 gives the million key with "2.5".
        /// </summary>
        public string GetPlayerCountString(int playCount)
        {
            // A double keeps the divisions fractional; ToString("0.0") then rounds to one decimal
            // using the current culture's separator.
            double count = playCount;
            string countString;

            if (count < 1000)
            {
                countString = _localisedStrings.GetString(PlayCountLocStringHundred, (int) count);
            }
            else if (count < 1000000)
            {
                countString = _localisedStrings.GetString(PlayCountLocStringThousand, (count / 1000).ToString("0.0"));
            }
            else if (count < 1000000000)
            {
                countString = _localisedStrings.GetString(PlayCountLocStringMillion, (count / 1000000).ToString("0.0"));
            }
            else // 1,000,000,000+
            {
                countString = _localisedStrings.GetString(PlayCountLocStringBillion, (count / 1000000000).ToString("0.0"));
            }

            return countString;
        }
        
        #region Requests & Results
        
        /// <summary>
        /// Builds the list of share codes to request from played and searched history, newest
        /// first.
        /// </summary>
        private List<string> FilterShareCodesRequest(List<PlayedUgcLevelDto> playedUgcLevelsResult,
            SearchedLevelsResponse searchedLevels)
        {
            List<string> shareCodesToGet = new List<string>();
            var codesAndDates = new List<KeyValuePair<string, DateTime>>();
            
            foreach (var playedUgcLevelsResultHistory in playedUgcLevelsResult)
            {
                codesAndDates.Add(new KeyValuePair<string, DateTime>(playedUgcLevelsResultHistory.ShareCode,
                    playedUgcLevelsResultHistory.LastPlayedAt));
            }
            
            // The searched response may be null when that request failed; only played history is
            // used then.
            if (searchedLevels?.Levels != null)
            {
                foreach (var level in searchedLevels.Levels)
                {
                    codesAndDates.Add(new KeyValuePair<string, DateTime>(level.ShareCode, level.LastSearchedDate));
                }
            }

            // Order both searched and played level share code by date 
            codesAndDates.Sort((KeyValuePair<string, DateTime> a, KeyValuePair<string, DateTime> b) => b.Value.CompareTo(a.Value));
            
            foreach (KeyValuePair<string, DateTime> codeAndDate in codesAndDates)
            {
                // Add the share code if not exist
                if (!shareCodesToGet.Contains(codeAndDate.Key))
                {
                    shareCodesToGet.Add(codeAndDate.Key);
                }
                
                // Filter codes to request, in case of duplicates by "OverheadShareCodesToRequest"
                if (shareCodesToGet.Count > _privateLobbySettings.MaxRecentLevelsRequested + OverheadShareCodesToRequest)
                {
                    // If by any chance we have reached our max quantity +5 then stop adding more share codes to the list
                    // This it to prevent a big list of duplicated share codes in cases tested by QA where the request would fail and we need to wait twice as much
                    break;
                }
            }

            GDbg.DebugLog("[FragglePlobbiesManager] FilteredShareCodes To Request");
            GDbg.DebugLog(string.Join("\n", shareCodesToGet));

            return shareCodesToGet;
        }
        
        /// <summary>
        /// This is an "include" query and only return list of NetRally levels that the player has played
        /// </summary>
        private void GetLatestPlayedUgcLevels(Action<List<PlayedUgcLevelDto>> onResult)
        {
            BrisaRa.CatapultServices.CatapultServices.Instance.UGCLevelService
                .GetPlayedUgcLevels()
                .Subscribe((Result<PlayedUgcLevelsResponse> result) =>
                {
                    if (result.IsSuccess && result.Body != null)
                    {
                        onResult.Invoke(result.Body.History);
                    }
                    else
                    {
                        onResult.Invoke(new List<PlayedUgcLevelDto>());
                        GDbg.DebugLogError("An error happened trying to get the GetLatestPlayedUgcLevels " +
                                           result.Error?.ErrorString);
                    }
                }, (Exception exception) =>
                {
                    onResult.Invoke(new List<PlayedUgcLevelDto>());
                    GDbg.DebugLogError("An error happened trying to get the GetLatestPlayedUgcLevels " +
                                       exception.Message);
                });
        }

        /// <summary>
        /// Passes the parsed searched levels, or null with an error log and a report when the
        /// response fails or does not parse.
        /// </summary>
        private void GetLatestSearchedLevels(Action<SearchedLevelsResponse> onResult)
        {
            ResponseHandler onResponse = handler =>
            {
                SearchedLevelsResponse res = null;
                var response = handler.Response as UGCNetworkAzure.WebResponse;

                if (response != null && response.success &&
                    UGCNetworkAzure.TryParseJson<SearchedLevelsResponse>(response.text, out res))
                {
                    GDbg.DebugLog("GetLatestSearchedLevels response ok :" + response.text);
                }
                else
                {
                    GDbg.DebugLogError("GetLatestSearchedLevels response error :" + handler.Response);
                    FGReporting.SendReport("PlobbiesMgr - GetLatestSearchedLevels - " + handler.Response);
                }

                onResult.Invoke(res);
            };
            WebRequestDataNoParams requestData = new WebRequestDataNoParams(this, onResponse);

            UGCNetworkAzure.MakeRequest(requestData, UGCNetworkRequests.CreateGetSearchedLevelsRequest, onResponse);
        }

        /// <summary>
        /// Requests level data for the given codes in one call; a failed or unparsable reply is
        /// logged, reported and passed on as null.
        /// </summary>
        private void GetLevelsByShareCodes(List<string> shareCodes, Action<LevelsArrayJsonRoot> onResult)
        {
            ShareCodesParameter parameters = new ShareCodesParameter(shareCodes);

            UGCNetworkAzure.MakeRequest(this, parameters,
                UGCNetworkRequests.CreateGetLevelsByShareCodes, handler =>
                {
                    LevelsArrayJsonRoot res = null;
                    var response = handler.Response as UGCNetworkAzure.WebResponse;

                    if (response != null && response.success &&
                        UGCNetworkAzure.TryParseJson<LevelsArrayJsonRoot>(response.text, out res))
                    {
                        GDbg.DebugLog("GetLevelsByShareCodes response ok:" + response.text);
                    }
                    else
                    {
                        GDbg.DebugLogError("GetLevelsByShareCodes response error :" + handler.Response);
                        FGReporting.SendReport("PlobbiesMgr - GetLevelsByShareCodes - " + handler.Response);
                    }

                    onResult.Invoke(res);
                }
            );
        }
        
        /// <summary>
        /// Adds levels so the final order matches the array: walking backwards with front inserts
        /// turns A,B,C into C, then B,C, then A,B,C.
        /// </summary>
        private void AddLevelsToUI(LevelInfoDto[] levels, string tabId, int maxLevelsToShow)
        {
            if  (levels == null)
            {
                return;
            }
            
            // Add ordered by date
            bool addedOnce = false;
            for (var i = (levels.Length - 1); i >= 0; i--)
            {
                // Null slots come from levels with no published version and are skipped.
                if (levels[i] == null)
                {
                    continue;
                }
                
                if (TryAddFraggleLevel(levels[i], tabId, maxLevelsToShow))
                {
                    addedOnce = true;
                }
            }

            // Broadcasts once for the whole batch, and only if some level was added or moved.
            if (addedOnce)
            {
                Broadcaster.Instance.Broadcast(new DataChanged(DataChanged.DataChangedReason.ShowDataUpdated));
            }
        }
        #endregion
    }
    #endregion
}
