/*
 * ScriptableObject holding the RewardsData from Init and resolving a reward id to its
 * RewardContents.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/RewardsSO")]
    public class RewardsSO : ScriptableObject
    {
        public RewardsData Rewards { get; private set; }

        public void Init(RewardsData rewards)
        {
            Rewards = rewards;
        }

        public bool TryGetReward(string rewardId, out RewardContents reward)
        {
            reward = null;
            if(Rewards == null || string.IsNullOrEmpty(rewardId))
            {
                return false;
            }

            // The result only reports whether the key exists, so a stored entry that is null still
            // gives true with a null reward.
            bool hasValue = Rewards.TryGetValue(rewardId, out var rewardObj);
            reward = rewardObj?.Contents;
            return hasValue;
        }
    }
}
