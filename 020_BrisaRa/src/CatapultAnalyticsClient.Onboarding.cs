using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

/// <summary>
/// Analytics event sent when the player completes the onboarding process.
/// </summary>
/// <example>
/// eventType: "onboarding:complete",
/// deviceId: "<device id>",
/// sessionCounter: 36,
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
		/// Sent once the player finishes onboarding, tagged with the tutorial version string.
		/// </summary>
		public class OnboardingComplete : IPooledAnalyticsEvent
		{
			public string EventType { get => "onboarding:complete"; }
			public EventPriority Priority { get => EventPriority.Default; }

			public string                   Version { get; private set; }

			static OnboardingComplete()
			{
				// Two instances are prepooled on first use of the type.
				CatapultAnalytics.EventPools.Prepool<OnboardingComplete>(2);
			}

			public void Clear()
			{
				// Reset so a pooled reuse never carries an older version.
				this.Version    = null;
			}

			/// <summary>
			/// Grabs the event from the pool and sets required fields. Also fires the event.
			/// </summary>
			public static void TrackEvent(string version)
			{
				// The pooled event is handed to CatapultAnalytics.TrackEvent and must not be kept.
				var e = CatapultAnalytics.EventPools.Get<OnboardingComplete>();
				e.Version = version;
				CatapultAnalytics.TrackEvent(e);
			}

			public void ToDictionary(Dictionary<string, object> dict)
			{
				// Null is sent as null; the value is not checked against the Version constant.
				dict.Add("version", this.Version);
			}
		}
	}
}
