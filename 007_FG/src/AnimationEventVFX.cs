/*
 * Plays pooled particle effects by name at configured spawn points. Awake copies the inspector
 * array into a name-keyed dictionary. PlayVFX looks a name up there and asks the ObjectPoolManager
 * singleton for the live pool that matches the configured pool asset. It then plays a one-shot at
 * the spawn point's position and rotation. While enabled, the component calls ReferencePool on
 * each configured pool, and OnDisable matches each call with DereferencePool.
 */
using FG.Common;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

public class AnimationEventVFX : MonoBehaviour
{
    [System.Serializable]
    public struct VfxNamePair
    {
        public string Name;
        public ParticleSystemPool ParticlePool;
        public Transform SpawnPoint;
    }

    /// <summary>
    /// When two entries share a Name, the later one wins in the lookup, but OnEnable still
    /// references both pools.
    /// </summary>
    [SerializeField, InspectorName("VFX by Name")]
    private VfxNamePair[] _vfxByNameArray = new VfxNamePair[] { };
    private readonly Dictionary<string, VfxNamePair> _vfxByName = new Dictionary<string, VfxNamePair>();

    /// <summary>
    /// Set only when OnEnable actually referenced the pools, so OnDisable never dereferences pools
    /// it did not reference, for example when no manager existed at enable time.
    /// </summary>
    private bool _arePoolsReferenced;

    private void Awake()
    {
        // Create Dictionary
        for (int i = 0; i < _vfxByNameArray.Length; i++)
        {
            // Uses indexer assignment rather than Add, so a duplicate name overwrites the earlier
            // entry instead of throwing.
            _vfxByName[_vfxByNameArray[i].Name] = _vfxByNameArray[i];
        }
    }

    private void OnEnable()
    {
        // Without a manager instance nothing is referenced and the flag stays false.
        if (Singleton<ObjectPoolManager>.HasInstance)
        {
            _arePoolsReferenced = true;
            foreach (VfxNamePair vfxAssetNamePair in _vfxByNameArray)
            {
                if (vfxAssetNamePair.ParticlePool != null)
                {
                    Singleton<ObjectPoolManager>.Instance.ReferencePool(vfxAssetNamePair.ParticlePool);
                }
            }
        }

    }

    private void OnDisable()
    {
        if (Singleton<ObjectPoolManager>.HasInstance && _arePoolsReferenced)
        {
            // Cleared before the loop, so a second OnDisable without a matching OnEnable does
            // nothing.
            _arePoolsReferenced = false;
            foreach (VfxNamePair vfxAssetNamePair in _vfxByNameArray)
            {
                if (vfxAssetNamePair.ParticlePool != null)
                {
                    Singleton<ObjectPoolManager>.Instance.DereferencePool(vfxAssetNamePair.ParticlePool);
                }
            }
        }
    }

    public void PlayVFX(string vfxName)
    {
        if (_vfxByName.TryGetValue(vfxName, out var vfxAssetPair))
        {
            GDbg.assert(vfxAssetPair.ParticlePool != null, "VFX " + vfxName + " is missing its particle pool to spawn", gameObject);
            GDbg.assert(vfxAssetPair.SpawnPoint != null, "VFX " + vfxName + " can't play due to missing a spawn point", gameObject);

            // The serialized pool acts as a key; GetPool returns the manager's instantiated pool
            // for it, and when that is null nothing plays.
            ParticleSystemPool instantiatedPool = Singleton<ObjectPoolManager>.Instance.GetPool(vfxAssetPair.ParticlePool);
            if (instantiatedPool != null)
            {
                instantiatedPool.PlayOneShotAndReturn(vfxAssetPair.SpawnPoint.position, vfxAssetPair.SpawnPoint.rotation);
            }
        }
        else
        {
            // An unknown name plays nothing and raises a critical error tied to this GameObject.
            GDbg.CriticalError($"[AnimationEventVFX] Cannot find VFX with name '{vfxName}' in VFX list", gameObject);
        }
    }
}
