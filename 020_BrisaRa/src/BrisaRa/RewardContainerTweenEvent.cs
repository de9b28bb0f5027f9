/*
 * Event carrying one reward content id, broadcast for each earned season tier reward.
 */
using Events;

namespace BrisaRa
{
    public struct RewardContainerTweenEvent : IEvent
    {
        public string RewardContentId;

        public RewardContainerTweenEvent(string rewardContentId)
        {
            RewardContentId = rewardContentId;
        }
    }
}
