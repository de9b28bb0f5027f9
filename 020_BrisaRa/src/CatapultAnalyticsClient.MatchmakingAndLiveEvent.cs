/*
 * Defines pooled analytics events for matchmaking (join, cancelled, error, failure) and for live
 * events (start, reward collected, milestone reached). In each static TrackEvent, the code takes
 * an instance from CatapultAnalytics.EventPools and fills its properties. Values come either from
 * AnalyticsUtilsClient getters read at call time or from the live event data passed in. The filled
 * instance then goes to CatapultAnalytics.TrackEvent. ToDictionary writes the properties under the
 * payload's key names, and Clear returns them to defaults so a reused pooled instance keeps
 * nothing from its last use. TrackWithError differs: it builds a new instance directly instead of
 * taking one from the pool.
 */
using static FG.Common.CatapultAnalyticsService;
using FG.Common.CMS;
using System;
using System.Collections.Generic;

public partial class CatapultAnalyticsClient {
    public partial class Matchmaking {

        public partial class MatchmakingJoinEvent : IPooledAnalyticsEvent, IEvent {
            /// <summary>
            /// EventType is the name under which the event is sent. Every event class in this file
            /// reports HIGH priority.
            /// </summary>
            public string EventType => "matchmaking:join";
            public EventPriority Priority => EventPriority.HIGH;

            /// <summary>
            /// All setters are private, so only code inside the class can assign these values,
            /// either in its own TrackEvent or in an object initializer.
            /// </summary>
            public string MatchType { get; private set; }
            public string SeasonId { get; private set; }
            public int Elo { get; private set; }
            public string ShowId { get; private set; }
            public string MatchId { get; private set; }
            public bool PlatformCrossplayStatus { get; private set; }
            public bool UserCrossplayStatus { get; private set; }
            public string PreferredRegionId { get; private set; }
            /// <summary>
            /// ProposalIndex is a string; in the other matchmaking events in this file it is filled
            /// from GetMatchmakingEntryCode.
            /// </summary>
            public string ProposalIndex { get; private set; }
            public AnalyticsMatchmakingConfig MatchmakingConfig { get; private set; }
            public string MatchmakingAttemptId { get; private set; }
            /// <summary>
            /// The reason is held as an enum; the sibling events in this file send it as its name
            /// string under "mmRegionReason".
            /// </summary>
            public AnalyticsUtilsClient.RegionSelectionReason MatchmakingRegionSelectionReason { get; private set; }
            public string PartyLeader { get; private set; }
            public string EOSLobbyId { get; private set; }
            public string LobbyId { get; private set; }
            public string LobbyType { get; private set; }
            /// <summary>
            /// Of the events in this file, only the join event carries this list of
            /// BrisaRa.ShowsPositionData.
            /// </summary>
            public List<BrisaRa.ShowsPositionData> ShowsShown { get; private set; }

            /// <summary>
            /// C# runs a static constructor once, before the first instance is created or any
            /// static member is used. The first call to the class's TrackEvent therefore prepools
            /// two instances before its own Get runs.
            /// </summary>
            static MatchmakingJoinEvent() {
                //Hot event, prepool a few instances to minimize gen0 garbage
                CatapultAnalytics.EventPools.Prepool<MatchmakingJoinEvent>(2);
            }
        }

        /// <summary>
        /// Records that the player left the queue. It carries the same matchmaking context as the
        /// error event except for a failure reason, and produces sixteen payload keys.
        /// </summary>
        public class MatchmakingCancelledEvent : IPooledAnalyticsEvent, IEvent {
            public string EventType => "matchmaking:cancelled";
            public EventPriority Priority => EventPriority.HIGH;

            public string MatchType { get; private set; }
            public string SeasonId { get; private set; }
            public int Elo { get; private set; }
            /// <summary>
            /// Time in queue is passed in by the caller rather than read from AnalyticsUtilsClient;
            /// its unit is whatever the caller measures.
            /// </summary>
            public float TimeInQueue { get; private set; }
            public string ShowId { get; private set; }
            public string MatchId { get; private set; }
            public bool PlatformCrossplayStatus { get; private set; }
            public bool UserCrossplayStatus { get; private set; }
            public string PreferredRegionId { get; private set; }
            public string ProposalIndex { get; private set; }
            public AnalyticsMatchmakingConfig MatchmakingConfig { get; private set; }
            public string MatchmakingAttemptId { get; private set; }
            public AnalyticsUtilsClient.RegionSelectionReason MatchmakingRegionSelectionReason { get; private set; }
            public string EOSLobbyId { get; private set; }
            public string LobbyId { get; private set; }
            public string LobbyType { get; private set; }

            static MatchmakingCancelledEvent() {
                //Hot event, prepool a few instances to minimize gen0 garbage
                CatapultAnalytics.EventPools.Prepool<MatchmakingCancelledEvent>(2);
            }

            /// <summary>
            /// Returns each of the sixteen properties to its default so an instance handed back out
            /// by the pool carries no values from the previous cancellation. A property added to
            /// this class needs a matching reset here.
            /// </summary>
            public void Clear() {
                MatchType = null;
                SeasonId = null;
                Elo = 0;
                TimeInQueue = 0f;
                ShowId = null;
                MatchId = null;
                PlatformCrossplayStatus = false;
                UserCrossplayStatus = false;
                PreferredRegionId = null;
                ProposalIndex = null;
                // The config is reset to its type's default value rather than to a freshly built
                // config.
                MatchmakingConfig = default(AnalyticsMatchmakingConfig);
                MatchmakingAttemptId = null;
                // unknown is the reset value, so a reused instance that is never refilled would
                // report "unknown" under "mmRegionReason".
                MatchmakingRegionSelectionReason = AnalyticsUtilsClient.RegionSelectionReason.unknown;
                EOSLobbyId = null;
                LobbyId = null;
                LobbyType = null;
            }


            /// <summary>
            /// Builds one cancellation event as a snapshot of matchmaking state at the moment of
            /// the call. Each getter is read once, in order, and nothing is cached between calls.
            /// </summary>
            public static void TrackEvent(float timeInQueue) {

                // The instance comes from the shared pool, so it may be one that was used before.
                // Every property is assigned below, so none of its old values survive.
                var e = CatapultAnalytics.EventPools.Get<MatchmakingCancelledEvent>();
                e.MatchType = AnalyticsUtilsClient.GetMatchType();
                e.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                e.Elo = AnalyticsUtilsClient.GetPlayerElo();
                e.TimeInQueue = timeInQueue;
                // ShowId comes from the shows manager's selected ids, and MatchId from the current
                // episode id.
                e.ShowId = AnalyticsUtilsClient.GetSelectedIdsFromShowsManager();
                e.MatchId = AnalyticsUtilsClient.GetEpisodeId();
                e.PlatformCrossplayStatus = AnalyticsUtilsClient.GetPlatformCrossplayStatus();
                e.UserCrossplayStatus = AnalyticsUtilsClient.GetUserCrossplayStatus();
                e.PreferredRegionId = AnalyticsUtilsClient.GetPreferredRegionId();
                // The entry code is stored in ProposalIndex and is sent under "proposalIndex".
                e.ProposalIndex = AnalyticsUtilsClient.GetMatchmakingEntryCode();
                e.MatchmakingConfig = AnalyticsUtilsClient.GetMatchmakingConfig();
                e.MatchmakingAttemptId = AnalyticsUtilsClient.GetMatchmakingAttemptId();
                e.MatchmakingRegionSelectionReason = AnalyticsUtilsClient.GetRegionSelectionReason();
                e.EOSLobbyId = AnalyticsUtilsClient.GetEosLobbyId();
                e.LobbyType = AnalyticsUtilsClient.GetLobbyType();
                // LobbyId is taken from the private lobby id getter.
                e.LobbyId = AnalyticsUtilsClient.GetPrivateLobbyId();
                // After hand-off, this method keeps no reference to e; the analytics system now
                // holds the pooled instance.
                CatapultAnalytics.TrackEvent(e);
            }

            /// <summary>
            /// Dictionary.Add throws ArgumentException on a key that is already present. The
            /// dictionary passed in must therefore not already hold any of these sixteen keys.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict) {
                dict.Add("matchType", MatchType);
                dict.Add("seasonId", SeasonId);
                dict.Add("elo", Elo);
                dict.Add("timeInQueue", TimeInQueue);
                dict.Add("showId", ShowId);
                dict.Add("matchId", MatchId);
                dict.Add("platformCrossplayStatus", PlatformCrossplayStatus);
                dict.Add("userCrossplayStatus", UserCrossplayStatus);
                // PreferredRegionId is written under "regionId", not under a key matching its
                // property name.
                dict.Add("regionId", PreferredRegionId);
                dict.Add("proposalIndex", ProposalIndex);
                // The config is flattened by its own ToDictionary, so its value here is a nested
                // structure rather than a single value.
                dict.Add("matchmakingConfig", MatchmakingConfig.ToDictionary());
                dict.Add("matchmakingAttemptId", MatchmakingAttemptId);
                // ToString sends the enum's member name, e.g. "unknown" after Clear, rather than
                // its numeric value.
                dict.Add("mmRegionReason", MatchmakingRegionSelectionReason.ToString());
                dict.Add("eosLobbyId", EOSLobbyId);
                dict.Add("lobbyId", LobbyId);
                dict.Add("lobbyType", LobbyType);
            }
        }

        /// <summary>
        /// Records a matchmaking error. It carries everything the cancelled event does plus the
        /// failure reason passed by the caller, giving seventeen payload keys.
        /// </summary>
        public class MatchmakingErrorEvent : IPooledAnalyticsEvent, IEvent {
            public string EventType => "matchmaking:error";
            public EventPriority Priority => EventPriority.HIGH;

            public string MatchType { get; private set; }
            public string SeasonId { get; private set; }
            public int Elo { get; private set; }
            public float TimeInQueue { get; private set; }
            /// <summary>
            /// The reason comes from the caller as a BrisaRa.FailedMatchmakingResult.Reasons value;
            /// it is never read from AnalyticsUtilsClient.
            /// </summary>
            public BrisaRa.FailedMatchmakingResult.Reasons Reason { get; private set; }
            public string ShowId { get; private set; }
            public string MatchId { get; private set; }
            public bool PlatformCrossplayStatus { get; private set; }
            public bool UserCrossplayStatus { get; private set; }
            public string PreferredRegionId { get; private set; }
            public string ProposalIndex { get; private set; }
            public AnalyticsMatchmakingConfig MatchmakingConfig { get; private set; }
            public string MatchmakingAttemptId { get; private set; }
            public AnalyticsUtilsClient.RegionSelectionReason MatchmakingRegionSelectionReason { get; private set; }
            public string EOSLobbyId { get; private set; }
            public string LobbyId { get; private set; }
            public string LobbyType { get; private set; }

            static MatchmakingErrorEvent() {
                //Hot event, prepool a few instances to minimize gen0 garbage
                CatapultAnalytics.EventPools.Prepool<MatchmakingErrorEvent>(2);
            }

            public void Clear() {
                MatchType = null;
                SeasonId = null;
                Elo = 0;
                TimeInQueue = 0f;
                // Reason resets to JoinMatchmakingFailed rather than to the enum's zero value;
                // TrackEvent overwrites it on each use.
                Reason = BrisaRa.FailedMatchmakingResult.Reasons.JoinMatchmakingFailed;
                ShowId = null;
                MatchId = null;
                PlatformCrossplayStatus = false;
                UserCrossplayStatus = false;
                PreferredRegionId = null;
                ProposalIndex = null;
                MatchmakingConfig = default(AnalyticsMatchmakingConfig);
                MatchmakingAttemptId = null;
                MatchmakingRegionSelectionReason = AnalyticsUtilsClient.RegionSelectionReason.unknown;
                EOSLobbyId = null;
                LobbyId = null;
                LobbyType = null;
            }

            /// <summary>
            /// Same snapshot sequence as the cancelled event, with the caller's reason stored right
            /// after the time in queue.
            /// </summary>
            public static void TrackEvent(float timeInQueue, BrisaRa.FailedMatchmakingResult.Reasons reason) {
                var e = CatapultAnalytics.EventPools.Get<MatchmakingErrorEvent>();
                e.MatchType = AnalyticsUtilsClient.GetMatchType();
                e.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                e.Elo = AnalyticsUtilsClient.GetPlayerElo();
                e.TimeInQueue = timeInQueue;
                e.Reason = reason;
                e.ShowId = AnalyticsUtilsClient.GetSelectedIdsFromShowsManager();
                e.MatchId = AnalyticsUtilsClient.GetEpisodeId();
                e.PlatformCrossplayStatus = AnalyticsUtilsClient.GetPlatformCrossplayStatus();
                e.UserCrossplayStatus = AnalyticsUtilsClient.GetUserCrossplayStatus();
                e.PreferredRegionId = AnalyticsUtilsClient.GetPreferredRegionId();
                e.ProposalIndex = AnalyticsUtilsClient.GetMatchmakingEntryCode();
                e.MatchmakingConfig = AnalyticsUtilsClient.GetMatchmakingConfig();
                e.MatchmakingAttemptId = AnalyticsUtilsClient.GetMatchmakingAttemptId();
                e.MatchmakingRegionSelectionReason = AnalyticsUtilsClient.GetRegionSelectionReason();
                e.EOSLobbyId = AnalyticsUtilsClient.GetEosLobbyId();
                e.LobbyType = AnalyticsUtilsClient.GetLobbyType();
                e.LobbyId = AnalyticsUtilsClient.GetPrivateLobbyId();
                CatapultAnalytics.TrackEvent(e);
            }

            public void ToDictionary(Dictionary<string, object> dict) {
                dict.Add("matchType", MatchType);
                dict.Add("seasonId", SeasonId);
                dict.Add("elo", Elo);
                dict.Add("timeInQueue", TimeInQueue);
                // Reason is added as the enum value itself, not converted with ToString as the
                // region reason is below. How it serializes depends on the consumer of the
                // dictionary.
                dict.Add("errorId", Reason);
                dict.Add("showId", ShowId);
                dict.Add("matchId", MatchId);
                dict.Add("platformCrossplayStatus", PlatformCrossplayStatus);
                dict.Add("userCrossplayStatus", UserCrossplayStatus);
                dict.Add("regionId", PreferredRegionId);
                dict.Add("proposalIndex", ProposalIndex);
                dict.Add("matchmakingConfig", MatchmakingConfig.ToDictionary());
                dict.Add("matchmakingAttemptId", MatchmakingAttemptId);
                dict.Add("mmRegionReason", MatchmakingRegionSelectionReason.ToString());
                dict.Add("eosLobbyId", EOSLobbyId);
                // Lobby type and id are added in the reverse order from the cancelled event.
                // Lookups by key are unaffected.
                dict.Add("lobbyType", LobbyType);
                dict.Add("lobbyId", LobbyId);
            }
        }

        /// <summary>
        /// Records a matchmaking failure with a smaller set of fields than the cancelled and error
        /// events: no attempt id and no lobby fields. Its payload has twelve keys.
        /// </summary>
        public class MatchmakingFailureEvent : IPooledAnalyticsEvent, IEvent {
            public string EventType => "matchmaking:failure";
            public EventPriority Priority => EventPriority.HIGH;

            public string MatchType { get; private set; }
            public string SeasonId { get; private set; }
            public int Elo { get; private set; }
            public float TimeInQueue { get; private set; }
            public string ShowId { get; private set; }
            public string MatchId { get; private set; }
            public bool PlatformCrossplayStatus { get; private set; }
            public bool UserCrossplayStatus { get; private set; }
            public string PreferredRegionId { get; private set; }
            public string ProposalIndex { get; private set; }
            public AnalyticsMatchmakingConfig MatchmakingConfig { get; private set; }
            /// <summary>
            /// The region selection reason is the last field here; there are no lobby properties
            /// after it, unlike the two events above.
            /// </summary>
            public AnalyticsUtilsClient.RegionSelectionReason MatchmakingRegionSelectionReason { get; private set; }

            static MatchmakingFailureEvent() {
                //Hot event, prepool a few instances to minimize gen0 garbage
                CatapultAnalytics.EventPools.Prepool<MatchmakingFailureEvent>(2);
            }

            /// <summary>
            /// Resets only the twelve properties this class declares.
            /// </summary>
            public void Clear() {
                MatchType = null;
                SeasonId = null;
                Elo = 0;
                TimeInQueue = 0f;
                ShowId = null;
                MatchId = null;
                PlatformCrossplayStatus = false;
                UserCrossplayStatus = false;
                PreferredRegionId = null;
                ProposalIndex = null;
                MatchmakingConfig = default(AnalyticsMatchmakingConfig);
                MatchmakingRegionSelectionReason = AnalyticsUtilsClient.RegionSelectionReason.unknown;
            }

            /// <summary>
            /// Fills the twelve properties from the same AnalyticsUtilsClient getters the other
            /// matchmaking events use, skipping attempt id and lobby getters.
            /// </summary>
            public static void TrackEvent(float timeInQueue) {
                var e = CatapultAnalytics.EventPools.Get<MatchmakingFailureEvent>();
                e.MatchType = AnalyticsUtilsClient.GetMatchType();
                e.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                e.Elo = AnalyticsUtilsClient.GetPlayerElo();
                e.TimeInQueue = timeInQueue;
                e.ShowId = AnalyticsUtilsClient.GetSelectedIdsFromShowsManager();
                e.MatchId = AnalyticsUtilsClient.GetEpisodeId();
                e.PlatformCrossplayStatus = AnalyticsUtilsClient.GetPlatformCrossplayStatus();
                e.UserCrossplayStatus = AnalyticsUtilsClient.GetUserCrossplayStatus();
                e.PreferredRegionId = AnalyticsUtilsClient.GetPreferredRegionId();
                e.ProposalIndex = AnalyticsUtilsClient.GetMatchmakingEntryCode();
                e.MatchmakingConfig = AnalyticsUtilsClient.GetMatchmakingConfig();
                e.MatchmakingRegionSelectionReason = AnalyticsUtilsClient.GetRegionSelectionReason();
                CatapultAnalytics.TrackEvent(e);
            }

            public void ToDictionary(Dictionary<string, object> dict) {
                dict.Add("matchType", MatchType);
                dict.Add("seasonId", SeasonId);
                dict.Add("elo", Elo);
                dict.Add("timeInQueue", TimeInQueue);
                dict.Add("showId", ShowId);
                dict.Add("matchId", MatchId);
                dict.Add("platformCrossplayStatus", PlatformCrossplayStatus);
                dict.Add("userCrossplayStatus", UserCrossplayStatus);
                dict.Add("regionId", PreferredRegionId);
                dict.Add("proposalIndex", ProposalIndex);
                dict.Add("matchmakingConfig", MatchmakingConfig.ToDictionary());
                // Twelve keys in total, matching the twelve properties reset in Clear.
                dict.Add("mmRegionReason", MatchmakingRegionSelectionReason.ToString());
            }
        }
    }

    public partial class LiveEvent {
        /// <summary>
        /// Records the start of a live event, carrying its id, start and end times, milestone and
        /// challenge progress, and XP. All values are read from the LiveEventData passed to
        /// TrackEvent.
        /// </summary>
        public class LiveEventStartEvent : IPooledAnalyticsEvent, IEvent {
            public string EventType => "liveEvent:start";
            public EventPriority Priority => EventPriority.HIGH;
            public string LiveEventId { get; private set; }
            /// <summary>
            /// Start and end are stored as long Unix timestamps produced by
            /// AnalyticsUtils.ConvertToUnixTimestamp, not as DateTime.
            /// </summary>
            public long LiveEventStartTime { get; private set; }
            public long LiveEventEndTime { get; private set; }
            public int LiveEventMilestonesTotal { get; private set; }
            public int LiveEventMilestonesComplete { get; private set; }
            public int LiveEventChallengesTotal { get; private set; }
            public int LiveEventChallengesComplete { get; private set; }
            public int LiveEventXpCurrent { get; private set; }
            public int LiveEventXpMax { get; private set; }

            static LiveEventStartEvent() {
                //Hot event, prepool a few instances to minimize gen0 garbage
                CatapultAnalytics.EventPools.Prepool<LiveEventStartEvent>(2);
            }

            /// <summary>
            /// Resets all nine properties; each numeric field returns to 0 and the id to null.
            /// </summary>
            public void Clear() {
                LiveEventId = null;
                LiveEventStartTime = 0;
                LiveEventEndTime = 0;
                LiveEventMilestonesTotal = 0;
                LiveEventMilestonesComplete = 0;
                LiveEventChallengesTotal = 0;
                LiveEventChallengesComplete = 0;
                LiveEventXpCurrent = 0;
                LiveEventXpMax = 0;
            }

            /// <summary>
            /// All values come from liveEventData, and nothing here checks it for null. The start
            /// time uses the DTO's StartsAt, while the end time uses GetExpirationTime rather than
            /// a DTO field.
            /// </summary>
            public static void TrackEvent(BrisaRa.LiveEvents.LiveEventData liveEventData) {
                var e = CatapultAnalytics.EventPools.Get<LiveEventStartEvent>();

                e.LiveEventId = liveEventData.Id;
                e.LiveEventStartTime = AnalyticsUtils.ConvertToUnixTimestamp(liveEventData.DataDto.StartsAt.Value);
                e.LiveEventEndTime = AnalyticsUtils.ConvertToUnixTimestamp(liveEventData.GetExpirationTime());
                // Totals are list counts, while completed amounts come from helper methods. For
                // example, 5 milestone entries with 2 reported done gives total 5 and complete 2.
                e.LiveEventMilestonesTotal = liveEventData.MilestoneDatas.Count;
                e.LiveEventMilestonesComplete = liveEventData.GetMilestonesCompleted();
                e.LiveEventChallengesTotal = liveEventData.ChallengeDatas.Count;
                e.LiveEventChallengesComplete = liveEventData.GetChallengesCompleted();
                // Current XP and the XP required to complete are sent side by side, so a consumer
                // can derive progress, e.g. 300 of 1200.
                e.LiveEventXpCurrent = liveEventData.GetCurrentXp();
                e.LiveEventXpMax = liveEventData.GetXpRequiredToComplete();

                CatapultAnalytics.TrackEvent(e);
            }

            public void ToDictionary(Dictionary<string, object> dict) {
                dict.Add("liveEventId", LiveEventId);
                dict.Add("liveEventStartTime", LiveEventStartTime);
                dict.Add("liveEventEndTime", LiveEventEndTime);
                dict.Add("liveEventMilestonesTotal", LiveEventMilestonesTotal);
                dict.Add("liveEventMilestonesComplete", LiveEventMilestonesComplete);
                dict.Add("liveEventChallengesTotal", LiveEventChallengesTotal);
                dict.Add("liveEventChallengesComplete", LiveEventChallengesComplete);
                dict.Add("liveEventXpCurrent", LiveEventXpCurrent);
                dict.Add("liveEventXpMax", LiveEventXpMax);
            }
        }

        /// <summary>
        /// Records a collected live event milestone reward with the same live event fields as the
        /// start event. It adds the milestone number, a rewards dictionary and the player's
        /// currencies, giving twelve payload keys.
        /// </summary>
        public class LiveEventRewardCollectedEvent : IPooledAnalyticsEvent, IEvent {
            public string EventType => "liveEvent:rewardCollected";
            public EventPriority Priority => EventPriority.HIGH;

            /// <summary>
            /// Negative codes never collide with a real milestone number. TrackWithError stores one
            /// of them in LiveEventMilestoneNumber, e.g. ErrorCodeMilestoneNotFound sends -5 under
            /// "liveEventMilestoneNumber".
            /// </summary>
            public const int ErrorCodeClaimedWithError = -1;
            public const int ErrorCodeClaimedWithNoSuccess = -2;
            public const int ErrorCodeLiveEventIsNull = -3;
            public const int ErrorCodeMilestonesDataIsNull = -4;
            public const int ErrorCodeMilestoneNotFound = -5;
            public const int ErrorCodeSkippedMilestone = -6;

            public string LiveEventId { get; private set; }
            public long LiveEventStartTime { get; private set; }
            public long LiveEventEndTime { get; private set; }
            public int LiveEventMilestonesTotal { get; private set; }
            public int LiveEventMilestonesComplete { get; private set; }
            /// <summary>
            /// Holds the milestone number on success or one of the negative error codes above on
            /// failure, so its sign tells the two cases apart.
            /// </summary>
            public int LiveEventMilestoneNumber { get; private set; }
            public int LiveEventChallengesTotal { get; private set; }
            public int LiveEventChallengesComplete { get; private set; }
            public int LiveEventXpCurrent { get; private set; }
            public int LiveEventXpMax { get; private set; }
            /// <summary>
            /// Built by AnalyticsUtilsClient.BuildRewardsDictionary from the reward's Contents.
            /// </summary>
            public Dictionary<string, object> LiveEventMilestoneRewards { get; private set; }
            /// <summary>
            /// Read from GetCurrenciesOfPlayer when the event is built, so it reflects balances at
            /// that moment.
            /// </summary>
            public RewardAnalyticsData.RewardCurrencies CurrencyBalanceAfter { get; private set; }

            static LiveEventRewardCollectedEvent() {
                //Hot event, prepool a few instances to minimize gen0 garbage
                CatapultAnalytics.EventPools.Prepool<LiveEventRewardCollectedEvent>(2);
            }

            /// <summary>
            /// Resets all twelve properties, including nulling both reference-typed reward fields.
            /// </summary>
            public void Clear() {
                LiveEventId = null;
                LiveEventStartTime = 0;
                LiveEventEndTime = 0;
                LiveEventMilestonesTotal = 0;
                LiveEventMilestonesComplete = 0;
                LiveEventMilestoneNumber = 0;
                LiveEventChallengesTotal = 0;
                LiveEventChallengesComplete = 0;
                LiveEventXpCurrent = 0;
                LiveEventXpMax = 0;
                LiveEventMilestoneRewards = null;
                CurrencyBalanceAfter = null;
            }

            /// <summary>
            /// Same live event reads as the start event, plus the caller's milestone number and
            /// reward. The currency snapshot is taken last, after the other values have been read.
            /// </summary>
            public static void TrackEvent(BrisaRa.LiveEvents.LiveEventData liveEventData, int milestoneNumber, Reward rewards) {
                var e = CatapultAnalytics.EventPools.Get<LiveEventRewardCollectedEvent>();

                e.LiveEventId = liveEventData.Id;
                e.LiveEventStartTime = AnalyticsUtils.ConvertToUnixTimestamp(liveEventData.DataDto.StartsAt.Value);
                e.LiveEventEndTime = AnalyticsUtils.ConvertToUnixTimestamp(liveEventData.GetExpirationTime());
                e.LiveEventMilestonesTotal = liveEventData.MilestoneDatas.Count;
                e.LiveEventMilestonesComplete = liveEventData.GetMilestonesCompleted();
                e.LiveEventMilestoneNumber = milestoneNumber;
                e.LiveEventChallengesTotal = liveEventData.ChallengeDatas.Count;
                e.LiveEventChallengesComplete = liveEventData.GetChallengesCompleted();
                e.LiveEventXpCurrent = liveEventData.GetCurrentXp();
                e.LiveEventXpMax = liveEventData.GetXpRequiredToComplete();
                // rewards.Contents is read directly, so the Reward passed in must not be null.
                e.LiveEventMilestoneRewards = AnalyticsUtilsClient.BuildRewardsDictionary(rewards.Contents);
                e.CurrencyBalanceAfter = AnalyticsUtilsClient.GetCurrenciesOfPlayer();

                CatapultAnalytics.TrackEvent(e);
            }

            /// <summary>
            /// Sends the reward event with an error code in place of the milestone number.
            /// liveEventData may be null here, in which case a placeholder is built below so the
            /// event still sends.
            /// </summary>
            public static void TrackWithError(BrisaRa.LiveEvents.LiveEventData liveEventData, int error) {
                // With no live event, a DTO is built with empty id and content id, no milestones
                // or goals, and both StartsAt and EndsAt set to the current UTC time. With this
                // DTO, the property reads below have data to work from.
                if (liveEventData == null) {
                    var emptyDto = new FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto {
                        Id = string.Empty,
                        ContentId = string.Empty,
                        IsCompleted = false,
                        Milestones = new List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>(),
                        Goals = new List<FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>(),
                        StartsAt = DateTime.UtcNow,
                        EndsAt = DateTime.UtcNow,
                    };

                    // Wraps the placeholder DTO with a new FG.Common.CMS.LiveEvent so the same
                    // property reads can run below; LiveEventId is then the empty string.
                    liveEventData = new BrisaRa.LiveEvents.LiveEventData(emptyDto, new FG.Common.CMS.LiveEvent());
                }

                // A freshly constructed Reward is used because an error has no reward of its own;
                // its Contents feeds the rewards dictionary below.
                Reward rewards = new Reward();

                // The object initializer can set the private setters because it runs inside the
                // class. This instance is built with new instead of taken from EventPools.
                var e = new LiveEventRewardCollectedEvent
                {
                    LiveEventId = liveEventData.Id,
                    LiveEventStartTime = AnalyticsUtils.ConvertToUnixTimestamp(liveEventData.DataDto.StartsAt.Value),
                    LiveEventEndTime = AnalyticsUtils.ConvertToUnixTimestamp(liveEventData.GetExpirationTime()),
                    LiveEventMilestonesTotal = liveEventData.MilestoneDatas.Count,
                    LiveEventMilestonesComplete = liveEventData.GetMilestonesCompleted(),
                    LiveEventMilestoneNumber = error,
                    LiveEventChallengesTotal = liveEventData.ChallengeDatas.Count,
                    LiveEventChallengesComplete = liveEventData.GetChallengesCompleted(),
                    LiveEventXpCurrent = liveEventData.GetCurrentXp(),
                    LiveEventXpMax = liveEventData.GetXpRequiredToComplete(),
                    LiveEventMilestoneRewards = AnalyticsUtilsClient.BuildRewardsDictionary(rewards.Contents),
                    CurrencyBalanceAfter = AnalyticsUtilsClient.GetCurrenciesOfPlayer()
                };
                // Handed to the same CatapultAnalytics.TrackEvent as pooled instances.
                CatapultAnalytics.TrackEvent(e);
            }

            /// <summary>
            /// Writes twelve keys, including the nested rewards dictionary and the currency object
            /// as they are.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict) {
                dict.Add("liveEventId", LiveEventId);
                dict.Add("liveEventStartTime", LiveEventStartTime);
                dict.Add("liveEventEndTime", LiveEventEndTime);
                dict.Add("liveEventMilestonesTotal", LiveEventMilestonesTotal);
                dict.Add("liveEventMilestonesComplete", LiveEventMilestonesComplete);
                dict.Add("liveEventMilestoneNumber", LiveEventMilestoneNumber);
                dict.Add("liveEventChallengesTotal", LiveEventChallengesTotal);
                dict.Add("liveEventChallengesComplete", LiveEventChallengesComplete);
                dict.Add("liveEventXpCurrent", LiveEventXpCurrent);
                dict.Add("liveEventXpMax", LiveEventXpMax);
                dict.Add("liveEventMilestoneRewards", LiveEventMilestoneRewards);
                // The key is plural, "currencyBalancesAfter", while the property is
                // CurrencyBalanceAfter.
                dict.Add("currencyBalancesAfter", CurrencyBalanceAfter);
            }
        }

        public partial class LiveEventMilestoneReachedEvent : IPooledAnalyticsEvent, IEvent {
            /// <summary>
            /// The rewards dictionary for the milestone that was reached, built the same way as in
            /// the reward collected event.
            /// </summary>
            public Dictionary<string, object> LiveEventMilestoneRewards { get; private set; }

            /// <summary>
            /// As with the other events, the first TrackEvent call triggers this prepool before its
            /// own Get.
            /// </summary>
            static LiveEventMilestoneReachedEvent() {
                //Hot event, prepool a few instances to minimize gen0 garbage
                CatapultAnalytics.EventPools.Prepool<LiveEventMilestoneReachedEvent>(2);
            }

            /// <summary>
            /// Resets eleven properties; this event carries no currency balance.
            /// </summary>
            public void Clear() {
                LiveEventId = null;
                LiveEventStartTime = 0;
                LiveEventEndTime = 0;
                LiveEventMilestonesTotal = 0;
                LiveEventMilestonesComplete = 0;
                LiveEventMilestoneNumber = 0;
                LiveEventChallengesTotal = 0;
                LiveEventChallengesComplete = 0;
                LiveEventXpCurrent = 0;
                LiveEventXpMax = 0;
                LiveEventMilestoneRewards = null;
            }

            /// <summary>
            /// Identical to the reward collected TrackEvent except that no player currency snapshot
            /// is taken.
            /// </summary>
            public static void TrackEvent(BrisaRa.LiveEvents.LiveEventData liveEventData, int milestoneNumber, Reward rewards) {
                var e = CatapultAnalytics.EventPools.Get<LiveEventMilestoneReachedEvent>();

                e.LiveEventId = liveEventData.Id;
                e.LiveEventStartTime = AnalyticsUtils.ConvertToUnixTimestamp(liveEventData.DataDto.StartsAt.Value);
                e.LiveEventEndTime = AnalyticsUtils.ConvertToUnixTimestamp(liveEventData.GetExpirationTime());
                e.LiveEventMilestonesTotal = liveEventData.MilestoneDatas.Count;
                e.LiveEventMilestonesComplete = liveEventData.GetMilestonesCompleted();
                e.LiveEventMilestoneNumber = milestoneNumber;
                e.LiveEventChallengesTotal = liveEventData.ChallengeDatas.Count;
                e.LiveEventChallengesComplete = liveEventData.GetChallengesCompleted();
                e.LiveEventXpCurrent = liveEventData.GetCurrentXp();
                e.LiveEventXpMax = liveEventData.GetXpRequiredToComplete();
                // The reward's Contents is turned into a dictionary here, so a null rewards
                // argument would fail at this line.
                e.LiveEventMilestoneRewards = AnalyticsUtilsClient.BuildRewardsDictionary(rewards.Contents);

                CatapultAnalytics.TrackEvent(e);
            }

            /// <summary>
            /// Eleven keys, the same as the reward collected event without "currencyBalancesAfter".
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict) {
                dict.Add("liveEventId", LiveEventId);
                dict.Add("liveEventStartTime", LiveEventStartTime);
                dict.Add("liveEventEndTime", LiveEventEndTime);
                dict.Add("liveEventMilestonesTotal", LiveEventMilestonesTotal);
                dict.Add("liveEventMilestonesComplete", LiveEventMilestonesComplete);
                dict.Add("liveEventMilestoneNumber", LiveEventMilestoneNumber);
                dict.Add("liveEventChallengesTotal", LiveEventChallengesTotal);
                dict.Add("liveEventChallengesComplete", LiveEventChallengesComplete);
                dict.Add("liveEventXpCurrent", LiveEventXpCurrent);
                dict.Add("liveEventXpMax", LiveEventXpMax);
                dict.Add("liveEventMilestoneRewards", LiveEventMilestoneRewards);
            }
        }
    }
}
