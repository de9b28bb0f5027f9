public partial class CatapultAnalyticsClient
{
    /// <summary>
    /// Keys for the entries that events write in ToDictionary; for example, CrownRanksReachedEvent
    /// adds its rank under "crownRank". The string value becomes the key, not the member name.
    /// Because these are const, the values are copied into every assembly that reads them, so a
    /// changed value takes effect there only after that assembly is rebuilt. Keys are compared
    /// exactly as written, so casing and separators in each value matter.
    /// </summary>
    public static class EventParameters
    {
        /// <summary>
        /// Rewards is the key CrownRanksReachedEvent uses for its rewards dictionary. The two
        /// CurrencyBalances keys are the ones ClaimedRewardAnalyticsEvent fills with the balances
        /// passed to TrackEvent before and after a claim.
        /// </summary>
        public const string Service = "service";
        public const string ProcessId = "processId";
        public const string Rewards = "rewards";
        public const string CurrencyBalancesBefore = "currencyBalancesBefore";
        public const string CurrencyBalancesAfter = "currencyBalancesAfter";
        
        /// <summary>
        /// Values in this group follow the member name in lower camel case. ProxyUID keeps its
        /// upper-case suffix in the string, "proxyUID", and a reader of the dictionary has to match
        /// that exact text.
        /// </summary>
        public const string UpperBody = "upperBody";
        public const string LowerBody = "lowerBody";
        public const string FaceColor = "faceColor";
        public const string BodyColor = "bodyColor";
        public const string BodyPattern = "bodyPattern";
        public const string Nameplate = "nameplate";
        public const string Nickname = "nickname";
        public const string Plinth = "plinth";
        public const string Punchline = "punchline";
        public const string ProxyUID = "proxyUID";
        
        /// <summary>
        /// The text is the lower camel case form of the Step property on BootStepBaseEvent. That
        /// class leaves ToDictionary abstract, so each subclass decides whether it writes its step
        /// under this key.
        /// </summary>
        public const string Step = "step";
        
        /// <summary>
        /// TotalTime has the same text as ShowStartTotalTime further down, so either constant
        /// produces the key "totalTime".
        /// </summary>
        public const string TotalTime = "totalTime";
        public const string ChallengeId = "challengeId";
        public const string ChallengeType = "challengeType";
        public const string ChallengeCompletionTime = "challengeCompletionTime";
        public const string ChallengeCadence = "challengeCadence";
        public const string SeasonId = "seasonId";
        /// <summary>
        /// ShowId and ShowsShownShowId are both "showId". Using both on one dictionary would make
        /// the second Dictionary.Add throw ArgumentException for a repeated key.
        /// </summary>
        public const string ShowId = "showId";
        public const string PartyLeader = "partyLeader";
        public const string ShowsShown = "showsShown";
        /// <summary>
        /// The ShowsShown keys do not all mirror their member names. The section id is written as
        /// "shownSelectorSectionId", and row and position use the bare words "row" and "position",
        /// the latter equal to Position further down.
        /// </summary>
        public const string ShowsShownSectionId = "shownSelectorSectionId";
        public const string ShowsShownRow = "row";
        public const string ShowsShownPosition = "position";
        public const string ShowsShownShowId = "showId";
        public const string ChallengeStartTime = "challengeStartTime";
        public const string ChallengeExpiryTime = "challengeExpiryTime";
        public const string CabinedMode = "cabinedMode";
        /// <summary>
        /// Together with Rewards, these four keys are exactly the ones
        /// CrownRanksReachedEvent.ToDictionary adds: rank, rank type, crowns needed and currencies.
        /// </summary>
        public const string CrownRank = "crownRank";
        public const string CrownRankType = "crownRankType";
        public const string CrownRankCrownsNeeded = "crownRankCrownsNeeded";
        public const string Currencies = "currencies";
        
        /// <summary>
        /// The Count keys and the Locations keys come in spawned and collected pairs, each pair as
        /// two separate keys.
        /// </summary>
        public const string CollectableItemId = "collectableItemId";
        public const string RoundId = "roundId";
        public const string RoundNumber = "roundNumber";
        public const string CollectionZone = "collectionZone";
        public const string CountSpawned = "countSpawned";
        public const string CountCollected = "countCollected";
        public const string SpawnLocations = "spawnLocations";
        public const string CollectedLocations = "collectedLocations";
        
        /// <summary>
        /// The lobby and squad keys here are distinct strings from the Eos-prefixed lobby keys
        /// below. Both sets can therefore be written to the same dictionary without a duplicate-key
        /// exception.
        /// </summary>
        public const string MatchId = "matchId";
        public const string ParticipantIndex = "participantIndex";
        public const string LobbyType = "lobbyType";
        public const string LobbyId = "lobbyId";
        public const string PlayersInLobby = "playersInLobby";
        public const string DirectorId = "directorId";
        public const string PlayerLevel = "playerLevel";
        public const string ElapsedMatchTime = "elapsedMatchTime";
        public const string Result = "result";
        public const string EliminationRound = "eliminationRound";
        public const string PlayerRank = "playerRank";
        public const string ControllerType = "controllerType";
        public const string SquadId = "squadId";
        public const string PlayersInSquad = "playersInSquad";
        public const string PlatformCrossplayStatus = "platformCrossplayStatus";
        public const string UserCrossplayStatus = "userCrossplayStatus";
        public const string ItemCollections = "itemCollections";

        public const string DistanceRun = "distanceRun";
        public const string EpisodeDistanceRun = "episodeDistanceRun";
        public const string EpisodePlayerScore = "episodePlayerScore";

        public const string EosLobbyId = "eosLobbyId";
        public const string EosLobbyType = "eosLobbyType";
        public const string PlayersInEosLobby = "playersInEosLobby";
        
        /// <summary>
        /// Voice keys are split into status values and counts, and each count has its own key
        /// rather than a nested object. For example, enabled and disabled users go under
        /// voiceUserEnabledCount and voiceUserDisabledCount.
        /// </summary>
        public const string VoicePlatformStatus = "voicePlatformStatus";
        public const string VoiceUserStatus = "voiceUserStatus";
        public const string VoiceUserEnabledCount = "voiceUserEnabledCount";
        public const string VoiceUserDisabledCount = "voiceUserDisabledCount";
        public const string VoiceUserMutedStatus = "voiceUserMutedStatus";
        public const string VoiceUserMutedCount = "voiceUserMutedCount";
        public const string VoiceUserUnmutedCount = "voiceUserUnmutedCount";
        public const string VoiceRemoteUserMutedCount = "voiceRemoteUserMutedCount";
        public const string VoiceRemoteUserUnmutedCount = "voiceRemoteUserUnmutedCount";
        public const string VoiceUserInputType = "voiceUserInputType";
        
        public const string GameManagerSpawnType = "gameManagerSpawnType";
        
        public const string IsFinal = "isFinal";
        public const string IsIdle = "isIdle"; // Indicates whether player is idle or not
        public const string PartyId = "partyId";
        public const string PlayersInParty = "playersInParty";
        public const string ErrorType = "errorType";
        public const string ShowType = "showType";
        public const string ShowMinPlayers = "showMinPlayers";
        public const string ShowMaxPlayers = "showMaxPlayers";
        public const string Elo = "elo";
        public const string MatchType = "matchType";
        public const string Vanity = "vanity";
        public const string MaxPlayersInSquad = "maxPlayersInSquad";
        public const string MatchmakingConfig = "matchmakingConfig";
        /// <summary>
        /// MmRegionReason, RegionId and ServerRegionIdActual are three separate keys, and
        /// MmRegionId further down is a fourth. None of them share text, so all four can sit in one
        /// dictionary.
        /// </summary>
        public const string MmRegionReason = "mmRegionReason";
        public const string RegionId = "regionId";
        public const string ServerRegionIdActual = "serverRegionIdActual";
        public const string SecondsSinceMatchmakingStart = "secondsSinceMatchmakingStart";
        public const string Progression = "progression";
        
        /// <summary>
        /// Every live event key starts with "liveEvent". The group includes total and complete
        /// pairs for milestones and challenges, and a current and max pair for xp.
        /// </summary>
        public const string LiveEventId = "liveEventId";
        public const string LiveEventChallengeId = "liveEventChallengeId";
        public const string LiveEventStartTime = "liveEventStartTime";
        public const string LiveEventEndTime = "liveEventEndTime";
        public const string LiveEventMilestonesTotal = "liveEventMilestonesTotal";
        public const string LiveEventMilestonesComplete = "liveEventMilestonesComplete";
        public const string LiveEventChallengesTotal = "liveEventChallengesTotal";
        public const string LiveEventChallengesComplete = "liveEventChallengesComplete";
        public const string LiveEventXpCurrent = "liveEventXpCurrent";
        public const string LiveEventXpMax = "liveEventXpMax";
        public const string LiveEventMilestoneNumber = "liveEventMilestoneNumber";
        public const string LiveEventMilestoneRewards = "liveEventMilestoneRewards";
        
        /// <summary>
        /// PacketLoss, PacketsLost and PacketLossRate are three distinct keys whose names differ
        /// only slightly. Pick the one whose exact text the event is meant to carry.
        /// </summary>
        public const string TimeInQueue = "timeInQueue";
        public const string ProposalIndex = "proposalIndex";
        public const string MatchmakingAttemptId = "matchmakingAttemptId";
        public const string ErrorId = "errorId";
        public const string Location = "location";
        public const string Latency = "latency";
        public const string PacketLoss = "packetLoss";
        public const string Regions = "regions";
        public const string UserRegion = "userRegion";
        public const string Succeeded = "succeeded";
        public const string MmRegionId = "mmRegionId";
        public const string ServerIp = "serverIp";
        public const string Version = "version";
        public const string LoadingTime = "loadingTime";
        public const string LevelName = "levelName";
        public const string GameSessionId = "gameSessionId";
        public const string PlayerId = "playerId";
        public const string PacketsLost = "packetsLost";
        public const string PacketsSent = "packetsSent";
        public const string PacketLossRate = "packetLossRate";
        public const string AverageRtt = "averageRtt";
        public const string AverageLatency = "averageLatency";
        public const string RttBuckets = "rttBuckets";
        public const string FpsBuckets = "fpsBuckets";
        public const string HasCompletedRound = "hasCompletedRound";
        /// <summary>
        /// ID here and Id further down both resolve to "id". They are interchangeable as keys, and
        /// adding both to one dictionary would throw on the second Add.
        /// </summary>
        public const string ID = "id";
        public const string TimeSpent = "timeSpent";
        
        public const string ReportedUserId = "reportedUserId";
        public const string ReportedReason = "reportedReason";
        public const string ReportedFrom = "reportedFrom";
        
        /// <summary>
        /// Show_id is the snake_case "show_id", a different key from ShowId's "showId". Swapping
        /// one for the other changes the key a reader sees.
        /// </summary>
        public const string Show_id = "show_id";
        public const string ErrorCode = "errorCode";
        public const string LobbyHostId = "lobbyHostId";
        public const string IsLobbyHost = "isLobbyHost";
        
        public const string ProductCode = "productCode";

        public const string Type = "type";
        
        /// <summary>
        /// PreviousRoundId and PreviousRoundNumber differ from RoundId and RoundNumber in the
        /// collectable group. One event can therefore carry the current and the previous round
        /// under separate keys.
        /// </summary>
        public const string LevelId = "levelId";
        public const string ModeId = "modeId";
        public const string LevelType = "levelType";
        public const string ElapsedRoundTime = "elapsedRoundTime";
        public const string LevelSpecificData = "levelSpecificData";
        public const string PlayerScore = "playerScore";
        public const string SquadScore = "squadScore";
        public const string SquadRank = "squadRank";
        public const string HighestReachedCheckpoint = "highestReachedCheckpoint";
        public const string TimeAttackRoundRank = "timeAttackRoundRank";
        public const string TimeAttackBestTimeSeconds = "timeAttackBestTimeSeconds";
        public const string TimeAttackRuns = "timeAttackRuns";
        public const string LevelScore = "levelScore";
        public const string PreviousRoundId = "previousRoundId";
        public const string PreviousRoundNumber = "previousRoundNumber";
        public const string ModeName = "modeName";
        public const string LevelInfo = "levelInfo";
        
        /// <summary>
        /// Position shares "position" with ShowsShownPosition. PrePosition, PostPosition and
        /// PlayerPosition are separate keys.
        /// </summary>
        public const string RatingGiven = "ratingGiven";
        public const string Position = "position";
        public const string RoundFinishTimestamp = "roundFinishTimestamp";
        public const string PrePosition = "prePosition";
        public const string PostPosition = "postPosition";
        public const string PlayersRemaining = "playersRemaining";
        public const string PlayersInPartyRemaining = "playersInPartyRemaining";
        public const string PlayerPosition = "playerPosition";
        public const string PlayersInSquadsRemaining = "playersInSquadsRemaining";
        public const string SquadsRemaining = "squadsRemaining";
        public const string BotsRemaining = "botsRemaining";
        public const string RoundStartTimestamp = "roundStartTimestamp";
        
        /// <summary>
        /// TierReached and PreviousTier are distinct keys, so one dictionary can hold both the old
        /// tier and the new tier.
        /// </summary>
        public const string RewardTier = "rewardTier";
        public const string UserFameTrack = "userFameTrack";
        public const string RewardMechanism = "rewardMechanism";
        public const string TierReached = "tierReached";
        public const string PreviousTier = "previousTier";
        public const string MethodReached = "methodReached";

        /// <summary>
        /// SettingsUpdated here is "settings_updated", with an underscore, whereas
        /// EventTypes.SettingsUpdated is "settings:updated". The two share a C# name in different
        /// nested classes, so always qualify which one is meant.
        /// </summary>
        public const string Settings = "settings";
        public const string SettingsUpdated = "settings_updated";
        public const string SamplingBucket = "samplingBucket";
        public const string Specs = "specs";
        public const string HardwareDetected = "hardwareDetected";
        
        /// <summary>
        /// Id is the second constant whose text is "id", alongside ID above.
        /// </summary>
        public const string Id = "id";
        public const string Value = "value";
        public const string GraphicsPreset = "graphicsPreset";
        public const string AutoDetected = "autoDetected";

        public const string BundleId = "bundleId";
        public const string SectionId = "sectionId";
        public const string StorefrontId = "storefrontId";
        public const string StoreId = "storeId";
        /// <summary>
        /// The local cost keys come as display text, a currency code and an amount in cents.
        /// CostCentsUsd's string ends in upper case, "costCentsUSD", and a default string
        /// dictionary compares keys case-sensitively, so that casing has to be kept.
        /// </summary>
        public const string DisplayCostLocal = "displayCostLocal";
        public const string DisplayCurrencyCodeLocal = "displayCurrencyCodeLocal";
        public const string CostCentsLocal = "costCentsLocal";
        public const string CostCentsUsd = "costCentsUSD";
        public const string StoreSessionId = "storeSessionId";

        public const string EntryPoint = "entryPoint";
        public const string Currency = "currency";
        /// <summary>
        /// Store_Id and Vanity_Deals are snake_case keys, distinct from StoreId's "storeId" and
        /// Vanity's "vanity".
        /// </summary>
        public const string Store_Id = "store_id";
        public const string Vanity_Deals = "vanity_deals";
        public const string PointBundlesRemoved = "pointBundlesRemoved";
        
        public const string Storefronts = "storefronts";
        public const string IapId = "iapId";
        public const string Owned = "owned";
        public const string Reason = "reason";
        public const string Bundles = "bundles";
        public const string Sections = "sections";
        public const string Rarity = "rarity";
        public const string Quantity = "quanity";
        
        public const string Discount = "discount";
        
        public const string Items = "items";
        
        /// <summary>
        /// DisplayCostLocalString is a separate key from DisplayCostLocal, so both can be written
        /// side by side.
        /// </summary>
        public const string DisplayCostLocalString = "displayCostLocalString";
        
        public const string Kudos = "kudos";
        public const string Fame = "fame";
        public const string GemsGranted = "gemsGranted";
        
        public const string Crown = "crown";
        public const string CrownShards = "crownShards";
        public const string Content = "content";
        
        /// <summary>
        /// UnclaimedReward and Screen are two of the four keys ClaimedRewardAnalyticsEvent writes.
        /// UnclaimedRewards is the single key under which GetUnclaimedRewardsAnalyticsEvent stores
        /// its list.
        /// </summary>
        public const string UnclaimedReward = "unclaimedReward";
        public const string Screen = "screen";
        public const string UnclaimedRewards = "unclaimedRewards";
        /// <summary>
        /// Each device key holds one property. ScreenResolution and ScreenDpi are separate keys, as
        /// are the three graphics device keys.
        /// </summary>
        public const string BatteryLevel = "batteryLevel";
        public const string DeviceModel = "deviceModel";
        public const string DeviceType = "deviceType";
        public const string GraphicsDeviceName = "graphicsDeviceName";
        public const string GraphicsMemorySize = "graphicsMemorySize";
        public const string GraphicsDeviceType = "graphicsDeviceType";
        public const string OperatingSystem = "operatingSystem";
        public const string InternetReachability = "internetReachability";
        public const string DeviceLang = "deviceLang";
        public const string DeviceLocale = "deviceLocale";
        public const string ScreenResolution = "screenResolution";
        public const string ScreenDpi = "screenDpi";
        public const string ProcessorType = "processorType";
        public const string SystemMemorySize = "systemMemorySize";
        /// <summary>
        /// FullBody, VictoryPose and the four Emote keys (top, bottom, right, left) add to the
        /// avatar group near the top, with a separate key for each slot.
        /// </summary>
        public const string FullBody = "fullBody";
        public const string VictoryPose = "victoryPose";
        public const string EmoteTop = "emoteTop";
        public const string EmoteBottom = "emoteBottom";
        public const string EmoteRight = "emoteRight";
        public const string EmoteLeft = "emoteLeft";
        public const string Source = "source";
        public const string ShowFavourited = "showFavourited";
        
        /// <summary>
        /// The string is "levelPlaylist" with a lower-case l, unlike the member name LevelPlayList.
        /// </summary>
        public const string LevelPlayList = "levelPlaylist";
        
        public const string FinalState = "finalState";
        public const string Errored = "errored";
        public const string ErrorName = "errorName";
        
        public const string ShowStartTotalTime = "totalTime";
        /// <summary>
        /// LapTimerStartUTC keeps its upper-case UTC in the string, and UIID below is entirely
        /// upper case.
        /// </summary>
        public const string LapTimerStartUTC = "lapTimerStartUTC";
        public const string LapTimer = "lapTimer";
        public const string StepId = "stepId";
        public const string UIID = "UIID";
        public const string Time = "time";
        public const string ErrorReason = "errorReason";
    }

    /// <summary>
    /// Event type names returned from each event's EventType property, such as BootStepBaseEvent's
    /// "boot:step". Most take the form area:action, with the part before the colon shared across a
    /// group. A few, such as "sessionStart" or "monetise", have no colon. As with the parameter
    /// keys, these are const, so the text is copied into readers at build time.
    /// </summary>
    public static class EventTypes
    {
        public const string AccountAttemptLink = "account:attemptLink";
        public const string AccountLink = "account:link";
        public const string AccountReward = "account:reward";
        public const string AccountUnlink = "account:unlink";
        public const string AvatarEdit = "avatar:edit";

        /// <summary>
        /// BootStep is the value every BootStepBaseEvent subclass reports as its EventType, because
        /// the base class implements that property itself.
        /// </summary>
        public const string BootStart = "boot:start";
        public const string BootStep = "boot:step";
        public const string BootFailed = "boot:failed";
        public const string BootComplete = "boot:complete";
        public const string BootStartTapped = "boot:tappedStart";
        
        public const string CmsLoad = "cms:load";
        public const string ChallengeComplete = "challenge:complete";
        public const string ChallengeStart = "challenge:start";
        /// <summary>
        /// CrownRankRankReached is the type CrownRanksReachedEvent reports. The repeated word comes
        /// from the area "crownRank" plus the action "rankReached".
        /// </summary>
        public const string CrownRankRankReached = "crownRank:rankReached";

        public const string MatchComplete = "match:complete";
        public const string MatchError = "match:error";
        public const string MatchStart = "match:start";

        public const string LiveEventEventChallengeComplete = "liveEvent:eventChallengeComplete";
        public const string LiveEventMilestoneReached = "liveEvent:milestoneReached";
        public const string LiveEventRewardCollected = "liveEvent:rewardCollected";
        public const string LiveEventStart = "liveEvent:start";
        
        public const string MatchmakingCancelled = "matchmaking:cancelled";
        public const string MatchmakingError = "matchmaking:error";
        public const string MatchmakingFailure = "matchmaking:failure";
        public const string MatchmakingJoin = "matchmaking:join";
        public const string MatchmakingQos = "matchmaking:qos";
        public const string MatchmakingSuccess = "matchmaking:success";
        public const string MatchmakingSuccessfulConnectionToServer = "matchmaking:successfulConnectionToServer";
        
        public const string NetworkingConnectedToServer = "networking:connectedToServer";
        public const string NetworkingDisconnectedFromServer = "networking:disconnectedFromServer";

        public const string OnboardingComplete = "onboarding:complete";
        public const string OnboardingEvent = "onboarding:event";
        public const string OnboardingSkip = "onboarding:skip";
        public const string OnboardingStart = "onboarding:start";
        public const string OnboardingStep = "onboarding:step";

        public const string PerformanceGameLoadingTime = "performance:gameLoadingTime";
        public const string PerformanceRound = "performance:round";
        public const string PerformanceSpentTime = "performance:spentTime";
        public const string PerformanceShowStartTime = "performance:showStartTime";

        /// <summary>
        /// PlayerReporting, PlayerContextLocationPerMinute and LevelReporting are flat names with
        /// no area prefix.
        /// </summary>
        public const string PlayerReporting = "playerReporting";

        public const string PlayerContextLocationPerMinute = "playerContextLocationPerMinute";

        public const string LevelReporting = "levelReporting";
        
        /// <summary>
        /// PrivateLobbySelect does not follow the naming of its neighbours: its value is
        /// "privateLobby:showSelected".
        /// </summary>
        public const string PrivateLobbyCreate = "privateLobby:create";
        public const string PrivateLobbyError = "privateLobby:error";
        public const string PrivateLobbyFavouriteShow = "privateLobby:favouriteShow";
        public const string PrivateLobbyJoin = "privateLobby:join";
        public const string PrivateLobbyMenuSeen = "privateLobby:menuSeen";
        public const string PrivateLobbyStart = "privateLobby:start";
        public const string PrivateLobbyUnfavouriteShow = "privateLobby:unfavouriteShow";
        public const string PrivateLobbySelect = "privateLobby:showSelected";

        public const string PublisherMigrationComplete = "publisherMigration:complete";
        public const string PublisherMigrationStart = "publisherMigration:start";
        
        public const string RoundComplete = "round:complete";
        public const string RoundError = "round:error";
        public const string RoundExit = "round:exit";
        public const string RoundFeedback = "round:feedback";
        public const string RoundFinish = "round:finish";
        public const string RoundRespawn = "round:respawn";
        public const string RoundStart = "round:start";
        
        public const string SeasonClaimReward = "season:claimReward";
        public const string SeasonReachTier = "season:reachTier";
        public const string SessionStart = "sessionStart";
        public const string DeviceProperties = "deviceProperties";
        public const string SettingsEdit = "settings:edit";
        public const string SettingsUpdated = "settings:updated";
        public const string SetGraphics = "setGraphics";
        

        /// <summary>
        /// Transaction and store types mix forms. realMoneyTransaction and monetise use the
        /// area:action form, while storeInfo, storeItems and softPurchase are flat, and Monetise on
        /// its own is "monetise" without an action.
        /// </summary>
        public const string RealMoneyTransactionApproved = "realMoneyTransaction:approved";

        public const string RealMoneyTransactionBaseClassNotUsed = "realMoneyTransaction:base class not used";
        public const string Monetise = "monetise";
        public const string RealMoneyTransactionFailed = "realMoneyTransaction:failed";
        public const string RealMoneyTransactionInit = "realMoneyTransaction:init";
        public const string RealMoneyTransactionSucceeded = "realMoneyTransaction:succeeded";
        public const string StoreInfo = "storeInfo";
        public const string StoreItemsBundlesRemoved = "storeItems:bundlesRemoved";
        public const string StoreItems = "storeItems";
        public const string MonetiseRefund = "monetise:refund";
        public const string MonetiseRestorePurchase = "monetise:restorePurchase";
        public const string SoftPurchase = "softPurchase";
        
        /// <summary>
        /// RewardClaimed is reported by ClaimedRewardAnalyticsEvent and RewardGetUnclaimedRewards
        /// by GetUnclaimedRewardsAnalyticsEvent.
        /// </summary>
        public const string RewardClaimed = "reward:claimed";
        public const string RewardGetUnclaimedRewards = "reward:getUnclaimedRewards";

    }
}
