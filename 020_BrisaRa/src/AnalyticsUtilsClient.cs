/*
 * Collects client-side state from game singletons, platform services and network option objects,
 * and turns it into the strings, numbers and dictionaries that analytics events carry. Most
 * members are stateless lookups that return a sentinel such as null, "", -1 or 0 when a source
 * object is missing. A few static members do carry state between calls: the UGC callback flag, a
 * shared StringBuilder, the store session counters and timestamps, and the newsfeed entry point
 * and timestamp. SetupUGCLevelDataCallbacks connects GetLevelDetails and IsCreativeModeLevel to
 * the AnalyticsUtils events so shared analytics code can pull level data on demand. Store and
 * newsfeed timing depend on call order: CacheStoreOpened comes before
 * SendStoreNavigationAnalyticsEvent, and NewsfeedSetCurrentTime comes before
 * SendNewsfeedAnalyticsEvent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using static CatapultAnalyticsClient;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Player.Protocol.Client.PlayerLevel;
using FallGuys.Player.Protocol.Client.Wallet;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Lobby.Protocol.Common;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;
using FG.Common.CMS;
using Rewired;
using MIVAREX.Utility;
using BrisaRa;
using BrisaRa.CatapultServices;
using FG.Common.AnalyticsEventTimeTracker;
using FallGuys.Player.Protocol.Client.Seasons;
using Catapult.Network.Gateway;
using VoiceChatPermissionsHandler = BrisaRa.UI.VoiceChatPermissionsHandler;
using StoreVanityDeal = CatapultAnalyticsClient.Store.StoreVanityDeal;
using ShowsPositionData = BrisaRa.ShowsPositionData;

/// <summary>
/// This class is used to get client-specific data for our client analytics messages.
/// </summary>
public static class AnalyticsUtilsClient
{
    /// <summary>
    /// Analytics ids for store screens. The keys with {0} are composite-format strings, so callers
    /// must fill the placeholder with string.Format before sending them.
    /// </summary>
    public const string EnterStoreAnalyticsKey = "store";
    public const string ProductInfoAnalyticsKey = "store/productinfo/{0}";
    public const string PurchaseConfirmationAnalyticsKey = "store/productinfo/{0}/confirmation";
    public const string PurchaseCancelAnalyticsKey = "store/productinfo/{0}/cancel";
    public const string PurchaseOutOfCurrencyAnalyticsKey = "store/productinfo/{0}/getcurrency";

    /// <summary>
    /// Shared buffer, used only by GetSelectedIdsFromShowsManager, which clears it before each use
    /// so text from an earlier call never leaks into the result.
    /// </summary>
    private static readonly StringBuilder _strBuilder = new StringBuilder();
    /// <summary>
    /// Day-first, 24-hour pattern used by FormatSystemDate. It is applied with the invariant
    /// culture, so the separators stay "/" and ":" whatever the user's locale.
    /// </summary>
    private static readonly string _analyticsDateFormat = "dd/MM/yyyy HH:mm:ss";
    /// <summary>
    /// Tracks whether GetLevelDetails and IsCreativeModeLevel are currently subscribed, so Setup
    /// and Remove can each be called repeatedly without side effects.
    /// </summary>
    private static bool _areUGCLevelDataCallbacksSetup = false;

    #region General

    /// <summary>
    /// Idempotent. The flag makes repeated calls return early. Even without the flag, the -= before
    /// each += means a handler can never be attached twice.
    /// </summary>
    public static void SetupUGCLevelDataCallbacks()
    {
        if (_areUGCLevelDataCallbacksSetup)
        {
            return;
        }

        AnalyticsUtils.onGetLevelDetails -= GetLevelDetails;
        AnalyticsUtils.onGetLevelDetails += GetLevelDetails;

        AnalyticsUtils.onIsCreativeModeLevel -= IsCreativeModeLevel;
        AnalyticsUtils.onIsCreativeModeLevel += IsCreativeModeLevel;

        _areUGCLevelDataCallbacksSetup = true;
    }

    /// <summary>
    /// Mirror of SetupUGCLevelDataCallbacks. It does nothing unless the handlers were attached, and
    /// clears the flag so a later Setup call attaches them again.
    /// </summary>
    public static void RemoveUGCLevelDataCallbacks()
    {
        if (!_areUGCLevelDataCallbacksSetup)
        {
            return;
        }

        AnalyticsUtils.onGetLevelDetails -= GetLevelDetails;
        AnalyticsUtils.onIsCreativeModeLevel -= IsCreativeModeLevel;

        _areUGCLevelDataCallbacksSetup = false;
    }

    /// <summary>
    /// Builds the level snapshot from three sources: the Fraggle manager's levelAnalyticsData
    /// (share code, version, timestamps, skybox), the level editor options singleton (theme, lines,
    /// status, limits) and the current game options (round id, player counts). Any missing source
    /// leaves its fields at the defaults declared below.
    /// </summary>
    public static AnalyticsLevelDetails GetLevelDetails()
    {
        // Defaults used when no level analytics data exists: null share code, version -1, and 0
        // for every timestamp.
        string shareCode = null;
        int version = -1;
        ulong createdAt = 0;
        ulong savedAt = 0;
        ulong lastModifiedAt = 0;
        ulong publishedAt = 0;
        string skyboxId = null;

        string ingameMusicEvent = null;
        // The music event is looked up by the current round id and stays null if no AudioManager
        // exists.
        if (Singleton<AudioManager>.HasInstance)
        {
            ingameMusicEvent = Singleton<AudioManager>.Instance.GetMusicEventForLevel(NetworkGameData.currentGameOptions_._roundID);
        }

        // When the manager singleton is missing, default gives null, so the if below is skipped
        // and the defaults remain.
        var levelAnalyticsData = Singleton<FG.Common.Fraggle.FraggleCommonManager>.HasInstance
            ? Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.levelAnalyticsData
            : default;

        if (levelAnalyticsData != null)
        {
            shareCode = levelAnalyticsData.ShareCode;
            version = levelAnalyticsData.Version;
            createdAt = levelAnalyticsData.CreatedAt;
            savedAt = levelAnalyticsData.SavedAt;
            lastModifiedAt = levelAnalyticsData.LastModifiedAt;
            publishedAt = levelAnalyticsData.PublishedAt;

            skyboxId = levelAnalyticsData.SkyboxId;
        }

        int playersMin = GetMinPlayersForMatch();
        int playersMax = GetMaxPlayersForMatch();
        // Scans the loaded scene for spawn point components on every call. A null or empty result
        // yields a count of 0.
        MultiplayerStartingPosition[] spawnpoints = UnityEngine.Object.FindObjectsOfType<MultiplayerStartingPosition>();
        int spawnPointsCount = spawnpoints == null ? 0 : spawnpoints.Length;
        string roundId = GetRoundId();
        // The level type is the CMS archetype id of the current round, or null when CMS data or
        // the round entry is missing.
        string levelType = GetLevelTypeFromRoundId(roundId);

        // Every field below is gated on the implicit truth test of this object. When it fails, the
        // theme is "", the flags are false, and the qualifier percentage and time limit are NaN
        // rather than 0, so "unknown" can be told apart from a real zero.
        LevelEditorOptionsSingleton levelEditorOptions = Singleton<LevelEditorOptionsSingleton>.Instance;
        string levelTheme = levelEditorOptions ? levelEditorOptions.ThemeID.ToString() : string.Empty;
        bool hasStartLine = levelEditorOptions ? levelEditorOptions.LevelHasStartLine : false;
        bool hasFinishLine = levelEditorOptions ? levelEditorOptions.LevelHasFinishLine : false;
        // "published" is reported only when the options exist and LevelPublished is set. Missing
        // options count as "unpublished".
        string status = levelEditorOptions && levelEditorOptions.LevelPublished ? "published" : "unpublished";
        float percentQualifiers = levelEditorOptions ? levelEditorOptions.GetQualificationPercentage() : float.NaN;
        float timeLimitMinutes = levelEditorOptions ? levelEditorOptions.GetTimeLimitMinutes() : float.NaN;
        bool levelNameIsCustom = levelEditorOptions ? levelEditorOptions.LevelNameIsCustom : false;
        bool levelDescriptionIsCustom = levelEditorOptions ? levelEditorOptions.LevelDescriptionIsCustom : false;
        bool hasValidationCompleted = levelEditorOptions ? levelEditorOptions.TestModeCompleted : false;

        return new AnalyticsLevelDetails
        {
            ShareCode = shareCode,
            Version = version,
            FirstBuildSessionId = levelEditorOptions ? levelEditorOptions.FirstBuildSessionId : default,
            Status = status,
            LevelType = levelType,
            LevelTheme = levelTheme,
            CreatedAt = createdAt,
            SavedAt = savedAt,
            LastModifiedAt = lastModifiedAt,
            PublishedAt = publishedAt,
            PlayersMin = playersMin,
            PlayersMax = playersMax,
            HasStartLine = hasStartLine,
            HasFinishLine = hasFinishLine,
            SpawnPointsCount = spawnPointsCount,
            HasEnoughSpawnPoints = true,
            PercentQualifiers = percentQualifiers,
            TimeLimitMinutes = timeLimitMinutes,
            LevelNameIsCustom = levelNameIsCustom,
            LevelDescriptionIsCustom = levelDescriptionIsCustom,
            HasValidationCompleted = hasValidationCompleted,
            SkyboxId = skyboxId,
            IngameMusicEvent = ingameMusicEvent
        };
    }

    /// <summary>
    /// True only when a Fraggle manager instance exists and reports that a UGC scene is active.
    /// GetShowType uses this to pick "Creative" or "Main".
    /// </summary>
    public static bool IsCreativeModeLevel()
    {
        return Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance != null && Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsUGCSceneActive();
    }

    /// <summary>
    /// Null when the global game state singleton hasn't been created. Otherwise it returns its
    /// cached episode GUID string.
    /// </summary>
    public static string GetEpisodeId()
    {
        if (!Singleton<GlobalGameStateClient>.HasInstance)
        {
            return null;
        }
        return Singleton<GlobalGameStateClient>.Instance.CachedEpisodeGuid;
    }

    public static string GetShowType()
    {
        return IsCreativeModeLevel() ? "Creative" : "Main";
    }

    /// <summary>
    /// Reads the singleton directly with no HasInstance check, unlike GetEpisodeId.
    /// </summary>
    public static int GetFirstLocalPlayerId()
    {
        return Singleton<GlobalGameStateClient>.Instance.GetFirstLocalPlayerId;
    }

    /// <summary>
    /// The round getters below read the static current or previous NetworkGameOptions without null
    /// checks.
    /// </summary>
    public static string GetRoundId()
    {
        return NetworkGameData.currentGameOptions_._roundID;
    }

    public static bool GetIsFinalRound()
    {
        return NetworkGameData.currentGameOptions_.IsFinalRound;
    }

    public static string GetPreviousRoundId()
    {
        return NetworkGameData.previousGameOptions_._roundID;
    }

    /// <summary>
    /// Joins the CMS tag ids of the round with "/". For example, tags with ids "race" and "team"
    /// give "race/team". It returns null when CMS data or the round id is missing, or when the
    /// round isn't in the CMS. A round found with no tags also returns null, but logs a warning
    /// first.
    /// </summary>
    public static string GetGameModeFromRoundId(string roundId)
    {
        if (FG.Common.CMS.CMSLoader.Instance == null || FG.Common.CMS.CMSLoader.Instance.CMSData?.Rounds == null || roundId == null)
        {
            return null;
        }

        if (FG.Common.CMS.CMSLoader.Instance.CMSData.Rounds.TryGetValue(roundId, out var round))
        {
            if (round.Tags != null && round.Tags.Length > 0)
            {
                var tags = round.Tags.Select(x => x.Id);
                return String.Join("/", tags);
            }

            MIVAREX.Utility.GDbg.DebugLogWarning($"[{nameof(AnalyticsUtilsClient)}] Round '{roundId}' doesn't have tags assigned in CMS.");
        }

        return null;
    }

    /// <summary>
    /// Returns the archetype id of the CMS round entry. It is null in every failure case: no
    /// loader, no rounds table, null round id, unknown round, or no archetype.
    /// </summary>
    public static string GetLevelTypeFromRoundId(string roundId)
    {
        if (FG.Common.CMS.CMSLoader.Instance == null || FG.Common.CMS.CMSLoader.Instance.CMSData?.Rounds == null || roundId == null)
        {
            return null;
        }

        if (FG.Common.CMS.CMSLoader.Instance.CMSData.Rounds.TryGetValue(roundId, out var round))
        {
            if (round.Archetype == null)
            {
                return null;
            }

            return round.Archetype.Id;
        }

        return null;
    }

    public static string GetDirectorId()
    {
        return null;
    }

    /// <summary>
    /// A party id is reported only when the player is in a party with others. A solo player, or no
    /// party manager at all, gives null.
    /// </summary>
    public static string GetGameServerPartyId()
    {
        if (PartyStateManager.Instance == null || !PartyStateManager.Instance.IsInPartyWithOthers())
        {
            return null;
        }

        return PartyStateManager.Instance.CurrentGameServerPartyId;
    }

    /// <summary>
    /// Returns 0 for solo play or when there is no party manager, so a party of one is never
    /// reported. GetEosLobbyId relies on this 0.
    /// </summary>
    public static int GetPlayersInParty()
    {
        if (PartyStateManager.Instance == null || !PartyStateManager.Instance.IsInPartyWithOthers())
        {
            return 0;
        }

        return PartyStateManager.Instance.GetNumMembers();
    }

    public static int GetPlayersInPartyStillPlaying()
    {
        return PartyStateManager.Instance.GetNumMembersStillPlaying();
    }

    /// <summary>
    /// Each step of the service chain is null-propagated, so any missing link yields null instead
    /// of throwing.
    /// </summary>
    public static string GetSeasonId()
    {
        if (CatapultServices.Instance == null)
        {
            return null;
        }

        return CatapultServices.Instance.PlayerSeasonService?.PlayerSeason?.CurrentSeason?.SeasonId;
    }

    public static string GetCurrentShowId()
    {
        if (!Singleton<GlobalGameStateClient>.HasInstance || Singleton<GlobalGameStateClient>.Instance.SelectedShow == null)
        {
            return null;
        }

        return Singleton<GlobalGameStateClient>.Instance.SelectedShow.Id;
    }

    /// <summary>
    /// Lower-cases the enum name of the rules' spawn type. Without a global state or rules, it
    /// falls back to the lower-cased Solos score display mode, "solos".
    /// </summary>
    public static string GetGameManagerSpawnType()
    {
        var rules = Singleton<GlobalGameStateClient>.HasInstance ? Singleton<GlobalGameStateClient>.Instance.Rules : null;
        if (rules != null)
        {
            return rules.GameManagerSpawnType.ToString().ToLower();
        }
        
        // return the default score type if none was selected
        return ScoreDisplayModes.Solos.ToString().ToLower();
    }

    /// <summary>
    /// Produces a ";"-joined list of the show ids whose selection flag is true. An entry with a
    /// missing id still takes a slot, so selections A, (no id) and C give "A;;C". It returns null
    /// without a ShowsManager, and "" when nothing is selected.
    /// </summary>
    public static string GetSelectedIdsFromShowsManager()
    {
        if (Singleton<ShowsManager>.Instance == null)
            return null;

        _strBuilder.Clear();
        // The separator starts empty and becomes ";" after the first selected entry, which puts
        // separators only between items.
        var seperator = string.Empty;
        foreach (var keyValuePair in Singleton<ShowsManager>.Instance.SelectedShowDef)
        {
            if (!keyValuePair.Value)
                continue;

            _strBuilder.Append(seperator);
            seperator = ";";
            var showId = keyValuePair.Key?.ShowSelectorShow?.Id;
            _strBuilder.Append(!string.IsNullOrEmpty(showId) ? showId : string.Empty);
        }

        return _strBuilder.ToString();
    }

    /// <summary>
    /// -1 marks "no game state view" so it can't be confused with a real elapsed time of 0.
    /// </summary>
    public static float GetElapsedRoundTime()
    {
        if (GameStateView.Instance == null)
        {
            // Return invalid number
            return -1f;
        }
        else
        {
            return GameStateView.Instance.GameplayTimeElapsed;
        }
    }

    /// <summary>
    /// Always returns a RewardCurrencies object. Fields whose service, wallet or current season is
    /// missing keep their default values.
    /// </summary>
    public static RewardAnalyticsData.RewardCurrencies GetCurrenciesOfPlayer()
    {
        RewardAnalyticsData.RewardCurrencies rewardCurrencies = new RewardAnalyticsData.RewardCurrencies();

        if (CatapultServices.Instance == null)
            return rewardCurrencies;
        
        WalletDto walletDto = CatapultServices.Instance.PlayerWalletService?.Wallet;
        if (walletDto != null)
        {
            rewardCurrencies.Crown = walletDto.Crowns;
            rewardCurrencies.Kudos = walletDto.Kudos;
            rewardCurrencies.CrownShards = walletDto.CrownShards;
            rewardCurrencies.GemsGranted = walletDto.GemsGranted;
        }

        // Fame comes from the current season's accrued fame, not from the wallet.
        SeasonHistoryDto seasonDataService = CatapultServices.Instance.PlayerSeasonService?.PlayerSeason?.CurrentSeason;
        if (seasonDataService != null)
        {
            rewardCurrencies.Fame = seasonDataService.AccruedFame;
        }

        return rewardCurrencies;
    }

    public static int GetPlayerElo()
    {
        return -1;
    }

    public static int GetRoundIndex()
    {
        return NetworkGameData.currentGameOptions_.RoundIndex;
    }

    public static int GetPreviousRoundIndex()
    {
        return NetworkGameData.previousGameOptions_.RoundIndex;
    }

    /// <summary>
    /// Lowers any positive previous round index by one and leaves 0 and negative values unchanged.
    /// For example, index 3 gives 2, index 1 gives 0, and index 0 stays 0.
    /// </summary>
    public static int GetPreviousRoundNumber()
    {
        int previousRoundIndex = GetPreviousRoundIndex();

        return previousRoundIndex > 0 ? previousRoundIndex - 1 : previousRoundIndex;
    }

    /// <summary>
    /// Combines the product's store id and section id, so store "main" and section "daily" give
    /// "main/daily".
    /// </summary>
    public static string GetTransactionEntryPoint(FGProduct fgProduct)
    {
        // The format is {StoreId}/{StoreSectionId}. 
        // Other entry points are currently not tracked.
        return $"{fgProduct.StoreId}/{fgProduct.StoreSectionId}";
    }

    /// <summary>
    /// Flattens every bundle of every non-null section into one deal list. Sections with null
    /// bundles are skipped. It returns null, not an empty array, when the store has no sections or
    /// no bundles at all.
    /// </summary>
    public static StoreVanityDeal[] GetDealsFromStore(StoreDto store)
    {
        if (store?.Sections == null)
            return null;

        System.Collections.Generic.List<StoreVanityDeal> deals = new System.Collections.Generic.List<StoreVanityDeal>();
        foreach (StoreSectionDto section in store.Sections)
        {
            if (section?.Bundles == null)
                continue;

            foreach (StoreBundleDto bundle in section.Bundles)
            {
                deals.Add(new StoreVanityDeal(bundle));
            }
        }

        return deals.Count > 0 ? deals.ToArray() : null;
    }

    /// <summary>
    /// Counts how many level thresholds the earned crowns meet, starting at level 1. With
    /// thresholds 0, 5, 10 and 7 crowns earned, it goes 1→2 (0 ≤ 7), then 2→3 (5 ≤ 7), then stops
    /// at 10 &gt; 7, giving 3. The loop stops at the first unmet threshold, so the list is expected
    /// in ascending order. It returns -1 when services or level data are missing.
    /// </summary>
    public static int GetPlayerLevel()
    {
        if (CatapultServices.Instance == null)
            return -1;
        
        var playerLevelService = CatapultServices.Instance.PlayerLevelService;
        if (playerLevelService?.PlayerLevel?.Levels == null)
            return -1;

        int playerLevel = 1;
        int crownThreshold = playerLevelService.PlayerLevel.EarnedCrowns;
        foreach (PlayerLevelStateDto levelState in playerLevelService.PlayerLevel.Levels)
        {
            if (levelState.CrownsRequired > crownThreshold)
            {
                break;
            }
            playerLevel++;
        }

        return playerLevel;
    }

    /// <summary>
    /// Builds {"vanity": {...}, "currencies": {...}} from a reward. Each inner dictionary is added
    /// only when it is non-empty, so a null or empty reward gives an empty outer dictionary.
    /// </summary>
    public static Dictionary<string, object> BuildRewardsDictionary(RewardContents rewardData, bool useFallbackRewards = false)
    {
        Dictionary<string, object> rewardsDictionaryVanity = new Dictionary<string, object>();
        Dictionary<string, object> rewardsDictionaryCurrencies = new Dictionary<string, object>();

        if (rewardData != null)
        {
            switch (rewardData.Type)
            {
                case RewardContents.RewardType.Direct:
                    if (rewardData.Items != null)
                    {
                        foreach (var rewardItem in rewardData.Items)
                        {
                            if (rewardItem == null)
                            {
                                continue;
                            }

                            // Currency items map their id to the quantity. Any other group is
                            // keyed "group.item" and always counts as 1, whatever its quantity.
                            if (rewardItem.GroupId == RewardItem.RewardItemGroup.currencies)
                            {
                                // "crown_shards" is renamed to "crownShards" to match the key used
                                // for that currency in analytics. Other currency ids pass through
                                // unchanged.
                                string currencyId = rewardItem.ItemId == "crown_shards" ? "crownShards" : rewardItem.ItemId;

                                // Duplicate ids keep the first entry. Later items with the same id
                                // are ignored rather than summed or allowed to throw.
                                if (!rewardsDictionaryCurrencies.ContainsKey(currencyId))
                                {
                                    rewardsDictionaryCurrencies.Add(currencyId, rewardItem.Quantity);
                                }
                            }
                            else
                            {
                                string itemId = $"{rewardItem.GroupId}.{rewardItem.ItemId}";

                                if (!rewardsDictionaryVanity.ContainsKey(itemId))
                                {
                                    rewardsDictionaryVanity.Add(itemId, 1);
                                }
                            }
                        }
                    }
                    break;
                // For fame rewards, useFallbackRewards chooses between the fallback item (with the
                // same crown_shards renaming) and a plain "fame" quantity. Only one Add runs on an
                // empty dictionary, so no duplicate key can occur here.
                case RewardContents.RewardType.Fame:
                    if (rewardData.Fame != null)
                    {
                        if (useFallbackRewards)
                        {
                            if (rewardData.Fame.FallBackItem != null)
                            {
                                string id = rewardData.Fame.FallBackItem.ItemId == "crown_shards" ? "crownShards" : rewardData.Fame.FallBackItem.ItemId;
                                rewardsDictionaryCurrencies.Add(id, rewardData.Fame.FallBackItem.Quantity);
                            }                             
                        }
                        else
                        {
                            rewardsDictionaryCurrencies.Add("fame", rewardData.Fame.Quantity);
                        }
                    }
                    break;
            }
        }

        var rewardsDictionary = new Dictionary<string, object>();

        if (rewardsDictionaryVanity.Count > 0) 
            rewardsDictionary.Add("vanity", rewardsDictionaryVanity);

        if (rewardsDictionaryCurrencies.Count > 0 ) 
            rewardsDictionary.Add("currencies", rewardsDictionaryCurrencies);
        
        return rewardsDictionary;
    }

    /// <summary>
    /// Always returns a dictionary holding a "challenges" key, even when there are no active
    /// challenges and the inner map is empty. Each value is "progress/goal", for example "3/5",
    /// keyed by challenge id. The first challenge with a given id wins.
    /// </summary>
    public static Dictionary<string, object> BuildChallengesDictionary()
    {
        Dictionary<string, object> rewardsDictionary = new Dictionary<string, object>();
        Dictionary<string, string> challengesDictionary = new Dictionary<string, string>();

        if (BrisaRa.Challenges.ChallengesManager.HasInstance && BrisaRa.Challenges.ChallengesManager.Instance.ActiveChallenges != null)
        {
            foreach (BrisaRa.Challenges.ChallengeData reward in BrisaRa.Challenges.ChallengesManager.Instance.ActiveChallenges.GetAllChallenges())
            {
                if (reward == null)
                {
                    continue;
                }
                
                if (!challengesDictionary.ContainsKey(reward.Id))
                {
                    string progressValue = $"{reward.Progress}/{reward.Goal}";
                    challengesDictionary.Add(reward.Id, progressValue);
                }
            }
        }

        rewardsDictionary.Add("challenges", challengesDictionary);
        return rewardsDictionary;
    }
    #endregion

    #region Team Fall Guys

    /// <summary>
    /// Converts the local squad id to a string. The squad manager instance is used without a null
    /// check here and in the squad methods below.
    /// </summary>
    public static string GetSquadId()
    {
        return ClientSquadManager.Instance.LocalPlayerSquadId.ToString();
    }

    public static int GetPlayersInSquad()
    {
        if (ClientSquadManager.Instance.IsLocalSquadValid)
        {
            return ClientSquadManager.Instance.GetLocalPlayerSquad()?.Count ?? 0;
        }   
        
        return 0;
    }

    /// <summary>
    /// Uses the selected show's squad size only while the local squad is valid. Otherwise it falls
    /// back to 4.
    /// </summary>
    public static int GetMaxPlayersInSquad()
    {
        if (ClientSquadManager.Instance.IsLocalSquadValid)
        {
            return (int)Singleton<GlobalGameStateClient>.Instance.SelectedShow.SquadSize;
        }

        return 4;
    }

    public static int GetSquadsRemaining()
    {
        return ClientSquadManager.Instance.ActiveSquadsCount;
    }

    /// <summary>
    /// The local player's solo score is looked up by its network id. It returns -1 when there is no
    /// local player data.
    /// </summary>
    public static int GetLocalSoloScore()
    {
        NetworkPlayerDataClient localNetworkPlayerData = Singleton<GlobalGameStateClient>.Instance.ClientPlayerManager.LocalPlayer_ReadOnly;
        if (localNetworkPlayerData != null)
        {
            return Singleton<GlobalGameStateClient>.Instance.GameStateView.CurrentSoloScore(new FG.Common.MIVAREXNetID(localNetworkPlayerData.remotePlayerID));
        }
        else
        {
            return -1;
        }
    }

    public static int GetSquadScore()
    {
        return ClientSquadManager.Instance.GetSquadScore(ClientSquadManager.Instance.LocalPlayerSquadId);
    }

    /// <summary>
    /// A squad id of 0 is treated as "no squad" and gives rank 0 without asking the manager for a
    /// position.
    /// </summary>
    public static int GetSquadRank()
    {
        if (ClientSquadManager.Instance.LocalPlayerSquadId != 0)
        {
            return ClientSquadManager.Instance.GetSquadPosition(ClientSquadManager.Instance.LocalPlayerSquadId);
        }
        else
        {
            return 0;
        }

    }

    #endregion

    /// <summary>
    /// Wrapper for accessing system date. Analytics team expects it to be in a certain format.
    /// </summary>
    public static string FormatSystemDate(DateTime date)
    {
        // Format to use while sending values to Analytics.
        return date.ToString(_analyticsDateFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// In private lobbies the minimum comes from the lobby itself. Otherwise it comes from the
    /// current game options. GetLevelDetails calls both this and GetMaxPlayersForMatch.
    /// </summary>
    public static int GetMinPlayersForMatch()
    {
        if(Singleton<ShowsManager>.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby)
        {
            return GetMinPlayersInPrivateLobby();
        }
        else
        {
            NetworkGameOptions currentGameOptions = NetworkGameData.currentGameOptions_;
            return currentGameOptions._minParticipantsToStart;
        }
    }

    public static int GetMaxPlayersForMatch()
    {
        if (Singleton<ShowsManager>.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby)
        {
            return GetMaxPlayersInPrivateLobby();
        }
        else
        {
            NetworkGameOptions currentGameOptions = NetworkGameData.currentGameOptions_;
            return currentGameOptions._maxParticipantsToStart;
        }
    }

    /// <summary>
    /// Looks only at Rewired player 0 and reports the controller type name, or "unknown" when it
    /// has neither an active nor an assigned controller.
    /// </summary>
    public static string GetControllerType()
    {
        Rewired.Player rewiredPlayer0 = ReInput.players.GetPlayer(0);
        Controller lastActiveControllerOrAssigned = RewiredUtility.GetActiveControllerOrAssigned(rewiredPlayer0);

        return lastActiveControllerOrAssigned == null ? "unknown" : lastActiveControllerOrAssigned.type.ToString();
    }

    public static bool IsUserInCabinedMode()
    {
        return CabinModeStatusHelper.IsUserInCabinMode();
    }

    public static string GetMatchType()
    {
        return "episode";
    }

    #region Private Lobby Instrumentation

    /// <summary>
    /// Null unless the lobby service exists and reports being in a lobby. The private lobby getters
    /// below all go through this.
    /// </summary>
    private static LobbyDto GetCurrentPrivateLobby()
    {
        if (CatapultServices.Instance?.LobbyService == null || !CatapultServices.Instance.LobbyService.IsInLobby)
        {
            return null;
        }

        return CatapultServices.Instance.LobbyService?.Lobby;
    }

    public static string GetPrivateLobbyId()
    {
        LobbyDto lobby = GetCurrentPrivateLobby();
        
        return lobby?.Id;
    }

    /// <summary>
    /// Three outcomes: the member count when a lobby exists; 0 when private lobby mode is selected
    /// but no lobby exists yet; and -1 when neither is true, marking "not a private lobby" apart
    /// from "empty lobby".
    /// </summary>
    public static int GetPlayersInPrivateLobby()
    {
        LobbyDto lobby = GetCurrentPrivateLobby();

        int nrOfPlayersInLobby = lobby?.Members?.Count ?? 0;

        if (Singleton<ShowsManager>.Instance.SelectedGameMode != ShowsManager.GameMode.PrivateLobby && lobby == null)
        {
            nrOfPlayersInLobby = -1;
        }

        return nrOfPlayersInLobby;
    }

    /// <summary>
    /// Debug lobbies with a debug config report that config's minimum instead of the lobby's
    /// MinSizeToStart. The same 0 and -1 sentinels as GetPlayersInPrivateLobby apply.
    /// </summary>
    public static int GetMinPlayersInPrivateLobby()
    {
        LobbyDto lobby = GetCurrentPrivateLobby();

        int minPlayersInLobby = lobby?.MinSizeToStart ?? 0;

        if (lobby != null && lobby.LobbyType == LobbyType.Debug && lobby?.DebugLobbyConfig != null)
            minPlayersInLobby = lobby?.DebugLobbyConfig.MinPlayerCount ?? 0;

        if (Singleton<ShowsManager>.Instance.SelectedGameMode != ShowsManager.GameMode.PrivateLobby && lobby == null)
        {
            minPlayersInLobby = -1;
        }

        return minPlayersInLobby;
    }

    /// <summary>
    /// Same rules as GetMinPlayersInPrivateLobby, using MaxSize or the debug config's
    /// MaxPlayerCount.
    /// </summary>
    public static int GetMaxPlayersInPrivateLobby()
    {
        LobbyDto lobby = GetCurrentPrivateLobby();

        int maxPlayersInLobby = lobby?.MaxSize ?? 0;

        if (lobby != null && lobby.LobbyType == LobbyType.Debug && lobby?.DebugLobbyConfig != null)
            maxPlayersInLobby = lobby?.DebugLobbyConfig.MaxPlayerCount ?? 0;

        if (Singleton<ShowsManager>.Instance.SelectedGameMode != ShowsManager.GameMode.PrivateLobby && lobby == null)
        {
            maxPlayersInLobby = -1;
        }

        return maxPlayersInLobby;
    }

    /// <summary>
    /// Returns the host member id, or "" when there is no lobby or the host can't be found.
    /// </summary>
    public static string GetPrivateLobbyHostId()
    {
        LobbyDto lobby = GetCurrentPrivateLobby();

        LobbyMemberDto hostDetails = null;
        if (lobby != null && lobby.TryGetHostMemberDto(out hostDetails))
        {
            return hostDetails.Id;
        }

        return "";
    }

    /// <summary>
    /// Reads the lobby service without null checks and is true only while in a lobby as its host.
    /// </summary>
    public static bool GetPrivateLobbyIsHost()
    {
        return CatapultServices.Instance.LobbyService.IsInLobby && CatapultServices.Instance.LobbyService.IsLobbyHost;
    }

    public static string GetPrivateLobbyRegionId()
    {
        LobbyDto lobby = GetCurrentPrivateLobby();
       
        return lobby?.RegionId ?? "";
    }

    public static string GetLobbyType()
    {
        return Singleton<ShowsManager>.Instance.SelectedGameMode.ToString();
    }

    public static string GetLastPrivateLobbyFavouritedShow()
    {
        return Singleton<FragglePlobbiesManager>.Instance.LastFavouritedShowId;
    }

    /// <summary>
    /// Reuses GetPlayersInParty, so solo play and a missing party manager both yield "" before
    /// CurrentPartyId is read.
    /// </summary>
    public static string GetEosLobbyId()
    {
        return GetPlayersInParty() == 0 ? "" : PartyStateManager.Instance.CurrentPartyId;
    }

    public static string GetPrivateLobbyShowType()
    {
        return Singleton<FragglePlobbiesManager>.Instance.CurrentTab?.Id;
    }

    #endregion

    #region Player Reporting Instrumentation

    public static string GetPlayerReportUserId()
    {
        return ReportManager.ReportedPlayerId;
    }

    public static string GetPlayerReportReason()
    {
        return ReportManager.PlayerReportReason;
    }

    public static string GetLevelReportReason()
    {
        return ReportManager.LevelReportReason;
    }

    public static string GetPlayerReportReportedFrom()
    {
        return ReportManager.PlayerReportedFrom.ToString();
    }

    #endregion

    #region Platform Crossplay Instrumentation

    public static bool GetPlatformCrossplayStatus()
    {
        return PlayerTargetSettings.CrossplayMatchmakingEnabled;
    }

    public static bool GetUserCrossplayStatus()
    {
        if (!Singleton<GlobalGameStateClient>.HasInstance)
        {
            return false;
        }

        return Singleton<GlobalGameStateClient>.Instance.IsUserCrossplayMatchmakingEnabled();
    }

    #endregion

    #region Server Selection Instrumentation

    /// <summary>
    /// A region chosen in local settings wins. Otherwise it takes the best region from the QoS
    /// results, and "" when those are missing or give no region.
    /// </summary>
    public static string GetPreferredRegionId()
    {
        QosResultsDto qosResults;
        string preferredRegionIdFromLocalSettings;
        MatchmakingUtils.GetMatchmakingQosData(out qosResults, out preferredRegionIdFromLocalSettings);

        var region = preferredRegionIdFromLocalSettings;
        if (string.IsNullOrEmpty(region))
        {
            region = qosResults?.GetBestRegionToPlayIn();
            if (region == null)
            {
                region = "";
            }
        }

        return region;
    }

    public static string GetMatchmakingRegionId()
    {
        if (!Singleton<GlobalGameStateClient>.HasInstance)
        {
            return string.Empty;
        }
        return Singleton<GlobalGameStateClient>.Instance.MatchmakingRegionId;
    }

    public static string GetGameSessionId()
    {
        if (!Singleton<GlobalGameStateClient>.HasInstance)
        {
            return "";
        }

        return Singleton<GlobalGameStateClient>.Instance.GameSessionId;
    }

    /// <summary>
    /// Values reported by GetRegionSelectionReason.
    /// </summary>
    public enum RegionSelectionReason
    {
        unknown,
        manual,
        automatic
    }

    /// <summary>
    /// Party members who aren't the leader always get unknown, since they don't pick the region.
    /// Solo players and leaders get manual when a preferred region is set locally, and automatic
    /// otherwise.
    /// </summary>
    public static RegionSelectionReason GetRegionSelectionReason()
    {
        RegionSelectionReason reason = RegionSelectionReason.unknown;
        if (PartyStateManager.Instance == null || !PartyStateManager.Instance.IsInPartyWithOthers() || PartyStateManager.Instance.IsLocalPlayerPartyLeader())
        {
            QosResultsDto qosResults;
            string preferredRegionIdFromLocalSettings;
            MatchmakingUtils.GetMatchmakingQosData(out qosResults, out preferredRegionIdFromLocalSettings);

            reason = string.IsNullOrEmpty(preferredRegionIdFromLocalSettings) ? RegionSelectionReason.automatic : RegionSelectionReason.manual;
        }
        return reason;
    }

    public static string GetMatchmakingEntryCode()
    {
        if (!Singleton<GlobalGameStateClient>.HasInstance)
        {
            return null;
        }

        return Singleton<GlobalGameStateClient>.Instance.PlayerProfile.serverSettings.MatchmakingEntryCode;
    }

    /// <summary>
    /// The bucket type is fixed as "unknown" and the type as legacy. Only the bucket value varies,
    /// taken from the current game options with "" in place of null.
    /// </summary>
    public static AnalyticsMatchmakingConfig GetMatchmakingConfig()
    {
        string bucketType = "unknown";
        string bucketValue = NetworkGameData.currentGameOptions_._matchmakingBucketId ?? string.Empty;
        return new AnalyticsMatchmakingConfig(AnalyticsMatchmakingConfig.MatchmakingTypes.legacy, bucketType, bucketValue);
    }

    public static string GetMatchmakingAttemptId()
    {
        string matchmakingAttemptId = string.Empty;
        if (Singleton<GlobalGameStateClient>.HasInstance)
        {
            matchmakingAttemptId = Singleton<GlobalGameStateClient>.Instance.MatchmakingAttemptId;
        }
        return matchmakingAttemptId;
    }

    #endregion

    /// <summary>
    /// Returns "partyLeader", "partyMember" or "solo". The party manager is used without a null
    /// check.
    /// </summary>
    public static string GetPartyLeaderInfo()
    {
        if (PartyStateManager.Instance.IsInPartyWithOthers())
        {
            return PartyStateManager.Instance.IsLocalPlayerPartyLeader() ? "partyLeader" : "partyMember";
        }

        return "solo";
    }

    #region Show Fetching and Shown Shows

    /// <summary>
    /// Returns null, with a warning, when there is no ShowsManager. A null or empty cache is logged
    /// but still returned as is, so callers may receive either.
    /// </summary>
    public static List<ShowsPositionData> GetShowsShown()
    {
        if (ShowsManager.Instance == null)
        {
            MIVAREX.Utility.GDbg.DebugLogWarning($"{nameof(AnalyticsUtilsClient)}.{nameof(GetShowsShown)}] {nameof(ShowsManager)} Instance is null");
            return null;
        }

        List<ShowsPositionData> showsPositionData = Singleton<ShowsManager>.Instance.ShowsPositionCache;
        if (showsPositionData.IsNullOrEmpty())
        {
            MIVAREX.Utility.GDbg.DebugLogWarning($"{nameof(AnalyticsUtilsClient)}.{nameof(GetShowsShown)}] {nameof(Singleton<ShowsManager>.Instance.ShowsPositionCache)} is null or empty");
        }

        return showsPositionData;
    }

    #endregion

    #region Store Instrumentation

    /// <summary>
    /// Joins the gateway session token and the store open count, so token "abc" with a count of 2
    /// gives "abc2". Each opening of the store therefore gets a distinct id within one session.
    /// </summary>
    public static string StoreSessionId
    {
        get
        {
            return CatapultGatewayConnection.Instance.SessionToken + StoreOpenedCount.ToString();
        }
    }

    /// <summary>
    /// StoreOpenedCount and StorePageIndex are advanced by CacheStoreOpened and
    /// SendStoreNavigationAnalyticsEvent. StorePageEnterTime holds the server time of the last
    /// navigation event.
    /// </summary>
    public static int StoreOpenedCount { get; set; }
    public static int StorePageIndex { get; set; }
    public static DateTime StorePageEnterTime { get; set; }
    /// <summary>
    /// Null when CatapultServices isn't available. The store and newsfeed timing methods
    /// dereference it directly.
    /// </summary>
    private static Catapult.Network.Time.ITimeRemoteService _timeService => CatapultServices.Instance?.TimeService;

    /// <summary>
    /// Just caches store opened internally. Does not send event as store page flow events will include context.
    /// </summary>
    public static void CacheStoreOpened()
    {
        // Bumping the count changes StoreSessionId. Resetting the page index makes the next
        // navigation event count as the first page.
        StoreOpenedCount++;
        StorePageIndex = 0;
    }

    /// <summary>
    /// Order matters: time on the previous page is measured first, the event goes out with the
    /// current page index, and only then do the index and entry time advance. The first page after
    /// CacheStoreOpened has index 0 and reports 0 seconds, because no earlier page time exists.
    /// </summary>
    public static void SendStoreNavigationAnalyticsEvent(string id)
    {
        float storePageSecondsInPage = StorePageIndex == 0 ? 0 : (float)(_timeService.GetCurrentServerTime() - StorePageEnterTime).TotalSeconds;
        CatapultAnalytics.StoreNavigationEvent.TrackEvent(id, EventPriority.Medium, StorePageIndex, storePageSecondsInPage, StoreSessionId);
        StorePageIndex++;
        StorePageEnterTime = _timeService.GetCurrentServerTime();
    }

    /// <summary>
    /// Parses a localized price with the native store's currency culture. With an en-US culture,
    /// "$1,234.56" gives 1234.56 and 123456 cents. It returns false with both outputs 0 when there
    /// is no platform store, no culture, or the text doesn't parse.
    /// </summary>
    public static bool TryConvertPriceStringToValues(string price, out decimal priceValue, out decimal priceValueCents)
    {
        if (PlatformServices.Current != null && PlatformServices.Current.NativeStore != null && PlatformServices.Current.NativeStore.TryGetCurrencyCulture(out CultureInfo cultureInfo))
        {
            // Check against NumberStyles.Currency | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands instead of using TryParse on NumberStyles.Currency
            // Some locales don't use NumberStyles.AllowThousands as they use a different character for separators, this account for this.
            if (decimal.TryParse(price, NumberStyles.Currency | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, cultureInfo, out decimal parsedPriceValue))
            {
                // Truncating after scaling drops fractions of a cent rather than rounding them, so
                // 1.999 gives 199 cents, not 200.
                priceValue = parsedPriceValue;

                // This method truncates only after the decimal point, not before
                priceValueCents = decimal.Truncate(priceValue * 100);
                return true;
            }
        }

        priceValue = default;
        priceValueCents = default;
        return false;
    }

    #endregion

    #region Newsfeed Instrumentation

    /// <summary>
    /// The entry point is set by callers, typically to one of the constants below. The enter time
    /// is set by NewsfeedSetCurrentTime.
    /// </summary>
    public static string NewsfeedCurrentEntryPoint { get; set; }
    public static DateTime NewsfeedCurrentPageEnterTime { get; set; }

    public const string NewsfeedMainMenuEntryPoint = "main-menu";
    public const string NewsfeedPopupEntryPoint = "popup";
    public const string NewsfeedScrollEntryPoint = "scroll";

    /// <summary>
    /// Must be called when a newsfeed page opens. If it never was, the enter time is
    /// default(DateTime) and the next reported duration counts from that.
    /// </summary>
    public static void NewsfeedSetCurrentTime()
    {
        NewsfeedCurrentPageEnterTime = _timeService.GetCurrentServerTime();
    }

    public static void SendNewsfeedAnalyticsEvent(string id, string deepLinkId, string deepLinkType, bool deeplinkClicked = false)
    {
        CatapultAnalytics.NewsfeedNavigationEvent.DeeplinkAnalytics deepLinkAnalytics = new CatapultAnalytics.NewsfeedNavigationEvent.DeeplinkAnalytics()
        {
            id = deepLinkId,
            clicked = deeplinkClicked,
            type = deepLinkType
        };

        // Seconds since the last page enter time. After the event is tracked, the enter time is
        // reset so the next page's duration starts here.
        float newsfeedSecondsInPage = (float)(_timeService.GetCurrentServerTime() - NewsfeedCurrentPageEnterTime).TotalSeconds;
        CatapultAnalytics.NewsfeedNavigationEvent.TrackEvent(id, EventPriority.Medium, deepLinkAnalytics, NewsfeedCurrentEntryPoint, newsfeedSecondsInPage);
        NewsfeedSetCurrentTime();
    }

    #endregion

    #region Voice Chat

    /// <summary>
    /// Check if voice chat is enabled and we have local permission.
    /// </summary>
    public static bool IsVoiceChatEnabled()
    {
        // Both the party-level voice setting and the local permission check must pass.
        bool enabled = false;
        enabled = PartyStateManager.Instance.VoicePartyManager.IsVoiceChatEnabled() &&
                  VoiceChatPermissionsHandler.HasPermission(false);

        return enabled;
    }

    /// <summary>
    /// Local user has voice chat enabled by its own settings or has control over the remote party.
    /// </summary>
    public static bool IsVoiceChatEnabledByLocalUser()
    {
        return PartyStateManager.Instance.VoicePartyManager.IsVoiceChatEnabled();
    }

    /// <summary>
    /// Returns the number of times the local user enabled voice chat.
    /// </summary>
    public static int HowManyTimesLocalUserEnabledVoiceChat()
    {
        // The counters read here and below come from the voice party manager and are cleared only
        // through ResetVoiceChatCounters.
        return PartyStateManager.Instance.VoicePartyManager.LocalUserEnabledVoiceChatCount;
    }

    /// <summary>
    /// Returns the number of times the local user disabled voice chat.
    /// </summary>
    public static int HowManyTimesLocalUserDisabledVoiceChat()
    {
        return PartyStateManager.Instance.VoicePartyManager.LocalUserDisabledVoiceChatCount;
    }

    /// <summary>
    /// Returns if the local user is Muted or UnMuted at this current time.
    /// </summary>
    public static bool IsLocalUserMuted()
    {
        return PartyStateManager.Instance.VoicePartyManager.IsLocalUserMuted;
    }

    /// <summary>
    /// Number of times the local user has muted themselves.
    /// </summary>
    public static int HowManyTimesLocalUserMuted()
    {
        return PartyStateManager.Instance.VoicePartyManager.LocalUserMutedCount;
    }

    /// <summary>
    /// Number of times the local user has unmuted themselves.
    /// </summary>
    public static int HowManyTimesLocalUserUnmuted()
    {
        return PartyStateManager.Instance.VoicePartyManager.LocalUserUnmutedCount;
    }

    /// <summary>
    /// Number of times the local user has muted a remote user.
    /// </summary>
    public static int HowManyTimesLocalUserMutedRemoteUser()
    {
        return PartyStateManager.Instance.VoicePartyManager.RemoteUserMutedCount;
    }

    /// <summary>
    /// Number of times the local user has un-muted a remote user.
    /// </summary>
    public static int HowManyTimesLocalUserUnmutedRemoteUser()
    {
        return PartyStateManager.Instance.VoicePartyManager.RemoteUserUnmutedCount;
    }

    /// <summary>
    /// Reset Analytics counters.
    /// </summary>
    public static void ResetVoiceChatCounters()
    {
        PartyStateManager.Instance.VoicePartyManager.ResetAnalyticsCounters();
    }

    /// <summary>
    /// Returns the local user voice chat input mode (Open Mic vs Push-To-Talk)
    /// </summary>
    public static string GetLocalUserVoiceChatInputType()
    {
        // Any talk mode other than open microphone is reported as "pushtotalk".
        return PartyStateManager.Instance.VoicePartyManager.GetTalkMode() == VoiceChatTalkMode.OpenMicrophone ? "openmic" : "pushtotalk";
    }
    #endregion

    #region MainMenuTransitionsAnalytics

    /// <summary>
    /// Views without a case map to "", so GetMainMenuAnalyticsTitle then produces "main-menu/".
    /// </summary>
    public static string GetMenuTitle(MainMenuViews menuView)
    {
        switch (menuView)
        {
           case MainMenuViews.Lobby:
                return "lobby";
           case MainMenuViews.Customiser:
                return "customiser";
           case MainMenuViews.Settings:
                return "settings";
           case MainMenuViews.Seasons:
                return "seasons";
           case MainMenuViews.Shop:
                return "shop";
           case MainMenuViews.LiveEvent:
                return "live_events";
           default:
                return string.Empty;
        }
    }

    public static string GetMainMenuAnalyticsTitle(MainMenuViews screen)
    {
        return $"main-menu/{GetMenuTitle(screen)}";
    }

    #endregion

    #region AnalyticsEventTimeTracker

    /// <summary>
    /// Steps [A, B, Error] ending in error give "B". The same tracker ending in success gives
    /// "Error", the last step. A non-success tracker with a single step gives the fixed marker
    /// text, and a null tracker or empty step list gives "".
    /// </summary>
    public static string GetFinalTrackerStateId(IAnalyticsEventTimeTrackerData tracker)
    {
        string trackerFinalStateId = string.Empty;

        //If the tracker ended in success just use the last state
        if (tracker?.FlowFinalState == FinalState.Success)
        {
            trackerFinalStateId = tracker.Steps[tracker.Steps.Count - 1].StepID;
        }
        //If the tracker ended in error, then the final state ID is the error endpoint which is always the next to last one, we can leave it empty otherwise.
        else if (tracker?.Steps?.Count > 1)
        {
            trackerFinalStateId = tracker.Steps[tracker.Steps.Count - 2].StepID;
        }
        //Despite being in error the transitions will report a last step called error. In any other cases the flow failed in the first step, in which cases the final state is the initial state. That is, the flow has only one state.
        else if(tracker?.Steps?.Count == 1)
        {
            trackerFinalStateId = "(First step errored)";
        }

        return trackerFinalStateId;
    }

    /// <summary>
    /// Unlike its neighbours, this dereferences the tracker without a null check.
    /// </summary>
    public static bool DidTrackerEndInError(IAnalyticsEventTimeTrackerData tracker)
    {
        return tracker.FlowFinalState == FinalState.Error;
    }

    /// <summary>
    /// Returns the last step id only when the flow ended in error and has at least one step.
    /// Otherwise it returns "".
    /// </summary>
    public static string GetTrackerErrorStepName(IAnalyticsEventTimeTrackerData tracker)
    {
        string trackerErrorStepName = string.Empty;
        if(tracker?.FlowFinalState == FinalState.Error && tracker?.Steps?.Count > 0)
        {
            //The error step is always the last one
            trackerErrorStepName = tracker.Steps[tracker.Steps.Count - 1].StepID;
        }

        return trackerErrorStepName;
    }

    /// <summary>
    /// Seconds between the first and last step, so steps 2.5 seconds apart give 2.5. With fewer
    /// than two steps there is no interval, and 0 is returned.
    /// </summary>
    public static float GetTotalTimeTracked(IAnalyticsEventTimeTrackerData tracker)
    {
        float timeTracked = 0;

        if (tracker?.Steps?.Count > 1)
        {
            DateTime firstEventDateTime = tracker.Steps[0].Time;
            DateTime lastEventDateTime = tracker.Steps[tracker.Steps.Count - 1].Time;

            TimeSpan timeSpan = lastEventDateTime.Subtract(firstEventDateTime);
            timeTracked = (float)timeSpan.TotalSeconds;
        }

        return timeTracked;
    }

    /// <summary>
    /// DateTime.MinValue marks "no steps" so callers can tell it apart from a real timestamp.
    /// </summary>
    public static DateTime GetFirstEventDateTime(IAnalyticsEventTimeTrackerData tracker)
    {
        DateTime eventDateTime = DateTime.MinValue;

        if (tracker?.Steps?.Count > 0)
        {
            eventDateTime = tracker.Steps[0].Time;
        }

        return eventDateTime;
    }

    /// <summary>
    /// Emits one dictionary per non-null step with stepId, UIID, time and errorReason. A null
    /// tracker or no steps yields an empty list, not null.
    /// </summary>
    public static List<Dictionary<string, object>> GetLapTimerDictionaryFromTracker(IAnalyticsEventTimeTrackerData tracker)
    {
        List<Dictionary<string, object>> laptimer = new List<Dictionary<string, object>>();

        if (tracker?.Steps?.Count > 0)
        {
            for (int i = 0; i < tracker.Steps.Count; i++)
            {
                StepTrackedData step = tracker.Steps[i];
                if (step != null)
                {
                    Dictionary<string, object> lap = new Dictionary<string, object>();

                    lap.Add("stepId", step.StepID);
                    lap.Add("UIID", step.UIID);
                    lap.Add("time", step.Time);
                    // The error reason is attached only to the final step of a flow that ended in
                    // error. Every other step gets "".
                    lap.Add("errorReason", (tracker.FlowFinalState == FinalState.Error && i == tracker.Steps.Count - 1) ? tracker.ErrorReason : string.Empty); // only the last step is the error step

                    laptimer.Add(lap);
                }
            }
        }

        return laptimer;
    }
    #endregion
}
