// Stand-in for DOTween's tween settings: ease, loops, delay, update kind, target/id, relative ends, callbacks and
// the sequence builders, each returning the tween (a null tween, as a safe fade of a destroyed group gives, unchanged).
using UnityEngine;

namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        /// <summary>
        /// These check only for null; DOTween also ignores a killed tween, which here still takes
        /// the setting.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t == null) return t; t.easeType = ease; t.easeCurve = null; return t; }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { if (t == null) return t; t.easeCurve = animCurve; return t; }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>
        /// On a sequence this sets its delay field, where DOTween prepends an interval of that
        /// length instead.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null) return t;
            t.delay = delay;
            t.elapsedDelay = 0f;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t == null) return t; t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object objectId) where T : Tween { if (t == null) return t; t.id = objectId; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t == null) return t; t.target = target; return t; }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t == null) return t; t.isIndependentUpdate = isIndependentUpdate; return t; }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (t == null) return t; t.isRelative = isRelative; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t == null) return t; t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t == null) return t; t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t == null) return t; t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => t == null ? s : s.Append(t);
        public static Sequence Join(this Sequence s, Tween t) => t == null ? s : s.Join(t);
        public static Sequence AppendInterval(this Sequence s, float interval) => s.AppendInterval(interval);
        public static Sequence PrependInterval(this Sequence s, float interval) => s.PrependInterval(interval);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.AppendCallback(callback);
    }
}
