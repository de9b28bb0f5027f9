/*
 * Builds the player's list of live shows from parsed CMS schedule data and tracks which of them
 * are selected, which carry an unseen marker, and which lobby mode the player chose. A
 * CMSDataParsedEvent drives the main path: OnCMSLoaded stores the data, ParseScheduledItems caches
 * active gates and settings, and GetShowSelectorPageData builds sorted sections. That method then
 * calls UpdateShows, which merges live and Discovery shows into ShowsDefCache, prunes seen-marker
 * IDs and rebuilds SelectedShowDef. It also starts a coroutine that broadcasts ShowsUpdatedEvent
 * when the nearest gate next starts, ends or enters its preview window. Awake must run first,
 * since it creates the lists every other method reads.
 */
using FallGuys.Scheduling.Resolution;
using MIVAREX.Utility;
using Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using FG.Common;
using BrisaRa.UI;
using static SROptions;
using FG.Common.CMS;

namespace BrisaRa
{
    public class ShowsManager : Singleton<ShowsManager>
    {
        /// <summary>
        /// Set true at the end of OnCMSLoaded and never reset here.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Reused buffer returned by GetActiveShowsDefs; each call clears and refills it, so a list
        /// a caller already holds changes too.
        /// </summary>
        private List<ShowData> _lastActiveShowDefs = null;
        private FallGuysCMSData _cmsData;
        private Coroutine _waitForRefreshRoutine = null;
        /// <summary>
        /// Cap for refresh scheduling; a computed wait equal to it means no refresh coroutine is
        /// started.
        /// </summary>
        private TimeSpan _maximumRefreshWaitTime = TimeSpan.FromDays(1);
        /// <summary>
        /// Days before its start that a show with DisplayBeforeActive may be listed; 0 when no
        /// single settings item is active.
        /// </summary>
        private int _upcomingShowPreviewTime = 0;

        /// <summary>
        /// Kept so OnDestroy can deregister each handler.
        /// </summary>
        private EventSystem.Handle? _cmsParsedHandle;
        private EventSystem.Handle? _onPrivateLobbyHostShowChanged;
        private EventSystem.Handle? _onPrivateLobbyHostShowDataChanged;
        private EventSystem.Handle? _loginHandle;

        //PIP support
        private const char SeenPipsDelimiter = ',';
        /// <summary>
        /// Shows that currently carry an unseen marker; AddShowPip keeps each one in the list at
        /// most once.
        /// </summary>
        private List<ShowData> _showDefsWithPip = null;
        /// <summary>
        /// IDs of shows whose marker was cleared; persisted in player prefs as one comma-joined
        /// string.
        /// </summary>
        private List<string> _pipSeenShowsIDs = null;

        public bool HasAnyPip()
        {
            // Valid only after Awake has created the list.
            return _showDefsWithPip.Count > 0;
        }

        public bool HasPip(ShowData show)
        {
            for (int i = 0; i < _showDefsWithPip.Count; ++i)
            {
                if (_showDefsWithPip[i] == show)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Records the ID as seen without duplicating it; the change reaches player prefs only when
        /// SaveSeenPips runs.
        /// </summary>
        public void ClearPip(ShowData show)
        {
            _showDefsWithPip.Remove(show);
            if (!_pipSeenShowsIDs.Contains(show.ShowSelectorShow.Id))
            {
                _pipSeenShowsIDs.Add(show.ShowSelectorShow.Id);
            }
        }

        public void AddShowPip(ShowData show)
        {
            if (!_showDefsWithPip.Contains(show))
            {
                _showDefsWithPip.Add(show);
            }
        }

        /// <summary>
        /// Reads the comma-joined ID string, for example "a,b" gives ["a","b"]; a missing or empty
        /// value leaves the list empty. If any step throws, the list is emptied and the stored
        /// value is reset to empty, so the next load starts clean.
        /// </summary>
        private void LoadSeenPips()
        {
            _pipSeenShowsIDs.Clear();
            try
            {
                string seenPipsString = PlayerPrefsSerializer.Load(Keys.Prefs.ShowSelectorSeenShows, string.Empty);
                if (string.IsNullOrEmpty(seenPipsString))
                {
                    return;
                }
                string[] strings = seenPipsString.Split(SeenPipsDelimiter);
                for (int i = 0; i < strings.Length; ++i)
                {
                    _pipSeenShowsIDs.Add(strings[i]);
                }
            }
            catch (Exception)
            {
                _pipSeenShowsIDs.Clear();
                PlayerPrefsSerializer.Set(Keys.Prefs.ShowSelectorSeenShows, string.Empty);
            }
        }

        /// <summary>
        /// Reused across SaveSeenPips calls to build the stored string.
        /// </summary>
        private StringBuilder _pipSeenSB = new StringBuilder();
        /// <summary>
        /// Joins IDs with the delimiter and no trailing one: ["a","b"] becomes "a,b", and an empty
        /// list stores "". With save false the value is set but PlayerPrefsWrapper.Save is not
        /// called.
        /// </summary>
        public void SaveSeenPips(bool save = true)
        {
            _pipSeenSB.Clear();
            for (int i = 0; i < _pipSeenShowsIDs.Count; ++i)
            {
                if (i > 0)
                {
                    _pipSeenSB.Append(SeenPipsDelimiter);
                }
                _pipSeenSB.Append(_pipSeenShowsIDs[i]);
            }

            PlayerPrefsSerializer.Set(Keys.Prefs.ShowSelectorSeenShows, _pipSeenSB.ToString());
            if (save)
            {
                PlayerPrefsWrapper.Save();
            }
        }
        
        public enum GameMode
        {
            Public,
            PrivateLobby,
            PrivateLobbyMinimal,
            ChallengeMode
        }

        public GameMode SelectedGameMode { get; private set; } = GameMode.Public;
        public bool CreatePrivateLobbyAsHost { get; private set; }
        public string PrivateLobbyEntryCode { get; set; }
        public string ShareCode { get; private set; }
        public string LevelAuthToken { get; private set; }
        public bool DebugLobbyFlag { get; private set; }
        /// <summary>
        /// Both private-lobby setters tie this to the debug flag; the public setter clears it.
        /// </summary>
        public bool ProcessRewardsInPrivateLobby { get; private set; }

        private bool _isPrivateLobbyShowSelected = false;
        public bool IsPrivateLobbyShowSelected => _isPrivateLobbyShowSelected;

        /// <summary>
        /// Maps each known show to whether the player has it selected; UpdateSelectedShows and
        /// OnPartySizeChanged replace the whole dictionary rather than editing it.
        /// </summary>
        private Dictionary<ShowData, bool> _seletedShowDef = new Dictionary<ShowData, bool>();
        public Dictionary<ShowData, bool> SelectedShowDef
        {
            get { return _seletedShowDef; }
            set { _seletedShowDef = value; }
        }

        /// <summary>
        /// Scheduled shows built by the last GetShowSelectorPageData run.
        /// </summary>
        private List<ShowData> LiveShowDefCache { get; set; }
        /// <summary>
        /// Live shows followed by Discovery shows, without duplicates; a show's position in the
        /// merged list becomes its Index.
        /// </summary>
        public List<ShowData> ShowsDefCache { get; private set; }
        public List<ShowsPositionData> ShowsPositionCache { get; private set; }
        /// <summary>
        /// CMS image IDs of the currently active shows, rebuilt by UpdateSelectedShows.
        /// </summary>
        private List<string> _dlcImagesList = new List<string>();
        public List<string> DlcImagesList
        {
            get { return _dlcImagesList; }
            private set { _dlcImagesList = value; }
        }
        /// <summary>
        /// Taken from the single active settings item, 0 when there is none.
        /// </summary>
        public int DisplayShowExpiryTimerLimit { get; private set; }

        /// <summary>
        /// Scratch list for UpdateExpiredSelectedShow, reused to avoid allocating on each call.
        /// </summary>
        private List<ShowData> _reusableShowList = new List<ShowData>();
        /// <summary>
        /// First live, non-squad show whose start has passed; once set it is not cleared here and
        /// serves as the default selection when the show selector is disabled.
        /// </summary>
        private ShowData _showForKillswitch = null;

        /// <summary>
        /// Both stay null until the first CMS parse; GetShowSelectorPageData and
        /// TryGetActiveShowSelectorSettings check for that.
        /// </summary>
        private IEnumerable<IScheduled<MatchmakingGate>> _activeAndUpcomingScheduledMatchmakingGates = null;
        private IEnumerable<IScheduled<ShowSelectorSettings>> _activeScheduledShowSelectorSettings = null;

        /// <summary>
        /// The lists are created before LoadSeenPips, which fills _pipSeenShowsIDs, and before any
        /// handler can fire.
        /// </summary>
        private void Awake()
        {
            ShowsDefCache = new List<ShowData>();
            LiveShowDefCache = new List<ShowData>();
            ShowsPositionCache = new List<ShowsPositionData>();
            _lastActiveShowDefs = new List<ShowData>();
            _showDefsWithPip = new List<ShowData>();
            _pipSeenShowsIDs = new List<string>();
            LoadSeenPips();
            _cmsParsedHandle = Broadcaster.Instance.Register<CMSDataParsedEvent>((CMSDataParsedEvent evt) => OnCMSLoaded(evt.CMSData));
            _onPrivateLobbyHostShowChanged = Broadcaster.Instance.Register<PrivateLobbyHostShowSelectedEvent>(OnPrivateLobbyHostShowChanged);
            _onPrivateLobbyHostShowDataChanged = Broadcaster.Instance.Register<FragglePlobbiesManager.DataChanged>(OnPrivateLobbyDataChanged);
            _loginHandle = Broadcaster.Instance.Register<JoinedPrivateLobbyEvent>(OnPrivateLobbyJoined);

            // A debug event re-runs only the selection rebuild, not the page build.
            Broadcaster.Instance.Register<DebugRefreshShowsEvent>((_) =>
            {
                UpdateSelectedShows();
            });
        }

        void Start()
        {
            // The party handler is attached only if the party manager exists when Start runs.
            if (PartyStateManager.Instance != null)
            {
                PartyStateManager.Instance.OnPlayerJoinedOrLeft += OnPartySizeChanged;
            }
        }

        void OnDestroy()
        {
            base.OnDestroy();

            Broadcaster.Instance.Deregister(_cmsParsedHandle);
            Broadcaster.Instance.Deregister(_onPrivateLobbyHostShowChanged);
            Broadcaster.Instance.Deregister(_onPrivateLobbyHostShowDataChanged);
            Broadcaster.Instance.Deregister(_loginHandle);

            if (PartyStateManager.Instance != null)
            {
                PartyStateManager.Instance.OnPlayerJoinedOrLeft -= OnPartySizeChanged;
            }
        }

        /// <summary>
        /// Filters ShowsDefCache through IsShowActive into the shared buffer.
        /// </summary>
        public List<ShowData> GetActiveShowsDefs()
        {
            _lastActiveShowDefs.Clear();
            foreach (ShowData show in ShowsDefCache)
            {
                if (IsShowActive(show.ShowSelectorShow))
                {
                    _lastActiveShowDefs.Add(show);
                }
            }

            return _lastActiveShowDefs;
        }

        /// <summary>
        /// The ShowAllShows option makes every show active. Otherwise, a show whose ID matches a
        /// cached squad show is inactive while squad shows are disabled. After that, a show is
        /// active if it is permanent or now lies in [start, expiry): with start 10:00 and expiry
        /// 12:00 it is active at 10:00 but not at 12:00. A null expiry fails the range test, so
        /// such a show is active only through IsPermanentActiveShow.
        /// </summary>
        public bool IsShowActive(ShowSelectorShow show)
        {
            if (Current.ShowAllShows)
            {
                return Current.ShowAllShows;
            }
            
            foreach (ShowData showData in ShowsDefCache)
            {
                if (show.Id == showData.ShowSelectorShow.Id)
                {
                    if (showData.ShowSelectorShow.ShowType != null && showData.ShowSelectorShow.ShowType.Type == ShowTypeSwitch.ShowType.Squad && !PlayerTargetSettings.SquadShowsEnabled)
                    {
                        return false;
                    }
                }
            }

            DateTime currentDateTime = ScheduleItemsUtils.GetCurrentDate();

            return ((IsPermanentActiveShow(show) || (currentDateTime >= show.StartDate && currentDateTime < show.ExpiryDate)));
        }

        public void SetSelectedGameModeToPublic()
        {
            SelectedGameMode = GameMode.Public;
            CreatePrivateLobbyAsHost = false;
            PrivateLobbyEntryCode = null;
            DebugLobbyFlag = false;
            ProcessRewardsInPrivateLobby = false;
            ShareCode = null;
            LevelAuthToken = null;
        }

        public void SetSelectedGameModeToPrivateLobby(bool isHost, string entryCode, bool debugLobby)
        {
            SelectedGameMode = GameMode.PrivateLobby;
            CreatePrivateLobbyAsHost = isHost;
            PrivateLobbyEntryCode = entryCode;
            DebugLobbyFlag = debugLobby;
            ProcessRewardsInPrivateLobby = debugLobby;
        }

        public void SetSelectedGameModeToPrivateLobbyMinimal(bool isHost, string entryCode, string shareCode, string authToken = null, bool debugLobby = false)
        {
            SelectedGameMode = GameMode.PrivateLobbyMinimal;
            CreatePrivateLobbyAsHost = isHost;
            PrivateLobbyEntryCode = entryCode;
            DebugLobbyFlag = debugLobby;
            ProcessRewardsInPrivateLobby = debugLobby;
            ShareCode = shareCode;
            LevelAuthToken = authToken;
        }

        /// <summary>
        /// A player not in a party with others counts as 1, and both bounds are inclusive: with min
        /// 2 and max 4 a solo player gets false, a party of 4 gets true.
        /// </summary>
        public bool IsPartySizeCorrect(ShowSelectorShow show)
        {
            int memberCount = 1;
            if (PartyStateManager.Instance.IsInPartyWithOthers())
            {
                memberCount = PartyStateManager.Instance.GetNumMembers();
            }

            return (memberCount >= show.MinPartySize && memberCount <= show.MaxPartySize);
        }

        /// <summary>
        /// Permanent means the start is strictly before now and there is no expiry, where
        /// DateTime.MinValue also counts as none.
        /// </summary>
        public bool IsPermanentActiveShow(ShowSelectorShow showDto)
        {
            DateTime localDateTime = ScheduleItemsUtils.GetCurrentDate();
            return localDateTime > showDto.StartDate && (!showDto.ExpiryDate.HasValue || showDto.ExpiryDate == DateTime.MinValue);
        }

        /// <summary>
        /// Only true triggers pruning of expired selections; false does nothing.
        /// </summary>
        public void SetShouldUpdate(bool active)
        {
            if (active)
            {
                UpdateExpiredSelectedShow();
            }
        }

        /// <summary>
        /// Makes the selection exclusive: the matching show is set true only if the party size
        /// fits, and every other show is set false. If the size does not fit, nothing stays
        /// selected and false is returned. The change is broadcast either way. The loop runs over a
        /// copy so the dictionary can be written inside it.
        /// </summary>
        public bool TrySelectShowId(string showId)
        {
            bool userSelectedValidShow = false;
            foreach (var kvp in SelectedShowDef.ToList())
            {
                if (kvp.Key.ShowSelectorShow.Id == showId && IsPartySizeCorrect(kvp.Key.ShowSelectorShow))
                {
                    SelectedShowDef[kvp.Key] = true;
                    userSelectedValidShow = true;
                }
                else
                {
                    SelectedShowDef[kvp.Key] = false;
                }
            }

            Broadcaster.Instance.Broadcast(new ShowSelectedChanged() { ShowDefs = SelectedShowDef });
            return userSelectedValidShow;
        }

        /// <summary>
        /// _cmsData must be set before ParseScheduledItems reads it, and the preview time must be
        /// known before the page is built, because the page filter uses it. The built page is
        /// discarded here; only the caches it fills matter.
        /// </summary>
        private void OnCMSLoaded(FallGuysCMSData cmsData)
        {
            _cmsData = cmsData;
            ParseScheduledItems();
            // With no show selector settings active (or several), TryGetActiveShowSelectorSettings
            // logs it and the preview time is 0: upcoming shows are listed only once live.
            _upcomingShowPreviewTime = TryGetActiveShowSelectorSettings(out ShowSelectorSettings activeSettings) ? activeSettings.UpcomingShowPreviewTime : 0;
            GetShowSelectorPageData();
            IsInitialized = true;
        }

        /// <summary>
        /// Joining a lobby clears the host-selected flag; the two handlers below set and clear it
        /// again.
        /// </summary>
        private void OnPrivateLobbyJoined(JoinedPrivateLobbyEvent eventMessage)
        {
            _isPrivateLobbyShowSelected = false;
            Broadcaster.Instance.Broadcast(new PrivateLobbyUpdatedEvent());
        }

        private void OnPrivateLobbyHostShowChanged(PrivateLobbyHostShowSelectedEvent evt)
        {
            _isPrivateLobbyShowSelected = true;
            Broadcaster.Instance.Broadcast(new PrivateLobbyUpdatedEvent());
        }

        private void OnPrivateLobbyDataChanged(FragglePlobbiesManager.DataChanged evt)
        {
            if (evt.Reason == FragglePlobbiesManager.DataChanged.DataChangedReason.ShowSelectedFailed)
            {
                _isPrivateLobbyShowSelected = false;
                Broadcaster.Instance.Broadcast(new PrivateLobbyUpdatedEvent());
            }
        }

        /// <summary>
        /// Gates keep both active and upcoming entries so previews and refresh times can be
        /// computed; settings keep only active ones.
        /// </summary>
        void ParseScheduledItems()
        {
            _activeAndUpcomingScheduledMatchmakingGates = _cmsData.MatchMakingGates.GetActiveAndUpcomingItems();
            _activeScheduledShowSelectorSettings = _cmsData.ShowSelectorSettings.GetActiveItems();
            GDbg.DebugLogWarning("[ShowsManager].ParseScheduledItems()");

            // With no show selector settings active (or several), the limit is 0.
            DisplayShowExpiryTimerLimit = TryGetActiveShowSelectorSettings(out ShowSelectorSettings activeSettings) ? activeSettings.DisplayShowExpiryTimerLimit : 0;
        }

        /// <summary>
        /// Returns the image ID for the screen, or an empty string when there is no single active
        /// settings item or no image for that screen. PrivateLobbies has no image here, so it logs
        /// an error and returns an empty string.
        /// </summary>
        public string GetShowSelectorBackgroundID(ShowSelectorScreen screen)
        {
            ShowSelectorSettings activeSS;
            if (TryGetActiveShowSelectorSettings(out activeSS))
            {
                switch (screen)
                {
                    case ShowSelectorScreen.Discovery:
                        if (activeSS.BackgroundImageDiscovery != null)
                        {
                            return activeSS.BackgroundImageDiscovery.Id;
                        }
                        break;
                    case ShowSelectorScreen.LiveShows:
                        if (activeSS.BackgroundImage != null)
                        {
                            return activeSS.BackgroundImage.Id;
                        }
                        break;
                    case ShowSelectorScreen.PrivateLobbies:
                        break;
                }
                GDbg.DebugLogError("[ShowSelectorViewModel] Could not find backgrounds image for " + activeSS.Id + " show_selector_settings");
            }

            return string.Empty;
        }

        public string GetShowSelectorButtonBackgroundId()
        {
            ShowSelectorSettings activeSS;
            if (TryGetActiveShowSelectorSettings(out activeSS))
            {
                if (activeSS.MenuButtonImage != null)
                {
                    return activeSS.MenuButtonImage.Id;
                }
                GDbg.DebugLogError("[ShowSelectorViewModel] Could not find MenuButtonImage for " + activeSS.Id + " show_selector_settings");            
            }

            return string.Empty;
        }

        /// <summary>
        /// Succeeds only when exactly one settings item is active and its Item is not null. Zero or
        /// several active items log an error and return false with activeSettings left null.
        /// </summary>
        private bool TryGetActiveShowSelectorSettings(out ShowSelectorSettings activeSettings)
        {
            activeSettings = null;
            if (_activeScheduledShowSelectorSettings == null)
            {
                GDbg.DebugLogWarning($"[ShowsManager].TryGetActiveShowSelectorSettings() is being called. CMSLoaded IsInitialized={IsInitialized}. Active scheduled shows are null. Return.");
                return false;
            }

            int count = _activeScheduledShowSelectorSettings.Count();
            if (count == 1)
            {
                IScheduled<ShowSelectorSettings> result = _activeScheduledShowSelectorSettings.Single();
                if (result.Item != null)
                {
                    activeSettings = result.Item;
                    return true;
                }
                GDbg.DebugLogError("[ShowSelectorViewModel] Could not find item in active _activeScheduledShowSelectorSettings");
            }
            else if (count > 1)
            {
                string settingsIDs = string.Empty;
                foreach (IScheduled<ShowSelectorSettings> scheduledItem in _activeScheduledShowSelectorSettings)
                {
                    settingsIDs = settingsIDs + scheduledItem.Item.Id + ", ";
                }
                GDbg.DebugLogError($"[ShowSelectorViewModel] Multiple show selector settings are currently active! Active settings include: {settingsIDs}");
            }
            else
            {
                GDbg.DebugLogError("[ShowSelectorViewModel] No show selector settings currently active");
            }

            return false;
        }

        /// <summary>
        /// Gives the time until this gate's next state change. Started 09:00, ending 12:00, now
        /// 10:00: 2 hours. Already ended: the maximum wait, which schedules nothing. Not started:
        /// if it can be previewed and the preview has not begun, wait until preview start; for
        /// example, with a start 5 days away and a 2-day preview, that is 3 days. Otherwise wait
        /// until start.
        /// </summary>
        TimeSpan GetMatchmakingGateRefreshTime(DateTime currentTime, IScheduled<MatchmakingGate> matchmakingGate)
        {
            DateTime start = matchmakingGate.Availability.Start;
            DateTime end = matchmakingGate.Availability.End;
            if (start <= currentTime)
            {
                if (end > currentTime)
                {
                    return (end - currentTime);
                }
                else
                {
                    return _maximumRefreshWaitTime;
                }
            }
            else
            {
                DateTime previewTime = start - TimeSpan.FromDays(_upcomingShowPreviewTime);
                if (matchmakingGate.Item.Show.DisplayBeforeActive && _upcomingShowPreviewTime > 0 && currentTime < previewTime)
                {
                    return (previewTime - currentTime);
                }
                else
                {
                    return (start - currentTime);
                }
            }
        }


        /// <summary>
        /// Returns null before the first CMS parse. For each CMS-shows section, every gate is
        /// matched against the active and upcoming schedule. The first matching entry that is not
        /// expired and is either started or inside its preview window yields one ShowData. The same
        /// ShowData goes into the section and into LiveShowDefCache. Sections left without shows
        /// are dropped.
        /// </summary>
        public ShowSelectorPage GetShowSelectorPageData()
        {
            if (_activeAndUpcomingScheduledMatchmakingGates == null)
            {
                GDbg.DebugLogError("[ShowsManager] _activeScheduledMatchmakingGates is null");
                return null;
            }

            ShowSelectorPage showSelector = new ShowSelectorPage();
            showSelector.Sections = new List<ShowSelectorSection>();

            DateTime currentDate = ScheduleItemsUtils.GetCurrentDate();
            TimeSpan minWaitTime = _maximumRefreshWaitTime;

            LiveShowDefCache.Clear();
            foreach (KeyValuePair<string, FG.Common.CMS.ShowSelectorSection> kvPair in _cmsData.ShowSelectorSection)
            {
                if (!kvPair.Value.Section.IsCMSShowsSection)
                {
                    continue;
                }

                ShowSelectorSection showSection = new ShowSelectorSection();
                showSection.SectionId = kvPair.Key;
                showSection.SectionTitle = kvPair.Value.Title;
                showSection.Index = kvPair.Value.SortingIndex;
                showSection.Shows = new List<ShowData>();

                foreach (GateContainer gateContainer in kvPair.Value.Section.Gates)
                {
                    // Resolves the section's gate reference through the CMS gate dictionary by
                    // item ID.
                    MatchmakingGate matchmakingGate = _cmsData.MatchMakingGates[gateContainer.ScheduledGate.Item.ItemId];

                    foreach (IScheduled<MatchmakingGate> activeGate in _activeAndUpcomingScheduledMatchmakingGates)
                    {
                        if (matchmakingGate.Id == activeGate.Item.Id)
                        {
                            // This continue moves to the next scheduled entry, so a show with UGC
                            // rounds is never listed while UGC levels are disabled.
                            if (!PlayerTargetSettings.UGCLevelsEnabled && ContainsUGCRounds(matchmakingGate.Show))
                            {
                                continue;
                            }

                            bool dateContains = activeGate.Availability.Start < currentDate;
                            bool previewShow = activeGate.Item.Show.DisplayBeforeActive;
                            bool dateExpired = currentDate > activeGate.Availability.End;
                            // Negative once the start has passed; used below only through its
                            // whole-day count.
                            TimeSpan previewTime = activeGate.Availability.Start - currentDate;

                            TimeSpan matchmakingGateTime = GetMatchmakingGateRefreshTime(currentDate, activeGate);
                            // Every matching entry checked before the break feeds the minimum,
                            // including ones that end up not listed.
                            minWaitTime = matchmakingGateTime < minWaitTime ? matchmakingGateTime : minWaitTime;

                            // Days truncates, so a start 2 days 23 hours away gives 2; with a
                            // preview time of 3 the show is listed. A preview time of 0 lists only
                            // started shows.
                            if (!dateExpired && (dateContains || (previewShow && previewTime.Days < _upcomingShowPreviewTime)))
                            {
                                ShowData scheduleShow = new ShowData()
                                {
                                    ShowSelectorShow = new ShowSelectorShow(matchmakingGate.Show, activeGate.Availability.Start, activeGate.Availability.End)
                                };

                                showSection.Shows.Add(scheduleShow);
                                LiveShowDefCache.Add(scheduleShow);

                                if (dateContains && !scheduleShow.ShowSelectorShow.IsSquadShow && _showForKillswitch == null)
                                {
                                    _showForKillswitch = scheduleShow;
                                }

                                // Stops after the first listed schedule, so each gate adds at most
                                // one show per section.
                                break;
                            }
                        }
                    }
                }

                if (showSection.Shows.Count > 0)
                {
                    showSelector.Sections.Add(showSection);
                }
            }

            // Uses ShowSelectorSection.CompareTo, ordering sections by Index.
            showSelector.Sections.Sort();

            // UpdateShows reads the LiveShowDefCache filled above, so it must run after the loop.
            UpdateShows();
            UpdateShowsPositions(showSelector);

            // A refresh is scheduled only when some gate changes within the cap. Any pending
            // coroutine is stopped first, so at most one refresh waits at a time.
            if (minWaitTime < _maximumRefreshWaitTime)
            {
                if (_waitForRefreshRoutine != null)
                {
                    StopCoroutine(_waitForRefreshRoutine);
                }
                _waitForRefreshRoutine = StartCoroutine(WaitForRefresh(minWaitTime));
            }

            return showSelector;
        }

        /// <summary>
        /// Rows and positions are 1-based: the second show of the first sorted section gets Row 1,
        /// Position 2.
        /// </summary>
        void UpdateShowsPositions(ShowSelectorPage showSelectorPage)
        {
            ShowsPositionCache.Clear();

            for (int sectionIndex = 0; sectionIndex < showSelectorPage.Sections.Count; sectionIndex++)
            {
                var section = showSelectorPage.Sections[sectionIndex];

                for (int showIndex = 0; showIndex < section.Shows.Count; showIndex++)
                {
                    ShowsPositionCache.Add(new ShowsPositionData
                    {
                        SectionId = section.SectionId,
                        ShowId = section.Shows[showIndex].ShowSelectorShow.Id,
                        Position = showIndex + 1,
                        Row = sectionIndex + 1
                    });
                }
            }
        }

        IEnumerator WaitForRefresh(TimeSpan timeToWait)
        {
            // WaitForSeconds runs on Unity's scaled game time.
            yield return new WaitForSeconds((float)timeToWait.TotalSeconds);

            // Only announces the change; listeners decide whether to rebuild.
            Broadcaster.Instance.Broadcast(new ShowsUpdatedEvent() { });
        }

        /// <summary>
        /// Checks the default round pool's stages first, then every bucket override pool; stages
        /// with no round are skipped.
        /// </summary>
        private bool ContainsUGCRounds(Show show)
        {
            foreach (var stage in show.DefaultEpisode.DefaultRoundPool.Stages)
            {
                if (stage.Round != null && stage.Round.IsUGC())
                {
                    return true;
                }
            }

            foreach (var bucketRoundpool in show.DefaultEpisode.BucketOverrideRoundPools)
            {
                foreach (var stage in bucketRoundpool.RoundPool.Stages)
                {
                    if (stage.Round != null && stage.Round.IsUGC())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Expired keys are gathered in the scratch list and removed after the loop, so the
        /// dictionary is not changed while it is enumerated. Only selections of shows that are
        /// still active are counted.
        /// </summary>
        void UpdateExpiredSelectedShow()
        {
            _reusableShowList.Clear();
            int selectedCount = 0;
            ShowData firstShow = null;

            foreach (var kvp in SelectedShowDef)
            {
                if (IsShowActive(kvp.Key.ShowSelectorShow))
                {
                    if (kvp.Value)
                    {
                        selectedCount++;
                    }
                }
                else
                {
                    _reusableShowList.Add(kvp.Key);
                }
            }

            for(int i = 0; i < _reusableShowList.Count; ++i)
            {
                SelectedShowDef.Remove(_reusableShowList[i]);
            }

            if (!PlayerTargetSettings.ShowSelectorEnabled && selectedCount == 0 && firstShow != null)
            {
                SelectedShowDef[firstShow] = true;
                Broadcaster.Instance.Broadcast(new DefaultShowSelected() { ShowDefs = SelectedShowDef });
            }
        }

        /// <summary>
        /// Concatenates live and Discovery shows and keeps each one once, numbering Index by
        /// position in the combined list. When both sources are empty it returns early, leaving
        /// ShowsDefCache empty while the marker IDs and selections keep their previous contents.
        /// </summary>
        public void UpdateShows()
        {
            ShowsDefCache.Clear();

            List<ShowData> allActiveShows = new List<ShowData>();
            allActiveShows.AddRange(LiveShowDefCache);
            // Requires the Discovery manager instance to exist whenever shows are rebuilt.
            allActiveShows.AddRange(Discovery.DiscoveryManager.Instance.DiscoveryShowsDefCache);

            if (allActiveShows == null || allActiveShows.Count < 1)
            {
                GDbg.DebugLogWarning("[ShowsManager] Active shows list is null or empty");
                return;
            }

            for (int i = 0; i < allActiveShows.Count; i++)
            {
                ShowData showDef = allActiveShows[i];
                showDef.Index = i;

                if (!ShowsDefCache.Contains(showDef))
                {
                    ShowsDefCache.Add(showDef);
                }
            }

            // The show IDs saved as seen could have missed our show date window. To avoid the list growing forever, remove IDs that are not active
            UpdatePips();

            // Live shows can be updated with new shows while the player is in the shows selector screen,
            // update the selected shows accordingly
            UpdateSelectedShows();
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift unvisited entries: with ["a","b","c"] where
        /// only "c" is cached, "c" stays and the other two are removed. The change stays in memory
        /// until SaveSeenPips.
        /// </summary>
        private void UpdatePips()
        {
            for (int i = _pipSeenShowsIDs.Count - 1; i >= 0; --i)
            {
                bool isShowActive = false;
                for (int j = 0; j < ShowsDefCache.Count; ++j)
                {
                    if (ShowsDefCache[j].ShowSelectorShow.Id == _pipSeenShowsIDs[i])
                    {
                        isShowActive = true;
                        break;
                    }
                }
                if (!isShowActive)
                {
                    _pipSeenShowsIDs.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Rebuilds the selection map from active cached shows only. A show stays selected only if
        /// the old map held it as true; every other active show starts unselected. Inactive shows
        /// drop out, and active shows not yet seen gain a marker.
        /// </summary>
        private void UpdateSelectedShows()
        {
            DlcImagesList.Clear();

            Dictionary<ShowData, bool> updatedSelectedShows = new Dictionary<ShowData, bool>();
            int totalSelectedShows = 0;

            foreach (ShowData showDef in ShowsDefCache)
            {
                if (IsShowActive(showDef.ShowSelectorShow))
                {
                    bool shouldSelect;
                    bool selected = SelectedShowDef.TryGetValue(showDef, out shouldSelect) && shouldSelect;

                    // ShowsDefCache holds each show once, so Add does not meet an existing key.
                    updatedSelectedShows.Add(showDef, selected);

                    if (showDef.ShowSelectorShow.ShowImageCMS != null)
                    {
                        DlcImagesList.Add(showDef.ShowSelectorShow.ShowImageCMS.Id);
                    }

                    if (selected)
                    {
                        totalSelectedShows++;
                    }

                    // Shows whose IDs are not in the seen list get a marker. AddShowPip keeps a
                    // show from being added more than once over repeated updates.
                    if (!_pipSeenShowsIDs.Contains(showDef.ShowSelectorShow.Id))
                    {
                        AddShowPip(showDef);
                    }
                }
            }

            SelectedShowDef = updatedSelectedShows;

            // When the show selector is disabled and nothing is selected, the stored fallback show
            // is forced on and announced.
            if (!PlayerTargetSettings.ShowSelectorEnabled && totalSelectedShows == 0 && _showForKillswitch != null)
            {
                // The fallback is picked only when one has been set.
                SelectedShowDef[_showForKillswitch] = true;
                Broadcaster.Instance.Broadcast(new DefaultShowSelected() { ShowDefs = SelectedShowDef });
            }
        }

        /// <summary>
        /// Only the party leader revalidates. Selected shows whose size limits no longer fit the
        /// party are switched off, and none are switched on. The copy is built before assigning, so
        /// the dictionary being enumerated is not modified.
        /// </summary>
        void OnPartySizeChanged(IPartyMember memberDetails, PartyService.RemoteMemberLoginState state)
        {
            if (PartyStateManager.Instance.IsLocalPlayerPartyLeader())
            {
                Dictionary<ShowData, bool> updatedSelectedShows = new Dictionary<ShowData, bool>();
                foreach (KeyValuePair<ShowData, bool> kvp in SelectedShowDef)
                {
                    updatedSelectedShows.Add(kvp.Key, kvp.Value);

                    if (kvp.Value)
                    {
                        updatedSelectedShows[kvp.Key] = IsPartySizeCorrect(kvp.Key.ShowSelectorShow);
                    }
                }
                SelectedShowDef = updatedSelectedShows;
                Broadcaster.Instance.Broadcast(new ShowSelectedChanged() { ShowDefs = SelectedShowDef });
            }
        }

        /// <summary>
        /// Screens that GetShowSelectorBackgroundID can return a background image for.
        /// </summary>
        public enum ShowSelectorScreen {
            Discovery,
            LiveShows,
            PrivateLobbies
        }
    }
}
