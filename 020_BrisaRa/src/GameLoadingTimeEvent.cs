using static FG.Common.CatapultAnalyticsService;

/// <summary>
/// Analytics event sent when the game loading is completed.
/// </summary>
/// <example>
/// {
///     "eventType": "performance:gameLoadingTime",
///     "deviceId": "<device id>",
///     "sessionCounter": 150,
///     "priority": 0,
///     "clientVersion": "stage-20190917.1-build.1+sha.05a3166a",
///     "developmentState": "development",
///     "platform": "PS4",
///     "buildPlatform": "5",
///     "developerName": "<developer name>",
///     "catapultCampaign": null,
///     "allowDataRetentionBeyond13Months": false,
///     "userId": "<account id number>",
///     "persistentData": {
///     	"gameplayId": "<game play string>"
///     },
///     "gameService": "<unique id>",
///     "gameEnvironment": "stage",
///     "sessionId": "<session string>",
///     "loadingTime": 5.00958776950836
///     "levelName": "Level_Scenario",
///     "matchId": "1538c2d8-73cc-4f3b-8027-cc27b86c0d0e",
///     "roundId": "6ad1199b-f7a7-43fe-96bb-f635b3f21b57",
///     "roundNumber": 1,
///     "showId": "0ff61322-0c16-42ea-9890-2bead904c50b",
///     "lobbyType": "main",
///     "isCreativeModeLevel": false,
///     "levelDetails": {
///  	   "creativeLevelId": "<creative level id>",
///  	   "creatorDisplayName": "<creator display name>",
///  	   "creatorId": "<creator id>",
///  	   "crystalsAwardedByCreatorElimination": 3,
///  	   "crystalsAwardedByCreatorWin": 100,
///  	   "failsCount": 0,
///  	   "finishTimesCount": 0,
///  	   "isFavouritedByPlayer": false,
///  	   "playerIsCreator": false
/// }
/// </example>
public partial class CatapultAnalyticsClient
{
	public partial class Performance
	{
		public partial class GameLoadingTimeEvent : IPooledAnalyticsEvent
		{
			/// <summary>
			/// Reports how long a level took to load, with match, round and creative-level context.
			/// </summary>
			public string EventType { get => "performance:gameLoadingTime"; }
			public EventPriority Priority { get => EventPriority.Default; }

			public float LoadingTime { get; private set; }
			public string LevelName { get; private set; }
			public string MatchId { get; private set; }
			public int RoundNumber { get; private set; }
			public string RoundId { get; private set; }
			public string ShowId { get; private set; }
			public string LobbyType { get; private set; }
			public bool IsCreativeModeLevel { get; private set; }
			/// <summary>
			/// Holds creative-level details, which the example shows nested under levelDetails.
			/// </summary>
			public AnalyticsLevelDetails LevelDetails { get; private set; }
			public bool IsFavouritedByPlayer { get; private set; }
			public bool PlayerIsCreator { get; private set; }

			/// <summary>
			/// Prepools two instances on first use of the type.
			/// </summary>
			static GameLoadingTimeEvent()
			{
				CatapultAnalytics.EventPools.Prepool<GameLoadingTimeEvent>(2);
			}

			/// <summary>
			/// Every property is reset because instances are reused from the pool and a stale level
			/// or round would be misreported.
			/// </summary>
			public void Clear()
			{
				this.LoadingTime             = 0f;
				this.LevelName               = null;
				this.MatchId                 = null;
				this.RoundNumber             = 0;
				this.RoundId                 = null;
				this.ShowId                  = null;
				this.LobbyType               = null;
				this.IsCreativeModeLevel     = false;
				// default for the details type, matching a non-creative level.
				this.LevelDetails            = default;
				this.IsFavouritedByPlayer    = false;
				// Reset along with the other creator flags so a reused event starts as not
				// favourited and not created by the player.
				this.PlayerIsCreator         = false;
			}
		}
	}
}
