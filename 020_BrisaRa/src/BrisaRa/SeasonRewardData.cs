/*
 * Holds one season reward entry: the season it belongs to, the content id used to look up its
 * reward contents, and whether it is unlocked and premium. The lookup and the premium check both
 * treat a missing season or season id as no reward.
 */
using FallGuys.Player.Protocol.Client.Seasons;
using FG.Common.CMS;
using FG.Common;
using FG.Common.Definition;

namespace BrisaRa
{
    public class SeasonRewardData
    {
        public SeasonHistoryDto SeasonDto;
        public string RewardContentId;
        public bool IsUnlocked;
        public bool IsPremium;
        
        /// <summary>
        /// Shared entry with no season and no content id, so GetRewardContents returns null and
        /// CheckIsRewardPremium returns false for it.
        /// </summary>
        public static SeasonRewardData Empty { get; } = new SeasonRewardData(null, null);

        public SeasonRewardData(SeasonHistoryDto seasonDto, string rewardContentId, bool isUnlocked = false, bool isPremium = false)
        {
            SeasonDto = seasonDto;
            RewardContentId = rewardContentId;
            IsUnlocked = isUnlocked;
            IsPremium = isPremium;
        }

        /// <summary>
        /// Returns null without touching rewardsSO when there is no season id; otherwise it returns
        /// whatever TryGetReward puts out for RewardContentId.
        /// </summary>
        public RewardContents GetRewardContents(RewardsSO rewardsSO)
        {
            if (SeasonDto?.SeasonId == null)
            {
                return null;
            }
            rewardsSO.TryGetReward(RewardContentId, out RewardContents rewardContents);
            return rewardContents;
        }

        /// <summary>
        /// Returns true whenever a season id is present and false otherwise. The seasonsSO argument
        /// is not read here; the method is virtual, so subclasses can decide differently.
        /// </summary>
        public virtual bool CheckIsRewardPremium(SeasonsSO seasonsSO)
        {
            if (SeasonDto?.SeasonId == null)
            {
                return false;
            }
            
            return true;
        }
    }
}
