/*
 * Builds pooled analytics events for private-lobby show selection, lobby start and show
 * unfavouriting, and for round completion and round errors. Each event type primes its pool in a
 * static constructor. A static TrackEvent takes an instance from EventPools.Get, fills it from
 * AnalyticsUtilsClient and game singletons, and passes it to CatapultAnalytics.TrackEvent.
 * ToDictionary flattens the properties into payload entries, and Clear resets them. Round
 * completion is split across two TrackEvent overloads that share the static _pendingEvent: the
 * results overload must run first to create it.
 */
using BrisaRa;
using static FG.Common.CatapultAnalyticsService;
using MIVAREX.Utility;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using System;
using Newtonsoft.Json;

public partial class CatapultAnalyticsClient
{
    public partial class PrivateLobby
    {
        public partial class PrivateLobbyShowSelect : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Runs once before the type is first used, including the first call to the static
            /// TrackEvent, so two instances are pooled before TrackEvent first asks EventPools.Get
            /// for one.
            /// </summary>
            static PrivateLobbyShowSelect()
            {
                CatapultAnalytics.EventPools.Prepool<PrivateLobbyShowSelect>(2);
            }

            /// <summary>
            /// Returns every field to its default so a reused pooled instance carries no lobby,
            /// show or playlist data from an earlier event; LevelPlaylist becomes null and stays
            /// null unless TrackEvent builds a new one.
            /// </summary>
            public void Clear()
            {
                LobbyId = null;
                SeasonId = null;
                RegionId = null;
                ShowId = null;
                ShowType = null;
                ShowFavourited = false;
                LevelPlaylist = null;
            }

            public static void TrackEvent()
            {
                var eventData = CatapultAnalytics.EventPools.Get<PrivateLobbyShowSelect>();
                eventData.LobbyId = AnalyticsUtilsClient.GetPrivateLobbyId();
                eventData.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                // The null-conditional makes ShowId null when no show is highlighted; this same id
                // is then used in the favourite comparison below.
                eventData.ShowId = Singleton<FragglePlobbiesManager>.Instance.CurrentHighlightedShow?.ShowId;
                eventData.RegionId = AnalyticsUtilsClient.GetPrivateLobbyRegionId();
                eventData.ShowType = AnalyticsUtilsClient.GetPrivateLobbyShowType();
                // True when the id AnalyticsUtilsClient last recorded as favourited equals the
                // highlighted show's id, compared by string value.
                eventData.ShowFavourited = AnalyticsUtilsClient.GetLastPrivateLobbyFavouritedShow() == eventData.ShowId;
                // A playlist entry is built only when IsFraggleTab or IsMyLevelsTab is set;
                // otherwise LevelPlaylist stays null from Clear and levelPlaylist is sent as null.
                if (Singleton<FragglePlobbiesManager>.Instance.IsFraggleTab || Singleton<FragglePlobbiesManager>.Instance.IsMyLevelsTab)
                {
                    // Order index, creator flag and recent-played flag are fixed values here, and
                    // only levelDetails reaches the payload because ToDictionary reads nothing
                    // else from the playlist.
                    eventData.LevelPlaylist = new LevelPlaylistAnalytics
                    {
                        orderIndex = 0,
                        hostIsCreator = true,
                        isInRecentPlayedList = false,
                        levelDetails = GetLevelDetails(),
                    };
                }
                
                CatapultAnalytics.TrackEvent(eventData);
            }

            /// <summary>
            /// Reads CurrentHighlightedShow itself, so it can also be called on its own; with no
            /// highlighted show it returns a fresh AnalyticsLevelDetails whose ShareCode and
            /// Version keep their default values.
            /// </summary>
            public static AnalyticsLevelDetails GetLevelDetails()
            {
                AnalyticsLevelDetails levelDetails = new();
                var show = Singleton<FragglePlobbiesManager>.Instance.CurrentHighlightedShow;
                if (show != null)
                {
                    levelDetails.ShareCode = show.ShowShareCode();
                    levelDetails.Version = show.ShowVersion();
                }
                return levelDetails;
            }

            /// <summary>
            /// Each key goes in with Dictionary.Add, which throws if the key is already present, so
            /// the caller must pass a dictionary without these keys; the show id uses the key
            /// show_id while the others are camelCase.
            /// </summary>
            public void ToDictionary( Dictionary<string, object> dict )
            {
                dict.Add( "lobbyId"       , LobbyId );
                dict.Add( "seasonId"      , SeasonId );
                dict.Add( "show_id"       , ShowId );
                dict.Add( "regionId"      , RegionId );
                dict.Add( "showType"      , ShowType );
                dict.Add( "showFavourited", ShowFavourited );
                // Yields null when no playlist was built; otherwise only the nested level details
                // are flattened into the payload.
                dict.Add( "levelPlaylist" , LevelPlaylist?.levelDetails.ToDictionary() );
            }

            /// <summary>
            /// One playlist position for the show-select event; of its four fields, ToDictionary
            /// reads only levelDetails.
            /// </summary>
            public class LevelPlaylistAnalytics
            {
                public int orderIndex;
                public bool hostIsCreator;
                public bool isInRecentPlayedList;
                public AnalyticsLevelDetails levelDetails;
            }
        }

        /// <summary>
        /// Records a private lobby starting, with head count, the show's player limits and host
        /// details, all read at the moment TrackEvent is called.
        /// </summary>
        public class PrivateLobbyStartEvent : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Has no setter or initializer, so every instance keeps the default EventPriority
            /// value.
            /// </summary>
            public EventPriority Priority { get; }

            public string EventType => "privateLobby:start";

            public string LobbyId { get; private set; }
            public int PlayersInLobby { get; private set; }
            public int ShowMinPlayers { get; private set; }
            public int ShowMaxPlayers { get; private set; }
            public string MatchType { get; private set; }
            public string DirectorId { get; private set; }
            public string SeasonId { get; private set; }
            public string ShowId { get; private set; }
            public string RegionId { get; private set; }
            public bool IsLobbyHost { get; private set; }
            public string LobbyHostId { get; private set; }
            public string LobbyType { get; private set; }

            /// <summary>
            /// Primes the pool with two instances, as each of the other event types in this file
            /// does.
            /// </summary>
            static PrivateLobbyStartEvent()
            {
                CatapultAnalytics.EventPools.Prepool<PrivateLobbyStartEvent>(2);
            }

            /// <summary>
            /// Counts go back to 0 and flags to false, so a reused instance reports zeros rather
            /// than a previous lobby's numbers until TrackEvent fills it again.
            /// </summary>
            public void Clear()
            {
                LobbyId = null;
                PlayersInLobby = 0;
                ShowMinPlayers = 0;
                ShowMaxPlayers = 0;
                MatchType = null;
                DirectorId = null;
                SeasonId = null;
                ShowId = null;
                RegionId = null;
                IsLobbyHost = false;
                LobbyHostId = null;
                LobbyType = null;
            }

            /// <summary>
            /// Each value is sampled from AnalyticsUtilsClient at call time and nothing is cached,
            /// so two calls read lobby state twice and submit two separate events.
            /// </summary>
            public static void TrackEvent()
            {
                var eventData = CatapultAnalytics.EventPools.Get<PrivateLobbyStartEvent>();
                eventData.LobbyId = AnalyticsUtilsClient.GetPrivateLobbyId();
                eventData.PlayersInLobby = AnalyticsUtilsClient.GetPlayersInPrivateLobby();
                eventData.ShowMinPlayers = AnalyticsUtilsClient.GetMinPlayersInPrivateLobby();
                eventData.ShowMaxPlayers = AnalyticsUtilsClient.GetMaxPlayersInPrivateLobby();
                eventData.MatchType = AnalyticsUtilsClient.GetMatchType();
                eventData.DirectorId = AnalyticsUtilsClient.GetDirectorId();
                eventData.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                // The show id here comes from GetSelectedIdsFromShowsManager, not from the
                // highlighted show that the show-select event uses.
                eventData.ShowId = AnalyticsUtilsClient.GetSelectedIdsFromShowsManager();
                eventData.RegionId = AnalyticsUtilsClient.GetPrivateLobbyRegionId();
                eventData.IsLobbyHost = AnalyticsUtilsClient.GetPrivateLobbyIsHost();
                eventData.LobbyHostId = AnalyticsUtilsClient.GetPrivateLobbyHostId();
                eventData.LobbyType = AnalyticsUtilsClient.GetLobbyType();

                CatapultAnalytics.TrackEvent(eventData);
            }

            /// <summary>
            /// Keys mirror the properties one to one except ShowId, which is written as show_id;
            /// Add throws on any key already in dict.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("lobbyId", LobbyId);
                dict.Add("playersInLobby", PlayersInLobby);
                dict.Add("showMinPlayers", ShowMinPlayers);
                dict.Add("showMaxPlayers", ShowMaxPlayers);
                dict.Add("matchType", MatchType);
                dict.Add("directorId", DirectorId);
                dict.Add("seasonId", SeasonId);
                dict.Add("show_id", ShowId);
                dict.Add("regionId", RegionId);
                dict.Add("isLobbyHost", IsLobbyHost);
                dict.Add("lobbyHostId", LobbyHostId);
                dict.Add("lobbyType", LobbyType);
            }
        }

        /// <summary>
        /// Records a show being unfavourited in a private lobby, with the lobby, player count,
        /// season, show and region at that moment.
        /// </summary>
        public class PrivateLobbyUnfavouriteShowEvent : IPooledAnalyticsEvent
        {
            public EventPriority Priority { get; }

            public string EventType => "privateLobby:unfavouriteShow";

            public string LobbyId { get; private set; }
            public int PlayersInLobby { get; private set; }
            public string SeasonId { get; private set; }
            public string ShowId { get; private set; }
            public string RegionId { get; private set; }

            static PrivateLobbyUnfavouriteShowEvent()
            {
                CatapultAnalytics.EventPools.Prepool<PrivateLobbyUnfavouriteShowEvent>(2);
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
                var eventData = CatapultAnalytics.EventPools.Get<PrivateLobbyUnfavouriteShowEvent>();
                eventData.LobbyId = AnalyticsUtilsClient.GetPrivateLobbyId();
                eventData.PlayersInLobby = AnalyticsUtilsClient.GetPlayersInPrivateLobby();
                eventData.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                // Takes the last favourited show id as the show being unfavourited, so the value
                // is only as current as that record when this runs.
                eventData.ShowId = AnalyticsUtilsClient.GetLastPrivateLobbyFavouritedShow();
                eventData.RegionId = AnalyticsUtilsClient.GetPrivateLobbyRegionId();

                CatapultAnalytics.TrackEvent(eventData);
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
    }

    public partial class Round
    {
        /// <summary>
        /// Round-completion event built in two phases across the two TrackEvent overloads, and
        /// submitted only by the second.
        /// </summary>
        public class RoundCompleteEvent : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Shared by both TrackEvent overloads: the results overload stores a fresh pooled
            /// instance here, and the progress overload fills and submits it. A second results call
            /// before the progress call replaces the first instance.
            /// </summary>
            private static RoundCompleteEvent _pendingEvent;

            /// <summary>
            /// One static list reused for every round's score updates. LevelSpecificData holds a
            /// reference to this list, not a copy, so Clear or the next round's rebuild empties the
            /// same list an earlier event points to.
            /// </summary>
            private static List<Dictionary<string, object>> _scoreUpdates = new();

            public string EventType => "round:complete";

            public EventPriority Priority => EventPriority.Normal;

            public string MatchId { get; private set; }
            public string RoundId { get; private set; }
            public string LevelId { get; private set; }
            public string ModeId { get; private set; }
            public string LevelType { get; private set; }
            public int ParticipantIndex { get; private set; }
            public string DirectorId { get; private set; }
            public string SeasonId { get; private set; }
            public int RoundNumber { get; private set; }
            public int PlayerRank { get; private set; }
            public string LobbyType { get; private set; }
            public float ElapsedRoundTime { get; private set; }
            public RoundResult Result { get; private set; }
            public Dictionary<string, object> LevelSpecificData { get; private set; }
            public int TimeAttackRank { get; private set; }
            public float TimeAttackBestTime { get; private set; }
            public List<object> TimeAttackRuns { get; private set; }
            public int PlayerScore { get; private set; }
            public int SquadScore { get; private set; }
            public int SquadRank { get; private set; }
            public string ControllerType { get; private set; }
            public string ShowId { get; private set; }
            public uint HighestCheckpointReached { get; private set; }
            public int DistanceRun { get; private set; }
            public int EpisodeDistanceRun { get; private set; }
            public int EpisodePlayerScore { get; private set; }
            public string EOSLobbyType { get; private set; }
            public bool IsCreativeModeLevel { get; private set; }
            public AnalyticsLevelDetails LevelDetails { get; private set; }
            public bool IsFavouritedByPlayer { get; private set; }
            public bool PlayerIsCreator { get; private set; }
            public string GameManagerSpawnType { get; private set; }
            public bool IsFinal { get; private set; }
            public int LevelScore { get; private set; }

            static RoundCompleteEvent()
            {
                CatapultAnalytics.EventPools.Prepool<RoundCompleteEvent>(2);
            }

            /// <summary>
            /// Resets all properties, returning Result to win as the enum's first value, and also
            /// empties the static _scoreUpdates that all instances share.
            /// </summary>
            public void Clear()
            {
                MatchId = null;
                RoundId = null;
                LevelId = null;
                ModeId = null;
                LevelType = null;
                ParticipantIndex = 0;
                DirectorId = null;
                SeasonId = null;
                RoundNumber = 0;
                PlayerRank = 0;
                LobbyType = null;
                ElapsedRoundTime = 0.0f;
                Result = RoundResult.win;
                LevelSpecificData = null;
                TimeAttackRank = 0;
                TimeAttackBestTime = 0.0f;
                TimeAttackRuns = null;
                PlayerScore = 0;
                SquadScore = 0;
                SquadRank = 0;
                ControllerType = null;
                ShowId = null;
                HighestCheckpointReached = 0;
                DistanceRun = 0;
                EpisodeDistanceRun = 0;
                EpisodePlayerScore = 0;
                EOSLobbyType = null;
                IsCreativeModeLevel = false;
                LevelDetails = default;
                IsFavouritedByPlayer = false;
                PlayerIsCreator = false;
                GameManagerSpawnType = null;
                IsFinal = false;
                LevelScore = 0;
                IsFavouritedByPlayer = false;
                PlayerIsCreator = false;
                _scoreUpdates.Clear();
            }

            /// <summary>
            /// First phase, run when round results arrive: takes a pooled instance and records the
            /// rank and success of the first local player, whose id is cast to uint for the lookup;
            /// it does not submit the event.
            /// </summary>
            public static void TrackEvent(OnResultsReceived onResultsReceived)
            {
                _pendingEvent = CatapultAnalytics.EventPools.Get<RoundCompleteEvent>();
                _pendingEvent.PlayerRank = FG.Common.RoundResult.GetPlayerRank(onResultsReceived.RoundResults, (uint)AnalyticsUtilsClient.GetFirstLocalPlayerId());
                // Success maps to win and anything else to lose, since the enum has only these two
                // outcomes.
                _pendingEvent.Result = FG.Common.RoundResult.GetIfPlayerWasSuccessful(onResultsReceived.RoundResults, (uint)AnalyticsUtilsClient.GetFirstLocalPlayerId()) ? RoundCompleteEvent.RoundResult.win : RoundCompleteEvent.RoundResult.lose;
                _pendingEvent.IsCreativeModeLevel = AnalyticsUtilsClient.IsCreativeModeLevel();
                // Creative-mode level details are read here and read again in the progress
                // overload, which overwrites them.
                if (_pendingEvent.IsCreativeModeLevel)
                {
                    _pendingEvent.LevelDetails = AnalyticsUtilsClient.GetLevelDetails();
                }
            }

            /// <summary>
            /// Second phase: fills every other property of the instance the results overload
            /// created, then submits it. It reads _pendingEvent without creating one, so the
            /// results overload must have run first for this round.
            /// </summary>
            public static void TrackEvent(PlayerProgressState playerProgressState, int roundNumber, uint highestCheckpointReached, string eosLobbyType, int levelScore, int totalDistanceRun, int episodeDistanceRun, int episodePlayerScore, LinkedList<RoundEventsAnalyticProcessor.ScoreAnalyticsData> scoreAnaltyics, int timeAttackRank, Dictionary<ushort, TimeAttackAnalyticsLapFinished> timeAttackAnalytics)
            {
                AnalyticsLevelInfo levelInfo = AnalyticsUtils.GetLevelInfo();
                // roundId is read once and reused to derive the mode and level type, so all three
                // describe the same round.
                string roundId = AnalyticsUtilsClient.GetRoundId();
                _pendingEvent.MatchId = AnalyticsUtilsClient.GetEpisodeId();
                _pendingEvent.RoundId = roundId;
                _pendingEvent.LevelId = levelInfo.LevelId;
                _pendingEvent.ModeId = AnalyticsUtilsClient.GetGameModeFromRoundId(roundId);
                _pendingEvent.LevelType = AnalyticsUtilsClient.GetLevelTypeFromRoundId(roundId);
                _pendingEvent.ParticipantIndex = AnalyticsUtilsClient.GetFirstLocalPlayerId();
                _pendingEvent.DirectorId = AnalyticsUtilsClient.GetDirectorId();
                _pendingEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                _pendingEvent.RoundNumber = roundNumber;
                _pendingEvent.ElapsedRoundTime = AnalyticsUtilsClient.GetElapsedRoundTime();
                // Fresh containers on each call; LevelSpecificData gains entries only in rounds
                // with several teams and TimeAttackRuns only in time-attack rounds, so otherwise
                // both are sent empty.
                _pendingEvent.LevelSpecificData = new();
                _pendingEvent.TimeAttackRuns = new();
                _pendingEvent.LobbyType = AnalyticsUtilsClient.GetLobbyType();
                _pendingEvent.PlayerScore = AnalyticsUtilsClient.GetLocalSoloScore();
                _pendingEvent.SquadScore = AnalyticsUtilsClient.GetSquadScore();
                _pendingEvent.SquadRank = AnalyticsUtilsClient.GetSquadRank();
                _pendingEvent.ControllerType = AnalyticsUtilsClient.GetControllerType();
                _pendingEvent.ShowId = AnalyticsUtilsClient.GetCurrentShowId();
                _pendingEvent.HighestCheckpointReached = highestCheckpointReached;
                _pendingEvent.EOSLobbyType = eosLobbyType;
                _pendingEvent.IsCreativeModeLevel = AnalyticsUtilsClient.IsCreativeModeLevel();
                if (_pendingEvent.IsCreativeModeLevel)
                {
                    _pendingEvent.LevelDetails = AnalyticsUtilsClient.GetLevelDetails();
                }
                _pendingEvent.DistanceRun = totalDistanceRun;
                _pendingEvent.EpisodeDistanceRun = episodeDistanceRun;
                _pendingEvent.EpisodePlayerScore = episodePlayerScore;
                _pendingEvent.GameManagerSpawnType = AnalyticsUtilsClient.GetGameManagerSpawnType();
                _pendingEvent.IsFinal = AnalyticsUtilsClient.GetIsFinalRound();
                _pendingEvent.LevelScore = levelScore;

                // Without a game state client or view, the team and time-attack sections are both
                // skipped and the event is submitted with those containers empty.
                var gameStateView = Singleton<GlobalGameStateClient>.Instance?.GameStateView;
                if (gameStateView != null)
                {
                    // Team data is written only when there are at least two teams; e.g. two teams
                    // scoring 5 and 3 give score {"0": 5, "1": 3} next to the local team id as a
                    // string.
                    if (gameStateView.NumberOfTeams() > 1)
                    {
                        _pendingEvent.LevelSpecificData.Add("team", ClientGameManager.LocalPlayerTeamId.ToString());
                        Dictionary<string, object> scoreDict = new();
                        for (int i = 0; i < gameStateView.NumberOfTeams(); i++)
                        {
                            int teamScore = gameStateView.CurrentTeamScore(i);
                            scoreDict.Add(i.ToString(), teamScore);
                        }
                        _pendingEvent.LevelSpecificData.Add("score", scoreDict);
                        // Emptied before refilling because the list is static and may still hold
                        // the previous round's updates.
                        _scoreUpdates.Clear();

                        // Asymmetric team games take their score updates from InvisibeansManager
                        // instead of the scoreAnaltyics parameter.
                        if (Singleton<GlobalGameStateClient>.Instance.IsAsymmetricTeamGame)
                        {
                            if (Levels.Invisibeans.InvisibeansManager.InvisibeansScoreAnalyticsDatas != null)
                            {
                                foreach (var scoreData in Levels.Invisibeans.InvisibeansManager.InvisibeansScoreAnalyticsDatas)
                                {
                                    Dictionary<string, object> scoreUpdatesDict = new()
                                    {
                                        { "total_hiders", scoreData.TotalHiders.ToString() },
                                        { "total_seekers", scoreData.TotalSeekers.ToString() },
                                        { "hiders_in_jail", scoreData.HidersInJail.ToString() },
                                        { "eggs_captured_by_hiders", scoreData.EggsCapturedByHiders.ToString() },
                                        { "time", scoreData.Time.ToString() },
                                    };
                                    _scoreUpdates.Add(scoreUpdatesDict);
                                }
                            }
                            // score_updates is added even when InvisibeansManager has no data,
                            // giving an empty list; team 0 is labelled Seekers and any other team
                            // Hiders.
                            _pendingEvent.LevelSpecificData.Add("score_updates", _scoreUpdates);
                            _pendingEvent.LevelSpecificData.Add("team_type", ClientGameManager.LocalPlayerTeamId == 0 ? "Seekers" : "Hiders");
                        }
                        else
                        {
                            // In symmetric team games score_updates is added only when
                            // scoreAnaltyics is non-null, and each entry stores team id, score and
                            // time as strings.
                            if (scoreAnaltyics != null)
                            {
                                foreach (var scoreData in scoreAnaltyics)
                                {
                                    Dictionary<string, object> scoreUpdatesDict = new()
                                    {
                                        { "team_id", scoreData.TeamId.ToString() },
                                        { "score", scoreData.Score.ToString() },
                                        { "time", scoreData.Time.ToString() },
                                    };
                                    _scoreUpdates.Add(scoreUpdatesDict);
                                }
                                _pendingEvent.LevelSpecificData.Add("score_updates", _scoreUpdates);
                            }
                        }
                    }

                    // Time-attack data is checked separately from the team count, but still only
                    // when the game state view exists.
                    if (Singleton<GlobalGameStateClient>.Instance.IsTimeAttackGameMode)
                    {
                        // With no laps, TimeAttackRank and TimeAttackBestTime stay 0 from Clear
                        // and TimeAttackRuns stays empty.
                        if (timeAttackAnalytics != null && timeAttackAnalytics.Count > 0)
                        {
                            _pendingEvent.TimeAttackRank = timeAttackRank;

                            // The best time is the smallest lap total, where each total sums that
                            // lap's elapsed times; e.g. laps with [10, 12] and [9, 11.5] total 22
                            // and 20.5, so 20.5 is reported.
                            _pendingEvent.TimeAttackBestTime = timeAttackAnalytics.Min(x => x.Value.ElapsedTimes.Sum());

                            foreach (var run in timeAttackAnalytics)
                            {
                                // bubblesCollected counts the lap's deductions and lastCheckpoint
                                // is the index of its last elapsed time, so a lap with 3 elapsed
                                // times reports checkpoint 2, with timerSecondsToFinish as their
                                // sum.
                                Dictionary<string, object> timeAttackData = new()
                                {
                                    { "runIndex", run.Value.LapIndex },
                                    { "startedAt", run.Value.LapStartTime },
                                    { "finishedAt", run.Value.LapEndTime },
                                    { "restartAt", run.Value.LapRestTime },
                                    { "bubblesCollected", run.Value.Deductions.Length },
                                    { "timerSecondsToFinish" , run.Value.ElapsedTimes.Sum() },
                                    { "lastCheckpoint", run.Value.ElapsedTimes.Length - 1 }
                                };

                                _pendingEvent.TimeAttackRuns.Add(timeAttackData);
                            }
                        }           
                    }
                }

                // After submission, _pendingEvent still refers to this instance until the next
                // results call replaces it.
                CatapultAnalytics.TrackEvent(_pendingEvent);
            }

            /// <summary>
            /// Some keys differ from the property names: ShowId is written as showId,
            /// HighestCheckpointReached as highestReachedCheckpoint and TimeAttackRank as
            /// timeAttackRoundRank; Add throws on any key already in dict.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("matchId", MatchId);
                dict.Add("roundId", RoundId);
                dict.Add("levelId", LevelId);
                dict.Add("modeId", ModeId);
                dict.Add("levelType", LevelType);
                dict.Add("participantIndex", ParticipantIndex);
                dict.Add("playerRank", PlayerRank);
                dict.Add("lobbyType", LobbyType);
                dict.Add("directorId", DirectorId);
                dict.Add("seasonId", SeasonId);
                dict.Add("roundNumber", RoundNumber);
                dict.Add("elapsedRoundTime", ElapsedRoundTime);
                // Result is added as the RoundResult enum value itself, not converted to a string
                // here.
                dict.Add("result", Result);
                dict.Add("levelSpecificData", LevelSpecificData);
                dict.Add("playerScore", PlayerScore);
                dict.Add("squadScore", SquadScore);
                dict.Add("squadRank", SquadRank);
                dict.Add("controllerType", ControllerType);
                dict.Add("showId", ShowId);
                dict.Add("highestReachedCheckpoint", HighestCheckpointReached);
                dict.Add("distanceRun", DistanceRun);
                dict.Add("episodeDistanceRun", EpisodeDistanceRun);
                dict.Add("episodePlayerScore", EpisodePlayerScore);
                dict.Add("timeAttackRoundRank", TimeAttackRank);
                dict.Add("timeAttackBestTimeSeconds", TimeAttackBestTime);
                dict.Add("timeAttackRuns", TimeAttackRuns);
                dict.Add("gameManagerSpawnType", GameManagerSpawnType);
                dict.Add("isFinal", IsFinal);
                dict.Add("levelScore", LevelScore);
                dict.Add("eosLobbyType", EOSLobbyType);
                // The creative-mode fields are delegated to CreativeMode.PopulateCreativeMode,
                // which receives the creative flag, the level details and the favourite and
                // creator flags.
                CreativeMode.PopulateCreativeMode(dict, IsCreativeModeLevel, LevelDetails, IsFavouritedByPlayer, PlayerIsCreator);
            }

            /// <summary>
            /// Names are lowercase; win is the first member, and Clear resets Result to it.
            /// </summary>
            public enum RoundResult
            {
                win,
                lose
            }
        }

        public partial class RoundErrorEvent : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Round error event; besides the current round it carries the previous round's id and
            /// number.
            /// </summary>
            public string EventType => "round:error";

            public EventPriority Priority => EventPriority.Normal;

            public string MatchId { get; private set; }
            public string RoundId { get; private set; }
            public string PreviousRoundId { get; private set; }
            public int RoundNumber { get; private set; }
            public int PreviousRoundNumber { get; private set; }
            public float ElapsedRoundTime { get; private set; }
            /// <summary>
            /// ErrorType is the only property here with a public setter, so code outside the class
            /// can assign it directly.
            /// </summary>
            public string ErrorType { get; set; }
            public string LobbyType { get; private set; }
            public string ControllerType { get; private set; }
            public int TimeAttackRank { get; private set; }
            public float TimeAttackBestTime { get; private set; }
            public List<object> TimeAttackRuns { get; private set; }
            public string EOSLobbyType { get; private set; }
            public string GameManagerSpawnType { get; private set; }
            public bool IsFinal { get; private set; }
            public bool IsCreativeModeLevel { get; private set; }
            public AnalyticsLevelDetails LevelDetails { get; private set; }
            public bool IsFavouritedByPlayer { get; private set; }
            public bool PlayerIsCreator { get; private set; }

            /// <summary>
            /// JsonIgnore keeps TimeCreated out of Newtonsoft.Json serialization of the event.
            /// </summary>
            [JsonIgnore]
            public float TimeCreated { get; private set; }

            static RoundErrorEvent()
            {
                CatapultAnalytics.EventPools.Prepool<RoundErrorEvent>(2);
            }

            /// <summary>
            /// Resets every property, including TimeCreated and ErrorType, so a reused instance
            /// starts with no error or round data.
            /// </summary>
            public void Clear()
            {
                MatchId = null;
                RoundId = null;
                PreviousRoundId = null;
                RoundNumber = 0;
                PreviousRoundNumber = 0;
                ElapsedRoundTime = 0.0f;
                ErrorType = null;
                TimeAttackRuns = null;
                LobbyType = null;
                ControllerType = null;
                TimeCreated = 0.0f;
                EOSLobbyType = null;
                GameManagerSpawnType = null;
                IsFinal = false;
                IsCreativeModeLevel = false;
                TimeAttackRank = 0;
                TimeAttackBestTime = 0.0f;
                LevelDetails = default;
                IsFavouritedByPlayer = false;
                PlayerIsCreator = false;
            }
        }
    }
}
