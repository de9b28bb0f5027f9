// Stand-in for DOTween's colour shortcut on materials.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        /// <summary>Tweens the material's main colour; several at once each write their own value.</summary>
        public static Tweener DOBlendableColor(this Material target, Color endValue, float duration) =>
            On(Tweens.ForColor(() => target.color, v => target.color = v, endValue, duration), target);
    }
}
