/*
 * Lets a coroutine wait on a DOTween tween by yielding one frame per check.
 */
using System.Collections;

namespace Rennelor.Tools.Utils
{
    public static partial class CoroutineUtils
    {
        /// <summary>Waits while the tween is alive and playing.</summary>
        public static IEnumerator WaitWhile(this DG.Tweening.Tween tween)
        {
            // Ends once the tween is killed or stops playing, so pausing it also ends the wait.
            while (DG.Tweening.TweenExtensions.IsActive(tween) && DG.Tweening.TweenExtensions.IsPlaying(tween))
            {
                yield return null;
            }
        }
    }
}
