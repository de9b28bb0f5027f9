/*
 * Defines client analytics events of two kinds: performance (level loading time, per-round network
 * and frame-rate statistics, show start timing, time spent) and private lobby activity (level and
 * player reports, lobby create, join and error, favourite show, menu seen, show selection). Most
 * event types follow one pattern. A static constructor asks CatapultAnalytics.EventPools to
 * prepool two instances, and a static TrackEvent takes an instance from the pool. It fills the
 * instance from its arguments or from AnalyticsUtilsClient getters sampled at call time, then
 * passes it to CatapultAnalytics.TrackEvent. ToDictionary writes the properties into a
 * string-keyed dictionary under their field names, and Clear resets them to empty values. Round
 * performance also turns raw RTT and FPS histograms into range-labelled buckets, using boundary
 * arrays from RoundPerformanceAnalyticProcessor.
 */
using Rewired;
using System;
using System.Collections.Generic;
using Catapult.Analytics;
using Catapult.Network.Gateway;
using FG.Common;
using BrisaRa;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

public partial class CatapultAnalyticsClient
{
    public partial class Performance
    {
        public partial class GameLoadingTimeEvent : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Records a level's loading time together with match, round, show and lobby context.
            /// Every id is read from AnalyticsUtilsClient here rather than passed in, so call this
            /// while that context still describes the level that was just loaded.
            /// </summary>
            public static void TrackEvent(float loadingTime, string levelName)
            {
                Performance.GameLoadingTimeEvent pooledEvent = CatapultAnalytics.EventPools.Get<Performance.GameLoadingTimeEvent>();
                pooledEvent.LoadingTime = loadingTime;
                pooledEvent.LevelName = levelName;
                // MatchId carries the episode id; several events below send the same value under
                // the "matchId" key.
                pooledEvent.MatchId = AnalyticsUtilsClient.GetEpisodeId();
                // The number of the round that has just been entered, whose id is sent beside it;
                // round indices start at 1 and round numbers at 0.
                pooledEvent.RoundNumber = AnalyticsUtilsClient.GetRoundIndex() - 1;
                pooledEvent.RoundId = AnalyticsUtilsClient.GetRoundId();
                pooledEvent.ShowId = AnalyticsUtilsClient.GetCurrentShowId();
                pooledEvent.LobbyType = AnalyticsUtilsClient.GetLobbyType();
                pooledEvent.IsCreativeModeLevel = AnalyticsUtilsClient.IsCreativeModeLevel();

                // Level details are fetched only for creative-mode levels, and this method leaves
                // LevelDetails untouched otherwise. Note that this one call goes through
                // AnalyticsUtils, while the other events in this file use
                // AnalyticsUtilsClient.GetLevelDetails.
                if (pooledEvent.IsCreativeModeLevel)
                {
                    pooledEvent.LevelDetails = AnalyticsUtils.GetLevelDetails();
                }

                // pooledEvent is not used again after it is handed over here.
                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            /// <summary>
            /// Dictionary.Add throws ArgumentException when a key is already present, so dict must
            /// not already hold any of these keys or any that PopulateCreativeMode adds.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("loadingTime", this.LoadingTime);
                dict.Add("levelName", this.LevelName);
                dict.Add("matchId", this.MatchId);
                dict.Add("roundNumber", this.RoundNumber);
                dict.Add("roundId", this.RoundId);
                dict.Add("showId", this.ShowId);
                dict.Add("lobbyType", this.LobbyType);
                // The creative flag, the level details and the two player flags go to
                // CreativeMode.PopulateCreativeMode, which decides which creative-mode entries to
                // write.
                CreativeMode.PopulateCreativeMode(dict, this.IsCreativeModeLevel, this.LevelDetails, this.IsFavouritedByPlayer, this.PlayerIsCreator);
            }
        }
        
        /// <summary>
        /// Summarises one round's network quality and frame rate for the first local player, tagged
        /// with session, region, match and round ids. The priority is NORMAL, unlike the PERSIST
        /// priority of level reports.
        /// </summary>
        public class RoundPerformanceEvent : IPooledAnalyticsEvent
        {
            #region Event Properties

            public string EventType 
            {
                get { return "performance:round"; }
            }

            public CatapultAnalyticsService.EventPriority Priority
            {
                get { return CatapultAnalyticsService.EventPriority.NORMAL; }
            }

            public string GameSessionId { get; private set; }
            public string PreferredRegionId { get; private set; }
            public string MatchmakingRegionId { get; private set; }
            public string MatchId { get; private set; }
            public string RoundId { get; private set; }
            public int PlayerId { get; private set; }
            public float BatteryLevel { get; private set; }
            public float BatteryStatus { get; private set; }
            /// <summary>
            /// Keys are inclusive range labels such as "21 - 30" and an open "61+" bucket, built by
            /// BuildAnalyticsFPSBuckets from a per-bucket count array.
            /// </summary>
            public Dictionary<string, int> FPSBuckets { get; private set; }
            public float AverageLatency { get; private set; }
            public float AverageRtt { get; private set; }
            public int PacketLost { get; private set; }
            public int PacketSent { get; private set; }
            public float PacketLossRate { get; private set; }
            public bool IsCreativeModeLevel { get; private set; }
            public AnalyticsLevelDetails LevelDetails { get; private set; }
            public bool IsFavouritedByPlayer { get; private set; }
            public bool PlayerIsCreator { get; private set; }
            public bool HasCompletedRound { get; private set; }

            /// <summary>
            /// Backing field for RTTBuckets. Its keys use a different label format from the FPS
            /// keys (no spaces, exclusive upper end).
            /// </summary>
            Dictionary<string, long> _rttBuckets;
            
            public Dictionary<string, long> RTTBuckets {
                get { return _rttBuckets; }
                private set { _rttBuckets = value; }
            }

            #endregion

            #region Pool Stuff

            /// <summary>
            /// A static constructor runs once before the type is first used, so two instances are
            /// prepooled before the first TrackEvent call takes one.
            /// </summary>
            static RoundPerformanceEvent()
            {
                CatapultAnalytics.EventPools.Prepool<RoundPerformanceEvent>(2);
            }

            /// <summary>
            /// Resets the values TrackEvent writes, so a reused instance does not carry ids or
            /// statistics from an earlier round.
            /// </summary>
            public void Clear()
            {
                GameSessionId = null;
                PreferredRegionId = null;
                MatchmakingRegionId = null;
                MatchId = null;
                RoundId = null;
                PlayerId = 0;
                AverageRtt = .0f;
                AverageLatency = .0f;
                PacketLost = 0;
                PacketSent = 0;
                PacketLossRate = .0f;
                RTTBuckets = null;
                FPSBuckets = null;
                IsCreativeModeLevel = false;
                // LevelDetails is reset to a freshly constructed value rather than null, so
                // ToDictionary always has a value to pass to PopulateCreativeMode.
                LevelDetails = new AnalyticsLevelDetails();
                HasCompletedRound = false;
            }

            #endregion

            /// <summary>
            /// rttBuckets maps each RTT boundary to a count, and fpsBuckets holds one count per FPS
            /// boundary plus one overflow count. Both are converted to labelled dictionaries before
            /// sending, so their shapes must match the processor's boundary arrays (see the two
            /// builders).
            /// </summary>
            public static void TrackEvent(Dictionary<int, long> rttBuckets, int[] fpsBuckets, float averageRtt, float averageLatency, int packetLost, int packetSent, float packetLossRate, bool hasCompletedRound)
            {
                RoundPerformanceEvent pooledEvent = CatapultAnalytics.EventPools.Get<RoundPerformanceEvent>();
                pooledEvent.GameSessionId = AnalyticsUtilsClient.GetGameSessionId();
                pooledEvent.PreferredRegionId = AnalyticsUtilsClient.GetPreferredRegionId();
                pooledEvent.MatchmakingRegionId = AnalyticsUtilsClient.GetMatchmakingRegionId();
                pooledEvent.MatchId = AnalyticsUtilsClient.GetEpisodeId();
                pooledEvent.RoundId = AnalyticsUtilsClient.GetRoundId();
                // Only the first local player's id is recorded, even when more than one local
                // player exists.
                pooledEvent.PlayerId = AnalyticsUtilsClient.GetFirstLocalPlayerId();
                pooledEvent.AverageRtt = averageRtt;
                pooledEvent.AverageLatency = averageLatency;
                pooledEvent.PacketLost = packetLost;
                pooledEvent.PacketSent = packetSent;
                pooledEvent.PacketLossRate = packetLossRate;
                // The conversion runs inside TrackEvent. A shape mismatch throws here after the
                // pooled instance has been taken and before CatapultAnalytics.TrackEvent is
                // reached.
                pooledEvent.RTTBuckets = BuildAnalyticsRTTBuckets(rttBuckets);
                pooledEvent.FPSBuckets = BuildAnalyticsFPSBuckets(fpsBuckets);
                pooledEvent.IsCreativeModeLevel = AnalyticsUtilsClient.IsCreativeModeLevel();

                if (pooledEvent.IsCreativeModeLevel)
                {
                    pooledEvent.LevelDetails = AnalyticsUtilsClient.GetLevelDetails();
                }

                // hasCompletedRound lets rounds that ended early be told apart from full ones in
                // the same event stream.
                pooledEvent.HasCompletedRound = hasCompletedRound;
                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            /// <summary>
            /// Relabels RTT counts keyed by boundary value into range strings via GetStringKey. For
            /// example, with boundaries {50, 100, 200}, input[50] becomes "0-49", input[100]
            /// becomes "50-99" and input[200] becomes "100+". The label for each boundary is the
            /// range that ends just below it, except the last, which is open-ended from the
            /// previous boundary.
            /// </summary>
            static Dictionary<string, long> BuildAnalyticsRTTBuckets(Dictionary<int, long> inputBuckets)
            {
                int[] boundaries = RoundPerformanceAnalyticProcessor.RTTBoundaries;
                // The capacity comes from the input count, so a null inputBuckets throws
                // NullReferenceException here, before the boundary check.
                Dictionary<string, long> outputBuckets = new Dictionary<string, long>(inputBuckets.Count);

                // With fewer than two boundaries no ranges can be formed, and an empty dictionary
                // is sent instead.
                if (boundaries.Length < 2)
                    return outputBuckets;

                for (int i = 0; i < boundaries.Length; ++i)
                {
                    int boundary = boundaries[i];
                    // The indexer throws KeyNotFoundException if any boundary is missing from
                    // inputBuckets, so the caller's histogram must contain a key for every entry
                    // in RTTBoundaries.
                    long value = inputBuckets[boundary];

                    string key = GetStringKey(boundaries, i);

                    // Indexer assignment rather than Add, so a repeated label replaces the earlier
                    // count instead of throwing.
                    outputBuckets[key] = value;
                }

                return outputBuckets;
            }

            /// <summary>
            /// Builds inclusive range labels from FPS boundaries, with fpsBuckets[i] counting
            /// frames up to boundaries[i]. For example, with boundaries {20, 30, 60} the keys are
            /// "0 - 20", "21 - 30", "31 - 60" and "61+", so fpsBuckets needs at least four entries.
            /// </summary>
            private static Dictionary<string, int> BuildAnalyticsFPSBuckets(int[] fpsBuckets)
            {
                int[] boundaries = RoundPerformanceAnalyticProcessor.FPSBoundaries;
                var buckets = new Dictionary<string, int>(fpsBuckets.Length + 1); // + 1 to fit rest value
                for (int i = 0; i < RoundPerformanceAnalyticProcessor.FPSBoundaries.Length; ++i)
                {
                    // Each range starts one above the previous boundary so that consecutive
                    // integer ranges do not overlap; the first range starts at 0.
                    var bucket = i == 0 ? 0 : RoundPerformanceAnalyticProcessor.FPSBoundaries[i - 1] + 1;
                    var boundary = RoundPerformanceAnalyticProcessor.FPSBoundaries[i];
                    // Add throws on a duplicate label, so the boundaries must be distinct. An
                    // fpsBuckets shorter than the boundary array throws IndexOutOfRangeException.
                    buckets.Add($"{bucket} - {boundary}", fpsBuckets[i]);
                }

                // The overflow bucket reads the element just past the last boundary. This needs at
                // least one boundary (index -1 would throw) and an fpsBuckets of length
                // boundaries.Length + 1.
                buckets.Add($"{boundaries[boundaries.Length - 1] + 1}+", fpsBuckets[boundaries.Length]);
                return buckets;
            }

            /// <summary>
            /// Only called with i from 0 to boundaries.Length - 1 and with at least two boundaries,
            /// so i - 1 is in range whenever it is read.
            /// </summary>
            private static string GetStringKey(int[] boundaries, int i)
            {
                // The first range always starts at 0 and ends one below the first boundary; with
                // boundaries {50, 100} this gives "0-49".
                if (i == 0)
                    return $"0-{boundaries[i] - 1}";

                // The last index produces an open range starting at the previous boundary; with
                // {50, 100}, index 1 gives "50+".
                if (i == boundaries.Length - 1)
                    return $"{boundaries[i - 1]}+";

                // Middle ranges run from the previous boundary to one below the current one; with
                // {50, 100, 200}, index 1 gives "50-99".
                return $"{boundaries[i - 1]}-{boundaries[i] - 1}";
            }

            /// <summary>
            /// As with the other events, Dictionary.Add means dict must not already contain these
            /// keys or the creative-mode keys.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("gameSessionId", GameSessionId);
                // The wire names differ from the property names: "regionId" carries the preferred
                // region and "serverRegionIdActual" carries the matchmaking region.
                dict.Add("regionId", PreferredRegionId);
                dict.Add("serverRegionIdActual", MatchmakingRegionId);
                dict.Add("matchId", MatchId);
                dict.Add("roundId", RoundId);
                dict.Add("playerId", PlayerId);
                dict.Add("packetsLost", PacketLost);
                dict.Add("packetsSent", PacketSent);
                dict.Add("packetLossRate", PacketLossRate);
                dict.Add("averageRtt", AverageRtt);
                dict.Add("averageLatency", AverageLatency);
                // The bucket dictionaries are added by reference, so dict holds the same objects
                // that RTTBuckets and FPSBuckets point to.
                dict.Add("rttBuckets", RTTBuckets);
                dict.Add("fpsBuckets", FPSBuckets);
                dict.Add("hasCompletedRound", HasCompletedRound);
                CreativeMode.PopulateCreativeMode(dict, this.IsCreativeModeLevel, this.LevelDetails, this.IsFavouritedByPlayer, this.PlayerIsCreator);
            }
        }

        /// <summary>
        /// Reports how starting a show went, from matchmaking to its final state, using the timings
        /// and states held in an AnalyticsEventTimeTracker's data. It adds show, lobby, season,
        /// party and region context.
        /// </summary>
        public class ShowStartTimeEvent : IPooledAnalyticsEvent
        {
            public CatapultAnalyticsService.EventPriority Priority
            {
                get { return CatapultAnalyticsService.EventPriority.NORMAL; }
            }

            public string EventType
            {
                get { return "performance:showStartTime"; }
            }

            public string MatchmakingAttemptId { get; private set; }
            public string ShowId { get; private set; }
            public string LobbyType { get; private set; }
            public string SeasonId { get; private set; }
            public AnalyticsUtilsClient.RegionSelectionReason MatchmakingRegionSelectionReason { get; private set; }
            public string PartyLeader { get; private set; }
            public string MatchmakingRegionId { get; private set; }
            public string FinalState { get; private set; }
            public bool Errored { get; private set; }
            public string ErrorName { get; private set; }
            public float TotalTime { get; private set; }
            public DateTime LapTimerStartUTC { get; private set; }
            public List<Dictionary<string, object>> LapTimer { get; private set; }

            static ShowStartTimeEvent()
            {
                CatapultAnalytics.EventPools.Prepool<ShowStartTimeEvent>(2);
            }

            public void Clear()
            {
                MatchmakingAttemptId = null;
                ShowId = null;
                LobbyType = null;
                SeasonId = null;
                // Resets the reason to the enum's unknown member rather than leaving an earlier
                // attempt's value.
                MatchmakingRegionSelectionReason = AnalyticsUtilsClient.RegionSelectionReason.unknown;
                PartyLeader = null;
                MatchmakingRegionId = null;
                FinalState = null;
                Errored = false;
                ErrorName = null;
                TotalTime = 0.0f;
                // The default DateTime value marks "no lap timer start" until TrackEvent fills it.
                LapTimerStartUTC = default (DateTime);
                LapTimer = null;
            }

            /// <summary>
            /// Samples the matchmaking context from AnalyticsUtilsClient and derives the final
            /// state, error flag, error step, total time, first event time and lap list from
            /// showStartTracker through AnalyticsUtilsClient helpers.
            /// </summary>
            public static void TrackEvent(FG.Common.AnalyticsEventTimeTracker.IAnalyticsEventTimeTrackerData showStartTracker)
            {
                ShowStartTimeEvent pooledEvent = CatapultAnalytics.EventPools.Get<ShowStartTimeEvent>();
                
                pooledEvent.MatchmakingAttemptId = AnalyticsUtilsClient.GetMatchmakingAttemptId();
                pooledEvent.LobbyType = AnalyticsUtilsClient.GetLobbyType();
                // LobbyType must be assigned first, because this line compares it with the Public
                // game mode's enum name. Public lobbies report the ids selected in the shows
                // manager; any other lobby type reports the current show id.
                pooledEvent.ShowId = pooledEvent.LobbyType == ShowsManager.GameMode.Public.ToString() ? AnalyticsUtilsClient.GetSelectedIdsFromShowsManager() : AnalyticsUtilsClient.GetCurrentShowId();
                pooledEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                pooledEvent.MatchmakingRegionSelectionReason = AnalyticsUtilsClient.GetRegionSelectionReason();
                pooledEvent.PartyLeader = AnalyticsUtilsClient.GetPartyLeaderInfo();
                pooledEvent.MatchmakingRegionId = AnalyticsUtilsClient.GetMatchmakingRegionId();
                // These five fields all come from the same tracker, so they describe the same run
                // of show start steps.
                pooledEvent.FinalState = AnalyticsUtilsClient.GetFinalTrackerStateId(showStartTracker);
                pooledEvent.Errored = AnalyticsUtilsClient.DidTrackerEndInError(showStartTracker);
                pooledEvent.ErrorName = AnalyticsUtilsClient.GetTrackerErrorStepName(showStartTracker);
                pooledEvent.TotalTime = AnalyticsUtilsClient.GetTotalTimeTracked(showStartTracker);
                pooledEvent.LapTimerStartUTC = AnalyticsUtilsClient.GetFirstEventDateTime(showStartTracker);
                pooledEvent.LapTimer = AnalyticsUtilsClient.GetLapTimerDictionaryFromTracker(showStartTracker);
                
                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("matchmakingAttemptId", MatchmakingAttemptId);
                dict.Add("showId", ShowId);
                dict.Add("lobbyType", LobbyType);
                dict.Add("seasonId", SeasonId);
                // The enum is sent by member name (ToString), not as its numeric value.
                dict.Add("mmRegionReason", MatchmakingRegionSelectionReason.ToString());
                dict.Add("partyLeader", PartyLeader);
                dict.Add("serverRegionIdActual", MatchmakingRegionId);
                dict.Add("finalState", FinalState);
                dict.Add("errored", Errored);
                dict.Add("errorName", ErrorName);
                dict.Add("totalTime", TotalTime);
                // The start time is added as a DateTime object, and the lap timer as a list of
                // dictionaries, one per lap.
                dict.Add("lapTimerStartUTC", LapTimerStartUTC);
                dict.Add("lapTimer", LapTimer);
            }
        }

        /// <summary>
        /// A generic timing event: a caller-chosen id paired with a duration, with no context
        /// added.
        /// </summary>
        public class SpentTime : IPooledAnalyticsEvent 
        {
            public string EventType
            {
                get { return "performance:spentTime"; }
            }
            
            public CatapultAnalyticsService.EventPriority Priority
            {
                get { return CatapultAnalyticsService.EventPriority.NORMAL; }
            }

            public string Id { get; private set; }
            public float TimeSpent { get; private set; }

            static SpentTime()
            {
                CatapultAnalytics.EventPools.Prepool<SpentTime>(2);
            }

            public void Clear()
            {
                Id = null;
                TimeSpent = 0.0f;
            }

            /// <summary>
            /// Both values are sent exactly as given; id is not checked, so a null id is sent as
            /// null.
            /// </summary>
            public static void TrackEvent(string id, float timeSpent)
            {
                SpentTime pooledEvent = CatapultAnalytics.EventPools.Get<SpentTime>();
                pooledEvent.Id = id;
                pooledEvent.TimeSpent = timeSpent;
                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("id", Id);
                dict.Add("timeSpent", TimeSpent); 
            }
        }
    }
    
    public partial class PrivateLobby
    {
        /// <summary>
        /// Sent when a level is reported. Its PERSIST priority sets it apart from the
        /// NORMAL-priority performance events.
        /// </summary>
        public class LevelReportingEvent : IPooledAnalyticsEvent
        {
            public CatapultAnalyticsService.EventPriority Priority
            {
                get { return CatapultAnalyticsService.EventPriority.PERSIST; }
            }

            public string EventType
            {
                get { return "levelReporting"; }
            }

            public AnalyticsLevelDetails LevelDetails { get; private set; }
            public string ReportReason { get; private set; }
            public string ReportedFrom { get; private set; }
            public bool IsCreativeModeLevel { get; private set; }
            public bool IsFavouritedByPlayer { get; private set; }
            public bool PlayerIsCreator { get; private set; }

            static LevelReportingEvent()
            {
                CatapultAnalytics.EventPools.Prepool<LevelReportingEvent>(2);
            }

            /// <summary>
            /// Calls made through the IPooledAnalyticsEvent interface land in this explicit
            /// implementation, which forwards to the public Clear so that both paths reset the same
            /// fields.
            /// </summary>
            void IPooledAnalyticsEvent.Clear()
            {
                Clear();
            }

            public void Clear()
            {
                ReportReason = null;
                ReportedFrom = null;
                // default(AnalyticsLevelDetails) is used here, while RoundPerformanceEvent.Clear
                // builds a new instance with its constructor.
                LevelDetails = default(AnalyticsLevelDetails);
                IsCreativeModeLevel = false;
                IsFavouritedByPlayer = false;
                PlayerIsCreator = false;
            }

            /// <summary>
            /// The report reason and origin are read from AnalyticsUtilsClient, so they must be set
            /// there before this is called.
            /// </summary>
            public static void TrackEvent()
            {
                LevelReportingEvent pooledEvent = CatapultAnalytics.EventPools.Get<LevelReportingEvent>();
                pooledEvent.ReportReason = AnalyticsUtilsClient.GetLevelReportReason();
                pooledEvent.ReportedFrom = AnalyticsUtilsClient.GetPlayerReportReportedFrom();
                pooledEvent.IsCreativeModeLevel = AnalyticsUtilsClient.IsCreativeModeLevel();

                // Level details are filled only for creative-mode levels, the same rule the other
                // creative-aware events use.
                if (pooledEvent.IsCreativeModeLevel)
                {
                    pooledEvent.LevelDetails = AnalyticsUtilsClient.GetLevelDetails();
                }

                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                // The key is "reportedReason", shared with PlayerReportingEvent, while the
                // property is named ReportReason.
                dict.Add("reportedReason", ReportReason);
                dict.Add("reportedFrom", ReportedFrom);
                CreativeMode.PopulateCreativeMode(dict, this.IsCreativeModeLevel, this.LevelDetails, this.IsFavouritedByPlayer, this.PlayerIsCreator);
            }
        }

        /// <summary>
        /// Sent when a player is reported. It takes no arguments: the reported user, the reason and
        /// the origin are all read from AnalyticsUtilsClient's player report state.
        /// </summary>
        public class PlayerReportingEvent : IPooledAnalyticsEvent
        {
            /// <summary>
            /// A get-only auto property with no initializer, and this class has no instance
            /// constructor, so Priority always reads as the enum's zero value.
            /// </summary>
            public CatapultAnalyticsService.EventPriority Priority { get; }

            public string EventType
            {
                get { return "playerReporting"; }
            }

            public string ReportedUserId { get; private set; }
            public string ReportReason { get; private set; }
            public string ReportedFrom { get; private set; }

            static PlayerReportingEvent()
            {
                CatapultAnalytics.EventPools.Prepool<PlayerReportingEvent>(2);
            }

            public void Clear()
            {
                ReportedUserId = null;
                ReportReason = null;
                ReportedFrom = null;
            }

            public static void TrackEvent()
            {
                PlayerReportingEvent pooledEvent = CatapultAnalytics.EventPools.Get<PlayerReportingEvent>();
                pooledEvent.ReportedUserId = AnalyticsUtilsClient.GetPlayerReportUserId();
                pooledEvent.ReportReason = AnalyticsUtilsClient.GetPlayerReportReason();
                // ReportedFrom comes from the same getter LevelReportingEvent uses, so both report
                // events share one origin value.
                pooledEvent.ReportedFrom = AnalyticsUtilsClient.GetPlayerReportReportedFrom();
                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("reportedUserId", ReportedUserId);
                dict.Add("reportedReason", ReportReason);
                dict.Add("reportedFrom", ReportedFrom);
            }
        }

        /// <summary>
        /// Sent when a private lobby is created. It records the lobby id, match type, director,
        /// season, selected shows, lobby region and lobby type. Like the other private lobby
        /// events, its Priority is never assigned and reads as the enum's zero value.
        /// </summary>
        public class PrivateLobbyCreateEvent : IPooledAnalyticsEvent
        {
            public CatapultAnalyticsService.EventPriority Priority { get; }

            public string EventType
            {
                get { return "privateLobby:create"; }
            }

            public string LobbyId { get; private set; }
            public string MatchType { get; private set; }
            public string DirectorId { get; private set; }
            public string SeasonId { get; private set; }
            public string ShowId { get; private set; }
            public string RegionId { get; private set; }
            public string LobbyType { get; private set; }

            static PrivateLobbyCreateEvent()
            {
                CatapultAnalytics.EventPools.Prepool<PrivateLobbyCreateEvent>(2);
            }

            public void Clear()
            {
                LobbyId = null;
                MatchType = null;
                DirectorId = null;
                SeasonId = null;
                ShowId = null;
                RegionId = null;
                LobbyType = null;
            }

            public static void TrackEvent()
            {
                PrivateLobbyCreateEvent pooledEvent = CatapultAnalytics.EventPools.Get<PrivateLobbyCreateEvent>();
                pooledEvent.LobbyId = AnalyticsUtilsClient.GetPrivateLobbyId();
                pooledEvent.MatchType = AnalyticsUtilsClient.GetMatchType();
                pooledEvent.DirectorId = AnalyticsUtilsClient.GetDirectorId();
                pooledEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                // The show id comes from the shows manager's selected ids, the same source
                // ShowStartTimeEvent uses for public lobbies.
                pooledEvent.ShowId = AnalyticsUtilsClient.GetSelectedIdsFromShowsManager();
                pooledEvent.RegionId = AnalyticsUtilsClient.GetPrivateLobbyRegionId();
                pooledEvent.LobbyType = AnalyticsUtilsClient.GetLobbyType();
                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("lobbyId", LobbyId);
                dict.Add("matchType", MatchType);
                dict.Add("directorId", DirectorId);
                dict.Add("seasonId", SeasonId);
                // Private lobby events send the show under "show_id", while the performance events
                // use "showId".
                dict.Add("show_id", ShowId);
                dict.Add("regionId", RegionId);
                dict.Add("lobbyType", LobbyType);
            }
        }

        /// <summary>
        /// Reports a private lobby failure with the caller's error type and code, plus the local
        /// account id as the host and the current lobby type.
        /// </summary>
        public class PrivateLobbyErrorEvent : IPooledAnalyticsEvent
        {
            public CatapultAnalyticsService.EventPriority Priority { get; }

            public string EventType
            {
                get { return "privateLobby:error"; }
            }

            public string ErrorType { get; private set; }
            public int ErrorCode { get; private set; }
            public string LobbyHostId { get; private set; }
            public string LobbyType { get; private set; }

            static PrivateLobbyErrorEvent()
            {
                CatapultAnalytics.EventPools.Prepool<PrivateLobbyErrorEvent>(2);
            }

            public void Clear()
            {
                ErrorType = null;
                ErrorCode = 0;
                LobbyHostId = null;
                LobbyType = null;
            }

            public static void TrackEvent(string errorType, int errorCode)
            {
                // The host id is read before the pooled instance is taken. The success result of
                // TryGetAccountId is not read, so LobbyHostId gets whatever value the call writes
                // to the out argument.
                string currentHostId = string.Empty;
                CatapultGatewayConnection.Instance.TryGetAccountId(out currentHostId);

                PrivateLobbyErrorEvent pooledEvent = CatapultAnalytics.EventPools.Get<PrivateLobbyErrorEvent>();
                pooledEvent.ErrorType = errorType;
                pooledEvent.ErrorCode = errorCode;
                pooledEvent.LobbyHostId = currentHostId;
                pooledEvent.LobbyType = AnalyticsUtilsClient.GetLobbyType();
                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("errorType", ErrorType);
                dict.Add("errorCode", ErrorCode);
                dict.Add("lobbyHostId", LobbyHostId);
                dict.Add("lobbyType", LobbyType);
            }
        }

        /// <summary>
        /// Sent when a show is favourited in a private lobby. It records the lobby id, player
        /// count, season, the most recently favourited show and the region.
        /// </summary>
        public class PrivateLobbyFavouriteShowEvent : IPooledAnalyticsEvent
        {
            public CatapultAnalyticsService.EventPriority Priority { get; }

            public string EventType
            {
                get { return "privateLobby:favouriteShow"; }
            }

            public string LobbyId { get; private set; }
            public int PlayersInLobby { get; private set; }
            public string SeasonId { get; private set; }
            public string ShowId { get; private set; }
            public string RegionId { get; private set; }

            static PrivateLobbyFavouriteShowEvent()
            {
                CatapultAnalytics.EventPools.Prepool<PrivateLobbyFavouriteShowEvent>(2);
            }

            public void Clear()
            {
                LobbyId = null;
                PlayersInLobby = 0;
                SeasonId = null;
                ShowId = null;
                RegionId = null;
            }

            public static void TrackEvent()
            {
                PrivateLobbyFavouriteShowEvent pooledEvent = CatapultAnalytics.EventPools.Get<PrivateLobbyFavouriteShowEvent>();
                pooledEvent.LobbyId = AnalyticsUtilsClient.GetPrivateLobbyId();
                pooledEvent.PlayersInLobby = AnalyticsUtilsClient.GetPlayersInPrivateLobby();
                pooledEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                // This reads the last favourited show, not the current selection, unlike the
                // create and join events.
                pooledEvent.ShowId = AnalyticsUtilsClient.GetLastPrivateLobbyFavouritedShow();
                pooledEvent.RegionId = AnalyticsUtilsClient.GetPrivateLobbyRegionId();
                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("lobbyId", LobbyId);
                dict.Add("playersInLobby", PlayersInLobby);
                dict.Add("seasonId", SeasonId);
                dict.Add("show_id", ShowId);
                dict.Add("regionId", RegionId);
            }
        }

        /// <summary>
        /// Sent when a player joins a private lobby. It carries the same context as the create
        /// event plus the host id and the current player count.
        /// </summary>
        public class PrivateLobbyJoinEvent : IPooledAnalyticsEvent
        {
            public CatapultAnalyticsService.EventPriority Priority { get; }

            public string EventType
            {
                get { return "privateLobby:join"; }
            }

            public string LobbyId { get; private set; }
            public string LobbyHostId { get; private set; }
            public int PlayersInLobby { get; private set; }
            public string MatchType { get; private set; }
            public string DirectorId { get; private set; }
            public string SeasonId { get; private set; }
            public string ShowId { get; private set; }
            public string RegionId { get; private set; }
            public string LobbyType { get; private set; }

            static PrivateLobbyJoinEvent()
            {
                CatapultAnalytics.EventPools.Prepool<PrivateLobbyJoinEvent>(2);
            }

            public void Clear()
            {
                LobbyId = null;
                LobbyHostId = null;
                PlayersInLobby = 0;
                MatchType = null;
                DirectorId = null;
                SeasonId = null;
                ShowId = null;
                RegionId = null;
                LobbyType = null;
            }

            public static void TrackEvent()
            {
                PrivateLobbyJoinEvent pooledEvent = CatapultAnalytics.EventPools.Get<PrivateLobbyJoinEvent>();
                pooledEvent.LobbyId = AnalyticsUtilsClient.GetPrivateLobbyId();
                pooledEvent.LobbyHostId = AnalyticsUtilsClient.GetPrivateLobbyHostId();
                // The player count is sampled at call time, so it depends on whether the lobby
                // state has already been updated for the joining player.
                pooledEvent.PlayersInLobby = AnalyticsUtilsClient.GetPlayersInPrivateLobby();
                pooledEvent.MatchType = AnalyticsUtilsClient.GetMatchType();
                pooledEvent.DirectorId = AnalyticsUtilsClient.GetDirectorId();
                pooledEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                pooledEvent.ShowId = AnalyticsUtilsClient.GetSelectedIdsFromShowsManager();
                pooledEvent.RegionId = AnalyticsUtilsClient.GetPrivateLobbyRegionId();
                pooledEvent.LobbyType = AnalyticsUtilsClient.GetLobbyType();

                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("lobbyId", LobbyId);
                dict.Add("lobbyHostId", LobbyHostId);
                dict.Add("playersInLobby", PlayersInLobby);
                dict.Add("matchType", MatchType);
                dict.Add("directorId", DirectorId);
                dict.Add("seasonId", SeasonId);
                dict.Add("show_id", ShowId);
                dict.Add("regionId", RegionId);
                dict.Add("lobbyType", LobbyType);
            }
        }

        /// <summary>
        /// Sent when the private lobby menu is shown. It records party rather than lobby context:
        /// the game server party id, the party size and the season.
        /// </summary>
        public class PrivateLobbyMenuSeenEvent : IPooledAnalyticsEvent
        {
            public CatapultAnalyticsService.EventPriority Priority { get; }

            public string EventType
            {
                get { return "privateLobby:menuSeen"; }
            }

            public string PartyId { get; private set; }
            public int PlayersInParty { get; private set; }
            public string SeasonId { get; private set; }
            
            static PrivateLobbyMenuSeenEvent()
            {
                CatapultAnalytics.EventPools.Prepool<PrivateLobbyMenuSeenEvent>(2);
            }

            public void Clear()
            {
                PartyId = null;
                PlayersInParty = 0;
                SeasonId = null;
            }

            public static void TrackEvent()
            {
                PrivateLobbyMenuSeenEvent pooledEvent = CatapultAnalytics.EventPools.Get<PrivateLobbyMenuSeenEvent>();
                // The party id comes from the game server party id getter.
                pooledEvent.PartyId = AnalyticsUtilsClient.GetGameServerPartyId();
                pooledEvent.PlayersInParty = AnalyticsUtilsClient.GetPlayersInParty();
                pooledEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                CatapultAnalytics.TrackEvent(pooledEvent);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("partyId", PartyId);
                dict.Add("playersInParty", PlayersInParty);
                dict.Add("seasonId", SeasonId);
            }
        }

        public partial class PrivateLobbyShowSelect : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Priority is a get-only auto property, so it can only be assigned in a constructor or
            /// initializer of this class.
            /// </summary>
            public CatapultAnalyticsService.EventPriority Priority { get; }

            public string EventType
            {
                get { return "privateLobby:showSelected"; }
            }

            public string LobbyId { get; private set; }
            public string SeasonId { get; private set; }
            public string RegionId { get; private set; }
            public string ShowId { get; private set; }
            public string ShowType { get; private set; }
            /// <summary>
            /// ShowFavourited and LevelPlaylist sit beside the show id and show type, so a
            /// selection event can say whether the chosen show was a favourite.
            /// </summary>
            public bool ShowFavourited { get; private set; }
            public LevelPlaylistAnalytics LevelPlaylist { get; private set; }
        }
    }
}
