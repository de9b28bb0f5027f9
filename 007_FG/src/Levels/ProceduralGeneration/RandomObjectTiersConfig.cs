using System.Collections.Generic;
using System.Linq;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.ProceduralGeneration
{
    /// <summary>
    /// ScriptableObject that stores order of RandomPrefabsTierConfigs.
    /// </summary>
    [CreateAssetMenu(fileName = "RandomPrefabsTiersLevelConfig", menuName = "Fall Guys/RandomGeneration/RandomPrefabsTiersLevelConfig", order = 1)]
    [System.Serializable]
    public class RandomObjectTiersConfig : ScriptableObject
    {
        [SerializeField] private List<RandomObjectTier> _randomPrefabsConfigTiers;


        /// <summary>
        /// Selects a random index for each prefab tier.
        /// </summary>
        /// <param name="random">FGRandom for the generator to use the same seed as the server so all the clients get the same level.</param>
        /// <returns>Returns ordered list of selected prefabs.</returns>
        public List<int> GetRandomPrefabIndexesForAllTiers(ref FGRandom random)
        {
            // The list holds one entry per tier, in tier order, and its position is the tier index
            // expected by GetObject.
            var prefabIndexes = new List<int>();
            for (int i = 0; i < _randomPrefabsConfigTiers.Count; i++)
                prefabIndexes.Add(RandomlySelectPrefabIndexFromTier(i, ref random));
                
            return prefabIndexes;
        }
    

        /// <summary>
        /// Returns a random Prefab from a given tier.
        /// </summary>
        /// <param name="fromTier">Tier containing random prefab options.</param>
        /// <param name="random">FGRandom for the generator to use the same seed as the server so all the clients get the same level.</param>
        /// <returns>Randomly selected prefab index from a given tier.</returns>
        private int RandomlySelectPrefabIndexFromTier(int fromTier, ref FGRandom random)
        {
            // The loop in GetRandomPrefabIndexesForAllTiers keeps the index in range, so this
            // fallback does not trigger from there. It also consumes no random draw.
            if (TierCount > fromTier)
            {
                RandomObjectTier currentTier = _randomPrefabsConfigTiers.ElementAt(fromTier);
                return currentTier.RandomlySelectPrefabIndex(ref random);
            }
            else
            {    
                Debug.LogError("Cannot select randomly select a prefab index from a tier that doesn't exist, tier: " + fromTier);
                return 0;
            }    
        }

        /// <summary>
        /// Selects a Unity Object from the list of potential prefabs and their properties based on the input tier and generated index.
        /// </summary>
        /// <param name="tierIndex">Index of the tier containing the object type of interest.</param>
        /// <param name="prefabIndex">Index of the object itself in the given tier.</param>
        /// <returns>Returns the object selected for prefab instantiation.</returns>
        public T GetObject<T>(int tierIndex, int prefabIndex) where T : UnityEngine.Object
        {
            // If the assert does not stop execution, an out-of-range tier throws on the index that
            // follows.
            GDbg.assert(TierCount > tierIndex,  $"Tier: {tierIndex} does not exist, so a gameobject was not selected." );
            return _randomPrefabsConfigTiers[tierIndex].SelectObject<T>(prefabIndex);
        }

        /// <summary>
        /// Total amount of tiers
        /// </summary>
        public int TierCount { get => _randomPrefabsConfigTiers.Count; }
    

    }
}
