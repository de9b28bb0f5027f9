// Stand-in for DOTween's tween controls: play, go to a time, complete and kill.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.isPlaying = true; return t; }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.Complete(); else t.KillNow();
        }

        /// <summary>Moves the tween to the given time of its current loop and writes that value; it stays paused unless andPlay.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!t.active) return;
            t.position = to < 0f ? 0f : (to > t.duration ? t.duration : to);
            t.Apply();
            t.onUpdate?.Invoke();
            t.isPlaying = andPlay;
        }

        public static void Complete(this Tween t)
        {
            if (!t.active || t.loops < 0) return;
            t.completedLoops = t.loops - 1;
            t.elapsedDelay = t.delay;
            t.position = t.duration;
            t.isPlaying = true;
            t.Advance(0f);
        }
    }
}
