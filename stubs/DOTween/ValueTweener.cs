// Stand-in for DOTween's value tweeners: a value of some kind moved from its start (read through the getter when the
// tween starts) to its end value; relative ends are added to the start.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, T, T> _add;
        private readonly Func<T, T, T> _subtract;
        private readonly Func<T, float, T> _scale;
        private T _endValue;
        private T _startValue;
        private T _change;
        internal Func<T, T, T> endAdjust;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, T> add, Func<T, T, T> subtract, Func<T, float, T> scale)
        {
            _getter = getter; _setter = setter; _endValue = endValue; this.duration = duration;
            _add = add; _subtract = subtract; _scale = scale;
        }

        internal override void Startup()
        {
            T current = _getter();
            T end = isRelative ? _add(current, _endValue) : _endValue;
            if (endAdjust != null) end = endAdjust(current, end);
            _startValue = current;
            _change = _subtract(end, _startValue);
            ApplySpeedBased(_change);
        }

        internal override void Apply()
        {
            T value = _add(_startValue, _scale(_change, EasedFraction()));
            if (loopType == LoopType.Incremental) value = _add(value, _scale(_change, completedLoops));
            _setter(value);
        }
    }

    /// <summary>Shakes and punches: an offset from the start that dies away, so they end where they started.</summary>
    internal sealed class VibrateTweener : Tweener
    {
        private readonly DOGetter<Vector3> _getter;
        private readonly DOSetter<Vector3> _setter;
        private readonly Func<float, Vector3> _offset;
        private Vector3 _startValue;

        internal VibrateTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Func<float, Vector3> offset)
        {
            _getter = getter; _setter = setter; this.duration = duration; _offset = offset;
        }

        internal override void Startup() => _startValue = _getter();

        internal override void Apply()
        {
            float t = duration <= 0f ? 1f : EasedFraction();
            _setter(t >= 1f ? _startValue : _startValue + _offset(t));
        }
    }

    internal static class Tweens
    {
        internal static ValueTweener<float> ForFloat(DOGetter<float> g, DOSetter<float> s, float end, float d) =>
            new ValueTweener<float>(g, s, end, d, (a, b) => a + b, (a, b) => a - b, (a, k) => a * k);

        internal static ValueTweener<Vector2> ForVector2(DOGetter<Vector2> g, DOSetter<Vector2> s, Vector2 end, float d) =>
            new ValueTweener<Vector2>(g, s, end, d, (a, b) => a + b, (a, b) => a - b, (a, k) => a * k);

        internal static ValueTweener<Vector3> ForVector3(DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d) =>
            new ValueTweener<Vector3>(g, s, end, d, (a, b) => a + b, (a, b) => a - b, (a, k) => a * k);

        internal static ValueTweener<Color> ForColor(DOGetter<Color> g, DOSetter<Color> s, Color end, float d) =>
            new ValueTweener<Color>(g, s, end, d, (a, b) => a + b, (a, b) => a - b, (a, k) => a * k);

    }
}
