/*
 * A game state view for the level editor that builds its simulation times from Unity's frame and
 * fixed steps, and reports the game as playing, only while InLevelEditor is set.
 */
using UnityEngine;

namespace BrisaRa
{
    public class LevelEditorClientGameStateView : ClientGameStateView
    {
        public bool InLevelEditor = false;

        internal override void CacheSimulationTime()
        {
            // Outside the editor the cached times stay as they are. For example, at 60 frames per
            // second each call adds about 0.0167, so one second of frames adds about 1.0.
            if (InLevelEditor)
            {
                PrevSimulationTime  += Time.deltaTime;
                PrevSimulationDeltaTime = Time.deltaTime;
            }
        }
        internal override void CacheSimulationFixedTime()
        {
            if (InLevelEditor)
            {
                // Fixed time accumulates one fixed step per call, like the variable-rate
                // time.
                PrevSimulationFixedTime += Time.fixedDeltaTime;
                PrevSimulationFixedDeltaTime = Time.fixedDeltaTime;
            }
        }
        internal override void CacheIsGamePlaying()
        {
            // Playing exactly while the editor flag is on.
            IsGamePlaying = InLevelEditor;
        }
    }
}
