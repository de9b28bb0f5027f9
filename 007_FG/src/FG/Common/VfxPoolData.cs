/*
 * Wraps an addressable particle-pool prefab so it can be loaded and unloaded on demand. LoadAsync
 * loads the referenced GameObject, keeps its ParticleSystemPool component and registers it with
 * ObjectPoolManager. Pool then fetches the pool for that prefab, and Unload reverses the steps.
 * IsLoaded defers to LoadableAssetManager.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using System.Collections;
using MIVAREX.Utility;
using FG.Common.Loadables;
using System;

namespace FG.Common
{
    public class VfxPoolData : ScriptableObject, IAddressableLoadableAsset
    {
        public ParticleSystemPool Pool
        {
            get{
                // Before LoadAsync has finished, or after Unload, the prefab is null, so this
                // getter logs an error and returns null instead of asking the pool manager.
                if(_poolPrefab == null) {
                    Debug.LogError($"Cannot Get Pool, asset is unloaded: {this}");
                    return null;
                }

                return Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_poolPrefab);
            }
        }

        public ParticleSystemPool PoolPrefab {
            get => _poolPrefab;
        }

        [SerializeField] private AssetReference _poolReference = null;
        private ParticleSystemPool _poolPrefab = null;

        public string Name => name;

        public bool IsLoaded 
        { 
            get
            {
                // With no manager instance, the asset reports itself as not loaded.
                if (Singleton<LoadableAssetManager>.Instance != null)
                {
                    return Singleton<LoadableAssetManager>.Instance.IsAssetLoaded(this);
                }       
                return false;
            } 
        }

        public IEnumerator LoadAsync()
        {
            // The completion callback stores the component. Referencing the pool has to wait until
            // this yield returns, so that _poolPrefab is already set.
            yield return Singleton<AddressableAssetManager>.Instance.LoadAssetAsync<GameObject>(_poolReference, x => _poolPrefab = x.GetComponent<ParticleSystemPool>());
            Singleton<ObjectPoolManager>.Instance.ReferencePool(_poolPrefab);
        }

        public void Unload()
        {
            // Dereferences the pool before clearing the field and releasing the addressable, the
            // reverse of the order in LoadAsync.
            Singleton<ObjectPoolManager>.Instance.DereferencePool(_poolPrefab);
            _poolPrefab = null;
            Singleton<AddressableAssetManager>.Instance.Release(_poolReference);
        }

        public void LoadBlocking () {
            throw new NotImplementedException();
        }
    }
}
