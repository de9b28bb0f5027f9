// Stand-in for DOTween's speed-based tweens: the duration a tween was made with is read as units per second, and when
// the tween starts its duration becomes the distance to cover divided by that speed.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract partial class Tweener
    {
        /// <summary>Units per second while speed based; 0 when the duration is in seconds.</summary>
        internal float speedBasedSpeed;

        internal void ApplySpeedBased(object change)
        {
            if (speedBasedSpeed <= 0f) return;
            float distance = change switch
            {
                float f => Math.Abs(f),
                int i => Math.Abs(i),
                Vector2 v => v.magnitude,
                Vector3 v => v.magnitude,
                _ => 0f,
            };
            duration = distance / speedBasedSpeed;
        }
    }

    public static partial class TweenSettingsExtensions
    {
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tweener
        {
            if (t == null) return t;
            t.speedBasedSpeed = isSpeedBased ? t.duration : 0f;
            return t;
        }
    }
}
