// Stand-in for DOTween's TextMeshPro shortcuts: fading and colouring a text.
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration) =>
            DOTween.Add(Tweens.ForFloat(() => target.alpha, v => target.alpha = v, endValue, duration).SetTarget(target));

        public static Tweener DOColor(this TMP_Text target, Color endValue, float duration) =>
            DOTween.Add(Tweens.ForColor(() => target.color, v => target.color = v, endValue, duration).SetTarget(target));
    }
}
