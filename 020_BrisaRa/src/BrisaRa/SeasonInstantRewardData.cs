/*
 * Reward data for an instant reward; it only forwards its arguments to SeasonRewardData, and
 * SeasonRewardViewModel checks for this type to treat a reward as instant.
 */
using FallGuys.Player.Protocol.Client.Seasons;
using FG.Common.CMS;
using FG.Common.Definition;

namespace BrisaRa
{
    public class SeasonInstantRewardData : SeasonRewardData
    {
        public SeasonInstantRewardData(SeasonHistoryDto seasonDto, string rewardContentId, bool isUnlocked = false, bool isPremium = false) 
            : base(seasonDto, rewardContentId, isUnlocked, isPremium)
        {
        }

        public PassReward GetPassReward(SeasonsSO seasonsSO)
        {
            if (SeasonDto?.SeasonId == null)
            {
                return null;
            }

            return null;
        }
    }
}
