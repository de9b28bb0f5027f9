using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

/// <summary>
/// Analytics event sent when the player starts the onboarding process.
/// </summary>
/// <example>
/// eventType: "onboarding:start",
/// deviceId: "<device id>",
/// sessionCounter: 35,
/// priority: 0,
/// clientVersion: "release-20190729.0-build.1+sha.3b6227bd",
/// developmentState: "development",
/// platform: "Win64",
/// buildPlatform: "4",
/// developerName: "<developer name>",
/// catapultCampaign: null,
/// allowDataRetentionBeyond13Months: false,
/// userId: "<account id number>",
/// persistentData: { "gameplayId": "<game play string>" },
/// gameService: "<unique id>",
/// gameEnvironment: "stage",
/// sessionId: "<session string>",
/// version: "tutorial_01"
/// </example>
public partial class CatapultAnalyticsClient
{
	public partial class Onboarding
	{
		/// <summary>
		/// Sent when onboarding begins, carrying only the tutorial version.
		/// </summary>
		public class OnboardingStart : IPooledAnalyticsEvent
		{
			public string EventType { get => "onboarding:start"; }
			public EventPriority Priority { get => EventPriority.Default; }

			public string                   Version { get; private set; }

			static OnboardingStart()
			{
				// Prepools two instances on first use of the type.
				CatapultAnalytics.EventPools.Prepool<OnboardingStart>(2);
			}

			public void Clear()
			{
				// Reset so a reused instance does not report an older version.
				this.Version    = null;
			}

			/// <summary>
			/// Grabs the event from the pool and sets required fields. Also fires the event.
			/// </summary>
			public static void TrackEvent(string version)
			{
				// The pooled event is given to CatapultAnalytics.TrackEvent and must not be kept.
				var e = CatapultAnalytics.EventPools.Get<OnboardingStart>();
				e.Version = version;
				CatapultAnalytics.TrackEvent(e);
			}

			public void ToDictionary(Dictionary<string, object> dict)
			{
				dict.Add("version", this.Version);
			}
		}
	}
}
