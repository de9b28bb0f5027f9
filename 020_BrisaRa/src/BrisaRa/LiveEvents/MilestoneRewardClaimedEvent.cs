/*
 * Event payload for a claimed milestone reward: the reward contents plus the milestone's XP
 * threshold and index, all set by the constructor.
 */
using Events;
using FG.Common.CMS;

namespace BrisaRa.LiveEvents
{
  public struct MilestoneRewardClaimedEvent : IEvent
  {
    public RewardContents RewardContents;
    public int XpRequired;
    public int MilestoneIndex;

    public MilestoneRewardClaimedEvent(RewardContents rewardContents, int xpRequired, int milestoneIndex)
    {
      RewardContents = rewardContents;
      XpRequired = xpRequired;
      MilestoneIndex = milestoneIndex;
    }
  }
}
