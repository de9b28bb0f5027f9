/*
 * Takes a particle from a pooled particle system and plays it once after a delay, at the position
 * and rotation the given transform has when the delay ends. If the pool gives no particle the
 * component removes itself. When the component is destroyed, any particle it took goes back to the
 * pool.
 */
using System.Collections;
using UnityEngine;
using FG.Common;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using FG.Common.LODs;

/* Simple script for grabbing a particle and playing it after delay amount */

public class PlayParticleWithDelay : MonoBehaviour
{
    ParticleSystemPool _particlePoolInstance;
    ParticleSystem _particle;
    Transform _particleTransform;

    IEnumerator particleCoroutine;
    float _particleDelayAmount;

    public void PlayParticle(ParticleSystemPool particlePool, Transform particleTransform, int delayAmount)
    {
        _particlePoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(particlePool);
        _particle = _particlePoolInstance.Get();
        _particleTransform = particleTransform;

        if (_particle == null)
        {
            Destroy(this);
        }
        else
        {
            particleCoroutine = ParticleDelay(delayAmount);
            StartCoroutine(particleCoroutine);
        }
    }

    IEnumerator ParticleDelay(float particleDelay)
    {
        // The whole-number delay passed to PlayParticle is used here as seconds.
        yield return CoroutineUtils.WaitForSeconds.Get(particleDelay);
        _particlePoolInstance.PlayOneShotWithInstance(_particle, false, true, _particleTransform.position, _particleTransform.rotation, true);
    }

    private void OnDestroy()
    {
        if (_particlePoolInstance != null && _particle != null)
        {
            _particlePoolInstance.Return(_particle); 
        }
    }
}
