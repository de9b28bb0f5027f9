/*
 * Caches server-driven feature switches as static booleans for the rest of the client to read.
 * Load looks up each settings_global key in the player targets held by the Catapult services and
 * stores whether that target is met. Every property has a private setter, so Load is the only
 * writer. Before the first Load every flag is false, the bool default, and flags keep their values
 * until Load runs again. Load therefore needs to run after the player targets are fetched, and
 * again whenever they change. ContentIdList exposes the same set of keys.
 */
using System.Collections.Generic;
using BrisaRa.CatapultServices;
using FallGuys.Common.Targeting.Protocol.Client;
using MIVAREX.Utility;

namespace BrisaRa
{
    static public class PlayerTargetSettings
    {
        /// <summary>
        /// Most names follow their key: AchievementsEnabled reads
        /// settings_global.achievements_enabled. Properties whose key differs are noted where they
        /// are declared.
        /// </summary>
        static public bool AchievementsEnabled { private set; get; }
        static public bool AnalyticsEnabled { private set; get; }
        /// <summary>
        /// Reads key settings_global.afk_util and has no Enabled suffix.
        /// </summary>
        static public bool AFKUtil { private set; get; }
        /// <summary>
        /// Needs two keys to be met; see Load.
        /// </summary>
        static public bool ChallengesEnabled { private set; get; }
        static public bool CollectionsEnabled { private set; get; }
        static public bool ConnectionQualityIconEnabled { private set; get; }
        /// <summary>
        /// The key ends in crossplay_matchmaking_is_enabled.
        /// </summary>
        static public bool CrossplayMatchmakingEnabled { private set; get; }
        static public bool CrownShardsEnabled { private set; get; }
        static public bool FallFeedEnabled { private set; get; }
        static public bool FragglePlobbiesEnabled { private set; get; }
        /// <summary>
        /// The key is fraggle_creatorid_enabled, with creatorid as one word.
        /// </summary>
        static public bool FraggleCreatorIdEnabled { private set; get; }
        /// <summary>
        /// The key is fraggle_compatible_level_data_version_check, with no _enabled suffix.
        /// </summary>
        static public bool FraggleCompatibleLevelDataVersionCheck { private set; get; }
        static public bool FameTierSkipsEnabled { private set; get; }        
        static public bool HardCurrencyEnabled { private set; get; }
        /// <summary>
        /// The key is crowns_wallet_enabled, with plural crowns.
        /// </summary>
        static public bool CrownWalletEnabled { private set; get; }
        static public bool LiveEventsEnabled { private set; get; }
        static public bool LWAEnabled { private set; get; }
        static public bool Menu3DBackgroundEnabled { private set; get; }
        static public bool MultiShowTypesEnabled { private set; get; }
        static public bool PlayerLevelEnabled { private set; get; }
        static public bool PlayerReportEnabled { private set; get; }
        static public bool PrivateLobbiesEnabled { private set; get; }
        static public bool PrivateLobbiesV2Enabled { private set; get; }
        /// <summary>
        /// The key is debug_lobbies_are_enabled.
        /// </summary>
        static public bool DebugLobbiesEnabled { private set; get; }
        static public bool MatchmakingExperienceV2Enabled { private set; get; }
        static public bool NewAnalyticsTimeTrackerEnabled { private set; get; }
        static public bool QuitAnywhereEnabled { private set; get; }
        static public bool SeasonsEnabled { private set; get; }
        static public bool ShowSelectorEnabled { private set; get; }
        static public bool StoreEnabled { private set; get; }
        static public bool StoreRefreshNotificationPipEnabled { private set; get; }
        static public bool SymStoreEnabled { private set; get; }
        static public bool SeasonPassEnabled { private set; get; }
        static public bool SquadShowsEnabled { private set; get; }
        static public bool PartiesEnabled { private set; get; }
        /// <summary>
        /// The key is parties_relax_appversion_checks_enabled, with appversion as one word.
        /// </summary>
        static public bool PartiesRelaxAppVersionChecksEnabled { private set; get; }
        static public bool SymphonyRewardsEnabled { private set; get; }
        static public bool GrabPromptEnabled { private set; get; }
        /// <summary>
        /// The key is allow_celebration_skip, with no _enabled suffix.
        /// </summary>
        static public bool AllowCelebrationSkip { private set; get; }
        /// <summary>
        /// The key is favourite_cosmetics_enabled, with the words in the other order.
        /// </summary>
        static public bool CosmeticFavouritesEnabled { private set; get; }
        static public bool VoiceChatEnabled { private set; get; }
        static public bool RefreshSessionOnContentUpdateEnabled { private set; get; }
        static public bool UGCLevelsEnabled { private set; get; }
        static public bool CreativeModeEnabled { private set; get; }
        static public bool UGCNumberOfPlaysEnabled { private set; get; }
        static public bool FamePassLegalPopupEnabled { private set; get; }
        static public bool CabinedCreativeEnabled { private set; get; }
        static public bool CurrencyDisplayButtonEnabled { private set; get; }
        /// <summary>
        /// The key is show_selector_discovery_tab, with no _enabled suffix. The same holds for
        /// game_mode_private_lobby_minimal and automated_discovery below.
        /// </summary>
        static public bool ShowSelectorDiscoveryTabEnabled { private set; get; }
        static public bool GameModePrivateLobbyMinimalEnabled { private set; get; }
        static public bool AutomatedDiscoveryEnabled { private set; get; }
        /// <summary>
        /// The key is object_overlapping_enabled.
        /// </summary>
        static public bool GeometryClippingEnabled { private set; get; }
        /// <summary>
        /// The key is ugc_preview_pictures_reporting_enabled.
        /// </summary>
        static public bool UGCThumbnailReportingEnabled { private set; get; }
        /// <summary>
        /// The key is object_scaling_enabled.
        /// </summary>
        static public bool ScalingEnabled { private set; get; }
        static public bool HeartbeatEnabled { private set; get; }
        static public bool ReportV2Enabled { private set; get; }
        static public bool WelcomeMessageEnabled { private set; get; }

        /// <summary>
        /// Every key that Load reads appears here, in a different order. That includes
        /// challenge_groups_enabled, which has no property of its own and only feeds
        /// ChallengesEnabled. readonly stops the field from being reassigned, but entries can still
        /// be added or removed.
        /// </summary>
        static public readonly List<string> ContentIdList = new List<string>
        {
            "settings_global.achievements_enabled",
            "settings_global.afk_util",
            "settings_global.analytics_enabled",
            "settings_global.challenge_groups_enabled",
            "settings_global.challenges_enabled",
            "settings_global.collections_enabled",
            "settings_global.connection_quality_icon_enabled",
            "settings_global.crossplay_matchmaking_is_enabled",
            "settings_global.crown_shards_enabled",
            "settings_global.fall_feed_enabled",
            "settings_global.fraggle_plobbies_enabled",
            "settings_global.fraggle_creatorid_enabled",
            "settings_global.fraggle_compatible_level_data_version_check",
            "settings_global.fame_tier_skips_enabled",
            "settings_global.hard_currency_enabled",
            "settings_global.crowns_wallet_enabled",
            "settings_global.live_events_enabled",
            "settings_global.lwa_enabled",
            "settings_global.multi_show_types_enabled",
            "settings_global.menu_3d_background_enabled",
            "settings_global.player_level_enabled",
            "settings_global.player_report_enabled",
            "settings_global.private_lobbies_enabled",
            "settings_global.private_lobbies_v2_enabled",
            "settings_global.debug_lobbies_are_enabled",
            "settings_global.matchmaking_experience_v2_enabled",
            "settings_global.new_analytics_time_tracker_enabled",
            "settings_global.quit_anywhere_enabled",
            "settings_global.seasons_enabled",
            "settings_global.show_selector_enabled",
            "settings_global.store_enabled",
            "settings_global.store_refresh_notification_pip_enabled",
            "settings_global.squad_shows_enabled",
            "settings_global.welcome_message_enabled",
            "settings_global.sym_store_enabled",
            "settings_global.symphony_rewards_enabled",
            "settings_global.season_pass_enabled",
            "settings_global.parties_enabled",
            "settings_global.parties_relax_appversion_checks_enabled",
            "settings_global.grab_prompt_enabled",
            "settings_global.favourite_cosmetics_enabled",
            "settings_global.allow_celebration_skip",
            "settings_global.voice_chat_enabled",
            "settings_global.refresh_session_on_content_update_enabled",
            "settings_global.ugc_levels_enabled",
            "settings_global.creative_mode_enabled",
            "settings_global.ugc_number_of_plays_enabled",
            "settings_global.fame_pass_legal_popup_enabled",
            "settings_global.cabined_creative_enabled",
            "settings_global.currency_display_button_enabled",
            "settings_global.show_selector_discovery_tab",
            "settings_global.game_mode_private_lobby_minimal",
            "settings_global.automated_discovery",
            "settings_global.object_overlapping_enabled",
            "settings_global.ugc_preview_pictures_reporting_enabled",
            "settings_global.object_scaling_enabled",
            "settings_global.heartbeat_enabled",
            "settings_global.report_v2_enabled"
        };

        /// <summary>
        /// Each assignment is an independent lookup, so the order of the lines does not matter and
        /// a missing key affects only its own flag. A new flag needs a property, a line here and
        /// its key in ContentIdList.
        /// </summary>
        static public void Load()
        {
            AchievementsEnabled = GetBool("settings_global.achievements_enabled");
            AFKUtil = GetBool("settings_global.afk_util");
            AnalyticsEnabled = GetBool("settings_global.analytics_enabled");
            // Both targets must be met. For example, challenges met with challenge groups unmet
            // leaves ChallengesEnabled false.
            ChallengesEnabled = GetBool("settings_global.challenges_enabled")
                && GetBool("settings_global.challenge_groups_enabled");
            CollectionsEnabled = GetBool("settings_global.collections_enabled");
            CrossplayMatchmakingEnabled = GetBool("settings_global.crossplay_matchmaking_is_enabled");
            CrownShardsEnabled = GetBool("settings_global.crown_shards_enabled");
            ConnectionQualityIconEnabled = GetBool("settings_global.connection_quality_icon_enabled");
            FallFeedEnabled = GetBool("settings_global.fall_feed_enabled");
            FameTierSkipsEnabled = GetBool("settings_global.fame_tier_skips_enabled");
            FragglePlobbiesEnabled = GetBool("settings_global.fraggle_plobbies_enabled");
            FraggleCreatorIdEnabled = GetBool("settings_global.fraggle_creatorid_enabled");
            FraggleCompatibleLevelDataVersionCheck = GetBool("settings_global.fraggle_compatible_level_data_version_check");
            HardCurrencyEnabled = GetBool("settings_global.hard_currency_enabled");
            CrownWalletEnabled = GetBool("settings_global.crowns_wallet_enabled");
            LiveEventsEnabled = GetBool("settings_global.live_events_enabled");
            LWAEnabled = GetBool("settings_global.lwa_enabled");
            Menu3DBackgroundEnabled = GetBool("settings_global.menu_3d_background_enabled");
            MultiShowTypesEnabled = GetBool("settings_global.multi_show_types_enabled");
            PlayerLevelEnabled = GetBool("settings_global.player_level_enabled");
            PlayerReportEnabled = GetBool("settings_global.player_report_enabled");
            PrivateLobbiesEnabled = GetBool("settings_global.private_lobbies_enabled");
            PrivateLobbiesV2Enabled = GetBool("settings_global.private_lobbies_v2_enabled");
            DebugLobbiesEnabled = GetBool("settings_global.debug_lobbies_are_enabled");
            MatchmakingExperienceV2Enabled = GetBool("settings_global.matchmaking_experience_v2_enabled");
            NewAnalyticsTimeTrackerEnabled = GetBool("settings_global.new_analytics_time_tracker_enabled");
            QuitAnywhereEnabled = GetBool("settings_global.quit_anywhere_enabled");
            SeasonsEnabled = GetBool("settings_global.seasons_enabled");
            ShowSelectorEnabled = GetBool("settings_global.show_selector_enabled");
            StoreEnabled = GetBool("settings_global.store_enabled");
            StoreRefreshNotificationPipEnabled = GetBool("settings_global.store_refresh_notification_pip_enabled");
            SymStoreEnabled = GetBool("settings_global.sym_store_enabled");
            SeasonPassEnabled = GetBool("settings_global.season_pass_enabled");
            SquadShowsEnabled = GetBool("settings_global.squad_shows_enabled");
            WelcomeMessageEnabled = GetBool("settings_global.welcome_message_enabled");
            SymphonyRewardsEnabled = GetBool("settings_global.symphony_rewards_enabled");
            PartiesEnabled = GetBool("settings_global.parties_enabled");
            PartiesRelaxAppVersionChecksEnabled = GetBool("settings_global.parties_relax_appversion_checks_enabled");
            GrabPromptEnabled = GetBool("settings_global.grab_prompt_enabled");
            AllowCelebrationSkip = GetBool("settings_global.allow_celebration_skip");
            CosmeticFavouritesEnabled = GetBool("settings_global.favourite_cosmetics_enabled");
            VoiceChatEnabled = GetBool("settings_global.voice_chat_enabled");
            RefreshSessionOnContentUpdateEnabled = GetBool("settings_global.refresh_session_on_content_update_enabled");
            UGCLevelsEnabled = GetBool("settings_global.ugc_levels_enabled");
            CreativeModeEnabled = GetBool("settings_global.creative_mode_enabled");
            UGCNumberOfPlaysEnabled = GetBool("settings_global.ugc_number_of_plays_enabled");
            FamePassLegalPopupEnabled = GetBool("settings_global.fame_pass_legal_popup_enabled");
            CabinedCreativeEnabled = GetBool("settings_global.cabined_creative_enabled");
            CurrencyDisplayButtonEnabled = GetBool("settings_global.currency_display_button_enabled");
            GeometryClippingEnabled = GetBool("settings_global.object_overlapping_enabled");
            ScalingEnabled = GetBool("settings_global.object_scaling_enabled");
            ShowSelectorDiscoveryTabEnabled = GetBool("settings_global.show_selector_discovery_tab");
            GameModePrivateLobbyMinimalEnabled = GetBool("settings_global.game_mode_private_lobby_minimal");
            AutomatedDiscoveryEnabled = GetBool("settings_global.automated_discovery");
            UGCThumbnailReportingEnabled = GetBool("settings_global.ugc_preview_pictures_reporting_enabled");
            HeartbeatEnabled = GetBool("settings_global.heartbeat_enabled");
            ReportV2Enabled = GetBool("settings_global.report_v2_enabled");

            // Logged once, after every flag has been assigned.
            GDbg.DebugLog("[PlayerTargetSettings].Load");
        }

        /// <summary>
        /// Returns false when the Catapult services are absent, whatever defaultValue is. Otherwise
        /// a found target gives its IsTargetMet and a missing key gives defaultValue. Load never
        /// passes defaultValue, so both cases give false there.
        /// </summary>
        static private bool GetBool(string key, bool defaultValue = false)
        {            
            // Checked first so that Load can run before the services singleton exists, leaving
            // every flag false.
            if (CatapultServices.CatapultServices.Instance == null)
            {
                return false;
            }
            TargetingResultDto targetValue;            
            // The lookup uses the exact key string, so a misspelt key in Load reads as missing
            // rather than failing.
            if (CatapultServices.CatapultServices.Instance.PlayerTargetService.PlayerTargets.Targets.TryGetValue(key, out targetValue))
            {
                // For example, a target present with IsTargetMet false yields false, the same
                // result as an absent key.
                return targetValue.IsTargetMet;
            }
            return defaultValue;
        }
    }
}
