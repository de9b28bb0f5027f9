/*
 * Reads game-wide tuning values for one platform from CMS settings data and exposes them as static
 * properties with private setters. Load stores the platform and the settings object, then fills
 * each property through the GetString, GetInt, GetFloat and GetBool helpers. Each helper forwards
 * the stored platform, a key and a per-key fallback to the settings object. Load ends by logging
 * every public static property through reflection. Until Load runs with non-null settings, each
 * property keeps its initializer, or the type default where it has none.
 */
using FG.Common;
using FG.Common.CMS;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class CMSGlobalSettings
{
    /// <summary>
    /// Used only as the fallback for the "qos_fleet_id" lookup in Load.
    /// </summary>
    const string QosProdFleetId = "YOUR_QOS_FLEET_ID";
    
    /// <summary>
    /// Platform passed to every lookup; it is overwritten at the start of each Load, even when Load
    /// then returns early.
    /// </summary>
    static string _platform;
    /// <summary>
    /// Source for all lookups; the helpers dereference it, so they are only called from Load after
    /// the null check.
    /// </summary>
    static SettingsData _settings;
    /// <summary>
    /// Built on the first debug dump and reused by later Loads, so reflection over the type runs at
    /// most once.
    /// </summary>
    static PropertyInfo[] _cachedProperties;

    /// <summary>
    /// Initializers apply before Load and when Load returns early. They can differ from the
    /// fallbacks Load passes. For example, BacktraceEnabled starts false but Load passes true for
    /// "backtrace_enabled", and SentryLimiter starts at 1 but its fallback is 3.
    /// </summary>
    public static int BacktraceLimiter { get; private set; } = 1;
    public static bool BacktraceEnabled { get; private set; } = false;
    public static int SentryLimiter { get; private set; } = 1;
    public static bool SentryEnabled { get; private set; } = false;
    public static float SentrySampling { get; private set; } = 1f;
    public static float SentryServerSampling { get; private set; } = 1f;

    /// <summary>
    /// Reads 0 until Load runs, where its fallback is 250.
    /// </summary>
    public static int HighLatencyWarningBoundary { get; private set; }

    public static float TimeToConnectToStartedPrivateLobbyEpisodeInSecs { get; private set; }
    public static float PollLobbyForEpisodeStartedFrequencyInSecs { get; private set; }
    public static string QosFleetId { get; private set; }

    public static float LiveEventsToolTipDuration { get; private set; }
    public static float AgeRatingDisplayDuration { get; private set; }

    public static float VictorySkipPromptDelay { get; private set; }
    
    public static float TimeMonitorFrameDifferenceThreshold { get; private set; } = 0.001f;
    public static float TimeMonitorFramesAllowedOver { get; private set; } = 0.5f;
    public static int TimeMonitorSampleCount { get; private set; } = 100;
    
    public static int PhysicsTickRateServer { get; private set; } = 0;
    public static int PhysicsTickRateClient { get; private set; } = 0;
    public static bool DisableAddForceExtension { get; private set; } = false;

    public static bool FlexibleGameServerEntryTokenEnabled { get; private set; } = false;
    public static bool GameServerBackfillRequestLogging { get; private set; } = false;
    public static bool RemoteInteractionSteeringEnabled { get; private set; } = true;
    public static bool ClientCharacterPlayableGraphNewSystem { get; private set; } = true;
    public static bool ClientBypassAuthPositioningObjectGrab { get; private set; } = true;
    public static bool DisableVariablePlatformSendrate { get; private set; } = false;
    public static int NetworkLodPlayerCameraOffset { get; private set; } = 10;
    public static bool DeactivateObjectLOD { get; private set; } = false;
    public static int MatchReservedSlotTime { get; private set; } = 30;
    
    public static int MaxReconnects { get; private set; }
    public static int SecondsBetweenReconnects { get; private set; }
    public static float WaitingForLevelDetailsTimeout { get; private set; }
    public static bool UseUnityLLAPI { get; private set; }
    
    public static bool HazelVerboseLogs { get; private set; }
    public static int HazelNumWorkers { get; private set; }
    public static bool HazelPacketSequencing { get; private set; }
    public static bool HazelFlushProcessingBuffer { get; private set; }
    public static bool HazelLogRawData { get; private set; }
    public static int HazelGracePeriodForLateConnections { get; private set; }
    public static bool HazelUseSimpleConnections { get; private set; }
    /// <summary>
    /// These -1 initializers also serve as the Load fallbacks, because Load passes the current
    /// property value as the default for these keys.
    /// </summary>
    public static int HazelConnectionTimeout { get; private set; } = -1;
    public static int HazelMaxPingTrackingTime { get; private set; } = -1;
    public static int HazelMissingServerPings { get; private set; } = -1;
    
    public static int MaxDepenetrationVelocity { get; private set; }
    public static int EliminationDesyncDistance { get; private set; }

    public static bool GroundCheckSingularRaycastLocalClient { get; private set; }
    public static bool GroundCheckSingularRaycastServer { get; private set; }
    public static bool ObjectContinuousCollisionsMode { get; private set; }
    public static bool EnableCharacterHoldToWalk { get; private set; }
    public static bool EnableCharacterAutoHang { get; private set; }
    public static bool EnableCharacterAutoHangOldPlayers { get; private set; }
    public static bool EnableCharacterAutoHangNewPlayers { get; private set; }
    
    public static bool EnableCharacterDiveSlide { get; private set; }
    public static bool EnableCharacterPowerups { get; private set; }
    public static bool EnableCharacterRollingBall { get; private set; }
    public static bool EnableCharacterRollingBallCarry { get; private set; }
    public static float CharacterPlayerGrabPhysicsMultiplier { get; private set; }
    public static float CharacterPortalMinimumExitForce { get; private set; }
    
    public static bool ServerCharacterContinuousCollisionsMode { get; private set; }
    public static bool ClientCharacterContinuousCollisionsMode { get; private set; }
    public static bool ClientCharacterPerformSnapReconciliation { get; private set; }
    public static float PercentageOfBotsUpdatedPerFrame { get; private set; }
    public static int BotsNavmeshTileSize { get; private set; }
    public static bool DlcUnusedImageCleanupEnabled { get; private set; }
    
    public static bool SonyActivitiesEnabled { get; private set; }
    
    public static float CharacterJumpCoyoteTime { get; private set; }
    
    public static bool UGCAsyncNetworkPrefabLoadingEnabled { get; private set; }
    
    public static int ToastOnlineFriendNotificationTimer { get; private set; }
    
    public static bool Enable40PlayerQualificationScreen { get; private set; }

    public static bool FraggleSurvivalEnabled { get; private set; }

    public static bool FraggleServerComparison { get; private set; } = true;

    public static int MaxUgcLevelsAmount { get; private set; }

    public static bool EnableXboxCertFix { get; private set; } = false;

    public static bool FraggleDestroyablesFix { get; private set; } = true;

    public static int UGCBudgetLimit { get; private set; }

    public static bool UGCPreviewPicturesUploadEnabled { get; private set; } = false;

    public static bool UGCPreviewPicturesOptionalUploadEnabled { get; private set; } = false;

    public static bool UGCPreviewPicturesShowSelectorEnabled { get; private set; } = false;
    
    public static bool UGCPreviewPicturesLevelBrowserEnabled { get; private set; } = false;
    
    public static bool DisableSensors { get; private set; }
    
    public static int MaxCachedTextureCount { get; private set; }
    
    public static int MaxUnusedTextureCount { get; private set; }

    /// <summary>
    /// Can be called again to reload. Properties whose fallback is their own current value keep the
    /// last loaded value on reload, while the others fall back to the literal passed here.
    /// </summary>
    public static void Load(string platform, FallGuysCMSData cmsData)
    {
        _platform = platform;
        // The null-conditional makes a null cmsData and a null Settings end the same way:
        // _settings becomes null.
        _settings = cmsData?.Settings;

        // Returning here leaves every property as it was, and the debug dump is skipped.
        if (_settings == null)
            return;

        HighLatencyWarningBoundary = GetInt("high_latency_warning_boundary", 250);
        
        TimeToConnectToStartedPrivateLobbyEpisodeInSecs = GetFloat("private_lobby_connect_to_started_episode_secs_ago", 45);
        PollLobbyForEpisodeStartedFrequencyInSecs = GetFloat("lobby_poll_for_episode_started_frequency_secs", 7.5f);
        QosFleetId = GetString("qos_fleet_id", defaultValue: QosProdFleetId);

        LiveEventsToolTipDuration = GetFloat("live_event_tooltip_duration", 5f);
        VictorySkipPromptDelay = GetFloat("victory_skip_prompt_show_delay", 4f);
        AgeRatingDisplayDuration = GetFloat("age_rating_display_duration", 5f);

        BacktraceLimiter = GetInt("backtrace_limiter", 1);
        BacktraceEnabled = GetBool("backtrace_enabled", true);

        SentryLimiter = GetInt("sentry_limiter", 3);
        SentryEnabled = GetBool("sentry_enabled", false);
        SentrySampling = GetFloat("sentry_sampling", 1f);
        SentryServerSampling = GetFloat("sentry_server_sampling", 1f);

        TimeMonitorFrameDifferenceThreshold = GetFloat("time_monitor_frame_difference_threshold", 0.001f);
        TimeMonitorFramesAllowedOver = GetFloat("time_monitor_frames_allowed_over", 0.5f);
        TimeMonitorSampleCount = GetInt("time_monitor_sample_count", 100);

        // No fallback is passed, so the helper default of 0 applies, matching the 0 initializer.
        PhysicsTickRateServer = GetInt("physics_tickrate_server");
        PhysicsTickRateClient = GetInt("physics_tickrate_client");
        DisableAddForceExtension = GetBool("disable_addforce_extension");
        // The fallback here is -1, while the property reads 0 before Load.
        MaxDepenetrationVelocity = GetInt("max_depenetration_velocity", -1);
        EliminationDesyncDistance = GetInt("elimination_desync_distance", -1);
        // Passing the current value as the fallback ties this default to the initializer on the
        // first Load and to the previously loaded value on later ones.
        RemoteInteractionSteeringEnabled = GetBool("remote_interaction_steering_enabled", RemoteInteractionSteeringEnabled);
        ClientCharacterPlayableGraphNewSystem = GetBool("client_character_playablegraph_newsystem", ClientCharacterPlayableGraphNewSystem);
        ClientBypassAuthPositioningObjectGrab = GetBool("client_character_bypass_auth_pos_object_grab", ClientBypassAuthPositioningObjectGrab);
        DisableVariablePlatformSendrate = GetBool("disable_variable_platform_sendrate", DisableVariablePlatformSendrate);
        NetworkLodPlayerCameraOffset = GetInt("network_lod_player_camera_offset", NetworkLodPlayerCameraOffset);
        DeactivateObjectLOD = GetBool("deactivate_object_lod", DeactivateObjectLOD);

        FlexibleGameServerEntryTokenEnabled = GetBool("flexible_game_server_entry_token");
        GameServerBackfillRequestLogging = GetBool("game_server_backfill_request_logging");
        MatchReservedSlotTime = GetInt("game_server_match_reserved_slot_time", 30);
        
        MaxReconnects = GetInt("client_max_reconnects", 12);
        SecondsBetweenReconnects = GetInt("client_seconds_between_reconnects", 3);
        // A float fallback of -1, where the property reads 0 before Load.
        WaitingForLevelDetailsTimeout = GetFloat("client_waiting_for_level_details_timeout", -1);
        UseUnityLLAPI = GetBool("use_unity_llapi");

        HazelConnectionTimeout = GetInt("hazel_connection_timeout", HazelConnectionTimeout);
        HazelMaxPingTrackingTime = GetInt("hazel_max_ping_tracking_time", HazelMaxPingTrackingTime);
        HazelVerboseLogs = GetBool("hazel_verbose_logs");
        HazelNumWorkers = GetInt("hazel_num_workers", -1);
        HazelPacketSequencing = GetBool("hazel_packet_sequencing", true);
        HazelFlushProcessingBuffer = GetBool("hazel_flush_processing_buffer", true);
        HazelLogRawData = GetBool("hazel_log_raw_data");
        HazelGracePeriodForLateConnections = GetInt("hazel_connections_grace_period", 20);
        HazelUseSimpleConnections = GetBool("hazel_simple_connections", true);
        HazelMissingServerPings = GetInt("hazel_missing_server_pings", HazelMissingServerPings);

        GroundCheckSingularRaycastServer = GetBool("character_groundcheck_raycast_server");
        GroundCheckSingularRaycastLocalClient = GetBool("character_groundcheck_raycast_localclient");
        ObjectContinuousCollisionsMode = GetBool("object_ccd", defaultValue: true);
        EnableCharacterHoldToWalk = GetBool("character_enable_hold_to_walk", defaultValue: true);
        EnableCharacterAutoHang = GetBool("character_enable_auto_hang", defaultValue: true);
        EnableCharacterAutoHangOldPlayers = GetBool("character_enable_auto_hang_old_players", defaultValue: true);
        EnableCharacterAutoHangNewPlayers = GetBool("character_enable_auto_hang_new_players", defaultValue: true);
        CharacterPlayerGrabPhysicsMultiplier = GetFloat("character_playergrab_physics_multiplier", 1.1f);
        CharacterPortalMinimumExitForce = GetFloat("character_portal_minimum_exit_force", 10f);
        EnableCharacterDiveSlide = GetBool("character_enable_dive_slide", defaultValue: true);
        EnableCharacterPowerups = GetBool("character_enable_powerups", defaultValue: true);
        EnableCharacterRollingBall = GetBool("character_enable_rolling_ball", defaultValue: true);
        EnableCharacterRollingBallCarry = GetBool("character_enable_rolling_ball_carry", defaultValue: true);
        ServerCharacterContinuousCollisionsMode = GetBool("server_character_ccd", defaultValue: true);
        ClientCharacterContinuousCollisionsMode = GetBool("client_character_ccd", defaultValue: true);
        ClientCharacterPerformSnapReconciliation = GetBool("client_character_snap_rec");
        CharacterJumpCoyoteTime = GetFloat("character_jump_coyote_time", 0.21f);
        
        UGCAsyncNetworkPrefabLoadingEnabled = GetBool("ugc_async_netprefab_load_enabled", false);
        
        FraggleSurvivalEnabled = GetBool("fraggle_survival_enabled");

        // These keys do not match their property names, so search by the key string when tracing
        // this setting.
        PercentageOfBotsUpdatedPerFrame = GetFloat("percentage_toms_updated_per_frame", 0.33f);
        BotsNavmeshTileSize = GetInt("toms_navmesh_tile_size", 256);
        DlcUnusedImageCleanupEnabled = GetBool("dlc_unused_image_cleanup_enabled", false);
        
        SonyActivitiesEnabled = GetBool("sony_activities_enabled", true);

        ToastOnlineFriendNotificationTimer = GetInt("eos_online_toast_notification_timer", 10);
        
        Enable40PlayerQualificationScreen = GetBool("40_player_qualification_screen_enabled", true);

        FraggleServerComparison = GetBool("fraggle_server_comparison", true);

        MaxUgcLevelsAmount = GetInt("max_ugc_levels_amount", 100);
        
        EnableXboxCertFix = GetBool("enable_xbox_cert_fix", false);

        FraggleDestroyablesFix = GetBool("fraggle_destroyables_fix", true);

        UGCBudgetLimit = GetInt("ugc_budget_limit", 1000);
        UGCPreviewPicturesUploadEnabled = GetBool("ugc_preview_pictures_upload_enabled", false);
        UGCPreviewPicturesOptionalUploadEnabled = GetBool("ugc_optional_preview_upload_popup_enabled", false);
        UGCPreviewPicturesShowSelectorEnabled = GetBool("ugc_preview_pictures_showselector_enabled", false);
        UGCPreviewPicturesLevelBrowserEnabled = GetBool("ugc_preview_pictures_levelbrowser_enabled", false);

        DisableSensors = GetBool("disable_sensors", false);

        MaxCachedTextureCount = GetInt("max_cached_texture_count", 16);
        MaxUnusedTextureCount = GetInt("max_unused_texture_count", 8);
         
        // Runs only after a Load with non-null settings has finished assigning, so the dump shows
        // the final values.
        DebugCMSGlobalSettings();
    }

    /// <summary>
    /// The default arguments of the helpers (null, 0, 0, false) are what callers get when they pass
    /// no fallback.
    /// </summary>
    static string GetString(string key, string defaultValue = null)
    {
        return _settings.GetString(_platform, key, defaultValue);
    }

    static int GetInt(string key, int defaultValue = 0)
    {
        return _settings.GetInt(_platform, key, defaultValue);
    }

    static float GetFloat(string key, float defaultValue = 0)
    {
        return _settings.GetFloat(_platform, key, defaultValue);
    }

    static bool GetBool(string key, bool defaultValue = false)
    {
        return _settings.GetBool(_platform, key, defaultValue);
    }

    /// <summary>
    /// Logs one block, bracketed by the same header line at the start and the end, with a "Name:
    /// value" line for each public static property. Values are formatted through string
    /// interpolation, so a null string prints as empty. GetProperties does not guarantee any order,
    /// so lines may not follow declaration order.
    /// </summary>
    static void DebugCMSGlobalSettings()
    {
        if(_cachedProperties == null)
        {
            _cachedProperties = typeof(CMSGlobalSettings).GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        }

        StringBuilder stringBuilder = new();
        stringBuilder.AppendLine("== CMS Global Settings ==");
        foreach(PropertyInfo propertyInfo in _cachedProperties)
        {
            // A null target is passed because static properties have no instance.
            stringBuilder.AppendLine($"{propertyInfo.Name}: {propertyInfo.GetValue(obj: null)}");
        }

        stringBuilder.AppendLine("== CMS Global Settings ==");
        Debug.Log(stringBuilder.ToString());
    }
}
