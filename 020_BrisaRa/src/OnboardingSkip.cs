using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

/// <summary>
/// Analytics event sent when the player skips a step in the onboarding process.
/// </summary>
/// <example>
/// {
/// eventType: "onboarding:skip",
/// deviceId: "<device id>",
/// sessionCounter: 58,
/// priority: 0,
/// clientVersion: "release-20190926.0-build.1+sha.c0ffee",
/// developmentState: "development",
/// platform: "PS4",
/// buildPlatform: "5",
/// developerName: "<developer name>",
/// catapultCampaign: null,
/// allowDataRetentionBeyond13Months: false,
/// userId: "<account id number>",
/// persistentData: {"gameplayId":"<game play string>"},
/// gameService: "<unique id>",
/// gameEnvironment: "stage",
/// sessionId: "<session string>",
/// step: "skip_jump",
/// version: "test-explore-2"
/// }
/// </example>
public partial class CatapultAnalyticsClient
{
	public partial class Onboarding
	{
		/// <summary>
		/// Sent when the player skips an onboarding step; it uses the same step and version fields
		/// as the step event.
		/// </summary>
		public class OnboardingSkip : IPooledAnalyticsEvent
		{
			public string EventType { get => "onboarding:skip"; }
			public EventPriority Priority { get => EventPriority.Default; }

			public string                   Step { get; private set; }
			public string                   Version { get; private set; }

			static OnboardingSkip()
			{
				// Prepools two instances on first use of the type.
				CatapultAnalytics.EventPools.Prepool<OnboardingSkip>(2);
			}

			public void Clear()
			{
				// Both fields are cleared because the instance is reused from the pool.
				this.Step       = null;
				this.Version    = null;
			}

			/// <summary>
			/// Grabs the event from the pool and sets required fields. Also fires the event.
			/// </summary>
			/// <param name="step"></param>
			/// <param name="version"></param>
			public static void TrackEvent(string step, string version)
			{
				// The instance is handed to CatapultAnalytics.TrackEvent and must not be kept.
				var e = CatapultAnalytics.EventPools.Get<OnboardingSkip>();
				e.Step      = step;
				e.Version   = version;
				CatapultAnalytics.TrackEvent(e);
			}

			public void ToDictionary(Dictionary<string, object> dict)
			{
				dict.Add("step", this.Step);
				// Strings are sent as passed in, without validation.
				dict.Add("version", this.Version);
			}
		}
	}
}
