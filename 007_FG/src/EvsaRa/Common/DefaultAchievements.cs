/*
 * Implements the achievements interface with empty methods, so initializing, updating, resetting
 * or unlocking an achievement has no effect.
 */
using FG.Common.CMS;
using FG.Common;

namespace EvsaRa.Common {

    public class DefaultAchievements : IAchievements {
        public void Initialize() {
        }

        public void ResetAchievements() {
        }

        public void UnlockAchievement(Achievement achievement) {
        }

        public void Update() {
        }
    }
}
