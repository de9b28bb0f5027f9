using Catapult.SaveState;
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
