/*
 * Reports the duplication of a level, identified by share code and version, as a
 * creativeModeLevels:duplicate analytics event.
 */
using System.Collections.Generic;
using Catapult.Analytics;
using static FG.Common.CatapultAnalyticsService;

// Build Context Event
public struct LevelEditorAnalyticDuplicateLevel : IEvent, IAnalyticsEvent
{
    public string EventType => "creativeModeLevels:duplicate";
    public EventPriority Priority => EventPriority.NORMAL;
    public string ShareCode { get; private set; }
    public int Version { get; private set; }
    
    public void ToDictionary(Dictionary<string, object> dict)
    {
        dict.Add("shareCode", ShareCode);
        dict.Add("version", Version);
    }

    /// <summary>
    /// Builds the event from the two arguments only and hands it to CatapultAnalytics.TrackEvent;
    /// no editor state is read.
    /// </summary>
    public static void TrackEvent(string shareCode, int version)
    {
        LevelEditorAnalyticDuplicateLevel duplicateLevelEvent = new()
        {
            ShareCode = shareCode,
            Version = version,
        };
        CatapultAnalytics.TrackEvent(duplicateLevelEvent);
    }
}
