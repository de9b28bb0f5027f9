/*
 * Unlocks game achievements through the Epic Online Services achievements interface for the
 * logged-in product user. UnlockAchievement builds and caches an auth record on first use. It then
 * queries the player's achievements and sends the unlock request only when that query succeeds,
 * logging the outcome from the async callback. The other interface members do nothing or only log
 * an error.
 */
using Epic.OnlineServices;
using Epic.OnlineServices.Achievements;
using FG.Common;
using UnityEngine;

public class EOSAchievements : IAchievements
{
    /// <summary>
    /// Holds the achievements and stats interfaces plus the user id; stays null until the first
    /// unlock attempt.
    /// </summary>
    private EOSAuthData data;

    public void Initialize()
    {
    }

    public void ResetAchievements()
    {
        Debug.LogError("EOS: Reset Achievements Not Implemented.");
    }

    void IAchievements.Update()
    {
    }

    public void UnlockAchievement(FG.Common.CMS.Achievement achievement)
    {
        // Interfaces and user id are fetched on the first unlock, not in Initialize, and then
        // cached for the object's lifetime. If no one was logged in then, they are fetched again
        // on each later unlock until a user id is available.
        if (data == null || data.UserId == null)
        {
            data = new EOSAuthData()
            {
                achievementsInterface = PlayEveryWare.EpicOnlineServices.EOSManager.Instance.GetEOSAchievementInterface(),
                statInterface = PlayEveryWare.EpicOnlineServices.EOSManager.Instance.GetEOSStatsInterface(),
                UserId = PlayEveryWare.EpicOnlineServices.EOSManager.Instance.GetProductUserId()
            };

            if (data.UserId == null)
            {
                Debug.LogWarning("EOS: User not logged into EOS, achievements aren't available");
            }
        }

        // A null id here, whether just fetched or cached, drops the attempt after logging; nothing
        // is queued for a later retry.
        if (data.UserId == null)
        {
            Debug.Log("EOS: Unlocking Achievement - " + achievement.Id + " Failed.");
            return;
        }

        Debug.Log("EOS: Unlocking Achievement - " + achievement.Id);

        var aInterface = data.achievementsInterface;
        var options = new QueryPlayerAchievementsOptions() {TargetUserId = data.UserId, LocalUserId = data.UserId};
        // The unlock is nested in the query callback, so it runs only after the query completes
        // with Success; any other result ends the attempt after the log line.
        aInterface.QueryPlayerAchievements(ref options, null, (ref OnQueryPlayerAchievementsCompleteCallbackInfo queryCB) =>
        {
            Debug.Log($"EOS: Queried Player Achievements Result - {queryCB.ResultCode}");

            if (queryCB.ResultCode != Result.Success) return;
            var unlockOptions = new UnlockAchievementsOptions()
            {
                UserId = data.UserId,
                AchievementIds = new Utf8String[] {achievement.SteamID}
            };
            aInterface.UnlockAchievements(ref unlockOptions, null, OnUnlockAchievementsCompleteCallback);
        });

        // A local function, so the completion log can use the achievement captured from the
        // enclosing call.
        void OnUnlockAchievementsCompleteCallback(ref OnUnlockAchievementsCompleteCallbackInfo unlockCB)
        {
            Debug.Log($"EOS: Achievement Unlocked - Status {unlockCB.ResultCode} for {achievement.Id}");
        }
    }
}
