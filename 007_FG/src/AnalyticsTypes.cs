/*
 * Defines three serializable value types that carry analytics data and flatten it into
 * string-keyed dictionaries of boxed values for event payloads. Level details and level info are
 * plain property bags filled in by their callers. The matchmaking config instead fills its skill
 * bounds and bot counts at construction time, from the matchmaking bucket table in the loaded CMS
 * data. Each ToDictionary call builds a new dictionary from the current property values.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Utils;

using Random = UnityEngine.Random;

// Do not use directly, see AnalyticsUtils

[Serializable]
public struct AnalyticsLevelDetails
{
    public string ShareCode { get; set; }
    public int Version { get; set; }
    public string FirstBuildSessionId { get; set; }
    public string Status { get; set; }
    public string LevelType { get; set; }
    public string LevelTheme { get; set; }
    public ulong CreatedAt { get; set; }
    public ulong SavedAt { get; set; }
    public ulong LastModifiedAt { get; set; }
    public ulong PublishedAt { get; set; }
    public int PlayersMin { get; set; }
    public int PlayersMax { get; set; }
    public bool HasFinishLine { get; set; }
    public bool HasStartLine { get; set; }
    public int SpawnPointsCount { get; set; }
    public bool HasEnoughSpawnPoints { get; set; }
    public string CopiedFromId { get; set; }
    public float PercentQualifiers { get; set; }
    public float TimeLimitMinutes { get; set; }
    public bool LevelNameIsCustom { get; set; }
    public bool LevelDescriptionIsCustom { get; set; }
    public bool HasValidationCompleted { get; set; }
    public string SkyboxId { get; set; }
    public string IngameMusicEvent { get; set; }

    /// <summary>
    /// Maps all 24 properties to camelCase keys. Two keys differ from their property names:
    /// TimeLimitMinutes goes out as timeLimit and SkyboxId as skybox. Null strings are kept as null
    /// entries rather than left out, so every key is present even in a default struct.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>
        {
            { "shareCode", ShareCode },
            { "version", Version },
            { "firstBuildSessionId", FirstBuildSessionId },
            { "status", Status },
            { "levelType", LevelType },
            { "levelTheme", LevelTheme },
            { "createdAt", CreatedAt },
            { "savedAt", SavedAt },
            { "lastModifiedAt", LastModifiedAt },
            { "publishedAt", PublishedAt },
            { "playersMin", PlayersMin },
            { "playersMax", PlayersMax },
            { "hasFinishLine", HasFinishLine },
            { "hasStartLine", HasStartLine },
            { "spawnPointsCount", SpawnPointsCount },
            { "hasEnoughSpawnPoints", HasEnoughSpawnPoints },
            { "copiedFromId", CopiedFromId },
            { "percentQualifiers", PercentQualifiers },
            { "timeLimit", TimeLimitMinutes },
            { "levelNameIsCustom", LevelNameIsCustom },
            { "levelDescriptionIsCustom", LevelDescriptionIsCustom },
            { "hasValidationCompleted", HasValidationCompleted },
            {"skybox", SkyboxId },
            {"ingameMusicEvent", IngameMusicEvent}
        };
    }
}

[Serializable]
public struct AnalyticsLevelInfo
{
    public string LevelId { get; set; }

    public Dictionary<string, object> ToDictionary()
    {
        // The capacity of 1 matches the single entry. LevelId is null in a default struct and is
        // then sent as a null value.
        return new Dictionary<string, object>(1)
        {
            { "levelId", LevelId }
        };
    }
}

[Serializable]
public struct AnalyticsMatchmakingConfig
{
    /// <summary>
    /// The enum value itself is boxed into the dictionary, not its name string, so how it appears
    /// in the payload depends on whatever serializes the dictionary.
    /// </summary>
    public enum MatchmakingTypes
    {
        legacy,
        fn
    }

    public MatchmakingTypes MatchmakingType { get; private set; }
    public string MedianSkillScore { get; private set; }

    public string MatchmakingBucketId { get; private set; }
    public int MatchmakingBucketSkillMin { get; private set; }
    public int MatchmakingBucketSkillMax { get; private set; }

    public int InitialBotCount { get; private set; }
    public int MaxBotCount { get; private set; }

    /// <summary>
    /// Requires CMSLoader.Instance and its CMSData to be available when the struct is built,
    /// because the bucket lookup happens here and not when ToDictionary runs.
    /// </summary>
    public AnalyticsMatchmakingConfig(MatchmakingTypes matchmakingType, string medianSkillScore, string matchmakingBucketId)
    {
        MatchmakingType = matchmakingType;
        MedianSkillScore = medianSkillScore;
        MatchmakingBucketId = matchmakingBucketId;

        CMSLoader.Instance.CMSData.MatchmakingBuckets.TryGetValue(matchmakingBucketId, out MatchmakingBucket thresholds);

        // When the bucket id is not in the table, TryGetValue leaves thresholds null and both
        // skill bounds fall back to -1. For example, an unknown id yields Min = -1 and Max = -1.
        var thresholdMin = thresholds?.ThresholdMin ?? -1;
        var thresholdMax = thresholds?.ThresholdMax ?? -1;

        // The bot counts fall back to -1 in two cases: when the bucket is missing, or when the
        // bucket has no padding rules.
        CMSBotsPaddingSchema cmsBotsPaddingConfigs = thresholds?.BotsPaddingRules;
        var initialBotCount = cmsBotsPaddingConfigs?.InitialNumBotsToQueue ?? -1;
        var maxBotCount = cmsBotsPaddingConfigs?.MaxBotsToQueue ?? -1;

        MatchmakingBucketSkillMin = thresholdMin;
        MatchmakingBucketSkillMax = thresholdMax;

        InitialBotCount = initialBotCount;
        MaxBotCount = maxBotCount;
    }

    /// <summary>
    /// The capacity of 7 matches the seven entries. These keys are PascalCase, unlike the camelCase
    /// keys of the level structs.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>(7)
        {
            {"MatchmakingType", MatchmakingType},
            {"MedianSkillScore", MedianSkillScore},
            {"MatchmakingBucketId", MatchmakingBucketId},
            {"MatchmakingBucketSkillMin", MatchmakingBucketSkillMin},
            {"MatchmakingBucketSkillMax", MatchmakingBucketSkillMax},
            {"InitialBotCount", InitialBotCount},
            {"MaxBotCount", MaxBotCount},

        };
    }
}
