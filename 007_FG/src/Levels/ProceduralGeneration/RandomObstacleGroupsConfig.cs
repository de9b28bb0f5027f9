using System.Collections.Generic;
using System.Linq;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.ProceduralGeneration
{
    /// <summary>
    /// ScriptableObject that stores random instantiatable prefabs and their properties.
    /// </summary>
    [CreateAssetMenu(fileName = "RandomObstacleGroupsLevelConfig", menuName = "Fall Guys/RandomGeneration/RandomObstacleGroupsLevelConfig", order = 2)]
    [System.Serializable]
    public class RandomObstacleGroupsConfig : ScriptableObject
    {
        [SerializeField] private List<WeightedBufferObstacleGroup> _obstacleGroups;
        public int ObstacleGroupCount { get { return _obstacleGroups.Count; } } 

        /// <summary>
        /// Populates a dictonary with a list of buffers for each obstacle group index it will be used to create groups so that they don't randomly repeat too often for variety
        /// </summary>
        /// <param name="excludedGroupIndexDict">Dictonary of each group's index with each group's buffer for group selection</param>
        public void AddInitialExcludedGroupsToDict(Dictionary<int,int> excludedGroupIndexDict)
        {
            // Only groups with a positive InitialSelectionBuffer are added. Add throws if the
            // dictionary already holds that group index.
            for (int i = 0; i < _obstacleGroups.Count; i++) {
                if (_obstacleGroups[i].InitialSelectionBuffer > 0) {
                    excludedGroupIndexDict.Add(i, _obstacleGroups[i].InitialSelectionBuffer);
                }
            }
            // This only logs. The selection then has nothing left to pick, and
            // GetRandomObstacleGroup returns null.
            if (excludedGroupIndexDict.Count == _obstacleGroups.Count)
            {
                GDbg.DebugLogError("[RandomObstacleGroupsConfig] All obstacle groups have been excluded from the initial selection. At least one group must have a InitialSelectionBuffer of 0.");
            }
        }


        /// <summary>
        /// Populates a dictonary with a list of buffers for each obstacle group index and select a random group based on the given FGRandom parameter passed in so it can be used to create a synced group based on a NetGuid.   Allows you to exclude previously selected groups based on their buffer.
        /// </summary>
        /// <param name="random">FGRandom for the generator to use the same seed as the server so all the clients get the same level. You can optionally get the seed from the network ID to get a different secure seed</param>
        /// <param name="weightProgress">Used to interpolate between the start weight and end weight of each RandomObstacleGroupVariation: from 0 (pick same variation as NormalIterationWeight of previous random group) to 1 (pick one with same weight as previous EndIterationWeight)</param>
        /// <param name="groupIndexesToExclude">List of all the currently excluded groups, they will be ignored for the random selection process.</param>
        /// <returns>The random RandomObstacleGroupVariation and it's GroupIndex </returns>
        public WeightedBufferObstacleGroup GetRandomObstacleGroup(ref FGRandom random, float weightProgress, List<int> groupIndexesToExclude, out int groupIndex)
        {
            groupIndex = 0;
            // groupIndexesToExclude must not be null, because the loops below call Contains on it
            // without a check.
            var randomIndex = random.Range(0f, CalculateTotalWeight(weightProgress, groupIndexesToExclude)); 

            var tempWeight = 0f;

            for (int i = 0; i < _obstacleGroups.Count; i++)
            {
                if (groupIndexesToExclude.Contains(i))
                    continue;

                WeightedBufferObstacleGroup currentGroup = _obstacleGroups[i];
                tempWeight += currentGroup.CalculateWeight(weightProgress);
                // A group is picked when the roll falls below the running sum. With weights 1 and
                // 3 and a roll of 1.0, index 1 is picked.
                if (randomIndex < tempWeight) {
                    groupIndex = i;
                    return currentGroup;
                }
            }
            // Returns null with groupIndex 0 when every group is excluded or all weights are zero.
            // Callers must check for null.
            return null; 
        }

        private float CalculateTotalWeight(float weightProgress, List<int> groupIndexesToExclude) 
        {
            float totalWeight = 0;
            for (int i = 0; i < _obstacleGroups.Count; i++)
            {
                if (groupIndexesToExclude.Contains(i))
                    continue;
                totalWeight += _obstacleGroups[i].CalculateWeight(weightProgress); 
            }
            return totalWeight;
        }

        /// <summary>
        /// Returns the obstacle group at the given index or null if the index is invalid
        /// </summary>
        /// <param name="index">Index of the obstacle group</param>
        public WeightedBufferObstacleGroup GetObstacleGroupAtIndex(int index)
        {
            // Unlike the selection methods, this one bounds-checks both ends.
            if (index > -1 && index < _obstacleGroups.Count) {
                return _obstacleGroups[index];
            }
            return null;
        }

        /// <summary>
        /// Adding up the weights of all the stage's RandomObstacleVariation start weights
        /// </summary>
        private float GroupsTotalStartWeight { 
            get { 
                float totalWeight = 0f; 
                foreach (var potentialVariation in _obstacleGroups) 
                    totalWeight += potentialVariation.StartWeight; 
                return totalWeight; 
            } 
        }
        
        /// <summary>
        /// Adding up the weights of all the stage's RandomObstacleVariation end weights
        /// </summary>
        private float GroupsTotalEndWeight{ 
            get { 
                float totalWeight = 0f; 
                foreach (var potentialVariation in _obstacleGroups) 
                    totalWeight += potentialVariation.EndWeight; 
                return totalWeight; 
            } 
        }
            

        /// <summary>
        /// Start and end weights are normalized separately, so each set sums to 1. With start
        /// weights 1 and 3, the results are 0.25 and 0.75.
        /// </summary>
        public void NormalizeWeights()
        {
            float totalStartWeights = GroupsTotalStartWeight;
            float totalEndWeights = GroupsTotalEndWeight;
            foreach (var potentialVariation in _obstacleGroups) {
                potentialVariation.StartWeight /= totalStartWeights;
                potentialVariation.EndWeight /= totalEndWeights;
            }
        }
    }
}
