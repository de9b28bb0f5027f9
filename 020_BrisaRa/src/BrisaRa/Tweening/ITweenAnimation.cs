/*
 * DOTween-based animation that can play, optionally with a completion callback, and stop.
 */
using DG.Tweening;

namespace BrisaRa.Tweening
{
    public interface ITweenAnimation
    {
        void Play();
        void Play(TweenCallback onComplete);
        void Stop();
    }
}
