/*
 * Drives a bubble's visuals. It takes an idle particle from a shared pool on Spawn. On Collect it
 * swaps that for a burst particle from a second pool and returns the idle one. Both pools are
 * fetched lazily from the ObjectPoolManager singleton. Buoyancy motion is switched on only while
 * the bubble is showing.
 */
using MIVAREX.Utility;
using FG.Common;
using UnityEngine;


namespace Levels.ScoreZone
{
    public class BubbleVFX : MonoBehaviour, ICollectableVFX
    {
        [SerializeField] private ParticleSystemPool _vfxPool;
        [SerializeField] private ParticleSystemPool _burstVfxPool;
        [SerializeField] private PositionWaveform _buoyancyBehaviour;

        /// <summary>
        /// Pooled particles are parented to the bubble at half its scale.
        /// </summary>
        private const float BubbleToVFXScaleRatio = 0.5f;
        private ParticleSystem _bubbleParticle;
        private ParticleSystem _burstParticle;
        private ParticleSystemPool _bubbleVfxPoolInstance;
        private ParticleSystemPool _burstVfxPoolInstance;


        private void Start()
        {
            // Spawn repeats this setup, and the null checks make the repeat harmless. The pools
            // are therefore ready whichever of Start or Spawn runs first.
            SetupVfxPoolInstances();
        }


        public void Hide()
        {
            ReturnParticleToPool(_bubbleParticle, _bubbleVfxPoolInstance);
            _bubbleParticle = null;
            _buoyancyBehaviour.enabled = false;
        }


        private void ActivateParticle(GameObject particleObject)
        {
            // The particle takes the bubble's position and rotation first and is then parented to
            // it. As a child, it follows the buoyancy motion.
            particleObject.transform.position = transform.position;
            particleObject.transform.rotation = transform.rotation;
            particleObject.transform.parent = transform;
            particleObject.transform.localScale = Vector3.one * BubbleToVFXScaleRatio;
            particleObject.SetActive(true);
        }


        public void Spawn()
        {
            SetupVfxPoolInstances();
            
            // The burst left over from the previous collect is given back before a new idle bubble
            // is shown.
            ReturnParticleToPool(_burstParticle, _burstVfxPoolInstance);
            _burstParticle = null;

            _bubbleParticle = _bubbleVfxPoolInstance.Get();
            // Get may return null, for example when the pool has no particle to give. In that case
            // no idle effect is shown, but buoyancy is still enabled.
            if (_bubbleParticle != null)
            {
                ActivateParticle(_bubbleParticle.gameObject);
            }

            _buoyancyBehaviour.enabled = true;
        }


        private void SetupVfxPoolInstances()
        {
            if(_bubbleVfxPoolInstance == null)
            {
                _bubbleVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_vfxPool);
            }

            if(_burstVfxPoolInstance == null)
            {
                _burstVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_burstVfxPool);
            }
        }


        public void Collect()
        {
            ReturnParticleToPool(_bubbleParticle, _bubbleVfxPoolInstance);
            _bubbleParticle = null;

            // The idle particle is released before the burst is taken, so each bubble holds at
            // most one particle at a time.
            _burstParticle = _burstVfxPoolInstance.Get();
            if (_burstParticle) { 
                ActivateParticle(_burstParticle.gameObject);
            }
            _buoyancyBehaviour.enabled = false;
        }


        private void ReturnParticleToPool(ParticleSystem particleSystem, ParticleSystemPool pool)
        {
            // Null is the normal "nothing held" state, because callers clear their field after
            // each return.
            if (particleSystem == null)
                return;
            pool.Return(particleSystem);
        }
    }
}
