// Stand-in for DOTween's entry point: makes tweens and sequences and keeps the live ones, which a hidden component
// advances in every frame the engine stand-in runs (by scaled or unscaled time, in Update, LateUpdate or
// FixedUpdate as each tween asks); tweens are found by target or id to kill or complete them.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod = 0f;
        public static bool defaultAutoKill = true;
        public static bool defaultTimeScaleIndependent = false;

        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static Runner s_Runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(Tweens.ForFloat(getter, setter, endValue, duration));

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            Add(Tweens.ForVector2(getter, setter, endValue, duration));

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Add(Tweens.ForVector3(getter, setter, endValue, duration));

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Add(Tweens.ForColor(getter, setter, endValue, duration));

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>Kills every live tween (completing them first when complete is set); returns how many.</summary>
        public static int KillAll(bool complete = false)
        {
            var all = s_Tweens.ToArray();
            foreach (var tween in all)
            {
                if (complete) tween.Complete(); else tween.KillNow();
            }
            return all.Length;
        }

        private static List<Tween> WithTargetOrId(object targetOrId)
        {
            var found = new List<Tween>();
            foreach (var tween in s_Tweens)
                if (tween.active && (Equals(tween.target, targetOrId) || Equals(tween.id, targetOrId))) found.Add(tween);
            return found;
        }

        /// <summary>Kills the live tweens with this target or id (completing them first when complete is set).</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var found = WithTargetOrId(targetOrId);
            foreach (var tween in found) tween.Kill(complete);
            return found.Count;
        }

        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            var found = WithTargetOrId(targetOrId);
            foreach (var tween in found) tween.Complete();
            return found.Count;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (var tween in WithTargetOrId(targetOrId))
                if (!tween.isComplete && (!alsoCheckIfIsPlaying || tween.isPlaying)) return true;
            return false;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            s_Tweens.Add(tween);
            if (s_Runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<Runner>();
            }
            return tween;
        }

        internal static void Remove(Tween tween) => s_Tweens.Remove(tween);

        private static void Step(UpdateType type, float scaled, float unscaled)
        {
            foreach (var tween in s_Tweens.ToArray())
                if (tween.updateType == type) tween.Advance(tween.isIndependentUpdate ? unscaled : scaled);
        }

        private sealed class Runner : MonoBehaviour
        {
            private void Update() => Step(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
            private void LateUpdate() => Step(UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime);
            private void FixedUpdate() => Step(UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedUnscaledDeltaTime);
        }
    }
}
