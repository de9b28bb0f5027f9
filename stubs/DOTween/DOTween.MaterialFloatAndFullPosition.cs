// Stand-in for DOTween's material float tween and a tweener's position set from outside (its time within all its
// loops, the delay left out).
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration) =>
            On(Tweens.ForFloat(() => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration), target);
    }

    public abstract partial class Tweener
    {
        public float fullPosition
        {
            get => completedLoops * duration + position;
            set => GotoTotal(delay + value);
        }
    }
}
