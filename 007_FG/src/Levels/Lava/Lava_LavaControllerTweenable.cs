using System.Collections;
using UnityEngine;

namespace Levels.Lava
{
    /// <summary>
    /// This variant ignores the timed sections. Lava moves only when a caller runs
    /// GoToHeightOverDuration as a coroutine.
    /// </summary>
    public class Lava_LavaControllerTweenable : Lava_LavaController
    {
        // We don't want this controller to drive any lava movemen with timers
        protected override void FixedUpdate() {}

        // Add method to drive lava with manual tweening
        public IEnumerator GoToHeightOverDuration(float targetHeight, float duration)
        {
            float startTime = Time.time;
            // This works in local space, unlike the base class, which sets the world Y.
            float startHeight = lavaVisuals.localPosition.y;
            
            var normalisedTime = 0.0f;

            while (normalisedTime < 1f)
            {
                var currentHeight = Mathf.Lerp(startHeight, targetHeight, normalisedTime);
                lavaVisuals.localPosition = lavaVisuals.localPosition.ReplaceComponents(y: currentHeight);
                
                yield return null; // Wait for the next frame
                // The value is computed after the yield, so the first frame always draws the start
                // height. A duration of 0 makes this infinity, and the loop exits after one frame.
                normalisedTime = (Time.time - startTime) / duration;
            }

            // Snaps to the exact target, because the last lerp usually stops short of 1 or the
            // overshoot is never drawn.
            lavaVisuals.localPosition = lavaVisuals.localPosition.ReplaceComponents(y: targetHeight);
        }
    }
}
