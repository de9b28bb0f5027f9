/*
 * Holds the string keys used to look up CMS content: group names, ids of entries within groups,
 * and dotted paths to global settings. Every value is const except RewardGroupIds.SeasonPass. The
 * FeatureFlags paths are joined at compile time from Groups.SettingsGlobal, a dot and a key, so
 * they depend on Groups even though Groups is declared later. Several Groups values repeat the
 * literal strings in the CMSGroup attributes of the schema classes, for example "badges" on
 * CMSBadgeSchema. Nothing ties the two copies together, so a rename on one side has to be made on
 * the other by hand.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    /// <summary>
    /// These values are from the <see cref="CMSGroupAttribute"/>.
    /// We only need to define the ones we access in our code.
    /// </summary>
    public static class CMSConstants
    {
        /// <summary>
        /// Declared on CMSConstants itself rather than in a nested class, so it is referenced as
        /// CMSConstants.Singleton.
        /// </summary>
        public const string Singleton = "singleton";

        public static class RewardGroupIds
        {
            /// <summary>
            /// This is a static field, not a const, so C# will not accept it where a constant is
            /// required, such as an attribute argument, a case label or another const. It holds the
            /// same text as Groups.SeasonPasses, but the two are separate declarations.
            /// </summary>
            public static string SeasonPass = "season_passes";
        }

        public static class Badges
        {
            /// <summary>
            /// Badges.Gold is an entry id, while Groups.Badges is the group name "badges". The
            /// nested classes reuse member names, so qualify them to avoid picking the wrong one.
            /// </summary>
            public const string Gold = "gold";
        }

        // Referencing CMS
        public static class CreativeEditorValuesIds
        {
            /// <summary>
            /// Unlike FeatureFlags, these are bare keys with no group prefix or dot.
            /// </summary>
            public const string TimeLimitSeconds = "time_limit_seconds";
            public const string QualificationPercentage = "qualification_percentage";
            public const string IngameMusicSoundtrack = "ingame_music_soundtrack";
            public const string IngameTheme = "ingame_theme";
        }
        
        // Currencies
        public static class Currencies
        {
            /// <summary>
            /// Currencies.CrownShards and FeatureFlags.CrownShards share a name but hold different
            /// text: "crown_shards" and "settings_global.crown_shards_enabled".
            /// </summary>
            public const string Kudos = "kudos";
            public const string Crowns = "crowns";
            public const string CrownShards = "crown_shards";
            public const string Fame = "fame";
            public const string Gems = "gems";
        }

        // Feature Flags
        public static class FeatureFlags
        {
            /// <summary>
            /// Each flag is Groups.SettingsGlobal plus a dot and a key, joined at compile time; for
            /// example, Achievements becomes "settings_global.achievements_enabled". This compiles
            /// only because SettingsGlobal is const, and changing its value changes every flag in
            /// this class at once.
            /// </summary>
            public const string Achievements = CMSConstants.Groups.SettingsGlobal + ".achievements_enabled";
            /// <summary>
            /// Key suffixes are not uniform. Most end in "_enabled", but AFKUtil,
            /// FraggleCompatibleLevelDataVersionCheck, AllowCelebrationSkip,
            /// ShowSelectorDiscoveryTabEnabled, GameModePrivateLobbyMinimalEnabled and
            /// AutomatedDiscoveryEnabled do not. CrossplayMatchmaking ends in "_is_enabled" and
            /// DebugLobbiesEnabled in "_are_enabled". Copy the exact key rather than deriving it
            /// from the constant name.
            /// </summary>
            public const string AFKUtil = CMSConstants.Groups.SettingsGlobal + ".afk_util";
            public const string Analytics = CMSConstants.Groups.SettingsGlobal + ".analytics_enabled";
            public const string ChallengeGroups = CMSConstants.Groups.SettingsGlobal + ".challenge_groups_enabled";
            public const string Challenges = CMSConstants.Groups.SettingsGlobal + ".challenges_enabled";
            public const string Collections = CMSConstants.Groups.SettingsGlobal + ".collections_enabled";
            public const string ConnectionQualityIcon = CMSConstants.Groups.SettingsGlobal + ".connection_quality_icon_enabled";
            public const string CrossplayMatchmaking = CMSConstants.Groups.SettingsGlobal + ".crossplay_matchmaking_is_enabled";
            public const string FragglePlobbiesEnabled = CMSConstants.Groups.SettingsGlobal + ".fraggle_plobbies_enabled";
            public const string FraggleCreatorIdEnabled = CMSConstants.Groups.SettingsGlobal + ".fraggle_creatorid_enabled";
            public const string FraggleCompatibleLevelDataVersionCheck = CMSConstants.Groups.SettingsGlobal + ".fraggle_compatible_level_data_version_check";
            public const string CrownShards = CMSConstants.Groups.SettingsGlobal + ".crown_shards_enabled";
            public const string FallFeed = CMSConstants.Groups.SettingsGlobal + ".fall_feed_enabled";
            public const string FameTierSkips = CMSConstants.Groups.SettingsGlobal + ".fame_tier_skips_enabled";
            public const string HardCurrencyEnabled = CMSConstants.Groups.SettingsGlobal + ".hard_currency_enabled";
            public const string CrownsWalletEnabled = CMSConstants.Groups.SettingsGlobal + ".crowns_wallet_enabled";
            public const string LiveEvents = CMSConstants.Groups.SettingsGlobal + ".live_events_enabled";
            public const string LWA = CMSConstants.Groups.SettingsGlobal + ".lwa_enabled";
            public const string Menu3dBackground = CMSConstants.Groups.SettingsGlobal + ".menu_3d_background_enabled";
            public const string MultiShowTypes = CMSConstants.Groups.SettingsGlobal + ".multi_show_types_enabled";
            public const string PlayerLevelEnabled = CMSConstants.Groups.SettingsGlobal + ".player_level_enabled";
            public const string PlayerReport = CMSConstants.Groups.SettingsGlobal + ".player_report_enabled";
            public const string PrivateLobbies = CMSConstants.Groups.SettingsGlobal + ".private_lobbies_enabled";
            public const string PrivateLobbiesV2 = CMSConstants.Groups.SettingsGlobal + ".private_lobbies_v2_enabled";
            public const string DebugLobbiesEnabled = CMSConstants.Groups.SettingsGlobal + ".debug_lobbies_are_enabled";
            public const string MatchmakingExperienceV2Enabled = CMSConstants.Groups.SettingsGlobal + ".matchmaking_experience_v2_enabled";
            public const string NewAnalyticsTimeTrackerEnabled = CMSConstants.Groups.SettingsGlobal + ".new_analytics_time_tracker_enabled";
            public const string QuitAnywhere = CMSConstants.Groups.SettingsGlobal + ".quit_anywhere_enabled";
            public const string Season = CMSConstants.Groups.SettingsGlobal + ".seasons_enabled";
            public const string ShowSelector = CMSConstants.Groups.SettingsGlobal + ".show_selector_enabled";
            public const string Store = CMSConstants.Groups.SettingsGlobal + ".store_enabled";
            public const string StoreRefreshNotificationPip = CMSConstants.Groups.SettingsGlobal + ".store_refresh_notification_pip_enabled";
            public const string SquadShows = CMSConstants.Groups.SettingsGlobal + ".squad_shows_enabled";
            public const string WelcomeMessage = CMSConstants.Groups.SettingsGlobal + ".welcome_message_enabled";
            public const string SymStoreEnabled = CMSConstants.Groups.SettingsGlobal + ".sym_store_enabled";
            /// <summary>
            /// Some flags write Groups.SettingsGlobal without the CMSConstants prefix; inside
            /// CMSConstants both spellings resolve to the same constant, so the resulting text is
            /// identical.
            /// </summary>
            public const string SymphonyRewards = Groups.SettingsGlobal + ".symphony_rewards_enabled";
            public const string SeasonPassEnabled = CMSConstants.Groups.SettingsGlobal + ".season_pass_enabled";
            public const string PartiesEnabled = CMSConstants.Groups.SettingsGlobal + ".parties_enabled";
            public const string PartiesRelaxAppVersionChecksEnabled = Groups.SettingsGlobal + ".parties_relax_appversion_checks_enabled";
            public const string GrabPromptEnabled = CMSConstants.Groups.SettingsGlobal + ".grab_prompt_enabled";
            public const string CosmeticFavouritesEnabled = CMSConstants.Groups.SettingsGlobal + ".favourite_cosmetics_enabled";
            public const string AllowCelebrationSkip = CMSConstants.Groups.SettingsGlobal + ".allow_celebration_skip";
            public const string VoiceChatEnabled = CMSConstants.Groups.SettingsGlobal + ".voice_chat_enabled";
            public const string RefreshSessionOnContentUpdateEnabled = Groups.SettingsGlobal + ".refresh_session_on_content_update_enabled";
            public const string UGCLevelsEnabled = CMSConstants.Groups.SettingsGlobal + ".ugc_levels_enabled";
            public const string CreativeModeEnabled = CMSConstants.Groups.SettingsGlobal + ".creative_mode_enabled";
            public const string UGCNumberOfPlaysEnabled = Groups.SettingsGlobal + ".ugc_number_of_plays_enabled";
            public const string FamePassLegalPopupEnabled = CMSConstants.Groups.SettingsGlobal + ".fame_pass_legal_popup_enabled";
            public const string CabinedCreativeEnabled = Groups.SettingsGlobal + ".cabined_creative_enabled";
            public const string CurrencyDisplayButtonEnabled = CMSConstants.Groups.SettingsGlobal + ".currency_display_button_enabled";
            public const string ShowSelectorDiscoveryTabEnabled = CMSConstants.Groups.SettingsGlobal + ".show_selector_discovery_tab";
            public const string GameModePrivateLobbyMinimalEnabled = CMSConstants.Groups.SettingsGlobal + ".game_mode_private_lobby_minimal";
            public const string AutomatedDiscoveryEnabled = CMSConstants.Groups.SettingsGlobal + ".automated_discovery";
            /// <summary>
            /// Constant names and keys can differ: GeometryClippingEnabled reads
            /// "object_overlapping_enabled", UGCThumbnailReporting reads
            /// "ugc_preview_pictures_reporting_enabled" and ScalingEnabled reads
            /// "object_scaling_enabled". Search by the string when tracing a flag to its CMS entry.
            /// </summary>
            public const string GeometryClippingEnabled = CMSConstants.Groups.SettingsGlobal + ".object_overlapping_enabled";
            public const string UGCThumbnailReporting = CMSConstants.Groups.SettingsGlobal + ".ugc_preview_pictures_reporting_enabled";
            public const string ScalingEnabled = CMSConstants.Groups.SettingsGlobal + ".object_scaling_enabled";
            public const string HeartbeatEnabled = CMSConstants.Groups.SettingsGlobal + ".heartbeat_enabled";
            public const string ReportV2Enabled = CMSConstants.Groups.SettingsGlobal + ".report_v2_enabled";
        }

        /// <summary>
        /// Group names. FeatureFlags can use SettingsGlobal before this class is declared because
        /// const fields may be referenced ahead of their declaration as long as no cycle forms.
        /// Badges matches CMSBadgeSchema, CMSColours matches CMSColour, BotsPaddingRules and
        /// BotsCustomisationPools match the two bot schemas, and ChallengeLists, ChallengeListsUI,
        /// ChallengeRarity and ChallengeBackgroundSchedules match the challenge classes.
        /// </summary>
        public static class Groups
        {
            public const string CreditsDepartments = "credits_departments";
            public const string CreditsString = "credits_strings";
            public const string CreditsStringDepartments = "credits_strings_departments";
            public const string CreditsStringRoles = "credits_strings_roles";
            public const string Achievements = "achievements";
            public const string AFKUtility = "afk_utility";
            public const string Badges = "badges";
            public const string CostumesColourSchemes = "costumes_colour_schemes";
            public const string CostumesEvolving = "costumes_evolving";
            public const string CostumesLower = "costumes_lower";
            public const string CostumesUpper = "costumes_upper";
            /// <summary>
            /// Names and values do not always line up: CostumesFull is "costumes_monolithic",
            /// CreativeEditorValues is "cm_editor_values", SettingsMultiplayRegions is
            /// "settings_matchmaking_multiplay_regions" and CMSStoreSymphonyCustomisableImage is
            /// "customisable_image".
            /// </summary>
            public const string CostumesFull = "costumes_monolithic";
            public const string CosmeticsEmotes = "cosmetics_emotes";
            public const string CostumesFaceplates = "costumes_faceplates";
            public const string CosmeticsNicknames = "cosmetics_nicknames";
            public const string CostumesPatterns = "costumes_patterns";
            public const string CosmeticsPunchlines = "cosmetics_punchlines";
            public const string CosmeticsNameplates = "cosmetics_nameplates";
            public const string CosmeticsPlinths = "cosmetics_plinths";
            public const string FallFeeds = "fall_feeds";
            /// <summary>
            /// Rarity is singular while its value is the plural "rarities"; ChallengeRarity stays
            /// singular in both its name and its value.
            /// </summary>
            public const string Rarity = "rarities";
            public const string PlayerInitialLoadout = "player_initial_loadout";
            public const string Currencies = "currencies";
            public const string LevelsDirector = "levels_director";
            public const string LevelsEpisode = "levels_episode";
            public const string Shows = "shows";
            public const string ShowsSelectorTab = "shows_selector_tab";
            public const string ShowSelectorSection = "show_selector_sections";
            public const string DiscoveryQueries = "discovery_queries";
            public const string LevelsArchetype = "levels_archetype";
            public const string LocalisedStrings = "localised_strings";
            public const string PlayerLevels = "player_levels";
            public const string Rewards = "rewards";
            public const string LevelsRound = "levels_round";
            public const string LevelsRoundPool = "levels_roundpool";
            public const string LevelsVariation = "levels_variation";
            public const string LevelsVariationOverrides = "levels_variation_overrides";
            public const string LevelsVariationDifficulties = "levels_variation_difficulties";
            public const string LevelsVariationAdjustments = "levels_variation_adjustments";
            public const string GameRules = "game_rules";
            public const string AsymmetricTeamGameRules = "asymmetric_team_game_rules";
            public const string MatchmakingSchedules = "matchmaking_schedules";
            public const string SeasonPassConfirmationPopup = "season_pass_confirmation_popup";
            public const string SeasonPassTierSkipButton = "season_pass_tier_skip_button";
            public const string SeasonPassTierSkipConfirmationPopup = "season_pass_tier_skip_confirmation_popup";
            public const string SeasonPassUpgradeButton = "season_pass_upgrade_button";
            public const string SeasonPassUpsellPopup = "season_pass_upsell_popup";
            public const string SeasonPasses = "season_passes";
            public const string Seasons = "seasons";
            /// <summary>
            /// EconomyBoostSchedules is the one settings group whose constant name drops the
            /// Settings prefix while its value keeps "settings_".
            /// </summary>
            public const string EconomyBoostSchedules = "settings_economy_boost_schedules";
            public const string SettingsGlobal = "settings_global";
            public const string SettingsAudio = "settings_audio";
            public const string SettingsAnalytics = "settings_analytics";
            public const string SettingsCharacterModifiers = "settings_character_modifiers";
            public const string SettingsEconomy = "settings_economy";
            public const string SettingsEnvironment = "settings_environment";
            public const string SettingsMatchmakingMultiplayProfiles = "settings_matchmaking_multiplay_profiles";
            public const string SettingsEpisodeRewards = "settings_episode_rewards";
            public const string SettingsFallFeed = "settings_fall_feed";
            public const string ShowTags = "show_tags";
            public const string PlayerComplaints = "player_complaints";
            public const string PlayerComplaintsCategories = "player_complaint_categories";
            public const string PrivateLobbiesShows = "private_lobbies_shows";
            public const string PrivateLobbiesShowsTabs = "private_lobbies_shows_tabs";
            public const string SettingsLocalisation = "settings_localisation";
            public const string SettingsMultiplayRegions = "settings_matchmaking_multiplay_regions";
            public const string SettingsStore = "settings_store";
            public const string SettingsShowSelector = "settings_show_selector";
            public const string SettingsDiscovery = "settings_discovery";
            public const string LevelTags = "level_tags";
            public const string LevelTagWeightings = "level_tag_weightings";
            public const string Iaps = "iaps";
            public const string StoreBundles = "store_bundles";
            public const string WelcomeSlides = "welcome_slides";
            public const string TermsOfService = "terms_of_service";
            public const string CustomiserFirstItems = "customiser_first_items";
            public const string DlcImages = "dlc_images";
            public const string Deeplink = "deeplink";
            public const string CMSStoreSymphonyCustomisableImage = "customisable_image";
            public const string DlcLevels = "dlc_levels";
            public const string DlcLevelsJSON = "dlc_levels_json";
            public const string PrimeLevels = "prime_levels";
            public const string Newsfeed = "newsfeed";
            public const string Requirements = "requirements";
            public const string Urls = "urls";
            public const string Tutorials = "tutorials";
            public const string Challenges = "challenges";
            public const string ChallengeLists = "challenge_lists";
            public const string ChallengeListsUI = "challenge_list_ui";
            public const string ChallengeRarity = "challenge_rarity";
            public const string ChallengeBackgroundSchedules = "challenge_background_schedules";
            public const string CMSColours = "colour";
            public const string ConnectionQualitySettings = "connection_quality_settings";
            public const string ConnectionQualityManager = "connection_quality_manager";
            public const string SettingsAutoDetect = "settings_autodetect";
            public const string LiveEvents = "live_events";
            public const string EnvironmentLiveEvents = "environment_live_events";
            public const string Goals = "goals";
            public const string FameTierSkip = "fame_tier_skip";
            /// <summary>
            /// Both bot group values use a "toms_" prefix. The bot schema classes repeat these
            /// literals in their CMSGroup attributes instead of referencing these constants, even
            /// though a const would be accepted there.
            /// </summary>
            public const string BotsPaddingRules = "toms_padding_rules";
            public const string MatchmakingBucket = "matchmaking_buckets";
            public const string MatchmakingGates = "matchmaking_gates";
            public const string BotsCustomisationPools = "toms_customisation_pools";
            public const string PlayerActions = "player_actions";
            public const string LivesSystems = "lives_systems";
            public const string CreativeEditorValues = "cm_editor_values";
            public const string CollisionTypes = "collision_types";
            public const string CollectableTypes = "collectable_types";
            public const string CollectableSpawn = "collectable_spawn";
            public const string CollectableSpawnOverride = "collectable_spawn_overrides";
            public const string ThemeableOverride = "themeable_override";
            public const string TimeAttackSpawn = "timeattack_spawns";
            public const string GameplayValue = "gameplay_values";
            public const string SymphonyStores = "sym_stores";
            public const string SymphonyStorefronts = "sym_storefronts";
            public const string SymphonyStoreSections = "sym_store_sections";
            public const string SymphonyStoreBundles = "sym_store_bundles";
            public const string FraggleBudget = "fraggle_items_budget";
            public const string FraggleBudgetAdditionalCost = "fraggle_items_budget_additional_costing";
            public const string FraggleSettings = "fraggle_settings";
            public const string FraggleRejectedLevelNamePairs = "fraggle_rejected_pairs";
            public const string AudioEventAndBankPairs = "audio_event_and_bank_pairs";
            public const string LevelsAudioStingers = "levels_audio_stingers";
            public const string LevelsAudioAmbiences = "levels_audio_ambiences";
            public const string LevelsThemes = "levels_themes";
            public const string LevelsSoundtracks = "levels_soundtracks";
            public const string ScheduleItems = "schedule_items";
        }

        public static class LevelVariationAdjustmentsId
        {
            /// <summary>
            /// This is an entry id, not a group name, so it cannot be used in place of
            /// Groups.LevelsVariationAdjustments.
            /// </summary>
            public const string Default = "default_settings";
        }

        public static class StoreId
        {
            public const string Primary = "primary";
            /// <summary>
            /// Secondary holds "kudos_top_ups", so the text of this store id does not match the
            /// name of the constant that holds it.
            /// </summary>
            public const string Secondary = "kudos_top_ups";
        }
    }
}
