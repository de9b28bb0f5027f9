// Stand-in for DOTween's UI shortcuts: fades and colours of canvas groups and graphics, anchored positions of rect
// transforms and the normalized positions of scroll rects, each tween targeting the component it moves.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        private static Tweener On(Tweener tween, object target) => DOTween.Add(tween.SetTarget(target));

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            On(Tweens.ForFloat(() => target.alpha, v => target.alpha = v, endValue, duration), target);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            On(Tweens.ForFloat(() => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration), target);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            On(Tweens.ForColor(() => target.color, v => target.color = v, endValue, duration), target);

        /// <summary>Tweens the colour like DOColor; several at once each write their own value.</summary>
        public static Tweener DOBlendableColor(this Graphic target, Color endValue, float duration) => target.DOColor(endValue, duration);

        /// <summary>
        /// snapping is ignored in this class; DOTween rounds the tweened values to whole numbers
        /// when it is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            On(Tweens.ForVector2(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration), target);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            On(Tweens.ForFloat(() => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration), target);

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false) =>
            On(Tweens.ForVector3(() => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration), target);

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false) =>
            On(Tweens.ForFloat(() => target.horizontalNormalizedPosition, v => target.horizontalNormalizedPosition = v, endValue, duration), target);

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false) =>
            On(Tweens.ForFloat(() => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v, endValue, duration), target);
    }
}
