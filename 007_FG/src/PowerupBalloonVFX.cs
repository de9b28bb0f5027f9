/*
 * Plays a pooled burst particle at this object's pose, keeping at most one particle and returning
 * it to the pool before taking another.
 */
using UnityEngine;

using MIVAREX.Utility;
using FG.Common;

public class PowerupBalloonVFX : MonoBehaviour
{
    [SerializeField]
    private ParticleSystemPool _burstVfxPool;

    private ParticleSystem _burstParticle;

    private ParticleSystemPool _burstVfxPoolInstance;

    private void ActivateParticle(GameObject particleObject)
    {
        particleObject.transform.position = transform.position;
        particleObject.transform.rotation = transform.rotation;
        particleObject.SetActive(true);
    }

    public void Spawn()
    {
        // Spawn returns the held particle without taking a new one, which ends any earlier burst.
        SetupVfxPoolInstances();

        ReturnParticleToPool(_burstParticle, _burstVfxPoolInstance);
        _burstParticle = null;
    }

    private void SetupVfxPoolInstances()
    {
        // Looked up once, and only when the pool manager singleton exists; until then VFXExplode
        // does nothing.
        if (_burstVfxPoolInstance == null && Singleton<ObjectPoolManager>.HasInstance)
        {
            _burstVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_burstVfxPool);
        }
    }

    public void VFXExplode()
    {
        if (_burstVfxPoolInstance == null)
        {
            return;
        }

        ReturnParticleToPool(_burstParticle, _burstVfxPoolInstance);
        // Get may return null, in which case nothing is activated.
        _burstParticle = _burstVfxPoolInstance.Get();

        if (_burstParticle != null)
        {
            ActivateParticle(_burstParticle.gameObject);
        }
    }

    private void ReturnParticleToPool(ParticleSystem particleSystem, ParticleSystemPool pool)
    {
        if (particleSystem == null)
        {
            return;
        }

        pool.Return(particleSystem);
    }
}
