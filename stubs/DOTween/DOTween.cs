// Stand-in for DOTween's entry point: makes tweens and keeps the live ones, which a hidden component advances
// in every frame the engine stand-in runs.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;

        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static Runner s_Runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var tween = new FloatTweener(getter, setter, endValue, duration);
            Add(tween);
            return tween;
        }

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

        private static void Add(Tween tween)
        {
            s_Tweens.Add(tween);
            if (s_Runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<Runner>();
            }
        }

        internal static void Remove(Tween tween) => s_Tweens.Remove(tween);

        private sealed class Runner : MonoBehaviour
        {
            private void Update()
            {
                foreach (var tween in s_Tweens.ToArray()) tween.Advance(Time.deltaTime);
            }
        }
    }
}
