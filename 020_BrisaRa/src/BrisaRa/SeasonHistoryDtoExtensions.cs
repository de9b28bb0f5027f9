/*
 * Helpers for season fame tiers. The reward extensions turn a tier's reward DTOs into
 * FameTierSingleRewardData and convert between locked and unlocked DTOs. The season history
 * helpers find the tier for a fame amount and build a FameTierInfo holding that tier's threshold
 * and the previous tier's threshold. Tier lookups use a tier's Index as its position in FameTiers,
 * so the two must match. The helpers also rely on FameTiers being ordered by ascending
 * FameRequired.
 */
using System.Linq;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Player.Protocol.Client.Seasons;
using UnityEngine;
using UnityEngine.Events;

namespace BrisaRa
{
	public static class SeasonFameTierDtoExtensions
	{
        /// <summary>
        /// Uses the first unlocked reward if there is one, otherwise the first locked one; a tier
        /// with neither throws.
        /// </summary>
        public static FameTierSingleRewardData GetSingleRewardData(this SeasonFameTierDto fameTierDto)
        {
            FameTierSingleRewardData rewardData = new FameTierSingleRewardData();

            if (fameTierDto.UnlockedRewards != null && fameTierDto.UnlockedRewards.Count > 0)
            {
                // Keeps only the text after the first dot, so "a.b.c" becomes "b.c". With no dot,
                // IndexOf returns -1 and the whole string is kept.
                rewardData.RewardContentId = fameTierDto.UnlockedRewards[0].RewardContentId.Substring(fameTierDto.UnlockedRewards[0].RewardContentId.IndexOf('.') + 1);
                rewardData.IsUnlocked = true;
                // A reward is premium when its season pass content ID is non-empty.
                rewardData.IsPremium = !string.IsNullOrEmpty(fameTierDto.UnlockedRewards[0].SeasonPassContentId);
            }
            else
            {
                rewardData.RewardContentId = fameTierDto.LockedRewards[0].RewardContentId.Substring(fameTierDto.LockedRewards[0].RewardContentId.IndexOf('.') + 1);
                rewardData.IsUnlocked = false;
                rewardData.IsPremium = !string.IsNullOrEmpty(fameTierDto.LockedRewards[0].SeasonPassContentId);
            }

            return rewardData;
        }

        /// <summary>
        /// Locked rewards come first, then unlocked; a missing list counts as zero. With 2 locked
        /// and 1 unlocked, the array has 3 entries: 0 and 1 locked, 2 unlocked.
        /// </summary>
        public static FameTierSingleRewardData[] GetAllRewardData(this SeasonFameTierDto fameTierDto)
        {
            int lockedRewardsArrayLength = fameTierDto.LockedRewards?.Count ?? 0;
            int unlockedRewardsArrayLength = fameTierDto.UnlockedRewards?.Count ?? 0;

            FameTierSingleRewardData[] rewardData = new FameTierSingleRewardData[lockedRewardsArrayLength + unlockedRewardsArrayLength];
            int currentRewardArrayIndex = 0;
            
            for (int i = 0; i < lockedRewardsArrayLength; i++)
            {
                // The elements are structs, so each field is assigned in place within the array.
                rewardData[currentRewardArrayIndex].RewardContentId = fameTierDto.LockedRewards[i].RewardContentId.Substring(fameTierDto.LockedRewards[i].RewardContentId.IndexOf('.') + 1);
                rewardData[currentRewardArrayIndex].IsUnlocked = false;
                rewardData[currentRewardArrayIndex].IsPremium = !string.IsNullOrEmpty(fameTierDto.LockedRewards[i].SeasonPassContentId);
                currentRewardArrayIndex++;
            }
            for (int i = 0; i < unlockedRewardsArrayLength; i++)
            {
                rewardData[currentRewardArrayIndex].RewardContentId = fameTierDto.UnlockedRewards[i].RewardContentId.Substring(fameTierDto.UnlockedRewards[i].RewardContentId.IndexOf('.') + 1);
                rewardData[currentRewardArrayIndex].IsUnlocked = true;
                rewardData[currentRewardArrayIndex].IsPremium = !string.IsNullOrEmpty(fameTierDto.UnlockedRewards[i].SeasonPassContentId);
                currentRewardArrayIndex++;
            }

            return rewardData;
        }
	}

    public static class LockedRewardDtoExtensions
    {
        public static UnlockedRewardDto ConvertToUnlocked(this LockedRewardDto lockedDto)
        {
            // RewardId is explicitly null; only the content ID and season pass ID carry over.
            return new UnlockedRewardDto()
            {
                RewardId = null,
                RewardContentId = lockedDto.RewardContentId,
                SeasonPassContentId = lockedDto.SeasonPassContentId
            };
        }
    }

    public static class UnlockedRewardDtoExtensions
    {
        public static LockedRewardDto ConvertToLocked(this UnlockedRewardDto unlockedDto)
        {
            return new LockedRewardDto()
            {
                RewardContentId = unlockedDto.RewardContentId,
                SeasonPassContentId = unlockedDto.SeasonPassContentId
            };
        }
    }

    /// <summary>
    /// FameTierData is null when FameTierIndex is negative.
    /// </summary>
    public struct FameTierInfo
    {
        public int FameTierIndex { get; set; }

        public SeasonFameTierDto FameTierData { get; set; }

        /// <summary>
        /// Lower bound of the tier's fame range: the previous tier's threshold, or 0 for the first
        /// tier.
        /// </summary>
        public int PreviousFameRequired { get; set; }

        public int FameRequired { get; set; }
    }

    public struct FameTierSingleRewardData
    {
        public string RewardContentId { get; set; }
        public bool IsUnlocked { get; set; }
        public bool IsPremium { get; set; }
    }

	public static class SeasonHistoryDtoExtensions
	{
		/// <summary>
		/// Finds the first tier whose threshold exceeds accruedFame, or uses the last tier once
		/// every threshold is reached. With thresholds 100, 250 and 500, fame 120 gives index 1,
		/// and fame 600 gives index 2.
		/// </summary>
		public static FameTierInfo GetTierInfoForFame(this SeasonHistoryDto season, int accruedFame)
		{
			var fameTierDto = season.FameTiers.Find(x => x.FameRequired > accruedFame);
			int fameTierIndex = fameTierDto?.Index ?? season.FameTiers.Count - 1;

			return season.GetTierInfoForLevel(fameTierIndex);
		}
		
		/// <summary>
		/// Same lookup as the overload above, using the season's own AccruedFame.
		/// </summary>
		public static FameTierInfo GetTierInfoForFame(this SeasonHistoryDto season)
		{
			var fameTierDto = season.FameTiers.Find(x => x.FameRequired > season.AccruedFame);
			int fameTierIndex = fameTierDto?.Index ?? season.FameTiers.Count - 1;

			return season.GetTierInfoForLevel(fameTierIndex);
		}

		public static FameTierInfo? GetLastUnlockedTierInfo(this SeasonHistoryDto season)
		{
			// Finds the last tier whose threshold has been reached. With thresholds 100, 250 and
			// 500, fame 260 gives tier 1, and fame 50 finds none, so the method returns null.
			var fameTierDto = season.FameTiers.FindLast(x => x.FameRequired <= season.AccruedFame);
			if(fameTierDto != null)
			{
				int fameTierIndex = fameTierDto?.Index ?? season.FameTiers.Count - 1;
				return season.GetTierInfoForLevel(fameTierIndex);
			}
			
			return null;
		}

		public static FameTierInfo GetTierInfoForLevel(this SeasonHistoryDto season, int fameTierIndex)
		{
			// Indexes past the end are clamped to the last tier.
			fameTierIndex = Mathf.Min(fameTierIndex, season.FameTiers.Count - 1);

			// With thresholds 100, 250 and 500: index 0 gives the range 0 to 100, index 1 gives
			// 100 to 250, and index 2 gives 250 to 500.
			return new FameTierInfo
			{
				FameTierIndex = fameTierIndex,
				FameTierData = fameTierIndex > -1 ? season.FameTiers[fameTierIndex] : null,
				PreviousFameRequired = fameTierIndex > 0 ? season.FameTiers[fameTierIndex - 1].FameRequired : 0,
				FameRequired = fameTierIndex < season.FameTiers.Count-1 ? season.FameTiers[fameTierIndex].FameRequired : season.FameTiers[season.FameTiers.Count-1].FameRequired
			};
		}

        public static int GetMaxFameRequired(this SeasonHistoryDto season)
        {
            // Threshold of the last tier; throws when FameTiers is empty.
            return season.FameTiers[season.FameTiers.Count - 1].FameRequired;
        }
	}
}
