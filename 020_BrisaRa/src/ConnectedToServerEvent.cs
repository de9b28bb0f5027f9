using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

/// <summary>
/// Analytics event sent when connected to a game server.
/// </summary>
/// <example>
/// {
///     "eventType": "networking:connectedToServer",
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
///     "sessionId": "<session string>",
///     "serverIp": "<an IP Address>"
/// }
/// </example>
public partial class CatapultAnalyticsClient
{
	public partial class Networking
	{
		/// <summary>
		/// Sent on connecting to a game server; its only custom field is the server address.
		/// </summary>
		public class ConnectedToServerEvent : IPooledAnalyticsEvent
		{
			public string EventType { get => "networking:connectedToServer"; }
			public EventPriority Priority { get => EventPriority.Default; }

			// Custom event fields --------------------------------

			public string ServerIpAddress { get; private set; }

			// Interface implementations --------------------------------

			static ConnectedToServerEvent()
			{
				// Prepools two instances on first use of the type.
				CatapultAnalytics.EventPools.Prepool<ConnectedToServerEvent>(2);
			}

			public void Clear()
			{
				// Reset so a reused instance does not resend a previous server address.
				this.ServerIpAddress = null;
			}

			/// <summary>
			/// Grabs the event from the pool and sets required fields. Also fires the event.
			/// </summary>
			/// <param name="serverIpAddress"></param>
			public static void TrackEvent(string serverIpAddress)
			{
				// The instance is pooled and is handed over to CatapultAnalytics.TrackEvent.
				var e = CatapultAnalytics.EventPools.Get<ConnectedToServerEvent>();
				e.ServerIpAddress = serverIpAddress;
				CatapultAnalytics.TrackEvent(e);
			}

			public void ToDictionary(Dictionary<string, object> dict)
			{
				// The address is sent exactly as passed in; null is sent as null.
				dict.Add("serverIp", this.ServerIpAddress);
			}
		}
	}
}
