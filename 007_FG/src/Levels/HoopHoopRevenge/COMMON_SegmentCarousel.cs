/*
 * Builds a fixed loop of randomly chosen obstacle segments once, from a seeded generator passed in
 * through HandleRandomisation, and scrolls it without any networking. Segments are picked with the
 * same group and obstacle exclusion counters as the infinite spawner and laid end to end to cover
 * the whole travel distance plus one segment. FixedUpdate moves the rigidbody back along forward.
 * A segment that reaches its end point is moved to sit after the newest segment instead of being
 * destroyed, so the same instances keep cycling.
 */
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;
using Levels.BlockParty;
using Levels.ProceduralGeneration;
using Rennelor.Tools.Utils;

namespace Levels.HoopHoopRevenge
{
    public class COMMON_SegmentCarousel : FGBehaviour, ISeededRandomisable
    {
        [SerializeField] private RandomObstacleGroupsConfig ObstacleGroupConfig = null;
        [SerializeField] private float _segmentTravelDistance = 60.0f;
        [SerializeField] private float _segmentTravelSpeed = 5.0f;
        [SerializeField] private float _startDelayServer = 2.0f;
        [SerializeField] private float _startDelayClient = 2.0f;
        /// <summary>
        /// Not serialised and fixed at 1, so the layout covers the full travel distance plus one
        /// extra segment: with a distance of 60 and length-10 segments, that is seven segments,
        /// from 60 units behind the scroll start up to the start itself.
        /// </summary>
        private float _spawnFillPlayAreaRatio = 1.0f;

        private int _indexesPositionNextSegment;
        private Rigidbody _attachedRigidbody = null;
        private List<SegmentData> _spawnedSegmentDataList;
        private Vector3 _scrollStartPosition = Vector3.zero;
        private float _startDelayTimer = 0.0f;
        private Dictionary<int, int> _excludedGroupIndexDict = null; //Key is the index of the group, value is how many group spawns are left until the index can be included again. 
        private List<Dictionary<int, int>> _excludedSegmentIndexBufferDictList = null; //Key is the index of the obstacle, value is how many group spawns are left until the index can be included again. 
        /// <summary>
        /// Newest segment in the loop; wrapped segments are placed after it and then take its
        /// place.
        /// </summary>
        private SegmentData _lastSpawnedSegmentData = new SegmentData();

        /// <summary>
        /// All state is created here rather than in Awake, so this must run before FixedUpdate
        /// starts scrolling.
        /// </summary>
        public string HandleRandomisation(FGRandom rand)
        {
            return Init(ref rand);
        }

        /// <summary>
        /// Returns an empty string once setup and spawning are done.
        /// </summary>
        private string Init(ref FGRandom rand)
        {
            _attachedRigidbody = GetComponent<Rigidbody>();
            _spawnedSegmentDataList = new List<SegmentData>();
            _startDelayTimer = GameState.IsGameServer ? _startDelayServer : _startDelayClient;
            _scrollStartPosition = CachedTransform.position;

            _excludedGroupIndexDict = new Dictionary<int, int>();
            ObstacleGroupConfig.AddInitialExcludedGroupsToDict(_excludedGroupIndexDict);
            _excludedSegmentIndexBufferDictList = new List<Dictionary<int, int>>(ObstacleGroupConfig.ObstacleGroupCount);
            for (int i = 0; i < ObstacleGroupConfig.ObstacleGroupCount; ++i)
            {
                _excludedSegmentIndexBufferDictList.Add(new Dictionary<int, int>());
            }

            // spawn up front, no deterioration 
            SpawnSegments(ref rand);
            return string.Empty;
        }

        // this is a little cut/paste from the spawner, but it behaves differently
        // no networking, no deteriotration
        private void SpawnSegments(ref FGRandom rand)
        {
            var spawnFillRange = _spawnFillPlayAreaRatio * _segmentTravelDistance;

            Vector3 worldSpawnPos = _scrollStartPosition - CachedTransform.forward * spawnFillRange;

            Vector3 spawnPos = worldSpawnPos - CachedTransform.position;

            float filledDistance = 0.0f;
            var firstCompletedIteration = false;
            while (filledDistance < spawnFillRange || !firstCompletedIteration)
            {
                // Once the fill range is met, this flag lets one more segment through before the
                // loop exits.
                if (filledDistance >= spawnFillRange)
                {
                    firstCompletedIteration = true;
                }

                PickRandomSegment(ref rand, out var chosenGroupIndex, out var chosenObstacleIndex, out var chosenGroup, out var chosenObstacleBuffer);

                var segment = ObstacleGroupConfig.GetObstacleGroupAtIndex(chosenGroupIndex).ObstacleSegments.SelectObject<GameObject>(chosenObstacleIndex);
                // Every selectable prefab must carry an ObstacleSegment, because its length is
                // read directly.
                var obstacleSegment = segment.GetComponent<ObstacleSegment>();

                SpawnNextSegment(chosenGroupIndex, chosenObstacleIndex, spawnPos);
                ManageObstacleAndGroupBuffers(chosenGroupIndex, chosenGroup.SelectionBuffer, chosenObstacleIndex, chosenObstacleBuffer);
                spawnPos += obstacleSegment.SegmentLength * CachedTransform.forward;
                filledDistance += obstacleSegment.SegmentLength;
            }
        }

        /// <summary>
        /// Weight progress is always 0 here.
        /// </summary>
        private void PickRandomSegment(ref FGRandom rand, out int groupIndex, out int randomObstacleSegmentIndex, out WeightedBufferObstacleGroup randomGroup, out int segmentSelectionBuffer)
        {
            var excludedGroupList = new List<int>(_excludedGroupIndexDict.Keys);
            randomGroup = ObstacleGroupConfig.GetRandomObstacleGroup(ref rand, 0.0f, excludedGroupList, out groupIndex);

            excludedGroupList = new List<int>(_excludedSegmentIndexBufferDictList[groupIndex].Keys);
            randomObstacleSegmentIndex = randomGroup.ObstacleSegments.RandomlySelectPrefabIndex(ref rand, excludedGroupList, out segmentSelectionBuffer);
        }

        /// <summary>
        /// Instantiates the segment as a child of the carousel, offset in world axes from its
        /// position, and records its fixed end point; segments without an ObstacleSegment count as
        /// length 10.
        /// </summary>
        private void SpawnNextSegment(int randomGroupIndex, int randomObstacleSegmentIndex, Vector3 localSpawn)
        {
            Vector3 worldSpawnPos = CachedTransform.position + localSpawn;
            var segment = ObstacleGroupConfig.GetObstacleGroupAtIndex(randomGroupIndex).ObstacleSegments.SelectObject<GameObject>(randomObstacleSegmentIndex);

            var spawnedSegmentGO = Instantiate(segment, worldSpawnPos, CachedTransform.rotation, CachedTransform);

            if (spawnedSegmentGO != null)
            {
                var obstacleSegment = spawnedSegmentGO.GetComponent<ObstacleSegment>();
                var segmentLength = obstacleSegment != null ? obstacleSegment.SegmentLength : 10.0f;

                var spawnNextThreshold = _scrollStartPosition - CachedTransform.forward * segmentLength;
                var newTravelEndPoint = _scrollStartPosition - CachedTransform.forward * (_segmentTravelDistance + segmentLength);
                var newSegmentData = new SegmentData(spawnedSegmentGO, obstacleSegment, spawnNextThreshold, newTravelEndPoint);
                _spawnedSegmentDataList.Add(newSegmentData);
                _lastSpawnedSegmentData = newSegmentData;
            }
        }

        /// <summary>
        /// Ages all group and obstacle exclusions by one, frees those that reach zero, then
        /// excludes the new choice when its buffer is positive; a buffer of 2 keeps an index out of
        /// the next two picks.
        /// </summary>
        private void ManageObstacleAndGroupBuffers(int chosenGroupIndex, int chosenGroupBuffer, int chosenObstacleIndex, int chosenObstacleBuffer)
        {
            var indexKeys = new List<int>(_excludedGroupIndexDict.Keys);
            List<int> freedUpIndexes = AdjustBuffersAndCalculateIndexesToFreeUp(indexKeys, _excludedGroupIndexDict);

            for (int i = 0; i < freedUpIndexes.Count; ++i)
            {
                _excludedGroupIndexDict.Remove(freedUpIndexes[i]);
            }

            if (chosenGroupBuffer > 0)
            {
                _excludedGroupIndexDict.Add(chosenGroupIndex, chosenGroupBuffer);
            }

            Dictionary<int, int> excludedObstacleDict = null;
            List<int> excludedObstacleKeys = null;
            List<int> freedUpObstacleIndexes = null;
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
        /// Decrements the given keys and returns those that hit exactly zero, leaving removal to
        /// the caller; the keys come as a copy, so the dictionary is not enumerated while its
        /// values change.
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

        private void FixedUpdate()
        {
            if (GameState.IsGamePlaying == false)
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
                    // With 0.005 s of delay left, a 0.02 s step and a speed of 5, the first moving
                    // step covers 5 × 0.015 = 0.075 units.
                    travelSpeed *= Mathf.Abs(_startDelayTimer - GameState.SimulationFixedDeltaTime); //no retained value of _startDelayTimer needed 
                    _startDelayTimer = 0.0f;
                }
            }
            else
            {
                travelSpeed *= GameState.SimulationFixedDeltaTime;
            }

            Vector3 nextMovePos;
            // Walks every segment and predicts its position one step toward its end point; a
            // segment within 0.1 units of that point wraps.
            for (int i = _spawnedSegmentDataList.Count - 1; i >= 0; --i)
            {
                var segmentData = _spawnedSegmentDataList[i];

                nextMovePos = Vector3.MoveTowards(segmentData.CachedTransform.position, segmentData.TravelEndPoint, travelSpeed);

                var distanceToEndPoint = (segmentData.TravelEndPoint - nextMovePos).sqrMagnitude;
                if (distanceToEndPoint <= 0.010000001f)
                {
                    // Places the segment one newest-segment length ahead of the newest segment
                    // along forward, so that segment must have an ObstacleSegment. TravelEndPoint
                    // is a fixed world point and stays unchanged, so the moved segment scrolls the
                    // whole loop again.
                    var tempPosition = _lastSpawnedSegmentData.CachedTransform.position + CachedTransform.forward * _lastSpawnedSegmentData.CachedObstacleSegment.SegmentLength;
                    segmentData.CachedTransform.position = tempPosition; // WE want to use location wrapping rather than delete/spawn
                    // The wrapped segment becomes the newest, so a second wrap in the same step
                    // lines up behind it.
                    _lastSpawnedSegmentData = segmentData;
                }
            }

            // Moving the parent rigidbody carries every child segment with it.
            _attachedRigidbody.MovePosition(CachedTransform.position - (CachedTransform.forward * travelSpeed));
        }

        /// <summary>
        /// Per-segment transform, component and fixed world points taken at spawn.
        /// </summary>
        private struct SegmentData
        {
            public Transform CachedTransform;
            public ObstacleSegment CachedObstacleSegment;
            public Vector3 SpawnNextThreshold;
            public Vector3 TravelEndPoint;
            public SegmentData(GameObject spawnedSegmentGO, ObstacleSegment obstacleSegment, Vector3 spawnNextThreshold, Vector3 travelEndPoint)
            {
                CachedTransform = spawnedSegmentGO.transform;
                CachedObstacleSegment = obstacleSegment;
                SpawnNextThreshold = spawnNextThreshold;
                TravelEndPoint = travelEndPoint;
            }
        }
    }
}
