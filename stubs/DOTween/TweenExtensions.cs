// Stand-in for DOTween's tween controls: play, pause, restart, go to a time, complete, kill, and what a
// tween is doing.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.isPlaying = true; return t; }

        public static T Pause<T>(this T t) where T : Tween { t.isPlaying = false; return t; }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.Complete(); else t.KillNow();
        }

        /// <summary>Moves the tween to the given time (its delay skipped) and writes that value; it stays paused unless andPlay.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!t.active) return;
            t.GotoTotal(t.delay + (to < 0f ? 0f : to));
            t.isPlaying = andPlay;
        }

        /// <summary>Ends the tween on its end value, firing its callbacks; an endless tween can't complete.</summary>
        public static void Complete(this Tween t)
        {
            if (!t.active || t.loops < 0) return;
            t.GotoTotal(t.FullDuration);
            if (t.autoKill && t.sequenceParent == null) t.KillNow();
        }

        /// <summary>Back to the start and playing; a changeDelayTo of 0 or more becomes the new delay.</summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!t.active) return;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            t.Rewind(includeDelay);
            t.isPlaying = true;
        }

        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => t.active && t.isPlaying && !t.isComplete;

    }
}
