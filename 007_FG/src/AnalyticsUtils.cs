/*
 * Gives other code assignable delegate hooks for reporting level details and creative-mode status.
 * It also reads the round id from the current or previous game options and converts a DateTime to
 * Unix milliseconds.
 */
using System;
using UnityEngine;

using FG.Common;
using FG.Common.Utils;
using Random = UnityEngine.Random;

public static class AnalyticsUtils
{
    public static Func<AnalyticsLevelDetails> onGetLevelDetails;
    public static Func<bool> onIsCreativeModeLevel;

    public static AnalyticsLevelInfo GetLevelInfo()
    {
        string level = NetworkGameData.currentGameOptions_.IsInitialised
        ? NetworkGameData.currentGameOptions_._roundID
        : NetworkGameData.previousGameOptions_._roundID;

        return new AnalyticsLevelInfo
        {
            LevelId = level
        };
    }

    public static bool IsCreativeModeLevel()
    {
        return onIsCreativeModeLevel.Invoke();
    }

    public static AnalyticsLevelDetails GetLevelDetails()
    {
        // With no provider assigned, this returns a default struct in which numbers are zero,
        // strings null and flags false.
        return onGetLevelDetails?.Invoke() ?? default;
    }

    public static long ConvertToUnixTimestamp(this DateTime date)
    {
        // Local times are converted to UTC first. Utc and Unspecified kinds are used as-is and
        // treated as UTC, so an Unspecified value five seconds past the epoch gives 5000.
        var offset = new DateTimeOffset(date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date, TimeSpan.Zero);

        return offset.ToUniversalTime().ToUnixTimeMilliseconds();
    }
}
