// Stand-in for DOTween's shortcuts on transforms: move, scale, rotate, punch and shake tweens targeting the
// transform, and killing the tweens of a component.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        private static Tweener On(Tweener tween, object target) => DOTween.Add(tween.SetTarget(target));

        /// <summary>
        /// snapping is ignored here and in the other moves and punches of this class, but not in
        /// the shakes; DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            On(Tweens.ForVector3(() => target.position, v => target.position = v, endValue, duration), target);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(Tweens.ForFloat(() => target.position.y, v => { var p = target.position; p.y = v; target.position = p; }, endValue, duration), target);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            On(Tweens.ForVector3(() => target.localPosition, v => target.localPosition = v, endValue, duration), target);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(Tweens.ForFloat(() => target.localPosition.y, v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration), target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            On(Tweens.ForVector3(() => target.localScale, v => target.localScale = v, endValue, duration), target);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            On(Tweens.ForFloat(() => target.localScale.y, v => { var s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration), target);

        /// <summary>Fast mode turns each angle the short way round.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tween = Tweens.ForVector3(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
            // Modes other than Fast tween the Euler angles straight to the end value, so the
            // axis-adding modes do not add the rotation about an axis as they do in DOTween.
            if (mode == RotateMode.Fast)
                tween.endAdjust = (start, end) => new Vector3(Nearest(start.x, end.x), Nearest(start.y, end.y), Nearest(start.z, end.z));
            return On(tween, target);
        }

        private static float Nearest(float from, float to) => from + Mathf.DeltaAngle(from, to);

        /// <summary>Scale swings about its start by the punch, vibrato times a second, dying away by elasticity.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            On(Punch(() => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity), target);

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false) =>
            On(Punch(() => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity), target);

        private static Tweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            float swings = Math.Max(1, vibrato) * Math.Max(duration, 0.0001f);
            float damping = 1f + 2f * Mathf.Clamp01(elasticity);
            var tween = new VibrateTweener(getter, setter, duration,
                t => punch * ((float)Math.Sin(t * swings * 2f * Math.PI) * (float)Math.Pow(1f - t, damping)));
            tween.easeType = Ease.Linear;
            return tween;
        }

        /// <summary>Position jumps about its start by up to strength (randomness in degrees off the last direction),
        /// fading out when asked, and ends back at the start.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            target.Shake(duration, vibrato, randomness, snapping, fadeOut, (rad, size) => new Vector3((float)Math.Cos(rad), (float)Math.Sin(rad), 0f) * (strength * size));

        /// <summary>A shake of unit strength (in the plane, and at random along z), stretched by strength on each axis.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            target.Shake(duration, vibrato, randomness, snapping, fadeOut, (rad, size) =>
                Vector3.Scale(new Vector3((float)Math.Cos(rad), (float)Math.Sin(rad), UnityEngine.Random.Range(-1f, 1f)) * size, strength));

        private static Tweener Shake(this Transform target, float duration, int vibrato, float randomness, bool snapping, bool fadeOut, Func<float, float, Vector3> offsetAt)
        {
            int steps = Math.Max(1, (int)(vibrato * duration));
            var offsets = new Vector3[steps];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < steps; i++)
            {
                angle += UnityEngine.Random.Range(-randomness, randomness) + 180f;
                offsets[i] = offsetAt(angle * Mathf.Deg2Rad, fadeOut ? 1f - (float)i / steps : 1f);
                if (snapping) offsets[i] = new Vector3(Mathf.Round(offsets[i].x), Mathf.Round(offsets[i].y), Mathf.Round(offsets[i].z));
            }
            var tween = new VibrateTweener(() => target.localPosition, v => target.localPosition = v, duration,
                t => offsets[Math.Min(steps - 1, (int)(t * steps))]);
            tween.easeType = Ease.Linear;
            return On(tween, target);
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
