/*
 * Spawns weighted-random prefab instances from a level-editor obstacle, gives them a launch
 * velocity and spin, and keeps a bounded list of the live ones. Spawning runs only on the game
 * server or inside the level editor. A spawn picks an entry, chooses a position, and creates the
 * object with plain Instantiate in the editor or through the networked setup elsewhere; a creation
 * callback then applies physics and records the instance. _currentInstances is shared by spawning,
 * pre-spawning, despawning and the pool's return event. The parameter responders store tilt,
 * power, accuracy, ammo and start delay, which feed later velocity calculations or restart the
 * derived class's timing through ResetStartDelay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia.Framework;
using DG.Tweening;
using FG.Common;
using static FG.Common.CommonEvents;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using TMPro;
using Events;

namespace Levels.Obstacles
{
    public abstract class LevelEditorCommonPrefabSpawnerBase
        : LevelEditorActiveObjectBase, IParameterTiltResponder, IParameterPowerResponder, IParameterAccuracyResponder, IParameterAmmoTypeResponder, IParameterStartDelayResponder, IParameterPreviewResponder
    {
        /// <summary>
        /// Chooses how pre-spawning happens: Static adopts objects already placed in
        /// _preSpawnedObjects at Start, while PlayerRatioed spawns a player-count-based amount once
        /// the server receives the game parameters event.
        /// </summary>
        public enum PreSpawnMode
        {
            Static,
            PlayerRatioed,
        }

        /// <summary>
        /// Chosen when a spawn is requested: DestroyOldSpawnNew always allows the spawn and evicts
        /// the oldest instances afterwards, while WaitUntilOldDestroyed refuses spawns while the
        /// live count has reached MaxObjects.
        /// </summary>
        protected enum SpawnPolicy
        {
            DestroyOldSpawnNew,
            WaitUntilOldDestroyed,
        }

        /// <summary>
        /// Number of weighted draws GetRandomValidSpawnEntry makes before it gives up and returns
        /// the last draw, even if that entry breaks its spawn buffer or pre-spawn rule.
        /// </summary>
        public const int MAX_ENTRY_SPAWN_ITERATIONS = 8;

        //============================================================
        //                    Serialized Properties
        //============================================================

        [SerializeField] protected List<SpawnerEntry> _spawnObjects = new List<SpawnerEntry>();
        /// <summary>
        /// Candidate positions for regular spawns; when the list is empty, the spawner's own
        /// position is used instead.
        /// </summary>
        [SerializeField] private List<GameObject> _spawnPoints = new List<GameObject>();
        [SerializeField] protected LevelEditorCommonPrefabSpawnerBase.PreSpawnMode _preSpawnMode = LevelEditorCommonPrefabSpawnerBase.PreSpawnMode.Static;
        /// <summary>
        /// Objects already in the scene that Static pre-spawning adopts as tracked instances
        /// instead of creating new ones.
        /// </summary>
        [SerializeField] private List<GameObject> _preSpawnedObjects = new List<GameObject>();
        /// <summary>
        /// Positions used by player-ratioed pre-spawning; each point receives at most one object,
        /// so this list limits how many can be pre-spawned.
        /// </summary>
        [SerializeField] private List<GameObject> _preSpawnPoints = new List<GameObject>();
        /// <summary>
        /// Upper bound on tracked instances in Static mode, and also the cap on the player-ratioed
        /// count.
        /// </summary>
        [Range(1f, 50f)]  public int maxInstances = 5;
        [SerializeField] protected SpawnPolicy spawnPolicy = SpawnPolicy.DestroyOldSpawnNew;
        /// <summary>
        /// Radius of a random sphere around the chosen spawn point; at zero, spawns land exactly on
        /// the point.
        /// </summary>
        [Range(0f, 10f), FormerlySerializedAs("_positionJitter")] public float positionRadius = 0f;
        [Range(0f, 100f), Tooltip("Percentage 0-100% of the Initial Velocity that will be randomly added/subtracted to the Initial Velocity")]public float velocityJitter = 0f;

        /// <summary>
        /// One weighted prefab choice together with its launch settings. weight drives
        /// WeightedRandomChoice, and spawnBuffer is how many of the most recent spawns this entry
        /// must not appear among.
        /// </summary>
        [Serializable]
        public class SpawnerEntry : IWeightedEntry
        {
            public GameObject value;
            public float Weight => weight;
            public float weight = 1;
            public int spawnBuffer;
            public bool canBePreSpawned = true;
            public Vector3 velocity;
            public float velocityAngleVariance;
            public float angularVelocityMagnitudeMin;
            public float angularVelocityMagnitudeMax;
            public bool randomSpawnRotation;
            [AudioEvent] public string cannonAudioOverride = string.Empty;
            /// <summary>
            /// Built at runtime by SetCannonSpawnableAudioPayload and passed to networked spawn
            /// events; it is neither serialized nor copied by CreateSpawnerEntry.
            /// </summary>
            [System.NonSerialized, HideInInspector] public string payload = string.Empty;
        }
        //============================================================

        // runtime tracked instances
        protected List<GameObject> _currentInstances = new List<GameObject>();
        // internal list to ensure non-repeats
        protected List<SpawnerEntry> _lastEntriesSpawned = new List<SpawnerEntry>();
        /// <summary>
        /// Editor helper whose projectile gizmo is resized when the power multiplier changes.
        /// </summary>
        public LevelEditorHelper helper;
        protected float _startDelay = 1.0f;

        private Vector3 _tiltEuler = Vector3.zero;
        private float _powerMultiplier = 1;
        /// <summary>
        /// Last power value the gizmo was resized for, so repeated SetPower calls with the same
        /// value skip the resize.
        /// </summary>
        private float _previousPowerMultiplier = 1;

        /// <summary>
        /// Set by SetAccuracy; nothing in this class clears it, so once set, the accuracy value
        /// replaces every entry's velocityAngleVariance.
        /// </summary>
        private bool _isOverrideVelocityAngle = false;

        /// <summary>
        /// Objects per player for PlayerRatioed mode. For example, 0.5 with 7 players gives
        /// CeilToInt(3.5) = 4, and this is then capped by maxInstances.
        /// </summary>
        [SerializeField] protected float _spawnedItemsPerPlayer;
        protected GameObject _previousProjectileType;

        /// <summary>
        /// True once Read has loaded a projectile index from saved level data; LegacyInt keeps that
        /// index.
        /// </summary>
        private bool _legacyAmmoLoaded = false;
        private int _legacyInt = 0;

        public bool LegacyAmmoLoaded => _legacyAmmoLoaded;
        public int LegacyInt => _legacyInt;

        public UnityEngine.Events.UnityEvent onSpawn_UGC;
        public UnityEngine.Events.UnityEvent onSpawn_LevelEditor;

        /// <summary>
        /// Raised after each despawn through DestroyInstanceAtIndex, carrying the number of
        /// instances still tracked.
        /// </summary>
        public Action<int> OnDespawnedInstance;

        protected int _numberOfPlayers;
        protected int _playerRatioedMaxObjects;

        private float _overrideVelocityAngle;

        /// <summary>
        /// Holds the start delay from before a preview so RevertPreviewStartDelay can restore it.
        /// </summary>
        private float _originalStartDelay;

        // Adopted by the overriden class
        protected abstract void ResetStartDelay();

        /// <summary>
        /// Live-instance limit used by both spawn policies. For example, with maxInstances 5 and a
        /// ratioed value of 4, PlayerRatioed mode gives 4 and Static mode gives 5.
        /// </summary>
        protected int MaxObjects => _preSpawnMode == PreSpawnMode.PlayerRatioed
            ? _playerRatioedMaxObjects
            : maxInstances;

        /// <summary>
        /// Builds the launch velocity in three steps: rotate the entry's local velocity by the
        /// tilt, convert it to world space, then scatter its direction inside a cone. For example,
        /// velocity (0,0,10) with power 1.5 gives speed 15.
        /// </summary>
        private Vector3 GetInitialWorldVelocity(SpawnerEntry spawnerEntry)
        {
            var localBaseVelocity = Quaternion.Euler(_tiltEuler) * spawnerEntry.velocity;
            var worldBaseVector = CachedTransform.TransformDirection(localBaseVelocity);

            var speed     = worldBaseVector.magnitude;
            var direction = worldBaseVector.normalized;

            // The cone half-angle is turned into an offset radius on a plane one unit ahead. For
            // example, 10 degrees gives tan of about 0.176, so the random disc offset tilts the
            // direction by at most about 10 degrees.
            var range = (_isOverrideVelocityAngle ? _overrideVelocityAngle : spawnerEntry.velocityAngleVariance) * Mathf.Deg2Rad;
            var z     = Mathf.Tan(range);
            var dartboardWobbleVector = (Vector3)(UnityEngine.Random.insideUnitCircle * z);

            // The disc offset is built around the forward axis, so it is rotated to lie
            // perpendicular to the actual launch direction before being added.
            var rotation = Quaternion.FromToRotation(Vector3.forward, direction);
            dartboardWobbleVector = rotation * dartboardWobbleVector;

            // final World Velocity for what gets spawned
            return (direction + dartboardWobbleVector).normalized * (speed * _powerMultiplier);
        }

        protected override void Awake()
        {
            base.Awake();

            // Both server and client drop pooled objects from the instance list when the pool
            // takes them back; only the server also waits for the player count that player-ratioed
            // pre-spawning needs.
            if (GameState.IsGameServer)
            {
                MIVAREXNetObjectPool.ObjectReturned += RemoveReference;
                Broadcaster.Instance.Register<SetupGameParametersEvent>(SetupPreSpawnPlayerRatioedObjects);
            }
            else
            {
                MIVAREXNetObjectPool.ObjectReturned += RemoveReference;
            }

            // Runs on every instance so each entry's payload exists before any spawn event sends
            // it.
            SetCannonSpawnableAudioPayload();
        }

        protected override void Start()
        {
            base.Start();

            bool inLevelEditor = Singleton<FraggleCommonManager>.Instance.IsInLevelEditor;

            // Clients outside the editor never own spawned objects, so they skip adopting
            // pre-spawned ones.
            if (!GameState.IsGameServer && !inLevelEditor)
            {
                return;
            }

            if (_preSpawnMode == PreSpawnMode.Static)
            {
                PreSpawnStaticObjects();
            }
        }

        // Use this event to catch and update the cached AudioOnCannonFire fields on the SpawnerEntry
        public void SetCannonSpawnableAudioPayload()
        {
            // For each entry, copies the cannon audio override from the prefab and packs it with
            // the squared max distance into payload, for example "override,400" for a distance of
            // 20. When no distance override is given, -1 is packed in its place. On clients it
            // also preloads the prefab's sound banks.
            for (int i = 0, n = _spawnObjects.Count; i < n; ++i)
            {
                var entry = _spawnObjects[i];
                // -1 marks no distance override; a prefab value of 0 or more replaces it with its
                // square.
                var maxSqrDistance = -1f;
                if (entry.value.TryGetComponent<CannonSpawnableAudio>(out var audio))
                {
                    entry.cannonAudioOverride = audio.AudioOnCannonFireOverride;
                    if (audio.AudioOnCannonFireMaxDistanceOverride >= 0)
                    {
                        maxSqrDistance = audio.AudioOnCannonFireMaxDistanceOverride * audio.AudioOnCannonFireMaxDistanceOverride;
                    }
                }
                entry.payload = $"{entry.cannonAudioOverride},{maxSqrDistance}";

                if (GameState.HasGameClient && entry.value.TryGetComponent<FMODUnity.SoundBankLoader>(out var soundBank))
                {
                    soundBank.PreloadBanksFromPrefab();
                }
            }
        }

        // return whether or not the spawner can mark up to spawn a new object
        protected bool ClearNullEntriesAndCheckCanSpawn()
        {
            ClearNullReferencesFromInstanceList();
            return CanPerformSpawn();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            helper = null;

            // Mirrors the subscriptions made in Awake, so a destroyed spawner stops receiving pool
            // and game-parameter events; client sound banks preloaded in
            // SetCannonSpawnableAudioPayload are unloaded too.
            MIVAREXNetObjectPool.ObjectReturned -= RemoveReference;

            if (GameState.IsGameServer)
            {
                Broadcaster.Instance.Deregister<SetupGameParametersEvent>(SetupPreSpawnPlayerRatioedObjects);
            }

            if (GameState.HasGameClient)
            {
                for (int i = 0, n = _spawnObjects.Count; i < n; ++i)
                {
                    if (_spawnObjects[i].value.TryGetComponent<FMODUnity.SoundBankLoader>(out var soundBank))
                    {
                        soundBank.UnloadBanksFromPrefab();
                    }
                }
            }
        }

        // Cannons will override this with the speed of the projectile
        public virtual void TrySpawn()
        {
            if (!ClearNullEntriesAndCheckCanSpawn()) return;
            SpawnRandom();
        }

        /// <summary>
        /// Saved level data can carry a projectile index, which is looked up in the parameters
        /// manager's cannon projectile list and replaces this spawner's entries with a single
        /// entry.
        /// </summary>
        public override void Read(UGCObjectDataSchema schema)
        {
            base.Read(schema);
            if (!schema.Projectile.HasValue) return;

            _legacyInt = schema.Projectile.Value;
            SetProjectile(LevelEditorParametersManager.Instance._cannonProjectiles[LegacyInt]);

            _legacyAmmoLoaded = true;
        }

        public override void Preview()
        {
            // Placement colliders of all placed objects are turned off only when no parameter
            // preview is already running, so projectiles are not stopped by them during the
            // preview.
            if (!_previewingParameter)
            {
                foreach (var levelEditorPlaceableObject in LevelIO.PlaceableObjects)
                {
                    levelEditorPlaceableObject.SetPlacementCollidersActive(false, LevelEditorManager.PlayerIgnoreLayer);
                }
            }

            // Previews start firing after a fixed one-second delay; the real delay is saved first
            // and restored in EndPreview.
            PreviewStartDelay(1);

            base.Preview();
        }

        /// <summary>
        /// A parameter change during preview restarts the object, so tracked state and timing
        /// reflect the new value; StartActiveObject(true) also resets the start delay.
        /// </summary>
        public override void PreviewValueChanged()
        {
            EndActiveObject();
            ResetActiveObject();
            StartActiveObject(true);
        }

        public override void EndPreview()
        {
            foreach (var levelEditorPlaceableObject in LevelIO.PlaceableObjects)
            {
                levelEditorPlaceableObject.SetPlacementCollidersActive(true, LevelEditorManager.PlayerIgnoreLayer);
            }

            RevertPreviewStartDelay();

            base.EndPreview();
        }

        public override void StartActiveObject(bool newState)
        {
            base.StartActiveObject(newState);
            if (newState)
            {
                ResetStartDelay();
            }
        }

        public override void EnableActiveObject()
        {
            base.EnableActiveObject();
            ResetStartDelay();
        }

        /// <summary>
        /// Server-side handler for the game parameters event; it always stores the player count but
        /// pre-spawns only in PlayerRatioed mode.
        /// </summary>
        private void SetupPreSpawnPlayerRatioedObjects(SetupGameParametersEvent evt)
        {
            _numberOfPlayers = evt.NumPlayers;

            if (_preSpawnMode == LevelEditorCommonPrefabSpawnerBase.PreSpawnMode.PlayerRatioed)
            {
                PreSpawnPlayerRatioedObjects(_numberOfPlayers);
            }
        }

        protected void PreSpawnStaticObjects()
        {
            // Objects that can already be possessed are tracked at once; bootstrapped ones are
            // added only when the bootstrapper hands back the spawned object. Objects with neither
            // component are not tracked.
            for (int i = 0, n = _preSpawnedObjects.Count; i < n; ++i)
            {
                var go = _preSpawnedObjects[i];

                // Some objects might be non-networked and still need to be possessed  
                if (go.TryGetComponent<MIVAREXNetObjectPossessable>(out _))
                {
                    _currentInstances.Add(go);
                }
                else if (go.TryGetComponent<MIVAREXNetObjectBootstrapper>(out var bootstrapper))
                {
                    bootstrapper.BootstrapObject(spawned => { _currentInstances.Add(spawned); });
                }
            }
        }

        protected void PreSpawnPlayerRatioedObjects(int playerCount)
        {
            // The player-based count is rounded up and then capped by maxInstances. For example,
            // 10 players at 0.3 each gives 3, while 30 players gives 9, capped to 5.
            _playerRatioedMaxObjects = Mathf.Min(Mathf.CeilToInt(playerCount * _spawnedItemsPerPlayer), this.maxInstances);
            BulkSpawn(_playerRatioedMaxObjects, _preSpawnPoints, true);
        }

        // Individual Cannon Type Behaviour will handle calling this
        protected void ClearNullReferencesFromInstanceList()
        {
            // Removing an item shifts the rest left, so the index and count are both reduced to
            // recheck the same slot. For example, with [A, null, null, B] both nulls are removed
            // in turn, leaving [A, B].
            for (int i = 0, n = _currentInstances.Count; i < n; ++i)
            {
                if (_currentInstances[i] == null)
                {
                    _currentInstances.RemoveAt(i);
                    i--;
                    n--;
                }
            }
        }

        /// <summary>
        /// Any other policy value returns false and blocks spawning.
        /// </summary>
        private bool CanPerformSpawn()
        {
            switch (spawnPolicy)
            {
                case SpawnPolicy.DestroyOldSpawnNew:
                    return true;
                case SpawnPolicy.WaitUntilOldDestroyed:
                    return _currentInstances.Count < MaxObjects;
            }

            return false;
        }

        protected void BulkSpawn(int itemsToSpawn, List<GameObject> spawnPoints, bool isPreSpawning)
        {
            if (!GameState.IsGameServer && !Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                return;
            }

            // Shuffle the spawn points before spawning
            spawnPoints.Shuffle();
            for (int i = 0; i < itemsToSpawn; ++i)
            {
                // Running out of points logs an error and stops, leaving the objects already
                // spawned in this call in place.
                if (i >= spawnPoints.Count)
                {
                    GDbg.DebugLogError($"COMMON_PrefabSpawnerBase: Tried to spawn {itemsToSpawn} items but could only find {i} available spawn points.", this);
                    return;
                }
                var entry = GetRandomValidSpawnEntry(isPreSpawning);
                InstantiateObject(entry, spawnPoints[i].transform.position);
                // Each spawn is recorded and the history trimmed straight away, so later picks in
                // the same loop respect spawn buffers.
                _lastEntriesSpawned.Add(entry);
                ClearLastEntriesSpawned();
            }
        }

        protected void SpawnRandom(bool isPreSpawning = false)
        {
            // We must only use the spawnpoints on the server to better utilise object pooling.
            if (!GameState.IsGameServer && !Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                return;
            }
            var entry = GetRandomValidSpawnEntry(isPreSpawning);
            Spawn(entry);
        }

        protected void SpawnSpecific(SpawnerEntry entryToSpawn)
        {
            // We must only use the spawnpoints on the server to better utilise object pooling.
            if (!GameState.IsGameServer && !Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                return;
            }
            Spawn(entryToSpawn);
        }

        /// <summary>
        /// Shared path for random and specific spawns. It creates the object at a jittered
        /// position, records the entry for buffer checks, and then fires the editor event or the
        /// networked event.
        /// </summary>
        private void Spawn(SpawnerEntry entryToSpawn)
        {
            InstantiateObject(entryToSpawn, GetInitialPosition());
            _lastEntriesSpawned.Add(entryToSpawn);
            ClearLastEntriesSpawned();

            var payload = entryToSpawn.payload;

            if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                // Before invoking, the entry's audio payload is written into every persistent
                // listener that is a SimpleNetworkedEvent, so networked listeners carry that
                // entry's sound settings.
                for (int i = 0, n = onSpawn_UGC.GetPersistentEventCount(); i < n; ++i)
                {
                    var simpleNetworkedEvent = onSpawn_UGC.GetPersistentTarget(i) as SimpleNetworkedEvent;
                    if (simpleNetworkedEvent != null)
                    {
                        simpleNetworkedEvent.Payload = payload;
                    }
                }

                onSpawn_UGC?.Invoke();
            }
            else
            {
                onSpawn_LevelEditor?.Invoke();
            }
        }

        /// <summary>
        /// Keeps drawing by weight until an entry passes its spawn rules. After
        /// MAX_ENTRY_SPAWN_ITERATIONS failures it returns the last draw anyway, so a spawn still
        /// happens.
        /// </summary>
        private SpawnerEntry GetRandomValidSpawnEntry(bool isPreSpawning)
        {
            SpawnerEntry entry = null;
            for (int i = 0; i < MAX_ENTRY_SPAWN_ITERATIONS; ++i)
            {
                entry = _spawnObjects.WeightedRandomChoice();
                if (EntryCanBeSpawned(entry, isPreSpawning))
                {
                    return entry;
                }
            }
            return entry;
        }

        /// <summary>
        /// The entry is rejected if it is excluded from pre-spawning, or if it appears among the
        /// last spawnBuffer entries. For example, with spawnBuffer 2 and a history ending [A, B], A
        /// is rejected and B is too if it also has a buffer of 2.
        /// </summary>
        private bool EntryCanBeSpawned(SpawnerEntry entry, bool isPreSpawning)
        {
            if (!entry.canBePreSpawned && isPreSpawning)
                return false;

            if (entry.spawnBuffer <= 0)
                return true;

            var lastCount = _lastEntriesSpawned.Count;
            for (int bufferIndex = 0; bufferIndex < entry.spawnBuffer && bufferIndex < lastCount; ++bufferIndex)
            {
                if (_lastEntriesSpawned[lastCount - 1 - bufferIndex] == entry)
                {
                    return false;
                }
            }

            return true;
        }

        private int CalculateMaxBufferSizeNeeded()
        {
            int max = 0;
            for (int i = 0, n = _spawnObjects.Count; i < n; ++i)
            {
                max = Mathf.Max(max, _spawnObjects[i].spawnBuffer);
            }

            return max;
        }

        /// <summary>
        /// Keeps only as many recent entries as the largest spawnBuffer can inspect; dropping from
        /// the front discards the oldest. With every buffer at 0, the history is emptied after each
        /// spawn.
        /// </summary>
        private void ClearLastEntriesSpawned()
        {
            var maxSize = CalculateMaxBufferSizeNeeded();

            while (this._lastEntriesSpawned.Count > maxSize)
            {
                // Remove the item from the front of the list
                this._lastEntriesSpawned.RemoveAt(0);
            }
        }

        private void InstantiateObject(SpawnerEntry entry, Vector3 spawnPosition)
        {
            var rotation = GetInitialRotation(entry);

            // Passed to the networked setup as the prefab's own scale.
            var spawnScale = entry.value.transform.localScale;

            // The editor creates a plain local copy. Otherwise the object is created through the
            // bootstrapper, or through a net object with unified setup; a prefab with neither is
            // not spawned at all. Every path ends in OnInstantiateObject.
            if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                OnInstantiateObject(Instantiate(entry.value, spawnPosition, rotation), entry);
            }
            else
            {
                if (entry.value.TryGetComponent<MIVAREXNetObjectBootstrapper>(out var bootstrapper))
                {
                    GameStateServerActioner.SetupNetworkObject(bootstrapper, spawnPosition, rotation, spawnScale,
                        go => { OnInstantiateObject(go, entry); });
                }
                else if (entry.value.TryGetComponent<MIVAREXNetObject>(out var mivarexNetObject) && mivarexNetObject.UseUnifiedSetup)
                {
                    // The server will spawn if the prefab has a unified setup
                    mivarexNetObject.SpawnPrefab(spawnPosition, rotation, spawnScale, go => { OnInstantiateObject(go, entry); });
                }
            }

            spawnScale = Vector3.zero;
            DOTween.To(() => spawnScale, x => spawnScale = x, Vector3.one, 0.1f);
        }

        /// <summary>
        /// Velocity and spin are applied before activation and tracking. Under DestroyOldSpawnNew,
        /// the oldest instances are then evicted until the count fits; for example, a sixth object
        /// with a limit of 5 removes index 0.
        /// </summary>
        private void OnInstantiateObject(GameObject go, SpawnerEntry spawnerEntry)
        {
            if (go == null) return;
            if (go.TryGetComponent<Rigidbody>(out var rb))
            {
                ApplyInitialVelocity(rb, spawnerEntry);
                ApplyInitialAngularVelocity(rb, spawnerEntry);
            }
            go.SetActive(true);
            this._currentInstances.Add(go);

            if (spawnPolicy == SpawnPolicy.DestroyOldSpawnNew)
            {
                while (this._currentInstances.Count > MaxObjects)
                {
                    DestroyInstanceAtIndex(0);
                }
            }
        }

        private Vector3 GetInitialPosition()
        {
            var basePosition = ChooseSpawnPosition();
            // A zero radius skips the random offset; otherwise the point moves by up to
            // positionRadius in any direction.
            if (!Mathf.Abs(positionRadius).Equals(0f))
            {
                basePosition += UnityEngine.Random.insideUnitSphere * positionRadius;
            }
            return basePosition;
        }

        private Vector3 ChooseSpawnPosition()
        {
            if (_spawnPoints != null && _spawnPoints.Count > 0)
            {
                // Shuffling the shared list and taking its first element picks a uniformly random
                // point, and also reorders _spawnPoints itself.
                _spawnPoints.Shuffle();
                return _spawnPoints[0].transform.position;
            }
            return CachedTransform.position;
        }

        private Quaternion GetInitialRotation(SpawnerEntry spawnEntry)
        {
            if (spawnEntry.randomSpawnRotation)
            {
                return UnityEngine.Random.rotation;
            }
            else
            {
                return CachedTransform.rotation;
            }
        }

        private void ApplyInitialVelocity(Rigidbody rb, SpawnerEntry spawnerEntry)
        {
            var baseVelocity = GetInitialWorldVelocity(spawnerEntry);
            // velocityJitter is a percentage either side. For example, 20 gives a factor between
            // -0.2 and 0.2, so a base speed of 15 becomes 12 to 18 along the same direction.
            if (!velocityJitter.Equals(0f))
            {
                var jitter = UnityEngine.Random.Range(-velocityJitter, velocityJitter) * 0.01f; // Turn it into a percentage
                rb.velocity = baseVelocity + baseVelocity * jitter;
            }
            else
            {
                rb.velocity = baseVelocity;
            }
        }

        private void ApplyInitialAngularVelocity(Rigidbody rb, SpawnerEntry spawnerEntry)
        {
            // A magnitude is drawn between the entry's min and max and randomly negated, then
            // multiplied by a point inside the unit sphere. The resulting spin axis is random and
            // its length is at most that magnitude.
            var isNegated = RandomUtils.GetRandomBool();
            var randomMagnitude = UnityEngine.Random.Range(spawnerEntry.angularVelocityMagnitudeMin,
                spawnerEntry.angularVelocityMagnitudeMax);
            if (isNegated)
            {
                randomMagnitude *= -1f;
            }

            rb.angularVelocity = UnityEngine.Random.insideUnitSphere * randomMagnitude;
        }

        public void DespawnAllInstances()
        {
            // Iterates backwards because each removal shifts later indices.
            for (int i = _currentInstances.Count - 1; i >= 0; --i)
            {
                DestroyInstanceAtIndex(i);
            }
        }

        /// <summary>
        /// Removes the slot first, then destroys the object. In a networked game a destroy is
        /// requested only when the net ID is valid; offline, it plays the despawn VFX when a level
        /// editor manager exists, then destroys the object directly. Null slots are just removed.
        /// </summary>
        private void DestroyInstanceAtIndex(int instanceIndex)
        {
            if (_currentInstances[instanceIndex] != null)
            {
                var go = _currentInstances[instanceIndex];
                _currentInstances.RemoveAt(instanceIndex);

                if (base.GameState.IsNetworkedGame)
                {
                    var obj = go.GetComponent<MIVAREXNetObject>();
                    if (obj.NetID.IsValid())
                    {
                        GameStateServerActioner.RequestDestroy(obj);
                    }
                }
                else
                {
                    // Check to see if we're coming from an active level editor scene
                    var levelEditorManager = LevelEditorManager.Instance;
                    if (Helpers.IsNotNull(levelEditorManager))
                    {
                        if (go.TryGetComponent<PlayVFXOnNetObjectDespawn>(out var effect))
                        {
                            effect.PlayImmediately();
                        }
                    }

                    Destroy(go);
                }
            }
            else
            {
                _currentInstances.RemoveAt(instanceIndex);
            }

            OnDespawnedInstance?.Invoke(_currentInstances.Count);
        }

        /// <summary>
        /// Called when the net object pool takes back an object, so pooled objects stop counting as
        /// live instances.
        /// </summary>
        private void RemoveReference(GameObject go)
        {
            _currentInstances.Remove(go);
        }

        private void UpdateHelperGizmo(float powerMultiplier)
        {
            if (powerMultiplier != _previousPowerMultiplier)
            {
                helper.UpdateProjectileGizmoSize();
                _previousPowerMultiplier = powerMultiplier;
            }
        }

        /// <summary>
        /// Collapses the spawn list to one entry that keeps the first entry's settings but uses the
        /// new prefab; the old prefab is kept in _previousProjectileType. Reading _spawnObjects[0]
        /// requires at least one entry to exist.
        /// </summary>
        private void SetProjectile(GameObject projectile)
        {
            var cachedSpawn = CreateSpawnerEntry(_spawnObjects[0]);
            _previousProjectileType = _spawnObjects[0].value;

            _spawnObjects.Clear();
            _spawnObjects.Add(cachedSpawn);
            _spawnObjects[0].value = projectile;

            cachedSpawn = CreateSpawnerEntry(_spawnObjects[0]);
        }

        /// <summary>
        /// Rebuilds the list with one entry per projectile, each a fresh copy of the first entry's
        /// settings, so entries do not share state. An empty array leaves the list empty.
        /// </summary>
        private void SetMultipleProjectiles(GameObject[] projectiles)
        {
            var cachedSpawn = CreateSpawnerEntry(_spawnObjects[0]);
            _previousProjectileType = _spawnObjects[0].value;

            _spawnObjects.Clear();
            for (int i = 0; i < projectiles.Length; ++i)
            {
                _spawnObjects.Add(cachedSpawn);
                _spawnObjects[i].value = projectiles[i];
                cachedSpawn = CreateSpawnerEntry(_spawnObjects[0]);
            }
        }

        /// <summary>
        /// Copies every setting except the prefab and payload, so a copied entry's payload is back
        /// to its initial value until SetCannonSpawnableAudioPayload runs again.
        /// </summary>
        private SpawnerEntry CreateSpawnerEntry(SpawnerEntry oldEntry)
        {
            var entry = new SpawnerEntry
            {
                weight = oldEntry.weight,
                spawnBuffer = oldEntry.spawnBuffer,
                velocity = oldEntry.velocity,
                velocityAngleVariance = oldEntry.velocityAngleVariance,
                angularVelocityMagnitudeMin = oldEntry.angularVelocityMagnitudeMin,
                angularVelocityMagnitudeMax = oldEntry.angularVelocityMagnitudeMax,
                randomSpawnRotation = oldEntry.randomSpawnRotation,
                canBePreSpawned = oldEntry.canBePreSpawned,
                cannonAudioOverride = oldEntry.cannonAudioOverride,
            };
            return entry;
        }

        private void PreviewStartDelay(float previewDelay)
        {
            // The real delay is saved only when no parameter preview is running, so a repeated
            // preview does not overwrite it with the preview value.
            if (!_previewingParameter)
            {
                _originalStartDelay = _startDelay;
            }
            _startDelay = previewDelay;
            ResetStartDelay();
        }

        private void RevertPreviewStartDelay()
        {
            if (_previewingParameter)
            {
                _startDelay = _originalStartDelay;
                ResetStartDelay();
            }
        }
        public void SetStartDelay(float startDelay)
        {
            _startDelay = startDelay;
            ResetStartDelay();
        }

        public void SetTilt(Vector3 tiltEuler)
        {
            _tiltEuler = tiltEuler;
        }

        /// <summary>
        /// Power scales the launch speed in GetInitialWorldVelocity; the variable and index
        /// arguments are not used here.
        /// </summary>
        public void SetPower(float power, ParameterVariable variable, int powerIndex)
        {
            _powerMultiplier = power;
            UpdateHelperGizmo(_powerMultiplier);
        }

        /// <summary>
        /// Accuracy is treated as the cone half-angle in degrees for all entries from now on.
        /// </summary>
        public void SetAccuracy(float accuracy)
        {
            _isOverrideVelocityAngle = true;
            _overrideVelocityAngle = accuracy;
        }

        public void SetAmmoType(GameObject type)
        {
            SetProjectile(type);
        }

        public void SetMultipleAmmoTypes(GameObject[] types)
        {
            SetMultipleProjectiles(types);
        }

        /// <summary>
        /// Returns true only when the list is non-empty and has no null entries; the checks for
        /// spawn points below follow the same rule.
        /// </summary>
        public bool CheckMissingObjects()
        {
            if (_spawnObjects == null || _spawnObjects.Count == 0)
            {
                return false;
            }

            for (int i = 0, n = _spawnObjects.Count; i < n; ++i)
            {
                if (_spawnObjects[i] == null)
                {
                    return false;
                }
            }

            return true;
        }

        public bool CheckMissingSpawnpoints()
        {
            if (_spawnPoints == null || _spawnPoints.Count == 0)
            {
                return false;
            }

            for (int i = 0, n = _spawnPoints.Count; i < n; ++i)
            {
                if (_spawnPoints[i] == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clients outside the editor never spawn, so they remove only this component and leave the
        /// GameObject in place.
        /// </summary>
        public void DestroySelfIfClientAndUGC()
        {
            if (!GameState.IsGameServer && !Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                Destroy(this);
            }
        }
    }
}
