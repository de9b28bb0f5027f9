// Stand-in for DOTween's shake with a strength per axis: a shake of unit strength (in the plane, and at random along z), stretched by it on each axis.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int steps = Math.Max(1, (int)(vibrato * duration));
            var offsets = new Vector3[steps];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < steps; i++)
            {
                angle += UnityEngine.Random.Range(-randomness, randomness) + 180f;
                float size = fadeOut ? 1f - (float)i / steps : 1f;
                float rad = angle * Mathf.Deg2Rad;
                offsets[i] = Vector3.Scale(new Vector3((float)Math.Cos(rad), (float)Math.Sin(rad), UnityEngine.Random.Range(-1f, 1f)) * size, strength);
                if (snapping) offsets[i] = new Vector3(Mathf.Round(offsets[i].x), Mathf.Round(offsets[i].y), Mathf.Round(offsets[i].z));
            }
            var tween = new VibrateTweener(() => target.localPosition, v => target.localPosition = v, duration,
                t => offsets[Math.Min(steps - 1, (int)(t * steps))]);
            tween.easeType = Ease.Linear;
            return On(tween, target);
        }
    }
}
