/*
 * Presents the client's side of the game state through IGameStateView. Most queries are passed to
 * a ClientGameManager held by a weak reference, and some go to the GlobalGameStateClient and
 * FraggleCommonManager singletons. Every manager-dependent member goes through
 * GetLiveClientGameManager, which rejects a missing, collected or shut-down manager, and then
 * falls back to a default or to the level editor. The play and alive flags and the simulation
 * clocks are snapshots that only change when their Cache methods run, so the time properties stay
 * frozen between calls and persist after the manager is cleared. SetClientGameManager zeroes those
 * clocks, and ClearClientGameManager takes a last fixed-time snapshot before dropping the
 * reference.
 */
using FG.Common;
using FG.Common.Character;
using FG.Common.Fraggle;
using FG.Common.Utils;
using MIVAREX.Utility;
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using GDbg = MIVAREX.Utility.GDbg;

namespace BrisaRa
{
    public class ClientGameStateView : IGameStateView
    {
        /// <summary>
        /// The weak reference lets this view avoid keeping the manager alive. It starts with a null
        /// target, so every manager lookup fails until SetClientGameManager is called.
        /// </summary>
        WeakReference<ClientGameManager> _CGM = new WeakReference<ClientGameManager>(null);

        /// <summary>
        /// Cached clock values are written only by the Cache methods and InitCachedSimulationTimes.
        /// SimulationTime and the related properties return these instead of querying the session,
        /// so they keep their last value when no manager is live.
        /// </summary>
        protected float PrevSimulationTime = 0f;
        protected float PrevSimulationDeltaTime = 0f;
        protected float PrevSimulationFixedTime = 0f;
        protected float PrevSimulationFixedDeltaTime = 0f;
        /// <summary>
        /// Only TickFixedFrameCount changes this, and nothing here resets it, including
        /// SetClientGameManager and InitCachedSimulationTimes.
        /// </summary>
        int _fixedFrameCount = 0;

        float _completeRoundTime = float.NaN;
        /// <summary>
        /// This is never assigned in this class. GameLevelName returns it unchanged, so it is null
        /// until set and does not follow the manager.
        /// </summary>
        internal string CurrentGameLevelName = null;

        public ClientGameStateView() { }

        public void SetClientGameManager(ClientGameManager cgm)
        {
            // The reference is replaced with a new WeakReference, and the cached clocks are zeroed
            // so the new session does not start from the previous session's time.
            _CGM = new WeakReference<ClientGameManager>(cgm);
            InitCachedSimulationTimes();
        }

        public void ClearClientGameManager()
        {
            // The fixed time is snapshotted while the manager is still reachable, because after
            // SetTarget(null) the session branch can no longer be taken. PrevSimulationTime keeps
            // whatever the last CacheSimulationTime stored.
            CacheSimulationFixedTime();
            _CGM.SetTarget(null);
        }

        /// <summary>
        /// Unlike most members, this one tolerates a missing GlobalGameStateClient instance and
        /// returns null.
        /// </summary>
        public MIVAREXNetObjectManager GetNetObjectManager => GlobalGameStateClient.Instance?.NetObjectManager;

        public bool IsNetworkedGame => GlobalGameStateClient.Instance.NetworkManager != null;

        public bool IsGameServer => false;

        public bool IsLocalGameClient => true;

        public bool HasAuthority => FraggleCommonManager.Instance.IsInLevelEditor;

        public bool IsAutomatedClient
        {
            get
            {
                return GlobalGameStateClient.Instance.IsAutomatedClient;
            }
        }

        public bool IsUsingInstancedAutomatedClients
        {
            get
            {
                return GlobalGameStateClient.Instance._IsUsingInstancedAutomatedClients;
            }
        }

        /// <summary>
        /// This is always true: IsLocalGameClient is the constant true, and || short-circuits, so
        /// IsComboServer is never evaluated.
        /// </summary>
        public bool HasGameClient => IsLocalGameClient || IsComboServer;

        public bool IsStandaloneServer => false;

        public bool IsComboServer => GlobalGameStateClient.Instance.IsInServerProcess;

        public bool IsUserAlone
        {
            get
            {
                if (GetLiveClientGameManager(out ClientGameManager cgm))
                {
                    return cgm.IsUserAlone;
                }

                return false;
            }
        }

        public bool IsGameCountingDown
        {
            get
            {
                if (GetLiveClientGameManager(out ClientGameManager cgm))
                {
                    return cgm.CurrentGameSession.IsStartCountdownActive;
                }

                return false;
            }
        }

        /// <summary>
        /// Only CacheIsGamePlaying sets this. It keeps its previous value when neither a live
        /// manager nor a FraggleCommonManager exists.
        /// </summary>
        public bool IsGamePlaying { get; protected set; }

        public bool IsGameEnded
        {
            get
            {
                if (GetLiveClientGameManager(out ClientGameManager cgm))
                {
                    return cgm.CurrentGameSession.IsGameOver;
                }

                return false;
            }
        }

        public bool IsGameLevelLoaded
        {
            get
            {
                if (GetLiveClientGameManager(out ClientGameManager cgm))
                {
                    return cgm.IsGameLevelLoaded;
                }

                return false;
            }
        }

        public string GameLevelName
        {
            get
            {
                return CurrentGameLevelName;
            }
        }

        public bool IsSpectator
        {
            get
            {
                if (GetLiveClientGameManager(out ClientGameManager cgm))
                {
                    return cgm.IsSpectatorMode;
                }

                return false;
            }
        }

        public float CountdownTimeRemaining
        {
            get
            {
                if (GetLiveClientGameManager(out ClientGameManager cgm))
                {
                    ClientGameSession cgs = cgm.CurrentGameSession;
                    // While the countdown is inactive, this returns 0 whatever
                    // StartCountdownTimeRemaining holds.
                    return cgs.IsStartCountdownActive ? cgs.StartCountdownTimeRemaining : 0f;
                }

                return 0;
            }
        }

        public float GameplayTimeRemaining
        {
            get
            {
                // The cached IsGamePlaying flag is checked first, so this returns 0 during the
                // countdown or after game over even when a manager is live.
                if (IsGamePlaying && GetLiveClientGameManager(out ClientGameManager cgm))
                {
                    return cgm.CurrentGameSession.GamePlayingTimeRemaining;
                }
                return 0f;
            }
        }

        public bool ShouldDisplayTimeRemainingNow
        {
            get
            {
                return GetLiveClientGameManager(out ClientGameManager cgm) ? cgm.CurrentGameSession.ShouldDisplayTimeRemainingNow : false;
            }
        }

        public float GameplayTimeElapsed
        {
            get
            {
                if (GetLiveClientGameManager(out ClientGameManager cgm))
                {
                    return cgm.CurrentGameSession.SimulationTime;
                }

                // With no live manager, this falls back to the last cached time instead of 0. With
                // a live manager it reads the session directly, unclamped, whereas SimulationTime
                // returns the clamped cache.
                return PrevSimulationTime;
            }
        }

        public float RoundProportionElapsed
        {
            get
            {
                return GetLiveClientGameManager(out ClientGameManager cgm) ? cgm.CurrentGameSession.RoundProportionElapsed : 0;
            }
        }

        public float DiscreteRoundProportionElapsed
        {
            get
            {
                return GetLiveClientGameManager(out ClientGameManager cgm) ? cgm.CurrentGameSession.DiscreteRoundProportionElapsed : 0;
            }
        }

        /// <summary>
        /// Only CacheIsGameAlive sets this.
        /// </summary>
        public bool IsGameAlive { get; private set; }

        /// <summary>
        /// This returns only the cached value; it is not read from the session, so it changes only
        /// when CacheSimulationTime runs.
        /// </summary>
        public float SimulationTime
        {
            get
            {
                return PrevSimulationTime;
            }
        }

        public float SimulationFixedTime
        {
            get
            {
                return PrevSimulationFixedTime;
            }
        }

        public float SimulationDeltaTime
        {
            get
            {
                return PrevSimulationDeltaTime;
            }
        }

        public float SimulationFixedDeltaTime
        {
            get
            {
                return PrevSimulationFixedDeltaTime;
            }
        }

        public int FixedFrameCount
        {
            get
            {
                return _fixedFrameCount;
            }
        }

        internal virtual void CacheIsGamePlaying()
        {
            if(GetLiveClientGameManager(out ClientGameManager cgm))
            {
                // The manager's session decides first; the explore-mode flag is used only when no
                // live manager exists.
                IsGamePlaying = cgm.CurrentGameSession.IsGamePlaying;
            }
            else if(FraggleCommonManager.HasInstance)
            {
                // In explore mode without a manager, the game counts as playing, so gameplay-time
                // queries behave as if a round were running.
                IsGamePlaying = FraggleCommonManager.Instance.IsInExploreMode;
            }
        }

        internal void CacheIsGameAlive()
        {
            // This is true only when a referenced manager exists and is not shut down.
            // GetLiveClientGameManager already returns false for a shut-down manager.
            IsGameAlive = GetLiveClientGameManager(out ClientGameManager cgm) && !cgm.IsShutdown;
        }

        internal virtual void CacheSimulationTime()
        {
            // Session time is copied only while playing or after game over, so countdown time is
            // never copied. Because this reads the cached IsGamePlaying, CacheIsGamePlaying must
            // run first for the current frame's state to count.
            if (GetLiveClientGameManager(out ClientGameManager cgm) && (IsGamePlaying || cgm.CurrentGameSession.IsGameOver))
            {
                var curretGameSession = cgm.CurrentGameSession;
                // Negative session time is clamped, so -0.5 is stored as 0. The delta is copied
                // unclamped.
                PrevSimulationTime = Mathf.Max(curretGameSession.SimulationTime, 0f);
                PrevSimulationDeltaTime = curretGameSession.SimulationDeltaTime;
            }
            else if (FraggleCommonManager.HasInstance && FraggleCommonManager.Instance.IsInLevelEditor)
            {
                // In the level editor without a manager, the clock accumulates Unity's frame delta
                // itself; for example, 1.0 plus a 0.016 frame gives 1.016.
                PrevSimulationTime += Time.deltaTime;
                PrevSimulationDeltaTime = Time.deltaTime;
            }
            else
            {
                // In every other case the time freezes at its last value, and a zero delta stops
                // anything scaled by it.
                PrevSimulationDeltaTime = 0f;
            }
        }

        internal virtual void CacheSimulationFixedTime()
        {
            if (GetLiveClientGameManager(out ClientGameManager cgm) && (IsGamePlaying || cgm.CurrentGameSession.IsGameOver))
            {
                var gameSession = cgm.CurrentGameSession;
                // Unlike CacheSimulationTime, this copies the session's fixed time without
                // clamping.
                PrevSimulationFixedTime = gameSession.SimulationFixedTime;
                PrevSimulationFixedDeltaTime = gameSession.SimulationFixedDeltaTime;
            }
            else if (FraggleCommonManager.HasInstance && FraggleCommonManager.Instance.IsInLevelEditor)
            {
                // Each call advances the clock by one Time.fixedDeltaTime step, for example 0.02,
                // so the cached clock tracks how often this method is called.
                PrevSimulationFixedTime += Time.fixedDeltaTime;
                PrevSimulationFixedDeltaTime = Time.fixedDeltaTime;

            }
            else
            {
                // Outside play and the editor, fixed time holds its last value and the fixed delta
                // drops to zero.
                PrevSimulationFixedDeltaTime = 0f;
            }
        }

        /// <summary>
        /// This zeroes only the four clock caches; the fixed frame counter and the play and alive
        /// flags keep their values.
        /// </summary>
        void InitCachedSimulationTimes()
        {
            PrevSimulationTime = 0f;
            PrevSimulationDeltaTime = 0f;
            PrevSimulationFixedTime = 0f;
            PrevSimulationFixedDeltaTime = 0f;
        }

        internal void TickFixedFrameCount()
        {
            _fixedFrameCount++;
        }

        /// <summary>
        /// Unlike the other accessors, this does not check the result of GetLiveClientGameManager.
        /// When no manager is referenced, cgm is null and 0 is returned.
        /// </summary>
        public int CurrentSoloScore(MIVAREXNetID playerNetId)
        {
            GetLiveClientGameManager(out ClientGameManager cgm);
            return cgm != null ? cgm.CurrentSoloScore(playerNetId) : 0;
        }

        public int CurrentTeamScore(int teamId)
        {
            GetLiveClientGameManager(out ClientGameManager cgm);
            return cgm != null ? cgm.CurrentTeamScore(teamId) : 0;
        }

        public int NumberOfTeams()
        {
            // The team queries below return 0 when no live manager exists, so callers cannot tell
            // "no teams" apart from "no manager".
            if (GetLiveClientGameManager(out ClientGameManager cgm))
            {
                return cgm.NumberOfTeams();
            }

            return 0;
        }

        public int TeamSize(int teamId)
        {
            if (GetLiveClientGameManager(out ClientGameManager cgm))
            {
                return cgm.TeamSize(teamId);
            }

            return 0;
        }

        public int CurrentTeamSize(int teamId)
        {
            if (GetLiveClientGameManager(out ClientGameManager cgm))
            {
                return cgm.CurrentTeamSize(teamId);
            }

            return 0;
        }

        public float CurrentEstimatedLatency => GlobalGameStateClient.Instance.CurrentEstimatedLatency;

        public int CurrentPacketLost => GlobalGameStateClient.Instance.CurrentPacketLost;

        public int CurrentPacketSent => GlobalGameStateClient.Instance.CurrentPacketSent;

        public int RoundRandomSeed
        {
            get
            {
                if (GetLiveClientGameManager(out ClientGameManager cgm))
                {
                    return cgm.RandomSeed;
                }
                else
                {
                    // The warning is logged on every access made while no live manager exists.
                    Debug.LogWarning("[GlobalGameStateClient] Attempting to access round random seed before the game manager was set up. Returning zero.");
                    return 0;
                }
            }
        }

        public bool IsSquadShow => GlobalGameStateClient.Instance.IsSquadShow;

        public int SquadSize
        {
            get
            {
                // A squad show takes the selected show's squad size cast to int, and any other
                // show counts as a squad of 1.
                return GlobalGameStateClient.Instance.IsSquadShow
                    ? (int)GlobalGameStateClient.Instance.SelectedShow.SquadSize
                    : 1;
            }
        }

        public bool CaptureMode { get; private set; }

        public void CacheCaptureMode(bool captureMode)
        {
            CaptureMode = captureMode;
        }

        public uint InitialRoundPlayerCount => GlobalGameStateClient.Instance.InitialRoundPlayerCount;

        public bool IsPlayer(GameObject potentialPlayer, out FallGuysCharacterController controller)
        {
            // The manager is not consulted here. GameObject.TryGetComponent checks only this
            // object, not its parents, unlike the GetComponentInParent fallback below.
            return potentialPlayer.TryGetComponent(out controller);
        }

        public bool IsPlayerCollider(Collider potentialCollider)
        {
            // The lookup order is the live manager, then the level editor's own lookup, then a
            // plain layer test.
            if (GetLiveClientGameManager(out ClientGameManager cgm))
            {
                return cgm.IsPlayerCollider(potentialCollider);
            }
            else if (FraggleCommonManager.Instance.IsInLevelEditor)
            {
                return FraggleCommonManager.Instance.IsPlayerCollider(potentialCollider);
            }
            else
            {
                // The warning is suppressed in quick play, and the result comes from the object's
                // layer alone.
                if(!GlobalGameStateClient.IsInQuickPlay) GDbg.DebugLogWarning("[GlobalGameStateClient] Attempting to check if collider belongs to player before the game manager was set up. Fetching via GetComponent.");
                return GameObjectUtils.IsPlayerLayer(potentialCollider.gameObject);
            }
        }

        public bool IsPlayerCollider(Collider potentialCollider, out FallGuysCharacterController fgcc)
        {
            if (GetLiveClientGameManager(out ClientGameManager cgm))
            {
                return cgm.IsPlayerCollider(potentialCollider, out fgcc);
            }
            else if (FraggleCommonManager.Instance.IsInLevelEditor)
            {
                return FraggleCommonManager.Instance.IsPlayerCollider(potentialCollider, out fgcc);
            }
            else if (GameObjectUtils.IsPlayerLayer(potentialCollider.gameObject))
            {
                if (!GlobalGameStateClient.IsInQuickPlay) GDbg.DebugLogWarning("[GlobalGameStateClient] Attempting to check if collider belongs to player" +
                    "before the game manager was set up. Fetching via GetComponent.");
                // The search covers the collider's object and its parents. A player-layer collider
                // with no controller above it returns false.
                fgcc = potentialCollider.gameObject.GetComponentInParent<FallGuysCharacterController>();
                return fgcc != null;
            }
            else
            {
                fgcc = null;
                return false;
            }
        }

        public bool IsForceReceptivePlayerCollider(Collider potentialCollider, out FallGuysCharacterController fgcc)
        {
            // With &&, IsLocalPlayer is read only after the lookup reported a player. Only the
            // local player's controller counts as force-receptive, so remote players return false
            // here.
            return IsPlayerCollider(potentialCollider, out fgcc) && fgcc.IsLocalPlayer;
        }

        public bool IsPlayerOrRagdollCollider(Collider potentialCollider)
        {
            if (GetLiveClientGameManager(out ClientGameManager cgm))
            {
                return cgm.IsPlayerOrRagdollCollider(potentialCollider);
            }
            else if (FraggleCommonManager.Instance.IsInLevelEditor)
            {
                return FraggleCommonManager.Instance.IsPlayerOrRagdollCollider(potentialCollider);
            }
            else
            {
                // Unlike the player-only checks, this warning is also logged in quick play.
                GDbg.DebugLogWarning("[GlobalGameStateClient] Attempting to check if collider belongs to player or ragdoll before the game manager was set up. Fetching via GetComponent.");
                return GameObjectUtils.IsPlayerOrRagdollLayer(potentialCollider.gameObject);
            }
        }

        public bool IsPlayerOrRagdollCollider(Collider potentialCollider, out FallGuysCharacterController fgcc)
        {
            if (GetLiveClientGameManager(out ClientGameManager cgm))
            {
                return cgm.IsPlayerOrRagdollCollider(potentialCollider, out fgcc);
            }
            else if (FraggleCommonManager.Instance.IsInLevelEditor)
            {
                return FraggleCommonManager.Instance.IsPlayerOrRagdollCollider(potentialCollider, out fgcc);
            }
            else if (GameObjectUtils.IsPlayerOrRagdollLayer(potentialCollider.gameObject))
            {
                // This branch mirrors the player-only overload but uses the player-or-ragdoll
                // layer test.
                GDbg.DebugLogWarning("[GlobalGameStateClient] Attempting to check if collider belongs to player or ragdoll before the game manager was set up. Fetching via GetComponent.");
                fgcc = potentialCollider.gameObject.GetComponentInParent<FallGuysCharacterController>();
                return fgcc != null;
            }
            else
            {
                fgcc = null;
                return false;
            }
        }

        public bool IsForceReceptivePlayerOrRagdollCollider(Collider potentialCollider, out FallGuysCharacterController fgcc)
        {
            // As in the player-only version, only a local player's controller qualifies.
            return IsPlayerOrRagdollCollider(potentialCollider, out fgcc) && fgcc.IsLocalPlayer;
        }

        public float GetCurrentEstimatedLatencyFor(MIVAREXNetObject netObject)
        {
            // This returns 0 for every object, so it cannot be used to estimate the latency of a
            // particular object on the client.
            return 0f;
        }

        public void ForceRespawnStuckPlayerOnTheServer(FallGuysCharacterController fgcc)
        {
        }

        [return: MaybeNull]
        public MIVAREXNetObject GetNetObjectByID(MIVAREXNetID mivarexNetID)
        {
            // The result is null when no live manager exists or the manager finds no object for
            // the ID.
            return GetLiveClientGameManager(out ClientGameManager cgm) ? cgm.GetNetObjectByID(mivarexNetID) : null;
        }

        public GameObject GetNetObjectByJointTargetDescription(JointTargetDescription jtd)
        {
            return GetLiveClientGameManager(out ClientGameManager cgm) ? cgm.FindObjectForJointTargetDescription(jtd) : null;
        }

        public void ClearGeometryCache()
        {
            if(GetLiveClientGameManager(out ClientGameManager cgm))
            {
                cgm.ClearGeometryCache();
            }
        }

        public void RegisterGeometryHashID(uint HashID, GameObject Object)
        {
            if (GetLiveClientGameManager(out ClientGameManager cgm))
            {
                cgm.RegisterGeometryHashID(HashID, Object);
            }
        }

        public bool CanCompleteObjectives(MIVAREXNetObject otherNetObject)
        {
            // Only objects that spawned as a player or an AI bot can complete objectives.
            return otherNetObject.spawnObjectType() == EnumSpawnObjectType.Player ||
                otherNetObject.spawnObjectType() == EnumSpawnObjectType.AIBot;
        }

        public string PlayerKeyForPlayerId(uint playerID)
        {
            NetworkPlayerDataClient cpd = GlobalGameStateClient.Instance.GetClientPlayerDataForPlayerId(playerID);
            // This returns null when GlobalGameStateClient has no player data for the ID; the same
            // holds for the three lookups below.
            return cpd?.playerKey;
        }

        public string PlayerPlatformForPlayerId(uint playerID)
        {
            NetworkPlayerDataClient cpd = GlobalGameStateClient.Instance.GetClientPlayerDataForPlayerId(playerID);
            return cpd?.platformID;
        }

        public string PlayerKeyForNetId(MIVAREXNetID netID)
        {
            NetworkPlayerDataClient cpd = GlobalGameStateClient.Instance.GetClientPlayerDataForNetId(netID);
            return cpd?.playerKey;
        }

        public string PlayerPlatformForNetId(MIVAREXNetID netID)
        {
            NetworkPlayerDataClient cpd = GlobalGameStateClient.Instance.GetClientPlayerDataForNetId(netID);
            return cpd?.platformID;
        }

        /// <summary>
        /// Every manager-dependent member uses this single gate, so a collected or shut-down
        /// manager is treated the same as having none.
        /// </summary>
        private bool GetLiveClientGameManager(out ClientGameManager cmg)
        {
            // TryGetTarget fails when the target was never set, was cleared, or has been
            // garbage-collected.
            if (_CGM.TryGetTarget(out cmg))
            {
                if (cmg.IsShutdown)
                {
                    // When the manager is shut down, cmg still holds it on return. Callers that
                    // test cmg != null instead of the result, such as CurrentSoloScore, still
                    // reach that manager.
                    GDbg.assert(false, "Attempted to access a shutdown client game manager!");
                    return false;
                }
                return true;
            }

            return false;
        }

        public CharacterDataMonitor GetCharacterDataMonitor()
        {
            if (GetLiveClientGameManager(out ClientGameManager cmg))
            {
                return cmg.CharacterMonitor;
            }

            return null;
        }

        public bool IsSoloGameMode()
        {
            // GameRules is checked for null as well, so a live manager without rules reports a
            // non-solo mode.
            if (GetLiveClientGameManager(out ClientGameManager cmg) && cmg.GameRules!= null)
            {
                return cmg.GameRules.IsSoloGameMode;
            }

            return false;
        }
    }
}
