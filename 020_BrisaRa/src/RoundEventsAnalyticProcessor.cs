/*
 * Collects round, episode, collectable, score, disconnect and matchmaking telemetry for the local
 * player and sends it to Catapult analytics and the matchmaking service. Start subscribes handlers
 * to the event broadcaster and to CGMDespatcher delegates, and End removes them, so the two calls
 * must be paired. Update is polled to flush a disconnect error after a fixed delay and to process
 * a start-game message that OnStartRound only stashed. Per-round accumulators reset when a start
 * message is processed. Per-episode accumulators reset on the show's first round and after episode
 * completion. Matchmaking timestamps and results build up across state, status and session events,
 * and are reported either at once or when the show-start time tracker finishes, depending on two
 * settings.
 */
using System;
using System.Collections.Generic;
using Catapult;
using Catapult.Network.RemoteServices;
using Cinemachine.Utility;
using FallGuys.Gateway.Protocol.Client.Matchmaking.Fn;
using FG.Common;
using FG.Common.AnalyticsEventTimeTracker;
using FG.Common.CatapultServices;
using FG.Common.Character;
using FG.Common.CMS;
using FG.Common.Fraggle;
using BrisaRa;
using BrisaRa.CatapultServices;
using LiveOps.Collections;
using Levels.ScoreZone;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// The handlers registered in Start all share the instance fields below. Round-scoped fields are
/// reset in ProccessServerStartGameMessage. Episode-scoped fields are reset there on round index 1
/// and again in OnCompleteEpisodeReceived.
/// </summary>
public class RoundEventsAnalyticProcessor : IAnalyticProcessor
{

    /// <summary>
    /// Seconds a disconnect error waits in _pendingDisconnectEvent before
    /// CheckToSendDisconnectError sends it. Forced reasons arriving within this window overwrite
    /// its ErrorType, so the last forced reason received is the one reported.
    /// </summary>
    private const int DelayDisconnectEventSecs = 5;

    #region Private Variables

    /// <summary>
    /// True only while the local player takes part in a round rather than spectating. It is set
    /// when the start message is processed, cleared in OnEndRound, and decides whether a server
    /// disconnect sends a round-exit event.
    /// </summary>
    private bool _isInRound;
    /// <summary>
    /// Zero-based round counter within the episode. It is reset to 0 on the show's first round and
    /// incremented at every end of round. It tags round events, error events and collectable rows.
    /// </summary>
    private int _roundNumber;

    private DateTime _startEpisodeTime;
    /// <summary>
    /// DateTime.MinValue means no matchmaking attempt is being timed. In that case episode start
    /// reports -1 instead of an elapsed time.
    /// </summary>
    private DateTime _startMatchmakingTime;

    /// <summary>
    /// Latches once a disconnect error has been sent, which blocks further error events until the
    /// next episode's first round clears it.
    /// </summary>
    private bool _sentDisconnectErrorForEpisode;
    /// <summary>
    /// Disconnect error waiting out DelayDisconnectEventSecs; null when nothing is pending.
    /// </summary>
    private CatapultAnalyticsClient.Round.RoundErrorEvent _pendingDisconnectEvent;

    private string _eosLobbyType = string.Empty;
    private string _matchmakingMetadataToken = string.Empty;
    /// <summary>
    /// When the client entered the matchmaking state; the common start point for both time-to-match
    /// and time-to-session.
    /// </summary>
    private DateTime _matchmakingStateReachedTime = DateTime.MinValue;
    /// <summary>
    /// Time of the latest matchmaking status update that carried a metadata token. It is also
    /// stored for Unknown statuses, which are otherwise ignored.
    /// </summary>
    private DateTime _matchmakingFinishedtime = DateTime.MinValue;
    private TimeSpan _timeToMatch = TimeSpan.Zero;
    private MatchmakingResult _matchmakingResult = MatchmakingResult.Unknown;
    /// <summary>
    /// Stays null until a session status update arrives, so a match-only report carries no session
    /// timing or result.
    /// </summary>
    private TimeSpan? _timeToSession = null;
    private SessionStartResult? _sessionStartResult = null;

    /// <summary>
    /// Score updates for the current round, in arrival order; cleared when the next round starts.
    /// </summary>
    private LinkedList<ScoreAnalyticsData> _scoreAnalytics = new LinkedList<ScoreAnalyticsData>();
    private List<CollectablesAnalyticsData> _collectablesAnalytics = new List<CollectablesAnalyticsData>();
    /// <summary>
    /// Sum of TotalCollectables across every collection zone initialised this round.
    /// </summary>
    private int _totalCollectionZoneScore = 0;
    /// <summary>
    /// Distance the local player moved this round, summed from move events. It is folded into
    /// _episodeDistanceRun at each end of round.
    /// </summary>
    private float _totalDistanceRun = 0;
    private float _episodeDistanceRun = 0;
    private int _episodePlayerScore = 0;
    private int _timeAttackRank = 0;
    /// <summary>
    /// Keyed by lap index, so a repeated event for the same lap replaces the earlier entry.
    /// </summary>
    private Dictionary<ushort, TimeAttackAnalyticsLapFinished> _timeAttackAnalytics = new Dictionary<ushort, TimeAttackAnalyticsLapFinished>();

    /// <summary>
    /// Start-game message held by OnStartRound until the next Update consumes it and sets it back
    /// to null.
    /// </summary>
    private GameMessageServerStartGame _serverStartGameMessage = null;

    // Local Player Size Info
    private MIVAREXNetID _localPlayerId;
    /// <summary>
    /// Null until the local player is initialised; readers of its position fall back to
    /// Vector3.zero.
    /// </summary>
    private FallGuysCharacterController _fgcc;

    // Player Profile
    private BrisaRa.PlayerProfile _playerProfile;

    // Evenet handlers
    private LinkedList<Events.EventSystem.Handle> _handleList;

    // Analytics Event Time Trackers
    private AnalyticsEventTimeTracker _showStartStepTracker;

    // Analytics Obj

    public class CollectablesAnalyticsData
    {
        /// <summary>
        /// One row exists per collectable type per spawn zone per round. This id may be null when
        /// the spawn entry or its type is null, and it is compared with the collected event's Name.
        /// </summary>
        public string CollectableItemId;
        public string ShowId;
        public string RoundId;
        public int RoundNumber;
        /// <summary>
        /// Together with RoundNumber and CollectableItemId, this identifies which rows a collection
        /// event updates.
        /// </summary>
        public string CollectionZone;
        public int CountSpawned;
        public int CountCollected;
        /// <summary>
        /// Taken from the zone's spawn data, or null when SpawnData has no entry for this zone.
        /// </summary>
        public List<Vector3> SpawnLocations;
        /// <summary>
        /// Starts empty and gains one position per matching collection event.
        /// </summary>
        public List<Vector3> CollectedLocations;
    }

    public struct ScoreAnalyticsData
    {
        /// <summary>
        /// Holds -1 for solo score entries and the real team id for team entries.
        /// </summary>
        public int TeamId;
        public int Score;
        /// <summary>
        /// Elapsed round time when the score changed.
        /// </summary>
        public float Time;
    }

    #endregion


    /// <summary>
    /// Only stores the profile and creates the handle list. No handler is subscribed until Start is
    /// called.
    /// </summary>
    public RoundEventsAnalyticProcessor(BrisaRa.PlayerProfile playerProfile)
    {
        _playerProfile = playerProfile;
        _handleList = new LinkedList<Events.EventSystem.Handle>();
    }

    #region IAnalyticsProcessor Methods

    /// <summary>
    /// Each broadcaster registration keeps its handle so End can deregister it. Calling Start twice
    /// without End would add each += delegate twice, so every despatcher handler would run twice.
    /// </summary>
    public void Start()
    {
        _handleList.AddLast(Events.Broadcaster.Instance.Register<CompleteEpisodeReceivedEvent>((evt) => OnCompleteEpisodeReceived(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<GlobalGameStateClient.UnexpectedDisconnectEvent>((evt) => OnUnexpectedDisconnect(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<OnLocalPlayerInitialized>((evt) => OnLocalPlayerInitialized(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<OnLocalPlayersFinished>((evt) => OnLocalPlayerFinished(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<OnResultsReceived>((evt) => OnResultsReceived(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<OnDisconnectFromServer>((evt) => OnDisconnectionFromServer(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<PlayerDisconnectedReasonEvent>((evt) => OnPlayerDisconnectReasonReceivedFromCatapult(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<CollectablesInitEvent>((evt) => OnCollectablesInit(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<CollectableCollectedEvent>((evt) => OnCollectableCollected(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<CollectionZoneInitEvent>((evt) => OnCollectionZoneInitEvent(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<TimeAttackAnalyticsLapFinished>((evt) => OnTimeAttackAnalyticsLapFinished(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<TimeAttackRankingUpdated>((evt) => OnTimeAttackRankingUpdated(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<LocalPlayerMoveTotalEvent>((evt) => OnLocalPlayerMoveTotalEvent(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<EOSLobbyTypeChangedEvent>((evt) => OnEOSLobbyTypeChanged(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<MatchmakingStartEvent>((evt) => OnMatchmakingStart(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<LobbyEpisodeStartingReceived>((evt) => OnLobbyEpisodeStartingEvent(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<OnDisplayMainMenu>((evt) => OnDisplayMainMenu(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<OnDisplaySplashScreen>((evt) => OnDisplaySplashScreen(evt)));

        // These four events feed the matchmaking experience report: state entry starts the clock,
        // metadata supplies the token, and status and session updates set the results.
        _handleList.AddLast(Events.Broadcaster.Instance.Register<EnterMatchmakingStateEvent>((evt) => OnEnterMatchmakingStateEvent(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<MatchmakingStatusUpdateEvent>((evt) => OnMatchmakingStatusUpdateEvent(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<MatchmakingMetadataReceived>((evt) => OnMatchmakingMetadataReceived(evt)));
        _handleList.AddLast(Events.Broadcaster.Instance.Register<SessionStatusUpdateEvent>((evt) => OnSessionStatusUpdateEvent(evt)));

        _handleList.AddLast(Events.Broadcaster.Instance.Register<UGCLevelLoadFailedEvent>((evt) => OnUGCLevelLoadFailedEvent(evt)));
        

        // These are CGMDespatcher delegates rather than broadcaster handles, so End must remove
        // each one explicitly.
        CGMDespatcher.m_onGameServerStartGame += OnStartRound;
        CGMDespatcher.m_onGameServerEndRound += OnEndRound;
        CGMDespatcher.OnForceClientDisconnect += OnForceClientDisconnect;
        CGMDespatcher.OnSoloScoreUpdated += OnSoloScoreUpdated;
        CGMDespatcher.OnTeamScoreUpdated += OnTeamScoreUpdated;
    }

    /// <summary>
    /// The dt argument is not used. The disconnect check runs first, then any stashed start message
    /// is processed, so round-start analytics happen on the first Update after the message arrives.
    /// </summary>
    public void Update(float dt)
    {
        CheckToSendDisconnectError();

        if (_serverStartGameMessage != null)
        {
            ProccessServerStartGameMessage();
        }
    }

    private void CheckToSendDisconnectError()
    {
        // If the event was created at TimeCreated 100.0, it is sent on the first Update where
        // Time.time is 105.0 or more.
        if (_pendingDisconnectEvent != null && Time.time - _pendingDisconnectEvent.TimeCreated >= DelayDisconnectEventSecs)
        {
            CatapultAnalytics.TrackEvent(_pendingDisconnectEvent);
            _pendingDisconnectEvent = null;
            // Once the error is sent, CreateOrUpdateDisconnectEvent ignores every further reason
            // for the rest of this episode.
            _sentDisconnectErrorForEpisode = true;
        }
    }

    /// <summary>
    /// Deregisters every stored handle, then clears the list so a later Start begins from scratch,
    /// and removes the despatcher delegates.
    /// </summary>
    public void End()
    {
        foreach (Events.EventSystem.Handle handle in _handleList)
        {
            Events.Broadcaster.Instance.Deregister(handle);
            
        }

        _handleList.Clear();

        CGMDespatcher.m_onGameServerStartGame -= OnStartRound;
        CGMDespatcher.m_onGameServerEndRound -= OnEndRound;
        CGMDespatcher.OnForceClientDisconnect -= OnForceClientDisconnect;
        CGMDespatcher.OnSoloScoreUpdated -= OnSoloScoreUpdated;
        CGMDespatcher.OnTeamScoreUpdated -= OnTeamScoreUpdated;

        // The tracker callback is attached only under this same setting in
        // PrepareMatchmakingTracking, so the same condition gates its removal.
        if (PlayerTargetSettings.NewAnalyticsTimeTrackerEnabled == true && _showStartStepTracker != null)
        {
            _showStartStepTracker.OnTrackingFinished -= OnTrackingFinished;
        }
    }

    #endregion

    #region Player and Character Events

    private void OnLocalPlayerInitialized(OnLocalPlayerInitialized evt)
    {
        // The stored id is what OnSoloScoreUpdated compares against to keep only local scores.
        _localPlayerId = new MIVAREXNetID(evt.PlayerId);
        _fgcc = evt.Character;
    }

    private void OnLocalPlayerFinished(OnLocalPlayersFinished evt)
    {
        // Uses the character's position at finish time, or Vector3.zero if no character has been
        // initialised yet.
        Vector3 deathLocation = _fgcc != null ? _fgcc.CachedTransform.position : Vector3.zero;

        // Sends the round's rounded distance, time-attack rank and lap data as accumulated so far.
        // None of these are reset here.
        CatapultAnalyticsClient.Round.RoundPlayerFinishedEvent.TrackEvent(deathLocation, _roundNumber, evt.PlayerWasSuccessful, _eosLobbyType, Mathf.RoundToInt(_totalDistanceRun), _timeAttackRank, _timeAttackAnalytics);
    }

    #endregion


    #region Round Events

    /// <summary>
    /// Only stores the message. The work is deferred to Update through
    /// ProccessServerStartGameMessage.
    /// </summary>
    private void OnStartRound(GameMessageServerStartGame msg)
    {
        _serverStartGameMessage = msg;
    }

    private void ProccessServerStartGameMessage()
    {
        GDbg.assert(_serverStartGameMessage != null);
        
        // If the client has left gameplay by the time Update runs, the message is dropped. No
        // events are sent and the per-round accumulators are not reset.
        if (!GlobalGameStateClient.Instance.IsInGameplay)
        {
            _serverStartGameMessage = null;
            return;
        }
        
        // A round index of 1 marks the show's first round. That round resets episode state, clears
        // the disconnect latch and reports episode start.
        bool isFirstRoundOfShow = AnalyticsUtilsClient.GetRoundIndex() == 1;

        if (isFirstRoundOfShow)
        {
            GDbg.DebugLog("[RoundEventsAnalyticProcessor] - Match started");

            _collectablesAnalytics.Clear();
            _episodeDistanceRun = 0f;
            _episodePlayerScore = 0;

            _roundNumber = 0;
            _startEpisodeTime = System.DateTime.UtcNow;
            _sentDisconnectErrorForEpisode = false;

            // Example: tracking began at 12:00:00 and the first round is processed at 12:00:45,
            // which reports 45.0 seconds. With _startMatchmakingTime at MinValue, it reports -1.
            double elapsedTimeFromMatchMaking = _startMatchmakingTime != DateTime.MinValue ?
                (_startEpisodeTime - _startMatchmakingTime).TotalSeconds : -1;
            CatapultAnalyticsClient.Match.OnEpisodeStart.TrackEvent(_playerProfile.CustomisationSelections, elapsedTimeFromMatchMaking, _eosLobbyType);
        }

        // Spectators get no round-start event. Because _isInRound stays false for them, a later
        // server disconnect sends no exit event either.
        _isInRound = !GlobalGameStateClient.Instance.GameStateView.IsSpectator;

        if (_isInRound)
        {
            Vector3 playerPosition = _fgcc != null ? _fgcc.CachedTransform.position : Vector3.zero; 
            CatapultAnalyticsClient.Round.RoundStartEvent.TrackEvent(_serverStartGameMessage.InitialNumParticipants, playerPosition, _roundNumber, _serverStartGameMessage.NumBotsRemaining, _eosLobbyType);
        }

        // These per-round resets run after the start event and apply to both participants and
        // spectators.
        _scoreAnalytics.Clear();
        _timeAttackRank = 0;
        _timeAttackAnalytics.Clear();
        _totalCollectionZoneScore = 0;
        _totalDistanceRun = 0;
        _serverStartGameMessage = null;
    }

    /// <summary>
    /// Marks the round over and folds the round's distance and the local solo score into the
    /// episode totals. It reports completion for entry 0 unless that entry is NotParticipating, and
    /// always advances _roundNumber.
    /// </summary>
    private void OnEndRound(GameMessageServerEndRound msg)
    {
        _isInRound = false;
        
        if (msg.progressStatePerPlayer.Count > 1)
        {
            Debug.LogWarning("[RoundEventsAnalyticProcessor] More than one player found on GameMessageServerEndRound. Processing analytics for player 0.");
        }

        // Totals are added before the event, so the reported episode values include this round.
        // For example, 120.4 plus 80.3 gives 200.7, which is reported as 201.
        _episodeDistanceRun += _totalDistanceRun;
        _episodePlayerScore += AnalyticsUtilsClient.GetLocalSoloScore();

        if (msg.progressStatePerPlayer[0].progressState != PlayerProgressState.NotParticipating)
        {
            CatapultAnalyticsClient.Round.RoundCompleteEvent.TrackEvent(msg.progressStatePerPlayer[0].progressState,
                _roundNumber,
                msg.highestCheckpointReached, _eosLobbyType,
                _totalCollectionZoneScore,
                Mathf.RoundToInt(_totalDistanceRun),
                Mathf.RoundToInt(_episodeDistanceRun),
                _episodePlayerScore,
                _scoreAnalytics,
                _timeAttackRank,
                _timeAttackAnalytics);
        }
        
        // The counter advances even when no completion event was sent, so collectable rows and
        // later events use the next round's number.
        _roundNumber++;
    }

    private void OnSoloScoreUpdated(MIVAREXNetID id, int score)
    {
        // An entry is recorded only when id equals _localPlayerId. A nonzero score under an
        // invalid id is dropped even if it matches the stored id.
        if ((score != 0 && id.IsValid() == false) || id != _localPlayerId)
        {
            return;
        }

        float elapsedTime = AnalyticsUtilsClient.GetElapsedRoundTime();

        ScoreAnalyticsData data = new ScoreAnalyticsData
        {
            TeamId = -1,
            Score = score,
            Time = elapsedTime
        };
        
        _scoreAnalytics.AddLast(data);
    }

    /// <summary>
    /// Updates for every team are recorded, not only the local player's team, each tagged with its
    /// teamId.
    /// </summary>
    private void OnTeamScoreUpdated(int teamId, int score)
    {
        float elapsedTime = AnalyticsUtilsClient.GetElapsedRoundTime();

        ScoreAnalyticsData data = new ScoreAnalyticsData
        {
            TeamId = teamId,
            Score = score,
            Time = elapsedTime
        };
        
        _scoreAnalytics.AddLast(data);
    }

    #endregion

    private void OnDisconnectionFromServer(OnDisconnectFromServer evt)
    {
        // The exit event is sent only while a participating round is in progress. Once OnEndRound
        // runs, a disconnect sends nothing.
        if (_isInRound)
        {
            CatapultAnalyticsClient.Round.RoundExitEvent.TrackEvent(_roundNumber, _eosLobbyType, _timeAttackRank, _timeAttackAnalytics);
        }
    }

    /// <summary>
    /// Reports completion from the results payload, independently of _isInRound and of the report
    /// sent in OnEndRound.
    /// </summary>
    private void OnResultsReceived(OnResultsReceived onResultsReceived)
    {
        CatapultAnalyticsClient.Round.RoundCompleteEvent.TrackEvent(onResultsReceived);
    }

    private void OnCompleteEpisodeReceived(CompleteEpisodeReceivedEvent evt)
    {
        // Measured from the first round's processing time. If no first round was processed,
        // _startEpisodeTime is still DateTime's default value.
        TimeSpan episodeTime = (DateTime.UtcNow - _startEpisodeTime);
        
        // The total-distance argument is only the last round's distance, while the episode figures
        // cover every ended round. _roundNumber is not reset here; that happens on the next first
        // round.
        CatapultAnalyticsClient.Match.OnEpisodeComplete.TrackEvent(evt.CompleteEpisodeDto, (float)episodeTime.TotalSeconds, _collectablesAnalytics, Mathf.RoundToInt(_totalDistanceRun), Mathf.RoundToInt(_episodeDistanceRun), _episodePlayerScore, _eosLobbyType);
        _collectablesAnalytics.Clear();
        _episodeDistanceRun = 0f;
        _episodePlayerScore = 0;
    }

    private void OnUnexpectedDisconnect(GlobalGameStateClient.UnexpectedDisconnectEvent evt)
    {
        // The generic reason is created only when nothing is pending, so it never overwrites a
        // more specific forced reason already waiting.
        if (_pendingDisconnectEvent == null)
        {
            CreateOrUpdateDisconnectEvent("unexpected_disconnect");
        }
    }

    private void OnForceClientDisconnect(EnumDisconnectReasonForced reason)
    {
        // The reason enum's name becomes the error type and replaces any pending reason, including
        // "unexpected_disconnect".
        CreateOrUpdateDisconnectEvent(reason.ToString());
    }

    private void OnPlayerDisconnectReasonReceivedFromCatapult(PlayerDisconnectedReasonEvent evt)
    {
        // Sends Catapult's error code through the same path as a forced disconnect.
        OnForceClientDisconnect(evt.ErrorCode);
    }

    /// <summary>
    /// At most one error event is sent per episode. Once sent, calls do nothing. While an event is
    /// pending, only its reason changes, and the round number, lobby type and time-attack data keep
    /// the values captured at the first call.
    /// </summary>
    private void CreateOrUpdateDisconnectEvent(string reason)
    {
        if (_sentDisconnectErrorForEpisode)
        {
            return;
        }
        
        if (_pendingDisconnectEvent == null)
        {
            _pendingDisconnectEvent = CatapultAnalyticsClient.Round.RoundErrorEvent.CreateEvent(_roundNumber, reason, _eosLobbyType, _timeAttackRank, _timeAttackAnalytics);
        }
        else
        {
            _pendingDisconnectEvent.ErrorType = reason;
        }
    }

    /// <summary>
    /// Adds one row per collectable type for every zone in the schema round found for _roundNumber.
    /// Rows are only appended here and the list is cleared only per episode, so rows from earlier
    /// rounds remain and are told apart by RoundNumber.
    /// </summary>
    private void OnCollectablesInit(CollectablesInitEvent evt)
    {
        if (evt.CollectableSpawnSchema != null 
            && !evt.SpawnData.IsNullOrEmpty()) 
        {
            var round = evt.CollectableSpawnSchema.FindCorrectRound(false, _roundNumber);
                
            if(round != null && !round.Zones.IsNullOrEmpty())
            {
                for(int zone = 0; zone < round.Zones.Length; zone ++)
                {
                    var spawnZone = round.Zones[zone];

                    if (spawnZone != null && !spawnZone.CollectableTypeSpawns.IsNullOrEmpty())
                    {
                        for (int i = 0; i < spawnZone.CollectableTypeSpawns.Length; i++)
                        {
                            _collectablesAnalytics.Add(new CollectablesAnalyticsData
                            {
                                CollectableItemId = spawnZone.CollectableTypeSpawns[i]?.CollectableType?.Id, 
                                ShowId = AnalyticsUtilsClient.GetCurrentShowId(),
                                RoundId = AnalyticsUtilsClient.GetRoundId(), 
                                RoundNumber = _roundNumber, 
                                CollectionZone = spawnZone.ZoneId,
                                CountSpawned = evt.SpawnData.ContainsKey(spawnZone.ZoneId) ? evt.SpawnData[spawnZone.ZoneId].amountSpawned : 0,
                                CountCollected = 0,
                                SpawnLocations = evt.SpawnData.ContainsKey(spawnZone.ZoneId) ? evt.SpawnData[spawnZone.ZoneId].spawnLocations : null,
                                CollectedLocations = new List<Vector3>()
                            });
                        }
                    }
                } 
            }
        }
    }

    /// <summary>
    /// Non-debug collections update every row that matches the current round, the zone and the item
    /// name. If two rows share all three keys, both are incremented.
    /// </summary>
    private void OnCollectableCollected(CollectableCollectedEvent evt)
    {
        if (!evt.Debug)
        {
            for (int i = 0; i < _collectablesAnalytics.Count; i++)
            {
                if (_collectablesAnalytics[i].RoundNumber == _roundNumber &&
                    _collectablesAnalytics[i].CollectionZone == evt.ZoneId &&
                    _collectablesAnalytics[i].CollectableItemId == evt.Name)
                {
                    _collectablesAnalytics[i].CountCollected++;
                    _collectablesAnalytics[i].CollectedLocations.Add(evt.CollectLocation);
                }
            }
        }
    }

    private void OnCollectionZoneInitEvent(CollectionZoneInitEvent evt)
    {
        // Adds up across every zone initialised this round; reset to 0 at the next round start.
        _totalCollectionZoneScore += evt.TotalCollectables;
    }

    private void OnTimeAttackAnalyticsLapFinished(TimeAttackAnalyticsLapFinished evt)
    {
        // Stores the whole event per lap; the dictionary is cleared at each round start.
        _timeAttackAnalytics[evt.LapIndex] = evt;
    }

    private void OnTimeAttackRankingUpdated(TimeAttackRankingUpdated evt)
    {
        // Only the latest rank is kept.
        _timeAttackRank = evt.LocalPlayerRank;
    }

    private void OnLocalPlayerMoveTotalEvent(LocalPlayerMoveTotalEvent evt)
    {
        // Move events add up within the round; the sum is reset at round start.
        _totalDistanceRun += evt.distance;
    }

    private void OnMatchmakingStart(MatchmakingStartEvent matchmakingStartedEvent)
    {
        // Unlike OnLobbyEpisodeStartingEvent, this does not reset first, so earlier status data
        // from the same attempt is kept.
        PrepareMatchmakingTracking();
        //Tracks event only when MatchmakingStartEvent is received, LobbyEpisodeStartingReceived is the event we use when the user gets connected automatically but without the action of start matchmaking (e.g. report bug match)
        CatapultAnalyticsClient.Matchmaking.MatchmakingJoinEvent.TrackEvent();
    }
    
    private void OnLobbyEpisodeStartingEvent(LobbyEpisodeStartingReceived lobbyEpisodeStartingEvent)
    {
        // The reset runs first, so the tracker, attempt id and status data from any earlier
        // attempt do not leak into this one.
        ResetMatchmakingAttempt();
        PrepareMatchmakingTracking();
    }

    /// <summary>
    /// Records the start time and asks the global state for a new attempt id. The tracker is
    /// created once, only when the setting is on, and is reused across attempts. Each call restarts
    /// its tracking.
    /// </summary>
    private void PrepareMatchmakingTracking()
    {
        _startMatchmakingTime = DateTime.UtcNow;
        
        GlobalGameStateClient globalState = GlobalGameStateClient.Instance;
        if (globalState != null)
        {
            globalState.GenerateMatchmakingAttemptId();
        }
        
        if (PlayerTargetSettings.NewAnalyticsTimeTrackerEnabled == true && _showStartStepTracker == null)
        {
            _showStartStepTracker = new AnalyticsEventTimeTracker("show_start_flow");
            _showStartStepTracker.OnTrackingFinished += OnTrackingFinished;
        }

        _showStartStepTracker?.StartTracking();
    }

    private void OnDisplayMainMenu(OnDisplayMainMenu onDisplayMainMenu)
    {
        // A tracked show-start flow that reaches the main menu is closed as a flow error before
        // the reset.
        if (_showStartStepTracker != null &&
            _showStartStepTracker.IsTracking == true)
        {
            //Updates the show start time tracker with error event
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "flow_error", null, true, FinalState.Error, "main_menu_entered");
        }
        
        ResetMatchmakingAttempt();
    }

    private void OnDisplaySplashScreen(OnDisplaySplashScreen onDisplaySplashScreen)
    {
        ResetMatchmakingAttempt();
    }

    /// <summary>
    /// Clears the start time (so episode start reports -1), the tracker, the global attempt id and
    /// cached region, and all matchmaking status data.
    /// </summary>
    private void ResetMatchmakingAttempt()
    {
        _startMatchmakingTime = DateTime.MinValue;
        _showStartStepTracker?.Clear();
        
        GlobalGameStateClient globalState = GlobalGameStateClient.Instance;
        if (globalState != null)
        {
            globalState.ResetMatchmakingAttemptId();
            globalState.ClearCachedMatchmakingRegion();
        }
        ClearMatchmakingStatusData();
    }
    
    /// <summary>
    /// With the token emptied, later status and session updates return early until new metadata
    /// arrives.
    /// </summary>
    private void ClearMatchmakingStatusData()
    {
        _matchmakingMetadataToken = string.Empty;
        _matchmakingStateReachedTime = DateTime.MinValue;
        _matchmakingFinishedtime = DateTime.MinValue;
        _timeToMatch = TimeSpan.Zero;
        _timeToSession = null;
        _matchmakingResult = 0;
        _sessionStartResult = null;
    }

    private void OnEnterMatchmakingStateEvent(EnterMatchmakingStateEvent enterMatchmakingStateEvent)
    {
        // The reset runs before the timestamp, so time-to-match is measured from this state entry
        // and not from an older attempt.
        ResetMatchmakingAttempt();
        _matchmakingStateReachedTime = DateTime.UtcNow;
    }

    private void OnMatchmakingMetadataReceived(MatchmakingMetadataReceived matchmakingMetadataReceived)
    {
        _matchmakingMetadataToken = matchmakingMetadataReceived.MatchmakingMetadata;
    }

    private void OnMatchmakingStatusUpdateEvent(MatchmakingStatusUpdateEvent matchmakingStatusUpdateEvent)
    {
        // Without a metadata token, no timing or result is recorded.
        if (string.IsNullOrWhiteSpace(_matchmakingMetadataToken))
        {
            //If there's no meta data coming from the backend, we abort the analytics event
            return;
        }
        
        _matchmakingFinishedtime = DateTime.UtcNow;

        //If there's a matchmaking status that we don't track, we stop the reporting timers
        if (matchmakingStatusUpdateEvent.MatchmakingStatus == MatchmakingStatusUpdateEvent.Status.Unknown)
        {
            return;
        }

        IMatchmakingService matchmakingService = CatapultServices.Instance.MatchmakingService;

        // Example: state entered at 10:00:00 and status arriving at 10:00:30 gives 30 seconds.
        _timeToMatch = _matchmakingFinishedtime - _matchmakingStateReachedTime;

        _matchmakingResult = MatchmakingResult.Unknown;
        switch (matchmakingStatusUpdateEvent.MatchmakingStatus)
        {
            case MatchmakingStatusUpdateEvent.Status.Cancel:
                _matchmakingResult = MatchmakingResult.Abort;
                break;
            case MatchmakingStatusUpdateEvent.Status.Success:
                _matchmakingResult = MatchmakingResult.Success;
                break;
            case MatchmakingStatusUpdateEvent.Status.Error:
                _matchmakingResult = MatchmakingResult.Fail;
                break;
            default:
                _matchmakingResult = MatchmakingResult.Unknown;
                break;
        }

        // The report is sent at once only when either setting is off. With both on, the values
        // wait for OnTrackingFinished, which adds the tracker data.
        if (PlayerTargetSettings.MatchmakingExperienceV2Enabled == false || PlayerTargetSettings.NewAnalyticsTimeTrackerEnabled == false)
        {
            matchmakingService.ReportMatchmakingExperience(_matchmakingMetadataToken, _timeToMatch, _matchmakingResult).SubscribeWithOnError(ReportMatchmakingExperienceFailed);

            //We report it here and officially clear it here because we don't want to track the time to session if we don't register it in the respective event
            ClearMatchmakingStatusData();
        }
    }

    private void OnSessionStatusUpdateEvent(SessionStatusUpdateEvent sessionStatusUpdateEvent)
    {
        if (string.IsNullOrWhiteSpace(_matchmakingMetadataToken))
        {
            //If there's no meta data coming from the backend, we abort the analytics event
            return;
        }

        IMatchmakingService matchmakingService = CatapultServices.Instance.MatchmakingService;

        // Recomputed from the stored times, so the match time still covers state entry to the last
        // status update, while time-to-session runs from state entry to now.
        _timeToMatch = _matchmakingFinishedtime - _matchmakingStateReachedTime;
        _timeToSession = DateTime.UtcNow - _matchmakingStateReachedTime;

        _matchmakingResult = (MatchmakingResult)4;

        // Statuses other than Cancel, Success and Error leave the default enum value.
        _sessionStartResult = default(SessionStartResult);
        switch (sessionStatusUpdateEvent.SessionStatus)
        {
            case SessionStatusUpdateEvent.Status.Cancel:
                _sessionStartResult = SessionStartResult.Abort;
                break;
            case SessionStatusUpdateEvent.Status.Success:
                _sessionStartResult = SessionStartResult.Success;
                break;
            case SessionStatusUpdateEvent.Status.Error:
                _sessionStartResult = SessionStartResult.Fail;
                break;
            default:
                _sessionStartResult = default(SessionStartResult);
                break;
        }

        // Same gate as the status handler. Clearing afterwards means a later OnTrackingFinished
        // finds no token and sends no second report.
        if (PlayerTargetSettings.MatchmakingExperienceV2Enabled == false || PlayerTargetSettings.NewAnalyticsTimeTrackerEnabled == false)
        {
            matchmakingService.ReportMatchmakingExperience(_matchmakingMetadataToken, _timeToMatch, _matchmakingResult, _timeToSession, _sessionStartResult).SubscribeWithOnError(ReportMatchmakingExperienceFailed);
            
            //We report it here and officially clear it here because we don't want to track the time to session if we don't register it in the respective event
            ClearMatchmakingStatusData();
        }
    }

    private void OnTrackingFinished()
    {
        // Sends the show-start timing first. A matchmaking report follows only if a token is still
        // held, which happens when both settings kept the values from being sent earlier.
        CatapultAnalyticsClient.Performance.ShowStartTimeEvent.TrackEvent(_showStartStepTracker);
        
        if (string.IsNullOrWhiteSpace(_matchmakingMetadataToken) == false)
        {
            IMatchmakingService matchmakingService = CatapultServices.Instance.MatchmakingService;
            matchmakingService.ReportMatchmakingExperience(_matchmakingMetadataToken, _timeToMatch, _matchmakingResult,
                _timeToSession, _sessionStartResult, _showStartStepTracker).SubscribeWithOnError(ReportMatchmakingExperienceFailed);
        }

        // Finishing the flow ends the attempt, which clears the tracker and status data.
        ResetMatchmakingAttempt();
    }
    
    private void OnUGCLevelLoadFailedEvent(UGCLevelLoadFailedEvent levelFailedEvent)
    {
        // Updates the show start time tracker with error event
        AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "level_loading_error", null, true, FinalState.Error, "fraggle_level_loading_error"); 
    }

    private void ReportMatchmakingExperienceFailed(Exception error)
    {
        // A failed report also ends the attempt, clearing its token and timings before logging and
        // reporting the failure.
        ResetMatchmakingAttempt();
        
        Debug.LogWarning("ReportMatchmakingExperienceFailed Failed");
        FGReporting.SendReportForFailedRequest("ReportMatchmakingExperienceCommand", error);
    }

    private void OnEOSLobbyTypeChanged(EOSLobbyTypeChangedEvent evt)
    {
        // This lobby type is attached to every round, episode and error event sent afterwards.
        _eosLobbyType = evt.EOSLobbyType;
    }
}
