/*
 * Spawns networked prefabs on the server from a weighted list of entries and keeps a list of live
 * instances capped by a maximum count. Awake caches each entry's audio payload, preloads sound
 * banks and, on clients, preallocates pooled objects. Start disables the component on clients, so
 * spawning and per-frame checks run only on the server. A spawn goes through TryTriggerSpawn: it
 * purges destroyed instances, checks blockage and the spawn policy, instantiates the selected
 * entry at a spawn point with initial motion, and then picks the next entry by the selection
 * policy. Pre-spawning fills the level up front, either from placed scene objects or from a count
 * scaled by the number of players.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FG.Common;
using FMODUnity;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace Levels.Obstacles
{
    /// <summary>
    /// Derived spawners only decide when to call TrySpawn, TryTriggerSpawn or SpawnSpecific;
    /// selection, capping and instance tracking stay here. The seeded generator passed to
    /// HandleRandomisation drives the weighted entry choice, while positions, rotations and
    /// velocities use Unity's global Random.
    /// </summary>
    public abstract class COMMON_PrefabSpawnerBase : SeededRandomisable
    {
        /// <summary>
        /// Static registers the scene objects listed in _preSpawnedObjects at Start. PlayerRatioed
        /// waits for the server's game-parameter event and spawns a count scaled by the number of
        /// players, which also becomes the cap returned by MaxObjects.
        /// </summary>
        public enum PreSpawnMode
        {
            Static,
            PlayerRatioed
        }
        
        /// <summary>
        /// Only affects clients. With the second strategy, each pre-spawnable entry gets
        /// ceil(MaxObjects / entry count) + 1 pooled objects in Awake, clipped to
        /// _clientPoolingInstanceLimitPerType.
        /// </summary>
        public enum ClientPoolingStrategy
        {
            NoPreallocation,
            PreallocateMaxInstancesOverNumEntriesPlusOne
        }

        [Serializable] // Must be serializable so it can be shuffled and iterated over
        public class SpawnerEntry : IWeightedEntry
        {
            /// <summary>
            /// Prefab to spawn. It needs a bootstrapper or a net object with unified setup,
            /// otherwise InstantiateObject reports a critical error.
            /// </summary>
            public GameObject value;
            /// <summary>
            /// The number of most recent spawns this entry must be absent from before a random pick
            /// can choose it again; zero or less disables the check.
            /// </summary>
            public int spawnBuffer;
            /// <summary>
            /// Local-space initial velocity. It is converted to world space through this spawner's
            /// transform and is applied only if the spawned object has a Rigidbody.
            /// </summary>
            public Vector3 velocity;
            /// <summary>
            /// Maximum deviation of the velocity direction, in degrees; the speed is kept.
            /// </summary>
            public float velocityAngleVariance;
            /// <summary>
            /// Range for the angular speed. The sign is flipped at random and the axis comes from a
            /// random point in the unit sphere, so the final spin can be smaller than this minimum.
            /// </summary>
            public float angularVelocityMagnitudeMin;
            public float angularVelocityMagnitudeMax;
            public bool randomSpawnRotation;
            public float Weight => weight;

            /// <summary>
            /// Relative chance among the entries that are eligible at the moment of a random pick.
            /// </summary>
            public float weight = 1.0f;
            /// <summary>
            /// False keeps this entry out of bulk pre-spawns and out of client preallocation.
            /// </summary>
            public bool canBePreSpawned = true;
            [AudioEvent] public string cannonAudioOverride = string.Empty;
            /// <summary>
            /// Built in Awake as the audio override, a comma, then the squared max distance (-1
            /// when unset). It is copied to networked onSpawn listeners on each spawn.
            /// </summary>
            [NonSerialized, HideInInspector] public string payload = string.Empty;
        }

        /// <summary>
        /// DestroyOldSpawnNew always spawns, then destroys the oldest instances beyond MaxObjects.
        /// WaitUntilOldDestroyed refuses to spawn once the live count has reached MaxObjects.
        /// </summary>
        protected enum SpawnPolicy { DestroyOldSpawnNew, WaitUntilOldDestroyed }
        /// <summary>
        /// Random makes a weighted pick among eligible entries after each spawn, Cycle steps to the
        /// next index with wrap-around, and Same keeps the index.
        /// </summary>
        protected enum ObjectSelectionPolicy { Random, Cycle, Same }

        /// <summary>
        /// Radius of a random sphere offset added to the chosen spawn point; zero uses the point
        /// exactly.
        /// </summary>
        [FormerlySerializedAs("_positionJitter"), Range(0, 10)] public float positionRadius = 0.0f;
        /// <summary>
        /// Example: 20 scales the world velocity by a random factor between 0.8 and 1.2.
        /// </summary>
        [Tooltip("Percentage 0-100% of the Initial Velocity that will be randomly added/subtracted to the Initial Velocity"), Range(0, 100)] public float velocityJitter = 0;

        /// <summary>
        /// Multiplied by the player count and rounded up to get the player-ratioed pre-spawn count
        /// and cap.
        /// </summary>
        [SerializeField] protected float _spawnedItemsPerPlayer = 0f;
        public UnityEvent onSpawn; //To send a event when spawn!

        public Action OnSelectedEntryChanged;
        /// <summary>
        /// Raised each time a spawn is refused because something is blocking the trigger.
        /// </summary>
        public Action OnBackfire;
        /// <summary>
        /// Receives the remaining live instance count whenever instances leave the list.
        /// </summary>
        public Action<int> OnDespawnedInstance;

        protected int _numberOfPlayers = 0;
        /// <summary>
        /// Stays zero until the server receives the game-parameter event, so a PlayerRatioed
        /// spawner has a cap of zero before then.
        /// </summary>
        protected int _playerRatioedMaxObjects = 0;

        public const int InvalidEntryIndex = -1;

        /// <summary>
        /// Example: PlayerRatioed with 7 players at 0.5 per player gives ceil(3.5) = 4, clipped to
        /// maxInstances.
        /// </summary>
        protected int MaxObjects => _preSpawnMode == PreSpawnMode.PlayerRatioed ? _playerRatioedMaxObjects : maxInstances;

        [SerializeField] protected List<SpawnerEntry> _spawnObjects = new List<SpawnerEntry>();
        [Range(1, 50)] public int maxInstances = 5;
        [SerializeField] protected SpawnPolicy spawnPolicy;
        [SerializeField, Tooltip("It determines which object will be spawned next.")] ObjectSelectionPolicy _objectSelectionPolicy;
        
        [SerializeField] private List<GameObject> _spawnPoints = new List<GameObject>();

        [SerializeField] protected PreSpawnMode _preSpawnMode = PreSpawnMode.Static;
        [SerializeField] private List<GameObject> _preSpawnedObjects = new List<GameObject>();
        [SerializeField] private List<GameObject> _preSpawnPoints = new List<GameObject>();

        [SerializeField] protected ClientPoolingStrategy _clientPoolingStrategy = ClientPoolingStrategy.PreallocateMaxInstancesOverNumEntriesPlusOne;
        [SerializeField, Tooltip("Prevents any preallocations above this number for an entry type, regardless of pooling strategy. This safeguards memory in case maxInstances is high or 'don't care, spawn lots'.")]
        protected int _clientPoolingInstanceLimitPerType = 4;
        
        /// <summary>
        /// When set, LateUpdate drops destroyed instances every frame instead of only before each
        /// spawn attempt.
        /// </summary>
        [SerializeField] private bool _doContinualNullInstanceCheck = false;
        /// <summary>
        /// Live spawned objects in spawn order. Index 0 is the oldest and is removed first when
        /// trimming to the cap.
        /// </summary>
        protected List<GameObject> _currentInstances = new List<GameObject>();
        /// <summary>
        /// Recent spawn history, oldest first. It is trimmed to the largest spawnBuffer among the
        /// entries and keeps buffered entries from repeating.
        /// </summary>
        protected List<SpawnerEntry> _lastEntriesSpawned = new List<SpawnerEntry>();

        private FGRandom _rand;
        /// <summary>
        /// Makes the invalid-index error in SpawnSelected log only once per spawner.
        /// </summary>
        private bool _hasLoggedSpawnError = false;
        private int _selectedEntryIndex = InvalidEntryIndex;

        /// <summary>
        /// Treats a null or empty list as zero.
        /// </summary>
        private int _currentInstancesCount => !_currentInstances.IsNullOrEmpty() ? _currentInstances.Count : 0;

        #region Blockage detection

        [SerializeField] protected bool _enableBlockageDetection = false;
        /// <summary>
        /// Counts non-trigger colliders currently inside the blockage trigger; any value above zero
        /// blocks spawning.
        /// </summary>
        protected int _blockageObjectCount = 0;
        [SerializeField] protected ColliderEvents _blockageTriggerColEvents;
        #endregion

        /// <summary>
        /// Static scratch list shared by all spawners so a random pick does not allocate; it is
        /// cleared at the start of every use.
        /// </summary>
        private static readonly List<SpawnerEntry> _sharedValidSpawnObjects = new List<SpawnerEntry>();

        #region Select Obstacle Index
        /// <summary>
        /// The setter raises OnSelectedEntryChanged only when the value actually changes.
        /// </summary>
        public int SelectedEntryIndex
        {
            get
            {
                return _selectedEntryIndex;
            }
            private set
            {
                if (value == _selectedEntryIndex)
                {
                    return;
                }

                _selectedEntryIndex = value;
                OnSelectedEntryChanged?.Invoke();
            }
        }


        /// <summary>
        /// Converts the entry's local velocity to world space and tilts its direction by a random
        /// angle of up to velocityAngleVariance, keeping the speed. The tangent of the angle is the
        /// radius of a disc at unit distance along forward. A random point in that disc is rotated
        /// so that forward lines up with the velocity direction, then added to the unit direction
        /// and renormalised. Example: a 45 degree variance gives tan = 1, so the tilt reaches at
        /// most 45 degrees.
        /// </summary>
        private Vector3 GetInitialWorldVelocity(SpawnerEntry spawnerEntry)
        {
            Vector3 cachedVelocity = CachedTransform.TransformDirection(spawnerEntry.velocity);

            float velocityMagnitude = cachedVelocity.magnitude;
            Vector3 cachedVelocityNormalized = cachedVelocity.normalized;
            float varianceRadians = spawnerEntry.velocityAngleVariance * Mathf.Deg2Rad;
            float offsetDirectionMagnitude = Mathf.Tan(varianceRadians);
            Vector3 offsetDirection = (Vector3)(Random.insideUnitCircle * offsetDirectionMagnitude);
            Quaternion rotationQuaternion = Quaternion.FromToRotation(Vector3.forward, cachedVelocityNormalized);
            offsetDirection = rotationQuaternion * offsetDirection;
            Vector3 variedWorldVelocity = (cachedVelocityNormalized + offsetDirection).normalized * velocityMagnitude;

            return variedWorldVelocity;
        }
        #endregion

        #region Setup

        /// <summary>
        /// Runs on both server and client. The pool-return subscription lets pooled objects leave
        /// _currentInstances. Only the server listens for the game-parameter event, because only
        /// the server spawns.
        /// </summary>
        protected virtual void Awake()
        {
            MIVAREXNetObjectPool.ObjectReturned += RemoveReference;

            if (GameState.IsGameServer)
            {
                Events.Broadcaster.Instance.Register<CommonEvents.SetupGameParametersEvent>(SetupPreSpawnPlayerRatioedObjects);
            }

            // Random leaves the index invalid until HandleRandomisation supplies the seeded
            // generator. Cycle and Same start at the first entry if there is one.
            switch (_objectSelectionPolicy)
            {
                case ObjectSelectionPolicy.Random:
                    SelectedEntryIndex = InvalidEntryIndex;
                    break;
                case ObjectSelectionPolicy.Cycle:
                case ObjectSelectionPolicy.Same:
                    if (_spawnObjects.Count > 0)
                    {
                        SelectedEntryIndex = 0;
                    } else
                    {
                        SelectedEntryIndex = InvalidEntryIndex;
                    }
                    break;
                default:
                    GDbg.assert(false, "Unhandled case.", this);
                    break;
            }

            
            foreach (SpawnerEntry entry in _spawnObjects)
            {

                float cannonAudioOverrideSqrMaxDistance = -1f; // TIL that it's OK (and cleaner than NaN I wager) to use this convention since debug asserts never allow negative
                if (entry.value.TryGetComponent<CannonSpawnableAudio>(out CannonSpawnableAudio cannonAudio))
                {
                    // The prefab's own audio component overwrites whatever was set for
                    // cannonAudioOverride in the inspector.
                    entry.cannonAudioOverride = cannonAudio.AudioOnCannonFireOverride;
                    
                    if (cannonAudio.AudioOnCannonFireMaxDistanceOverride >= 0.0f) // don't cache negative values for distance override
                    {
                        // Example: a 20 m override is stored as 400.
                        cannonAudioOverrideSqrMaxDistance = cannonAudio.AudioOnCannonFireMaxDistanceOverride * cannonAudio.AudioOnCannonFireMaxDistanceOverride;
                    }
                }

                // Always cache the override. It will be restored when this spawn triggers.
                entry.payload = entry.cannonAudioOverride + "," + cannonAudioOverrideSqrMaxDistance.ToString();

                #region Sound Banks

                // Preload sound banks (because of async loading this is better than letting FMOD handle it)
                if (GameState.HasGameClient && entry.value.TryGetComponent(out SoundBankLoader soundBankLoader))
                {
                    soundBankLoader.PreloadBanksFromPrefab();
                }
                #endregion

                #region Client Instance Preallocation
                
                if (_clientPoolingStrategy == ClientPoolingStrategy.PreallocateMaxInstancesOverNumEntriesPlusOne && !GameState.IsGameServer && entry.canBePreSpawned)
                {
                    // Example: MaxObjects 5 over 2 entries gives ceil(2.5) + 1 = 4 pooled objects
                    // per entry. On clients the player-ratioed cap is never set, so a
                    // PlayerRatioed spawner gets ceil(0) + 1 = 1 here.
                    int numInstances = Mathf.CeilToInt((float)MaxObjects / (float)_spawnObjects.Count) + 1;
                    
                    // If this is below the global limit, use that.
                    int instanceLimit = Mathf.Min(numInstances, _clientPoolingInstanceLimitPerType);
                
                    GameState.GetNetObjectManager.PreallocateNetObjects(entry.value, instanceLimit);
                }
                
                #endregion
            }

            // Validate blockage trigger col events reference
            if (_enableBlockageDetection)
            {
                GDbg.assert(_blockageTriggerColEvents != null, "Blockage Detection is enabled on '" + this.name + "', but no Blockage Trigger Collider Events assigned.", null);
            }
        }

        /// <summary>
        /// Clients disable the component, so Update and LateUpdate stop there. The server
        /// pre-spawns static objects and starts counting blockage colliders.
        /// </summary>
        protected virtual void Start()
        {
            if (!GameState.IsGameServer)
            {
                enabled = false; // only server has effect on objects!
                return;
            }

            if (_preSpawnMode == PreSpawnMode.Static)
            {
                PreSpawnStaticObjects();
            }

            // Start detecting blockage of the trigger col events
            if (_enableBlockageDetection && _blockageTriggerColEvents != null)
            {
                _blockageTriggerColEvents.OnTriggerEnterAction += HandleBlockageOnTriggerEnter;
                _blockageTriggerColEvents.OnTriggerExitAction += HandleBlockageOnTriggerExit;
            }
        }

        /// <summary>
        /// Stores the seeded generator used for every later weighted pick. With the Random policy
        /// it picks the first entry now and returns a description of the choice; otherwise it
        /// returns an empty string.
        /// </summary>
        public override string HandleRandomisation(FGRandom rand)
        {
            _rand = rand;

            if (_objectSelectionPolicy == ObjectSelectionPolicy.Random)
            {
                SelectedEntryIndex = GetRandomValidSpawnEntryIndex();


                return string.Format("COMMON_PrefabSpawnerBase '{0}' randomly selected entry {1}.", gameObject.name, SelectedEntryIndex);
            }

            return "";
        }

        /// <summary>
        /// Purging first means destroyed instances no longer count against the
        /// WaitUntilOldDestroyed cap.
        /// </summary>
        protected bool ClearNullEntriesAndCheckCanSpawn()
        {
            ClearNullReferencesFromInstanceList();
            return CanPerformSpawn();
        }

        protected virtual void LateUpdate()
        {
            if (_doContinualNullInstanceCheck)
            {
                ClearNullReferencesFromInstanceList();
            }
        }

        /// <summary>
        /// Mirrors Awake: it removes the pool and event subscriptions and, on clients, unloads the
        /// sound banks preloaded for each entry.
        /// </summary>
        protected void OnDestroy()
        {
            MIVAREXNetObjectPool.ObjectReturned -= RemoveReference;

            if (GameState.IsGameServer)
            {
                Events.Broadcaster.Instance.Deregister<CommonEvents.SetupGameParametersEvent>(SetupPreSpawnPlayerRatioedObjects);

                if (_blockageTriggerColEvents != null)
                {
                    _blockageTriggerColEvents.OnTriggerEnterAction -= HandleBlockageOnTriggerEnter;
                    _blockageTriggerColEvents.OnTriggerExitAction -= HandleBlockageOnTriggerExit;
                }
            }

            if (GameState.HasGameClient)
            {
                foreach (SpawnerEntry entry in _spawnObjects)
                {
                    if (entry.value.TryGetComponent(out SoundBankLoader soundBankLoader))
                    {
                        soundBankLoader.UnloadBanksFromPrefab();
                    }
                }
            }
        }

        #endregion

        #region Interface

        // Use when expected to spawn event (animator timings etc.)
        public void TrySpawn()
        {
            // The result is discarded. TryTriggerSpawn is virtual, so derived overrides also run
            // here.
            TryTriggerSpawn();
        }

        // Use when external methods needs to know if spawn succeeded
        public virtual bool TryTriggerSpawn()
        {
            // The order matters: null purge, then blockage and policy check, then spawn. The next
            // entry is chosen only after a successful spawn, so a refused attempt retries the same
            // selection.
            if (!ClearNullEntriesAndCheckCanSpawn()) return false;

            if (SpawnSelected())
            {
                SelectEntryIndexAccordingToPolicy();
                return true;
            }

            return false;
        }
        #endregion

        // Invoked by server after all game parameters are set up
        void SetupPreSpawnPlayerRatioedObjects(CommonEvents.SetupGameParametersEvent evt)
        {
            // The player count is stored even in Static mode; only PlayerRatioed spawners
            // pre-spawn from it.
            _numberOfPlayers = evt.NumPlayers;
            if (_preSpawnMode == PreSpawnMode.PlayerRatioed)
            {
                PreSpawnPlayerRatioedObjects(_numberOfPlayers);
            }
        }

        /// <summary>
        /// Registers placed scene objects as instances instead of creating new ones. Possessable
        /// objects are added at once. Bootstrapped and unified-setup net objects are added when
        /// their async callback fires, and anything else is ignored.
        /// </summary>
        protected void PreSpawnStaticObjects()
        {
            foreach (GameObject precreated in _preSpawnedObjects)
            {
                if (precreated.TryGetComponent<MIVAREXNetObjectPossessable>(out MIVAREXNetObjectPossessable _))
                {
                    _currentInstances.Add(precreated);
                }
                else if (precreated.TryGetComponent<MIVAREXNetObjectBootstrapper>(out MIVAREXNetObjectBootstrapper bootstrapper))
                {
                    bootstrapper.BootstrapObject(go => { _currentInstances.Add(go); });
                }
                else if (precreated.TryGetComponent(out MIVAREXNetObject mivarexNetObject)) // temp until all prefabs are bootstrapped
                {
                    if (mivarexNetObject.UseUnifiedSetup)
                    {
                        mivarexNetObject.SpawnPrefab(asyncObj => { _currentInstances.Add(asyncObj); });
                    }
                }
            }
        }

        /// <summary>
        /// Sets the cap and fills it in one pass over the pre-spawn points. Example: 5 players at
        /// 0.25 per player give ceil(1.25) = 2 objects.
        /// </summary>
        protected void PreSpawnPlayerRatioedObjects(int playerCount)
        {
            _playerRatioedMaxObjects = Mathf.Min(Mathf.CeilToInt(playerCount * _spawnedItemsPerPlayer), maxInstances);
            BulkSpawn(_playerRatioedMaxObjects, _preSpawnPoints, isPreSpawning:true);
        }

        /// <summary>
        /// Destroyed objects compare equal to null in Unity. The loop walks forward and steps the
        /// index back after each removal, so the element shifted into the freed slot is still
        /// checked. OnDespawnedInstance fires once, with the new count, and only if something was
        /// removed.
        /// </summary>
        protected void ClearNullReferencesFromInstanceList()
        {
            int currentInstances = _currentInstancesCount;

            for (int i = 0; i < _currentInstances.Count; i++)
            {
                if (_currentInstances[i] == null)
                {
                    // Remove the null entry from the list
                    _currentInstances.RemoveAt(i);
                    i--; // Decrement the index to account for the removed entry
                }
            }

            if (_currentInstancesCount < currentInstances)
            {
                OnDespawnedInstance?.Invoke(_currentInstancesCount);
            }
        }

        /// <summary>
        /// Blockage is checked first and fires OnBackfire. DestroyOldSpawnNew never refuses,
        /// because trimming happens after instantiation.
        /// </summary>
        protected bool CanPerformSpawn()
        {
            if (_enableBlockageDetection && _blockageObjectCount > 0)
            {
                OnBackfire?.Invoke();
                return false;
            }

            switch (spawnPolicy)
            {
                case SpawnPolicy.DestroyOldSpawnNew:
                    return true;
                case SpawnPolicy.WaitUntilOldDestroyed:
                    return _currentInstances.Count < MaxObjects;
            }

            return false;
        }

        // More performant version of SpawnEntry() when multiple objects need to be spawned simultaneously.
        protected void BulkSpawn(int itemsToSpawn, List<GameObject> spawnPoints, bool isPreSpawning)
        {
            // Skips CanPerformSpawn and the selected index, so each item is a fresh weighted pick
            // at its own spawn point. The passed list is shuffled in place, which changes its
            // order for the caller. Each pick joins the history at once, so spawnBuffer also
            // applies within the batch.
            if (!GameState.IsGameServer) return;

            spawnPoints.Shuffle();
            for (int i = 0; i < itemsToSpawn; ++i)
            {
                if (i >= spawnPoints.Count)
                {
                    Debug.LogError(
                        $"COMMON_PrefabSpawnerBase: Tried to spawn {itemsToSpawn} items but could only find {i} available spawn points.",
                        this);
                    return;
                }

                // This can return null when no entry is eligible, and the bulk spawn then stops.
                SpawnerEntry entryToSpawn = GetRandomValidSpawnEntry(isPreSpawning);
                if (entryToSpawn == null) return;
                // Example: 4 items and 3 points spawn three objects, then log an error and return.
                InstantiateObject(entryToSpawn, spawnPoints[i].transform.position);
                _lastEntriesSpawned.Add(entryToSpawn);
                ClearLastEntriesSpawned();
            }
        }

        /// <summary>
        /// Server-only spawn of the entry at SelectedEntryIndex. It returns false on clients or
        /// when no entry is selected, for example under the Random policy before
        /// HandleRandomisation has run.
        /// </summary>
        protected bool SpawnSelected(bool isPreSpawning = false)
        {
            if (!GameState.IsGameServer) return false;

            if (SelectedEntryIndex < 0)
            {
                if (!_hasLoggedSpawnError)
                {
                    if (_objectSelectionPolicy == ObjectSelectionPolicy.Random)
                    {
                        Debug.LogError("[COMMON_PrefabSpawnerBase, " + gameObject.name + "] Cannot spawn now: SelectedEntryIndex is invalid. One known cause is failed registration to the SeededRandomisablesManager. Check that this component is there and resave scene if not.");
                    } else
                    {
                        Debug.LogError("[COMMON_PrefabSpawnerBase, " + gameObject.name + "] Cannot spawn now: SelectedEntryIndex is invalid.");
                    }
                    _hasLoggedSpawnError = true;
                }
                return false;
            }

            SpawnerEntry entryToSpawn = SelectedEntryIndex >= 0 ? _spawnObjects[SelectedEntryIndex] : null;
            Spawn(entryToSpawn);
            return entryToSpawn != null;
        }

        /// <summary>
        /// Bypasses the selected index, the blockage check, the spawn policy and the null purge;
        /// only the server check applies.
        /// </summary>
        protected void SpawnSpecific(SpawnerEntry entryToSpawn)
        {
            if (!GameState.IsGameServer) return;
            Spawn(entryToSpawn);
        }

        /// <summary>
        /// The position is a random spawn point plus radius jitter. The entry joins the recent
        /// history before onSpawn runs.
        /// </summary>
        private void Spawn(SpawnerEntry entryToSpawn)
        {
            InstantiateObject(entryToSpawn, GetInitialPosition());
            _lastEntriesSpawned.Add(entryToSpawn);
            ClearLastEntriesSpawned();

            string payload = entryToSpawn.payload;
            // Persistent listeners that are networked events get this entry's payload written
            // before invocation. The implicit bool check skips destroyed targets.
            for (int i = 0, n = onSpawn.GetPersistentEventCount(); i < n; i++)
            {
                if (onSpawn.GetPersistentTarget(i) is SimpleNetworkedEvent networkEvent && networkEvent)
                {
                    networkEvent.Payload = payload;
                }
            }

            onSpawn?.Invoke();
        }

        #region Chooses next item in the list

        public void SelectNextEntryIndex()
        {
            // Example: with 3 entries, index 2 wraps to 0 and the invalid index -1 becomes 0.
            SelectedEntryIndex = _spawnObjects.Count > 0 ? (SelectedEntryIndex + 1) % _spawnObjects.Count : InvalidEntryIndex;
        }

        public void SelectPreviousEntryIndex()
        {
            // Stepping back from 0 or from the invalid index wraps to the last entry; with no
            // entries the result is invalid.
            SelectedEntryIndex = SelectedEntryIndex > 0
                ? SelectedEntryIndex - 1
                : _spawnObjects.Count > 0 ? _spawnObjects.Count - 1 : InvalidEntryIndex;
        }

        /// <summary>
        /// Called only after a successful spawn.
        /// </summary>
        private void SelectEntryIndexAccordingToPolicy()
        {
            switch (_objectSelectionPolicy)
            {
                case ObjectSelectionPolicy.Random:
                    SelectedEntryIndex = GetRandomValidSpawnEntryIndex();
                    break;
                case ObjectSelectionPolicy.Cycle:
                    SelectNextEntryIndex();
                    break;
                case ObjectSelectionPolicy.Same:
                    // do not change the index
                    break;
                default:
                    GDbg.assert(false, "Unhandled case.", this);
                    break;
            }
        }

        /// <summary>
        /// Returns null when no entry is eligible; BulkSpawn stops on that.
        /// </summary>
        private SpawnerEntry GetRandomValidSpawnEntry(bool isPreSpawning)
        {
            int index = GetRandomValidSpawnEntryIndex(isPreSpawning);
            
            if (index != InvalidEntryIndex)
            {
                return _spawnObjects[index];
            }
            
            return null;
        }

        /// <summary>
        /// Collects the entries that pass EntryCanBeSpawned into the shared list and makes one
        /// weighted pick with the seeded generator. It then maps the pick back to its index in
        /// _spawnObjects. With no eligible entry it logs an error and returns the invalid index.
        /// </summary>
        private int GetRandomValidSpawnEntryIndex(bool isPreSpawning = false)
        {
            _sharedValidSpawnObjects.Clear(); // _sharedValidSpawnObjects should not contain any data after use.

            // go through all possible entries and see if any of them are eligible to spawn
            foreach (SpawnerEntry e in _spawnObjects)
            {
                if (EntryCanBeSpawned(e, isPreSpawning))
                {
                    _sharedValidSpawnObjects.Add(e);
                }
            }

            // choose an entry from the eligible entries
            int selectedIndex;
            if (_sharedValidSpawnObjects.Count > 0)
            {
                selectedIndex = _spawnObjects.IndexOf(_sharedValidSpawnObjects.WeightedRandomChoice(_rand.value));
            }
            else
            {
                selectedIndex = InvalidEntryIndex;
                GDbg.DebugLogError("[COMMON_PrefabSpawnerBase] No valid entries to spawn found!", this);
            }

            return selectedIndex;
        }

        /// <summary>
        /// Example: spawnBuffer 2 with history A, B, C (newest last) checks C and B, so B is
        /// rejected and A is allowed.
        /// </summary>
        private bool EntryCanBeSpawned(SpawnerEntry entry, bool isPreSpawning)
        {
            if (!entry.canBePreSpawned && isPreSpawning)
                return false;

            if (entry.spawnBuffer <= 0)
                return true;
            
            // See if the entry was spawned recently
            for (int i = 0; i < entry.spawnBuffer && _lastEntriesSpawned.Count > i; i++)
            {
                int indexToCheck = _lastEntriesSpawned.Count - 1 - i;
                if (_lastEntriesSpawned[indexToCheck] == entry)
                {
                    return false;
                }
            }

            return true;
        }

        private int CalculateMaxBufferSizeNeeded()
        {
            int maxBuffer = 0;
            foreach (SpawnerEntry entry in _spawnObjects)
            {
                maxBuffer = Mathf.Max(maxBuffer, entry.spawnBuffer);
            }

            return maxBuffer;
        }

        /// <summary>
        /// Keeps just enough history for the largest spawnBuffer by dropping the oldest items.
        /// Example: buffers 0, 2 and 3 keep the last three spawns, and all zeros keep none.
        /// </summary>
        private void ClearLastEntriesSpawned()
        {
            int maxBufferSize = CalculateMaxBufferSizeNeeded();
            while (_lastEntriesSpawned.Count > maxBufferSize)
            {
                _lastEntriesSpawned.RemoveAt(0);
            }
        }
        #endregion

        #region Instantiate Prefabs & Initialize Properties

        /// <summary>
        /// Instantiation completes through a callback, so the instance is registered and given
        /// motion in OnInstantiateObject, not here. Rotation comes from the entry and scale from
        /// the prefab's local scale. Bootstrapped prefabs go through the server actioner; others
        /// need a net object with unified setup.
        /// </summary>
        private void InstantiateObject(SpawnerEntry entry, Vector3 spawnPosition)
        {
            Quaternion spawnRotation = GetInitialRotation(entry);
            Vector3 spawnScale = entry.value.transform.localScale;

            void OnInstantiateFn(GameObject go)
            {
                OnInstantiateObject(go, entry);
            }

            if (entry.value.TryGetComponent<MIVAREXNetObjectBootstrapper>(out MIVAREXNetObjectBootstrapper bootstrapper))
            {
                GameStateServerActioner.SetupNetworkObject(bootstrapper, spawnPosition, spawnRotation, spawnScale, OnInstantiateFn);
            } else if (entry.value.TryGetComponent<MIVAREXNetObject>(out MIVAREXNetObject mivarexNetObject)) // temp until all prefabs are bootstrapped
            {
                if (mivarexNetObject.UseUnifiedSetup)
                {
                    mivarexNetObject.SpawnPrefab(spawnPosition, spawnRotation, spawnScale, OnInstantiateFn);
                }
                else
                {
                    GDbg.CriticalError($"Can't spawn prefab {entry.value.name}: it has no bootstrapper and its NetObject does not have UnifiedSetup enabled", this);
                }
            }
            else
            {
                GDbg.CriticalError($"Can't spawn prefab {entry.value.name} as it's missing a MIVAREXNetObject!");
            }

            // To avoid seeing bounding boxes as well as clean, themed style of spawned game objects, scaling up needs to be done after instantiation
            spawnScale = new Vector3(0, 0, 0);
            DOTween.To(() => spawnScale, x => spawnScale = x, new Vector3(1, 1, 1), 0.1f);
        }

        /// <summary>
        /// Runs when the spawn completes; a null object is ignored and never enters the list. After
        /// the new instance is activated and registered, DestroyOldSpawnNew trims the oldest
        /// instances until the count fits MaxObjects. With a cap of zero and no other instances,
        /// the new object itself is destroyed.
        /// </summary>
        private void OnInstantiateObject(GameObject go, SpawnerEntry spawnerEntry)
        {
            if (go == null)
                return;

            if (go.TryGetComponent(out Rigidbody rb))
            {
                ApplyInitialVelocity(rb, spawnerEntry);
                ApplyInitialAngularVelocity(rb, spawnerEntry);
            }

            go.SetActive(true);
            _currentInstances.Add(go);

            if (spawnPolicy == SpawnPolicy.DestroyOldSpawnNew)
            {
                while (_currentInstances.Count > MaxObjects)
                {
                    DestroyInstanceAtIndex(0);
                }
            }
        }

        /// <summary>
        /// The absolute value makes a negative radius behave like a positive one.
        /// </summary>
        private Vector3 GetInitialPosition()
        {
            var pos = ChooseSpawnPosition();
            if (!Mathf.Abs(positionRadius).Equals(0.0f))
            {
                pos += Random.insideUnitSphere * positionRadius;
            }

            return pos;
        }

        /// <summary>
        /// Shuffles the whole list on each call to take a random first element; with no spawn
        /// points the spawner's own position is used.
        /// </summary>
        private Vector3 ChooseSpawnPosition()
        {
            if (_spawnPoints != null && _spawnPoints.Count > 0)
            {
                _spawnPoints.Shuffle();
                return _spawnPoints[0].transform.position;
            }
            return CachedTransform.position;
        }

        /// <summary>
        /// Uses a fully random rotation when the entry asks for one, otherwise the spawner's
        /// rotation.
        /// </summary>
        private Quaternion GetInitialRotation(SpawnerEntry spawnEntry)
        {
            if (spawnEntry.randomSpawnRotation)
            {
                return Random.rotation;
            }
            return CachedTransform.rotation;
        }

        /// <summary>
        /// Example: velocityJitter 20 and a roll of -10 give a factor of -0.1, so the speed drops
        /// by ten percent and the direction stays.
        /// </summary>
        private void ApplyInitialVelocity(Rigidbody rb, SpawnerEntry spawnerEntry)
        {
            Vector3 initialWorldVelocity = GetInitialWorldVelocity(spawnerEntry);
            // Apply velocity with slight jitter
            if (!velocityJitter.Equals(0.0f))
            {
                float jitter = Random.Range(-velocityJitter, velocityJitter) * 0.01f;
                rb.velocity = initialWorldVelocity + (initialWorldVelocity * jitter);
            }
            else
            {
                rb.velocity = initialWorldVelocity;
            }
        }

        /// <summary>
        /// Rolls a magnitude between the entry's min and max and picks its sign by coin flip. It
        /// then multiplies by a random vector inside the unit sphere, which sets the axis and can
        /// shrink the length.
        /// </summary>
        private void ApplyInitialAngularVelocity(Rigidbody rb, SpawnerEntry spawnerEntry)
        {
            // Randomly determine w/ 1/2 odds if the velocity magnitude should be negative
            bool isNegative = RandomUtils.GetRandomBool();
            float randomMagnitude = Random.Range(spawnerEntry.angularVelocityMagnitudeMin, spawnerEntry.angularVelocityMagnitudeMax);
            if (isNegative)
            {
                randomMagnitude *= -1;
            }

            rb.angularVelocity = Random.insideUnitSphere * randomMagnitude;
        }
        #endregion

        #region Destroy instances

        /// <summary>
        /// Each call removes index 0, so the loop ends after one pass per instance and fires
        /// OnDespawnedInstance once per instance.
        /// </summary>
        public void DespawnAllInstances()
        {
            while (_currentInstances.Count > 0)
            {
                DestroyInstanceAtIndex(0);
            }
        }

        /// <summary>
        /// The reference is removed before the destroy request, so the list never holds an object
        /// being destroyed. In a networked game a request is sent only for objects with a valid net
        /// ID. The despawn notification fires even when the stored reference was already destroyed.
        /// </summary>
        private void DestroyInstanceAtIndex(int instanceIndex)
        {
            GameObject instance = _currentInstances[instanceIndex];
            _currentInstances.RemoveAt(instanceIndex);

            if (instance != null)
            {
                if (GameState.IsNetworkedGame)
                {
                    MIVAREXNetObject netObject = instance.GetComponent<MIVAREXNetObject>();
                    if (netObject.NetID.IsValid())
                    {
                        GameStateServerActioner.RequestDestroy(netObject);
                    }
                }
            }

            OnDespawnedInstance?.Invoke(_currentInstancesCount);
        }

        /// <summary>
        /// Handler for the pool's returned-object event. It fires for every pooled object, so only
        /// objects this spawner tracks are removed and reported.
        /// </summary>
        private void RemoveReference(GameObject go)
        {
            if (_currentInstances.Contains(go))
            {
                _currentInstances.Remove(go);
                OnDespawnedInstance?.Invoke(_currentInstancesCount);
            }
        }

        #endregion

        #region Blockage Detection

        /// <summary>
        /// Only non-trigger colliders count, so other trigger volumes passing through do not block.
        /// Enter and exit must pair up for the count to return to zero.
        /// </summary>
        private void HandleBlockageOnTriggerEnter(Collider col)
        {
            if (!col.isTrigger)
            {
                _blockageObjectCount++;
            }
        }

        private void HandleBlockageOnTriggerExit(Collider col)
        {
            if (!col.isTrigger)
            {
                _blockageObjectCount--;
            }
        }
        #endregion

        /// <summary>
        /// Returns true only when the entry list exists, is non-empty and holds no null item.
        /// </summary>
        public bool CheckMissingObjects()
        {
            if (_spawnObjects == null || _spawnObjects.Count == 0)
            {
                return false; // If the _spawnObjects list is null or has no items, handle it accordingly.
            }

            foreach (var spawnerEntry in _spawnObjects)
            {
                if (spawnerEntry == null)
                {
                    return false; // If any item in _spawnObjects is null, handle it accordingly.
                }
            }

            return true; // All checks passed.
        }
        /// <summary>
        /// Returns true only when the spawn point list exists, is non-empty and holds no null item.
        /// </summary>
        public bool CheckMissingSpawnpoints()
        {
            if (_spawnPoints == null || _spawnPoints.Count == 0)
            {
                return false; // If the _spawnPoints list is null or has no items, handle it accordingly.
            }

            foreach (var spawnerEntry in _spawnPoints)
            {
                if (spawnerEntry == null)
                {
                    return false; // If any item in _spawnPoints is null, handle it accordingly.
                }
            }

            return true; // All checks passed.
        }
    }
}
