/*
 * Reward data tied to a single fame tier: pass reward lookups and the premium check use the season
 * id together with the tier Index. SeasonRewardViewModel reads the tier to set the shown rank and
 * the progress bar range.
 */
using System;
using FallGuys.Player.Protocol.Client.Seasons;
using FG.Common.CMS;
using FG.Common.Definition;

namespace BrisaRa
{
    public class SeasonTierRewardData : SeasonRewardData
    {
        public SeasonFameTierDto SeasonFameTierDto { get; }
        public SeasonTierRewardData(SeasonHistoryDto seasonDto, SeasonFameTierDto seasonFameTierDto, string rewardContentId, bool isUnlocked = false, bool isPremium = false) 
            : base(seasonDto, rewardContentId, isUnlocked, isPremium)
        {
            SeasonFameTierDto = seasonFameTierDto;
        }

        /// <summary>
        /// Returns null when the season DTO or its SeasonId is missing; otherwise the lookup needs
        /// SeasonFameTierDto to be non-null.
        /// </summary>
        public PassReward GetPassReward(SeasonsSO seasonsSO)
        {
            if (SeasonDto?.SeasonId == null)
            {
                return null;
            }

            return seasonsSO.GetFameTierPassRewardData(SeasonDto?.SeasonId, SeasonFameTierDto.Index);
        }

        /// <summary>
        /// Premium only when the base check and the per-tier lookup both say so.
        /// </summary>
        public override bool CheckIsRewardPremium(SeasonsSO seasonsSO)
        {
            return base.CheckIsRewardPremium(seasonsSO) 
                   && seasonsSO.CheckIsRewardPremium(SeasonDto?.SeasonId, SeasonFameTierDto.Index);
        }
    }
}
