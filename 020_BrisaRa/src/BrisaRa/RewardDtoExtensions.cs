/*
 * Answers whether any claimed reward granted a given item. The dictionary and list overloads skip
 * null entries and defer to the single-reward overload. That overload needs an exact match on
 * content type and ID, and a nonzero added quantity. Each one returns at the first match, and
 * false for empty input.
 */
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.Rewards;

namespace BrisaRa
{
	public static class RewardDtoExtensions
	{
		public static bool ItemWasEarned(this IDictionary<string, RewardClaimedDto> rewardsClaimed, string contentType, string contentId)
		{
			foreach (var rewards in rewardsClaimed)
			{
                if (rewards.Value == null)
                    continue;

			    if (rewards.Value.ItemWasEarned(contentType, contentId))
                    return true;
            }

			return false;
		}
		
		public static bool ItemWasEarned(this IList<RewardClaimedDto> rewardsClaimed, string contentType, string contentId)
		{
			foreach (var rewards in rewardsClaimed)
			{
				if(rewards == null)
					continue;
				
				if (rewards.ItemWasEarned(contentType, contentId))
					return true;
			}

			return false;
		}
		
		public static bool ItemWasEarned(this RewardClaimedDto rewardClaimed, string contentType, string contentId)
		{
			foreach (var item in rewardClaimed.ItemsGained)
			{
				if(item == null)
					continue;
				
				// Any nonzero quantity, positive or negative, counts; an item listed with zero
				// does not.
				if (item.ContentType == contentType && item.ContentId == contentId && item.GetItemAddedQuantity() != 0)
					return true;
			}

			return false;
		}
	}
}
