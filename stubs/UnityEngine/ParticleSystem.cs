// Stand-in for the engine's ParticleSystem: playing state (for itself and its child systems); nothing is simulated.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) ps.isPlaying = true;
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var ps in Systems(withChildren)) ps.isPlaying = false;
        }

        private ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }
}
