// Stand-in for Epic Online Services' Achievements and Stats services: unlocks are kept per user.
using System.Collections.Generic;

namespace Epic.OnlineServices.Achievements
{
    public struct QueryPlayerAchievementsOptions
    {
        public ProductUserId TargetUserId { get; set; }
        public ProductUserId LocalUserId { get; set; }
    }

    public struct OnQueryPlayerAchievementsCompleteCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public ProductUserId UserId { get; set; }
    }

    public struct UnlockAchievementsOptions
    {
        public ProductUserId UserId { get; set; }
        public Utf8String[] AchievementIds { get; set; }
    }

    public struct OnUnlockAchievementsCompleteCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public ProductUserId UserId { get; set; }
        public uint AchievementsCount { get; set; }
    }

    public delegate void OnQueryPlayerAchievementsCompleteCallback(ref OnQueryPlayerAchievementsCompleteCallbackInfo data);
    public delegate void OnUnlockAchievementsCompleteCallback(ref OnUnlockAchievementsCompleteCallbackInfo data);

    public sealed class AchievementsInterface
    {
        private readonly Dictionary<ProductUserId, HashSet<string>> _unlocked = new Dictionary<ProductUserId, HashSet<string>>();

        public void QueryPlayerAchievements(ref QueryPlayerAchievementsOptions options, object clientData, OnQueryPlayerAchievementsCompleteCallback completionDelegate)
        {
            // The callback runs at once inside this call, while the EOS SDK queues it and calls it
            // later from the platform's Tick.
            var info = new OnQueryPlayerAchievementsCompleteCallbackInfo { ResultCode = options.TargetUserId == null ? Result.InvalidUser : Result.Success, ClientData = clientData, UserId = options.TargetUserId };
            completionDelegate?.Invoke(ref info);
        }

        public void UnlockAchievements(ref UnlockAchievementsOptions options, object clientData, OnUnlockAchievementsCompleteCallback completionDelegate)
        {
            var info = new OnUnlockAchievementsCompleteCallbackInfo { ClientData = clientData, UserId = options.UserId };
            if (options.UserId == null || options.AchievementIds == null)
            {
                info.ResultCode = Result.InvalidParameters;
            }
            else
            {
                if (!_unlocked.TryGetValue(options.UserId, out HashSet<string> set))
                {
                    _unlocked[options.UserId] = set = new HashSet<string>();
                }
                foreach (Utf8String id in options.AchievementIds) set.Add(id);
                info.ResultCode = Result.Success;
                info.AchievementsCount = (uint)options.AchievementIds.Length;
            }
            completionDelegate?.Invoke(ref info);
        }
    }
}

namespace Epic.OnlineServices.Stats
{
    /// <summary>
    /// Has no members here, while the EOS Stats interface ingests and queries stats.
    /// </summary>
    public sealed class StatsInterface
    {
    }
}

namespace Epic.OnlineServices.Logging
{
    public enum LogCategory
    {
        AllCategories = 0x7fffffff,
    }

    public enum LogLevel
    {
        Off = 0,
        Fatal = 100,
        Error = 200,
        Warning = 300,
        Info = 400,
        Verbose = 500,
        VeryVerbose = 600,
    }

    public static class LoggingInterface
    {
        /// <summary>
        /// Both arguments are ignored and nothing changes, while the EOS SDK sets the log level for
        /// the category.
        /// </summary>
        public static Result SetLogLevel(LogCategory logCategory, LogLevel logLevel) => Result.Success;
    }
}
