// Stand-in for DOTween's material vector tween: moves a shader vector property to the end value over the duration.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOVector(this Material target, Vector4 endValue, string property, float duration) =>
            On(new ValueTweener<Vector4>(() => target.GetVector(property), v => target.SetVector(property, v), endValue, duration,
                (a, b) => a + b, (a, b) => a - b, (a, k) => a * k), target);
    }
}
