/*
 * Extends the analytics service so each event, tracked or discarded, goes back to the shared event
 * pools after the base handling runs.
 */
using Catapult.Analytics;
using Catapult.Analytics.Requests;

/// <summary>
/// Analytics service that returns events to a pool once they have been tracked.
/// </summary>
public class PooledAnalyticsService : AnalyticsService
{
    public PooledAnalyticsService(AnalyticsConfig config, IAnalyticsRequestSender requestSender) : base(config, requestSender)
    {
    }

    protected override void OnEventTracked(IAnalyticsEvent evt)
    {
        // Base runs first because returning the event clears it.
        base.OnEventTracked(evt);
        ReturnEventToPool(evt);
    }

    protected override void OnEventDiscarded(IAnalyticsEvent evt)
    {
        base.OnEventDiscarded(evt);
        ReturnEventToPool(evt);
    }

    private void ReturnEventToPool(IAnalyticsEvent evt)
    {
        IPooledAnalyticsEvent pooledEvent = evt as IPooledAnalyticsEvent;
        // Events not implementing IPooledAnalyticsEvent are left alone.
        if (pooledEvent != null)
            CatapultAnalytics.EventPools.Return(pooledEvent);        
    }
}
