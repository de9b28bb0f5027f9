// Stand-in for DOTween's virtual tweens: a float moved from one value to another, handed to a callback each update
// (the tween keeps its own value), and a callback after a delay (an interval then the call, on unscaled time unless asked).
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, v => { value = v; onVirtualUpdate(v); }, to, duration);
        }

        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Sequence().AppendInterval(delay).AppendCallback(callback).SetUpdate(ignoreTimeScale);
    }
}
