// Stand-in for DOTween's tweens: a tween waits out its delay, then moves its position through the duration each
// frame, writes the eased value through its setter and fires its callbacks; loops restart, go back (yoyo) or add on.
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal float elapsedDelay;
        internal float position;
        internal int loops = 1;
        internal int completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool active = true;
        internal TweenCallback onUpdate, onStepComplete, onComplete;

        // Writes the value for the current position and loop.
        internal abstract void Apply();

        internal float EasedFraction()
        {
            bool backwards = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            float time = backwards ? duration - position : position;
            return EaseManager.Evaluate(easeType, null, time, duration, DOTween.defaultEaseOvershootOrAmplitude, 0f);
        }

        internal void Advance(float deltaTime)
        {
            if (!active || !isPlaying || isComplete) return;
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay) return;
                deltaTime = elapsedDelay - delay;
            }

            position += deltaTime;
            while (position >= duration)
            {
                bool lastLoop = loops >= 0 && completedLoops + 1 >= loops;
                if (lastLoop)
                {
                    position = duration;
                    isComplete = true;
                    Apply();
                    onUpdate?.Invoke();
                    onStepComplete?.Invoke();
                    onComplete?.Invoke();
                    KillNow();
                    return;
                }
                position -= duration;
                completedLoops++;
                onStepComplete?.Invoke();
                if (duration <= 0f) break;
            }
            Apply();
            onUpdate?.Invoke();
        }

        internal void KillNow()
        {
            active = false;
            DOTween.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class FloatTweener : Tweener
    {
        private readonly DOGetter<float> _getter;
        private readonly DOSetter<float> _setter;
        private readonly float _endValue;
        private float _startValue;
        private bool _started;

        internal FloatTweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            this.duration = duration;
        }

        internal override void Apply()
        {
            // The start value is read from the getter the first time the tween writes.
            if (!_started)
            {
                _startValue = _getter();
                _started = true;
            }
            float change = _endValue - _startValue;
            float offset = loopType == LoopType.Incremental ? change * completedLoops : 0f;
            _setter(_startValue + offset + change * EasedFraction());
        }
    }
}
