/*
 * Carry the outcomes of reward claims as event payloads: one claimed reward with an optional id, a
 * map of claimed rewards keyed by string, and a notice that no unclaimed rewards were left.
 */
using FallGuys.Player.Protocol.Client.Rewards;
using Events;
using System.Collections.Generic;

namespace BrisaRa.CatapultServices
{
    public readonly struct OnRewardClaimedEvent : IEvent
	{
		public RewardClaimedDto RewardClaimed { get; }
		public string RewardId { get; }

		/// <summary>
		/// Delegates to the two-argument constructor with an empty id, so RewardId is not null when
		/// this path is used.
		/// </summary>
		public OnRewardClaimedEvent(RewardClaimedDto rewardClaimed) : this(rewardClaimed, "")
        {
		}

		public OnRewardClaimedEvent(RewardClaimedDto rewardClaimed, string rewardId)
		{
			RewardClaimed = rewardClaimed;
			RewardId      = rewardId;
		}
	}

	public readonly struct ClaimedAllUnclaimedRewardsEvent : IEvent
	{
		public IDictionary<string, RewardClaimedDto> RewardsClaimed { get; }

		public ClaimedAllUnclaimedRewardsEvent(IDictionary<string, RewardClaimedDto> rewardsClaimed)
		{
			RewardsClaimed = rewardsClaimed;
		}
	}

	public struct NoUnclaimedRewardsExistEvent : IEvent
	{
		public bool CalledExplicitly;
		public NoUnclaimedRewardsExistEvent(bool calledExplicitly)
		{
			CalledExplicitly = calledExplicitly;
		}
	}
}
