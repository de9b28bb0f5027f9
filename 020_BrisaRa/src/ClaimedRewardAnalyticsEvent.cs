using MIVAREX.Utility;
using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;
using FG.Common.Utils;

/// <summary>
/// Pooled event for one claimed reward. The before and after balance snapshots let analysis compute
/// the change the claim made.
/// </summary>
public class ClaimedRewardAnalyticsEvent : IPooledAnalyticsEvent
{
    public CatapultAnalyticsClient.RewardAnalyticsData.UnclaimedReward UnclaimedReward;
    public CatapultAnalyticsClient.RewardAnalyticsData.RewardCurrencies CurrencyBalancesBefore;
    public CatapultAnalyticsClient.RewardAnalyticsData.RewardCurrencies CurrencyBalancesAfter;
    public string Screen;

    public string EventType => CatapultAnalyticsClient.EventTypes.RewardClaimed;

    /// <summary>
    /// Pre-creates 2 pooled instances.
    /// </summary>
    static ClaimedRewardAnalyticsEvent()
    {
        CatapultAnalytics.EventPools.Prepool<ClaimedRewardAnalyticsEvent>(2);
    }

    /// <summary>
    /// Nulls every reference so a recycled instance does not leak data from the last claim.
    /// </summary>
    public void Clear()
    {
        UnclaimedReward = null;
        CurrencyBalancesBefore = null;
        CurrencyBalancesAfter = null;
        Screen = null;
    }

    /// <summary>
    /// Track an event of individual claimed reward.
    /// </summary>
    /// <param name="unclaimedReward">An individual reward that was just claimed.</param>
    /// <param name="currencyBalancesBefore">Balances of all currencies the player has in the profile before claiming the reward.</param>
    /// <param name="currencyBalancesAfter">Balances of all currencies the player has in the profile after the reward was claimed.</param>
    /// <param name="screen">Where the player was in the app when this happened.</param>
    public static void TrackEvent(
        CatapultAnalyticsClient.RewardAnalyticsData.UnclaimedReward unclaimedReward,
        CatapultAnalyticsClient.RewardAnalyticsData.RewardCurrencies currencyBalancesBefore,
        CatapultAnalyticsClient.RewardAnalyticsData.RewardCurrencies currencyBalancesAfter,
        string screen
    )
    {
        var evt = CatapultAnalytics.EventPools.Get<ClaimedRewardAnalyticsEvent>();
        evt.UnclaimedReward = unclaimedReward;
        evt.CurrencyBalancesBefore = currencyBalancesBefore;
        evt.CurrencyBalancesAfter = currencyBalancesAfter;
        evt.Screen = screen;
        // The debug log below runs after tracking and calls ToDictionary on all three arguments,
        // so null arguments throw here as well as when serialising.
        CatapultAnalytics.TrackEvent(evt);

        GDbg.DebugLog("[ClaimedRewardAnalyticsEvent] \n"
                      + $"UnclaimedRewards {unclaimedReward.ToDictionary()}\n"
                      + $"CurrencyBalancesBefore {currencyBalancesBefore.ToDictionary()}\n"
                      + $"CurrencyBalancesAfter {currencyBalancesAfter.ToDictionary()}\n"
                      + $"Screen {screen}\n");
    }

    public void ToDictionary(Dictionary<string, object> dict)
    {
        // UnclaimedReward and both balance objects must be non-null when the event is serialised.
        // Screen may be null and is sent as-is.
        dict.Add(CatapultAnalyticsClient.EventParameters.UnclaimedReward, UnclaimedReward.ToDictionary());
        dict.Add(CatapultAnalyticsClient.EventParameters.CurrencyBalancesBefore, CurrencyBalancesBefore.ToDictionary());
        dict.Add(CatapultAnalyticsClient.EventParameters.CurrencyBalancesAfter, CurrencyBalancesAfter.ToDictionary());
        dict.Add(CatapultAnalyticsClient.EventParameters.Screen, Screen);
    }

    /// <summary>
    /// Immediate priority, in contrast to the Normal priority of CrownRanksReachedEvent.
    /// </summary>
    public EventPriority Priority => EventPriority.Immediate;
}
