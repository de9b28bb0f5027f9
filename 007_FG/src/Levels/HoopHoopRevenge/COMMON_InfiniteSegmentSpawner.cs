/*
 * Scrolls a line of randomly chosen obstacle segments backwards along the object's forward axis
 * and keeps peers agreeing on which segments appear. The server picks a group and an obstacle with
 * a generator reseeded from the object id, a running offset and the round seed. It then broadcasts
 * the choice through a remote method that instantiates the segment as a child on each receiver.
 * Group and obstacle exclusion counters keep recently picked indices out of the next few picks.
 * When a fill ratio is set, NetSerialise generates the initial layout and NetDeserialise rebuilds
 * it, and a possessable object only starts moving after that. Each physics step moves the
 * rigidbody and destroys segments that have reached their end point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.LODs;
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;
using Levels.BlockParty;
using Levels.ProceduralGeneration;
using Rennelor.Tools.Utils;

namespace Levels.HoopHoopRevenge
{
    public class COMMON_InfiniteSegmentSpawner : RMIBehaviour, INetworkedSerialisableComponent, INetworkedSerialisable
    {
        [SerializeField] private RandomObstacleGroupsConfig ObstacleGroupConfig = null;
        /// <summary>
        /// Distance past the scroll start that a segment travels, on top of its own length, before
        /// CheckDestroyCompletedSegments removes it.
        /// </summary>
        [SerializeField] private float _segmentTravelDistance = 60.0f;
        /// <summary>
        /// Units per second; FixedUpdate multiplies it by the fixed simulation step.
        /// </summary>
        [SerializeField] private float _segmentTravelSpeed = 5.0f;
        /// <summary>
        /// Seconds to wait once the game is playing before scrolling starts; Awake picks the server
        /// or the client value.
        /// </summary>
        [SerializeField] private float _startDelayServer = 2.0f;
        [SerializeField] private float _startDelayClient = 2.0f;
        [SerializeField] private float _weightAdjustmentTimePeriod = 60.0f;
        [SerializeField] private AnimationCurve _weightAdjustmentCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f); 
        /// <summary>
        /// Fraction of the travel distance that NetSerialise pre-fills; at zero, Awake instead
        /// starts a single live spawn at game start, provided spawning is not paused.
        /// </summary>
        [SerializeField] private float _spawnFillPlayAreaRatio = 0.0f;
        [SerializeField] private bool _spawningPausedOnStart = false;

        /// <summary>
        /// Set through InjectGetPlayerCountFunction; when unset, the RMI path sends -1 and
        /// serialisation sends 0.
        /// </summary>
        private Func<int> _getUnqualifiedPlayerCountFunc = null;

        private int _spawnNextSegmentRMI;
        private Rigidbody _attachedRigidbody = null;
        /// <summary>
        /// Recreated from the seed inputs on every pick rather than kept running, so only
        /// _uniqueSeedOffset makes successive picks differ.
        /// </summary>
        private FGRandom _random;
        /// <summary>
        /// Incremented after each segment spawned through the RMI and after each segment laid out
        /// in NetSerialise, so each pick gets a distinct seed.
        /// </summary>
        private uint _uniqueSeedOffset = 0; 
        private List<SegmentData> _spawnedSegmentDataList;

        /// <summary>
        /// Captured in Awake before any movement; end points and serialised layouts are measured
        /// from it, not from the moving transform.
        /// </summary>
        private Vector3 _scrollStartPosition = Vector3.zero;

        private float _startDelayTimer = 0.0f;
        private float _weightAdjustmentTimer = 0.0f;
        private float _weightAdjustmentProgress = 0.0f;
        private Dictionary<int, int> _excludedGroupIndexDict = null; //Key is the index of the group, value is how many group spawns are left until the index can be included again. 
        private List<Dictionary<int, int>> _excludedSegmentIndexBufferDictList = null; //Key is the index of the obstacle, value is how many group spawns are left until the index can be included again. 
        private SegmentData _lastSpawnedSegmentData = new SegmentData();
        /// <summary>
        /// Set by the first NetDeserialise; it gates FixedUpdate for possessable objects and stops
        /// a later deserialise from spawning again.
        /// </summary>
        private bool _hasDeserialized = false;
        private bool _isSpawningPaused = false;
        private bool _awaitingFirstSpawnAttemptAfterUnpausing = false;
        /// <summary>
        /// True when a MIVAREXNetObjectPossessable is present; such objects wait for
        /// deserialisation before moving.
        /// </summary>
        private bool _isPossessable;

        public NASType ComponentType => NASType.InfiniteSegmentSpawner; 

        /// <summary>
        /// Must be called before the first spawn or serialisation, or the fallback counts are sent
        /// instead.
        /// </summary>
        public void InjectGetPlayerCountFunction(Func<int> getUnqualifiedPlayerCount)
        {
            _getUnqualifiedPlayerCountFunc = getUnqualifiedPlayerCount;
        }

        /// <summary>
        /// The registered signature must match RMI_SpawnNextSegment's parameters exactly; the spawn
        /// position travels as three floats.
        /// </summary>
        protected override void RegisterRemoteMethods()
        {
            _spawnNextSegmentRMI = RegisterRemoteMethod(nameof(RMI_SpawnNextSegment), typeof(Action<int, int, float, float, float, int>));
        }

        protected override void Awake()
        {
            base.Awake();
            _attachedRigidbody = GetComponent<Rigidbody>();
            _isPossessable = GetComponent<MIVAREXNetObjectPossessable>() != null;
            _spawnedSegmentDataList = new List<SegmentData>();
            _startDelayTimer = GameState.IsGameServer ? _startDelayServer : _startDelayClient;
            _weightAdjustmentTimer = 0.0f;
            _weightAdjustmentProgress = 0.0f;

            _scrollStartPosition = CachedTransform.position;

            _excludedGroupIndexDict = new Dictionary<int, int>();
            ObstacleGroupConfig.AddInitialExcludedGroupsToDict(_excludedGroupIndexDict);
            // One exclusion dictionary per group, indexed by group index, so obstacle exclusions
            // can be looked up by the chosen group.
            _excludedSegmentIndexBufferDictList = new List<Dictionary<int, int>>(ObstacleGroupConfig.ObstacleGroupCount);
            for (int i = 0; i < ObstacleGroupConfig.ObstacleGroupCount; ++i)
            {
                _excludedSegmentIndexBufferDictList.Add(new Dictionary<int, int>());
            }

            _isSpawningPaused = _spawningPausedOnStart;

            if (_spawnFillPlayAreaRatio == 0.0f &&
                _isSpawningPaused == false)
            {
                StartCoroutine(SpawnFirstSegmentOnGameStart());
            }
        }

        /// <summary>
        /// Waits until the game is playing, then asks for one segment at the spawner's own
        /// position; only the server acts on the request.
        /// </summary>
        private IEnumerator SpawnFirstSegmentOnGameStart()
        {
            yield return CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);
            TriggerNextSegmentSpawn(Vector3.zero);
        }

        private void TriggerNextSegmentSpawn(Vector3 localSpawnPosition)
        {
            if (GameState.IsGameServer)
            {
                SpawnNextSegmentServer(localSpawnPosition);
            }
        }

        /// <summary>
        /// Picks, broadcasts, then updates exclusions; because the buffers change only after the
        /// choice is sent, the chosen indices are excluded from the following picks, not this one.
        /// </summary>
        private void SpawnNextSegmentServer(Vector3 localSpawnPosition)
        {
            PickRandomSegment(out var chosenGroupIndex, out var chosenObstacleIndex, out var chosenGroup, out var chosenObstacleBuffer);
            // -1 marks that no count function was injected.
            var unqualifiedPlayerCount = _getUnqualifiedPlayerCountFunc?.Invoke() ?? -1; 
            InvokeMethodEverywhere(_spawnNextSegmentRMI, chosenGroupIndex, chosenObstacleIndex, localSpawnPosition.x, localSpawnPosition.y, localSpawnPosition.z, unqualifiedPlayerCount);
            ManageObstacleAndGroupBuffers(chosenGroupIndex, chosenGroup.SelectionBuffer, chosenObstacleIndex, chosenObstacleBuffer);
        }

        private void PickRandomSegment(out int groupIndex, out int randomObstacleSegmentIndex, out WeightedBufferObstacleGroup randomGroup, out int segmentSelectionBuffer)
        {
            // Reseeding on every call makes the pick depend only on UniqueId, the offset and the
            // round seed; calling again without changing the offset repeats the same pick.
            _random = FGRandom.Create(UniqueId + _uniqueSeedOffset, GameState.RoundRandomSeed);

            var excludedGroupList = new List<int>(_excludedGroupIndexDict.Keys);
            randomGroup = ObstacleGroupConfig.GetRandomObstacleGroup(ref _random, _weightAdjustmentProgress, excludedGroupList, out groupIndex);

            // The group exclusion list variable is reused to hold the obstacle indices excluded
            // within the chosen group.
            excludedGroupList = new List<int>(_excludedSegmentIndexBufferDictList[groupIndex].Keys);
            randomObstacleSegmentIndex = randomGroup.ObstacleSegments.RandomlySelectPrefabIndex(ref _random, excludedGroupList, out segmentSelectionBuffer);
        }

        /// <summary>
        /// Runs on each receiver of the broadcast and also directly from NetDeserialise. The offset
        /// is added in world axes without rotation, and the segment is parented to the spawner so
        /// it scrolls with the rigidbody.
        /// </summary>
        private void RMI_SpawnNextSegment(int randomGroupIndex, int randomObstacleSegmentIndex, float localSpawnX, float localSpawnY, float localSpawnZ, int unqualifiedPlayerCount)
        {
            Vector3 worldSpawnPos = CachedTransform.position + new Vector3(localSpawnX, localSpawnY, localSpawnZ);
            var segment = ObstacleGroupConfig.GetObstacleGroupAtIndex(randomGroupIndex).ObstacleSegments.SelectObject<GameObject>(randomObstacleSegmentIndex);

            var spawnedSegmentGO = Instantiate(segment, worldSpawnPos, CachedTransform.rotation, CachedTransform);

            if (spawnedSegmentGO != null)
            {
                var obstacleSegment = spawnedSegmentGO.GetComponent<ObstacleSegment>();
                if (obstacleSegment != null)
                {
                    obstacleSegment.ToggleLowPlayerObject(unqualifiedPlayerCount);
                }
                // Segments without an ObstacleSegment fall back to a length of 10.
                var segmentLength = obstacleSegment != null ? obstacleSegment.SegmentLength : 10.0f;

                // Both points are fixed world positions behind the scroll start; with a travel
                // distance of 60 and a length of 10, the segment is destroyed as it nears 70 units
                // behind the start along forward.
                var spawnNextThreshold = _scrollStartPosition - CachedTransform.forward * segmentLength;
                var newTravelEndPoint = _scrollStartPosition - CachedTransform.forward * (_segmentTravelDistance + segmentLength);
                var newSegmentData = new SegmentData(spawnedSegmentGO, obstacleSegment, spawnNextThreshold, newTravelEndPoint);
                _spawnedSegmentDataList.Add(newSegmentData);
                _lastSpawnedSegmentData = newSegmentData;
            }

            // Advanced even when instantiation fails, so the offset follows the number of spawn
            // calls.
            ++_uniqueSeedOffset;
        }

        /// <summary>
        /// Ages every exclusion by one, frees the indices that reach zero, then adds the new
        /// choice. Example with a group buffer of 2: a group chosen at pick k is added with 2. Pick
        /// k+1 sees it excluded and ages it to 1, pick k+2 sees it excluded and ages it to 0 and
        /// frees it, so it can be selected again from pick k+3.
        /// </summary>
        private void ManageObstacleAndGroupBuffers(int chosenGroupIndex, int chosenGroupBuffer, int chosenObstacleIndex, int chosenObstacleBuffer)
        {
            var indexKeys = new List<int>(_excludedGroupIndexDict.Keys);
            List<int> freedUpIndexes = AdjustBuffersAndCalculateIndexesToFreeUp(indexKeys, _excludedGroupIndexDict);

            for (int i = 0; i < freedUpIndexes.Count; ++i)
            {
                _excludedGroupIndexDict.Remove(freedUpIndexes[i]);
            }

            // A buffer of zero or less means the choice is not excluded at all. Add throws on an
            // existing key, so the chosen index must not still be excluded, which holds when the
            // picker skipped excluded indices.
            if (chosenGroupBuffer > 0)
            {
                _excludedGroupIndexDict.Add(chosenGroupIndex, chosenGroupBuffer);
            }

            Dictionary<int, int> excludedObstacleDict = null;
            List<int> excludedObstacleKeys = null;
            List<int> freedUpObstacleIndexes = null;
            // Obstacle exclusions in every group age on every pick, not only those in the group
            // that was chosen.
            for (int i = 0; i < _excludedSegmentIndexBufferDictList.Count; ++i)
            {
                excludedObstacleDict = _excludedSegmentIndexBufferDictList[i];
                excludedObstacleKeys = new List<int>(excludedObstacleDict.Keys);

                freedUpObstacleIndexes = AdjustBuffersAndCalculateIndexesToFreeUp(excludedObstacleKeys, excludedObstacleDict);
                for (int j = 0; j < freedUpObstacleIndexes.Count; ++j)
                {
                    excludedObstacleDict.Remove(freedUpObstacleIndexes[j]);
                }
            }

            if (chosenObstacleBuffer > 0)
            {
                _excludedSegmentIndexBufferDictList[chosenGroupIndex].Add(chosenObstacleIndex, chosenObstacleBuffer);
            }
        }

        /// <summary>
        /// Decrements every listed entry and returns the keys that reached exactly zero, leaving
        /// their removal to the caller. The keys arrive as a copy, so writing values does not
        /// disturb enumeration of the dictionary. An entry that starts at zero or below steps past
        /// zero and is never returned.
        /// </summary>
        private List<int> AdjustBuffersAndCalculateIndexesToFreeUp(List<int> indexKeys, Dictionary<int, int> indexBufferDictToCheck)
        {
            List<int> indexesToFreeUp = new List<int>();
            for (int i = 0; i < indexKeys.Count; ++i)
            {
                var indexKey = indexKeys[i];
                indexBufferDictToCheck[indexKey] -= 1;

                if (indexBufferDictToCheck[indexKey] == 0)
                {
                    indexesToFreeUp.Add(indexKey);
                }
            }

            return indexesToFreeUp;
        }

        /// <summary>
        /// After the start delay, each physics step moves the whole spawner, and with it the child
        /// segments, back along forward by speed times the step.
        /// </summary>
        private void FixedUpdate()
        {
            if (GameState.IsGamePlaying == false)
            {
                return;
            }

            // Possessable objects hold still until NetDeserialise has built the initial layout.
            if (_isPossessable && !_hasDeserialized) 
            {
                return;
            }

            float travelSpeed = _segmentTravelSpeed;

            if (_startDelayTimer > 0.0f)
            {
                if (_startDelayTimer >= GameState.SimulationFixedDeltaTime)
                {
                    _startDelayTimer -= GameState.SimulationFixedDeltaTime;
                    return;
                }
                else
                {
                    // On the final, partial delay step only the leftover part of the step is
                    // moved: with 0.005 s left, a 0.02 s step and a speed of 5, travelSpeed
                    // becomes 5 × 0.015 = 0.075 units.
                    travelSpeed *= Mathf.Abs(_startDelayTimer - GameState.SimulationFixedDeltaTime); //no retained value of _startDelayTimer needed 
                    _startDelayTimer = 0.0f;
                }
            }
            else
            {
                travelSpeed *= GameState.SimulationFixedDeltaTime;
            }

            // Checked before moving, with the same step size the move will use.
            CheckDestroyCompletedSegments(travelSpeed);

            _attachedRigidbody.MovePosition(CachedTransform.position - (CachedTransform.forward * travelSpeed));
        }

        /// <summary>
        /// Predicts each segment's position one step ahead toward its end point and destroys the
        /// segment when that position lies within 0.1 units (0.01 squared). Iterates backwards so
        /// RemoveAt does not skip entries.
        /// </summary>
        private void CheckDestroyCompletedSegments(float stepSize)
        {
            for (int i = _spawnedSegmentDataList.Count - 1; i >= 0; --i)
            {
                var segmentData = _spawnedSegmentDataList[i];

                var nextMovePos = Vector3.MoveTowards(segmentData.CachedTransform.position, segmentData.TravelEndPoint, stepSize);

                var distanceToEndPoint = (segmentData.TravelEndPoint - nextMovePos).sqrMagnitude;
                if (distanceToEndPoint <= 0.010000001f)
                {
                    Destroy(segmentData.CachedTransform.gameObject);
                    _spawnedSegmentDataList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Lays out the initial segments and writes them out, advancing the same exclusion buffers
        /// and seed offset that live spawns use, so later picks continue the sequence. The loop
        /// runs until the filled length reaches the fill range and then once more, so the layout
        /// overshoots by one segment. With a range of 30 and length-10 segments it writes four, at
        /// -30, -20, -10 and 0 along forward from the scroll start, covering 40. With a range of
        /// zero it writes exactly one.
        /// </summary>
        public void NetSerialise(NetworkWriter writer)
        {
            var segmentSerialisationDataList = new List<SegmentSerialisationData>();

            var spawnFillRange = _spawnFillPlayAreaRatio * _segmentTravelDistance;

            Vector3 worldSpawnPos = _scrollStartPosition - CachedTransform.forward * spawnFillRange;

            // Stored relative to the current position, matching how RMI_SpawnNextSegment adds the
            // offset back.
            Vector3 spawnPos = worldSpawnPos - CachedTransform.position;

            float filledDistance = 0.0f;
            var firstCompletedIteration = false;
            while (filledDistance < spawnFillRange || !firstCompletedIteration)
            {
                if (filledDistance >= spawnFillRange)
                {
                    firstCompletedIteration = true;
                }

                PickRandomSegment(out var chosenGroupIndex, out var chosenObstacleIndex, out var chosenGroup, out var chosenObstacleBuffer);

                segmentSerialisationDataList.Add(new SegmentSerialisationData(chosenGroupIndex, chosenObstacleIndex, spawnPos));
                
                var segment = ObstacleGroupConfig.GetObstacleGroupAtIndex(chosenGroupIndex).ObstacleSegments.SelectObject<GameObject>(chosenObstacleIndex);
                // Read from the prefab without a null check, so every selectable prefab needs an
                // ObstacleSegment here.
                var obstacleSegment = segment.GetComponent<ObstacleSegment>();

                ManageObstacleAndGroupBuffers(chosenGroupIndex, chosenGroup.SelectionBuffer, chosenObstacleIndex, chosenObstacleBuffer);
                ++_uniqueSeedOffset;
                spawnPos += obstacleSegment.SegmentLength * CachedTransform.forward;
                filledDistance += obstacleSegment.SegmentLength;
            }

            // Send the unqualified player to clients as well, it'll produce some false positives but it's a good tradeoff
            writer.Write(_getUnqualifiedPlayerCountFunc?.Invoke() ?? 0);
            // Write order is player count, segment count, then group index, segment index and
            // local position for each segment; NetDeserialise reads in the same order.
            writer.Write(segmentSerialisationDataList.Count);
            foreach (var segment in segmentSerialisationDataList)
            {
                writer.Write(segment.GroupIndex);
                writer.Write(segment.SegmentIndex);
                writer.Write(segment.LocalSpawnPosition);
            }
        }
        
        /// <summary>
        /// Builds the layout from the stream only once. A second call returns early, except on a
        /// combo server, where it still reads every entry to consume the stream but spawns nothing.
        /// </summary>
        public void NetDeserialise(NetworkReader reader)
        {
            if (_hasDeserialized && !GameState.IsComboServer)
            {
                return;
            }

            if (GameState.HasGameClient)
            {
                var lodController = GetComponent<LodController>(); 
                if (lodController != null)
                {
                    lodController.enabled = false;
                }
            }

            var unqualifiedPlayerCount = reader.ReadInt32();
            
            int numSegments = reader.ReadInt32();
            for (int i = 0; i < numSegments; ++i)
            {
                var groupIndex = reader.ReadInt32();
                var segmentIndex = reader.ReadInt32();
                var localSpawnPosition = reader.ReadVector3();

                if (_hasDeserialized) 
                {
                    continue; 
                }

                // Spawning through the RMI method also advances the seed offset once per segment.
                RMI_SpawnNextSegment(groupIndex, segmentIndex, localSpawnPosition.x, localSpawnPosition.y, localSpawnPosition.z, unqualifiedPlayerCount);
            }
            _hasDeserialized = true; 
        }

        public void SetSpawningPaused(bool isPaused)
        {
            _isSpawningPaused = isPaused;
        }

        public void ToggleSpawningPaused()
        {
            SetSpawningPaused(!_isSpawningPaused);
        }

        /// <summary>
        /// Editor check for pre-filled spawners: it turns off transform syncing on an enabled
        /// possessable component, or logs an error when none is enabled.
        /// </summary>
        private void OnValidate()
        {
            if (_spawnFillPlayAreaRatio > 0.0f)
            {
                var mivarexNetObjectPossessable = GetComponent<MIVAREXNetObjectPossessable>();
                if (mivarexNetObjectPossessable != null && mivarexNetObjectPossessable.enabled)
                {
                    mivarexNetObjectPossessable.SyncTransform = false;
                }
                else
                {
                    // If this is set, we are full object spawn - updates are sent during deserialised phase
                    // as such we need these objects to be possessable - or we end up spawning a single object 
                    // per sub-round with just those deserialise packets - rather than all the objects we spawn for players to play against on the deserialise step
                    // we also lose the synchronised travel/locations with this disabled
                    MIVAREX.Utility.GDbg.DebugLogError($"COMMON_InfiniteSegmentSpawner:" +
                                   $"_spawnFillPlayAreaRatio larger than 0 but no enabled MIVAREXNetObjectPossessable found on GameObject {this.gameObject.name}.");
                }
            }
        }

        /// <summary>
        /// Per-segment record of the transform, the component and the fixed world points computed
        /// at spawn.
        /// </summary>
        private struct SegmentData
        {
            public Transform CachedTransform;
            public ObstacleSegment CachedObstacleSegment;
            public Vector3 SpawnNextThreshold;
            public Vector3 TravelEndPoint;

            /// <summary>
            /// Vector from the segment's current position to its next-spawn threshold.
            /// </summary>
            public Vector3 SpawnThresholdDirection => SpawnNextThreshold - CachedTransform.position; 
            public SegmentData(GameObject spawnedSegmentGO, ObstacleSegment obstacleSegment, Vector3 spawnNextThreshold, Vector3 travelEndPoint)
            {
                CachedTransform = spawnedSegmentGO.transform;
                CachedObstacleSegment = obstacleSegment;
                SpawnNextThreshold = spawnNextThreshold;
                TravelEndPoint = travelEndPoint;
            }
        }

        /// <summary>
        /// One entry of the serialised initial layout.
        /// </summary>
        public struct SegmentSerialisationData
        {
            public int GroupIndex;
            public int SegmentIndex;
            public Vector3 LocalSpawnPosition;

            public SegmentSerialisationData(int groupIndex, int segmentIndex, Vector3 localSpawnPosition)
            {
                GroupIndex = groupIndex;
                SegmentIndex = segmentIndex;
                LocalSpawnPosition = localSpawnPosition;
            }
        }

        private struct ExcludedObstacleGroupData
        {
            public int Index;
            public int SpawnsLeftUntilInclusion;
        }
    }
}
