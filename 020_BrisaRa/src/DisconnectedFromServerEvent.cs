using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

/// <summary>
/// Analytics event sent when disconnected from a game server.
/// </summary>
/// <example>
/// {
///     "eventType": "networking:disconnectedFromServer",
///     "deviceId": "<device id>",
///     "sessionCounter": 38,
///     "priority": 0,
///     "clientVersion": "release-20190510.0-build.1+sha.72a6c07b",
///     "developmentState": "release",
///     "platform": "Win64",
///     "buildPlatform": "<platform number>",
///     "developerName": null,
///     "catapultCampaign": "<campaign string>",
///     "allowDataRetentionBeyond13Months": false,
///     "userId": "<account id number>",
///     "persistentData": { "gameplayId": "<game play string>" },
///     "gameService": "<unique id>",
///     "gameEnvironment": "<game environment>",
///     "sessionId": "<session string>"
/// }
/// </example>
public partial class CatapultAnalyticsClient
{
	public partial class Networking
	{
		/// <summary>
		/// Carries no custom fields; only the event type and the common payload identify the
		/// disconnect.
		/// </summary>
		public class DisconnectedFromServerEvent : IPooledAnalyticsEvent
		{
			public string EventType { get => "networking:disconnectedFromServer"; }
			public EventPriority Priority { get => EventPriority.Default; }

			// Interface implementations --------------------------------

			static DisconnectedFromServerEvent()
			{
				// Prepools two instances even though the event has no state.
				CatapultAnalytics.EventPools.Prepool<DisconnectedFromServerEvent>(2);
			}

			/// <summary>
			/// Left empty because the event has no fields to reset, but the pool interface requires
			/// it.
			/// </summary>
			public void Clear()
			{
			}

			/// <summary>
			/// Grabs the event from the pool and sets required fields. Also fires the event.
			/// </summary>
			public static void TrackEvent()
			{
				// Sent as soon as it is taken from the pool, since there is nothing to fill in.
				var e = CatapultAnalytics.EventPools.Get<DisconnectedFromServerEvent>();
				CatapultAnalytics.TrackEvent(e);
			}

			/// <summary>
			/// Adds nothing, so only the common fields are sent.
			/// </summary>
			public void ToDictionary(Dictionary<string, object> dict)
			{
			}
		}
	}
}
