/*
 * Records the client's matchmaking state together with a caller-supplied time in queue as a pooled
 * analytics event, then turns it into a key/value payload. TrackEvent takes an instance from
 * CatapultAnalytics.EventPools, sets TimeInQueue from its argument and each other property from an
 * AnalyticsUtilsClient getter, and passes the instance to CatapultAnalytics.TrackEvent.
 * ToDictionary writes the properties under payload keys, and Clear resets them. The three methods
 * cover the same seventeen properties, so adding a property means changing all three.
 */
using System.Collections.Generic;
using static FG.Common.CatapultAnalyticsService;

/// <summary>
/// Analytics event sent when the client side matchmaking process succeeds.
/// </summary>
/// <example>
/// eventType: "matchmaking:success",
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
/// matchType: "main",
/// seasonId: "e664bc9f-2d78-4f50-9b5d-6aefb35275ec",
/// elo: 1500,
/// timeInQueue": 68.22000122
/// showId: "04a14146-219e-4103-8b2f-4df7d8b346ab",
/// matchId: "1",
/// platformCrossplayStatus: true,
/// userCrossplayStatus: true
/// </example>
public partial class CatapultAnalyticsClient
{
	public partial class Matchmaking
	{
		/// <summary>
		/// Every setter is private, so outside this class the values can only be set through
		/// TrackEvent.
		/// </summary>
		public class MatchmakingSuccessEvent : IPooledAnalyticsEvent
		{
			/// <summary>
			/// EventType and Priority are fixed per class; they are not stored and are not written
			/// by ToDictionary.
			/// </summary>
			public string                           EventType { get => "matchmaking:success"; }
			public EventPriority                    Priority { get => EventPriority.Default; }
			public string                           MatchType { get; private set; }
			public string                           SeasonId { get; private set; }
			public int                              Elo { get; private set; }
			public float                            TimeInQueue { get; private set; }
			public string                           ShowId { get; private set; }
			public string                           MatchId { get; private set; }
			public bool                             PlatformCrossplayStatus { get; private set; }
			public bool                             UserCrossplayStatus { get; private set; }
			public string                           PreferredRegionId { get; private set; }
			public string                           MatchmakingRegionId { get; private set; }
			public string                           ProposalIndex { get; private set; }
			public AnalyticsMatchmakingConfig       MatchmakingConfig { get; private set; }
			public string                           MatchmakingAttemptId { get; private set; }
			public AnalyticsUtilsClient.RegionSelectionReason  MatchmakingRegionSelectionReason { get; private set; }
			public string                           EOSLobbyId { get; private set; }
			public string                           LobbyId { get; private set; }
			public string                           LobbyType { get; private set; }

			/// <summary>
			/// A static constructor runs once, before the type is first used, so Prepool is called
			/// with a count of 2 exactly once for this class.
			/// </summary>
			static MatchmakingSuccessEvent()
			{
				CatapultAnalytics.EventPools.Prepool<MatchmakingSuccessEvent>(2);
			}

			/// <summary>
			/// Sets each property back to null, zero, false or the unknown reason, so no value from
			/// an earlier TrackEvent is left on the instance.
			/// </summary>
			public void Clear()
			{
				this.MatchType                          = null;
				this.SeasonId                           = null;
				this.Elo                                = 0;
				this.TimeInQueue                        = 0f;
				this.ShowId                             = null;
				this.MatchId                            = null;
				this.PlatformCrossplayStatus            = false;
				this.UserCrossplayStatus                = false;
				this.PreferredRegionId                  = null;
				this.MatchmakingRegionId                = null;
				this.ProposalIndex                      = null;
				this.MatchmakingConfig                  = default;
				this.MatchmakingAttemptId               = null;
				this.MatchmakingRegionSelectionReason   = AnalyticsUtilsClient.RegionSelectionReason.unknown;
				this.EOSLobbyId                         = null;
				this.LobbyId                            = null;
				this.LobbyType                          = null;
			}

			/// <summary>
			/// Grabs the event from the pool and sets required fields. Also fires the event.
			/// </summary>
			/// <param name="timeInQueue"></param>
			public static void TrackEvent(float timeInQueue)
			{
				// All values are read at call time and set before the instance is handed to
				// CatapultAnalytics.TrackEvent.
				var e = CatapultAnalytics.EventPools.Get<MatchmakingSuccessEvent>();
				e.MatchType                         = AnalyticsUtilsClient.GetMatchType();
				e.SeasonId                          = AnalyticsUtilsClient.GetSeasonId();
				e.Elo                               = AnalyticsUtilsClient.GetPlayerElo();
				// timeInQueue is the only value supplied by the caller; it is stored as given,
				// with no unit conversion or range check.
				e.TimeInQueue                       = timeInQueue;
				e.ShowId                            = AnalyticsUtilsClient.GetSelectedIdsFromShowsManager();
				// matchId carries the episode id from GetEpisodeId.
				e.MatchId                           = AnalyticsUtilsClient.GetEpisodeId();
				e.PlatformCrossplayStatus           = AnalyticsUtilsClient.GetPlatformCrossplayStatus();
				e.UserCrossplayStatus               = AnalyticsUtilsClient.GetUserCrossplayStatus();
				// Two regions are kept: the preferred region, sent as regionId, and the
				// matchmaking region, sent as serverRegionIdActual.
				e.PreferredRegionId                 = AnalyticsUtilsClient.GetPreferredRegionId();
				e.MatchmakingRegionId               = AnalyticsUtilsClient.GetMatchmakingRegionId();
				// The entry code from GetMatchmakingEntryCode is stored as ProposalIndex and sent
				// as proposalIndex.
				e.ProposalIndex                     = AnalyticsUtilsClient.GetMatchmakingEntryCode();
				e.MatchmakingConfig                 = AnalyticsUtilsClient.GetMatchmakingConfig();
				e.MatchmakingAttemptId              = AnalyticsUtilsClient.GetMatchmakingAttemptId();
				e.MatchmakingRegionSelectionReason  = AnalyticsUtilsClient.GetRegionSelectionReason();
				e.EOSLobbyId                        = AnalyticsUtilsClient.GetEosLobbyId();
				e.LobbyType                         = AnalyticsUtilsClient.GetLobbyType();
				e.LobbyId                           = AnalyticsUtilsClient.GetPrivateLobbyId();
				CatapultAnalytics.TrackEvent(e);
			}

			/// <summary>
			/// Dictionary.Add throws on a key that is already present, so dict must arrive without
			/// any of these keys.
			/// </summary>
			public void ToDictionary(Dictionary<string, object> dict)
			{
				dict.Add("matchType"                        , this.MatchType);
				dict.Add("seasonId"                         , this.SeasonId);
				dict.Add("elo"                              , this.Elo);
				dict.Add("timeInQueue"                      , this.TimeInQueue);
				dict.Add("showId"                           , this.ShowId);
				dict.Add("matchId"                          , this.MatchId);
				dict.Add("platformCrossplayStatus"          , this.PlatformCrossplayStatus);
				dict.Add("userCrossplayStatus"              , this.UserCrossplayStatus);
				dict.Add("regionId"                         , this.PreferredRegionId);
				dict.Add("serverRegionIdActual"             , this.MatchmakingRegionId);
				dict.Add("proposalIndex"                    , this.ProposalIndex);
				// The config is written as a nested dictionary from its own ToDictionary.
				dict.Add("matchmakingConfig"                , this.MatchmakingConfig.ToDictionary());
				dict.Add("matchmakingAttemptId"             , this.MatchmakingAttemptId);
				// The reason is sent as text from ToString.
				dict.Add("mmRegionReason"                   , this.MatchmakingRegionSelectionReason.ToString());
				dict.Add("eosLobbyId"                       , this.EOSLobbyId);
				dict.Add("lobbyType"                        , this.LobbyType);
				dict.Add("lobbyId"                          , this.LobbyId);
			}
		}
	}
}
