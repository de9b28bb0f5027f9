/*
 * Reports whether any player level is unlocked but not yet acknowledged. A missing level list
 * counts as no unclaimed rewards.
 */
using FallGuys.Player.Protocol.Client.PlayerLevel;

namespace BrisaRa
{
	public static class PlayerLevelDtoExtensions
	{
		public static bool HasUnclaimedRewards(this PlayerLevelDto playerLevelDto)
		{
			if (playerLevelDto.Levels == null)
			{
				return false;
			}
			bool result = false;
			foreach (PlayerLevelStateDto level in playerLevelDto.Levels)
			{
				if (level.UnlockedAt.HasValue && !level.IsAcknowledged)
				{
					result = true;
					break;
				}
			}
			return result;
		}
	}
}
