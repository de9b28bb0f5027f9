/*
 * Builds a level of rotating rings from one chosen prefab index per ring slot. The indices are set
 * through SetSelectedPrefabIndexes and sent as a count followed by each index. Inside this class,
 * only NetDeserialise calls CreateLevel. CreateLevel creates a ring for each slot that is in use
 * and configures the ring's rotator and scaler from the slot's schema. It then sets IsInitialised
 * and raises Initialised.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace Levels.Rollout
{
    public class RolloutManager : GameSystem, INetworkedSerialisableComponent
    {
        /// <summary>
        /// Settings for one ring slot. Its position in _ringSegmentSchemas matches its position in
        /// the selected index list.
        /// </summary>
        [Serializable]
        public class RingSegmentSchema
        {
            public Transform RingSlot;
            public GameObject[] PrefabPool;
            public Vector3 RotationSpeed;
            public bool UseScaleDuration;
            public float ScaleDuration;
            public float RoundStartScaler = 1f;
            public float RoundEndScaler = 1f;
            public AnimationCurve ScalerOverTimeCurve = AnimationCurve.Linear(0, 0, 1, 1);
            public int PlayerMinThreshold = 1;
        }

        [SerializeField]
        private RingSegmentSchema[] _ringSegmentSchemas;

        public RingSegmentSchema[] GetRingSegmentSchemas => _ringSegmentSchemas;

        [SerializeField]
        private bool _allowDuplicates = false;
        public bool AllowDuplicates => _allowDuplicates;

        private List<int> _selectedPrefabIndexes;
        [SerializeField]
        private GameObject _ringsParentGameObject;

        private List<COMMON_Rotator> _rings = new List<COMMON_Rotator>();
        public IReadOnlyList<COMMON_Rotator> Rings => _rings;

        public bool IsInitialised { get; private set; }
        public event Action Initialised;


        public void SetSelectedPrefabIndexes(List<int> selectedPrefabIndexes)
        {
            _selectedPrefabIndexes = selectedPrefabIndexes;
        }

        /// <summary>
        /// An index of -1 marks a slot that is left empty.
        /// </summary>
        private bool IsSchemaUsed(int prefabIndex)
        {
            return prefabIndex != -1;
        }

        /// <summary>
        /// Rejects a missing schema array, a slot past its end, a null schema or pool, and a prefab
        /// index outside the pool. With a pool of 3, index 2 passes and index 3 fails.
        /// </summary>
        private bool IsPrefabIndexInRange(int schemaIndex, int prefabIndex)
        {
            return _ringSegmentSchemas != null
                && schemaIndex < _ringSegmentSchemas.Length
                && _ringSegmentSchemas[schemaIndex] != null
                && _ringSegmentSchemas[schemaIndex].PrefabPool != null
                && prefabIndex >= 0
                && prefabIndex < _ringSegmentSchemas[schemaIndex].PrefabPool.Length;
        }

        /// <summary>
        /// For indices [-1, 2, 5] and pools of three, slot 0 is skipped without a message, slot 1
        /// gets prefab 2, and slot 2 logs a warning. Initialised is raised even when some slots
        /// were skipped.
        /// </summary>
        private void CreateLevel()
        {
            for (int i = 0; i < _selectedPrefabIndexes.Count; i++)
            {
                int prefabIndex = _selectedPrefabIndexes[i];
                if (IsSchemaUsed(prefabIndex))
                {
                    if (!IsPrefabIndexInRange(i, prefabIndex))
                    {
                        Debug.LogWarning("[RolloutManager] Prefab index " + prefabIndex + " out of range for ring slot " + i);
                        continue;
                    }

                    InstantiateRing(i, prefabIndex);
                }
            }

            IsInitialised = true;
            Initialised?.Invoke();
        }

        /// <summary>
        /// The prefab must carry both a COMMON_Rotator and a COMMON_RoundProgressValueScaler.
        /// Without them, GetComponent returns null and the call that follows throws. Only the
        /// rotator is kept in Rings.
        /// </summary>
        private void InstantiateRing(int schemaIndex, int prefabIndex)
        {
            RingSegmentSchema schema = _ringSegmentSchemas[schemaIndex];
            GameObject prefab = schema.PrefabPool[prefabIndex];
            GameObject ring;

            if (_ringsParentGameObject != null)
            {
                ring = UnityEngine.Object.Instantiate(prefab, schema.RingSlot.position, schema.RingSlot.rotation, _ringsParentGameObject.transform);
            }
            else
            {
                ring = UnityEngine.Object.Instantiate(prefab, schema.RingSlot.position, schema.RingSlot.rotation);
            }
            
            COMMON_Rotator rotator = ring.GetComponent<COMMON_Rotator>();
            rotator.SetRotationSpeed(schema.RotationSpeed);
            COMMON_RoundProgressValueScaler scaler = ring.GetComponent<COMMON_RoundProgressValueScaler>();
            scaler.OverrideValues(schema.RoundStartScaler, schema.RoundEndScaler, schema.ScalerOverTimeCurve, schema.UseScaleDuration, schema.ScaleDuration);
            _rings.Add(rotator);
        }

        /// <summary>
        /// Requires SetSelectedPrefabIndexes to have been called first, because a null list throws
        /// on Count. The write order here must match the read order in NetDeserialise.
        /// </summary>
        public void NetSerialise(NetworkWriter writer)
        {
            string logString = "[RolloutManager] Serializing Prefab Indexes: ";
            int count = _selectedPrefabIndexes.Count;

            writer.Write(count);

            for (int i = 0; i < count; i++)
            {
                int prefabIndex = _selectedPrefabIndexes[i];
                writer.Write(prefabIndex);
                logString += prefabIndex;

                if (i != count - 1)
                {
                    logString += ", ";
                }
            }
            GDbg.DebugLog(logString);
        }

        public void NetDeserialise(NetworkReader reader)
        {
            string logString = "[RolloutManager] Deserializing Prefab Indexes: ";

            int length = reader.ReadInt32();
            int schemaCount = _ringSegmentSchemas != null ? _ringSegmentSchemas.Length : 0;
            // The capacity is clamped to the number of schemas, so a large or negative length from
            // the stream does not reserve a huge list. The loop still reads all length entries: a
            // length of 7 with 4 schemas reads 7 entries, and a negative length reads none.
            _selectedPrefabIndexes = new List<int>(Mathf.Clamp(length, 0, schemaCount));

            for (int i = 0; i < length; i++)
            {
                int prefabIndex = reader.ReadInt32();
                _selectedPrefabIndexes.Add(prefabIndex);
                logString += prefabIndex;

                if (i != length - 1)
                {
                    logString += ", ";
                }
            }

            // The level is built before the log line, so Initialised handlers run first.
            CreateLevel();
            GDbg.DebugLog(logString);
        }

        public NASType ComponentType => NASType.LevelManager;
    }

}
