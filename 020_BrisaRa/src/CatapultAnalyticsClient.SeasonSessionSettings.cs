    /*
     * Defines pooled analytics events for season rewards and tier progress, session start, device
     * and settings changes, round start and store purchases, each nested in a category class of
     * CatapultAnalyticsClient. Each concrete event follows the same cycle: its static constructor
     * prepools the type, and its static TrackEvent takes an instance from
     * CatapultAnalytics.EventPools, fills the privately settable properties from arguments and
     * AnalyticsUtilsClient lookups, and hands it to CatapultAnalytics.TrackEvent. ToDictionary
     * writes those properties under fixed payload keys, and Clear resets them to default values so
     * a reused instance carries nothing over. The three realMoneyTransaction events share their
     * fields, filling logic and payload through StoreIAPBaseEvent.
     */
    using Cinemachine;
    using FallGuys.Player.Protocol.Client.Seasons;
    using FG.Common;
    using static FG.Common.CatapultAnalyticsService;
    using FG.Common.CMS;
    using BrisaRa;
    using BrisaRa.CatapultServices;
    using Localisation;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Rendering.PostProcessing;

    public partial class CatapultAnalyticsClient
    {
        /// <summary>
        /// Season groups the analytics events for season pass progress: claiming a tier reward and
        /// reaching a new tier.
        /// </summary>
        public class Season
        {
            /// <summary>
            /// Event "season:claimReward", sent when a season reward is claimed; because instances
            /// are pooled, every property is written in TrackEvent and reset in Clear.
            /// </summary>
            public class SeasonClaimRewardEvent : IPooledAnalyticsEvent
            {
                public string EventType => "season:claimReward";
                public EventPriority Priority => EventPriority.low;
                public string SeasonId { get; private set; }
                public int RewardTier { get; private set; }
                public Dictionary<string, object> Rewards { get; private set; }
                public string UserFameTrack { get; private set; }
                public string RewardMechanism { get; private set; }
                /// <summary>
                /// Resets every field to its default so an instance taken again from the pool
                /// starts empty; TrackEvent assigns all five again before sending.
                /// </summary>
                public void Clear()
                {
                    SeasonId = null;
                    RewardTier = 0;
                    Rewards = null;
                    UserFameTrack = null;
                    RewardMechanism = null;
                }

                /// <summary>
                /// The static constructor runs before the first TrackEvent call, so the pool for
                /// this type is prepared before Get is first used on it.
                /// </summary>
                static SeasonClaimRewardEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<SeasonClaimRewardEvent>();
                }

                /// <summary>
                /// Season id, reward dictionary and fame track are looked up at call time, so they
                /// describe the player's state when the claim is reported rather than when the
                /// reward was granted.
                /// </summary>
                public static void TrackEvent(int rewardTier, RewardContents rewardData, string rewardMechanism)
                {
                    SeasonClaimRewardEvent seasonClaimRewardEvent = CatapultAnalytics.EventPools.Get<SeasonClaimRewardEvent>();
                    seasonClaimRewardEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                    seasonClaimRewardEvent.RewardTier = rewardTier;
                    seasonClaimRewardEvent.Rewards = AnalyticsUtilsClient.BuildRewardsDictionary(rewardData);
                    // Fame track is "Premium" when the player holds the current season pass and
                    // "Free" otherwise.
                    seasonClaimRewardEvent.UserFameTrack = MIVAREX.Utility.Singleton<SeasonPass>.Instance.HasCurrentSeasonPass ? "Premium" : "Free";
                    seasonClaimRewardEvent.RewardMechanism = rewardMechanism;

                    CatapultAnalytics.TrackEvent(seasonClaimRewardEvent);
                }

                /// <summary>
                /// Dictionary.Add throws if a key is already present, so the caller must pass a
                /// dictionary that lacks these keys. Rewards is stored as the nested dictionary
                /// built in TrackEvent.
                /// </summary>
                public void ToDictionary(Dictionary<string, object> dict)
                {
                    dict.Add("rewardTier", RewardTier);
                    dict.Add("seasonId", SeasonId);
                    dict.Add("rewards", Rewards);
                    dict.Add("userFameTrack", UserFameTrack);
                    dict.Add("rewardMechanism", RewardMechanism);
                }

            }

            /// <summary>
            /// Event "season:reachTier"; the reached tier is derived from the last unlocked tier
            /// plus the way it was reached, rather than being passed in.
            /// </summary>
            public class SeasonReachTierEvent : IPooledAnalyticsEvent
            {
                /// <summary>
                /// How a tier was reached; None is treated as a caller mistake and only logs a
                /// warning.
                /// </summary>
                public enum MethodReachedType
                {
                    None,
                    NormalPlay,
                    TierSkip
                };

                public string EventType => "season:reachTier";
                public EventPriority Priority => EventPriority.low;
                public int TierReached { get; private set; }
                public int PreviousTier { get; private set; }
                public string UserFameTrack { get; private set; }
                public string MethodReached { get; private set; }
                public string SeasonId { get; private set; }
                public RewardAnalyticsData.RewardCurrencies Currencies { get; private set; }

                public void Clear()
                {
                    TierReached = 0;
                    PreviousTier = 0;
                    UserFameTrack = null;
                    MethodReached = null;
                    SeasonId = null;
                    Currencies = null;
                }

                static SeasonReachTierEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<SeasonReachTierEvent>();
                }

                public static void TrackEvent(MethodReachedType methodReached, int tierSkipsCount)
                {
                    // These defaults survive when methodReached is None, giving tier 0 and an
                    // empty label.
                    int currentTier = 0;
                    // The previous tier is read before the switch because both reached-tier
                    // formulas build on it.
                    int previousTier = GetPreviousTier();
                    string tierMethodString = string.Empty;

                    // For example, with a last unlocked tier of 4, NormalPlay gives tier 5 and
                    // "normalplay", while TierSkip with tierSkipsCount 3 gives tier 7 and
                    // "plus3_tierskip". tierSkipsCount is used only for TierSkip.
                    switch (methodReached)
                    {
                        // With None the event is still sent after the warning, carrying
                        // TierReached 0 and an empty MethodReached string.
                        case MethodReachedType.None:
                            {
                                UnityEngine.Debug.LogWarning("[Analytics][SeasonReachTierEvent] MethodReached property has a None value, please make sure that you are sending the correct method data to this event");
                            }
                            break;
                        case MethodReachedType.NormalPlay:
                            {
                                currentTier = previousTier + 1;
                                tierMethodString = "normalplay";
                            }
                            break;

                        case MethodReachedType.TierSkip:
                            {
                                currentTier = previousTier + tierSkipsCount;
                                tierMethodString = string.Format("plus{0}_tierskip", tierSkipsCount);
                            }
                            break;
                    }

                    SeasonReachTierEvent seasonReachTierEvent = CatapultAnalytics.EventPools.Get<SeasonReachTierEvent>();

                    seasonReachTierEvent.TierReached = currentTier;
                    seasonReachTierEvent.PreviousTier = previousTier;
                    // Fame track is read at send time: "Premium" with a current season pass,
                    // "Free" without.
                    seasonReachTierEvent.UserFameTrack = MIVAREX.Utility.Singleton<SeasonPass>.Instance.HasCurrentSeasonPass ? "Premium" : "Free";
                    seasonReachTierEvent.MethodReached = tierMethodString;
                    seasonReachTierEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                    seasonReachTierEvent.Currencies = AnalyticsUtilsClient.GetCurrenciesOfPlayer();

                    CatapultAnalytics.TrackEvent(seasonReachTierEvent);
                }

                /// <summary>
                /// Returns the FameTierIndex of the current season's last unlocked tier, or 0 when
                /// GetLastUnlockedTierInfo returns null.
                /// </summary>
                private static int GetPreviousTier()
                {
                    SeasonHistoryDto season = CatapultServices.Instance?.PlayerSeasonService.PlayerSeason.CurrentSeason;
                    return season.GetLastUnlockedTierInfo()?.FameTierIndex ?? 0;
                }

                /// <summary>
                /// Currencies.ToDictionary is called here, so this must run on a filled instance;
                /// after Clear, Currencies is null.
                /// </summary>
                public void ToDictionary(Dictionary<string, object> dict)
                {
                    dict.Add("tierReached", TierReached);
                    dict.Add("previousTier", PreviousTier);
                    dict.Add("userFameTrack", UserFameTrack);
                    dict.Add("methodReached", MethodReached);
                    dict.Add("seasonId", SeasonId);
                    dict.Add("currencies", Currencies.ToDictionary());
                }
            }
        }

        /// <summary>
        /// Session holds the event sent when a play session starts, together with the settings
        /// snapshot it carries.
        /// </summary>
        public class Session
        {
            /// <summary>
            /// Value type holding the session's settings snapshot; ToDictionary builds a fresh
            /// dictionary on each call, with only the game language.
            /// </summary>
            public struct SessionSettings
            {
                public string GameLanguage { get; set; }

                public Dictionary<string, object> ToDictionary()
                {
                    Dictionary<string, object> sessionSettingsDict = new Dictionary<string, object>();

                    sessionSettingsDict.Add("gameLanguage", GameLanguage);

                    return sessionSettingsDict;
                }
            }

            /// <summary>
            /// Event "sessionStart", carrying the player's currencies, level, season, cabined mode
            /// flag, settings and proxy UID as they are when it is tracked.
            /// </summary>
            public class SessionStartEvent : IPooledAnalyticsEvent
            {
                public string EventType => "sessionStart";
                public EventPriority Priority => EventPriority.low;
                public RewardAnalyticsData.RewardCurrencies Currencies { get; private set; }
                public int PlayerLevel { get; private set; }
                public string SeasonId { get; private set; }
                public bool CabinedMode { get; private set; }
                public SessionSettings Settings { get; private set; }
                public string ProxyUID { get; private set; }

                /// <summary>
                /// Settings is a struct, so it is reset by assigning a new default value, which
                /// leaves GameLanguage null.
                /// </summary>
                public void Clear()
                {
                    Currencies = null;
                    PlayerLevel = 0;
                    SeasonId = null;
                    CabinedMode = false;
                    Settings = new SessionSettings();
                    ProxyUID = null;
                }

                static SessionStartEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<SessionStartEvent>();
                }

                /// <summary>
                /// Takes no arguments: every value comes from a lookup made at call time, and the
                /// game language is taken from the device.
                /// </summary>
                public static void TrackEvent()
                {
                    SessionStartEvent sessionStartEvent = CatapultAnalytics.EventPools.Get<SessionStartEvent>();

                    sessionStartEvent.Currencies = AnalyticsUtilsClient.GetCurrenciesOfPlayer();
                    sessionStartEvent.PlayerLevel = AnalyticsUtilsClient.GetPlayerLevel();
                    sessionStartEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                    sessionStartEvent.CabinedMode = AnalyticsUtilsClient.IsUserInCabinedMode();
                    sessionStartEvent.Settings = new SessionSettings()
                    {
                        GameLanguage = LocalisationUtils.GetLanguageCodeFromDevice()
                    };
                    // The proxy UID is read from ProxyUIDManager when the event is tracked.
                    sessionStartEvent.ProxyUID = ProxyUIDManager.GetProxyUID;

                    CatapultAnalytics.TrackEvent(sessionStartEvent);
                }

                /// <summary>
                /// samplingBucket is not a stored property: it is read from the
                /// CatapultAnalyticsService located when this method runs and written as a string.
                /// Currencies must be set, since its ToDictionary is called.
                /// </summary>
                public void ToDictionary(Dictionary<string, object> dict)
                {
                    dict.Add("currencies", Currencies.ToDictionary());
                    dict.Add("playerLevel", PlayerLevel);
                    dict.Add("seasonId", SeasonId);
                    dict.Add("cabinedMode", CabinedMode);
                    dict.Add("settings", Settings.ToDictionary());
                    dict.Add("samplingBucket", ServiceLocator.Service<CatapultAnalyticsService>.Get().AccountHashCode100.ToString());
                    dict.Add("proxyUID", ProxyUID);
                }
            }
        }

        /// <summary>
        /// Settings groups events about the device and about changes to game settings.
        /// </summary>
        public class Settings
        {
            /// <summary>
            /// Event "deviceProperties", sending the hardware specs, the platform device name and
            /// the proxy UID.
            /// </summary>
            public class DevicePropertiesEvent : IPooledAnalyticsEvent
            {
                public string EventType => "deviceProperties";
                public EventPriority Priority => EventPriority.low;
                public SystemSpecs Specs { get; private set; }
                public string PlatformDevice { get; private set; }
                public string ProxyUID { get; private set; }

                /// <summary>
                /// Specs is reset by assigning a new SystemSpecs rather than null.
                /// </summary>
                public void Clear()
                {
                    Specs = new SystemSpecs();
                    PlatformDevice = null;
                    ProxyUID = null;
                }


                static DevicePropertiesEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<DevicePropertiesEvent>();
                }

                public static void TrackEvent()
                {
                    DevicePropertiesEvent devicePropertiesEvent = CatapultAnalytics.EventPools.Get<DevicePropertiesEvent>();
                    // Specs are gathered anew by SystemSpecs.Create on each call rather than
                    // cached.
                    devicePropertiesEvent.Specs = SystemSpecs.Create();
                    devicePropertiesEvent.PlatformDevice = PlatformServices.GetPlatformDevice();
                    devicePropertiesEvent.ProxyUID = ProxyUIDManager.GetProxyUID;

                    CatapultAnalytics.TrackEvent(devicePropertiesEvent);
                }

                /// <summary>
                /// The platform device string is written under the key "hardwareDetected", which
                /// does not match the property name.
                /// </summary>
                public void ToDictionary(Dictionary<string, object> dict)
                {
                    dict.Add("specs", Specs.ToDictionary());
                    dict.Add("hardwareDetected", PlatformDevice);
                    dict.Add("proxyUID", ProxyUID);
                }
            }

            /// <summary>
            /// Event "settings:edit" with normal priority, sending one setting id and its value
            /// exactly as the caller gives them, with no lookup or checking here.
            /// </summary>
            public class EditSettingsEvent : IPooledAnalyticsEvent
            {
                public string EventType => "settings:edit";
                public EventPriority Priority => EventPriority.normal;
                public string Id { get; private set; }
                public string Value { get; private set; }

                public void Clear()
                {
                    Id = null;
                    Value = null;
                }


                static EditSettingsEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<EditSettingsEvent>();
                }

                public static void TrackEvent(string id, string value)
                {
                    EditSettingsEvent editSettingsEvent = CatapultAnalytics.EventPools.Get<EditSettingsEvent>();

                    editSettingsEvent.Id = id;
                    editSettingsEvent.Value = value;

                    CatapultAnalytics.TrackEvent(editSettingsEvent);
                }

                public void ToDictionary(Dictionary<string, object> dict)
                {
                    dict.Add("id", Id);
                    dict.Add("value", Value);
                }
            }

            /// <summary>
            /// Event "setGraphics", recording the chosen graphics preset and whether it was
            /// detected automatically rather than chosen by the user.
            /// </summary>
            public class SetGraphicsEvent : IPooledAnalyticsEvent
            {
                public EventPriority Priority => EventPriority.normal;

                public string EventType => "setGraphics";

                public GraphicsSettings.GraphicPresets GraphicsPreset { get; private set; }

                public bool AutoDetected { get; private set; }

                static SetGraphicsEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<SetGraphicsEvent>();
                }

                /// <summary>
                /// The preset is an enum and cannot be null, so Low serves as the reset value.
                /// </summary>
                public void Clear()
                {
                    GraphicsPreset = GraphicsSettings.GraphicPresets.Low;
                    AutoDetected = false;
                }

                /// <summary>
                /// Track the event with a preset value and if it was autodetected or not.
                /// </summary>
                /// <param name="graphicsPreset">The new preset value set by the user</param>
                /// <param name="autoDetected">If the change is auto detected or done bby the user</param>
                public static void TrackEvent(GraphicsSettings.GraphicPresets graphicsPreset, bool autoDetected)
                {
                    SetGraphicsEvent pooledEvent = CatapultAnalytics.EventPools.Get<SetGraphicsEvent>();

                    pooledEvent.GraphicsPreset = graphicsPreset;
                    pooledEvent.AutoDetected = autoDetected;

                    CatapultAnalytics.TrackEvent(pooledEvent);
                }

                public void ToDictionary(Dictionary<string, object> dict)
                {
                    // The preset is added as the enum value itself, boxed as object, not converted
                    // to a string here.
                    dict.Add("graphicsPreset", GraphicsPreset);
                    dict.Add("autoDetected", AutoDetected);
                }
            }

            /// <summary>
            /// Event "settings:updated", sending a batch of setting changes as a list of
            /// per-setting dictionaries.
            /// </summary>
            public class UpdatedSettingsEvent : IPooledAnalyticsEvent
            {
                public string EventType => "settings:updated";
                public EventPriority Priority => EventPriority.normal;

                /// <summary>
                /// Allocated once per instance and kept across pool reuse; Clear empties it instead
                /// of replacing it, so no new list is made per event.
                /// </summary>
                public List<Dictionary<string, object>> UpdatedSettings { get; private set; } = new List<Dictionary<string, object>>();

                public void Clear()
                {
                    UpdatedSettings.Clear();
                }

                static UpdatedSettingsEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<UpdatedSettingsEvent>();
                }

                /// <summary>
                /// Converts each SettingsChangedInfo to its dictionary in the order given; an empty
                /// list still sends an event, with an empty settings list.
                /// </summary>
                public static void TrackEvent(List<SettingsChangedInfo> infos)
                {
                    UpdatedSettingsEvent pooledEvent = CatapultAnalytics.EventPools.Get<UpdatedSettingsEvent>();

                    foreach (SettingsChangedInfo info in infos)
                    {
                        pooledEvent.UpdatedSettings.Add(info.ToDictionary());
                    }
                    
                    CatapultAnalytics.TrackEvent(pooledEvent);
                }

                public void ToDictionary(Dictionary<string, object> dict)
                {
                    // Adds the list object itself, not a copy, under the snake_case key
                    // "settings_updated".
                    dict.Add("settings_updated", UpdatedSettings);
                }
            }
        }

        /// <summary>
        /// Describes one changed setting; ToDictionary gives the per-setting entry that
        /// UpdatedSettingsEvent collects, with snake_case keys and old and new values as strings.
        /// </summary>
        public struct SettingsChangedInfo
        {
            public string Id { get; set; }
            public string Category { get; set; }
            public string OldValue { get; set; }
            public string NewValue { get; set; }

            public Dictionary<string, object> ToDictionary()
            {
                Dictionary<string, object> settingsChangedDict = new Dictionary<string, object>();

                settingsChangedDict.Add("id", Id);
                settingsChangedDict.Add("category", Category);
                settingsChangedDict.Add("old_value", OldValue);
                settingsChangedDict.Add("new_value", NewValue);

                return settingsChangedDict;
            }
        }

        public partial class Round
        {
            public partial class RoundStartEvent : IPooledAnalyticsEvent
            {
                /// <summary>
                /// Bots left in the round, passed in by the caller of TrackEvent.
                /// </summary>
                public int BotsRemaining { get; private set; }
                /// <summary>
                /// Set from the current UTC time through AnalyticsUtils.ConvertToUnixTimestamp when
                /// the event is tracked.
                /// </summary>
                public long RoundStartTimestamp { get; private set; }
                public string EOSLobbyType { get; private set; }
                public string GameManagerSpawnType { get; private set; }
                public bool IsFinal { get; private set; }

                // Custom Levels
                public bool IsCreativeModeLevel { get; private set; }
                /// <summary>
                /// Filled only for creative mode levels; for other levels it keeps the default
                /// value set by Clear.
                /// </summary>
                public AnalyticsLevelDetails LevelDetails { get; private set; }
                public bool IsFavouritedByPlayer { get; private set; }
                public bool PlayerIsCreator { get; private set; }
                /// <summary>
                /// Position passed in by the caller when the round starts; Clear resets it to the
                /// default vector.
                /// </summary>
                public Vector3 PlayerPosition { get; private set; }

                /// <summary>
                /// Prepools the type before the first TrackEvent call, as the other events do.
                /// </summary>
                static RoundStartEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<RoundStartEvent>();
                }

                /// <summary>
                /// Resets the shared round properties and the creative mode ones together so a
                /// reused instance keeps no data from an earlier round.
                /// </summary>
                public void Clear()
                {
                    MatchId = null;
                    RoundId = null;
                    ShowId = null;
                    LevelName = null;
                    ModeName = null;
                    LevelType = null;
                    ParticipantIndex = 0;
                    LobbyType = null;
                    DirectorId = null;
                    SeasonId = null;
                    RoundNumber = 0;
                    PlayersRemaining = 0;
                    PlayersInPartyRemaining = 0;
                    PlayerPosition = default; // Creative Mode
                    SquadsRemaining = 0;
                    PlayersInSquadsRemaining = 0;
                    BotsRemaining = 0;
                    RoundStartTimestamp = 0;
                    EOSLobbyType = null;
                    GameManagerSpawnType = null;
                    IsFinal = false;
                    IsCreativeModeLevel = false; // Creative Mode
                    LevelDetails = default; // Creative Mode
                    IsFavouritedByPlayer = false; // Creative Mode
                    PlayerIsCreator = false; // Creative Mode
                }

                /// <summary>
                /// Level info and round id are read once up front and used to derive level name,
                /// mode and level type; every other value comes from an argument or an
                /// AnalyticsUtilsClient lookup at call time.
                /// </summary>
                public static void TrackEvent(int remainingPlayers, Vector3 playerPosition, int roundNumber, int botsRemaining, string eosLobbyType)
                {
                    AnalyticsLevelInfo levelInfo = AnalyticsUtils.GetLevelInfo();
                    string roundId = AnalyticsUtilsClient.GetRoundId();

                    RoundStartEvent roundStartEvent = CatapultAnalytics.EventPools.Get<RoundStartEvent>();

                    roundStartEvent.MatchId = AnalyticsUtilsClient.GetEpisodeId();
                    roundStartEvent.RoundId = AnalyticsUtilsClient.GetRoundId();
                    roundStartEvent.ShowId = AnalyticsUtilsClient.GetCurrentShowId();
                    roundStartEvent.LevelName = levelInfo.LevelId;
                    // Mode and level type are both derived from the round id read at the top of
                    // the method.
                    roundStartEvent.ModeName = AnalyticsUtilsClient.GetGameModeFromRoundId(roundId);
                    roundStartEvent.LevelType = AnalyticsUtilsClient.GetLevelTypeFromRoundId(roundId);
                    // The participant index is the id of the first local player.
                    roundStartEvent.ParticipantIndex = AnalyticsUtilsClient.GetFirstLocalPlayerId();
                    roundStartEvent.LobbyType = AnalyticsUtilsClient.GetLobbyType();
                    roundStartEvent.DirectorId = AnalyticsUtilsClient.GetDirectorId();
                    roundStartEvent.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                    roundStartEvent.RoundNumber = roundNumber;
                    roundStartEvent.PlayersRemaining = remainingPlayers;
                    roundStartEvent.PlayersInPartyRemaining = AnalyticsUtilsClient.GetPlayersInPartyStillPlaying();
                    roundStartEvent.PlayerPosition = playerPosition;
                    roundStartEvent.SquadsRemaining = AnalyticsUtilsClient.GetSquadsRemaining();
                    roundStartEvent.PlayersInSquadsRemaining = AnalyticsUtilsClient.GetPlayersInSquad();
                    roundStartEvent.BotsRemaining = botsRemaining;
                    roundStartEvent.RoundStartTimestamp = AnalyticsUtils.ConvertToUnixTimestamp(DateTime.UtcNow);
                    roundStartEvent.EOSLobbyType = eosLobbyType;
                    roundStartEvent.GameManagerSpawnType = AnalyticsUtilsClient.GetGameManagerSpawnType();

                    roundStartEvent.IsFinal = AnalyticsUtilsClient.GetIsFinalRound();

                    // Level details are fetched only when the level is a creative mode level, so
                    // other rounds skip that lookup and keep the cleared default.
                    roundStartEvent.IsCreativeModeLevel = AnalyticsUtilsClient.IsCreativeModeLevel(); // Creative Mode
                    if (roundStartEvent.IsCreativeModeLevel)
                    {
                        roundStartEvent.LevelDetails = AnalyticsUtilsClient.GetLevelDetails(); // Creative Mode
                    }

                    CatapultAnalytics.TrackEvent(roundStartEvent);
                }

                /// <summary>
                /// The common keys are added first; CreativeMode.PopulateCreativeMode then receives
                /// the creative flag and values to add its own entries.
                /// </summary>
                public void ToDictionary(Dictionary<string, object> dict)
                {
                    dict.Add("matchId", MatchId);
                    dict.Add("roundId", RoundId);
                    dict.Add("showId", ShowId);
                    dict.Add("levelName", LevelName);
                    dict.Add("modeName", ModeName);
                    dict.Add("levelType", LevelType);
                    dict.Add("participantIndex", ParticipantIndex);
                    dict.Add("lobbyType", LobbyType);
                    dict.Add("directorId", DirectorId);
                    dict.Add("seasonId", SeasonId);
                    dict.Add("roundNumber", RoundNumber);
                    dict.Add("playersRemaining", PlayersRemaining);
                    dict.Add("playersInPartyRemaining", PlayersInPartyRemaining);
                    dict.Add("playerPosition", PlayerPosition);
                    dict.Add("playersInSquadsRemaining", PlayersInSquadsRemaining);
                    dict.Add("squadsRemaining", SquadsRemaining);
                    dict.Add("botsRemaining", BotsRemaining);
                    dict.Add("roundStartTimestamp", RoundStartTimestamp);
                    dict.Add("eosLobbyType", EOSLobbyType);
                    dict.Add("gameManagerSpawnType", GameManagerSpawnType);
                    dict.Add("isFinal", IsFinal);

                    // Custom level
                    CreativeMode.PopulateCreativeMode(dict, IsCreativeModeLevel, LevelDetails, IsFavouritedByPlayer, PlayerIsCreator);
                }
            }
        }

        public partial class Store
        {
            /// <summary>
            /// Shared base for the realMoneyTransaction init, approved and failed events;
            /// subclasses supply only EventType and their own pool, and all of them fill through
            /// Populate and share ToDictionary.
            /// </summary>
            public abstract class StoreIAPBaseEvent : IPooledAnalyticsEvent
            {
                public abstract string EventType { get; }
                public EventPriority Priority => EventPriority.low;
                public string IapId { get; private set; }
                public string DisplayCostLocal { get; private set; }
                public string CostCentsLocal { get; private set; }
                public string CostCentsUsd { get; private set; }
                public string CurrencyCode { get; private set; }
                public string StoreId { get; private set; }
                public string StorefrontId { get; private set; }
                public string SectionId { get; private set; }
                public string BundleId { get; private set; }
                public string StoreSessionId { get; private set; }
                public string EntryPoint { get; private set; }

                /// <summary>
                /// Copies the product ids and the store session id, then fills each optional field
                /// only when its source is available; a field whose source is missing keeps the
                /// null that Clear gave it.
                /// </summary>
                protected void Populate(SymphonyFGProduct product)
                {
                    IapId = product.IapId;
                    StoreId = product.StoreId;
                    StorefrontId = product.StorefrontId;
                    SectionId = product.StoreSectionId;
                    BundleId = product.StoreBundleId;
                    StoreSessionId = AnalyticsUtilsClient.StoreSessionId;

                    // EntryPoint depends on the MainMenuManager service: when none is located it
                    // stays null, otherwise it names the view the player navigated from.
                    MainMenuManager mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
                    if (mainMenuManager != null)
                    {
                        EntryPoint = AnalyticsUtilsClient.GetMainMenuAnalyticsTitle(mainMenuManager.PreviousNavigationView);
                    }

                    // When the display string equals "IAP", the conversion is skipped by
                    // short-circuit; when conversion fails, both local cost fields stay null. Both
                    // values are written with decimal.ToString.
                    if (product.IapDisplayCostLocalString != "IAP" && AnalyticsUtilsClient.TryConvertPriceStringToValues(product.IapDisplayCostLocalString, out decimal price, out decimal priceInCents))
                    {
                        DisplayCostLocal = price.ToString();
                        CostCentsLocal = priceInCents.ToString();
                    }

                    // The CMS lookup runs only for a non-empty IapId; CostCentsUsd comes from the
                    // Cost of the CMS Iaps entry, not from the platform store.
                    if (!String.IsNullOrEmpty(product.IapId)
                        && CMSLoader.Instance.CMSData.Iaps.TryGetValue(product.IapId, out CMSIapsSchema cmsIap))
                    {
                        CostCentsUsd = cmsIap.Cost.ToString();
                    }

                    // The currency code comes from the platform's native store and stays null when
                    // there is no current platform service or native store.
                    if (PlatformServices.Current != null && PlatformServices.Current.NativeStore != null)
                    {
                        CurrencyCode = PlatformServices.Current.NativeStore.ISOCurrencyCode;
                    }
                }

                /// <summary>
                /// Virtual, so a subclass can override it to reset fields of its own as well.
                /// </summary>
                public virtual void Clear()
                {
                    IapId = null;
                    StoreId = null;
                    StorefrontId = null;
                    SectionId = null;
                    BundleId = null;
                    StoreSessionId = null;
                    EntryPoint = null;
                    DisplayCostLocal = null;
                    CostCentsLocal = null;
                    CostCentsUsd = null;
                    CurrencyCode = null;
                }

                /// <summary>
                /// All realMoneyTransaction events share this payload; CurrencyCode is written
                /// under "displayCurrencyCodeLocal".
                /// </summary>
                public void ToDictionary(Dictionary<string, object> dict)
                {
                    dict.Add("id", IapId);
                    dict.Add("bundleId", BundleId);
                    dict.Add("sectionId", SectionId);
                    dict.Add("storefrontId", StorefrontId);
                    dict.Add("storeId", StoreId);
                    dict.Add("displayCostLocal", DisplayCostLocal);
                    dict.Add("displayCurrencyCodeLocal", CurrencyCode);
                    dict.Add("costCentsLocal", CostCentsLocal);
                    dict.Add("costCentsUSD", CostCentsUsd);
                    dict.Add("storeSessionId", StoreSessionId);
                    dict.Add("entryPoint", EntryPoint);
                }
            }

            /// <summary>
            /// Event "realMoneyTransaction:init", using only the shared base fields.
            /// </summary>
            public class StoreIAPInitEvent : StoreIAPBaseEvent
            {
                public override string EventType => "realMoneyTransaction:init";

                static StoreIAPInitEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<StoreIAPInitEvent>();
                }

                /// <summary>
                /// Takes a pooled instance, fills it from the product through Populate and sends
                /// it.
                /// </summary>
                public static void TrackEvent(SymphonyFGProduct product)
                {
                    StoreIAPInitEvent storeIAPInitEvent = CatapultAnalytics.EventPools.Get<StoreIAPInitEvent>();

                    storeIAPInitEvent.Populate(product);

                    CatapultAnalytics.TrackEvent(storeIAPInitEvent);
                }
            }

            /// <summary>
            /// Event "realMoneyTransaction:approved", filled the same way as the init event.
            /// </summary>
            public class StoreIAPApprovedEvent : StoreIAPBaseEvent
            {
                public override string EventType => "realMoneyTransaction:approved";

                static StoreIAPApprovedEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<StoreIAPApprovedEvent>();
                }

                public static void TrackEvent(SymphonyFGProduct product)
                {
                    StoreIAPApprovedEvent storeIAPApprovedEvent = CatapultAnalytics.EventPools.Get<StoreIAPApprovedEvent>();

                    storeIAPApprovedEvent.Populate(product);

                    CatapultAnalytics.TrackEvent(storeIAPApprovedEvent);
                }
            }

            /// <summary>
            /// Event "monetise", recording a purchase with the player's currency balances before
            /// and after it.
            /// </summary>
            public class StoreIAPEvent : IPooledAnalyticsEvent
            {
                public string EventType => "monetise";
                public EventPriority Priority => EventPriority.low;
                public string BundleId { get; private set; }
                public string Type { get; private set; }
                public int Value { get; private set; }
                public string Currency { get; private set; }
                public RewardAnalyticsData.RewardCurrencies CurrencyBalancesBefore { get; private set; }
                public RewardAnalyticsData.RewardCurrencies CurrencyBalancesAfter { get; private set; }
                public string EntryPoint { get; private set; }

                static StoreIAPEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<StoreIAPEvent>();
                }

                public void Clear()
                {
                    BundleId = null;
                    Type = null;
                    Value = 0;
                    Currency = null;
                    CurrencyBalancesBefore = null;
                    CurrencyBalancesAfter = null;
                    EntryPoint = null;
                }

                /// <summary>
                /// The caller supplies the balances from before the transaction; the after balances
                /// are read at the start of this method, before the pooled instance is taken.
                /// </summary>
                public static void TrackEvent(FGProduct transaction, RewardAnalyticsData.RewardCurrencies currenciesBefore)
                {
                    RewardAnalyticsData.RewardCurrencies currCurrenciesAfter = AnalyticsUtilsClient.GetCurrenciesOfPlayer();

                    StoreIAPEvent pooled = CatapultAnalytics.EventPools.Get<StoreIAPEvent>();

                    pooled.BundleId = transaction.StoreBundleId;
                    pooled.Type = null;
                    pooled.Value = GetPrice(transaction.StoreBundleId);
                    // Currency is set to the constant "USD" whatever the transaction.
                    pooled.Currency = "USD";
                    pooled.CurrencyBalancesBefore = currenciesBefore;
                    pooled.CurrencyBalancesAfter = currCurrenciesAfter;
                    pooled.EntryPoint = AnalyticsUtilsClient.GetTransactionEntryPoint(transaction);
                    CatapultAnalytics.TrackEvent(pooled);

                    // This call, including the string.Format inside it, is compiled only in DEBUG
                    // builds because DebugLog is marked Conditional.
                    DebugLog(string.Format("[StoreIAPEvent] \nBefore {0} \nAfter: {1}", currenciesBefore, currCurrenciesAfter));
                }

                private static int GetPrice(string bundleId)
                {
                    int price = 0;

                    return price;
                }

                /// <summary>
                /// Both balance properties must be non-null, as ToDictionary is called on each of
                /// them.
                /// </summary>
                public void ToDictionary(Dictionary<string, object> dict)
                {
                    dict.Add("id", BundleId);
                    dict.Add("type", Type);
                    dict.Add("value", Value);
                    dict.Add("currency", Currency);
                    dict.Add("currencyBalancesBefore", CurrencyBalancesBefore.ToDictionary());
                    dict.Add("currencyBalancesAfter", CurrencyBalancesAfter.ToDictionary());
                    dict.Add("entryPoint", EntryPoint);
                }

                /// <summary>
                /// With Conditional("DEBUG"), calls to this method and the evaluation of their
                /// arguments are removed when DEBUG is not defined.
                /// </summary>
                [Conditional("DEBUG")]
                private static void DebugLog(object message)
                {
                    UnityEngine.Debug.Log(message);
                }
            }

            /// <summary>
            /// Event "realMoneyTransaction:failed", filled from the product the same way as the
            /// init and approved events.
            /// </summary>
            public class StoreIAPFailedEvent : StoreIAPBaseEvent
            {
                public override string EventType => "realMoneyTransaction:failed";

                static StoreIAPFailedEvent()
                {
                    CatapultAnalytics.EventPools.Prepool<StoreIAPFailedEvent>();
                }

                public static void TrackEvent(SymphonyFGProduct product)
                {
                    StoreIAPFailedEvent storeIAPFailedEvent = CatapultAnalytics.EventPools.Get<StoreIAPFailedEvent>();

                    storeIAPFailedEvent.Populate(product);

                    CatapultAnalytics.TrackEvent(storeIAPFailedEvent);
                }
            }
        }
    }
