/*
 * Shared base for the client and server game managers that keeps lookup tables from ids and
 * colliders to scene objects and hooks itself into the global event broadcaster. The constructor
 * reads the round's random seed, points joint-target lookup at this instance and registers event
 * handlers whose handles Shutdown later deregisters. Awake events then fill in the RPC registry,
 * physics simulator and camera director as those objects appear. Geometry, possessable and
 * net-object caches map numeric hashes to GameObjects, are filled by the Register methods and
 * evict entries whose object was destroyed when looked up. Collider maps identify player and
 * ragdoll colliders, and the collision-metric map turns the local player's stun events into metric
 * broadcasts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Events;
using FG.Common.Character;
using FG.Common.Loadables;
using FG.Common.RPC;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Encapsulates manager data, as well as transient state, e.g. Race, Systems, etc.
    /// </summary>
    public abstract class GameManager
    {
        public const float AUTO_Y_POSITION_REMOVAL_FROM_WORLD_THRESHOLD = -75;

#region Vars

        private CommonConfig _commonConfig;
        public int RandomSeed { get; private set; }

        /// <summary>
        /// Maps geometry hashes to scene objects; filled by RegisterGeometryHashID and read for
        /// non-dynamic joint targets. 200 is only the initial capacity.
        /// </summary>
        private readonly Dictionary<uint, GameObject> _geometryCache = new Dictionary<uint, GameObject>(200);
        private readonly RPCRegistry _rpcRegistry = new RPCRegistry();
        /// <summary>
        /// Assigned once in the constructor and used both for dynamic joint targets and by
        /// GetNetObjectByID.
        /// </summary>
        protected readonly MIVAREXNetObjectManager _netObjectManager = null;

        /// <summary>
        /// Keyed by each possessable's UniqueId and rebuilt from the scene by
        /// RegisterPossessableNetworkObjectHashesInScene.
        /// </summary>
        private readonly Dictionary<uint, GameObject> _possessableNetObjectCache = new Dictionary<uint, GameObject>(128);
        /// <summary>
        /// Keyed by UniqueSceneId and rebuilt from the scene by RegisterNetObjectHashesInScene.
        /// </summary>
        private readonly Dictionary<uint, GameObject> _netObjectCache = new Dictionary<uint, GameObject>(128);

        /// <summary>
        /// This actually comes from <see cref="Character.CharacterCollisionController.UpdateCollisionDetection"/>
        /// The issue is that this needs to cover multiple characters wanting to update their collision + ragdolls when ragdolling.
        /// Therefore, we want to have a global map that everyone can contribute to (e.g. also the ragdolls).
        /// </summary>
        protected Dictionary<Collider, string> _collisionMetrics = new();
        /// <summary>
        /// Handles returned by Register are kept so Shutdown can pass the same handles back to
        /// Deregister.
        /// </summary>
        private System.Nullable<EventSystem.Handle> _evtCollisionMetricRegister;
        private System.Nullable<EventSystem.Handle> _evtCollisionMetricUnregister;

        protected readonly ChallengeMetricsManager _cachedChallengeMetricsManager;

        private System.Nullable<EventSystem.Handle> _evtPlayerStunnedhandler;

        protected PhysicsSimulator _physicsSimulator = null;
        protected CameraDirector _cameraDirector = null;
        protected LevelSwitchablesManager _levelSwitchablesManager = null;
        protected LiveOps.Collections.CollectableManager _collectableManager = null;
        protected Character.CharacterModifierManager _levelModifierManager;

        /// <summary>
        /// Holds only each character's main and rolling ball colliders.
        /// </summary>
        protected readonly Dictionary<Collider, FallGuysCharacterController> _playerCollidersMaps = new Dictionary<Collider, FallGuysCharacterController>(200);
        /// <summary>
        /// Superset of the map above: it also holds each character's additional body colliders, so
        /// a ragdoll hit still resolves to the owning character.
        /// </summary>
        protected readonly Dictionary<Collider, FallGuysCharacterController> _playerAndRagdollCollidersMaps = new Dictionary<Collider, FallGuysCharacterController>(200);

        protected readonly EntityVsGroupManager _entityVsGroupManager = new EntityVsGroupManager();
        protected PlayerUpdateManager _playerUpdateManager = null;
        
        /// <summary>
        /// Handles for the awake subscriptions; each one is deregistered in Shutdown.
        /// </summary>
        private readonly EventSystem.Handle _rpcOnAwake;
        private EventSystem.Handle _physicsSimulatorOnAwake;
        private EventSystem.Handle _cameraDirectorOnAwake;

        // Tail Tag Level Events
        // We only actually want to instantiate and use the level manager during levels rather than queue times, etc.
        // Primarily because we want to handle cleanup more easily when unloading levels/shutting down game manager
        // Additionally, some of the Resources it uses aren't present on startup and relies on Resource loading to grab things
        // Adding in the complexity of handling unloading upon finishing the levels is too much for a simple startup time save
        private const string TAILTAG_MANAGER_NAME = "PB_TailTag_Manager";
        /// <summary>
        /// Loaded asset kept after the first spawn so later spawns reuse it; released and cleared
        /// in Shutdown.
        /// </summary>
        private UnityEngine.Object m_tailTagManagerObj = null;

        // Infected Level Events
        private const string INFECTED_MANAGER_NAME = "PB_Infected_Manager";
        private UnityEngine.Object m_infectedManagerObj = null;

#endregion // Managers

#region Init
        public GameManager(MIVAREXNetObjectManager netObjectManager)
        {
            _netObjectManager = netObjectManager;

            // The seed is read once here, so later changes to the game options do not reach this
            // instance.
            RandomSeed = NetworkGameData.currentGameOptions_._randomSeed;

            // The game manager is the base for both the client and server,
            // and we only want one level manager instance for the entire application, regardless of client or server.
            _levelModifierManager = new CharacterModifierManager(CharacterModifierManager.CharacterModifierManagerScope.Level,
                                                                 GameStateView.Instance.IsGameServer);

            Debug.LogFormat($"[{nameof(GameManager)}] Creating with random seed = {RandomSeed.ToString()}");
            // GrabTarget's lookup is assigned through the type name, so whichever manager was
            // constructed most recently is the one that resolves joint targets.
            GrabTarget.FindObjectForJointTargetDescription = FindObjectForJointTargetDescription;

            {
                // Each registration stores its handle in a field, and Shutdown deregisters the
                // same six handles, so any new subscription added here needs a matching Deregister
                // there.
                Broadcaster eventBroadcaster = Broadcaster.Instance;
                _evtCollisionMetricRegister = eventBroadcaster.Register<CollisionMetricRegister>(OnCollisionMetricRegister);
                _evtCollisionMetricUnregister = eventBroadcaster.Register<CollisionMetricUnregister>(OnCollisionMetricUnregister);
                _evtPlayerStunnedhandler = eventBroadcaster.Register<MotorFunctionRagdollStateStunned.LocalPlayerStunnedMetricEvent>(OnPlayerStunnedEvent);

                _rpcOnAwake = eventBroadcaster.Register<OnRPCAwake>(OnAwakeRPCCallable);
                _physicsSimulatorOnAwake = eventBroadcaster.Register<OnAwake<PhysicsSimulator>>(OnAwakePhysicsSimulator);
                _cameraDirectorOnAwake = eventBroadcaster.Register<OnAwake<CameraDirector>>(OnAwakeCameraDirector);
            }

            // Pre-cache the singleton so that we don't need to keep querying it during collision occurrences etc.
            _cachedChallengeMetricsManager = Singleton<ChallengeMetricsManager>.Instance;
        }

        /// <summary>
        /// Undoes the constructor's subscriptions, empties the player collider maps and releases
        /// any loaded level manager assets; an override that skips the base call leaves all of
        /// these in place.
        /// </summary>
        public virtual void Shutdown()
        {
            Broadcaster eventBroadcaster = Broadcaster.Instance;
            eventBroadcaster.Deregister(_evtCollisionMetricRegister);
            eventBroadcaster.Deregister(_evtCollisionMetricUnregister);
            eventBroadcaster.Deregister(_evtPlayerStunnedhandler);

            eventBroadcaster.Deregister(_rpcOnAwake);
            eventBroadcaster.Deregister(_physicsSimulatorOnAwake);
            eventBroadcaster.Deregister(_cameraDirectorOnAwake);
            
            _playerCollidersMaps.Clear();
            _playerAndRagdollCollidersMaps.Clear();

            DespawnGameManagerPrefabForGameManagerSpawnType();
        }

        /// <summary>
        /// Finds the camera director and physics simulator by searching the loaded scene instead of
        /// waiting for their awake events.
        /// </summary>
        private void FetchLoadedLevelObjectsEmbeddedClients()
        {
            _cameraDirector = UnityEngine.Object.FindObjectOfType<CameraDirector>();
            _physicsSimulator = UnityEngine.Object.FindObjectOfType<PhysicsSimulator>();
        }
#endregion // Init

        /// <summary>
        /// An invalid id returns null without querying the net object manager, and a valid id the
        /// manager does not know also returns null.
        /// </summary>
        public MIVAREXNetObject GetNetObjectByID(MIVAREXNetID mivarexNetID)
        {
            if (mivarexNetID.IsValid())
            {
                if (_netObjectManager.TryGetNetObject(mivarexNetID, out MIVAREXNetObject netObj))
                {
                    return netObj;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Dynamic targets are resolved by network id through the net object manager; any other
        /// object type treats the identifier as a geometry hash. A destroyed cached object is
        /// evicted, yet the reference still returned compares equal to null, so callers see null
        /// either way.
        /// </summary>
        public GameObject FindObjectForJointTargetDescription(JointTargetDescription jtd)
        {
            if (jtd.objectType == JointTargetObjectType.Dynamic)
            {
                if (_netObjectManager.TryGetNetObject(jtd.objectIdentifier, out MIVAREXNetObject netObject))
                {
                    return netObject.gameObject;
                }

                return null;
            }

            uint geomIndex = (uint)jtd.objectIdentifier;
            if (_geometryCache.TryGetValue(geomIndex, out GameObject retObject))
            {
                if (retObject == null)
                {
                    _geometryCache.Remove(geomIndex);
                }
            }

            return retObject;
        }

        public void ClearGeometryCache()
        {
            _geometryCache.Clear();
        }

        /// <summary>
        /// The first registration for a hash wins; later calls with the same hash are ignored
        /// rather than replacing the stored object.
        /// </summary>
        public void RegisterGeometryHashID(uint HashID, GameObject Object)
        {
            if (!_geometryCache.ContainsKey(HashID))
            {
                _geometryCache.Add(HashID, Object);
            }
        }

        /// <summary>
        /// Clears and refills the cache from the active possessables found in the scene;
        /// Dictionary.Add throws if two of them share a UniqueId.
        /// </summary>
        protected void RegisterPossessableNetworkObjectHashesInScene()
        {
            _possessableNetObjectCache.Clear();

            MIVAREXNetObjectPossessable[] possessables = UnityEngine.Object.FindObjectsOfType<MIVAREXNetObjectPossessable>();
            foreach(MIVAREXNetObjectPossessable possessable in possessables)
            {
                _possessableNetObjectCache.Add(possessable.UniqueId, possessable.gameObject);
            }

            UnityEngine.Debug.Log("[GameManager] Finished registering possessable network object hashes in scene.");
        }

        protected void RegisterNetObjectHashesInScene()
        {
            _netObjectCache.Clear();

            MIVAREXNetObject[] allNetObjects = UnityEngine.Object.FindObjectsOfType<MIVAREXNetObject>();
            foreach (MIVAREXNetObject netObject in allNetObjects)
            {
                // Only unified-setup objects with a non-zero scene id are cached; zero ids are
                // skipped, and a repeated non-zero id makes Add throw.
                if (netObject.UseUnifiedSetup && netObject.UniqueSceneId != 0)
                {
                    _netObjectCache.Add(netObject.UniqueSceneId, netObject.gameObject);
                }
            }

            UnityEngine.Debug.Log("[GameManager] Finished registering network object hashes in scene.");
        }

        /// <summary>
        /// Does nothing when the scene has no SeededRandomisablesManager.
        /// </summary>
        public void SetupSeededRandomisables()
        {
            SeededRandomisablesManager seededRandomisablesManager = UnityEngine.Object.FindObjectOfType<SeededRandomisablesManager>();
            if (seededRandomisablesManager != null)
            {
                seededRandomisablesManager.RollSeededRandomisables();
            }
        }

        /// <summary>
        /// On a hit, a destroyed object is evicted and handed back as a null-equal reference; on a
        /// miss, every cached key is logged after the warning.
        /// </summary>
        protected GameObject GetGameObjectForPossessableNetworkObjectHashId(uint hashID)
        {
            GameObject retObject = null;
            if (_possessableNetObjectCache.ContainsKey(hashID))
            {
                retObject = _possessableNetObjectCache[hashID];
                if (retObject == null)
                {
                    _possessableNetObjectCache.Remove(hashID);
                }
            }
            else
            {
                Debug.LogWarning($"Failed to find possessable with hash - {hashID}");

                foreach (var keyValue in _possessableNetObjectCache)
                {
                    Debug.LogWarning($"Key: {keyValue.Key}");
                }
            }

            return retObject;
        }

        /// <summary>
        /// Same lookup rules as the possessable version, but the miss log also prints each cached
        /// entry's object name.
        /// </summary>
        protected GameObject GetGameObjectForNetObjectHashId(uint hashID)
        {
            GameObject retObject = null;
            if (_netObjectCache.TryGetValue(hashID, out retObject))
            {
                if (retObject == null)
                {
                    _netObjectCache.Remove(hashID);
                }
            }
            else
            {
                Debug.LogWarning($"[GameManager] Failed to find netobject with hash - {hashID}");

                foreach (var keyValue in _netObjectCache)
                {
                    // Destroyed entries are logged as null, since reading their name would throw.
                    Debug.LogWarning($"[GameManager] Key: {keyValue.Key}, GameObject Name: {(keyValue.Value != null ? keyValue.Value.name : "null")}");
                }
            }

            return retObject;
        }

        /// <summary>
        /// Resetting first discards any groups left from a previous call before the new ones are
        /// created.
        /// </summary>
        public void CreateVsGroups(int numGroups)
        {
            _entityVsGroupManager.Reset();
            _entityVsGroupManager.CreateGroups(numGroups);
        }

        /// <summary>
        /// A collider registered by several metrics keeps the collision type of the latest
        /// registration; a null metric, a null collider list and null colliders are ignored.
        /// </summary>
        protected void OnCollisionMetricRegister(CollisionMetricRegister evt)
        {
            if (evt.CollisionMetric != null && evt.CollisionMetric.Colliders != null)
            {
                foreach (Collider collider in evt.CollisionMetric.Colliders)
                {
                    if (collider == null) continue;

                    if (!_collisionMetrics.ContainsKey(collider))
                    {
                        _collisionMetrics.Add(collider, evt.CollisionMetric.CollisionType);
                    }
                    else
                    {
                        _collisionMetrics[collider] = evt.CollisionMetric.CollisionType;
                    }
                }
            }
        }

        /// <summary>
        /// Removal is by collider alone, so unregistering one metric also drops a collider that a
        /// later metric registered again with its own type.
        /// </summary>
        protected void OnCollisionMetricUnregister(CollisionMetricUnregister evt)
        {
            if (evt.CollisionMetric != null && evt.CollisionMetric.Colliders != null)
            {
                foreach (Collider collider in evt.CollisionMetric.Colliders)
                {
                    if (collider == null) continue;

                    // Always remove regardless of existing element
                    _collisionMetrics.Remove(collider);
                }
            }
        }

        /// <summary>
        /// This method does not expect the event structure to authorise no-one but the local player as it specifically
        /// looks for the local player's collider being present upon the ragdoll's collision event.
        /// There is no concept of this event working for remote players for certain metrics reasons.
        /// </summary>
        /// <param name="evt"></param>
        protected void OnPlayerStunnedEvent(MotorFunctionRagdollStateStunned.LocalPlayerStunnedMetricEvent evt)
        {
            // Broadcasts only when the collider has a registered collision type and the challenge
            // metrics manager recognises that type; otherwise the event ends here with no output.
            if (evt.Collider != null)
            {
                if (_collisionMetrics.TryGetValue(evt.Collider, out string collisionType))
                {
                    if (_cachedChallengeMetricsManager.IsKnownCollisionType(collisionType))
                    {
                        Broadcaster.Instance.Broadcast<OnLocalPlayerCollisionMetric>(new OnLocalPlayerCollisionMetric()
                        {
                            CollisionType = collisionType
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Maps the character's main and rolling ball colliders as player colliders, and additionally maps its
        /// extra body colliders (e.g. the ragdoll's) as player-or-ragdoll colliders.
        /// </summary>
        /// <param name="fgcc"></param>
        protected void AddPlayerCollidersToMap(FallGuysCharacterController fgcc)
        {
            // Dictionary.Add throws on a key that is already present, so each character may be
            // added only once, and its main and rolling ball colliders must be distinct and
            // non-null.
            _playerCollidersMaps.Add(fgcc.Collider, fgcc);
            _playerCollidersMaps.Add(fgcc.RollingBallCollider, fgcc);
            
            _playerAndRagdollCollidersMaps.Add(fgcc.Collider, fgcc);
            _playerAndRagdollCollidersMaps.Add(fgcc.RollingBallCollider, fgcc);

            foreach (Collider collider in fgcc.AdditionalBodyColliders)
            {
                _playerAndRagdollCollidersMaps.Add(collider, fgcc);
            }
        }

        /// <summary>
        /// Only main and rolling ball colliders count here; ragdoll and additional body colliders
        /// return false.
        /// </summary>
        public bool IsPlayerCollider(Collider collider)
        {
            return _playerCollidersMaps.ContainsKey(collider);
        }

        public bool IsPlayerCollider(Collider collider, out FallGuysCharacterController fgcc)
        {
            return _playerCollidersMaps.TryGetValue(collider, out fgcc);
        }

        /// <summary>
        /// Also true for additional body colliders, since this map is a superset of the player map.
        /// </summary>
        public bool IsPlayerOrRagdollCollider(Collider collider)
        {
            return _playerAndRagdollCollidersMaps.ContainsKey(collider);
        }

        public bool IsPlayerOrRagdollCollider(Collider collider, out FallGuysCharacterController fgcc)
        {
            return _playerAndRagdollCollidersMaps.TryGetValue(collider, out fgcc);
        }

        /// <summary>
        /// Same rules as the geometry branch of FindObjectForJointTargetDescription: destroyed
        /// entries are evicted and come back as null-equal references.
        /// </summary>
        private GameObject GetGameObjectForGeometryHashId(uint hashID)
        {
            GameObject retObject = null;
            if (_geometryCache.ContainsKey(hashID))
            {
                retObject = _geometryCache[hashID];
                if (retObject == null)
                {
                    _geometryCache.Remove(hashID);
                }
            }

            return retObject;
        }

        /// <summary>
        /// Every RPC callable announced through the awake event is added to the registry so
        /// GetRPCSubjectById can resolve it later.
        /// </summary>
        private void OnAwakeRPCCallable(OnRPCAwake awakeEvent)
        {
            IRPCCallable rpcCallable = awakeEvent.obj;
            _rpcRegistry.Register(rpcCallable);
        }

        protected IRPCCallable GetRPCSubjectById(RPCSubjectId subjectId) => _rpcRegistry.GetRPCSubjectById(subjectId);

        protected void SetRPCRelayer(RPCMessageRelayer deliverRPCMessages)
        {
            _rpcRegistry.SetRPCRelayer(deliverRPCMessages);
        }

        /// <summary>
        /// Replaces any earlier simulator, so the most recently awakened instance is the one used.
        /// </summary>
        private void OnAwakePhysicsSimulator(OnAwake<PhysicsSimulator> awakeEvent)
        {
            _physicsSimulator = awakeEvent.obj;
        }

        /// <summary>
        /// Replaces any earlier camera director, so the most recently awakened instance is the one
        /// used.
        /// </summary>
        private void OnAwakeCameraDirector(OnAwake<CameraDirector> awakeEvent)
        {
            _cameraDirector = awakeEvent.obj;
            UnityEngine.Debug.Log("[GameManager] CameraDirector set to " + _cameraDirector.name);
        }

#region Level Behaviour Events
        /// <summary>
        /// LevelModifierSets can specify extra managers to be instantiated, given the Addressable names found within
        /// the GameManager.
        /// </summary>
        /// <param name="spawnType"></param>
        protected void SpawnGameManagerPrefabForGameManagerSpawnType(GameManagerSpawnTypes spawnType) 
        {
            // Spawn types other than TailTag and Infected do nothing. Each call instantiates a new
            // copy from the cached asset, which is loaded only on the first call after
            // construction or Shutdown.
            switch (spawnType)
            {
            case GameManagerSpawnTypes.TailTag:
                {
                    if (m_tailTagManagerObj == null)
                    {
                        m_tailTagManagerObj = Singleton<AddressableAssetManager>.Instance.LoadAsset<UnityEngine.Object>(TAILTAG_MANAGER_NAME);
                    }
                    UnityEngine.Object.Instantiate(m_tailTagManagerObj);
                }
                break;

            case GameManagerSpawnTypes.Infected:
                {
                    if (m_infectedManagerObj == null)
                    {
                        m_infectedManagerObj = Singleton<AddressableAssetManager>.Instance.LoadAsset<UnityEngine.Object>(INFECTED_MANAGER_NAME);
                    }
                    UnityEngine.Object.Instantiate(m_infectedManagerObj);
                }
                break;
            }
        }

        /// <summary>
        /// Releases each loaded manager asset by its name and clears the cached reference, so the
        /// next spawn loads it again.
        /// </summary>
        private void DespawnGameManagerPrefabForGameManagerSpawnType()
        {
            if (m_tailTagManagerObj != null)
            {
                Singleton<AddressableAssetManager>.Instance.Release(TAILTAG_MANAGER_NAME);
                m_tailTagManagerObj = null;
            }
            if (m_infectedManagerObj != null)
            {
                Singleton<AddressableAssetManager>.Instance.Release(INFECTED_MANAGER_NAME);
                m_infectedManagerObj = null;
            }
        }
#endregion // Level Events

    }
}
