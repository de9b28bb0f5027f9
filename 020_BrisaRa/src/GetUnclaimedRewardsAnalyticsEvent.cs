/*
 * Reports the player's unclaimed rewards through a pooled event. TrackEvent fills a pooled
 * instance with the given list and passes it to CatapultAnalytics.TrackEvent, and ToDictionary
 * later turns the list into dictionaries. Clear nulls the list so the instance can be reused.
 */
using MIVAREX.Utility;
using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;
using FG.Common.Utils;

public class GetUnclaimedRewardsAnalyticsEvent : IPooledAnalyticsEvent
{

    public List<CatapultAnalyticsClient.RewardAnalyticsData.UnclaimedReward> UnclaimedRewards;

    public string EventType => CatapultAnalyticsClient.EventTypes.RewardGetUnclaimedRewards;

    static GetUnclaimedRewardsAnalyticsEvent()
    {
        CatapultAnalytics.EventPools.Prepool<GetUnclaimedRewardsAnalyticsEvent>(2);
    }

    public void Clear()
    {
        UnclaimedRewards = null;
    }

    /// <summary>
    /// Track an event of unclaimed rewards.
    /// </summary>
    /// <param name="unclaimedRewards">List of rewards that the player has not claimed. </param>
    public static void TrackEvent(
        List<CatapultAnalyticsClient.RewardAnalyticsData.UnclaimedReward> unclaimedRewards
    )
    {
        var evt = CatapultAnalytics.EventPools.Get<GetUnclaimedRewardsAnalyticsEvent>();
        evt.UnclaimedRewards = unclaimedRewards;
        CatapultAnalytics.TrackEvent(evt);
        // Interpolating a List<T> uses object.ToString, so the log shows the list's type name
        // rather than its rewards.
        GDbg.DebugLog($"[GetUnclaimedRewardsAnalyticsEvent] \nUnclaimedRewards {unclaimedRewards}");
    }

    public void ToDictionary(Dictionary<string, object> dict)
    {
        // Each reward becomes its own one-entry dictionary keyed by "unclaimedReward_" plus its
        // Id; for example, an Id of 7 gives "unclaimedReward_7". An empty list yields an empty
        // list under the key.
        List<Dictionary<string, object>> rewardsList = new List<Dictionary<string, object>>();
        foreach (var unclaimedReward in UnclaimedRewards) {
            rewardsList.Add(new Dictionary<string, object>() {
                    {
                        "unclaimedReward_" + unclaimedReward.Id,
                        unclaimedReward.ToDictionary()
                    }
            });
        }
        dict.Add(
            CatapultAnalyticsClient.EventParameters.UnclaimedRewards,
            rewardsList);
    }

    public EventPriority Priority => EventPriority.Immediate;
}
