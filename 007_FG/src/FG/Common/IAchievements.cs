using Catapult.SaveState;
using Catapult.Sdk.Runtime.Api;
using Catapult.Sdk.Runtime.Emote;
using Catapult.Sdk.Runtime.Item;
using Catapult.Sdk.Runtime.Session;
using Catapult.Sdk.Runtime.SolenoidFetcher;
using Catapult.Sdk.Runtime.SystemMessage;
using Catapult.Sdk.Runtime.User;
using FG.Common.CMS;
using UnityEngine;
using Newtonsoft.Json;

namespace FG.Common
{
    /// <summary>
    /// Call Initialize before any other member, and call Update about once per frame.
    /// </summary>
    public interface IAchievements
    {
        /// <summary>
        /// Initialize our Achievement System.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Attempt to Unlock a given achievement.
        /// </summary>
        void UnlockAchievement(Achievement achievement);

        /// <summary>
        /// Clear ALL progression for every achievement on the platform the game is running on.
        /// </summary>
        void ResetAchievements();

        /// <summary>
        /// Main update loop called roughly once per frame for the achievement system.
        /// </summary>
        void Update();
    }
}
