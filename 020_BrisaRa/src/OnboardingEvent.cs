using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

/// <summary>
/// Analytics event sent for a step in the onboarding process.
/// </summary>
/// <example>
/// eventType: "onboarding:event",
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
/// step: "move",
/// version: "tutorial_01"
/// </example>
public partial class CatapultAnalyticsClient
{
	public partial class Onboarding
	{
		/// <summary>
		/// Version string shared by the onboarding events; the examples show it as the version
		/// field.
		/// </summary>
		public const string Version = "tutorial_01";

		/// <summary>
		/// Generic onboarding event; step takes one of the EventID strings.
		/// </summary>
		public class OnboardingEvent : IPooledAnalyticsEvent
		{
			public static class EventID
			{
				/// <summary>
				/// All ids share this prefix with StepID, so a value cannot be told apart by prefix
				/// alone.
				/// </summary>
				const string Prefix = "ftue_greenroom_";

				public const string EnteredTravelators = Prefix + "entered_travelators";
				public const string HitPendulumBall    = Prefix + "hit_pendulumball";
				public const string BigYeetus          = Prefix + "big_yeetus";
				public const string Hammers            = Prefix + "hammers";
				public const string Noodle             = Prefix + "noodle";
				public const string SoftPillar         = Prefix + "soft_pillar";
				public const string JumpSpinner        = Prefix + "jump_spinner";
				/// <summary>
				/// Each id is a compile-time constant, so renaming one changes the value sent to
				/// analytics.
				/// </summary>
				public const string EggDropFail        = Prefix + "eggdrop_fail";
			}

			public string EventType { get => "onboarding:event"; }
			public EventPriority Priority { get => EventPriority.Default; }

			public string                   Step { get; private set; }
			public string                   Version { get; private set; }

			/// <summary>
			/// Prepools two instances on first use of the type.
			/// </summary>
			static OnboardingEvent()
			{
				CatapultAnalytics.EventPools.Prepool<OnboardingEvent>(2);
			}

			/// <summary>
			/// Both fields are cleared so a pooled reuse cannot mix steps or versions.
			/// </summary>
			public void Clear()
			{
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
				// The pooled instance goes to CatapultAnalytics.TrackEvent and must not be kept.
				var e = CatapultAnalytics.EventPools.Get<OnboardingEvent>();
				e.Step      = step;
				e.Version   = version;
				CatapultAnalytics.TrackEvent(e);
			}

			public void ToDictionary(Dictionary<string, object> dict)
			{
				dict.Add("step", this.Step);
				dict.Add("version", this.Version);
			}
		}
	}
}
