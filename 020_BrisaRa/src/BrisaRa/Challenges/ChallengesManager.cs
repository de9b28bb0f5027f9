/*
 * Keeps the active challenge set in step with the challenges service and CMS content, and picks
 * which scheduled challenge background is current. Awake subscribes to broadcaster events. The
 * CMS-parsed event rebuilds challenges from the service's latest groups and starts background
 * targeting, then drops its own subscription; a reload subscribes it again. Later service updates
 * rebuild only once the CMS loader reports Loaded. Each successful rebuild replaces
 * ActiveChallenges, records first-seen start and completion analytics in player prefs, and invokes
 * OnChallengesUpdated. Showing the lobby keeps the current set as PreviousChallenges, which
 * GetDiffChallenges compares against.
 */
using static CatapultAnalyticsClient.Challenge;
using Catapult.Protocol;
using Events;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Player.Protocol.Client.Challenges;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using MIVAREX.Utility;
using static MIVAREX.Utility.Keys;
using Rennelor.Tools.ParsingUtils;
using Rennelor.Tools.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BrisaRa.Challenges
{
    public class ChallengesManager : Singleton<ChallengesManager>
    {
        /// <summary>
        /// Replaced with a new object on every rebuild, and with an empty ChallengesData(null) when
        /// the service reports null groups. It stays unchanged when a build fails on missing CMS
        /// content.
        /// </summary>
        public ChallengesData ActiveChallenges { get; private set; }

        /// <summary>
        /// Holds the reference ActiveChallenges had when the lobby was shown. Later rebuilds assign
        /// new objects to ActiveChallenges, so this older set survives as the baseline for
        /// GetDiffChallenges.
        /// </summary>
        public ChallengesData PreviousChallenges { get; private set; }

        /// <summary>
        /// Invoked with the new set after a successful rebuild, and with an empty set when the
        /// service groups are null. It is not invoked when a build fails.
        /// </summary>
        public Action<ChallengesData> OnChallengesUpdated;

        /// <summary>
        /// Interval label sent to analytics instead of the CMS interval type for groups whose CMS
        /// entry renews.
        /// </summary>
        private const string kConstantChallenge = "constant";

        /// <summary>
        /// Each stored id is followed by this separator, so the prefs string ends with one. For
        /// example "a|b|" splits into "a", "b" and a trailing empty entry.
        /// </summary>
        private const char kIdSeparator = '|';

        /// <summary>
        /// Handles deregistered in OnDestroy. The CMS-parsed subscription is kept apart in
        /// _cmsParsedEventHandle because it is dropped after one handled event and registered again
        /// on reload.
        /// </summary>
        private List<EventSystem.Handle> _broadcastHandles = new List<EventSystem.Handle>();
        private EventSystem.Handle? _cmsParsedEventHandle;
        /// <summary>
        /// Maps targeting ids ("challenge_background_schedules." plus the schedule key) to
        /// background image ids. It is cleared on each CMS parse and refilled on the next lookup.
        /// </summary>
        private Dictionary<string, string> _backgroundInfo = new Dictionary<string, string>();
        private string _activeBackgroundId = default;
        /// <summary>
        /// Cached targeting response. Null means no response has arrived since the last CMS parse,
        /// so the next check requests one.
        /// </summary>
        private FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto _backgroundTargetingResults = null;
        /// <summary>
        /// At most one pending background refresh is kept; a new schedule stops the previous one
        /// first.
        /// </summary>
        private Coroutine _backgroundRefreshCoroutine = null;

        void Awake()
        {
            RegisterOnCMSDataParsedEvent();
            _broadcastHandles.Add(Broadcaster.Instance.Register<ChallengesUpdatedEvent>(OnChallengesServiceUpdated));
            _broadcastHandles.Add(Broadcaster.Instance.Register<OnDisplayLobby>((_) => PreviousChallenges = ActiveChallenges));
            // Subscribing again on reload makes the next CMS parse rebuild challenges and
            // backgrounds. Each registration overwrites the stored handle.
            _broadcastHandles.Add(Broadcaster.Instance.Register<ReloadGameEvent>((_) => RegisterOnCMSDataParsedEvent()));
        }

        private void RegisterOnCMSDataParsedEvent()
        {
            _cmsParsedEventHandle = Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsedEvent);
        }

        void OnDestroy()
        {
            base.OnDestroy();
            foreach (var handle in _broadcastHandles)
            {
                Broadcaster.Instance.Deregister(handle);
            }
            _broadcastHandles.Clear();

            // if shutting down clear coroutine
            if (_backgroundRefreshCoroutine != null)
            {
                StopCoroutine(_backgroundRefreshCoroutine);
                _backgroundRefreshCoroutine = null;
            }
        }

        public void SetShouldUpdate(bool active)
        {
            CatapultServices.CatapultServices.Instance.ChallengesService.ShouldUpdate = active;
        }

        /// <summary>
        /// The background cache is cleared first, so targeting is requested again with ids from the
        /// newly parsed CMS. If the services are missing, the method returns before deregistering,
        /// and the next parse event runs it again.
        /// </summary>
        private void OnCMSDataParsedEvent(CMSDataParsedEvent evt)
        {
            _backgroundInfo.Clear();
            _backgroundTargetingResults = null;

            if (CatapultServices.CatapultServices.Instance == null || CatapultServices.CatapultServices.Instance.LiveEventsService == null) return;

            UpdateChallenges(CatapultServices.CatapultServices.Instance.ChallengesService.LatestChallengeGroupsDto);
            CheckScheduledBackgrounds();

            // Deregistered only after a full pass, so this path rebuilds once per load. Later
            // changes arrive through ChallengesUpdatedEvent.
            Broadcaster.Instance.Deregister(_cmsParsedEventHandle);
        }

        private void OnChallengesServiceUpdated(ChallengesUpdatedEvent evt)
        {
            if (CMSLoader.Instance.State != CMSLoaderState.Loaded) return; // prevent updating from response before CMS finishes parsing
            UpdateChallenges(evt.ChallengeGroups);
        }

        #region Private methods

        private void UpdateChallenges(ChallengeGroupsDto challenges)
        {
            RefreshChallengesData(challenges);
        }

        /// <summary>
        /// Null groups publish an empty set and log an error. A failed build leaves
        /// ActiveChallenges as it was, with no tracking and no notification.
        /// </summary>
        private void RefreshChallengesData(ChallengeGroupsDto challenges)
        {
            if (challenges == null)
            {
                ActiveChallenges = new ChallengesData(null);
                OnChallengesUpdated?.Invoke(ActiveChallenges);

                GDbg.DebugLogError("[ChallengesManager] ChallengesDto is null. This is not an expected value.");
                return;
            }

            if (TryToCreateChallengesData(challenges, out ChallengesData challengesData))
            {
                ActiveChallenges = challengesData;

                TrackChallenges(challengesData);
                OnChallengesUpdated?.Invoke(challengesData);
            }
        }

        /// <summary>
        /// Builds a fresh set from the DTO held by ActiveChallenges against the current CMS data.
        /// It returns false when nothing is active or when CMS lookups fail.
        /// </summary>
        public bool TryToCreateCurrentChallengesData(out ChallengesData challengesData)
        {
            return TryToCreateChallengesData(ActiveChallenges?.DataDto, out challengesData);
        }

        /// <summary>
        /// All or nothing: if any group content id is null or missing from CMS, or any challenge id
        /// is missing, the result is null and false. A group with zero challenges is skipped
        /// without failing. For example, group A has two known challenges and group B has none: the
        /// result is true, with only A and its two challenges. If B's content id is unknown, the
        /// result is false.
        /// </summary>
        private bool TryToCreateChallengesData(ChallengeGroupsDto challengeGroupsDto, out ChallengesData challengesData)
        {
            if (challengeGroupsDto == null)
            {
                challengesData = null;
                return false;
            }

            challengesData = new ChallengesData(challengeGroupsDto);

            // Loop all challenge groups and create all challenges data
            foreach (ChallengeGroupDto challengeGroupDto in challengeGroupsDto.ChallengeGroups)
            {
                if (CMSLoader.Instance.CMSData.ChallengeLists != null && challengeGroupDto.ChallengeGroupContentId != null && CMSLoader.Instance.CMSData.ChallengeLists.TryGetValue(challengeGroupDto.ChallengeGroupContentId, out ChallengeList challengeListCMS))
                {
                    ChallengeGroupData challengeGroupData = new ChallengeGroupData(challengeGroupDto, challengeListCMS);

                    if (challengeGroupDto.Challenges.Count > 0)
                    {
                        foreach (ChallengeDto challengeDto in challengeGroupDto.Challenges)
                        {
                            if (CMSLoader.Instance.CMSData.Challenges != null && CMSLoader.Instance.CMSData.Challenges.TryGetValue(challengeDto.ChallengeId, out Challenge challengeCMS))
                            {
                                // Every challenge takes its group's NextRefreshDate and the CMS
                                // group's ShouldRenew. GetDiffChallenges later reads that flag to
                                // decide on a refresh.
                                ChallengeData challengeData = new ChallengeData(challengeDto, challengeCMS, challengeGroupDto.NextRefreshDate, challengeGroupData.ShouldRenew);
                                challengesData.AddChallenge(challengeData);
                                challengeGroupData.AddChallengeId(challengeData.Id);
                            }
                            else
                            {
                                GDbg.DebugLogError("[ChallengesManager] ChallengeId:" + challengeDto.ChallengeId + " not found in CMS");
                                challengesData = null;
                                return false;
                            }
                        }

                        // A group is added only after every one of its challenges has resolved in
                        // CMS.
                        challengesData.AddChallengeGroup(challengeGroupData);
                    }
                }
                else
                {
                    if (challengeGroupDto.ChallengeGroupContentId == null)
                    {
                        GDbg.DebugLogError("[ChallengesManager] The ChallengeGroupContentId for a Challenge group is null");
                    }
                    else
                    {
                        GDbg.DebugLogError("[ChallengesManager] ChallengeGroupContentId:" + challengeGroupDto.ChallengeGroupContentId + " not found in CMS");
                    }

                    challengesData = null;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Uses player prefs to send each analytics event at most once per challenge instance id. A
        /// start event fires the first time an id is seen, and a completion event the first time
        /// progress reaches goal. For example, stored started "a|" with current challenges a and b
        /// tracks only b and stores "a|b|". Challenges missing from CMS are neither tracked nor
        /// recorded, so they can be reported on a later pass.
        /// </summary>
        private void TrackChallenges(ChallengesData challengesData)
        {
            if (CMSLoader.Instance.CMSData == null || CMSLoader.Instance.CMSData.Challenges == null) return;

            string challengesSerialized = PlayerPrefsSerializer.Load<string>(Prefs.AnalyticsStartedChallenges, string.Empty);
            string challengesCompletedSerialized = PlayerPrefsSerializer.Load<string>(Prefs.AnalyticsCompletedChallenges, string.Empty);

            StringBuilder challengesSb = new StringBuilder(challengesSerialized);
            StringBuilder challengesCompletedSb = new StringBuilder(challengesCompletedSerialized);

            // Splitting an empty string would give a list with one empty entry, so the empty case
            // gets an empty list instead.
            List<string> startedChallenges = challengesSerialized != string.Empty
                ? new List<string>(challengesSerialized.Split(kIdSeparator))
                : new List<string>();

            List<string> completedChallenges = challengesCompletedSerialized != string.Empty
                ? new List<string>(challengesCompletedSerialized.Split(kIdSeparator))
                : new List<string>();

            // Read once, so every event from this pass carries the same server timestamp.
            DateTime now = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();

            foreach (var challengeGroupData in challengesData.GetAllChallengeGroups())
            {
                foreach (var challengeDto in challengeGroupData.DataDto.Challenges)
                {
                    bool shouldTrackStarted = !startedChallenges.Contains(challengeDto.Id);
                    // Completion is judged from the DTO itself: for example, progress 3 with goal
                    // 3 counts, and 2 with goal 3 does not.
                    bool shouldTrackCompleted = !completedChallenges.Contains(challengeDto.Id) && challengeDto.Progress >= challengeDto.Goal;

                    // Renewing groups report "constant"; others report the lowercased name of
                    // their CMS interval type.
                    bool isConstant = challengeGroupData.DataCMS.ShouldRenew;
                    string intervalType = isConstant ? kConstantChallenge : challengeGroupData.DataCMS.IntervalType.ToString().ToLower();

                    if (CMSLoader.Instance.CMSData.Challenges.TryGetValue(challengeDto.ChallengeId, out Challenge cms))
                    {
                        if (shouldTrackStarted)
                        {
                            challengesSb.Append(challengeDto.Id).Append(kIdSeparator);
                            string showId = GetShowId(cms);
                            ChallengeStartEvent.TrackEvent(challengeDto, isConstant, intervalType, now, challengeGroupData.DataDto.NextRefreshDate, cms.Reward, showId);
                        }

                        if (shouldTrackCompleted)
                        {
                            challengesCompletedSb.Append(challengeDto.Id).Append(kIdSeparator);
                            string showId = GetShowId(cms);
                            ChallengeCompletedEvent.TrackEvent(challengeDto, intervalType, now, cms.Reward,UseFameFallback(), showId);
                        }
                    }
                }
            }

            PlayerPrefsSerializer.Set(Prefs.AnalyticsStartedChallenges, challengesSb.ToString());
            PlayerPrefsSerializer.Set(Prefs.AnalyticsCompletedChallenges, challengesCompletedSb.ToString(), true);
        }
        
        /// <summary>
        /// Returns null when the challenge, its action config or the show reference is absent.
        /// GoalId and Action themselves are dereferenced without a check.
        /// </summary>
        private string GetShowId(Challenge cmsChallenge)
        {
            if (cmsChallenge == null || cmsChallenge.GoalId.Action.Config == null || cmsChallenge.GoalId.Action.Config.ShowId == null)
            {
                return null;
            }
            
            return cmsChallenge.GoalId.Action.Config.ShowId.Id;
        }
        
        /// <summary>
        /// True when no current season is known (null service, player season or season) or when
        /// accrued fame has reached the season's maximum. For example, 5000 of 5000 gives true and
        /// 4999 gives false. The result is passed into completion analytics.
        /// </summary>
        public static bool UseFameFallback()
        {
            var currentSeason = CatapultServices.CatapultServices.Instance.PlayerSeasonService?.PlayerSeason?.CurrentSeason;
            return currentSeason is null || currentSeason.AccruedFame >= currentSeason.GetMaxFameRequired();
        }

        #endregion

        /// <summary>
        /// The local group is flagged only after the service reports success, so the seen state
        /// follows the server. A failed result logs a warning and changes nothing.
        /// </summary>
        public void MarkChallengesAsSeen(ChallengeGroupData challengeGroup)
        {
            if (challengeGroup == null) return;

            CatapultServices.CatapultServices.Instance.ChallengesService.MarkChallengesAsSeen(challengeGroup.Id)
                .SubscribeAndLogAnyErrors(result =>
                {
                    if (result != null && result.IsSuccess)
                    {
                        challengeGroup.MarkChallengesAsSeen();
                    }
                    else
                    {
                        GDbg.DebugLogWarning("[ChallengesManager] Error marking challenges from group " + challengeGroup.Id + " as seen.");
                    }
                }, "[ChallengesManager] Failed to mark challenges as seen");
        }

        /// <summary>
        /// Returns the current version of every challenge whose progress rose since the snapshot,
        /// whether or not it is complete. Challenges are matched by DTO id. Ones missing now are
        /// skipped, and ones new since the snapshot are ignored. For example, previous 2/5 and now
        /// 5/5 on a renewing group is returned and triggers a refresh; 2/5 to 3/5 is returned
        /// without a refresh.
        /// </summary>
        public List<ChallengeData> GetDiffChallenges(ChallengesData previousChallengesData)
        {
            List<ChallengeData> completedChallenges = new List<ChallengeData>();

            if (previousChallengesData == null || ActiveChallenges == null)
            {
                return completedChallenges;
            }

            List<ChallengeData> previousChallenges = previousChallengesData.GetAllChallenges();
            List<ChallengeData> currentChallenges = ActiveChallenges.GetAllChallenges();

            bool shouldRefreshChallenges = false;

            foreach (var previousChallenge in previousChallenges)
            {
                var currentChallenge = ActiveChallenges.GetChallenge(previousChallenge.DataDto.Id);

                // It is possible for a challenge to disappear completely, as a result of a race condition where challenges are refreshed between rounds.
                if (currentChallenge == null)
                {
                    continue;
                }

                if (currentChallenge.Progress > previousChallenge.Progress)
                {
                    completedChallenges.Add(currentChallenge);

                    // Are there any completed challenges that should renew?
                    if (!shouldRefreshChallenges && currentChallenge.IsCompleted && (currentChallenge.ShouldRenew))
                    {
                        shouldRefreshChallenges = true;
                    }
                }
            }

            // At most one refresh request is sent per call. The returned list does not wait for
            // it, and its result is only logged on failure.
            if (shouldRefreshChallenges)
            {
                CatapultServices.CatapultServices.Instance.ChallengesService.TryRefreshChallengeGroups().SubscribeAndLogAnyErrors(result =>
                {
                    if (result == null || !result.IsSuccess)
                    {
                        GDbg.DebugLogWarning("[ChallengesManager] Error while trying to refresh challenges");
                    }
                }, "[ChallengesManager] Failed to refresh challenge groups");
            }

            return completedChallenges;
        }

        #region Schedule background methods

        /// <summary>
        /// The first call after a CMS parse requests targeting for every scheduled background id
        /// and caches the response. Later calls, such as those from the refresh coroutine, reuse
        /// the cache. With no schedules nothing is requested and no background is chosen. On an
        /// error the cache stays null, so the next call asks again.
        /// </summary>
        private void CheckScheduledBackgrounds()
        {
            // if we have not requested targeting info yet do so
            if (_backgroundTargetingResults == null)
            {
                List<string> idList = GetBackgroundsIds();

                // if we have a list load it
                if (idList != null && idList.Count > 0)
                {
                    CatapultServices.CatapultServices.Instance.PlayerTargetService.GetTargetedItems(idList)
                        .Subscribe(
                            (result) =>
                            {
                                _backgroundTargetingResults = result.Body;
                                HandleTargetedBackgrounds(_backgroundTargetingResults);
                            },
                            (error) => GDbg.DebugLogError("[ChallengesManager] Error getting challenges scheduled backgrounds")
                        );
                }
            }
            else
            {
                HandleTargetedBackgrounds(_backgroundTargetingResults);
            }
        }

        /// <summary>
        /// Fills the map only while it is empty, so schedule keys are read once per CMS load. For
        /// example, key "x" becomes "challenge_background_schedules.x".
        /// </summary>
        private List<string> GetBackgroundsIds()
        {
            //background info was not initialised yet get from CMS
            if (_backgroundInfo.Count == 0 && CMSLoader.Instance.CMSData.ChallengeBackgroundSchedules != null && CMSLoader.Instance.CMSData.ChallengeBackgroundSchedules.Count > 0)
            {
                foreach (string backgroundKey in CMSLoader.Instance.CMSData.ChallengeBackgroundSchedules.Keys)
                {
                    string id = "challenge_background_schedules." + backgroundKey;
                    string background = CMSLoader.Instance.CMSData.ChallengeBackgroundSchedules[backgroundKey].BackgroundImage.Id;

                    _backgroundInfo[id] = background;
                }
            }

            return new List<string>(_backgroundInfo.Keys);
        }

        /// <summary>
        /// Keeps results with both window bounds and sorts them by start. The active one is the
        /// latest-starting window that contains now. The refresh time is the start of the first
        /// later window that is still in the future, or else the active window's end. For example,
        /// with A [1,10], B [5,20], C [25,30] and now 7, B is active and the refresh is at 25;
        /// without C it is at 20.
        /// </summary>
        private void HandleTargetedBackgrounds(TargetingResultsDto targetingResults)
        {
            if (targetingResults == null || targetingResults.TargetingResults == null) return;

            List<TargetingResultDto> targetedBackgrounds = targetingResults.TargetingResults.FindAll(x => IsValidTarget(x));
            targetedBackgrounds.Sort((a, b) => a.AvailabilityWindow.StartsAt.Value.CompareTo(b.AvailabilityWindow.StartsAt.Value));

            DateTime now = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();
            int index = -1;
            for (int i = 0; i < targetedBackgrounds.Count; i++)
            {
                if (targetedBackgrounds[i].AvailabilityWindow.StartsAt.Value <= now && targetedBackgrounds[i].AvailabilityWindow.EndsAt.Value >= now)
                {
                    index = i;
                }
            }

            //there should always exist an active target
            if (index < 0)
            {
                GDbg.DebugLogError("[ChallengesManager] There's no active challenges background. This is not expected");
                return;
            }

            // The dictionary indexer throws when the key is absent, so each ContentReference must
            // be one of the ids sent from GetBackgroundsIds.
            _activeBackgroundId = _backgroundInfo[targetedBackgrounds[index].ContentReference];

            //setup refresh time
            TargetingResultDto targetingResultDto = targetedBackgrounds[index];
            DateTime? timeToRefresh = targetingResultDto.AvailabilityWindow.EndsAt.Value;
            for (int i = index + 1; i < targetedBackgrounds.Count; i++)
            {
                if (targetedBackgrounds[i].AvailabilityWindow.StartsAt.Value > now && targetedBackgrounds[i].AvailabilityWindow.EndsAt.Value > now)
                {
                    timeToRefresh = targetedBackgrounds[i].AvailabilityWindow.StartsAt.Value;
                    break;
                }
            }

            if (timeToRefresh.HasValue)
            {
                // Stopping the old timer keeps a single pending refresh when selection runs again
                // before it fires.
                if (_backgroundRefreshCoroutine != null)
                {
                    StopCoroutine(_backgroundRefreshCoroutine);
                    _backgroundRefreshCoroutine = null;
                }

                _backgroundRefreshCoroutine = StartCoroutine(RefreshBackground(timeToRefresh, now));
            }

            // Sent after the active id is stored, so handlers already see the new value through
            // GetActiveBackgroundId.
            Broadcaster.Instance.Broadcast(new ChallengesBackgroundRefreshed());
        }

        /// <summary>
        /// Dropping windows without both bounds lets the sort and the search read StartsAt.Value
        /// and EndsAt.Value without checks.
        /// </summary>
        private bool IsValidTarget(TargetingResultDto target)
        {
            if (target.AvailabilityWindow == null ||
                target.AvailabilityWindow.StartsAt.HasValue == false ||
                target.AvailabilityWindow.EndsAt.HasValue == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Waits in real-time seconds from the server time captured at scheduling to the refresh
        /// time, then reruns selection on the cached targeting. For example, a window starting 1800
        /// s after the captured time waits 1800 s.
        /// </summary>
        private IEnumerator RefreshBackground(DateTime? timeToRefresh, DateTime serverTime)
        {

            yield return CoroutineUtils.WaitForSecondsRealtime.Get((float)(timeToRefresh.Value - serverTime).TotalSeconds);

            CheckScheduledBackgrounds();
        }

        /// <summary>
        /// Null until a background has been chosen; afterwards, the last chosen image id.
        /// </summary>
        public string GetActiveBackgroundId()
        {
            return _activeBackgroundId;
        }

        #endregion
    }
}
