/*
 * Pairs a reward with the season pass it belongs to and converts the pair into locked or unlocked
 * reward DTOs keyed by their content ids.
 */
using Rennelor.Tools.ParsingUtils;
using FallGuys.Player.Protocol.Client.Seasons;

namespace FG.Common.CMS
{
	public class PassReward : CMSDataCollection
	{
		[CMSField("reward")]
		[CMSEmbeddedReference]
		public Reward Reward { get; private set; }

		[CMSField("season_pass_id")]
		[CMSReference]
		public SeasonPassSchema SeasonPassId { get; private set; }

		public LockedRewardDto ConvertToLockedRewardDto()
		{
			return new LockedRewardDto()
			{
				RewardContentId = Reward.Id,
				SeasonPassContentId = SeasonPassId.Id
			};
		}

		public UnlockedRewardDto ConvertToUnlockedRewardDto()
		{
			// RewardId is left null. Both conversions dereference Reward and SeasonPassId, so both
			// must be non-null.
			return new UnlockedRewardDto()
			{
				RewardId = null,
				RewardContentId = Reward.Id,
				SeasonPassContentId = SeasonPassId.Id
			};
		}
	}
}
