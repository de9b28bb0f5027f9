/*
 * Gathers the local player's gameplay statistics from broadcast events. When the game permission
 * is Host, it turns them into one metric collection per round and submits all collections gathered
 * so far to the metrics service in one request. Gameplay handlers write into one shared
 * MetricPlayerStats, which is replaced only when a session starts playing; the list of built
 * collections and the two report flags are cleared only by the initialize-collections event. A
 * session-stats event builds a round's collection, and a loss, a final round or the final
 * round-over starts at most one send. A processed event follows success, failure or a seven-second
 * wait after the completed episode arrives, while debug option events switch HUD pop-ups that echo
 * running totals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using Events;
using BrisaRa.CatapultServices;
using BrisaRa;
using FallGuys.Player.Protocol.Client.Metrics;
using FG.Common.CMS;
using FG.Common.Character;
using FG.Common.LevelEvents.Definitions;
using static GameStateEvents;
using LiveOps;
using LiveOps.Challenges;
using LiveOps.Collections;
using LiveOps.TimeAttack;
using Levels.Infected;
using Levels.Invisibeans;
using Levels.Wormholes;
using Levels.Tag;
using Rennelor.Tools.ParsingUtils;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UnityEngine;
using UniRx;
using ButtonType = LiveOps.Challenges.ButtonType;

namespace FG.Common
{
    // This class will track metrics for reporting to catapult
    public class MetricsManager : MonoBehaviour
    {
        /// <summary>
        /// Each Show flag starts false and is changed only by its matching debug option handler.
        /// When one is true, the related stat handler broadcasts a HUD text with its running total
        /// after updating it; the flags affect only these pop-ups, never what is recorded or sent.
        /// </summary>
        public bool ShowCarryChallengeMetricsPopUps { get; private set; } = false;
        public bool ShowHitByChallengePopUps { get; private set; } = false;
        public bool ShowFallChallengeMetricsPopUps { get; private set; } = false;
        public bool ShowMoveChallengeMetricsPopUps { get; private set; } = false;
        public bool ShowDiveChallengeMetricsPopUps { get; private set; } = false;
        public bool ShowThrowChallengeMetricsPopUps { get; private set; } = false;
        public bool ShowButtonPressChallengeMetricsPopUps  { get; private set; } = false;
        public bool ShowHitByExplosionChallengeMetricsPopUps  { get; private set; } = false;
        public bool ShowTailStolenChallengeMetricsPopUps  { get; private set; } = false;
        public bool ShowInfectedChallengeMetricsPopUps { get; private set; } = false;
        public bool ShowInvisibleChallengeMetricsPopUps { get; private set; } = false;
        public bool ShowGrabOtherTeamChallengeMetricsPopUps { get; private set; } = false;
        public bool ShowReachTopSpeedVisuals { get; private set; } = false;
        public bool ShowPlayerRoundSoloScoreVisuals { get; private set; } = false;
        public bool ShowPlayerRoundTeamScoreVisuals { get; private set; } = false;
        public bool ShowEnterWormholeChallengeVisuals { get; private set; } = false;
        public bool ShowTimeAttackChallengeVisuals { get; private set; } = false;
        public bool ShowSlideChallengeVisuals { get; private set; } = false;

        /// <summary>
        /// Set on each game start; ReportEndOfRoundMetrics builds nothing unless this equals Host.
        /// </summary>
        private GamePermission _gamePermission;
        /// <summary>
        /// Running totals written by every gameplay handler and read when a round's collection is
        /// built. ResetMetrics leaves it alone; only the started-playing event replaces it with a
        /// fresh instance.
        /// </summary>
        private MetricPlayerStats _metricPlayerStats = new MetricPlayerStats();
        /// <summary>
        /// One collection per reported round, appended in order. The whole list goes out in one
        /// request, and its Count doubles as the duplicate-round guard in ReportEndOfRoundMetrics.
        /// </summary>
        private List<MetricUpdateCollection> _metricUpdateCollections = new List<MetricUpdateCollection>();
        /// <summary>
        /// Once true, no new send is started and a late success only logs. Success, failure and the
        /// timeout all set it; only ResetMetrics clears it.
        /// </summary>
        private bool _metricsReported; // Flag to indicate that metrics were reported
        /// <summary>
        /// Raised just before the request and lowered by either result handler, so round-over or
        /// stats events arriving while the request is in flight start nothing.
        /// </summary>
        private bool _metricsReportIsInProgress; // Flag used to avoid resending the same stats if we receive it multiple times
        /// <summary>
        /// Carried in every processed event; reset when a session starts playing.
        /// </summary>
        private bool _completedEpisodeReceived = false;

        /// <summary>
        /// Holds every broadcaster registration, debug ones included, so OnDestroy can deregister
        /// all of them.
        /// </summary>
        private LinkedList<Events.EventSystem.Handle> _broadcastHandles;
  
        /// <summary>
        /// Only its customisation selections are read, for the costume dimensions; a null profile
        /// just leaves those dimensions out.
        /// </summary>
        [SerializeField, DefaultToFirstInstance]
        private PlayerProfile _playerProfile;
        /// <summary>
        /// Stays null until the local player is initialized, and while null, remote-grab hugs and
        /// team scores are ignored.
        /// </summary>
        private FallGuysCharacterController _currentLocalPlayer;
        /// <summary>
        /// Handle of the pending timeout coroutine, kept so a successful send can stop it; null
        /// when none is pending.
        /// </summary>
        private Coroutine _delayToReportCompletedEpisodeReceive;

        private void Awake()
        {
            // The list must exist before any Register call below and before SetupDebugHandlers,
            // which appends to it as well.
            _broadcastHandles = new LinkedList<EventSystem.Handle>();
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<ClientMetricsInitializeCollectionsEvent>(ResetMetrics));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<GameStartedEvent>(OnGameStarted));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<ClientGameSession.ClientGameSessionStartedPlaying>(OnClientGameSessionStartedPlaying));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<OnLocalPlayerInitialized>(SetCurrentPlayer));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<ClientGameSession.ClientGameSessionStatsEvent>(OnClientGameSessionStats));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<CompleteEpisodeReceivedBeforeMetricsEvent>(OnCompleteEpisodeReceived));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerFellTotalEvent>(LocalPlayerFell));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerMoveTotalEvent>(LocalPlayerMoved));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerDiveTotalEvent>(LocalPlayerDived));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerCarriedEvent>(LocalPlayerCarried));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<CarryObject.LocalPlayerThrowTotalEvent>(LocalPlayerThrow));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerButtonPressTotalEvent>(LocalPlayerButtonPress));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerHitByExplosionTotalEvent>(LocalPlayerHitByExplosion));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerTailStolenTotalEvent>(LocalPlayerTailStolen));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerInfectedTotalEvent>(LocalPlayerInfected));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerInvisibleTotalEvent>(LocalPlayerInvisible));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerHitTopSpeedEvent>(LocalPlayerHitTopSpeed));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerEnterWormholeEvent>(LocalPlayerEnterWormhole));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerSlideEvent>(LocalPlayerSlide));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerSlideTopSpeedEvent>(LocalPlayerSlideMaxSpeed));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<OnLocalPlayerGrab>(LocalPlayerGrab));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<OnRemotePlayerGrabLocal>(RemotePlayerGrabLocal));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<OnLocalPlayerCollisionMetric>(OnLocalPlayerCollisionMetric));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<CollectableCollectedEvent>(OnCollectableCollectedEvent));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<OnPlayerQualifiedCarrying>(OnPlayerQualifiedCarrying));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<GlobalGameStateClient.OnRoundOver>(OnRoundOver));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<OnPlayerFellInSlime>(OnPlayerFellInSlime));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<HandlePlayerRespawnCount>(HandlePlayerRespawnCount));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<OnPlayerQualify>(OnPlayerQualify));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<HandlePlayerTeamGoalsScored>(HandlePlayerTeamGoalsScored));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<HandlePlayerHoopsDivedThrough>(HandlePlayerHoopsDivedThrough));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<HandlePlayerTimeSurvived>(HandlePlayerTimeSurvived));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<HandlePlayerManualRestartCount>(HandlePlayerManualRestartCount));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<TimeAttackRegisterTimeEvent>(OnTimeAttackRegisterTime));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<TimeAttackLocalItemCollectedEvent>(OnTimeAttackItemCollected));
            // Score updates come through static events rather than the broadcaster. They are
            // removed separately in OnDestroy, because a static event would otherwise keep calling
            // into this destroyed component.
            CGMDespatcher.OnSoloScoreUpdated += OnSoloScoreUpdated;
            CGMDespatcher.OnTeamScoreUpdated += OnTeamScoreUpdated;
            SetupDebugHandlers();
        }

        private void OnDestroy()
        {
            // Deregisters gameplay and debug handles alike; the list is cleared afterwards since
            // the handles are no longer valid.
            foreach (var handle in _broadcastHandles)
            {
                Broadcaster.Instance.Deregister(handle);
            }
            _broadcastHandles.Clear();

            CGMDespatcher.OnSoloScoreUpdated -= OnSoloScoreUpdated;
            CGMDespatcher.OnTeamScoreUpdated -= OnTeamScoreUpdated;
        }

        /// <summary>
        /// Each debug option event carries TurnOn and maps to exactly one Show flag; these handles
        /// join the same list so teardown covers them.
        /// </summary>
        private void SetupDebugHandlers()
        {
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableCarryChallengeVisuals>(OnEnableCarryChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableHitByChallengeVisuals>(OnEnableHitByChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableFallChallengeVisuals>(OnEnableFallDistanceChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableMoveChallengeVisuals>(OnEnableMoveDistanceChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableDiveChallengeVisuals>(OnEnableDiveDistanceChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableThrowChallengeVisuals>(OnEnableThrowChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableButtonPressChallengeVisuals>(OnEnableButtonPressChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableHitByExplosionChallengeVisuals>(OnEnableHitByExplosionChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableTailStolenChallengeVisuals>(OnEnableTailStolenChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableInfectedChallengeVisuals>(OnEnableInfectedChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableInvisibleChallengeVisuals>(OnEnableInvisibleChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableReachTopSpeedVisuals>(OnEnableReachTopSpeedVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableGrabOtherTeamChallengeVisuals>(OnEnableGrabOtherTeamChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnablePlayerRoundSoloScoreChallengeVisuals>(OnEnablePlayerRoundSoloScoreChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnablePlayerRoundTeamScoreChallengeVisuals>(OnEnablePlayerRoundTeamScoreChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableEnterWormholeChallengeVisuals>(OnEnableEnterWormholeChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableTimeAttackChallengeVisuals>(OnEnableTimeAttackChallengeVisuals));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.EnableSlideChallengeVisuals>(OnEnableSlideChallengeVisuals));
        }

        /// <summary>
        /// Each toggle handler below only copies TurnOn into its flag. Turning one off stops
        /// further pop-ups but keeps the totals gathered so far.
        /// </summary>
        private void OnEnableCarryChallengeVisuals(SROptions.EnableCarryChallengeVisuals evt)
        {
            ShowCarryChallengeMetricsPopUps = evt.TurnOn;
        }
        
        private void OnEnableHitByChallengeVisuals(SROptions.EnableHitByChallengeVisuals evt)
        {
            ShowHitByChallengePopUps = evt.TurnOn;
        }
        
        private void OnEnableFallDistanceChallengeVisuals(SROptions.EnableFallChallengeVisuals evt)
        {
            ShowFallChallengeMetricsPopUps = evt.TurnOn;
        }

        private void OnEnableMoveDistanceChallengeVisuals(SROptions.EnableMoveChallengeVisuals evt)
        {
            ShowMoveChallengeMetricsPopUps = evt.TurnOn;
        }

        private void OnEnableDiveDistanceChallengeVisuals(SROptions.EnableDiveChallengeVisuals evt)
        {
            ShowDiveChallengeMetricsPopUps = evt.TurnOn;
        }

        private void OnEnableThrowChallengeVisuals(SROptions.EnableThrowChallengeVisuals evt)
        {
            ShowThrowChallengeMetricsPopUps = evt.TurnOn;
        }

        private void OnEnableButtonPressChallengeVisuals(SROptions.EnableButtonPressChallengeVisuals evt)
        {
            ShowButtonPressChallengeMetricsPopUps = evt.TurnOn;
        }

        private void OnEnableHitByExplosionChallengeVisuals(SROptions.EnableHitByExplosionChallengeVisuals evt)
        {
            ShowHitByExplosionChallengeMetricsPopUps = evt.TurnOn;
        }
        
        private void OnEnableTailStolenChallengeVisuals(SROptions.EnableTailStolenChallengeVisuals evt)
        {
            ShowTailStolenChallengeMetricsPopUps = evt.TurnOn;
        }

        private void OnEnableInfectedChallengeVisuals(SROptions.EnableInfectedChallengeVisuals evt)
        {
            ShowInfectedChallengeMetricsPopUps = evt.TurnOn;
        }

        private void OnEnableInvisibleChallengeVisuals(SROptions.EnableInvisibleChallengeVisuals evt)
        {
            ShowInvisibleChallengeMetricsPopUps = evt.TurnOn;
        }

        private void OnEnableGrabOtherTeamChallengeVisuals(SROptions.EnableGrabOtherTeamChallengeVisuals evt)
        {
            ShowGrabOtherTeamChallengeMetricsPopUps = evt.TurnOn;
        }

        private void OnEnableReachTopSpeedVisuals(SROptions.EnableReachTopSpeedVisuals evt)
        {
            ShowReachTopSpeedVisuals = evt.TurnOn;
        }
        
        private void OnEnablePlayerRoundSoloScoreChallengeVisuals(SROptions.EnablePlayerRoundSoloScoreChallengeVisuals evt)
        {
            ShowPlayerRoundSoloScoreVisuals = evt.TurnOn;
        }
        
        private void OnEnablePlayerRoundTeamScoreChallengeVisuals(SROptions.EnablePlayerRoundTeamScoreChallengeVisuals evt)
        {
            ShowPlayerRoundTeamScoreVisuals = evt.TurnOn;
        }

        private void OnEnableEnterWormholeChallengeVisuals(SROptions.EnableEnterWormholeChallengeVisuals evt)
        {
            ShowEnterWormholeChallengeVisuals = evt.TurnOn;
        }
        
        private void OnEnableTimeAttackChallengeVisuals(SROptions.EnableTimeAttackChallengeVisuals evt)
        {
            ShowTimeAttackChallengeVisuals = evt.TurnOn;
        }

        private void OnEnableSlideChallengeVisuals(SROptions.EnableSlideChallengeVisuals evt)
        {
            ShowSlideChallengeVisuals = evt.TurnOn;
        }

        /// <summary>
        /// Clears the report flags and the built collections so a new game can build and send
        /// again; running player totals are not touched here.
        /// </summary>
        private void ResetMetrics(ClientMetricsInitializeCollectionsEvent eventData)
        {
            _metricsReported = false;
            _metricsReportIsInProgress = false;
            _metricUpdateCollections.Clear();
        }
        
        /// <summary>
        /// Keeps the permission for the Host check made when a round's stats arrive.
        /// </summary>
        private void OnGameStarted(GameStartedEvent e)
        {
            _gamePermission = e.Permission;
        }

        /// <summary>
        /// Fresh totals and a cleared episode flag keep a previous session's numbers and state out
        /// of the next report.
        /// </summary>
        private void OnClientGameSessionStartedPlaying(ClientGameSession.ClientGameSessionStartedPlaying e)
        {
            _metricPlayerStats = new MetricPlayerStats();
            _completedEpisodeReceived = false;
        }

        private void SetCurrentPlayer(OnLocalPlayerInitialized evt)
        {
            _currentLocalPlayer = evt.Character;
        }
        
        /// <summary>
        /// Adds each event's seconds and distance to the fall totals. For example, events of 1.25
        /// and 0.75 seconds give 2.00, which the pop-up shows with two decimals and the report
        /// rounds to 2.
        /// </summary>
        private void LocalPlayerFell(LocalPlayerFellTotalEvent eventData)
        {
            _metricPlayerStats._fallTime += eventData.seconds;
            _metricPlayerStats._fallDistance += eventData.distance;
            if (ShowFallChallengeMetricsPopUps)
            {
                string message = $"Fall: {_metricPlayerStats._fallTime:F2}s {_metricPlayerStats._fallDistance:F2}km";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }

        /// <summary>
        /// Same accumulation as falls, for the totals reported as distance_run and player_run_time.
        /// </summary>
        private void LocalPlayerMoved(LocalPlayerMoveTotalEvent eventData)
        {
            _metricPlayerStats._moveTime += eventData.seconds;
            _metricPlayerStats._moveDistance += eventData.distance;
            if (ShowMoveChallengeMetricsPopUps)
            {
                string message = $"Move: {_metricPlayerStats._moveTime:F2}s {_metricPlayerStats._moveDistance:F2}km";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }

        /// <summary>
        /// Same accumulation as falls, for the totals reported as distance_dived and
        /// player_dive_time.
        /// </summary>
        private void LocalPlayerDived(LocalPlayerDiveTotalEvent eventData)
        {
            _metricPlayerStats._diveTime += eventData.seconds;
            _metricPlayerStats._diveDistance += eventData.distance;
            if (ShowDiveChallengeMetricsPopUps)
            {
                string message = $"Dive: {_metricPlayerStats._diveTime:F2}s {_metricPlayerStats._diveDistance:F2}km";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }
        
        /// <summary>
        /// Carry time and distance are kept per carry type in two dictionaries. The first event for
        /// a type inserts its values and later ones add to them, so each carried type gets its own
        /// tagged value in the report.
        /// </summary>
        private void LocalPlayerCarried(LocalPlayerCarriedEvent eventData)
        {
            if (_metricPlayerStats._carryTimes.ContainsKey(eventData.carryType))
            {
                _metricPlayerStats._carryTimes[eventData.carryType] += eventData.seconds;
            }
            else
            {
                _metricPlayerStats._carryTimes.Add(eventData.carryType, eventData.seconds);
            }
            if (_metricPlayerStats._carryDistances.ContainsKey(eventData.carryType))
            {
                _metricPlayerStats._carryDistances[eventData.carryType] += eventData.distance;
            }
            else
            {
                _metricPlayerStats._carryDistances.Add(eventData.carryType, eventData.distance);
            }
            
            // Unlike the fall, move and dive pop-ups, these values use default ToString formatting
            // rather than two decimals.
            if (ShowCarryChallengeMetricsPopUps)
            {
                string message = $"Carry: {eventData.carryType.ToString()} {_metricPlayerStats._carryTimes[eventData.carryType].ToString()}s {_metricPlayerStats._carryDistances[eventData.carryType].ToString()}km";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }

        /// <summary>
        /// Counts throws per carry type: the first throw of a type inserts 1 and each later one
        /// adds 1, so three throws of one type report 3 for that type.
        /// </summary>
        private void LocalPlayerThrow(CarryObject.LocalPlayerThrowTotalEvent eventData)
        {
            if (_metricPlayerStats._carryThrows.ContainsKey(eventData.CarryType))
            {
                _metricPlayerStats._carryThrows[eventData.CarryType] += 1;
            }
            else
            {
                _metricPlayerStats._carryThrows.Add(eventData.CarryType, 1);
            }
            if (ShowThrowChallengeMetricsPopUps)
            {
                string message = $"Throw: {eventData.CarryType.ToString()} {_metricPlayerStats._carryThrows[eventData.CarryType].ToString()}";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }
        
        /// <summary>
        /// Counts presses per button type the same way; each type becomes one button_pressed value
        /// tagged with its name.
        /// </summary>
        private void LocalPlayerButtonPress(LocalPlayerButtonPressTotalEvent eventData)
        {
            if (_metricPlayerStats._buttonPressMetric.ContainsKey(eventData.ButtonType))
            {
                _metricPlayerStats._buttonPressMetric[eventData.ButtonType] += 1;
            }
            else
            {
                _metricPlayerStats._buttonPressMetric.Add(eventData.ButtonType, 1);
            }
            if (ShowButtonPressChallengeMetricsPopUps)
            {
                string message = $"Button: {eventData.ButtonType.ToString()} {_metricPlayerStats._buttonPressMetric[eventData.ButtonType].ToString()}";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }

        /// <summary>
        /// Counts explosion hits per explosion type, later reported under hit_by_explosion with the
        /// type lowercased.
        /// </summary>
        private void LocalPlayerHitByExplosion(LocalPlayerHitByExplosionTotalEvent eventData)
        {
            if (_metricPlayerStats._playerHitByExplosionMetric.ContainsKey(eventData.explosionType))
            {
                _metricPlayerStats._playerHitByExplosionMetric[eventData.explosionType] += 1;
            }
            else
            {
                _metricPlayerStats._playerHitByExplosionMetric.Add(eventData.explosionType, 1);
            }
            if (ShowHitByExplosionChallengeMetricsPopUps)
            {
                string message = $"Explosion: {eventData.explosionType} {_metricPlayerStats._playerHitByExplosionMetric[eventData.explosionType]}";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }

        /// <summary>
        /// The key pairs carry type with action state. Tuple compares by value, so events with the
        /// same pair share one counter, and the report tags each pair separately.
        /// </summary>
        private void LocalPlayerEnterWormhole(LocalPlayerEnterWormholeEvent eventData)
        {
            Tuple<CarryType, PlayerActionStateType> key = new Tuple<CarryType, PlayerActionStateType>(eventData.carryType, eventData.playerActionStateType);
            if (_metricPlayerStats._wormholeStateMetric.ContainsKey(key))
            {
                _metricPlayerStats._wormholeStateMetric[key] += 1;
            }
            else
            {
                _metricPlayerStats._wormholeStateMetric.Add(key, 1);
            }
            if (ShowEnterWormholeChallengeVisuals)
            {
                string message = $"Wormhole: {eventData.carryType} {eventData.playerActionStateType} {_metricPlayerStats._wormholeStateMetric[key]}";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }

        /// <summary>
        /// Slide totals accumulate like fall totals and are reported as distance_slid and
        /// player_slide_time.
        /// </summary>
        private void LocalPlayerSlide(LocalPlayerSlideEvent eventData)
        {
            _metricPlayerStats._slideTime += eventData.seconds;
            _metricPlayerStats._slideDistance += eventData.distance;
            if (ShowSlideChallengeVisuals)
            {
                string message = $"Slide: {_metricPlayerStats._slideTime:F2}s {_metricPlayerStats._slideDistance:F2}km";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }
        
        /// <summary>
        /// Each event counts one stolen tail; nothing from the event itself is read.
        /// </summary>
        private void LocalPlayerTailStolen(LocalPlayerTailStolenTotalEvent eventData)
        {
            _metricPlayerStats._playerTailStolenCount++;
            if (ShowTailStolenChallengeMetricsPopUps)
            {
                string message = $"Tails: {_metricPlayerStats._playerTailStolenCount.ToString()}";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }
        
        /// <summary>
        /// Each event counts one infection; nothing from the event itself is read.
        /// </summary>
        private void LocalPlayerInfected(LocalPlayerInfectedTotalEvent eventData)
        {
            _metricPlayerStats._playersInfectedCount++;
            if (ShowInfectedChallengeMetricsPopUps)
            {
                string message = $"Infected: {_metricPlayerStats._playersInfectedCount.ToString()}";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }
        
        /// <summary>
        /// Invisible time accumulates as an unrounded sum and is rounded to a whole number only in
        /// the report.
        /// </summary>
        private void LocalPlayerInvisible(LocalPlayerInvisibleTotalEvent eventData)
        {
            _metricPlayerStats._timeInvisible += eventData.seconds;
            if (ShowInvisibleChallengeMetricsPopUps)
            {
                string message = $"Invis: {_metricPlayerStats._timeInvisible.ToString()}s";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }

        /// <summary>
        /// Moving and sliding top-speed events share one counter dictionary keyed by action state,
        /// so they are reported as separate player_reach_terminal_velocity entries.
        /// </summary>
        private void LocalPlayerHitTopSpeed(LocalPlayerHitTopSpeedEvent eventData)
        {
            HandleTopSpeedEvent(PlayerActionStateType.Moving);
        }
        private void LocalPlayerSlideMaxSpeed(LocalPlayerSlideTopSpeedEvent eventData)
        {
            HandleTopSpeedEvent(PlayerActionStateType.Sliding);
        }

        /// <summary>
        /// The first hit for a state inserts 1 and later hits add 1.
        /// </summary>
        private void HandleTopSpeedEvent(PlayerActionStateType playerActionState)
        {
            if (_metricPlayerStats._hitTopSpeedMetric.ContainsKey(playerActionState))
            {
                _metricPlayerStats._hitTopSpeedMetric[playerActionState] += 1;
            }
            else
            {
                _metricPlayerStats._hitTopSpeedMetric.Add(playerActionState, 1);
            }
            if (ShowReachTopSpeedVisuals)
            {
                string message = $"TopSpeed: {playerActionState} {_metricPlayerStats._hitTopSpeedMetric[playerActionState].ToString()}";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }
       
        /// <summary>
        /// Only grabs where both characters exist are counted. A grab of a player on another team
        /// increments both the general and the other-team counter.
        /// </summary>
        private void LocalPlayerGrab(OnLocalPlayerGrab localPlayerGrabEvent)
        {
            FallGuysCharacterController self = localPlayerGrabEvent.Self;
            FallGuysCharacterController target = localPlayerGrabEvent.Target;

            if (self != null && target != null)
            {
                _metricPlayerStats._playerGrabbedCount++;

                if (self.TeamID != target.TeamID)
                {
                    _metricPlayerStats._playerGrabbedOtherTeamCount++;

                    if (ShowGrabOtherTeamChallengeMetricsPopUps)
                    {
                        string message = $"Grab Other Team: {_metricPlayerStats._playerGrabbedOtherTeamCount.ToString()}";
                        Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
                    }
                }

                //Check whether the grabbed player is grabbing us back (a hug)
                MotorFunctionPlayerGrab grabFunction = target.MotorAgent.GetMotorFunction<MotorFunctionPlayerGrab>();
                // If the target is already grabbing the local character, the grab is a hug. The
                // target's own grab function is inspected, so this branch catches the case where
                // the local player grabs second.
                if (grabFunction.grabTarget.TargetGameObject != null)
                {
                    // The controller on the grab target's object is compared to the grabber by
                    // reference.
                    bool isGrabberLocal = grabFunction.grabTarget.TargetGameObject.GetComponent<FallGuysCharacterController>() == self;

                    if (isGrabberLocal)
                    {
                        _metricPlayerStats._playerHuggedCount++;
                        Broadcaster.Instance.Broadcast(new ClientMetricsPlayerHuggedEvent());
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the hug check for when a remote player grabs the local one: it is a hug if the
        /// local player's own grab target is that remote player. Between the two handlers, a mutual
        /// grab is counted by whichever one runs for the second grab.
        /// </summary>
        private void RemotePlayerGrabLocal(OnRemotePlayerGrabLocal remotePlayerGrabLocalEvent)
        {
            // Without an initialized local player there is no grab function to inspect, so the
            // event is ignored.
            if (_currentLocalPlayer == null)
                return;

            //Check if the grab is a hug
            MotorFunctionPlayerGrab grabFunction = _currentLocalPlayer.MotorAgent.GetMotorFunction<MotorFunctionPlayerGrab>();
            if (grabFunction.grabTarget.TargetGameObject != null)
            {
                bool isGrabberLocal = grabFunction.grabTarget.TargetGameObject.GetComponent<FallGuysCharacterController>() == remotePlayerGrabLocalEvent.RemotePlayer;
                
                if (isGrabberLocal)
                {
                    _metricPlayerStats._playerHuggedCount++;
                    Broadcaster.Instance.Broadcast(new ClientMetricsPlayerHuggedEvent());
                }
            }
        }
            
        /// <summary>
        /// Counts hits per collision-type string; the indexer assignment inserts the first count of
        /// 1.
        /// </summary>
        private void OnLocalPlayerCollisionMetric(OnLocalPlayerCollisionMetric evt)
        {
            if (_metricPlayerStats._playerHitMetric.ContainsKey(evt.CollisionType))
            {
                _metricPlayerStats._playerHitMetric[evt.CollisionType] += 1;
            }
            else
            {
                _metricPlayerStats._playerHitMetric[evt.CollisionType] = 1;
            }

            if (ShowHitByChallengePopUps)
            {
                string message = $"Hit: {evt.CollisionType} {_metricPlayerStats._playerHitMetric[evt.CollisionType]}";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }

        /// <summary>
        /// Adds the event's Count rather than 1, so one event can record several items of a named
        /// collectable.
        /// </summary>
        private void OnCollectableCollectedEvent(CollectableCollectedEvent evt)
        {
            if (_metricPlayerStats._collectables.ContainsKey(evt.Name))
            {
                _metricPlayerStats._collectables[evt.Name] += evt.Count;
            }
            else
            {
                _metricPlayerStats._collectables.Add(evt.Name,evt.Count);
            }
        }
        
        /// <summary>
        /// Only the latest carry type is kept; any value other than None produces a single
        /// player_qualified_carrying value of 1 in the report.
        /// </summary>
        private void OnPlayerQualifiedCarrying(OnPlayerQualifiedCarrying evt)
        {
            _metricPlayerStats._qualifiedCarryType = evt.carryType;
        }

        /// <summary>
        /// This and the handlers below overwrite rather than add, so each field holds the last
        /// value received before the round's collection is built.
        /// </summary>
        private void OnPlayerFellInSlime(OnPlayerFellInSlime evt)
        {
            _metricPlayerStats._fellInSlime = evt.fellInSlime;
        }

        private void HandlePlayerRespawnCount(HandlePlayerRespawnCount evt)
        {
            _metricPlayerStats._playerRespawnCount = evt.playerRespawnCount;
        }

        private void OnPlayerQualify(OnPlayerQualify evt)
        {
            _metricPlayerStats._qualifyTime = evt.qualifyTime;
        }

        private void HandlePlayerTeamGoalsScored(HandlePlayerTeamGoalsScored evt)
        {
            _metricPlayerStats._teamGoalsScored = evt.teamGoalsScored;
        }

        private void HandlePlayerHoopsDivedThrough(HandlePlayerHoopsDivedThrough evt)
        {
            _metricPlayerStats._hoopsDivedThrough = evt.hoopsDivedThrough;
        }

        private void HandlePlayerTimeSurvived(HandlePlayerTimeSurvived evt)
        {
            _metricPlayerStats._timeSurvived = evt.timeSurvived;
        }

        private void HandlePlayerManualRestartCount(HandlePlayerManualRestartCount evt)
        {
            _metricPlayerStats._playerManualRestartCount = evt.restartCount;
        }

        /// <summary>
        /// Overwrites the recorded time; the report includes time_attack_time only when this is
        /// zero or more.
        /// </summary>
        private void OnTimeAttackRegisterTime(TimeAttackRegisterTimeEvent evt)
        {
            _metricPlayerStats._timeAttackTime = evt.TimeAttackTime;
        }

        /// <summary>
        /// Counts collected time-attack items per difficulty, each difficulty becoming its own
        /// tagged time_attack_collected value.
        /// </summary>
        private void OnTimeAttackItemCollected(TimeAttackLocalItemCollectedEvent evt)
        {
            if (_metricPlayerStats._timeAttackItemCollectedMetric.ContainsKey(evt.Difficulty))
            {
                _metricPlayerStats._timeAttackItemCollectedMetric[evt.Difficulty] += 1;
            }
            else
            {
                _metricPlayerStats._timeAttackItemCollectedMetric.Add(evt.Difficulty, 1);
            }
            if (ShowTimeAttackChallengeVisuals)
            {
                string message = $"TA Item: {evt.Difficulty} {_metricPlayerStats._timeAttackItemCollectedMetric[evt.Difficulty]}";
                Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
            }
        }

        /// <summary>
        /// Solo scores arrive for every player, so the id must be valid and equal the local
        /// player's network id. The null-conditional chain gives null when the game state or its
        /// player manager is missing, and then nothing is stored. An unchanged score is skipped,
        /// which also avoids repeating the pop-up.
        /// </summary>
        private void OnSoloScoreUpdated(MIVAREXNetID id, int score)
        {
            NetworkPlayerDataClient localPlayerClient = GlobalGameStateClient.Instance?.ClientPlayerManager?.LocalPlayer_ReadOnly;
            if (_metricPlayerStats._playerRoundSoloScore != score && localPlayerClient != null && id.IsValid() && id == localPlayerClient.objectNetID)
            {
                _metricPlayerStats._playerRoundSoloScore = score;
                if (ShowPlayerRoundSoloScoreVisuals)
                {
                    string message = $"SoloScore: {_metricPlayerStats._playerRoundSoloScore.ToString()}";
                    Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
                }
            }
        }
        
        /// <summary>
        /// Keeps only nonzero scores for the local player's team, so a later zero update cannot
        /// wipe an earlier score; team 2 scoring 5 and then 0 keeps 5.
        /// </summary>
        private void OnTeamScoreUpdated(int teamId, int score)
        {
            if(_currentLocalPlayer != null && score != 0 && _currentLocalPlayer.TeamID == teamId)
            {
                _metricPlayerStats._playerRoundTeamScore = score;
                if (ShowPlayerRoundTeamScoreVisuals)
                {
                    string message = $"TeamScore: {_metricPlayerStats._playerRoundTeamScore.ToString()}";
                    Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent(message, null));
                }
            }
        }

        /// <summary>
        /// Final-round fallback: when nothing has been sent or is in flight and at least one
        /// collection is non-empty, the last round ending starts the send.
        /// </summary>
        private void OnRoundOver(GlobalGameStateClient.OnRoundOver evt)
        {
            if (!_metricsReportIsInProgress && !_metricsReported && evt.WasFinalRound && ShouldSendMetrics())
            {
                SendMetrics();
            }
        }
        
        // At the end of a game round, stats gathered client-side are collected and sent over Catapult metrics so that they can be tracked
        private void OnCompleteEpisodeReceived(CompleteEpisodeReceivedBeforeMetricsEvent originalCompleteEpisodeReceivedEvent)
        {
            // Set before either branch so the processed event, now or from the timeout, reports
            // that the episode arrived.
            _completedEpisodeReceived = true;
            // If metrics are already reported, listeners may continue at once. Otherwise the
            // timeout gives the last round's stats time to arrive and be sent first.
            if (_metricsReported)
            {
                Broadcaster.Instance.Broadcast(new ClientMetricsProcessedEvent(true, _completedEpisodeReceived));
            }
            else {
                // Wait for last round stats to be received. Do not wait indefinitely though.
                _delayToReportCompletedEpisodeReceive = StartCoroutine(ReportMetricsProcessedAfterTimeout());
            }
        }

        // Metrics processed event reporting has to wait for last round's stats, or a timeout
        private IEnumerator ReportMetricsProcessedAfterTimeout()
        {
            // Seven seconds. A successful send stops this coroutine, so the lines below run only
            // if no success stopped it in time.
            yield return CoroutineUtils.WaitForSeconds.Get(7.0f);
            Debug.LogWarning("Showing rewards without last round stats");
            // Marking reported here blocks any new send, and a later successful send only logs a
            // warning instead of broadcasting a second processed event.
            _metricsReported = true;
            Broadcaster.Instance.Broadcast(new ClientMetricsProcessedEvent(true, _completedEpisodeReceived));
            _delayToReportCompletedEpisodeReceive = null;
        }

        /// <summary>
        /// Stats arriving after a send has started or finished are only logged, so collections are
        /// not rebuilt or resent.
        /// </summary>
        private void OnClientGameSessionStats(ClientGameSession.ClientGameSessionStatsEvent gameSessionStatsEvent)
        {
            if (_metricsReported || _metricsReportIsInProgress)
            {
                Debug.Log("GameSession stats reported or in progress");
            }
            else
            {
                ReportEndOfRoundMetrics(gameSessionStatsEvent.SessionStats, gameSessionStatsEvent.WasSuccessful);
            }
        }
        
        /// <summary>
        /// Builds the collection for the round just played from the running totals and the
        /// session's StatTracker, appends it, then may send the whole batch.
        /// </summary>
        private void ReportEndOfRoundMetrics(StatTracker sessionStats, bool wasSuccessful)
        {
            // Any permission other than Host returns with nothing recorded.
            if (_gamePermission != GamePermission.Host)
            {
                return;
            }

            // Falls back to the previous options when the current ones are not initialised, so the
            // round can still be described.
            NetworkGameOptions gameOptions = NetworkGameData.currentGameOptions_.IsInitialised ? NetworkGameData.currentGameOptions_ : NetworkGameData.previousGameOptions_;

            // Rejects a second report for the same round. With RoundIndex 1 and no collections, 1
            // differs from 0, so a collection is built and Count becomes 1. Another stats event
            // for that round then finds 1 equal to 1 and is dropped.
            if (gameOptions.RoundIndex == _metricUpdateCollections.Count)
            {
                return;
            }

            // Dimensions describe the round as string key-value pairs; values carry the numeric
            // stats.
            MetricUpdateCollection metricUpdateCollection = new MetricUpdateCollection()
            {
                MetricUpdateDimensions = new Dictionary<string, string>(),
                MetricUpdateValues = new List<MetricValueDto>()
            };

            // Level dimensions come from the CMS round table; a missing round only logs, and the
            // collection is still built without them.
            if (CMSLoader.Instance.CMSData.Rounds.TryGetValue(gameOptions._roundID, out Round currentRound))
            {
                metricUpdateCollection.AddDimension("level_archetype", currentRound.Archetype.Id);
                metricUpdateCollection.AddDimension("level_id", currentRound.Id);
                // Tag ids are joined with commas, so tags "a" and "b" become "a,b"; a null or
                // empty tag list adds no dimension.
                if (!currentRound.Tags.IsNullOrEmpty())
                {
                    IEnumerable<string> tagIds = currentRound.Tags.Select(x => x.Id);
                    metricUpdateCollection.AddDimension("level_tags", String.Join(",", tagIds));
                }
            }
            else
            {
                Debug.LogWarning("ReportEndOfRoundMetrics : Could not find Round in CMS data with ID = " + NetworkGameData.currentGameOptions_._roundID);
            }

            // Sent as RoundIndex minus one, so RoundIndex 1 is reported as "0".
            metricUpdateCollection.AddDimension("round_index", (gameOptions.RoundIndex - 1).ToString());
            metricUpdateCollection.AddDimension("round_qualified", wasSuccessful ? "true" : "false");
            metricUpdateCollection.AddDimension("is_final_round", gameOptions.IsFinalRound ? "true" : "false");
            // With no selected show, show_id is sent as an empty string rather than being left
            // out.
            string showId = GlobalGameStateClient.Instance.SelectedShow != null ? GlobalGameStateClient.Instance.SelectedShow.Id : string.Empty;
            metricUpdateCollection.AddDimension("show_id", showId);
            metricUpdateCollection.AddDimension("is_private_lobby", !string.IsNullOrEmpty(AnalyticsUtilsClient.GetPrivateLobbyId()) ? "true" : "false");
            metricUpdateCollection.AddDimension("is_in_party", PartyStateManager.Instance.IsInParty() ? "true" : "false");
            metricUpdateCollection.AddDimension("overtime", gameOptions.OvertimeAmount.ToString());
            // A team id of -1 leaves team_id out.
            if (ClientGameManager.LocalPlayerTeamId != -1)
            {
                metricUpdateCollection.AddDimension("team_id", CustomisationManager.Instance.GetTeamNameMetricId(ClientGameManager.LocalPlayerTeamId));
            }
            // Each costume dimension reads ItemId through a null-conditional, so a missing option
            // passes null to AddDimension.
            if (_playerProfile?.CustomisationSelections != null)
            {
                metricUpdateCollection.AddDimension("costume_faceplate",                     _playerProfile.CustomisationSelections.FaceplateOption?.ItemId);
                metricUpdateCollection.AddDimension("costume_upper",                         _playerProfile.CustomisationSelections.CostumeTopOption?.ItemId);
                metricUpdateCollection.AddDimension("costume_lower",                         _playerProfile.CustomisationSelections.CostumeBottomOption?.ItemId);
                metricUpdateCollection.AddDimension("costume_pattern",                       _playerProfile.CustomisationSelections.PatternOption?.ItemId);
                metricUpdateCollection.AddDimension("costume_colour_schema",                 _playerProfile.CustomisationSelections.ColourOption?.ItemId);
            }
            metricUpdateCollection.AddDimension("is_in_squad", ClientSquadManager.Instance.IsLocalSquadValid ? "true" : "false");
            metricUpdateCollection.AddDimension("fell_in_slime", _metricPlayerStats._fellInSlime ? "true" : "false");
            metricUpdateCollection.AddDimension("player_respawn_count", _metricPlayerStats._playerRespawnCount.ToString());
            metricUpdateCollection.AddDimension("qualify_time", _metricPlayerStats._qualifyTime.ToString());
            metricUpdateCollection.AddDimension("team_goals_scored", _metricPlayerStats._teamGoalsScored.ToString());
            metricUpdateCollection.AddDimension("hoops_dived_through", _metricPlayerStats._hoopsDivedThrough.ToString());
            metricUpdateCollection.AddDimension("time_survived", _metricPlayerStats._timeSurvived.ToString());
            metricUpdateCollection.AddDimension("player_manual_restarts", _metricPlayerStats._playerManualRestartCount.ToString());
            // A negative time leaves time_attack_time out; 0 or more is sent.
            if (_metricPlayerStats._timeAttackTime >= 0)
            {
                metricUpdateCollection.AddDimension("time_attack_time", _metricPlayerStats._timeAttackTime.ToString());
            }

            // Float totals are rounded with Mathf.RoundToInt, which sends halves to the even
            // neighbour: 2.5 becomes 2 and 3.5 becomes 4.
            metricUpdateCollection.AddValue("distance_fallen", Mathf.RoundToInt(_metricPlayerStats._fallDistance), null);
            metricUpdateCollection.AddValue("player_air_time", Mathf.RoundToInt(_metricPlayerStats._fallTime), null);
            metricUpdateCollection.AddValue("distance_run", Mathf.RoundToInt(_metricPlayerStats._moveDistance), null);
            metricUpdateCollection.AddValue("player_run_time", Mathf.RoundToInt(_metricPlayerStats._moveTime), null);
            metricUpdateCollection.AddValue("distance_dived", Mathf.RoundToInt(_metricPlayerStats._diveDistance), null);
            metricUpdateCollection.AddValue("player_dive_time", Mathf.RoundToInt(_metricPlayerStats._diveTime), null);
            // These five counts come from the session's StatTracker, keyed by event type, rather
            // than from the totals kept in this component.
            metricUpdateCollection.AddValue("player_bumped", sessionStats.GetStat<LocalPlayerBumpedEvent>(), null);
            metricUpdateCollection.AddValue("player_fell", sessionStats.GetStat<MotorFunctionRagdollStateStunned.LocalPlayerStunnedEvent>(), null);
            metricUpdateCollection.AddValue("player_dived", sessionStats.GetStat<OnLocalPlayerDived>(), null);
            metricUpdateCollection.AddValue("player_emoted", sessionStats.GetStat<OnLocalPlayerEmote>(), null);
            metricUpdateCollection.AddValue("player_jumped", sessionStats.GetStat<OnLocalPlayerJumped>(), null);
            metricUpdateCollection.AddValue("player_grabbed", _metricPlayerStats._playerGrabbedCount, null);
            metricUpdateCollection.AddValue("player_hugged", _metricPlayerStats._playerHuggedCount, null);
            metricUpdateCollection.AddValue("tails_stolen", _metricPlayerStats._playerTailStolenCount, null);
            metricUpdateCollection.AddValue("players_infected", _metricPlayerStats._playersInfectedCount, null);
            metricUpdateCollection.AddValue("time_invisible", Mathf.RoundToInt(_metricPlayerStats._timeInvisible), null);
            metricUpdateCollection.AddValue("player_grabbed_other_team", _metricPlayerStats._playerGrabbedOtherTeamCount, null);

            metricUpdateCollection.AddValue("distance_slid", Mathf.RoundToInt(_metricPlayerStats._slideDistance), null);
            metricUpdateCollection.AddValue("player_slide_time", Mathf.RoundToInt(_metricPlayerStats._slideTime), null);

            // Each dictionary below emits one value per key, with the key placed in that value's
            // own dimensions; an empty dictionary emits nothing.
            foreach (var metric in _metricPlayerStats._hitTopSpeedMetric)
            {
                metricUpdateCollection.AddValue("player_reach_terminal_velocity", metric.Value, new Dictionary<string, string>
                    {
                        {"player_action_state", metric.Key.ToString()}
                    });
            }

            foreach (var metric in _metricPlayerStats._buttonPressMetric)
            {
                metricUpdateCollection.AddValue("button_pressed", metric.Value, new Dictionary<string, string>
                {
                    {"button_type", metric.Key.ToString()},
                    
                });
            }
            
            foreach (var metric in _metricPlayerStats._timeAttackItemCollectedMetric)
            {
                metricUpdateCollection.AddValue("time_attack_collected", metric.Value, new Dictionary<string, string>
                {
                    {"time_attack_items", metric.Key.ToString()},
                    
                });
            }
            
            // Carry types are lowercased in their tag, while action states keep their ToString
            // casing.
            foreach (var metric in _metricPlayerStats._carryTimes)
            {
                metricUpdateCollection.AddValue("player_carried", Mathf.RoundToInt(metric.Value), new Dictionary<string, string>
                {
                    {"carry_type", metric.Key.ToString().ToLower()},
                    
                });
            }
            
            foreach (var metric in _metricPlayerStats._carryDistances)
            {
                metricUpdateCollection.AddValue("distance_carried_object", Mathf.RoundToInt(metric.Value), new Dictionary<string, string>
                {
                    {"carry_type", metric.Key.ToString().ToLower()},
                    
                });
            }
            
            foreach (var metric in _metricPlayerStats._carryThrows)
            {
                metricUpdateCollection.AddValue("throw_carry_object", metric.Value, new Dictionary<string, string>
                {
                    {"carry_type", metric.Key.ToString().ToLower()},
                    
                });
            }

            // Collision types are already strings, so only ToLower is applied.
            foreach (var metric in _metricPlayerStats._playerHitMetric)
            {
                metricUpdateCollection.AddValue("player_hit", metric.Value, new Dictionary<string, string>
                {
                    {"collision_type", metric.Key.ToLower()}
                });
            }
            
            foreach (var metric in _metricPlayerStats._playerHitByExplosionMetric)
            {
                metricUpdateCollection.AddValue("hit_by_explosion", metric.Value, new Dictionary<string, string>
                {
                    {"explosion_type", metric.Key.ToString().ToLower()}
                });
            }
            
            foreach (var metric in _metricPlayerStats._wormholeStateMetric)
            {
                metricUpdateCollection.AddValue("player_enters_wormhole", metric.Value, new Dictionary<string, string>
                {
                    {"carry_type", metric.Key.Item1.ToString().ToLower()},
                    {"player_action_state", metric.Key.Item2.ToString()},
                });
            }
            
            foreach (var metric in _metricPlayerStats._collectables)
            {
                metricUpdateCollection.AddValue("player_collected", metric.Value, new Dictionary<string, string>
                {
                    {"collectable_type", metric.Key.ToLower()}
                });
            }

            // None is the marker for not qualifying while carrying.
            if (_metricPlayerStats._qualifiedCarryType != CarryType.None)
            {
                metricUpdateCollection.AddValue("player_qualified_carrying", 1, new Dictionary<string, string>
                {
                    {"carry_type", _metricPlayerStats._qualifiedCarryType.ToString().ToLower()}
                });
            }
            
            // Scores are emitted only when positive, so a round without scoring adds no score
            // values.
            if (_metricPlayerStats._playerRoundSoloScore > 0)
            {
                metricUpdateCollection.AddValue("player_round_solo_score", _metricPlayerStats._playerRoundSoloScore, null);
            }
            if (_metricPlayerStats._playerRoundTeamScore > 0)
            {
                metricUpdateCollection.AddValue("player_round_team_score", _metricPlayerStats._playerRoundTeamScore, null);
            }

            // Appending before the send check puts this round into the batch that may go out just
            // below.
            _metricUpdateCollections.Add(metricUpdateCollection);
            
            // A loss or a final round sends; a qualified non-final round only stores its
            // collection so it goes out with later ones.
            if ((!wasSuccessful || gameOptions.IsFinalRound) && ShouldSendMetrics())
            {
                SendMetrics();
            }
        }
        
        /// <summary>
        /// True when any collection has at least one value or dimension; an empty list gives false.
        /// </summary>
        private bool ShouldSendMetrics()
        {
            bool shouldSendMetrics = false;
            
            if (_metricUpdateCollections.Count > 0)
            {
                //Check the metrics we have are not all empty before asking catapult to send them
                foreach (MetricUpdateCollection metricUpdate in _metricUpdateCollections)
                {
                    if (metricUpdate.MetricUpdateValues.Count + metricUpdate.MetricUpdateDimensions.Count > 0)
                    {
                        shouldSendMetrics = true;
                    }
                }
            }

            return shouldSendMetrics;
        }
        
        /// <summary>
        /// Sends the whole accumulated list in one request. The in-progress flag goes up before
        /// subscribing, so events arriving meanwhile do not start another send.
        /// </summary>
        private void SendMetrics()
        {
            var metricsService = BrisaRa.CatapultServices.CatapultServices.Instance.MetricsService;
            _metricsReportIsInProgress = true;
            metricsService.LogMetricUpdate(_metricUpdateCollections).Subscribe(_ => HandleLogMetricUpdate(), error => HandleMetricUpdateRequestFailed(error));
        }
        
        /// <summary>
        /// Stops the pending timeout so it cannot broadcast a second processed event. If the
        /// timeout already fired, this success only logs.
        /// </summary>
        private void HandleLogMetricUpdate()
        {
            _metricsReportIsInProgress = false;
            if (_delayToReportCompletedEpisodeReceive != null)
            {
                StopCoroutine(_delayToReportCompletedEpisodeReceive);
                _delayToReportCompletedEpisodeReceive = null;
            }
            if (_metricsReported)
            {
                Debug.LogWarning("Completed Episode will be used without last round metrics");
            }
            else
            {
                _metricsReported = true;
                Broadcaster.Instance.Broadcast(new ClientMetricsProcessedEvent(true, _completedEpisodeReceived));
            }
        }
        
        /// <summary>
        /// A failed request still ends reporting: it is marked reported so nothing resends, and
        /// listeners get a processed event carrying false.
        /// </summary>
        private void HandleMetricUpdateRequestFailed(Exception error)
        {
            _metricsReportIsInProgress = false;
            Debug.LogWarning("MetricUpdateRequestFailed");
            FGReporting.SendReportForFailedRequest("LogMetricUpdate", error);
            _metricsReported = true;
            Broadcaster.Instance.Broadcast(new ClientMetricsProcessedEvent(false, _completedEpisodeReceived));
        }
    }
}
