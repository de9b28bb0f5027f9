/*
 * Mirrors a bound boolean onto the sibling particle system: true plays it, false stops it; Awake
 * caches the component, so it must run before any change arrives.
 */
namespace Rennelor.Tools.MVVM
{
    using UnityEngine;

    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleSystemToggleBinding : PropertyBinding<bool>
    {
        [SerializeField] private bool _withChildren;
        /// <summary>
        /// Used only when stopping, to decide whether live particles are cleared at once or left to
        /// finish.
        /// </summary>
        [SerializeField] private ParticleSystemStopBehavior _stopBehaviour;
        
        private ParticleSystem _particleSystem;
        
        private void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }
        
        protected override void HandleChanged(bool value)
        {
            if (value)
            {
                _particleSystem.Play(_withChildren);
            }
            else
            {
                _particleSystem.Stop(_withChildren, _stopBehaviour);
            }
        }
    }
}
