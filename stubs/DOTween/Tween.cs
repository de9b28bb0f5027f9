// Stand-in for DOTween's tweens: a tween waits out its delay, reads its start value when it starts, then moves its
// position through the duration, writes the eased value through its setter and fires its callbacks; loops restart,
// go back (yoyo) or add on. Every move goes through GotoTotal, which sequences also use to drive their children.
using DG.Tweening.Core.Easing;
using UnityEngine;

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
        internal AnimationCurve easeCurve;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool started;
        internal bool isRelative;
        internal bool active = true;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isIndependentUpdate = DOTween.defaultTimeScaleIndependent;
        internal UpdateType updateType = UpdateType.Normal;
        internal Sequence sequenceParent;
        internal object target;
        internal object id;
        public TweenCallback onUpdate, onStepComplete, onComplete;

        // Reads the start value (called once, when the tween first leaves its delay).
        internal virtual void Startup() { }

        // Writes the value for the current position and loop.
        internal abstract void Apply();

        internal float TotalElapsed => elapsedDelay + completedLoops * duration + position;
        internal float FullDuration => delay + (loops < 0 ? duration : duration * loops);

        internal float EasedFraction()
        {
            bool backwards = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            float time = backwards ? duration - position : position;
            if (easeCurve != null) return duration <= 0f ? easeCurve.Evaluate(1f) : easeCurve.Evaluate(time / duration);
            return EaseManager.Evaluate(easeType, null, time, duration, DOTween.defaultEaseOvershootOrAmplitude, 0f);
        }

        /// <summary>Moves the tween to the given time since it was started (delay included), writes its value and
        /// fires the step and complete callbacks crossed going forward.</summary>
        internal void GotoTotal(float total)
        {
            if (total < 0f) total = 0f;
            if (total < delay)
            {
                elapsedDelay = total;
                position = 0f;
                completedLoops = 0;
                isComplete = false;
                return;
            }
            elapsedDelay = delay;
            if (!started)
            {
                started = true;
                Startup();
            }

            float t = total - delay;
            int previouslyDone = isComplete ? loops : completedLoops;
            int done;
            float pos;
            if (duration <= 0f)
            {
                done = loops < 0 ? 0 : loops;
                pos = duration;
            }
            else
            {
                done = (int)(t / duration);
                pos = t - done * duration;
                if (loops >= 0 && done >= loops) { done = loops; pos = duration; }
            }
            bool complete = loops >= 0 && done >= loops;
            completedLoops = complete ? loops - 1 : done;
            position = complete ? duration : pos;
            bool wasComplete = isComplete;
            isComplete = complete;

            Apply();
            onUpdate?.Invoke();
            for (int i = previouslyDone; i < done; i++) onStepComplete?.Invoke();
            if (complete && !wasComplete) onComplete?.Invoke();
        }

        internal void Advance(float deltaTime)
        {
            if (!active || !isPlaying || isComplete) return;
            GotoTotal(TotalElapsed + deltaTime);
            if (isComplete && autoKill) KillNow();
        }

        /// <summary>Back to the start (its delay to wait out again when includeDelay), writing the start value.</summary>
        internal void Rewind(bool includeDelay)
        {
            isComplete = false;
            completedLoops = 0;
            position = 0f;
            elapsedDelay = includeDelay ? 0f : delay;
            if (started) Apply();
        }

        internal void KillNow()
        {
            if (!active) return;
            active = false;
            DOTween.Remove(this);
            if (this is Sequence sequence) sequence.KillChildren();
        }
    }

    public abstract partial class Tweener : Tween
    {
    }
}
