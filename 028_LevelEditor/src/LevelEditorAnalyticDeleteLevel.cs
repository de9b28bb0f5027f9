/*
 * Reports the deletion of a level, identified by share code and version, as a
 * creativeModeLevels:delete analytics event.
 */
using System.Collections.Generic;
using Catapult.Analytics;
using static FG.Common.CatapultAnalyticsService;

// Build Context Event
public struct LevelEditorAnalyticDeleteLevel : IEvent, IAnalyticsEvent
{
    public string EventType => "creativeModeLevels:delete";
    public EventPriority Priority => EventPriority.NORMAL;
    public string ShareCode { get; private set; }
    public int Version { get; private set; }
    
    public void ToDictionary(Dictionary<string, object> dict)
    {
        dict.Add("shareCode", ShareCode);
        dict.Add("version", Version);
    }

    /// <summary>
    /// Builds the event from the arguments alone and hands it to CatapultAnalytics.TrackEvent; no
    /// editor state is read.
    /// </summary>
    public static void TrackEvent(string shareCode, int version)
    {
        LevelEditorAnalyticDeleteLevel deleteLevelEvent = new()
        {
            ShareCode = shareCode,
            Version = version,
        };
        CatapultAnalytics.TrackEvent(deleteLevelEvent);
    }
}
