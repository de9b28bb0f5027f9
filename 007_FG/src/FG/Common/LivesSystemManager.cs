/*
 * Tracks how many lives each player has in rounds whose rules enable a lives system, either per
 * player or as one pool shared by a whole squad. Once gameplay starts, the manager reads the
 * round's lives rules from CMS data, creates a lives record for each player or squad and
 * broadcasts an event so each character's lives icons are spawned. Lives changes arrive through a
 * remote method that stores the new count and invincibility end time, plays the invincibility
 * effect on clients and broadcasts a lives-changed event for the player or for every squad member.
 * A life modification can be evaluated beforehand to see whether it would change anything.
 */
using System.Collections;
using System.Collections.Generic;
using Events;
using FG.Common.CMS;
using FG.Common.Character;
using FG.Common.Network;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FG.Common
{
    /// <summary>
    /// Raised for each affected character when its lives change; with shared squad lives every
    /// member gets one carrying the squad's count, and in per-player mode Fgcc is null when the
    /// player's object is not found.
    /// </summary>
    public readonly struct PlayerLivesChangedEvent : Events.IEvent
    {
        public readonly FallGuysCharacterController Fgcc;
        public readonly int NewLivesRemaining;

        public PlayerLivesChangedEvent(FallGuysCharacterController inFgcc, int inNewNumLivesRemaining)
        {
            Fgcc = inFgcc;
            NewLivesRemaining = inNewNumLivesRemaining;
        }
    }

    /// <summary>
    /// Broadcast once per registered character at setup; in the shown code both counts equal the
    /// starting lives.
    /// </summary>
    public readonly struct SpawnPlayerLivesIconsEvent : Events.IEvent
    {
        public readonly FallGuysCharacterController Fgcc;
        public readonly int InitialNumLives;
        public readonly int InitialMaxLives;
        public readonly LivesSystemManager LivesSystemManager;
        
        public SpawnPlayerLivesIconsEvent(FallGuysCharacterController inFgcc, int inInitialNumLives, int inInitialMaxLives, LivesSystemManager inLivesSystemManager)
        {
            Fgcc = inFgcc;
            InitialNumLives = inInitialNumLives;
            InitialMaxLives = inInitialMaxLives;
            LivesSystemManager = inLivesSystemManager;
        }
    }
    
    public class LivesSystemManager : RMIBehaviour
    {
        [SerializeField]
        [Header("Settings")]
        private float _invincibilityDuration = 2;
        [SerializeField]
        private float _invincibilityBlinkRate = 4;

        /// <summary>
        /// These serialized values are overwritten from the round's CMS rules at setup whenever the
        /// round is found.
        /// </summary>
        [SerializeField]
        [Header("CMS overrides (EDITOR ONLY!)")]
        private bool _livesSystemEnabled;
        [SerializeField]
        private int _numLivesPerPlayer;
        [SerializeField]
        private LivesExhaustedBehaviour _livesExhaustedBehaviour;
        [SerializeField]
        private EliminationVolumeBehaviour _eliminationVolumeBehaviour;
        [SerializeField]
        private bool _usingSharedSquadLives;
        [SerializeField]
        private int _numSharedLivesPerFullSquad;
        [SerializeField]
        private float _sharedLivesLostPlayerPenaltyFactor;

        /// <summary>
        /// Sentinel for the RMI's invincibility time meaning the stored end time is left unchanged.
        /// </summary>
        private const float InvalidInvincibilityTime = -1;

        /// <summary>
        /// Set in Awake, so the most recently awakened manager is the one returned.
        /// </summary>
        private static LivesSystemManager _instance;

        /// <summary>
        /// In shared mode a single instance is referenced by the squad list and by every member's
        /// player entry, so a change made through any member id is seen by all of them.
        /// </summary>
        private class LivesData
        {
            public float InvincibilityEndTime;
            public int LivesRemaining;
            public int MaxLives;
            
            public uint SquadID = 0;
            /// <summary>
            /// Invincible only while simulation time is strictly below the stored end time.
            /// </summary>
            public bool IsInvincible => GameStateView.Instance.SimulationTime < InvincibilityEndTime;
        }

        /// <summary>
        /// Keyed by the player's net id cast to uint.
        /// </summary>
        private readonly Dictionary<uint, LivesData> _livesDataByPlayer = new Dictionary<uint, LivesData>(200);
        /// <summary>
        /// Indexed directly by squad id, with null entries padding ids that have no squad.
        /// </summary>
        private readonly List<LivesData> _livesDataBySquad = new List<LivesData>();

        private int _onPlayerLivesChangedRMI;

        private SquadManager _squadManager;

        public static LivesSystemManager Instance => _instance;
        /// <summary>
        /// Null both when no manager exists and when the round has not enabled the lives system.
        /// </summary>
        public static LivesSystemManager ActiveInstance => _instance != null && _instance._livesSystemEnabled ? _instance : null;

        public bool IsUsingSharedSquadLives => _usingSharedSquadLives;
        public EliminationVolumeBehaviour EliminationVolumeBehaviour => _eliminationVolumeBehaviour;
        
        protected override void RegisterRemoteMethods()
        {
            // The registered parameter types must match RMI_OnPlayerLivesChanged: player id, lives
            // remaining, invincibility end time.
            _onPlayerLivesChangedRMI = RegisterRemoteMethod("RMI_OnPlayerLivesChanged", typeof(System.Action<uint, int, float>));
        }

        protected override void Awake()
        {
            base.Awake();
            _instance = this;
            StartCoroutine(SetupWhenReady());
        }

        /// <summary>
        /// Waits for countdown or play, then one more frame, then for play itself if still counting
        /// down. If the round id is missing from CMS data nothing further happens: the serialized
        /// values stay and no players are registered.
        /// </summary>
        private IEnumerator SetupWhenReady()
        {
            yield return CoroutineUtils.WaitUntil(() => GameState.IsGameCountingDown || GameState.IsGamePlaying);
            yield return null;
            
            if (!GameState.IsGamePlaying)
            {
                yield return CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);
            }
            
            if (CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out Round round))
            {
                LivesSystemSchema livesSystemSchema = round.GameRules.LivesSystem;
                if (livesSystemSchema != null)
                {
                    _livesSystemEnabled = true;
                    _numLivesPerPlayer = livesSystemSchema.NumberOfLivesPerPlayer;
                    _numSharedLivesPerFullSquad = livesSystemSchema.NumberOfSharedLivesPerSquad;
                    _livesExhaustedBehaviour = livesSystemSchema.LivesExhaustedBehaviour;
                    _eliminationVolumeBehaviour = livesSystemSchema.EliminationVolumeBehaviour;
                    _usingSharedSquadLives = livesSystemSchema.UsingSharedSquadLives;
                    _sharedLivesLostPlayerPenaltyFactor = livesSystemSchema.SharedLivesLostPlayerPenaltyFactor;
                }
                else
                {
                    _livesSystemEnabled = false;
                }
                
                // Shared squad lives are forced off outside squad shows, so RegisterPlayers never
                // reaches the squad manager while it is null.
                _squadManager = GameState.IsSquadShow ? SquadManager.Instance : null;
                if (_squadManager == null)
                {
                    _usingSharedSquadLives = false;
                }
                
                if (_livesSystemEnabled)
                {
                    RegisterPlayers();
                }
            }
        }

        private void RegisterPlayers()
        {
            // Clearing both tables makes a repeated registration start from scratch.
            _livesDataByPlayer.Clear();
            _livesDataBySquad.Clear();
            
            IEnumerable<MIVAREXNetObject> players = GameState.GetNetObjectManager.PlayerNetObjects;
            if (!_usingSharedSquadLives)
            {
                foreach (MIVAREXNetObject netObject in players)
                {
                    _livesDataByPlayer[(uint)netObject.NetID] = new LivesData
                    {
                        LivesRemaining = _numLivesPerPlayer,
                        MaxLives = _numLivesPerPlayer
                    };

                    Broadcaster.Instance.Broadcast(new SpawnPlayerLivesIconsEvent(netObject.FGCharacterController, _numLivesPerPlayer, _numLivesPerPlayer, this));
                }
            }
            else
            {
                IEnumerable<uint> activeSquads = _squadManager.EnumerateActiveSquads();
                foreach (uint squadId in activeSquads)
                {
                    IReadOnlyCollection<NetworkPlayerDataCommon> squadPlayers = _squadManager.GetSquadPlayers(squadId);
                    
                    // Squads with no players get no lives record.
                    if (squadPlayers.Count > 0)
                    {
                        // Example: squad size 4 with 3 players, 10 shared lives and a penalty
                        // factor of 0.5 gives (4 - 3) / 4 = 0.25, then 0.25 * 10 * 0.5 = 1.25
                        // truncated to 1, so the squad starts with 9; Mathf.Max keeps at least 1
                        // however large the penalty.
                        float squadIncompleteFactor = (float)(GameState.SquadSize - squadPlayers.Count) / GameState.SquadSize;
                        int livesLostFromPlayers = (int)(squadIncompleteFactor * _numSharedLivesPerFullSquad * _sharedLivesLostPlayerPenaltyFactor);
                        int initialSquadLives = Mathf.Max(_numSharedLivesPerFullSquad - livesLostFromPlayers, 1);

                        // Pads the list until squadId is a valid index; ids passed over on the way
                        // stay null.
                        while (_livesDataBySquad.Count <= squadId)
                        {
                            _livesDataBySquad.Add(null);
                        }
                        
                        _livesDataBySquad[(int)squadId] = new LivesData
                        {
                            SquadID = squadId,
                            LivesRemaining = initialSquadLives,
                            MaxLives = initialSquadLives
                        };

                        foreach (NetworkPlayerDataCommon squadPlayer in squadPlayers)
                        {
                            MIVAREXNetObject netObject = squadPlayer.objectNetID.IsValid() ? GameState.GetNetObjectByID(squadPlayer.objectNetID) : null;

                            // Every member's entry points at the same squad record, and it is
                            // written even for an invalid net id, while icons are broadcast only
                            // for members whose object is found.
                            _livesDataByPlayer[(uint)squadPlayer.objectNetID] = _livesDataBySquad[(int)squadId];

                            if (netObject)
                            {
                                Broadcaster.Instance.Broadcast(new SpawnPlayerLivesIconsEvent(netObject.FGCharacterController, initialSquadLives, initialSquadLives, this));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ids not yet registered are ignored with a warning; otherwise the lives count is stored
        /// as given, without clamping.
        /// </summary>
        private void RMI_OnPlayerLivesChanged(uint playerId, int livesRemaining, float invincibilityEndTime = InvalidInvincibilityTime)
        {
            if (!_livesDataByPlayer.TryGetValue(playerId, out LivesData playerLivesData))
            {
                GDbg.DebugLogWarning($"[{nameof(LivesSystemManager)}] Player ID {playerId} lives were changed but it's too early, we haven't registered players yet, bug?");
                return;
            }

            FallGuysCharacterController fgcc = GameState.GetNetObjectByID(new MIVAREXNetID(playerId))?.FGCharacterController;
            IReadOnlyCollection<NetworkPlayerDataCommon> squadPlayers = _usingSharedSquadLives ? _squadManager.GetSquadPlayers(playerLivesData.SquadID) : null;
            
            playerLivesData.LivesRemaining = livesRemaining;

            if (invincibilityEndTime != InvalidInvincibilityTime)
            {
                playerLivesData.InvincibilityEndTime = invincibilityEndTime;
            }

            // The effect plays only on clients, for a found character whose invincibility has not
            // ended; an end time of 12.5 at simulation time 10 plays it for the remaining 2.5
            // seconds.
            if (GameState.HasGameClient && fgcc != null && invincibilityEndTime > GameState.SimulationTime)
            {
                float invincibilityDurationRemaining = invincibilityEndTime - GameState.SimulationTime;
                fgcc.MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxLifeLossInvincibilityEvent(invincibilityDurationRemaining, _invincibilityBlinkRate));
            }

            if (!_usingSharedSquadLives)
            {
                Broadcaster.Instance.Broadcast(new PlayerLivesChangedEvent(fgcc, playerLivesData.LivesRemaining));
            }
            else
            {
                // All squad players get the new lives value
                foreach (NetworkPlayerDataCommon squadPlayerData in squadPlayers)
                {
                    FallGuysCharacterController squadPlayerFgcc = GetFgccForSquadPlayer(squadPlayerData);
                    if (squadPlayerFgcc)
                    {
                        Broadcaster.Instance.Broadcast(new PlayerLivesChangedEvent(squadPlayerFgcc, playerLivesData.LivesRemaining));
                    }
                }
            }
        }

        private FallGuysCharacterController GetFgccForSquadPlayer(NetworkPlayerDataCommon squadPlayerData)
        {
            MIVAREXNetObject netObject = squadPlayerData.objectNetID.IsValid() ? GameState.GetNetObjectByID(squadPlayerData.objectNetID) : null;
            return netObject ? netObject.FGCharacterController : null;
        }
        
        /// <summary>
        /// Evaluates the modification without applying it, and unregistered players always report
        /// no effect. Adding 2 lives to a player at 3 of 3 clamps back to 3, so this returns false.
        /// </summary>
        public bool DoesLifeModificationHaveAnyEffect(FallGuysCharacterController fgcc, LifeModification lifeModification)
        {
            if (_livesDataByPlayer.TryGetValue((uint)fgcc.NetObject.NetID, out LivesData playerLivesData))
            {
                int newLivesValue = GetLifeModificationResult(playerLivesData, lifeModification);
                return newLivesValue != playerLivesData.LivesRemaining;
            }

            return false;
        }
        
        /// <summary>
        /// Remove is skipped while the record is invincible unless the modification ignores
        /// invincibility; any other type leaves the value as it is. The result is then clamped to
        /// the range 0 to MaxLives.
        /// </summary>
        private int GetLifeModificationResult(LivesData playerLivesData, LifeModification lifeModification)
        {
            int result = playerLivesData.LivesRemaining;
            switch (lifeModification.Type)
            {
                case LifeModificationType.Add:
                    result += lifeModification.Amount;
                    break;
                
                case LifeModificationType.Remove:
                    if (!playerLivesData.IsInvincible || lifeModification.IgnoresInvincibility)
                    {
                        result -= lifeModification.Amount;
                    }
                    break;
                
                case LifeModificationType.Assign:
                    result = lifeModification.Amount;
                    break;
                
                case LifeModificationType.ResetToMax:
                    result = playerLivesData.MaxLives;
                    break;
            }

            result = Mathf.Clamp(result, 0, playerLivesData.MaxLives);
            return result;
        }
    }
}
