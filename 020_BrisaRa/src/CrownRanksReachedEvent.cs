/*
 * Records a crown-rank-reached analytics event from a pooled instance. TrackEvent takes an
 * instance from CatapultAnalytics.EventPools, fills it with the rank, the rank type, the crowns
 * needed, a rewards dictionary and the player's current currencies, then hands it to
 * CatapultAnalytics.TrackEvent. ToDictionary later writes those five values under their
 * EventParameters keys, and Clear resets them so the instance can be reused.
 */
using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;
using FG.Common.CMS;

public class CrownRanksReachedEvent : IPooledAnalyticsEvent
{
    public string EventType => CatapultAnalyticsClient.EventTypes.CrownRankRankReached;

    public enum CrownRankRewardType
    {
        Regular,
        Milestone,
    }

    public EventPriority Priority => EventPriority.Normal;

    public int CrownRank { get; private set; }
    public CrownRankRewardType CrownRankType { get; private set; }
    public int CrownRankCrownsNeeded { get; private set; }
    public CatapultAnalyticsClient.RewardAnalyticsData.RewardCurrencies Currencies { get; private set; }
    public Dictionary<string, object> Rewards { get; private set; }

    /// <summary>
    /// The static constructor runs once, before the type is first used, and passes 2 to Prepool for
    /// this type.
    /// </summary>
    static CrownRanksReachedEvent()
    {
        CatapultAnalytics.EventPools.Prepool<CrownRanksReachedEvent>(2);
    }

    public void Clear()
    {
        CrownRank = 0;
        CrownRankType = CrownRankRewardType.Regular;
        CrownRankCrownsNeeded = 0;
        Rewards = null;
        Currencies = null;
    }

    public static void TrackEvent(int crownRank, bool isMilestone, int crownRanksNeeded, Reward rewards)
    {
        var evt = CatapultAnalytics.EventPools.Get<CrownRanksReachedEvent>();
        evt.CrownRank = crownRank;
        // isMilestone true gives Milestone and false gives Regular. ToDictionary writes the enum
        // name, so the value sent is "Milestone" or "Regular".
        evt.CrownRankType = isMilestone ? CrownRankRewardType.Milestone : CrownRankRewardType.Regular;
        evt.CrownRankCrownsNeeded = crownRanksNeeded;
        evt.Rewards = AnalyticsUtilsClient.BuildRewardsDictionary(rewards.Contents, false);
        evt.Currencies = AnalyticsUtilsClient.GetCurrenciesOfPlayer();
        CatapultAnalytics.TrackEvent(evt);
    }

    public void ToDictionary(Dictionary<string, object> dict)
    {
        dict.Add(CatapultAnalyticsClient.EventParameters.CrownRank, CrownRank);
        dict.Add(CatapultAnalyticsClient.EventParameters.CrownRankType, CrownRankType.ToString());
        dict.Add(CatapultAnalyticsClient.EventParameters.CrownRankCrownsNeeded, CrownRankCrownsNeeded);
        dict.Add(CatapultAnalyticsClient.EventParameters.Rewards, Rewards);
        dict.Add(CatapultAnalyticsClient.EventParameters.Currencies, Currencies);
    }
}
