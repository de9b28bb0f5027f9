// Stand-in for DOTween's alpha fades on sprite renderers and materials.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            On(Tweens.ForFloat(() => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration), target);

        public static Tweener DOFade(this Material target, float endValue, float duration) =>
            On(Tweens.ForFloat(() => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration), target);
    }
}
