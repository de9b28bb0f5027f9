using DG.Tweening;
using UnityEngine;

namespace Rennelor.Tools.Utils
{
    public static class CanvasGroupTweenExtensions
    {
        /// <summary>
        /// Fades the group's alpha to endValue; a missing or destroyed group gives no tween (null)
        /// instead of throwing.
        /// </summary>
        public static Tweener DOSafeFade(this CanvasGroup canvasGroup, float endValue, float duration)
        {
            if (canvasGroup == null)
            {
                return null;
            }

            return canvasGroup.DOFade(endValue, duration);
        }
    }
}
