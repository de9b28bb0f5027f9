/*
 * Records matchmaking details for the matchmaking:successfulConnectionToServer event type as a
 * pooled analytics event that is turned into a key/value payload. TrackEvent takes an instance
 * from CatapultAnalytics.EventPools, fills all fourteen properties from AnalyticsUtilsClient
 * getters and hands it to CatapultAnalytics.TrackEvent. ToDictionary writes the same fourteen
 * under payload keys and Clear resets them, so a new property needs a line in all three methods.
 * Unlike the success and join events, it carries no Elo, time in queue or proposal index.
 */
using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

/// <summary>
/// Analytics event sent when the client has connected to the server found by matchmaking.
/// </summary>
/// <example>
/// eventType: "matchmaking:successfulConnectionToServer",
/// deviceId: "<device id>",
/// sessionCounter: 38,
/// priority: 0,
/// clientVersion: "release-20190510.0-build.1+sha.72a6c07b",
/// developmentState: "release",
/// platform: "Win64",
/// buildPlatform: "4",
/// developerName: null,
/// catapultCampaign: "<campaign string>",
/// allowDataRetentionBeyond13Months: false,
/// userId: "<account id number>",
/// persistentData: {"gameplayId": "<game play string>"},
/// gameService: "<unique id>",
/// gameEnvironment: "pub",
/// sessionId: "<session string>",
/// matchId: "1",
/// matchmakingAttemptId: "<attempt id>",
/// mmRegionId: "us-east",
/// matchType: "main",
/// platformCrossplayStatus: true,
/// seasonId: "e664bc9f-2d78-4f50-9b5d-6aefb35275ec",
/// showId: "04a14146-219e-4103-8b2f-4df7d8b346ab",
/// userCrossplayStatus: true
/// serverRegionIdActual: "eu-east", //Used to debug issues with routing
/// </example>
public partial class CatapultAnalyticsClient
{
	public partial class Matchmaking
	{
		/// <summary>
		/// Setters are private, so outside the class values are only set through TrackEvent.
		/// </summary>
		public class MatchmakingSuccessfulConnectionToServerEvent : IPooledAnalyticsEvent
		{
			/// <summary>
			/// EventType and Priority are computed, not stored, and ToDictionary does not write
			/// them.
			/// </summary>
			public string                           EventType { get => "matchmaking:successfulConnectionToServer"; }
			public EventPriority                    Priority { get => EventPriority.Default; }
			public string                           MatchId { get; private set; }
			public string                           MatchmakingAttemptId { get; private set; }
			public string                           PreferredRegionId { get; private set; }
			public string                           MatchmakingRegionId { get; private set; }
			public string                           MatchType { get; private set; }
			public bool                             PlatformCrossplayStatus { get; private set; }
			public string                           SeasonId { get; private set; }
			public string                           ShowId { get; private set; }
			public bool                             UserCrossplayStatus { get; private set; }
			public AnalyticsMatchmakingConfig       MatchmakingConfig { get; private set; }
			public AnalyticsUtilsClient.RegionSelectionReason  MatchmakingRegionSelectionReason { get; private set; }
			public string                           EOSLobbyId { get; private set; }
			public string                           LobbyId { get; private set; }
			public string                           LobbyType { get; private set; }

			/// <summary>
			/// The static constructor runs once before the type is first used, so the pool is
			/// prepared for this class with a count of 2 a single time.
			/// </summary>
			static MatchmakingSuccessfulConnectionToServerEvent()
			{
				CatapultAnalytics.EventPools.Prepool<MatchmakingSuccessfulConnectionToServerEvent>(2);
			}

			/// <summary>
			/// Resets every property to null, false, default or the unknown reason; the order
			/// differs from the declarations but each of the fourteen is covered.
			/// </summary>
			public void Clear()
			{
				this.MatchmakingAttemptId               = null;
				this.PreferredRegionId                  = null;
				this.MatchmakingRegionId                = null;
				this.MatchType                          = null;
				this.MatchId                            = null;
				this.PlatformCrossplayStatus            = false;
				this.SeasonId                           = null;
				this.ShowId                             = null;
				this.UserCrossplayStatus                = false;
				this.MatchmakingConfig                  = default;
				this.MatchmakingRegionSelectionReason   = AnalyticsUtilsClient.RegionSelectionReason.unknown;
				this.EOSLobbyId                         = null;
				this.LobbyId                            = null;
				this.LobbyType                          = null;
			}

			/// <summary>
			/// Grabs the event from the pool and sets required fields. Also fires the event.
			/// </summary>
			public static void TrackEvent()
			{
				// Each getter is read at call time and all properties are set before the hand-off.
				var e = CatapultAnalytics.EventPools.Get<MatchmakingSuccessfulConnectionToServerEvent>();
				// MatchId holds the episode id returned by GetEpisodeId.
				e.MatchId                           = AnalyticsUtilsClient.GetEpisodeId();
				e.MatchmakingAttemptId              = AnalyticsUtilsClient.GetMatchmakingAttemptId();
				e.PreferredRegionId                 = AnalyticsUtilsClient.GetPreferredRegionId();
				e.MatchmakingRegionId               = AnalyticsUtilsClient.GetMatchmakingRegionId();
				e.MatchType                         = AnalyticsUtilsClient.GetMatchType();
				e.PlatformCrossplayStatus           = AnalyticsUtilsClient.GetPlatformCrossplayStatus();
				e.SeasonId                          = AnalyticsUtilsClient.GetSeasonId();
				e.ShowId                            = AnalyticsUtilsClient.GetSelectedIdsFromShowsManager();
				e.UserCrossplayStatus               = AnalyticsUtilsClient.GetUserCrossplayStatus();
				e.MatchmakingConfig                 = AnalyticsUtilsClient.GetMatchmakingConfig();
				e.MatchmakingRegionSelectionReason  = AnalyticsUtilsClient.GetRegionSelectionReason();
				e.EOSLobbyId                        = AnalyticsUtilsClient.GetEosLobbyId();
				e.LobbyType                         = AnalyticsUtilsClient.GetLobbyType();
				e.LobbyId                           = AnalyticsUtilsClient.GetPrivateLobbyId();
				CatapultAnalytics.TrackEvent(e);
			}

			/// <summary>
			/// Dictionary.Add throws if a key is already present, so dict must not already hold any
			/// of these keys.
			/// </summary>
			public void ToDictionary(Dictionary<string, object> dict)
			{
				dict.Add("matchId"                          , this.MatchId);
				dict.Add("matchmakingAttemptId"             , this.MatchmakingAttemptId);
				// Here the preferred region goes under mmRegionId, while the success and join
				// events send the same getter's value as regionId; serverRegionIdActual carries
				// the matchmaking region, as in the success event.
				dict.Add("mmRegionId"                       , this.PreferredRegionId);
				dict.Add("serverRegionIdActual"             , this.MatchmakingRegionId);
				dict.Add("matchType"                        , this.MatchType);
				dict.Add("platformCrossplayStatus"          , this.PlatformCrossplayStatus);
				dict.Add("seasonId"                         , this.SeasonId);
				dict.Add("showId"                           , this.ShowId);
				dict.Add("userCrossplayStatus"              , this.UserCrossplayStatus);
				// Nested as a separate dictionary built by the config's own ToDictionary.
				dict.Add("matchmakingConfig"                , this.MatchmakingConfig.ToDictionary());
				// Sent as text from ToString, which after Clear is the unknown reason.
				dict.Add("mmRegionReason"                   , this.MatchmakingRegionSelectionReason.ToString());
				dict.Add("eosLobbyId"                       , this.EOSLobbyId);
				dict.Add("lobbyType"                        , this.LobbyType);
				dict.Add("lobbyId"                          , this.LobbyId);
			}
		}
	}
}
