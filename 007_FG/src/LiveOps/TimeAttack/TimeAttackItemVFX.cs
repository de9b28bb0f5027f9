/*
 * Manages pooled particle effects for a time attack item. Spawn shows a looping item effect and
 * clears any earlier burst, Collect swaps the item effect for a burst, and Hide returns only the
 * item effect. Pool instances are looked up lazily from ObjectPoolManager using the serialized
 * pool prefabs, and each active particle is parented to this object at half scale.
 */
using FG.Common;
using UnityEngine;
using MIVAREX.Utility;
using FG.Common.LODs;
using Levels;

namespace LiveOps.TimeAttack
{
    public class TimeAttackItemVFX : MonoBehaviour, Levels.ScoreZone.ICollectableVFX
    {
        [SerializeField] ParticleSystemPool _vfxPool;
        [SerializeField] ParticleSystemPool _burstVfxPool;

        /// <summary>
        /// Every axis of a spawned effect is set to this value, so Vector3.one * 0.5 gives (0.5,
        /// 0.5, 0.5).
        /// </summary>
        private const float ItemToVFXScaleRatio = 0.5f;

        private ParticleSystem _itemParticle;
        private ParticleSystem _itemBurstParticle;

        private ParticleSystemPool _itemVfxPoolInstance;
        private ParticleSystemPool _itemBurstVfxPoolInstance;

        private void Start()
        {
            SetupVfxPoolInstances();
        }

        public void Hide()
        {
            ReturnParticleToPool(_itemParticle, _itemVfxPoolInstance);
            _itemParticle = null;
        }

        private void ActivateParticle(GameObject particleObject)
        {
            particleObject.transform.position = this.transform.position;
            particleObject.transform.rotation = this.transform.rotation;
            // The world position and rotation are set before parenting, so the effect starts at
            // the item and then follows it.
            particleObject.transform.parent = transform;
            particleObject.transform.localScale = Vector3.one * ItemToVFXScaleRatio;

            particleObject.SetActive(true);
        }

        public void Spawn()
        {
            // The lookup is repeated here so Spawn still works if it runs before Start.
            SetupVfxPoolInstances();
            ReturnParticleToPool(_itemBurstParticle, _itemBurstVfxPoolInstance);
            _itemBurstParticle = null;
            _itemParticle = _itemVfxPoolInstance.Get();
            if (_itemParticle != null)
            {
                ActivateParticle(_itemParticle.gameObject);
            }
        }

        private void SetupVfxPoolInstances()
        {
            if (_itemVfxPoolInstance == null)
            {
                _itemVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_vfxPool);
            }
            if (_itemBurstVfxPoolInstance == null)
            {
                _itemBurstVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_burstVfxPool);
            }
        }

        public void Collect()
        {
            ReturnParticleToPool(_itemParticle, _itemVfxPoolInstance);
            _itemParticle = null;
            _itemBurstParticle = _itemBurstVfxPoolInstance.Get();
            if (_itemBurstParticle != null)
            {
                ActivateParticle(_itemBurstParticle.gameObject);
            }
        }

        private void ReturnParticleToPool(ParticleSystem particleSystem, ParticleSystemPool pool)
        {
            // With no particle held there is nothing to return, so Hide and Collect can be called
            // repeatedly.
            if (particleSystem == null) return;
            pool.Return(particleSystem);
        }
    }
}
