/*
 * Tracks the client's view of a game session. It derives two simulation clocks from network time
 * estimators that are fed server timestamps and round-trip times, and advances them per frame and
 * per fixed step only in certain session states. It also raises OnCountdownChanged whenever the
 * whole seconds left in the countdown change. Local player actions are counted in a stat tracker
 * from construction until Results, and those stats are broadcast with the local player's success
 * when the server ends the round. The owner calls UpdateClientGameSession each frame and
 * FixedUpdateState each fixed step, and state changes go through the base GameSession.
 */
using Events;
using FG.Common;
using FG.Common.AnalyticsEventTimeTracker;
using FG.Common.Character.MotorSystem;
using BrisaRa.UI;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using static FG.Common.GameMessageServerEndRound;

namespace BrisaRa
{
    public partial class ClientGameSession : GameSession
    {
        /// <summary>
        /// Per-player outcome built from one server progress entry; WasSuccessful is true only for
        /// Victorious, and every other progress state reads false.
        /// </summary>
        public struct PlayerSessionResult
        {
            public uint RemotePlayerId;
            public bool WasSuccessful;
            public static PlayerSessionResult From(PerPlayerProgressState playerProgressState)
            {
                return new PlayerSessionResult
                {
                    RemotePlayerId = playerProgressState.remotePlayerId,
                    WasSuccessful = playerProgressState.progressState == PlayerProgressState.Victorious
                };
            }
        }

        /// <summary>
        /// Broadcast by ReportPlayerStats, carrying the session's stat tracker and whether the
        /// first local player won.
        /// </summary>
        public struct ClientGameSessionStatsEvent : Events.IEvent
        {
            public StatTracker SessionStats;
            public bool WasSuccessful;
        }

        /// <summary>
        /// Round time is only meaningful up to GameOver; the cast compares enum order, so
        /// any state declared after GameOver reads 0.
        /// </summary>
        public override float SimulationTimeRound { get => (int)CurrentSessionState <= (int)SessionState.GameOver ? _networkTimeManager.EstimatedRemoteTimeNow : 0f; }
        /// <summary>
        /// Frame clock; reads 0 unless IsGamePlaying or IsGameOver holds, so callers outside those
        /// states get no simulation time.
        /// </summary>
        public override float SimulationTime { get => IsGamePlaying || IsGameOver ? _networkTimeManager.SmoothedExtrapolatedRemoteTime : 0f; }
        public float SimulationDeltaTime { get => _networkTimeManager.SmoothedExtrapolatedRemoteTimeStep; }
        /// <summary>
        /// Same gating as SimulationTime, but read from the fixed-step estimator, which only
        /// FixedUpdateState advances.
        /// </summary>
        public override float SimulationFixedTime { get => IsGamePlaying || IsGameOver ? _networkFixedTimeManager.SmoothedExtrapolatedRemoteTime : 0f; }
        public float SimulationFixedDeltaTime { get => _networkFixedTimeManager.SmoothedExtrapolatedRemoteTimeStep; }

        public event Action<int> OnCountdownChanged;

        /// <summary>
        /// Starts at infinity so that the first Countdown update always sees a different whole
        /// second and fires OnCountdownChanged.
        /// </summary>
        private float _lastCountdownTime = float.PositiveInfinity;

        /// <summary>
        /// Two separate estimators, one for the frame clock and one for the fixed clock; both get
        /// every round-trip sample but each gets its own remote timestamp.
        /// </summary>
        private readonly NetworkTimeManager _networkTimeManager = new NetworkTimeManager(-5f);
        private readonly NetworkTimeManager _networkFixedTimeManager = new NetworkTimeManager(0);

        private TimeMonitor _timeMonitor;
        /// <summary>
        /// Counts local player events from construction onward; its subscriptions are dropped once
        /// the session reaches Results.
        /// </summary>
        private StatTracker _sessionStatTracker = new StatTracker();
        private readonly List<EventSystem.Handle> _statTrackerEventHandles = new List<EventSystem.Handle>();

        public ClientGameSession(SpawnedComponentTracker<Animator> spawnedComponentTracker, SpawnedComponentTracker<MotorAgent> motorAgentTracker)
        {
            _animatorComponentTracker = spawnedComponentTracker;
            _motorAgentTracker = motorAgentTracker;
            // Each TrackEvent call returns a handle, and the handle is kept so that
            // HandleSessionStateChanged can deregister it later.
            EventSystem.Handle sessionStatTrackingStunnedHandle = _sessionStatTracker.TrackEvent<FG.Common.Character.MotorFunctionRagdollStateStunned.LocalPlayerStunnedEvent>();
            EventSystem.Handle sessionStatTrackingBumpedHandle = _sessionStatTracker.TrackEvent<FG.Common.Character.LocalPlayerBumpedEvent>();
            EventSystem.Handle sessionStatTrackingEmoteHandle = _sessionStatTracker.TrackEvent<FG.Common.Character.OnLocalPlayerEmote>();
            EventSystem.Handle sessionStatTrackingDiveHandle = _sessionStatTracker.TrackEvent<FG.Common.Character.OnLocalPlayerDived>();
            EventSystem.Handle sessionStatTrackingJumpHandle = _sessionStatTracker.TrackEvent<FG.Common.Character.OnLocalPlayerJumped>();

            _statTrackerEventHandles.Add(sessionStatTrackingStunnedHandle);
            _statTrackerEventHandles.Add(sessionStatTrackingBumpedHandle);
            _statTrackerEventHandles.Add(sessionStatTrackingEmoteHandle);
            _statTrackerEventHandles.Add(sessionStatTrackingDiveHandle);
            _statTrackerEventHandles.Add(sessionStatTrackingJumpHandle);

            InitializeTimeMonitor();
        }

        /// <summary>
        /// Tolerance, allowance and sample count are read once from the CMS global settings;
        /// Running is set only when the state becomes Playing.
        /// </summary>
        void InitializeTimeMonitor()
        {
            float tolerance = CMSGlobalSettings.TimeMonitorFrameDifferenceThreshold;
            float framesAllowedOver = CMSGlobalSettings.TimeMonitorFramesAllowedOver;
            int sampleCount = CMSGlobalSettings.TimeMonitorSampleCount;
            _timeMonitor = new TimeMonitor(tolerance, framesAllowedOver, sampleCount);
        }

        public void UpdateClientGameSession(float deltaTime)
        {
            UpdateState(deltaTime);
        }

        /// <summary>
        /// On Results the stat subscriptions are dropped and the list cleared, so a second
        /// Results change finds nothing to deregister.
        /// </summary>
        protected override void HandleSessionStateChanged(SessionState newState)
        {
            base.HandleSessionStateChanged(newState);

            if (newState == SessionState.Results)
            {
                foreach (EventSystem.Handle handle in _statTrackerEventHandles)
                {
                    _sessionStatTracker.Deregister(handle);
                }
                _statTrackerEventHandles.Clear();
            }

            if (newState == SessionState.Playing)
            {
                _timeMonitor.Running = true;
                // Runs on every change to Playing and broadcasts the start event along with an
                // analytics flow step.
                ReportStartedPlaying();
            }
        }

        public void ReportStartedPlaying()
        {
            Events.Broadcaster.Instance.Broadcast(new ClientGameSessionStartedPlaying());
            AnalyticsEventTimeTracker.TrackFlowUpdateEvent("show_start_flow", "round_countdown_finished", "in_game_playable", true);
        }

        public void ReportPlayerStats(bool wasSuccessful)
        {
            Events.Broadcaster.Instance.Broadcast(new ClientGameSessionStatsEvent
            {
                SessionStats = _sessionStatTracker,
                WasSuccessful = wasSuccessful
            });
        }

        /// <summary>
        /// Order matters: the state becomes GameOver before the completion event, so
        /// listeners already see the round as over.
        /// </summary>
        public void SwitchToGameOverState(GameMessageServerEndRound msg)
        {
            SetSessionState(SessionState.GameOver);

            Events.Broadcaster.Instance.Broadcast(new ClientGameSessionCompleteEvent());

            // Defaults to false, so a missing per-player list, or no entry for the first local
            // player id, is reported as a loss.
            bool localWasSuccessful = false;
            if (msg.progressStatePerPlayer != null)
            {
                int firstLocalPlayerId = Singleton<GlobalGameStateClient>.Instance.GetFirstLocalPlayerId;
                for (int i = 0; i < msg.progressStatePerPlayer.Count; ++i)
                {
                    if (msg.progressStatePerPlayer[i].remotePlayerId == firstLocalPlayerId)
                    {
                        localWasSuccessful = msg.progressStatePerPlayer[i].progressState == PlayerProgressState.Victorious;
                        break;
                    }
                }
            }

            ReportPlayerStats(localWasSuccessful);

            SetGameSessionPaused(true);
        }

        public void SwitchToResultsState()
        {
            GDbg.assert(!IsInResultsState, "SwitchToResultsState called twice, or at wrong time");

            Debug.Log("[ClientGameSession].SwitchToResultsState, replay is disabled, going to results");

            SetSessionState(SessionState.Results);
        }

        public void HandleNumPlayersAchievingObjective(int numPlayers)
        {
            Debug.Log("[ClientGameSession] NumPlayersAchievingObjective=" + numPlayers);
        }

        public void HandlePlayerObjectiveAchieved(uint playerId)
        {
        }

        /// <summary>
        /// Both estimators receive the same round-trip sample, keeping the frame clock and the
        /// fixed clock fed alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal void RegisterRoundTripTime(float roundTripDurationSeconds)
        {
            _networkTimeManager.RegisterRoundTripTime(roundTripDurationSeconds);
            _networkFixedTimeManager.RegisterRoundTripTime(roundTripDurationSeconds);
        }

        internal void RegisterRemoteTimestamp(Timestamp timestamp, Timestamp timestampFixed)
        {
            _networkTimeManager.RegisterRemoteTimestamp(timestamp);
            _networkFixedTimeManager.RegisterRemoteTimestamp(timestampFixed);
        }

        /// <summary>
        /// Base Update and the time monitor run every frame; simulation time only advances in
        /// Countdown and Playing.
        /// </summary>
        void UpdateState(float deltaTime)
        {
            Update();
            _timeMonitor.Update(deltaTime);
            switch (CurrentSessionState)
            {
                case SessionState.Countdown:
                    _networkTimeManager.UpdateSimulationTime(deltaTime);

                    // Example: 3.4 seconds remaining floors to 3; if the previous frame had 3.9
                    // (also 3) nothing fires, and a later frame at 2.98 floors to 2 and fires with
                    // 2.
                    int roundedCurrentCountdown = Mathf.FloorToInt(StartCountdownTimeRemaining);
                    // Infinity has no meaningful floor, so it maps to int.MaxValue, which no real
                    // countdown value equals.
                    int roundedPrevCountdown = float.IsInfinity(_lastCountdownTime) ? int.MaxValue : Mathf.FloorToInt(_lastCountdownTime);
                    if (roundedCurrentCountdown != roundedPrevCountdown)
                    {
                        OnCountdownChanged?.Invoke(roundedCurrentCountdown);
                    }
                    // Stored on every Countdown frame, even when nothing fired, so the next
                    // comparison is against the latest value.
                    _lastCountdownTime = StartCountdownTimeRemaining;
                    break;
                case SessionState.Playing:
                    _networkTimeManager.UpdateSimulationTime(deltaTime);
                    break;
            }
        }

        public void FixedUpdateState(float fixedDeltaTime)
        {
            FixedUpdate(fixedDeltaTime);
            // Unlike the frame clock, the fixed clock does not advance during Countdown.
            if (CurrentSessionState == SessionState.Playing)
            {
                _networkFixedTimeManager.UpdateSimulationTime(fixedDeltaTime);
            }
        }
    }
}
