using System.Collections.Generic;
using System.Linq;
using FG.Common;
using UnityEngine;

namespace Levels.ProceduralGeneration
{
    /// <summary>
    /// ScriptableObject that stores random instantiatable prefabs and their properties.
    /// </summary>
    [CreateAssetMenu(fileName = "RandomPrefabsTier", menuName = "Fall Guys/RandomGeneration/RandomPrefabsTier", order = 0)]
    [System.Serializable]
    public class RandomObjectTier : ScriptableObject
    {
        [SerializeField] protected List<WeightedRandomObject> _potentialPrefabs;

        /// <summary>
        /// Picks by weight with nothing excluded, throwing away the selection buffer.
        /// </summary>
        public int RandomlySelectPrefabIndex(ref FGRandom random) {
            return RandomlySelectPrefabIndex(ref random, null, out int _); 
        }

        /// <summary>
        /// Selects a random prefab from the config based on its weight.
        /// </summary>
        /// <param name="segmentIndexesToExclude">Optional list to exclude potential selections based on their index</param>
        /// <returns>Returns the index of the selected prefab to be used with SelectObject() in the RandomObjectTiersConfig.</returns>
        public int RandomlySelectPrefabIndex(ref FGRandom random, List<int> segmentIndexesToExclude, out int segmentBuffer)
        {
            segmentBuffer = 0;
            // The draw range spans only the weights that are not excluded, so excluded entries
            // never receive a share of the roll.
            var randomIndex = random.Range(0f, CalculateTotalWeight(segmentIndexesToExclude));
            var tempWeight = 0f;

            for (int i = 0; i < _potentialPrefabs.Count; i++)
            {
                if ( (segmentIndexesToExclude != null) && (segmentIndexesToExclude.Contains(i)) )
                    continue;
                tempWeight += _potentialPrefabs[i].Weight;
                // The comparison is strict, so an entry with zero weight can never be picked. With
                // weights 1 and 3 and a roll of 2.5, the running sum goes 1 then 4, and index 1 is
                // returned.
                if (tempWeight > randomIndex) 
                {
                    segmentBuffer = _potentialPrefabs[i].SelectionBuffer;
                    return i;
                }
            }
            // This is reached when nothing was picked, for example when every entry is excluded or
            // the total weight is zero. It then returns index 0 even if 0 was excluded, and the
            // buffer stays 0.
            return 0;
        }

        private float CalculateTotalWeight(List<int> segmentIndexesToExclude)
        {
            float totalWeight = 0;
            for (int i = 0; i < _potentialPrefabs.Count; i++)
            {
                if ( (segmentIndexesToExclude != null) && (segmentIndexesToExclude.Contains(i)) )
                    continue;
                
                totalWeight += _potentialPrefabs[i].Weight; 
            }
            return totalWeight;
        }

        /// <summary>
        /// Adding up the weights of all the potential prefabs in the tier
        /// </summary>
        private float TierTotalWeight{ 
            get { 
                float totalTierWeight = 0f; 
                foreach (var potentialPrefab in _potentialPrefabs) 
                    totalTierWeight += potentialPrefab.Weight; 
                return totalTierWeight; 
            } 
        }
    

        /// <summary>
        /// Selects a Unity Object from the list of potential prefabs in this tier based on the given index.
        /// </summary>
        /// <param name="index">Index of the object itself in this tier.</param>
        /// <returns>Returns the object selected for prefab instantiation.</returns>
        public T SelectObject<T>(int index) where T : UnityEngine.Object
        {
            // Only the upper bound is checked, so a negative index throws instead of logging.
            if (index < _potentialPrefabs.Count)
                return _potentialPrefabs[index].Object as T;
            else
            {
                Debug.LogError("The Random Prefab Config does not contain enough elements to use index: " + index);
                return null;
            }
            
        }


        /// <summary>
        /// This utility method will normalize the weights of the potential prefabs in this tier.
        /// </summary>
        public void NormalizeWeights()
        {
            // Exclusions are ignored here. With weights 2 and 6, the results are 0.25 and 0.75. A
            // total of zero gives NaN weights.
            var tierTotalWeight = TierTotalWeight;
            foreach (var potentialPrefab in _potentialPrefabs)
                potentialPrefab.Weight /= tierTotalWeight;
        }
    }
}
