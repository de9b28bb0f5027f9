using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

/// <summary>
/// Analytics event sent for a step in the onboarding process.
/// </summary>
/// <example>
/// eventType: "onboarding:step",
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
		/// Step ids in tutorial order, grouped by the skill being taught; each is the shared prefix
		/// plus a suffix, such as prefix plus level_loaded.
		/// </summary>
		public static class StepID
		{
			const string Prefix = "ftue_greenroom_";

			public const string LevelLoaded             = Prefix + "level_loaded";
			public const string CountdownStarted        = Prefix + "countdown_started";
			/// <summary>
			/// The constant is named CountdownFinished but sends the suffix countdown_go.
			/// </summary>
			public const string CountdownFinished       = Prefix + "countdown_go";

			// Move
			public const string PromptMove              = Prefix + "prompt_move";
			public const string UserMove                = Prefix + "user_move";
			/// <summary>
			/// Threshold ids are numbered across groups from 1 to 5, so numbering continues in the
			/// later groups.
			/// </summary>
			public const string ReachThreshold_1        = Prefix + "threshold_1";

			// Jump
			public const string PromptJump              = Prefix + "prompt_jump";
			public const string UserJump                = Prefix + "user_jump";
			public const string ReachThreshold_2        = Prefix + "threshold_2";
			public const string ReachThreshold_3        = Prefix + "threshold_3";

			// Pan Cam
			public const string PromptPanCam            = Prefix + "prompt_pan_cam";
			public const string UserPanCam              = Prefix + "user_pan_cam";

			// Reset Cam
			public const string PromptResetCam          = Prefix + "prompt_reset_cam";
			public const string UserResetCam            = Prefix + "user_reset_cam";

			// Grab
			public const string PromptGrab              = Prefix + "prompt_grab";
			public const string UserGrab                = Prefix + "user_grab";

			// Slide
			public const string GrabEgg                 = Prefix + "grab_egg";
			public const string DropEgg                 = Prefix + "drop_egg";
			public const string DropEggInNest           = Prefix + "drop_egg_in_nest";
			public const string ReachThreshold_4        = Prefix + "threshold_4";
			public const string ReachThreshold_5        = Prefix + "threshold_5";

			// Dive
			public const string PromptDive              = Prefix + "prompt_dive";
			public const string UserDive                = Prefix + "user_dive";

			// Qualify
			public const string UserQualiﬁed             = Prefix + "user_qualified";

		}

		/// <summary>
		/// Records one tutorial step; step takes a StepID value.
		/// </summary>
		public class OnboardingStep : IPooledAnalyticsEvent
		{
			public string EventType { get => "onboarding:step"; }
			public EventPriority Priority { get => EventPriority.Default; }

			public string                   Step { get; private set; }
			public string                   Version { get; private set; }

			static OnboardingStep()
			{
				// Prepools two instances on first use of the type.
				CatapultAnalytics.EventPools.Prepool<OnboardingStep>(2);
			}

			public void Clear()
			{
				// Both fields are reset because pooled instances are reused between sends.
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
				// The pooled instance is handed to CatapultAnalytics.TrackEvent and must not be
				// kept.
				var e = CatapultAnalytics.EventPools.Get<OnboardingStep>();
				e.Step      = step;
				e.Version   = version;
				CatapultAnalytics.TrackEvent(e);
			}

			public void ToDictionary(Dictionary<string, object> dict)
			{
				// Keys match the other onboarding events so they can be queried together.
				dict.Add("step", this.Step);
				dict.Add("version", this.Version);
			}
		}
	}
}
