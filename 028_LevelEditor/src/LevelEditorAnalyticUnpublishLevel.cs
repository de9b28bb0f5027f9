/*
 * Analytics event sent when a level is unpublished, carrying only its share code and version. The
 * processor passes a null share code or version -1 when the level data is missing.
 */
using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

public struct LevelEditorAnalyticUnpublishLevel : IEvent
{
	public string EventType
	{
		get { return "creativeModeLevels:unpublish"; }
	}

	public EventPriority Priority
	{
		get
		{
			return EventPriority.Beacon;
		}
	}

	public string ShareCode { get; private set; }
	public int Version { get; private set; }

	public void ToDictionary(Dictionary<string, object> dict)
	{
		dict.Add("shareCode", ShareCode);
		dict.Add("version", Version);
	}

	public static void TrackEvent(string shareCode, int version )
	{
		var analyticData = new LevelEditorAnalyticUnpublishLevel
		{
			ShareCode = shareCode,
			Version = version,
		};

		CatapultAnalytics.TrackEvent(analyticData);
	}
}
