/*
 * Keeps one shared, reference-counted instance of each pool prefab under this singleton's
 * transform. ReferencePool instantiates the prefab on the first reference and counts later ones.
 * DereferencePool destroys the instance when the count returns to zero. GetPool maps the prefab
 * key to its live instance. A reference must therefore be taken before GetPool or
 * PlayOneShotAndReturn is used, and each reference must be matched by a dereference.
 */
using System.Collections.Generic;
using FG.Common.Character;
using FG.Common.LODs;
using FG.Common.VFX;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public class ObjectPoolManager : Singleton<ObjectPoolManager>
    {
        /// <summary>
        /// Makes the dictionary key on the prefab passed in, not on the instantiated copy.
        /// </summary>
        public class ObjectPoolBaseNameComparer : IEqualityComparer<ObjectPoolBase>
        {
            public bool Equals(ObjectPoolBase opb1, ObjectPoolBase opb2)
            {
                // Keys are told apart by the identity of their GameObjects.
                return opb1.gameObject.GetHashCode().Equals(opb2.gameObject.GetHashCode());
            }

            public int GetHashCode(ObjectPoolBase opb)
            {
                // Hashing by GameObject name means prefabs with the same name share a hash bucket,
                // and Equals tells them apart.
                return opb.gameObject.name.GetHashCode();
            }
        }

        /// <summary>
        /// Stored by value in the dictionary, so every change to RefCount must be written back
        /// through the indexer, as ReferencePool and DereferencePool do.
        /// </summary>
        public struct RefCountedPool
        {
            public int RefCount;
            public ObjectPoolBase ObjectPool;
        }

        private Dictionary<ObjectPoolBase, RefCountedPool> _liveObjectPools = new Dictionary<ObjectPoolBase, RefCountedPool>(new ObjectPoolBaseNameComparer());

        [SerializeField] private CharacterVfxSO _characterVfxSo;

        public void ReferencePool(ObjectPoolBase objectPool)
        {
            if (objectPool == null)
            {
                Debug.LogError("[ObjectPoolManager] Unable to reference null object pool");
                return;
            }

            RefCountedPool refCountedPool;
            if (!_liveObjectPools.TryGetValue(objectPool, out refCountedPool))
            {
                // CreatePool stores the new instance with a count of 0; the increment below makes
                // the first reference count as 1.
                refCountedPool = CreatePool(objectPool);
            }

            refCountedPool.RefCount++;
            _liveObjectPools[objectPool] = refCountedPool;
        }

        public void DereferencePool(ObjectPoolBase objectPool)
        {
            if (objectPool != null && _liveObjectPools.TryGetValue(objectPool, out var refCountedPool))
            {
                if (--refCountedPool.RefCount == 0)
                {
                    // Unity's object check skips Destroy when the instance was already destroyed
                    // elsewhere, and the entry is removed either way.
                    if (refCountedPool.ObjectPool)
                    {
                        Destroy(refCountedPool.ObjectPool.gameObject);
                    }

                    _liveObjectPools.Remove(objectPool);
                }
                else
                {
                    _liveObjectPools[objectPool] = refCountedPool;
                }
            }
            else
            {
                // A null key, or a pool that was never referenced or was already released, ends
                // here, and nothing is changed.
                Debug.LogError("[ObjectPoolManager] Cannot dereference a pool that is not currently alive.");
            }
        }

        private RefCountedPool CreatePool(ObjectPoolBase objectPool)
        {
            // The prefab is cloned and parented to this manager's transform.
            var poolInstance = Instantiate(objectPool, CachedTransform);
            RefCountedPool refCountedPool = new RefCountedPool
            {
                RefCount = 0,
                ObjectPool = poolInstance
            };

            _liveObjectPools[objectPool] = refCountedPool;

            return refCountedPool;
        }

        public T GetPool<T>(T pool) where T : ObjectPoolBase
        {
            if (pool != null && _liveObjectPools.TryGetValue(pool, out var refCountedPool))
            {
                // If the live instance is not a T, null is returned without an error log.
                if (refCountedPool.ObjectPool is T derivedObjectPool) return derivedObjectPool;
            }
            else
            {
                Debug.LogError($"[ObjectPoolManager] No Pool Exists using the key: {pool}");
            }

            return null;
        }

        /// Utility wrapper for ParticleSystemPool.PlayOneShotAndReturn
        public void PlayOneShotAndReturn(ParticleSystemPool pool, Vector3 position, Quaternion rotation, LodLevel lod = LodLevel.Off)
        {
            PlayOneShotAndReturn(pool, position, rotation, null, false, false, lod);
        }

        public void PlayOneShotAndReturn(ParticleSystemPool pool, Vector3 position, Quaternion rotation, Transform parentForParticleLifetime, bool isPositionLocal = false, bool isRotationLocal = false, LodLevel lod = LodLevel.Off)
        {
            // On a standalone server, VFX are skipped unless server VFX are explicitly allowed.
            if (GameStateView.Instance.IsStandaloneServer && !FallGuyVFXController.AllowServerVfx)
            {
                return;
            }

            ParticleSystemPool localPool = GetPool(pool);
            if (localPool != null)
            {
                localPool.PlayOneShotAndReturn(position, rotation, parentForParticleLifetime, true, isPositionLocal, isRotationLocal, lod);
            }
        }

        public void CleanPreloadedVfxPools()
        {
            // Only pools listed as preloaded in the character VFX asset are cleaned, and missing
            // entries are skipped; the live reference-counted pools are not touched here.
            foreach (var vfxPoolData in _characterVfxSo.PreloadedVFX)
            {
                if(vfxPoolData.Pool)
                    vfxPoolData.Pool.CleanupPool();
            }
        }
    }
}
