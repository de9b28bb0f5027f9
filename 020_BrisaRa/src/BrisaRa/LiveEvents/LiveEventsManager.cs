/*
 * Keeps the client's view of server live events in step with CMS content and the main menu.
 * Broadcast events from CMS parsing or live-event updates trigger a refresh. The refresh joins
 * server DTOs with CMS entries to rebuild the active event and the list of expired events with
 * unclaimed rewards. It records analytics for newly seen events, completed challenges and reached
 * milestones, using player prefs to remember what was already tracked. When no event is current,
 * it asks targeting for upcoming start times to schedule the next refresh. Menu focus events
 * toggle a flag that gates the unclaimed-rewards popup, and milestone claims run through the live
 * events service behind a loading spinner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static CatapultAnalyticsClient.LiveEvent;
using Events;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Player.Protocol.Client.LiveEvents;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using BrisaRa.UI.Core;
using Rennelor.Tools.ParsingUtils;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;
using Catapult.Protocol;
using MIVAREX.Utility;

namespace BrisaRa.LiveEvents
{
    /// <summary>
    /// Singleton component whose broadcast subscriptions are made in Awake and removed in
    /// OnDestroy.
    /// </summary>
    public class LiveEventsManager : Singleton<LiveEventsManager>
    {
        /// <summary>
        /// Expired events whose rewards are still unclaimed; emptied and rebuilt on every
        /// ProcessLiveEvents call, and emptied again once the popup has been shown.
        /// </summary>
        private readonly List<LiveEventData> _expiredLiveEventsWithUnclaimedRewards = new List<LiveEventData>();
        /// <summary>
        /// Only ever grows here: each popup show appends its events, and ProcessLiveEvents drops
        /// any server-reported event whose Id is already in this list.
        /// </summary>
        private readonly List<LiveEventData> _expiredLiveEventsWithRecentlyClaimedRewards = new List<LiveEventData>();
        /// <summary>
        /// Handles returned by each Broadcaster registration, kept so OnDestroy can deregister
        /// every one of them.
        /// </summary>
        private readonly List<EventSystem.Handle> _broadcastHandles = new List<EventSystem.Handle>();
        /// <summary>
        /// Lazily filled cache of targeting keys built by GetLiveEventIds; emptied on each CMS
        /// parse so the keys follow the new CMS content.
        /// </summary>
        private readonly List<string> _liveEventIds = new List<string>();
        
        /// <summary>
        /// Each id saved to player prefs is followed by this separator, so a saved string such as
        /// "c1|c2|" splits into "c1", "c2" and a trailing empty entry.
        /// </summary>
        private const char IdSeparator = '|';

        /// <summary>
        /// Raised at the end of every RefreshLiveEvents, after the active event and unclaimed list
        /// have been rebuilt.
        /// </summary>
        public Action OnLiveEventUpdate;

        [SerializeField]
        [DefaultToFirstInstance]
        protected FG.Common.Definition.LiveEventsSO _liveEventsSO;

        [SerializeField]
        [DefaultToFirstInstance]
        protected FG.Common.Definition.GoalsSO _goalsSO;

        /// <summary>
        /// Null when the server reports no current event or its content id has no CMS entry.
        /// </summary>
        private LiveEventData _activeLiveEvent;
        /// <summary>
        /// Null until a targeting request succeeds and reset on each CMS parse, so the next
        /// schedule check issues a new request.
        /// </summary>
        private TargetingResultsDto _targetingResults;
        /// <summary>
        /// Set true when the main menu gains focus or its messages end, false when it loses focus
        /// or the game reloads.
        /// </summary>
        private bool _canShowUnclaimedRewards = false;
        /// <summary>
        /// Spinner shown while a milestone claim is in flight; CloseLoadingSpinner hides it.
        /// </summary>
        private LoadingSpinnerScreenViewModel _loadingSpinner = null;

        private void Awake()
        {
            _broadcastHandles.Add(Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSParseEvent));
            _broadcastHandles.Add(Broadcaster.Instance.Register<LiveEventsUpdatedEvent>(OnLiveEventsUpdated));
            _broadcastHandles.Add(Broadcaster.Instance.Register<MainMenuGainFocusEvent>(OnMainMenuGainFocus));
            _broadcastHandles.Add(Broadcaster.Instance.Register<OnDisplayMainMenu>(OnDisplayMainMenu));
            _broadcastHandles.Add(Broadcaster.Instance.Register<MainMenuLoseFocusEvent>(OnMainMenuLoseFocus));
            _broadcastHandles.Add(Broadcaster.Instance.Register<StateMainMenuMessagesEndedEvent>(OnStateMainMenuMessagesEnded));
            _broadcastHandles.Add(Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGame));
        }

        /// <summary>
        /// Clears both caches first so the ids and targeting results are rebuilt from the new CMS,
        /// then reprocesses the latest DTO the service already holds, because the CMS entries it is
        /// joined with may have changed.
        /// </summary>
        private void OnCMSParseEvent(CMSDataParsedEvent obj)
        {
            _liveEventIds.Clear();
            _targetingResults = null;
            // When the services are not ready yet, it returns with the caches cleared and the
            // active event untouched.
            if (CatapultServices.CatapultServices.Instance == null || CatapultServices.CatapultServices.Instance.LiveEventsService == null)
            {
                return;
            }
            
            // Update next refresh time based on new live events or new additional tiers
            RefreshLiveEvents(CatapultServices.CatapultServices.Instance.LiveEventsService.LatestLiveEventsDto);
        }

        public LiveEventData GetActiveLiveEvent()
        {
          return _activeLiveEvent;
        }

        /// <summary>
        /// Builds a new LiveEventData from the active event's DTO instead of returning the cached
        /// one, so IsNewLiveEvent is re-read from player prefs; returns false with null when there
        /// is no active event.
        /// </summary>
        public bool TryToCreateCurrentLiveEventData(out LiveEventData liveEventData)
        {
            return TryToCreateLiveEventData(_activeLiveEvent?.DataDto, out liveEventData);
        }

        /// <summary>
        /// Deregisters every stored handle so the broadcaster no longer calls into a destroyed
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            base.OnDestroy();
            foreach (var handle in _broadcastHandles)
            {
                Broadcaster.Instance.Deregister(handle);
            }
            _broadcastHandles.Clear();
        }

        /// <summary>
        /// Applies the event's DTO only when the CMS was loaded from the server; otherwise the
        /// manager keeps its current state.
        /// </summary>
        private void OnLiveEventsUpdated(LiveEventsUpdatedEvent updateEvent)
        {
            if (CMSLoader.Instance.State != CMSLoaderState.FromServer)
            {
                // Do not update manager if CMSData is fallback, because settings are aligned with fallback.
                return;
            }
            RefreshLiveEvents(updateEvent.LiveEvents);
        }

        /// <summary>
        /// Gaining focus both opens the gate and tries the popup at once.
        /// </summary>
        private void OnMainMenuGainFocus(MainMenuGainFocusEvent evt)
        {
            _canShowUnclaimedRewards = true;
            TryToShowUnclaimedRewards();
        }
        
        /// <summary>
        /// Tries the popup without changing the gate, so it only shows if focus or message events
        /// already set it.
        /// </summary>
        private void OnDisplayMainMenu(OnDisplayMainMenu evt)
        {
            TryToShowUnclaimedRewards();
        }

        private void OnMainMenuLoseFocus(MainMenuLoseFocusEvent evt)
        {
            _canShowUnclaimedRewards = false;
        }

        private void OnStateMainMenuMessagesEnded(StateMainMenuMessagesEndedEvent evt)
        {
            _canShowUnclaimedRewards = true;
        }
        
        /// <summary>
        /// Closing the gate on reload stops the popup from opening until the main menu signals
        /// again.
        /// </summary>
        private void OnReloadGame(ReloadGameEvent evt)
        {
            _canShowUnclaimedRewards = false;
        }

        // Show the unclaimed rewards popup if the conditions are met:
        // - There are unclaimed rewards to show
        // - There is not already a unclaimed rewards popup open
        // - Is in the main menu state
        // (this should be called when returning from a game to update the player time to pop it)
        private void TryToShowUnclaimedRewards()
        {
            if (PlayerTargetSettings.LiveEventsEnabled && 
                _canShowUnclaimedRewards && 
                HasUnclaimedRewardsFromExpiredEvents() && 
                UIManager.Instance.GetScreen<LiveEventsUnclaimedRewardsViewModel>(ScreenStackType.Popup) == null &&
                GlobalGameStateClient.Instance.IsInState<StateMainMenu>())
            {
                // Showing the popup moves the list into the recently-claimed list, so this check
                // fails on later calls until a refresh finds new unclaimed events.
                ShowUnclaimedLiveEventsRewardPopup();
            }
        }

        /// <summary>
        /// Order matters: the popup check and OnLiveEventUpdate listeners both read the state that
        /// ProcessLiveEvents rebuilds, so it runs first.
        /// </summary>
        private void RefreshLiveEvents(LiveEventsDto liveEventsDto)
        {
            ProcessLiveEvents(liveEventsDto);
            CheckNextLiveEventScheduled(liveEventsDto);
            TryToShowUnclaimedRewards();
            OnLiveEventUpdate?.Invoke();
        }

        /// <summary>
        /// A null DTO still empties the unclaimed list but leaves _activeLiveEvent as it was.
        /// </summary>
        private void ProcessLiveEvents(LiveEventsDto liveEventsDto)
        {
            _expiredLiveEventsWithUnclaimedRewards.Clear();
            if (liveEventsDto == null)
            {
                Debug.LogError("LiveEventsDto is null. This is not expected");
            }
            else
            {
                // Tracking runs only for events that matched CMS content, so events missing from
                // CMS produce no analytics.
                if (TryToCreateLiveEventData(liveEventsDto.CurrentLiveEvent, out var liveEvent))
                {
                    _activeLiveEvent = liveEvent;
                    TrackLiveEvent(liveEvent);
                }
                else
                {
                    _activeLiveEvent = null;
                    // Emptying the saved notification id means the next event compared in
                    // CheckIfLiveEventIsNew is flagged new; for example a saved "" against "e1"
                    // gives true.
                    PlayerPrefsSerializer.Set(Keys.Prefs.CurrentLiveEventNotification, string.Empty, true);
                }

                if (liveEventsDto.LiveEventsWithUnclaimedRewards != null && liveEventsDto.LiveEventsWithUnclaimedRewards.Count > 0)
                {
                    foreach(var liveEventDto in liveEventsDto.LiveEventsWithUnclaimedRewards)
                    {
                        // Skips any entry sharing the current event's content id, so the active
                        // event never appears as expired.
                        if (liveEventsDto.CurrentLiveEvent != null && liveEventDto.ContentId == liveEventsDto.CurrentLiveEvent.ContentId)
                        {
                            // This should never happen if Catapult is working as expected, but a (very unlikely) race condition can make this to happen
                            Debug.LogWarning("The Current Live Event is part of the Live Events with Unclaimed Rewards list. This is not expected");
                            continue;
                        }
                        
                        // This should never happen if Catapult is working as expected, but a race condition could occur
                        // Filter the live events with unclaimed rewards to avoid showing rewards from live events that were already claimed by the player
                        if (TryToCreateLiveEventData(liveEventDto, out var liveEventWithUnclaimedRewards) && 
                            _expiredLiveEventsWithRecentlyClaimedRewards.All(data => data.Id != liveEventWithUnclaimedRewards.Id))
                        {
                            _expiredLiveEventsWithUnclaimedRewards.Add(liveEventWithUnclaimedRewards);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false with null for a null DTO or a content id missing from the CMS live events
        /// map, logging an error in the latter case; otherwise the result always carries the joined
        /// challenges and milestones.
        /// </summary>
        private bool TryToCreateLiveEventData(LiveEventDto liveEventDto, out LiveEventData liveEventData)
        {
            if (liveEventDto == null)
            {
                liveEventData = null;
                return false;
            }
            
            if (CMSLoader.Instance.CMSData.LiveEvents.TryGetValue(liveEventDto.ContentId, out var liveEventCMS))
            {
                liveEventData = new LiveEventData(liveEventDto, liveEventCMS);
                liveEventData.IsNewLiveEvent = CheckIfLiveEventIsNew(liveEventDto.ContentId);

                // Each DTO goal is compared with every CMS challenge by goal id; goals with no CMS
                // match are dropped, and a goal matching several CMS challenges adds one challenge
                // per match.
                foreach (var challenge in liveEventDto.Goals)
                {
                    foreach (var challengeCMS in liveEventCMS.Challenges)
                    {
                        if (challengeCMS.Goal.Id == challenge.Id)
                        {
                            liveEventData.AddChallenge(new LiveEventChallengeData(challenge, challengeCMS));
                        }
                    }
                }

                // A working copy whose matched entries are removed, so each CMS milestone pairs
                // with at most one DTO milestone; with two DTO milestones at 100 XP and one CMS
                // milestone at 100, only the first is added.
                var cmsMilestones = liveEventCMS.Milestones.ToList();

                foreach (var milestone in liveEventDto.Milestones)
                {
                    foreach (var milestoneCMS in cmsMilestones)
                    {
                        if (milestoneCMS.XpRequired == milestone.XpRequired)
                        {
                            liveEventData.AddMilestone(new LiveEventMilestoneData(milestone, milestoneCMS));
                            cmsMilestones.Remove(milestoneCMS);
                            break;
                        }
                    }
                }
            }
            else
            {
                Debug.LogError("LiveEventDtoId:" + liveEventDto.ContentId + " not found in CMS");
                liveEventData = null;
                return false;
            }
            return true;
        }

        private void TrackLiveEvent(LiveEventData liveEvent)
        {
            // Comparing with != false also catches a null event, since a null result is not false;
            // events with no challenges or milestones, or a missing CMS map, are not tracked.
            if (liveEvent?.ChallengeDatas.IsNullOrEmpty() != false || liveEvent.MilestoneDatas.IsNullOrEmpty() != false || CMSLoader.Instance.CMSData?.LiveEvents == null)
            {
                return;
            }
            
            // Check if the event was not previously saved
            string currentSavedLiveEventId = PlayerPrefsSerializer.Load<string>(Keys.Prefs.CurrentActiveLiveEvent);
            // A null or different saved id both count as a new event.
            var isNewLiveEvent = currentSavedLiveEventId == null || currentSavedLiveEventId != liveEvent.Id;
            if (isNewLiveEvent)
            {
                // New Live Event Detected - save the current data on player prefs and track the start live event game analytics
                PlayerPrefsSerializer.Set(Keys.Prefs.CurrentActiveLiveEvent, liveEvent.Id);
                PlayerPrefsSerializer.Set(Keys.Prefs.CompletedChallenges, string.Empty);
                PlayerPrefsSerializer.Set(Keys.Prefs.ClaimedMilestones, string.Empty.ToString(), true);
                LiveEventStartEvent.TrackEvent(liveEvent);
            }
            else // Not new event, check updated completed challenges and milestones
            {
                // Check if there are new completed challenges and track them
                // Get completed challenges from persistent memory
                string currentSavedCompletedChallenges = PlayerPrefsSerializer.Load<string>(Keys.Prefs.CompletedChallenges);
                // An empty saved string yields an empty list; otherwise Split keeps the trailing
                // empty entry left by the final separator.
                var savedList = currentSavedCompletedChallenges != string.Empty ? currentSavedCompletedChallenges.Split(IdSeparator).ToList() : new List<string>();
                
                // Starts from the saved text, so new ids are appended after those already
                // recorded.
                var newChallengesSaveData = new StringBuilder(currentSavedCompletedChallenges);
                foreach (var challenge in liveEvent.ChallengeDatas)
                {
                    var isCompleted = challenge.IsCompleted();
                    
                    var index = savedList.IndexOf(challenge.DataDto.Id);
                    // The extra empty-string test makes an empty saved string never count as
                    // containing the id.
                    var existsOnSavedData = currentSavedCompletedChallenges != string.Empty && index != -1;

                    // Track if challenge is completed and does not exist in the local save data
                    if (isCompleted && !existsOnSavedData)
                    {
                        newChallengesSaveData.Append(challenge.DataDto.Id);
                        newChallengesSaveData.Append(IdSeparator);
                        var challengeId = challenge.DataDto.Id;
                        LiveEventChallengeCompletedEvent.TrackEvent(liveEvent, challengeId);
                    }
                }
                
                // Written back even when nothing new was appended.
                PlayerPrefsSerializer.Set(Keys.Prefs.CompletedChallenges, newChallengesSaveData.ToString());
                
                // Check if there are new reached milestones and track them
                // Get milestones from persistent memory
                string currentSavedClaimedMilestones = PlayerPrefsSerializer.Load<string>(Keys.Prefs.ClaimedMilestones);
                // Milestones are keyed by their Index as text, not by XP; for example indices 0
                // and 2 save as "0|2|".
                var savedMilestonesList = currentSavedClaimedMilestones != string.Empty ? currentSavedClaimedMilestones.Split(IdSeparator).ToList() : new List<string>();

                var newClaimedMilestonesSaveData = new StringBuilder(currentSavedClaimedMilestones);
                foreach (var milestone in liveEvent.MilestoneDatas)
                {
                    // Reached means current XP is at least the requirement; whether the reward was
                    // claimed is not consulted.
                    var isReached = liveEvent.GetCurrentXp() >= milestone.DataDto.XpRequired;
                    
                    var index = savedMilestonesList.IndexOf(milestone.DataDto.Index.ToString());
                    var existsOnSavedData = currentSavedClaimedMilestones != string.Empty && index != -1;

                    // Track if milestone is reached and does not exist in the local save data
                    if (isReached && !existsOnSavedData)
                    {
                        newClaimedMilestonesSaveData.Append(milestone.DataDto.Index.ToString());
                        newClaimedMilestonesSaveData.Append(IdSeparator);
                        var milestoneIndex = milestone.DataDto.Index;
                        var reward = milestone.DataCMS.Reward;
                        LiveEventMilestoneReachedEvent.TrackEvent(liveEvent, milestoneIndex, reward);
                    }
                }
                
                PlayerPrefsSerializer.Set(Keys.Prefs.ClaimedMilestones, newClaimedMilestonesSaveData.ToString(), true);
            }
        }

        /// <summary>
        /// A negative milestoneIndex is taken as an error code and sent straight to TrackWithError;
        /// its own checks report -3 for a null event, -4 for no milestones and -5 when no milestone
        /// with that index carries a reward.
        /// </summary>
        private void TrackClaimedMilestoneReward(LiveEventData liveEvent, int milestoneIndex)
        {
            if (liveEvent == null)
            {
                var errorCode = -3;
                LiveEventRewardCollectedEvent.TrackWithError(liveEvent, errorCode);
                return;
            }
            if (liveEvent.MilestoneDatas.IsNullOrEmpty())
            {
                var errorCode = -4;
                LiveEventRewardCollectedEvent.TrackWithError(liveEvent, errorCode);
                return;
            }
            if (milestoneIndex >= 0)
            {
                // Finds the milestone whose Index equals the argument; a missing milestone and a
                // missing reward both end in the -5 branch.
                var milestoneData = liveEvent.MilestoneDatas.Find(x => x.Index == milestoneIndex);
                var reward = milestoneData?.DataCMS.Reward;
                if (reward != null)
                {
                    LiveEventRewardCollectedEvent.TrackEvent(liveEvent, milestoneIndex, reward);
                }
                else
                {
                    var errorCode = -5;
                    LiveEventRewardCollectedEvent.TrackWithError(liveEvent, errorCode);
                }
            }
            else
            {
                LiveEventRewardCollectedEvent.TrackWithError(liveEvent, milestoneIndex);
            }
        }

        /// <summary>
        /// Compares against the id last stored by PersistLiveEventNotification; callers pass the
        /// DTO content id.
        /// </summary>
        private bool CheckIfLiveEventIsNew(string liveEventId)
        {
            string currentSavedLiveEventId = PlayerPrefsSerializer.Load<string>(Keys.Prefs.CurrentLiveEventNotification);
            return liveEventId != currentSavedLiveEventId;
        }

        public void PersistLiveEventNotification(string liveEventId)
        {
            PlayerPrefsSerializer.Set(Keys.Prefs.CurrentLiveEventNotification, liveEventId, true);
        }

        /// <summary>
        /// Returns challenges of the active event whose progress rose since the given snapshot; any
        /// increase qualifies, not only completion.
        /// </summary>
        public List<LiveEventChallengeData> GetDiffChallenges(LiveEventData previousLiveEvent)
        {
            var completedChallengesList = new List<LiveEventChallengeData>();
            
            // Returns an empty list when either event is missing or the two Ids differ.
            if(previousLiveEvent == null || _activeLiveEvent == null)
            {
                return completedChallengesList;
            }
            
            if (previousLiveEvent.Id != _activeLiveEvent.Id)
            {
                Debug.Log("The previous live event and the current live event are different");
                return completedChallengesList;
            }
            
            for (var i = 0; i < previousLiveEvent.ChallengeDatas.Count; i++)
            {
                // Each snapshot challenge is looked up in the active event by its DTO id.
                var currentChallengeData = _activeLiveEvent.GetChallengeData(previousLiveEvent.ChallengeDatas[i].DataDto.Id);
                // Missing progress counts as zero; a snapshot at 2 and a current value of 3 puts
                // the challenge in the result.
                var currentProgress = currentChallengeData.DataDto.Progress.GetValueOrDefault();
                var previousProgress = previousLiveEvent.ChallengeDatas[i].DataDto.Progress.GetValueOrDefault();

                if (currentProgress > previousProgress)
                {
                    completedChallengesList.Add(currentChallengeData);
                }
            }
            
            return completedChallengesList;
        }
        
        /// <summary>
        /// Returns 0 when either event is missing or the Ids differ; otherwise current minus
        /// snapshot XP, for example 150 - 100 = 50, and negative if current XP is lower.
        /// </summary>
        public int GetDiffXp(LiveEventData previousLiveEvent)
        {
            if (previousLiveEvent == null || _activeLiveEvent == null)
            {
                return 0;
            }
            
            if (previousLiveEvent.Id != _activeLiveEvent.Id)
            {
                Debug.Log("The previous live event and the current live event are different");
                return 0;
            }
            
            return _activeLiveEvent.GetCurrentXp() - previousLiveEvent.GetCurrentXp();
        }

        /// <summary>
        /// Returns the cache when filled; otherwise prefixes each CMS live event key, so "e1"
        /// becomes "live_events.e1". An empty CMS map leaves the cache empty, so the next call
        /// tries again.
        /// </summary>
        private List<string> GetLiveEventIds()
        {
            if (_liveEventIds.Count > 0)
            {
                return _liveEventIds;
            }

            if (CMSLoader.Instance.CMSData.LiveEvents != null && CMSLoader.Instance.CMSData.LiveEvents.Count > 0)
            {
                foreach (string liveEventId in CMSLoader.Instance.CMSData.LiveEvents.Keys)
                {
                    _liveEventIds.Add($"live_events.{liveEventId}");
                }
            }
            
            return _liveEventIds;
        }
        
        /// <summary>
        /// Runs only when there is no current event; reuses cached targeting results, or else
        /// requests them asynchronously.
        /// </summary>
        private void CheckNextLiveEventScheduled(LiveEventsDto liveEventsDto = null)
        {
            if (liveEventsDto?.CurrentLiveEvent != null)
            {
                return;
            }

            if (_targetingResults == null)
            {
                var liveEventIds = GetLiveEventIds();
                if (liveEventIds != null && liveEventIds.Count > 0)
                {
                    // The reply arrives after RefreshLiveEvents has already raised
                    // OnLiveEventUpdate; only a successful reply is cached and handled, and
                    // failures or errors are only logged.
                    CatapultServices.CatapultServices.Instance.PlayerTargetService.GetTargetedItems(liveEventIds).Subscribe(
                        (Result<TargetingResultsDto> result) =>
                        {
                            if (result != null && result.IsSuccess)
                            {
                                _targetingResults = result.Body;
                                HandleTargetedLiveEvents(_targetingResults);
                            }
                            else
                            {
                                Debug.LogError("Error getting next live event scheduled");
                            }
                        },
                        error => Debug.LogError("Error getting next live event scheduled"));
                }
            }
            else
            {
                HandleTargetedLiveEvents(_targetingResults);
            }
        }

        /// <summary>
        /// Picks the earliest start time still in the future; with the server time at 10:00 and
        /// starts at 09:00, 12:00 and 11:00, it picks 11:00.
        /// </summary>
        private void HandleTargetedLiveEvents(TargetingResultsDto targetingResults)
        {
            if (targetingResults != null && targetingResults.TargetingResults != null)
            {
                var currentTime = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();
                var availabilityWindows = new List<DateTime>();
                foreach (var liveEventTargetResult in targetingResults.TargetingResults)
                {
                    if (liveEventTargetResult.AvailabilityWindow != null && liveEventTargetResult.AvailabilityWindow.StartsAt.HasValue && liveEventTargetResult.AvailabilityWindow.StartsAt.Value > currentTime)
                    {
                        availabilityWindows.Add(liveEventTargetResult.AvailabilityWindow.StartsAt.Value);
                    }
                }

                DateTime? nextRefreshTime = null;
                if (availabilityWindows.Count > 0)
                {
                    availabilityWindows.Sort();
                    nextRefreshTime = availabilityWindows[0];
                }

                // Passes null when no future start exists; nothing is set at all when the results
                // or their list are null.
                CatapultServices.CatapultServices.Instance.LiveEventsService.SetNextRefreshTime(nextRefreshTime);
            }
        }
        
        /// <summary>
        /// Writes straight through to the live events service flag.
        /// </summary>
        public void SetShouldUpdate(bool active)
        {
            CatapultServices.CatapultServices.Instance.LiveEventsService.ShouldUpdate = active;
        }

        /// <summary>
        /// Shows a spinner first and closes it on every exit path; failures are tracked as -6 when
        /// the previous milestone is unclaimed, -2 for an unsuccessful result and -1 for an
        /// exception.
        /// </summary>
        public void ClaimLiveEventMilestoneReward(LiveEventData liveEvent, int xpRequired, int milestoneIndex, bool returnEarlyIfPreviousMilestoneIsNotClaimed, Action onComplete, Action<Exception> onError)
        {
            _loadingSpinner = UIManager.Instance.ShowScreen<LoadingSpinnerScreenViewModel>(new ScreenMetaData()
            {
                ScreenStack = ScreenStackType.Popup, 
                UseScrim = true, 
                Transition = ScreenTransitionType.FadeInAndOut, 
                TransitionTime = 0.3f
            });

            if (returnEarlyIfPreviousMilestoneIsNotClaimed)
            {
                var previousLevelMilestone = liveEvent.GetPreviousMilestone(milestoneIndex);
                // Blocks the claim only when a previous milestone exists and is not claimed;
                // onError is not invoked on this path.
                if (previousLevelMilestone != null && !previousLevelMilestone.IsClaimed)
                {
                    GDbg.DebugLogWarning("[LiveEventsManager] Trying to claim a milestone reward when previous one is not claimed");
                    var errorCode = -6;
                    TrackClaimedMilestoneReward(liveEvent, errorCode);
                    CloseLoadingSpinner();
                    return;
                }
            }
            
            // The server claim is keyed by event Id and XP requirement; milestoneIndex is used
            // only for tracking on success.
            CatapultServices.CatapultServices.Instance.LiveEventsService.ClaimLiveEventMilestoneReward(liveEvent.Id, xpRequired).Subscribe(
                (Result<LiveEventClaimResultDto> result) =>
                {
                    CloseLoadingSpinner();
                    if (result.IsSuccess)
                    {
                        TrackClaimedMilestoneReward(liveEvent, milestoneIndex);
                        onComplete?.Invoke();
                    }
                    else
                    {
                        var errorCode = -2;
                        TrackClaimedMilestoneReward(liveEvent, errorCode);
                        onError?.Invoke(new Exception("Result is not success"));
                    }
                },
                (Exception exception) =>
                {
                    CloseLoadingSpinner();
                    var errorCode = -1;
                    TrackClaimedMilestoneReward(liveEvent, errorCode);
                    onError?.Invoke(exception);
                });
        }

        /// <summary>
        /// Null-conditional so it does nothing if no spinner has been shown yet.
        /// </summary>
        private void CloseLoadingSpinner()
        {
            _loadingSpinner?.HideScreen();
        }

        /// <summary>
        /// Collects the active event's background, promotional, reward icon and tooltip image ids
        /// in that order, skipping null or empty ones; returns an empty list with no active event.
        /// </summary>
        public List<string> GetLiveEventsScreenImageIds()
        {
            var data = GetActiveLiveEvent();
            if (data == null)
            {
                return new List<string>();
            }

            var imageIds = new List<string>(4);
            if (!string.IsNullOrEmpty(data.DataCMS.BackgroundImage.Id))
            {
                imageIds.Add(data.DataCMS.BackgroundImage.Id);
            }

            if (!string.IsNullOrEmpty(data.DataCMS.PromotionalImage.Id))
            {
                imageIds.Add(data.DataCMS.PromotionalImage.Id);
            }

            if (!string.IsNullOrEmpty(data.DataCMS.RewardIconImage.Id))
            {
                imageIds.Add(data.DataCMS.RewardIconImage.Id);
            }

            if (!string.IsNullOrEmpty(data.DataCMS.ToolTipImage.Id))
            {
                imageIds.Add(data.DataCMS.ToolTipImage.Id);
            }

            return imageIds;
        }

        /// <summary>
        /// True only while the list rebuilt by ProcessLiveEvents has entries not yet shown in the
        /// popup.
        /// </summary>
        public bool HasUnclaimedRewardsFromExpiredEvents()
        {
            return _expiredLiveEventsWithUnclaimedRewards.Count > 0;
        }

        /// <summary>
        /// Shows the popup regardless of the gate flag, so callers decide when it is appropriate.
        /// </summary>
        public void ShowUnclaimedLiveEventsRewardPopup(Action onCloseAction = null)
        {
            UIManager.Instance.ShowScreen<LiveEventsUnclaimedRewardsViewModel>(new ScreenMetaData()
            {
                ScreenStack = ScreenStackType.Popup,
                RewiredMap = 6,
                UseScrim = false,
                Transition = ScreenTransitionType.FadeInAndOut,
                TransitionTime = 0.3f,
                Data = new ExpiredLiveEventsWithUnclaimedRewardsData
                {
                    UnclaimedLiveEvents = _expiredLiveEventsWithUnclaimedRewards
                },
                OnClosedAction = onCloseAction
            });// Prevent potential duplicate by clearing the list

            // Recording shown events lets ProcessLiveEvents filter them by Id if the server still
            // reports them.
            _expiredLiveEventsWithRecentlyClaimedRewards.AddRange(_expiredLiveEventsWithUnclaimedRewards);
            _expiredLiveEventsWithUnclaimedRewards.Clear();
        }
    }
}
