/*
 * Drives the kraken level by building a seeded schedule of phases, in which each phase picks rafts
 * to pivot with random rotations and staggered offsets, and then running those phases one after
 * another against simulation time. HandleRandomisation must fill _phaseSchedule before Update
 * runs, because UpdateSchedule reads it. The player count travels through NetSerialise, and
 * NetDeserialise applies starting tile health from it. Server-only code counts the tentacles shown
 * on retracted tiles and defers any whose raft is pivoting until a pivot completes. Client code
 * switches the head's animation, audio and particles between bouncing and searching.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Networking;
using Levels.Obstacles;

namespace Levels.KrakenAttack
{
    public class KrakenAttackManager : GameSystem, ISeededRandomisable, INetworkedSerialisableComponent
    {
        [SerializeField][Header("References")]
        private KrakenAttackRaft[] _rafts;

        [SerializeField]
        private Animator _krakenHeadAnimator;
        [SerializeField]
        private COMMON_MovingPlatform _krakenHeadMover;
        [SerializeField]
        private ParticleSystem _entrancePS;
        [SerializeField]
        private ParticleSystem _searchPS;
        [SerializeField]
        private ParticleSystem _bouncePS;
        [SerializeField]
        private KrakenHeadAudio _krakenHeadAudio;

        [SerializeField][Header("Settings")]
        private KrakenAttackLevelSettings _settings;
        
        /// <summary>
        /// Absolute simulation times for one phase, computed once in CreatePhase, with each time
        /// built on the one before it.
        /// </summary>
        private class Phase
        {
            public RaftData[] RaftData;
            public float PhaseStartTime;
            public float OpeningStartTime;
            public float OpeningEndTime;
            public float ClosingStartTime;
            public float ClosingEndTime;
            public float EndTime;

            public Phase(int raftCount)
            {
                RaftData = new RaftData[raftCount];
            }

            /// <summary>
            /// Returns the raft picked last in this phase, which HandleRandomisation passes to the
            /// next phase so that phase can avoid it. The phase needs at least one raft, since an
            /// empty array has no last element.
            /// </summary>
            public int GetLastRaft()
            {
                return RaftData[^1].RaftIndex; // NOTE: ^ is in Index notation so the '1', means get the single last element from the collection, not a range from the back.
            }
        }

        private struct RaftData
        {
            public int RaftIndex;
            public int RotationIndex;
            /// <summary>
            /// Seconds added to the phase's shared timings for this raft; the first raft always
            /// gets 0.
            /// </summary>
            public float OffsetTime;
        }
        
        public NASType ComponentType => NASType.LevelManager;
        
        /// <summary>
        /// Set once the head's entrance move ends; until then, head visual changes do not start the
        /// bounce or search particles.
        /// </summary>
        private bool _krakenEntered = false;
        private int _playerCount;
        /// <summary>
        /// Index into _phaseSchedule; it advances only when PhaseRoutine finishes.
        /// </summary>
        private int _currentPhaseIndex = 0;
        /// <summary>
        /// Non-null while a phase coroutine runs, which keeps the next phase from starting.
        /// </summary>
        private Coroutine _activePhase = null;
        private Phase[] _phaseSchedule;

        /// <summary>
        /// Server-side tentacle bookkeeping: OnTileRetracted keeps active plus pending below
        /// MaxTentacleCount.
        /// </summary>
        private int _tentaclesActiveCount = 0;
        private int _tentaclesPendingToShowCount = 0;
        /// <summary>
        /// Seeded from UnityEngine.Random rather than from the level's FGRandom, so it is not part
        /// of the seeded schedule; it only shuffles tentacle candidates.
        /// </summary>
        private FGRandom _tentacleRng;
        
        /// <summary>
        /// Only the player count is sent; the receiver rebuilds tile health from it in
        /// NetDeserialise.
        /// </summary>
        public void NetSerialise(NetworkWriter writer)
        {
            writer.Write(_playerCount);
        }

        public void NetDeserialise(NetworkReader reader)
        {
            _playerCount = reader.ReadInt32();
            OnPlayerCountInitialised();
        }
        
        private void Awake()
        {
            _tentacleRng = FGRandom.Create((uint)UnityEngine.Random.Range(int.MinValue, int.MaxValue));
            
            foreach (KrakenAttackRaft raft in _rafts)
            {
                raft.SetSettings(_settings);
            }

            // Effects start stopped so they play only when an entrance, bounce or search triggers
            // them.
            StopAllParticleSystems();
        }

        private void StopAllParticleSystems()
        {
            if (_entrancePS != null)
            {
                _entrancePS.Stop();
            }
            if (_searchPS != null)
            {
                _searchPS.Stop();
            }
            if (_bouncePS != null)
            {
                _bouncePS.Stop();
            }
        }

        private void Start()
        {
            foreach (KrakenAttackRaft raft in _rafts)
            {
                // Every peer listens for pivot completion so head visuals can reset, but only the
                // server listens for tile retraction, because tentacle counts are kept only there.
                raft.OnPivotComplete += OnRaftPivotComplete;

                if (GameState.IsGameServer)
                {
                    foreach (KrakenAttackRetractableTile tile in raft.RetractableTiles)
                    {
                        tile.OnRetractFinished += OnTileRetracted;
                    }
                }
            }

            // If the mover or the entrance effect is missing, _krakenEntered is never set, so the
            // bounce and search particles never play.
            if (GameState.HasGameClient && _krakenHeadMover != null && _entrancePS != null)
            {
                _krakenHeadMover.StateChanged += OnKrakenMoverStateChanged;
                StartCoroutine(PlayEnterVFXOnGameStart());
            }
        }

        private IEnumerator PlayEnterVFXOnGameStart()
        {
            yield return CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);

            _entrancePS.Play(withChildren: true);
            _krakenHeadAudio.PlayAppearingAudio();
        }

        private void OnDestroy()
        {
            // Rafts and tiles are null-checked because they may already be destroyed during
            // teardown.
            foreach (KrakenAttackRaft raft in _rafts)
            {
                if (raft != null)
                {
                    raft.OnPivotComplete -= OnRaftPivotComplete;

                    if (GameState.IsGameServer)
                    {
                        foreach (KrakenAttackRetractableTile tile in raft.RetractableTiles)
                        {
                            if (tile != null)
                            {
                                tile.OnRetractFinished -= OnTileRetracted;
                            }
                        }
                    }
                }
            }
        }

        public void SetupGameParameters(int playerCount)
        {
            _playerCount = playerCount;
        }

        /// <summary>
        /// Builds the whole schedule from the shared generator; rand is passed by ref so the
        /// shuffles and ranges of every phase advance a single stream in order.
        /// </summary>
        public string HandleRandomisation(FGRandom rand)
        {
            var phases = _settings.Phases;
            _phaseSchedule = new Phase[_settings.Phases.Length];

            // This list is reused by all phases and reshuffled in each one, so one phase's order
            // is the input to the next phase's shuffle.
            List<int> raftIndices = new List<int>(_rafts.Length);
            for (int i = 0; i < _rafts.Length; ++i)
            {
                raftIndices.Add(i);
            }

            // Phases are laid back to back: the first starts at InitialDelay and each later one
            // starts at the previous phase's EndTime, so if the first phase ends at 20, the second
            // starts at 20.
            var startTime = _settings.InitialDelay;
            var prevRaft = -1;
            
            // Generate all phases with the correct time and raft pivots
            for (int i = 0; i < phases.Length; ++i)
            {
                _phaseSchedule[i] = CreatePhase(phases[i], ref rand, raftIndices, prevRaft, startTime);
                prevRaft = _phaseSchedule[i].GetLastRaft();
                startTime = _phaseSchedule[i].EndTime;
            }
            
            return "DONE";
        }
        
        private void OnPlayerCountInitialised()
        {
            GDbg.DebugLog($"OnPlayerCountInitialised() --> Player count={_playerCount}   Calculating tiles starting health.");

            // The brackets are checked in order: with bounds 5 and 10, 4 players gives 2, 8 gives
            // 1 and 12 gives 0. If the orange bound is not above the red one, 1 is never chosen.
            int health = _playerCount <= _settings.StartingTileHealth.RedIfNumPlayersOrLess
                ? 2
                : _playerCount <= _settings.StartingTileHealth.OrangeIfNumPlayersOrLess
                    ? 1
                    : 0;
            
            foreach (KrakenAttackRaft raft in _rafts)
            {
                foreach (KrakenAttackRetractableTile tile in raft.RetractableTiles)
                {
                    tile.ChangeHealth(health);
                }
            }
        }

        private Phase CreatePhase(KrakenAttackLevelSettings.PhaseData data, ref FGRandom rand, List<int> indices, int prevRaft, float startTime)
        {
            UnityEngine.Assertions.Assert.IsTrue(indices.Count >= data.RaftsToPivot, $"Trying to pivot {data.RaftsToPivot} rafts when there are {indices.Count} available. Ensure Phase isn't trying to pivot too many rafts and that rafts are assigned correctly.");
            // When the previous raft must be skipped, one spare index is needed for the picks to
            // stay inside the list.
            UnityEngine.Assertions.Assert.IsTrue(data.CanUseLastRaft || prevRaft == -1 || indices.Count > data.RaftsToPivot, $"Trying to pivot {data.RaftsToPivot} rafts when there are {indices.Count} available. Can use last raft: {data.CanUseLastRaft}. Prev Raft: {prevRaft}. Ensure Phase isn't trying to pivot too many rafts and that rafts are assigned correctly.");

            var phase = new Phase(data.RaftsToPivot);
            // Shuffles in place, so the list keeps this order for the following phase.
            rand.Shuffle(indices);

            // Store raft Data
            var offset = 0;
            var accumulatedDelay = 0f;
            for (int i = 0; i < data.RaftsToPivot; ++i)
            {
                // if  the next selected raft is the same as the last one then get a different raft by choosing the next index
                if (indices[i] == prevRaft && !data.CanUseLastRaft)
                {
                    offset++;
                }
                
                int selectedRaftIndex = indices[i + offset];

                phase.RaftData[i].RaftIndex = selectedRaftIndex;
                
                // The rotation is drawn with rand.Range between 0 and the chosen raft's
                // RotationCount.
                var maxRaftRotations = _rafts[selectedRaftIndex].RotationCount;
                phase.RaftData[i].RotationIndex = rand.Range(0, maxRaftRotations);

                // Each raft's offset is the previous raft's offset plus a new random delay. For
                // example, with a delay of 1 each time, the offsets are 0, 1, 2 and 3.
                var offsetDelay = i == 0 ? 0 : accumulatedDelay + rand.Range(data.PivotOffsetRange.x, data.PivotOffsetRange.y);
                phase.RaftData[i].OffsetTime = offsetDelay;
                accumulatedDelay = offsetDelay;
            }
            
            // Calc phase timings
            phase.PhaseStartTime = startTime;
            // With startTime 10, InitialWaitTime 2, opening 1, PivotedWaitTime 4 and closing 1,
            // opening runs from 12 to 13 and closing from 17 to 18.
            phase.OpeningStartTime = startTime + _settings.InitialWaitTime;
            phase.OpeningEndTime = phase.OpeningStartTime + _settings.OpeningTransitionTime;
            phase.ClosingStartTime = phase.OpeningEndTime + _settings.PivotedWaitTime;
            phase.ClosingEndTime = phase.ClosingStartTime + _settings.ClosingTransitionTime;
            
            var endDelay = rand.Range(data.EndDelayRange.x, data.EndDelayRange.y);
            // Adding accumulatedDelay, which is the last raft's offset, leaves room for the latest
            // raft; continuing the example with an offset of 3, EndWaitTime 2 and endDelay 1,
            // EndTime is 18+3+2+1 = 24.
            phase.EndTime = phase.ClosingEndTime + accumulatedDelay + _settings.EndWaitTime + endDelay;
            
            return phase;
        }

        private void Update()
        {
            // The schedule advances only during gameplay, because its times are measured in
            // simulation time.
            if (!GameState.IsGamePlaying)
                return;

            UpdateSchedule();
        }
        
        private void UpdateSchedule()
        {
            // After the last phase ends, the schedule stops.
            if (_currentPhaseIndex >= _phaseSchedule.Length)
                return;
            
            // single active phase for now.
            if (_activePhase != null)
                return;

            // Only supports single active phase for now
            if (_phaseSchedule[_currentPhaseIndex].PhaseStartTime < GameState.SimulationTime)
            {
                // Starts on the first Update after PhaseStartTime passes; times are absolute, so a
                // late start does not shift later phases.
                _activePhase = StartCoroutine(PhaseRoutine());
            }
        }

        private IEnumerator PhaseRoutine()
        {
            // The index advances only at the end of this routine, so the phase stays fixed while
            // the routine runs.
            var phase = _phaseSchedule[_currentPhaseIndex];
            
            // Trigger rafts to pivot
            for (int i = 0; i < phase.RaftData.Length; i++)
            {
                var raftData = phase.RaftData[i];
                var rotationIndex = raftData.RotationIndex;
                var pivotOffset = raftData.OffsetTime;
                var raft = _rafts[raftData.RaftIndex];
                
                // Each raft gets the phase's absolute times plus its own offset and carries out
                // the pivot itself.
                raft.SetPivotData(rotationIndex, pivotOffset, phase.OpeningStartTime, phase.OpeningEndTime, phase.ClosingStartTime, phase.ClosingEndTime);
                
                if (GameState.IsGameServer)
                {
                    // Tentacles on pivoting rafts are hidden, and their count moves from active to
                    // pending, so the total is unchanged and they can reappear on other tiles.
                    int tentaclesHidden = raft.HideAllTentacles();
                    _tentaclesActiveCount -= tentaclesHidden;
                    _tentaclesPendingToShowCount += tentaclesHidden;
                }
            }

            if (GameState.IsGameServer)
            {
                // Pending tentacles are placed right away on rafts that are not pivoting.
                ShowPendingTentacles();
            }

            var krakenHeadVisualsChanged = false;
            // The first raft has offset 0, so its rotation starting switches the head to bouncing
            // once per phase.
            var firstRaft = _rafts[phase.RaftData[0].RaftIndex];

            // Polls every frame until the phase's EndTime; clearing _activePhase afterwards lets
            // UpdateSchedule start the next phase.
            while (phase.EndTime > GameState.SimulationTime)
            {
                // Detect Bouncing Change
                if (!krakenHeadVisualsChanged && firstRaft.RotationHasBegun)
                {
                    SetKrakenHeadVisuals(true);
                    krakenHeadVisualsChanged = true;
                }   
                yield return null;
            }
            
            _activePhase = null;
            _currentPhaseIndex++; // Next phase
        }

        private void ShowPendingTentacles()
        {
            GDbg.assert(GameState.IsGameServer, "This code is running on a client but it was supposed to run on the server only.", this);

            // Candidates are retracted tiles without a visible tentacle on rafts that are not
            // pivoting. If there are fewer candidates than pending tentacles, the remainder stays
            // pending until the next call.
            if (_tentaclesPendingToShowCount > 0)
            {
                List<KrakenAttackRetractableTile> candidates = new List<KrakenAttackRetractableTile>();
                foreach (KrakenAttackRaft raft in _rafts)
                {
                    if (!raft.IsPivotingOrGoingTo)
                    {
                        foreach (KrakenAttackRetractableTile tile in raft.RetractableTiles)
                        {
                            if (tile.IsRetracted && !tile.IsTentacleVisible)
                            {
                                candidates.Add(tile);
                            }
                        }
                    }
                }

                _tentacleRng.Shuffle(candidates);
                foreach (KrakenAttackRetractableTile tile in candidates)
                {
                    tile.InvokeShowTentacleRMI();
                    --_tentaclesPendingToShowCount;
                    ++_tentaclesActiveCount;

                    if (_tentaclesPendingToShowCount == 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only on clients; the animator and audio follow straight away, but particles start
        /// only after the entrance has ended.
        /// </summary>
        private void SetKrakenHeadVisuals(bool bounce)
        {
            if (!GameState.HasGameClient)
                return;
            
            if (_krakenHeadAnimator != null)
            {
                _krakenHeadAnimator.SetBool("Bouncing", bounce);
            }

            if (_krakenHeadAudio != null)
            {
                _krakenHeadAudio.IsBouncing = bounce;
            }

            if (_krakenEntered)
            {
                PlayVFXPS(bounce);
            }
        }

        private void PlayVFXPS(bool bounce)
        {
            // Both systems are needed because one always starts while the other stops.
            GDbg.assert(_bouncePS != null && _searchPS != null, "VFX not assigned. Please assign a Particle System to both Bounce PS and Seach PS.", this);
            if (bounce)
            {
                _bouncePS.Play(withChildren: true);
                _searchPS.Stop();
            }
            else
            {
                _bouncePS.Stop();
                _searchPS.Play(withChildren: true);
            }
        }

        private void OnTileRetracted(KrakenAttackRetractableTile tile)
        {
            GDbg.assert(GameState.IsGameServer, "This code is running on a client but it was supposed to run on the server only.", this);
            
            // The cap covers active and pending tentacles; once it is reached, a newly retracted
            // tile gets no tentacle at all.
            if (_tentaclesActiveCount + _tentaclesPendingToShowCount < _settings.MaxTentacleCount)
            {
                // A tile on a pivoting raft is not shown; its tentacle is counted as pending and
                // placed by the next ShowPendingTentacles, which runs at pivot completion or when
                // a phase starts.
                if (tile.OwningRaft.IsPivotingOrGoingTo)
                {
                    ++_tentaclesPendingToShowCount;
                }
                else
                {
                    tile.InvokeShowTentacleRMI();
                    ++_tentaclesActiveCount;
                }
            }
        }

        /// <summary>
        /// Runs for every raft's pivot, so the head stops bouncing as soon as any raft completes,
        /// and pending tentacles can use rafts that are now free.
        /// </summary>
        private void OnRaftPivotComplete(KrakenAttackRaft raft)
        {
            if (GameState.IsGameServer)
            {
                ShowPendingTentacles();
            }

            SetKrakenHeadVisuals(false);
        }

        private void OnKrakenMoverStateChanged(COMMON_MovingPlatform.PlatformState prevState, COMMON_MovingPlatform.PlatformState newState)
        {
           // When the entrance finishes, the kraken switches to bouncing or searching depending on
           // whether a phase is running, then unsubscribes so this runs once.
           if (newState == COMMON_MovingPlatform.PlatformState.Ended)
            {
                _entrancePS.Stop();
                PlayVFXPS(_activePhase != null);
                _krakenEntered = true;

                _krakenHeadMover.StateChanged -= OnKrakenMoverStateChanged;
            }
        }
    }
}
