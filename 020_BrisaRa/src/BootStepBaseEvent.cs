/*
 * Base for boot-step analytics events: it fixes the event type to the boot step constant and
 * leaves priority, step, reset and serialization to subclasses.
 */
using System.Collections.Generic;
 
using static FG.Common.CatapultAnalyticsService;
 
public abstract class BootStepBaseEvent : IPooledAnalyticsEvent
{
    public string EventType => CatapultAnalyticsClient.EventTypes.BootStep;

    public abstract EventPriority Priority { get; }
    public abstract string Step { get; protected set; }
    public abstract void Clear();
    public abstract void ToDictionary(Dictionary<string, object> dict);
    
    protected BootStepBaseEvent() { }
}
