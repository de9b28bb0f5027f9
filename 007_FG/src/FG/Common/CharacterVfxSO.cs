/*
 * Loads and releases character visual effects in three independent sets: common prefabs with
 * preloaded pools, per-scene pools, and the server pool prefab. Each Load coroutine must finish
 * before the matching prefab property or pool is used, and each Unload method releases only what
 * its Load recorded. Pool loads are queued on LoadableAssetManager, and their callbacks register a
 * LoadableReference in one of two lists. Prefab loads go through AddressableAssetManager and
 * assign the loaded object to a public property. Pool components are collected by reflection and
 * cached per instance in a static dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using FG.Common.Loadables;
using Rennelor.Pooling;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace FG.Common
{
    [CreateAssetMenu(fileName = "CharacterVFX", menuName = "Fall Guys/Character VFX", order = 1)]
    public class CharacterVfxSO : ScriptableObject
    {
        [SerializeField] [Header("VFX Game Object Asset References")] private AssetReferenceGameObject
            _nameAbovePlayerHeadPrefab = null;

        [SerializeField] private AssetReferenceGameObject _uiPlayerNamePrefab = null;
        [SerializeField] [Tooltip("Optional")] private AssetReferenceGameObject _objectiveAchievedPrefab = null;
        [SerializeField] private AssetReferenceGameObject _playerEliminatedPrefab = null;
        [SerializeField] [Tooltip("Optional")] private AssetReferenceGameObject _vfxCharacterTracker = null;
        [SerializeField] private AssetReferenceGameObject _speedArchVfxPrefab = null;
        [SerializeField] private AssetReferenceGameObject _speedBoostVfxPrefab = null;
        [SerializeField] private AssetReferenceGameObject _serverVFXPoolPrefab = null;

        /// <summary>
        /// These properties stay null until LoadVfxPrefab assigns them. The Unload methods test
        /// them to decide whether the matching asset reference needs releasing.
        /// </summary>
        public GameObject NameAbovePlayerHeadPrefab { get; private set; } = null;
        public GameObject UIPlayerNamePrefab { get; private set; } = null;
        public GameObject ObjectiveAchievedPrefab { get; private set; } = null;
        public GameObject PlayerEliminatedPrefab { get; private set; } = null;
        public GameObject VFXCharacterTrackerPrefab { get; private set; } = null;
        public GameObject SpeedArchVFXPrefab { get; private set; } = null;
        public GameObject SpeedBoostVFXPrefab { get; private set; } = null;
        public GameObject ServerVFXPoolPrefab { get; private set; } = null;

        /// <summary>
        /// Neither generated list is read by GetAllPoolReferences. It collects only fields whose
        /// type is exactly VfxPoolData, so these lists are skipped.
        /// </summary>
        [ReadOnly] [Header("Generated Fields")] [SerializeField] private List<SceneVfxRequirements> _sceneVfxRequirements = null;
        [ReadOnly] [SerializeField] private List<VfxPoolData> _preloadVfxList = null;

        public List<VfxPoolData> PreloadedVFX => _preloadVfxList;

        [Serializable]
        public struct SceneVfxRequirements
        {
            public string sceneName;
            public List<VfxPoolData> vfxData;

            public SceneVfxRequirements(string sceneName, List<VfxPoolData> vfxData)
            {
                this.sceneName = sceneName;
                this.vfxData = vfxData;
            }
        }

        [Header("VFX Object Pools")] 
        public VfxPoolData TailGrabbedVFXPoolData;
        public VfxPoolData TailTagCostumeChangeVFXPoolData;
        public VfxPoolData JumpVFXPoolData;
        public VfxPoolData GrabBreakBuildUpVFXPoolData;
        public VfxPoolData GrabBreakEndVFXPoolData;
        public VfxPoolData GrabLockVFXPoolData;
        public VfxPoolData MantleGrabBreakBuildupVFXPoolData;
        public VfxPoolData MantleGrabBreakVFXPoolData;
        public VfxPoolData QualificationSuccessVFXPoolData;
        public VfxPoolData CheckpointVFXPoolData;
        public VfxPoolData DespawnVFXPoolData;
        public VfxPoolData TeleportVFXPoolData;
        public VfxPoolData LocalPlayerQualifiedVFXPoolData;
        public VfxPoolData ScoreZoneTrailVFXPoolData;
        
        [Header("Impacts - VFX Pools")]
        public VfxPoolData ImpactSmallVFXPoolData;
        public VfxPoolData ImpactMediumVFXPoolData;
        public VfxPoolData ImpactLargeVFXPoolData;
        [Space]
        public VfxPoolData ImpactBouncyVFXPoolData;
        public VfxPoolData TinyImpactBounceSurfaceVFXData;
        public VfxPoolData SmallImpactBounceSurfaceVFXPoolData;
        public VfxPoolData LargeImpactBounceSurfaceVFXPoolData;
        public VfxPoolData ImpactInvisibleWallVFXPoolData;
        
        public VfxPoolData InfectedVFXPoolData;
        
        public VfxPoolData RollingBallMomentumVFXPoolData;
        public VfxPoolData RollingBallSpawnVFXPoolData;

        /// <summary>
        /// References registered by LoadCommonVfxPools are kept apart from those registered by
        /// LoadVfxAssetForScene, so UnloadSceneVfxPools can drop scene pools while the common pools
        /// stay loaded.
        /// </summary>
        private readonly List<LoadableReference> _loadableReferences = new List<LoadableReference>();
        private readonly List<LoadableReference> _sceneVfxReferences = new List<LoadableReference>();

        /// <summary>
        /// The cache is keyed by instance and filled once per instance. Later changes to the
        /// VfxPoolData fields are not reflected in the cached list.
        /// </summary>
        private static Dictionary<CharacterVfxSO,List<ParticleSystemPool>> _allPoolReferencesCached = new Dictionary<CharacterVfxSO, List<ParticleSystemPool>>();

        public IEnumerator LoadCommonVfxPools()
        {
            // These pool requests are only queued and are not waited on. The coroutine completes
            // once the seven prefab routines finish, even if some pools are still loading.
            foreach (var poolData in _preloadVfxList)
            {
                if (poolData == null)
                    continue;

                var request = new GenericLoadAssetRequest(this, poolData, OnVfxPoolLoadSuccess);

                // The local function captures this iteration's poolData, so each callback
                // registers the pool it was requested for.
                void OnVfxPoolLoadSuccess(ILoadableAsset x)
                {
                    var reference = new LoadableReference(this, poolData);
                    LoadableAssetManager.Instance.AddLoadableReference(reference);
                    _loadableReferences.Add(reference);
                }
                
                LoadableAssetManager.Instance.EnqueueRequest(request);
            }
            
            var parallelRoutines = FreeList.Instance.GetList<IEnumerator>(7); // 7 prefabs
            
            // The server pool prefab is not loaded here. LoadServerVfxPool loads it separately.
            parallelRoutines.Add(LoadVfxPrefab(_nameAbovePlayerHeadPrefab, (x) => NameAbovePlayerHeadPrefab = x));
            parallelRoutines.Add(LoadVfxPrefab(_uiPlayerNamePrefab, (x) => UIPlayerNamePrefab = x));
            parallelRoutines.Add(LoadVfxPrefab(_objectiveAchievedPrefab, (x) => ObjectiveAchievedPrefab = x));
            parallelRoutines.Add(LoadVfxPrefab(_playerEliminatedPrefab, (x) => PlayerEliminatedPrefab = x));
            parallelRoutines.Add(LoadVfxPrefab(_vfxCharacterTracker, (x) => VFXCharacterTrackerPrefab = x));
            parallelRoutines.Add(LoadVfxPrefab(_speedArchVfxPrefab, (x) => SpeedArchVFXPrefab = x));
            parallelRoutines.Add(LoadVfxPrefab(_speedBoostVfxPrefab, (x) => SpeedBoostVFXPrefab = x));

            yield return new WaitForAll(parallelRoutines);
        }
        
        public void UnloadCommonVfxPools()
        {
            // Without an AddressableAssetManager the method returns at once, so
            // _loadableReferences is neither removed nor cleared.
            if (!AddressableAssetManager.HasInstance)
                return;

            if (NameAbovePlayerHeadPrefab != null)
                AddressableAssetManager.Instance.Release(_nameAbovePlayerHeadPrefab);
            
            if (UIPlayerNamePrefab != null)
                AddressableAssetManager.Instance.Release(_uiPlayerNamePrefab);
            
            if (ObjectiveAchievedPrefab != null)
                AddressableAssetManager.Instance.Release(_objectiveAchievedPrefab);
            
            if (PlayerEliminatedPrefab != null)
                AddressableAssetManager.Instance.Release(_playerEliminatedPrefab);
            
            if (VFXCharacterTrackerPrefab != null)
                AddressableAssetManager.Instance.Release(_vfxCharacterTracker);
            
            if (SpeedArchVFXPrefab != null)
                AddressableAssetManager.Instance.Release(_speedArchVfxPrefab);
            
            if (SpeedBoostVFXPrefab != null)
                AddressableAssetManager.Instance.Release(_speedBoostVfxPrefab);

            if (LoadableAssetManager.HasInstance)
            {
                foreach (var loadableReference in _loadableReferences)
                {
                    LoadableAssetManager.Instance.RemoveLoadableReference(loadableReference);
                }
                    
            }

            _loadableReferences.Clear();
        }

        public IEnumerator LoadVfxAssetForScene(string sceneName)
        {
            if (_sceneVfxRequirements == null)
            {
                yield break;
            }
            
            // Find returns a default struct when no scene name matches. Its vfxData is null, so an
            // unknown scene ends the coroutine here.
            var vfxPoolDatas = _sceneVfxRequirements.Find(x => x.sceneName == sceneName).vfxData;
            if (vfxPoolDatas == null)
            {
                yield break;
            }

            // Each callback increments completedRequests. The loop below yields one frame at a
            // time until every queued request has called back. For example, three non-null entries
            // give initiatedRequests 3, and the coroutine resumes on the first frame that
            // completedRequests reaches 3.
            int initiatedRequests = 0;
            int completedRequests = 0;
            foreach (var poolData in vfxPoolDatas)
            {
                if (poolData == null)
                {
                    continue;
                }
                
                var request = new GenericLoadAssetRequest(this, poolData, OnPoolDataLoaded);

                void OnPoolDataLoaded(ILoadableAsset asset)
                {
                    var reference = new LoadableReference(this, poolData);
                    LoadableAssetManager.Instance.AddLoadableReference(reference);
                    _sceneVfxReferences.Add(reference);

                    ++completedRequests;
                }
                
                LoadableAssetManager.Instance.EnqueueRequest(request);
                ++initiatedRequests;
            }

            while (completedRequests < initiatedRequests)
            {
                yield return null;
            }
        }
        
        public void UnloadSceneVfxPools()
        {
            foreach (var loadableReference in _sceneVfxReferences)
            {
                LoadableAssetManager.Instance.RemoveLoadableReference(loadableReference);
            }
            
            _sceneVfxReferences.Clear();
        }
        
        public IEnumerator LoadServerVfxPool()
        {
            yield return LoadVfxPrefab(_serverVFXPoolPrefab, (x) => ServerVFXPoolPrefab = x);
        }
        
        /// <summary>
        /// Releases only if LoadServerVfxPool assigned a prefab, so calling this before a load does
        /// nothing.
        /// </summary>
        public void UnloadServerVfxPool()
        {
            if (ServerVFXPoolPrefab != null)
                AddressableAssetManager.Instance.Release(_serverVFXPoolPrefab);
        }

        /// <summary>
        /// Only the name-above-head and UI name references are required. The other prefab
        /// references and all pool data are not checked.
        /// </summary>
        public bool AllDataPresent()
        {
            if (!_nameAbovePlayerHeadPrefab.RuntimeKeyIsValid())
                return false;

            if (!_uiPlayerNamePrefab.RuntimeKeyIsValid())
                return false;

            return true;
        }

        public List<ParticleSystemPool> GetAllPoolReferences()
        {
            if (!_allPoolReferencesCached.TryGetValue(this, out List<ParticleSystemPool> particleSystemPools))
            {
                particleSystemPools = new List<ParticleSystemPool>();
                // Instance fields of the runtime type are scanned, both public and private. Every
                // non-null field declared exactly as VfxPoolData adds its Pool to the list.
                FieldInfo[] fieldInfo = this.GetType()
                    .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
                               System.Reflection.BindingFlags.Instance);
                foreach (FieldInfo fieldInfo1 in fieldInfo)
                {
                    if (fieldInfo1.FieldType == typeof(VfxPoolData))
                    {
                        var poolData = fieldInfo1.GetValue(this) as VfxPoolData;
                        if (poolData != null)
                        {
                            particleSystemPools.Add(poolData.Pool);
                        }
                    }
                }
                _allPoolReferencesCached.Add(this,particleSystemPools);
            }
            return particleSystemPools;
        }

        private ServerParticleSystemPool _serverPoolInstance;
        public ObjectPoolBase GetServerVFXPool()
        {
            // Unity's null comparison also treats a destroyed instance as null, so a new instance
            // is created. ServerVFXPoolPrefab must already be set by LoadServerVfxPool.
            if (_serverPoolInstance == null)
            {
                _serverPoolInstance = Instantiate(ServerVFXPoolPrefab).GetComponent<ServerParticleSystemPool>();
            }

            return _serverPoolInstance;
        }

        private IEnumerator LoadVfxPrefab(AssetReferenceGameObject assetReference, Action<GameObject> assignment)
        {
            // If the asset is already loaded, the assignment runs without yielding, so the routine
            // finishes in the same frame.
            if (!AddressableAssetManager.Instance.TryGetLoadedAsset(assetReference, out GameObject loaded))
            {
                yield return AddressableAssetManager.Instance.LoadAssetAsync<GameObject>(assetReference,
                    (loadedGameObject) => { loaded = loadedGameObject; });
            }

            assignment?.Invoke(loaded);
        }
    }
}
