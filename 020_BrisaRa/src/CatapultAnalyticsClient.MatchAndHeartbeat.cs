/*
 * Defines pooled analytics events for the match lifecycle and for a per-minute player location
 * heartbeat. Each event's static TrackEvent takes an instance from the CatapultAnalytics pool,
 * fills it mostly from AnalyticsUtilsClient getters and its own arguments, and passes it to
 * CatapultAnalytics.TrackEvent. Each ToDictionary then writes the values under fixed string keys.
 * OnEpisodeStart resets the voice chat counters whose totals OnEpisodeComplete later reports, so
 * those counts cover the time since the latest start. OnEpisodeComplete derives the result, rank
 * and elimination round from the last round of the completed episode, and flattens per-round
 * collectable records into a list of dictionaries.
 */
using System;
using System.Collections.Generic;
using BrisaRa;
using MIVAREX.Utility;
using Catapult.Analytics;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Episodes;
using Newtonsoft.Json;
using UnityEngine;
using static FG.Common.CatapultAnalyticsService;
using FallGuys.Match.Protocol.Client;
using System.Linq;
using UnityEngine.SceneManagement;
using Random = System.Random;

public partial class CatapultAnalyticsClient
{
    /// <summary>
    /// Analytics events for the start and completion of a match
    /// </summary>
    public partial class Match
    {
        public partial class OnEpisodeComplete : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Outcome set by DetermineRoundResult: exit when there is no episode data at all, none
            /// when the episode has no rounds, and otherwise win or lose from whether the last
            /// round qualified.
            /// </summary>
            public enum EpisodeResult
            {
                none = 0,
                win,
                lose,
                exit
            }

            /// <summary>
            /// Called when an episode is ended
            /// </summary>
            /// <param name="episodeData">The completed episode</param>
            /// <param name="elapsedMatchTime">How long the episode lasted in seconds</param>
            /// <param name="collectablesAnalyticsDatas">Broken down item collection info per showId/roundId (episode)</param>
            public static void TrackEvent(CompletedEpisodeDto episodeData, float elapsedMatchTime,
                List<RoundEventsAnalyticProcessor.CollectablesAnalyticsData> collectablesAnalyticsDatas,
                int totalDistanceRun,
                int episodeDistanceRun,
                int episodePlayerScore,
                string eosLobbyType
            )
            {
                // Each earned quantity falls back to 0 when episodeData is null, so a missing
                // episode still yields an all-zero rewards block instead of throwing here.
                var currencies = new RewardAnalyticsData.RewardCurrencies()
                {
                    Kudos = episodeData?.GetKudosEarnedQuantity() ?? 0,
                    Fame = episodeData?.GetFameEarnedQuantity() ?? 0,
                    Crown = episodeData?.GetCrownsEarnedFromEpisodeQuantity() ?? 0,
                    CrownShards = episodeData?.GetCrownsShardsEarnedQuantity() ?? 0
                };

                // Computed once and used twice: as Result, and to decide whether EliminationRound
                // is filled.
                var result = DetermineRoundResult(episodeData);
                var eventData = CatapultAnalytics.EventPools.Get<Match.OnEpisodeComplete>();
                eventData.MatchId = AnalyticsUtilsClient.GetEpisodeId();
                eventData.ParticipantIndex = AnalyticsUtilsClient.GetFirstLocalPlayerId();
                eventData.LobbyType = AnalyticsUtilsClient.GetLobbyType();
                eventData.LobbyId = AnalyticsUtilsClient.GetPrivateLobbyId();
                eventData.PlayersInLobby = AnalyticsUtilsClient.GetPlayersInPrivateLobby();
                eventData.DirectorId = AnalyticsUtilsClient.GetDirectorId();
                eventData.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                eventData.PlayerLevel = AnalyticsUtilsClient.GetPlayerLevel();
                eventData.ElapsedMatchTime = elapsedMatchTime;
                eventData.Rewards = currencies;
                eventData.Result = result;
                eventData.PlayerRank = DeterminePlayerRank(episodeData);
                eventData.Currencies = AnalyticsUtilsClient.GetCurrenciesOfPlayer();
                eventData.SquadId = AnalyticsUtilsClient.GetSquadId();
                eventData.PlayersInSquad = AnalyticsUtilsClient.GetPlayersInSquad();
                eventData.ShowId = AnalyticsUtilsClient.GetCurrentShowId();
                eventData.ControllerType = AnalyticsUtilsClient.GetControllerType();
                eventData.PlatformCrossplayStatus = AnalyticsUtilsClient.GetPlatformCrossplayStatus();
                eventData.UserCrossplayStatus = AnalyticsUtilsClient.GetUserCrossplayStatus();
                // Only a loss records the round the player went out in; win, none and exit all
                // give -1. Example: if the last round has RoundIndex 3 and Qualified false, Result
                // is lose and EliminationRound is 3.
                eventData.EliminationRound = result == EpisodeResult.lose
                    ? DetermineRoundNumber(episodeData)
                    : -1;
                // Starts as an empty list so ToDictionary always writes a list under
                // itemCollections, even when no collectable data is passed.
                eventData.ItemCollections = new List<Dictionary<string, object>>();
                eventData.DistanceRun = totalDistanceRun;
                eventData.EpisodeDistanceRun = episodeDistanceRun;
                eventData.EpisodePlayerScore = episodePlayerScore;
                // Reads the party id cached on the GlobalGameStateClient singleton, so that
                // instance must exist when the episode end is tracked.
                eventData.EOSLobbyId = GlobalGameStateClient.Instance.CachedPartyIdForEpisode;
                eventData.EOSLobbyType = eosLobbyType;
                eventData.PlayersInEOSLobby = AnalyticsUtilsClient.GetPlayersInParty();
                // Voice flags are sent as the strings "enabled"/"disabled" and "muted"/"unmuted"
                // rather than as booleans.
                eventData.VoicePlatformStatus = AnalyticsUtilsClient.IsVoiceChatEnabled() ? "enabled" : "disabled";
                eventData.VoiceUserStatus = AnalyticsUtilsClient.IsVoiceChatEnabledByLocalUser() ? "enabled" : "disabled";
                // These HowManyTimes counters are the ones OnEpisodeStart.TrackEvent clears
                // through ResetVoiceChatCounters, so they reflect activity since the latest
                // episode start.
                eventData.VoiceUserEnabledCount = AnalyticsUtilsClient.HowManyTimesLocalUserEnabledVoiceChat();
                eventData.VoiceUserDisabledCount = AnalyticsUtilsClient.HowManyTimesLocalUserDisabledVoiceChat();
                eventData.VoiceUserMutedStatus = AnalyticsUtilsClient.IsLocalUserMuted() ? "muted" : "unmuted";
                eventData.VoiceUserMutedCount = AnalyticsUtilsClient.HowManyTimesLocalUserMuted();
                eventData.VoiceUserUnmutedCount = AnalyticsUtilsClient.HowManyTimesLocalUserUnmuted();
                eventData.VoiceRemoteUserMutedCount = AnalyticsUtilsClient.HowManyTimesLocalUserMutedRemoteUser();
                eventData.VoiceRemoteUserUnmutedCount = AnalyticsUtilsClient.HowManyTimesLocalUserUnmutedRemoteUser();
                eventData.VoiceUserInputType = AnalyticsUtilsClient.GetLocalUserVoiceChatInputType();
                eventData.GameManagerSpawnType = AnalyticsUtilsClient.GetGameManagerSpawnType();
                eventData.IsFinal = AnalyticsUtilsClient.GetIsFinalRound();

                //item collection data
                if (!collectablesAnalyticsDatas.IsNullOrEmpty())
                {
                    // Capacity is preset to the input count, because exactly one dictionary is
                    // added per record.
                    List<Dictionary<string, object>> collectableAnalyticsData =
                        new List<Dictionary<string, object>>(collectablesAnalyticsDatas.Count);
                    for (int i = 0; i < collectablesAnalyticsDatas.Count; i++)
                    {
                        // A fresh dictionary is made for each record, because every one is kept in
                        // the list.
                        Dictionary<string, object> eventData1 = new Dictionary<string, object>();

                        eventData1.Add("collectableItemId", collectablesAnalyticsDatas[i].CollectableItemId);
                        eventData1.Add("showId", collectablesAnalyticsDatas[i].ShowId);
                        eventData1.Add("roundId", collectablesAnalyticsDatas[i].RoundId);
                        eventData1.Add("roundNumber", collectablesAnalyticsDatas[i].RoundNumber);
                        eventData1.Add("collectionZone", collectablesAnalyticsDatas[i].CollectionZone);
                        eventData1.Add("countSpawned", collectablesAnalyticsDatas[i].CountSpawned);
                        eventData1.Add("countCollected", collectablesAnalyticsDatas[i].CountCollected);
                        eventData1.Add("spawnLocations", collectablesAnalyticsDatas[i].SpawnLocations);
                        eventData1.Add("collectedLocations", collectablesAnalyticsDatas[i].CollectedLocations);

                        collectableAnalyticsData.Add(eventData1);
                    }

                    // Replaces the empty default list with the one just built.
                    eventData.ItemCollections = collectableAnalyticsData;
                }

                CatapultAnalytics.TrackEvent(eventData);
            }

            #region Internal Utilities

            /// <summary>
            /// A null episode gives exit; a null or empty Rounds list gives none; otherwise the
            /// Qualified flag of the last round picks win or lose.
            /// </summary>
            private static EpisodeResult DetermineRoundResult(CompletedEpisodeDto episodeData)
            {
                if (episodeData == null)
                {
                    return EpisodeResult.exit;
                }

                CompletedRoundDto lastRound = episodeData?.Rounds?.LastOrDefault();
                return (lastRound == null) ? EpisodeResult.none : lastRound.Qualified ? EpisodeResult.win : EpisodeResult.lose;
            }

            /// <summary>
            /// Gives the index of the last round played. It returns -1 when episodeData, its Rounds
            /// or the last round is missing. TrackEvent calls it only when the result is lose.
            /// </summary>
            private static int DetermineRoundNumber(CompletedEpisodeDto episodeData)
            {
                if (episodeData == null)
                {
                    return -1;
                }

                CompletedRoundDto lastRound = episodeData?.Rounds?.LastOrDefault();
                return lastRound?.RoundIndex ?? -1;
            }

            /// <summary>
            /// Finishing position in the last round only, or -1 when there is no episode or no
            /// round; positions in earlier rounds are ignored.
            /// </summary>
            private static int DeterminePlayerRank(CompletedEpisodeDto episodeData)
            {
                if (episodeData == null)
                {
                    return -1;
                }

                return episodeData?.Rounds?.LastOrDefault()?.Position ?? -1;
            }
            #endregion

            /// <summary>
            /// Writes every field under its key. Rewards and currencies become nested dictionaries
            /// through their own ToDictionary. Add throws on a key already present, so dict must
            /// arrive without these keys.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("matchId", MatchId);
                dict.Add("participantIndex", ParticipantIndex);
                dict.Add("lobbyType", LobbyType);
                dict.Add("lobbyId", LobbyId);
                dict.Add("playersInLobby", PlayersInLobby);
                dict.Add("directorId", DirectorId);
                dict.Add("seasonId", SeasonId);
                dict.Add("playerLevel", PlayerLevel);
                dict.Add("elapsedMatchTime", ElapsedMatchTime);
                dict.Add("result", Result);
                dict.Add("eliminationRound", EliminationRound);
                dict.Add("playerRank", PlayerRank);
                dict.Add("rewards", Rewards.ToDictionary());
                dict.Add("currencies", Currencies.ToDictionary());
                dict.Add("controllerType", ControllerType);
                dict.Add("squadId", SquadId);
                dict.Add("playersInSquad", PlayersInSquad);
                dict.Add("showId", ShowId);
                dict.Add("platformCrossplayStatus", PlatformCrossplayStatus);
                dict.Add("userCrossplayStatus", UserCrossplayStatus);
                // A list holding one dictionary per collectable record, with the nine keys built
                // in TrackEvent; it is empty when no records were passed.
                dict.Add("itemCollections", ItemCollections);
                dict.Add("distanceRun", DistanceRun);
                dict.Add("episodeDistanceRun", EpisodeDistanceRun);
                dict.Add("episodePlayerScore", EpisodePlayerScore);
                dict.Add("eosLobbyId", EOSLobbyId);
                dict.Add("eosLobbyType", EOSLobbyType);
                dict.Add("playersInEosLobby", PlayersInEOSLobby);
                dict.Add("voicePlatformStatus", VoicePlatformStatus);
                dict.Add("voiceUserStatus", VoiceUserStatus);
                dict.Add("voiceUserEnabledCount", VoiceUserEnabledCount);
                dict.Add("voiceUserDisabledCount", VoiceUserDisabledCount);
                dict.Add("voiceUserMutedStatus", VoiceUserMutedStatus);
                dict.Add("voiceUserMutedCount", VoiceUserMutedCount);
                dict.Add("voiceUserUnmutedCount", VoiceUserUnmutedCount);
                dict.Add("voiceRemoteUserMutedCount", VoiceRemoteUserMutedCount);
                dict.Add("voiceRemoteUserUnmutedCount", VoiceRemoteUserUnmutedCount);
                dict.Add("voiceUserInputType", VoiceUserInputType);
                dict.Add("gameManagerSpawnType", GameManagerSpawnType);
                dict.Add("isFinal", IsFinal);
            }
        }

        /// <summary>
        /// Called when starting an episode
        /// </summary>
        public class OnEpisodeStart : IPooledAnalyticsEvent
        {
            public string EventType
            {
                get { return "match:start"; }
            }

            public EventPriority Priority
            {
                get { return EventPriority.Normal; }
            }

            public string MatchId { get; private set; }
            public string ShowType { get; private set; }
            public int ParticipantIndex { get; private set; }
            public string LobbyType { get; private set; }
            public string LobbyId { get; private set; }

            public int PlayersInLobby { get; private set; }

            public int ShowMinPlayers { get; private set; }

            public int ShowMaxPlayers { get; private set; }
            public string DirectorId { get; private set; }
            public string SeasonId { get; private set; }

            public int Elo { get; private set; }

            public RewardAnalyticsData.RewardVanity Vanity { get; private set; }

            public string SquadId { get; private set; }
            public int PlayersInSquad { get; private set; }
            public int MaxPlayersInSquad { get; private set; }
            public string ShowId { get; private set; }
            public string ControllerType { get; private set; }
            public string MatchType { get; private set; }
            public bool PlatformCrossplayStatus { get; private set; }
            public bool UserCrossplayStatus { get; private set; }
            public AnalyticsMatchmakingConfig MatchmakingConfig { get; private set; }
            /// <summary>
            /// Sent as the member name via ToString in ToDictionary, so renaming a member changes
            /// the value reported; Clear resets it to unknown.
            /// </summary>
            public AnalyticsUtilsClient.RegionSelectionReason MatchmakingRegionSelectionReason { get; private set; }
            public string PreferredRegionId { get; private set; }
            public string MatchmakingRegionId { get; private set; }

            /// <summary>
            /// Built by BuildChallengesDictionary when the event is tracked and written unchanged
            /// under the progression key.
            /// </summary>
            public Dictionary<string, object> Progression { get; private set; }

            /// <summary>
            /// Supplied by the caller of TrackEvent rather than read from a getter.
            /// </summary>
            public double SecondsSinceMatchmakingStart { get; private set; }

            public string EOSLobbyId { get; private set; }
        
            public string EOSLobbyType { get; private set; }
        
            public int PlayersInEOSLobby { get; private set; }
            public string VoicePlatformStatus { get; private set; }
            public string VoiceUserStatus { get; private set; }
            public string VoiceUserMutedStatus { get; private set; }
            public string VoiceUserInputType { get; private set; }
            public string GameManagerSpawnType { get; private set; }

            /// <summary>
            /// Runs once, before the type is first used (for example by the first TrackEvent call),
            /// so the pool is asked to prepare 2 instances before Get is called.
            /// </summary>
            static OnEpisodeStart()
            {
                const int cMaxPoolItems = 2;
                CatapultAnalytics.EventPools.Prepool<Match.OnEpisodeStart>(cMaxPoolItems);
            }

            /// <summary>
            /// Resets the properties TrackEvent fills to null, zero, false, a default
            /// MatchmakingConfig or the unknown region reason, so a reused pooled instance starts
            /// blank.
            /// </summary>
            public void Clear()
            {
                MatchId = null;
                ShowType = null;
                ParticipantIndex = 0;
                LobbyType = null;
                LobbyId = null;
                PlayersInLobby = 0;
                ShowMinPlayers = 0;
                ShowMaxPlayers = 0;
                DirectorId = null;
                SeasonId = null;
                Vanity = null;
                SquadId = null;
                PlayersInSquad = 0;
                ShowId = null;
                ControllerType = null;
                MatchType = null;
                PlatformCrossplayStatus = false;
                UserCrossplayStatus = false;
                MaxPlayersInSquad = 0;
                MatchmakingConfig = default(AnalyticsMatchmakingConfig);
                MatchmakingRegionSelectionReason = AnalyticsUtilsClient.RegionSelectionReason.unknown;
                PreferredRegionId = null;
                MatchmakingRegionId = null;
                SecondsSinceMatchmakingStart = 0;
                Progression = null;
                EOSLobbyId = null;
                EOSLobbyType = null;
                PlayersInEOSLobby = 0;
                VoicePlatformStatus = null;
                VoiceUserStatus = null;
                VoiceUserMutedStatus = null;
                VoiceUserInputType = null;
                GameManagerSpawnType = null;
            }

            /// <summary>
            /// Vanity is derived from customisationSelections. secondsSinceMatchmakingStart and
            /// eosLobbyType are stored exactly as passed. Every other value is read from
            /// AnalyticsUtilsClient or GlobalGameStateClient at the moment of the call.
            /// </summary>
            public static void TrackEvent(FG.Common.CustomisationSelections customisationSelections,
                double secondsSinceMatchmakingStart,
                string eosLobbyType)
            {
                // Clears the voice chat counters that OnEpisodeComplete later reports through the
                // HowManyTimes getters, so those counts begin at this episode start.
                AnalyticsUtilsClient.ResetVoiceChatCounters();
                var eventData = CatapultAnalytics.EventPools.Get<Match.OnEpisodeStart>();
                eventData.MatchId = AnalyticsUtilsClient.GetEpisodeId();
                eventData.ShowType = AnalyticsUtilsClient.GetShowType();
                eventData.ParticipantIndex = AnalyticsUtilsClient.GetFirstLocalPlayerId();
                eventData.LobbyType = AnalyticsUtilsClient.GetLobbyType();
                eventData.LobbyId = AnalyticsUtilsClient.GetPrivateLobbyId();
                eventData.PlayersInLobby = AnalyticsUtilsClient.GetPlayersInPrivateLobby();
                eventData.ShowMinPlayers = AnalyticsUtilsClient.GetMinPlayersForMatch();
                eventData.ShowMaxPlayers = AnalyticsUtilsClient.GetMaxPlayersForMatch();
                eventData.DirectorId = AnalyticsUtilsClient.GetDirectorId();
                eventData.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                eventData.Vanity = RewardAnalyticsData.RewardVanity.FromCustomisationSelections(customisationSelections);
                eventData.SquadId = AnalyticsUtilsClient.GetSquadId();
                eventData.PlayersInSquad = AnalyticsUtilsClient.GetPlayersInSquad();
                eventData.ShowId = AnalyticsUtilsClient.GetCurrentShowId();
                eventData.ControllerType = AnalyticsUtilsClient.GetControllerType();
                eventData.MatchType = AnalyticsUtilsClient.GetMatchType();
                eventData.PlatformCrossplayStatus = AnalyticsUtilsClient.GetPlatformCrossplayStatus();
                eventData.UserCrossplayStatus = AnalyticsUtilsClient.GetUserCrossplayStatus();
                eventData.MaxPlayersInSquad = AnalyticsUtilsClient.GetMaxPlayersInSquad();
                eventData.MatchmakingConfig = AnalyticsUtilsClient.GetMatchmakingConfig();
                eventData.MatchmakingRegionSelectionReason = AnalyticsUtilsClient.GetRegionSelectionReason();
                eventData.PreferredRegionId = AnalyticsUtilsClient.GetPreferredRegionId();
                eventData.MatchmakingRegionId = AnalyticsUtilsClient.GetMatchmakingRegionId();
                eventData.SecondsSinceMatchmakingStart = secondsSinceMatchmakingStart;
                eventData.Progression = AnalyticsUtilsClient.BuildChallengesDictionary();
                // Uses the same cached party id that OnEpisodeComplete reports, so the start and
                // end events for an episode can carry the same eosLobbyId.
                eventData.EOSLobbyId = GlobalGameStateClient.Instance.CachedPartyIdForEpisode;
                eventData.EOSLobbyType = eosLobbyType;
                eventData.PlayersInEOSLobby = AnalyticsUtilsClient.GetPlayersInParty();
                eventData.VoicePlatformStatus = AnalyticsUtilsClient.IsVoiceChatEnabled() ? "enabled" : "disabled";
                eventData.VoiceUserStatus = AnalyticsUtilsClient.IsVoiceChatEnabledByLocalUser() ? "enabled" : "disabled";
                eventData.VoiceUserMutedStatus = AnalyticsUtilsClient.IsLocalUserMuted() ? "muted" : "unmuted";
                eventData.VoiceUserInputType = AnalyticsUtilsClient.GetLocalUserVoiceChatInputType();
                eventData.GameManagerSpawnType = AnalyticsUtilsClient.GetGameManagerSpawnType();
                CatapultAnalytics.TrackEvent(eventData);
            }

            /// <summary>
            /// Writes every field under its key. Add throws on a key that is already present, so
            /// dict must arrive without these keys.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("matchId", MatchId);
                dict.Add("showType", ShowType);
                dict.Add("participantIndex", ParticipantIndex);
                dict.Add("lobbyType", LobbyType);
                dict.Add("lobbyId", LobbyId);
                dict.Add("playersInLobby", PlayersInLobby);
                dict.Add("showMinPlayers", ShowMinPlayers);
                dict.Add("showMaxPlayers", ShowMaxPlayers);
                dict.Add("directorId", DirectorId);
                dict.Add("seasonId", SeasonId);
                dict.Add("elo", Elo);
                dict.Add("vanity", Vanity);
                dict.Add("squadId", SquadId);
                dict.Add("playersInSquad", PlayersInSquad);
                dict.Add("showId", ShowId);
                dict.Add("controllerType", ControllerType);
                dict.Add("matchType", MatchType);
                dict.Add("platformCrossplayStatus", PlatformCrossplayStatus);
                dict.Add("userCrossplayStatus", UserCrossplayStatus);
                dict.Add("maxPlayersInSquad", MaxPlayersInSquad);
                // The matchmaking config is written as a nested dictionary produced by its own
                // ToDictionary.
                dict.Add("matchmakingConfig", MatchmakingConfig.ToDictionary());
                // Sent as the member name text, for example "unknown", not as its numeric value.
                dict.Add("mmRegionReason", MatchmakingRegionSelectionReason.ToString());
                // The key names differ from the property names here. regionId carries
                // PreferredRegionId and serverRegionIdActual carries MatchmakingRegionId, so keep
                // this pairing when editing.
                dict.Add("regionId", PreferredRegionId);
                dict.Add("serverRegionIdActual", MatchmakingRegionId);
                dict.Add("secondsSinceMatchmakingStart", SecondsSinceMatchmakingStart);
                dict.Add("progression", Progression);
                dict.Add("eosLobbyId", EOSLobbyId);
                dict.Add("eosLobbyType", EOSLobbyType);
                dict.Add("playersInEosLobby", PlayersInEOSLobby);
                dict.Add("voicePlatformStatus", VoicePlatformStatus);
                dict.Add("voiceUserStatus", VoiceUserStatus);
                dict.Add("voiceUserMutedStatus", VoiceUserMutedStatus);
                dict.Add("voiceUserInputType", VoiceUserInputType);
                dict.Add("gameManagerSpawnType", GameManagerSpawnType);
            }
        }

        /// <summary>
        /// Called when an episode errors - such as the server rejecting the initial episode/start request
        /// </summary>
        public class OnEpisodeError : IPooledAnalyticsEvent
        {
            public string EventType
            {
                get { return "match:error"; }
            }

            public EventPriority Priority
            {
                get { return EventPriority.Normal; }
            }

            public string MatchId { get; private set; }
            public string PartyId { get; private set; }
            public int PlayersInParty { get; private set; }
            public float ElapsedMatchTime { get; private set; }
            public string ErrorType { get; private set; }

            /// <summary>
            /// Runs once, before the type is first used, so the pool is asked to prepare 2
            /// instances ahead of the first Get.
            /// </summary>
            static OnEpisodeError()
            {
                const int cMaxPoolItems = 2;
                CatapultAnalytics.EventPools.Prepool<Match.OnEpisodeError>(cMaxPoolItems);
            }

            /// <summary>
            /// Resets the five error fields so a reused pooled instance starts blank.
            /// </summary>
            public void Clear()
            {
                MatchId = null;
                PartyId = null;
                PlayersInParty = 0;
                ElapsedMatchTime = 0;
                ErrorType = null;
            }

            public static void TrackEvent()
            {
                var eventData = CatapultAnalytics.EventPools.Get<Match.OnEpisodeError>();
                CatapultAnalytics.TrackEvent(eventData);
            }

            /// <summary>
            /// Writes the five error fields under their keys; Add throws if dict already holds any
            /// of them.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("matchId", MatchId);
                dict.Add("partyId", PartyId);
                dict.Add("playersInParty", PlayersInParty);
                dict.Add("elapsedMatchTime", ElapsedMatchTime);
                dict.Add("errorType", ErrorType);
            }
        }
    }

    /// <summary>
    /// Groups the periodic heartbeat event with the set of locations it can report.
    /// </summary>
    public class Heartbeat
    {
        /// <summary>
        /// Where the player is when a heartbeat is taken. ToDictionary sends the member name, so
        /// renaming a member changes the value reported. The explicit 0 makes InMainMenu the
        /// default value, which Clear also resets to.
        /// </summary>
        public enum ContextLocation
        {
            InMainMenu = 0,
            InShop,
            Matchmaking,
            InGame,
            Spectating,
            CreativeEditor
        }
        /// <summary>
        /// Heartbeat event pairing the player's location with an idle flag; unlike the match events
        /// it uses OnlyBuffer priority instead of Normal.
        /// </summary>
        public class PlayerContextLocationPerMinuteEvent : IPooledAnalyticsEvent
        {
            public EventPriority Priority { get { return EventPriority.OnlyBuffer; } }
            public string EventType { get { return "playerContextLocationPerMinute"; } }

            public ContextLocation Location { get; private set; }

            /// <summary>
            /// Runs once, before the type is first used, so the pool is asked to prepare 2
            /// instances ahead of the first Get.
            /// </summary>
            static PlayerContextLocationPerMinuteEvent()
            {
                const int cMaxPoolItems = 2;
                CatapultAnalytics.EventPools.Prepool<PlayerContextLocationPerMinuteEvent>(cMaxPoolItems);
            }

            /// <summary>
            /// Stores only the two arguments on a pooled instance and sends it; no other game state
            /// is read.
            /// </summary>
            public static void TrackEvent(ContextLocation location, bool isIdle)
            {
                var eventData = CatapultAnalytics.EventPools.Get<PlayerContextLocationPerMinuteEvent>();
                eventData.Location = location;
                eventData.IsIdle = isIdle;
                CatapultAnalytics.TrackEvent(eventData);
            }

            /// <summary>
            /// Resets to InMainMenu (value 0) and not idle, matching the enum and bool defaults.
            /// </summary>
            public void Clear()
            {
                Location = ContextLocation.InMainMenu;
                IsIdle = false;
            }

            /// <summary>
            /// Example: TrackEvent(ContextLocation.InGame, true) yields location "InGame" and
            /// isIdle true.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("location", Location.ToString());
                dict.Add("isIdle", IsIdle);
            }

            /// <summary>
            /// Declared after the methods but handled like Location: set by TrackEvent and reset by
            /// Clear.
            /// </summary>
            public bool IsIdle { get; private set; }
        }
    }
}
