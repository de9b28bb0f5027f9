/*
 * Reference-counting asset cache driven by requests. EnqueueRequest completes a request at once
 * when its asset is already loaded; otherwise it starts at most one load coroutine per asset and
 * parks the request in _pendingRequests until CheckCompletePendingRequests completes it. An asset
 * counts as loaded while it has a key in _assetReferences. Callers then register
 * LoadableReferences, and when an asset's list empties it joins _unusedAssets with a timestamp.
 * Update runs a periodic sweep that unloads those entries through the loader GetTargetAssetLoader
 * picks and drops their key, so a later request loads them afresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Time = UnityEngine.Time;
using Random = UnityEngine.Random;

namespace FG.Common.Loadables
{
    public class LoadableAssetManager : Singleton<LoadableAssetManager>
    {
        #region Data Items

        /// <summary>
        /// Assets with a load coroutine in flight; EnqueueRequest checks this list so that
        /// concurrent requests for one asset share a single load.
        /// </summary>
        internal readonly List<ILoadableAsset>           _loadingAssets   = new List<ILoadableAsset>(EstimatedWorseCase);
        internal readonly List<UnusedAsset>              _unusedAssets    = new List<UnusedAsset>(EstimatedWorseCase);
        /// <summary>
        /// A key being present means the asset is loaded; the value lists live references and may
        /// be empty, in which case the asset also sits in _unusedAssets waiting to be unloaded.
        /// </summary>
        internal readonly Dictionary<ILoadableAsset, List<LoadableReference>> _assetReferences 
                                                                         = new Dictionary<ILoadableAsset, List<LoadableReference>>(EstimatedWorseCase, new LoadableAssetEqualityComparer());
        /// <summary>
        /// Requests waiting for an asset load; their order is not kept, because removals swap the
        /// last element into the gap.
        /// </summary>
        internal readonly List<ILoadAssetRequest>        _pendingRequests = new List<ILoadAssetRequest>(EstimatedWorseCase);

        private readonly List<IAssetLoader> _fallbackAssetLoaders               = new List<IAssetLoader>();

        #endregion

        /// <summary>
        /// Initial capacity for the collections above, so that they rarely need to grow.
        /// </summary>
        private const int EstimatedWorseCase = 180;

        /// <summary>
        /// Seconds to wait before each load starts; if no pending request for the asset is left by
        /// then, the load is abandoned.
        /// </summary>
        public float AssetLoadDelay { get; set; } = 0f;

        public static float TimeToUnloadMainMenu = 30f;
        public static float TimeToUnloadPlaying = 300f;
        /// <summary>
        /// Seconds an asset may stay in _unusedAssets before the sweep unloads it. For example, an
        /// asset released at unscaled time 100 with 30 here is unloaded on the first check after
        /// time 130.
        /// </summary>
        public float UnusedAssetsMaxLifetime { get; private set; } = 30f;
        public float UnusedAssetsPeriodicCheck { get; set; } = 1f;

        private bool _drawDebugInfo = false;
        private float _nextPeriodicCheck;

        // Debug / Test.
        internal bool _pauseAsyncLoading;
        internal bool _emulateSlowHardDrive;

        private IAssetLoader _defaultAssetLoader;
        private LoadableAssetManagerOnGUIWindow _loadableAssetManagerOnGUIWindow;

        /// <summary>
        /// Addressables is tried first for every asset, and Resources is the only fallback
        /// registered here; GetTargetAssetLoader depends on this order.
        /// </summary>
        private void Awake()
        {
            _defaultAssetLoader = new AddressablesAssetLoader();
            _fallbackAssetLoaders.Add(new ResourceAssetLoader());
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.F7))
            {
                _drawDebugInfo = !_drawDebugInfo;
            }

            // Unscaled time keeps the sweep running while the time scale is zero; with the default
            // interval of 1 the checks run about once a second.
            if (Time.unscaledTime > _nextPeriodicCheck)
            {
                _nextPeriodicCheck = Time.unscaledTime + UnusedAssetsPeriodicCheck;

                CheckRemoveUnusedAssets();
                CheckCleanLeakedReferences();
            }
        }

        #region API

        /// <summary>
        /// Loads an asset synchronously and registers it the way an async load does, as loaded with
        /// no references and therefore unused. It then completes any requests already waiting for
        /// that asset.
        /// </summary>
        public void ForceLoadAssetImmediate(IAddressableLoadableAsset loadableAsset)
        {
            if (!loadableAsset.IsLoaded)
            {
                loadableAsset.LoadBlocking();
                
                if (!_assetReferences.ContainsKey(loadableAsset)) 
                    _assetReferences.Add(loadableAsset, new List<LoadableReference>());

                _unusedAssets.Add(new UnusedAsset(loadableAsset));
            }

            // This runs even when the asset was already loaded, so waiting requests are flushed in
            // either case.
            CheckCompletePendingRequests(loadableAsset);
        }

        public void SetUnusedAssetsMaxLifetime(float lifetime)
        {
            UnusedAssetsMaxLifetime = lifetime;

            DebugLog($"SetUnusedAssetsMaxLifetime: {lifetime}");
        }

        private void CheckCleanLeakedReferences()
        {
        }

        private void CheckRemoveUnusedAssets()
        {
            var now = Time.unscaledTime;
            for (int i = 0; i < _unusedAssets.Count; i++)
            {
                var unusedAsset = _unusedAssets[i];
                if (now > unusedAsset.LastTimeUsed + UnusedAssetsMaxLifetime || 
                    unusedAsset.Loadable is AddressableLoadableAsset)
                {
                    UnloadUnusedAsset(unusedAsset);
                    // The index steps back because unloading removes this entry and shifts the
                    // later entries down one place.
                    i--;
                }
            }
        }

        public void Init()
        {
        }

        /// <summary>
        /// Requests for an already loaded asset complete synchronously inside this call and are
        /// never queued. Any other request waits, and a load starts only if none is in flight.
        /// </summary>
        public void EnqueueRequest(ILoadAssetRequest request)
        {
            if (IsAssetLoaded(request.LoadableAsset))
            {
                request.Complete();
            }
            else
            {
                if (!_loadingAssets.Contains(request.LoadableAsset))
                {
                    LoadAssetAsync(request.LoadableAsset);
                }

                _pendingRequests.Add(request);
            }
        }

        /// <summary>
        /// Marks the request cancelled so its completion never runs, and removes it from the
        /// pending list; the asset load itself is not stopped here.
        /// </summary>
        public void CancelRequest(ILoadAssetRequest request)
        {
            request.Cancel();
            _pendingRequests.Remove(request);
        }

        /// <summary>
        /// Removes every pending request the predicate matches by swapping in the last element. For
        /// example, with [A,B,C] and B matching, C moves into B's slot and the list becomes [A,C];
        /// index 1 is then checked again, so C is still tested.
        /// </summary>
        public void CancelRequests(Predicate<ILoadAssetRequest> match)
        {
            for (int i = 0; i < _pendingRequests.Count; i++)
            {
                if (match(_pendingRequests[i]))
                {
                    // Swap the item at position 'i' with the last item in the collection.
                    if (i != _pendingRequests.Count - 1)
                    {
                        _pendingRequests[i] = _pendingRequests[_pendingRequests.Count - 1];
                    }
                    
                    _pendingRequests.RemoveAt(_pendingRequests.Count - 1);

                    // Item at position 'i' was swapped, continue from this same index on the next loop.
                    i--;
                }
            }
        }

        /// <summary>
        /// An asset counts as loaded from the end of its load until it is unloaded, however many
        /// references it holds.
        /// </summary>
        public bool IsAssetLoaded(ILoadableAsset loadable)
        {
            return _assetReferences.ContainsKey(loadable);
        }

        /// <summary>
        /// Entry in the list of assets waiting to be unloaded. LastTimeUsed is stamped with
        /// unscaled time when the entry is made, which is when the last reference was released or
        /// the load finished.
        /// </summary>
        public struct UnusedAsset
        {
            public ILoadableAsset Loadable { get; private set; }
            public float LastTimeUsed { get; private set; }

            public UnusedAsset(ILoadableAsset loadable)
            {
                Loadable = loadable;
                LastTimeUsed = Time.unscaledTime;
            }
        }
        #endregion

        #region Loading

        private void LoadAssetAsync(ILoadableAsset loadable)
        {
            DebugLog("Loading: " + loadable.Name);
            
            _loadingAssets.Add(loadable);
            StartCoroutine(LoadAssetAsyncRoutine(loadable));
        }

        /// <summary>
        /// Per-asset load pipeline: pick a loader, wait the optional delay and maybe abandon, pass
        /// the debug pause and slow-disk emulation, load, then record the asset and complete its
        /// waiting requests.
        /// </summary>
        private IEnumerator LoadAssetAsyncRoutine(ILoadableAsset loadable)
        {
            IAssetLoader assetLoader = GetTargetAssetLoader(loadable);

            if (assetLoader == null)
            {
                yield break;
            }

            if (AssetLoadDelay > 0f)
            {
                yield return CoroutineUtils.WaitForSeconds.Get(AssetLoadDelay);
                // Requests may have been cancelled during the delay. With none left, the asset
                // leaves _loadingAssets so that a later request starts a fresh load.
                if (!HasAPendingRequestWaitingFor(loadable))
                {
                    DebugLog("Cancel request as there is no pending request using this...");
                    _loadingAssets.Remove(loadable);
                    yield break;
                }
            }

            // Debug switch that holds every load coroutine here, one frame at a time, until it is
            // cleared.
            while (_pauseAsyncLoading)
            {
                yield return null;
            }

            if (_emulateSlowHardDrive)
            {
                // Debug switch that adds a random wait of 1 to 5 seconds to each load.
                yield return CoroutineUtils.WaitForSeconds.Get(Random.Range(1f, 5f));
            }

                var sw = new Stopwatch();
                sw.Start();
            yield return assetLoader.LoadAsync(loadable);
                sw.Stop();
                DebugLog($"Loaded: {loadable.Name} -> {sw.Elapsed}");
                
                _loadingAssets.Remove(loadable);
                // The asset is registered with an empty reference list and also marked unused, so
                // a loaded asset that nobody references is eventually unloaded by the sweep.
                _assetReferences.Add(loadable, new List<LoadableReference>());
                _unusedAssets.Add(new UnusedAsset(loadable));
                
                CheckCompletePendingRequests(loadable);
        }

        private bool HasAPendingRequestWaitingFor(ILoadableAsset loadableAsset)
        {
            for (int i = 0; i < _pendingRequests.Count; i++)
            {
                if (_pendingRequests[i].LoadableAsset == loadableAsset) return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first loader whose CanHandleAsset accepts the asset, checking the default
        /// loader and then the fallbacks in the order they were added. Returns null when no loader
        /// accepts it.
        /// </summary>
        private IAssetLoader GetTargetAssetLoader(ILoadableAsset loadableAsset)
        {
            if (_defaultAssetLoader.CanHandleAsset(loadableAsset))
            {
                return _defaultAssetLoader;
            }
            else
            {
                foreach (var assetLoader in _fallbackAssetLoaders)
                {
                    if (assetLoader.CanHandleAsset(loadableAsset))
                    {
                        return assetLoader;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Completes and removes every pending request for the asset. Matching uses Equals, so
        /// distinct asset objects that compare equal count as the same asset.
        /// </summary>
        private void CheckCompletePendingRequests(ILoadableAsset loadableAsset)
        {
            for (int i = 0; i < _pendingRequests.Count; i++)
            {
                if (_pendingRequests[i].LoadableAsset.Equals(loadableAsset))
                {
                    _pendingRequests[i].Complete();

                    // Swap the item at position 'i' with the last item in the collection.
                    if (i != _pendingRequests.Count - 1)
                    {
                        _pendingRequests[i] = _pendingRequests[_pendingRequests.Count - 1];
                    }
                    
                    
                    _pendingRequests.RemoveAt(_pendingRequests.Count - 1);


                    // Item at position 'i' was swapped, continue from this same index on the next loop.
                    i--;
                }
            }
        }
        #endregion

        #region Unloading

        /// <summary>
        /// The entry is found by struct value equality, which compares both the asset and its
        /// timestamp.
        /// </summary>
        private void UnloadUnusedAsset(UnusedAsset unusedAsset)
        {
            var unusedAssetIndex = _unusedAssets.IndexOf(unusedAsset);

            UnloadUnusedAssetAt(unusedAssetIndex);
        }

        private void UnloadUnusedAssetAt(int unusedAssetIndex)
        {
            var unusedAsset = _unusedAssets[unusedAssetIndex];
            UnloadAssetInternal(unusedAsset);
            // Unloading also removes the asset's key, so IsAssetLoaded becomes false for it.
            _unusedAssets.RemoveAt(unusedAssetIndex);
        }

        private void UnloadAssetInternal(UnusedAsset unusedAsset)
        {
            DebugLog("Unload: " + unusedAsset.Loadable.Name);
            IAssetLoader assetLoader = GetTargetAssetLoader(unusedAsset.Loadable);
            if (assetLoader != null)
            {
                assetLoader.Unload(unusedAsset.Loadable);
            }

            _assetReferences.Remove(unusedAsset.Loadable);
        }
        #endregion

        #region References

        /// <summary>
        /// The asset must already be loaded, because the dictionary indexer throws
        /// KeyNotFoundException for a missing key. Taking the first reference lifts the asset out
        /// of _unusedAssets so the sweep cannot unload it while it is in use.
        /// </summary>
        public void AddLoadableReference(LoadableReference reference)
        {
            var refs = _assetReferences[reference.Asset];
            if (refs.Count == 0)
            {
                var unusedIndex = _unusedAssets.FindIndex(x => x.Loadable.Equals(reference.Asset));
                if (unusedIndex != -1)
                {
                    _unusedAssets.RemoveAt(unusedIndex);
                }
            }
            refs.Add(reference);
        }

        /// <summary>
        /// Overload for nullable fields: it releases the reference and clears the caller's variable
        /// so the reference cannot be released twice; it does nothing for null.
        /// </summary>
        public void RemoveLoadableReference(ref LoadableReference? reference)
        {
            if (reference != null)
            {
                RemoveLoadableReference(reference.Value);
                reference = null;
            }
        }

        /// <summary>
        /// Removes one matching reference. When the count reaches zero, the asset becomes an unload
        /// candidate timed from now.
        /// </summary>
        public void RemoveLoadableReference(LoadableReference reference)
        {
            if (_assetReferences.TryGetValue(reference.Asset, out var refs))
            {
                refs.Remove(reference);
                if (refs.Count == 0)
                {
                    // Add to unused assets list that should be deleted if not used in time.
                    _unusedAssets.Add(new UnusedAsset(reference.Asset));
                }
            }
            else
            {
                LogError("RemoveLoadableReference Tried to unregister an asset that was not in the reference dict!");
            }
        }
        #endregion

        /// <summary>
        /// Unloads every unused asset at once, ignoring their lifetimes, then asks Unity to free
        /// unreferenced resources and returns that operation so callers can wait on it.
        /// </summary>
        public AsyncOperation UnloadUnusedAssets()
        {
            while (_unusedAssets.Count > 0)
            {
                UnloadUnusedAssetAt(0);
            }

            DebugLog("Resources.UnloadUnusedAssets");
            return Resources.UnloadUnusedAssets();
        }

        #region Debug

        /// <summary>
        /// Calls to this method, including the building of their arguments, are removed from builds
        /// without the DEBUG symbol; LogError below is always kept.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugLog(object message, UnityEngine.Object context=null)
        {
            Debug.Log(string.Format("[Loadables] {0}", message), context);
        }

        private void LogError(object message, UnityEngine.Object context=null)
        {
            Debug.LogError(string.Format("[Loadables] {0}", message), context);
        }

        /// <summary>
        /// The window is created the first time F7 turns the overlay on and is reused after that.
        /// </summary>
        private void OnGUI()
        {
            if (_drawDebugInfo)
            {
                if (_loadableAssetManagerOnGUIWindow == null)
                {
                    _loadableAssetManagerOnGUIWindow = new LoadableAssetManagerOnGUIWindow(this);
                }
                
                _loadableAssetManagerOnGUIWindow.OnGUI();
            }
        }

        internal void Debug_ForceUnloadUnusedAssets()
        {
            UnloadUnusedAssets();
        }
        #endregion

        #region LiveOps support
        
        /// <summary>
        /// Return all requests that are associated with the specified owner.
        /// </summary>
        public IEnumerable<ILoadAssetRequest> GetRequestsOwnedBy(UnityEngine.Object owner)
        {
            // Lazy iterator over the live pending list. If a request is completed or cancelled
            // while the caller is still enumerating, the List enumerator throws
            // InvalidOperationException, so copy the results first when that can happen.
            foreach (var request in _pendingRequests)
            {
                if (request.Owner != owner)
                    continue;

                yield return request;
            }
        }
        
        #endregion
    }
}
