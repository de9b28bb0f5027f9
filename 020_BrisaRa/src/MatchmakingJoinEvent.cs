/*
 * Records a snapshot of the client's matchmaking state as a pooled analytics event and converts it
 * to a key/value payload. TrackEvent takes an instance from CatapultAnalytics.EventPools, fills
 * each property from an AnalyticsUtilsClient getter and hands the instance to
 * CatapultAnalytics.TrackEvent. ToDictionary writes those same properties under payload keys, and
 * ShowsToDictionary turns the shows list into an array of small dictionaries. Clear, TrackEvent
 * and ToDictionary all cover the same seventeen properties, so a change to one of them should be
 * mirrored in the other two.
 */
using System.Collections.Generic;
using System.Linq;
using static FG.Common.CatapultAnalyticsService;
using BrisaRa;

/// <summary>
/// Analytics event for starting the matchmaking process from the client side.
/// </summary>
/// <example>
/// eventType: "matchmaking:join",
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
/// showId: "04a14146-219e-4103-8b2f-4df7d8b346ab",
/// matchId: "1",
/// platformCrossplayStatus: true,
/// userCrossplayStatus: true
/// </example>
public partial class CatapultAnalyticsClient
{
	public partial class Matchmaking
	{
		public partial class MatchmakingJoinEvent : IPooledAnalyticsEvent
		{
			/// <summary>
			/// Returns each property to null, zero, false or the unknown reason, so nothing set by
			/// an earlier TrackEvent remains on the instance.
			/// </summary>
			public void Clear()
			{
				this.MatchType                          = null;
				this.SeasonId                           = null;
				this.Elo                                = 0;
				this.ShowId                             = null;
				this.MatchId                            = null;
				this.PlatformCrossplayStatus            = false;
				this.UserCrossplayStatus                = false;
				this.PreferredRegionId                  = null;
				this.ProposalIndex                      = null;
				this.MatchmakingConfig                  = default;
				this.MatchmakingAttemptId               = null;
				this.MatchmakingRegionSelectionReason   = AnalyticsUtilsClient.RegionSelectionReason.unknown;
				this.PartyLeader                        = null;
				this.EOSLobbyId                         = null;
				this.LobbyId                            = null;
				this.LobbyType                          = null;
				this.ShowsShown                         = null;
			}

			/// <summary>
			/// Grabs the event from the pool and sets required fields. Also fires the event.
			/// </summary>
			public static void TrackEvent()
			{
				// Every property is read from AnalyticsUtilsClient at this moment, so the event
				// records the state at the time of the call, and all of them are set before the
				// instance is handed on.
				var e = CatapultAnalytics.EventPools.Get<MatchmakingJoinEvent>();
				e.MatchType                         = AnalyticsUtilsClient.GetMatchType();
				e.SeasonId                          = AnalyticsUtilsClient.GetSeasonId();
				e.Elo                               = AnalyticsUtilsClient.GetPlayerElo();
				e.ShowId                            = AnalyticsUtilsClient.GetSelectedIdsFromShowsManager();
				// The matchId payload key carries the episode id, and proposalIndex below carries
				// the matchmaking entry code; the property names follow the payload keys, not the
				// getters.
				e.MatchId                           = AnalyticsUtilsClient.GetEpisodeId();
				e.PlatformCrossplayStatus           = AnalyticsUtilsClient.GetPlatformCrossplayStatus();
				e.UserCrossplayStatus               = AnalyticsUtilsClient.GetUserCrossplayStatus();
				e.PreferredRegionId                 = AnalyticsUtilsClient.GetPreferredRegionId();
				e.ProposalIndex                     = AnalyticsUtilsClient.GetMatchmakingEntryCode();
				e.MatchmakingConfig                 = AnalyticsUtilsClient.GetMatchmakingConfig();
				e.MatchmakingAttemptId              = AnalyticsUtilsClient.GetMatchmakingAttemptId();
				e.MatchmakingRegionSelectionReason  = AnalyticsUtilsClient.GetRegionSelectionReason();
				e.PartyLeader                       = AnalyticsUtilsClient.GetPartyLeaderInfo();
				e.EOSLobbyId                        = AnalyticsUtilsClient.GetEosLobbyId();
				e.LobbyType                         = AnalyticsUtilsClient.GetLobbyType();
				e.LobbyId                           = AnalyticsUtilsClient.GetPrivateLobbyId();
				e.ShowsShown                        = AnalyticsUtilsClient.GetShowsShown();
				CatapultAnalytics.TrackEvent(e);
			}

			/// <summary>
			/// Uses Dictionary.Add, which throws if the key is already present, so dict must not
			/// already hold any of these seventeen keys.
			/// </summary>
			public void ToDictionary(Dictionary<string, object> dict)
			{
				dict.Add("matchType"                        , this.MatchType);
				dict.Add("seasonId"                         , this.SeasonId);
				dict.Add("elo"                              , this.Elo);
				dict.Add("showId"                           , this.ShowId);
				dict.Add("matchId"                          , this.MatchId);
				dict.Add("platformCrossplayStatus"          , this.PlatformCrossplayStatus);
				dict.Add("userCrossplayStatus"              , this.UserCrossplayStatus);
				dict.Add("regionId"                         , this.PreferredRegionId);
				dict.Add("proposalIndex"                    , this.ProposalIndex);
				// The config is nested as its own dictionary rather than flattened into this one.
				dict.Add("matchmakingConfig"                , this.MatchmakingConfig.ToDictionary());
				dict.Add("matchmakingAttemptId"             , this.MatchmakingAttemptId);
				// The reason is sent as text from ToString rather than as the value itself.
				dict.Add("mmRegionReason"                   , this.MatchmakingRegionSelectionReason.ToString());
				dict.Add("partyLeader"                      , this.PartyLeader);
				dict.Add("eosLobbyId"                       , this.EOSLobbyId);
				dict.Add("lobbyType"                        , this.LobbyType);
				dict.Add("lobbyId"                          , this.LobbyId);
				// showsShown is always an array, empty when the list is null, so the key is never
				// missing or null.
				dict.Add("showsShown"                       , ShowsToDictionary(this.ShowsShown));
			}

			/// <summary>
			/// Builds one dictionary per entry, in list order, each with the section id, show id,
			/// row and position; for example, two entries give an array of two four-key
			/// dictionaries.
			/// </summary>
			private Dictionary<string, object>[] ShowsToDictionary(List<ShowsPositionData> showsShown)
			{
				if (showsShown == null)
					return new Dictionary<string, object>[0];

				var showsRegistrations = new Dictionary<string, object>[showsShown.Count];

				// The length is cached in c; it equals showsShown.Count, so index i is valid for
				// both arrays.
				for (int i = 0, c = showsRegistrations.Length; i < c; ++i)
				{
					var showRegistration = showsShown[i];
					showsRegistrations[i] = new Dictionary<string, object>
					{
						{ "shownSelectorSectionId", showRegistration.SectionId },
						{ "showId",                 showRegistration.ShowId },
						{ "row",                    showRegistration.Row },
						{ "position",               showRegistration.Position }
					};
				}

				return showsRegistrations;
			}
		}
	}
}
