/*
 * Loads Addressables assets by AssetReference or by address, keeps a reference-counted cache of
 * the loaded objects, and hands them back to Addressables after a short delay. Each coroutine
 * loader and each blocking loader records a successful load through UpdateLoadedAssets.
 * TryGetLoadedAsset reads that same cache, so later lookups get the object stored at the first
 * load. Release lowers the count for a key and drops the entry at zero. It also starts a coroutine
 * on this component that releases the object to Addressables two seconds later. Instantiation goes
 * straight to Addressables and is not tracked in the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Benchmarking;
using Rennelor.Pooling;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace FG.Common.Loadables
{
    public class AddressableAssetManager : Singleton<AddressableAssetManager> 
    {
        /// <summary>
        /// Seconds of real time between a Release call and the Addressables release; real time
        /// keeps the wait independent of Time.timeScale.
        /// </summary>
        private const float ReleaseDelay = 2f;
        /// <summary>
        /// Keyed by AssetGUID for reference loads and by the address string for name loads, so one
        /// asset loaded both ways gets two separate entries with separate counts.
        /// </summary>
        private Dictionary<string, LoadedAsset> _loadedAssets = new Dictionary<string, LoadedAsset>();
        
        /// <summary>
        /// Certain assets, such as sprites, will be refreshed (new instance and new hashcode) each time they are requested from AssetReference
        /// As such, loaded assets are cached in a dictionary and requests for the asset from AssetReferences will be checked against this cache
        /// </summary>
        public struct LoadedAsset
        {
            public UnityEngine.Object Asset { get; private set; }
            /// <summary>
            /// Number of successful loads of this key not yet matched by a Release.
            /// </summary>
            public uint RefCount { get; private set; }

            /// <summary>
            /// LoadedAsset is a struct, so these change only the copy they are called on; callers
            /// must store that copy back into the dictionary.
            /// </summary>
            public void IncrementCount() => RefCount++;
            public void DecrementCount() => RefCount--;

            public LoadedAsset(UnityEngine.Object asset)
            {
                Asset = asset;
                // Starts at 1 because an entry is only created by a successful load.
                RefCount = 1;
            }
        }
        
        /// <summary>
        /// Reads the cache without touching the count. Returns false for a null or invalid
        /// reference, for a key never loaded or already fully released, or when the cached object
        /// is not a T.
        /// </summary>
        public bool TryGetLoadedAsset<T>(AssetReference assetReference, out T loadedAsset) where T : UnityEngine.Object
        {
            loadedAsset = default;
            
            if (assetReference == null || !assetReference.RuntimeKeyIsValid()) return false;
         
            if (_loadedAssets.TryGetValue(assetReference.AssetGUID, out LoadedAsset cachedAsset))
            {
                loadedAsset = cachedAsset.Asset as T;
            }

            return loadedAsset != null;
        }

        #region LoadAssetAsync

        public IEnumerator LoadAssetAsync<T>(IEnumerable<AssetReference> references, System.Action<T> assignment)
            where T : UnityEngine.Object
        {
            // Pooled list; 16 is only a starting capacity, and the list grows for longer
            // sequences.
            List<IEnumerator> tempParallelCoroutines = FreeList.Instance.GetList<IEnumerator>(16);
            foreach (AssetReference assetReference in references)
            {
                // Calling an iterator method only builds the coroutine; the loads start when
                // WaitForAll, given this component, runs them.
                IEnumerator coroutine = LoadAssetAsync(assetReference, assignment);
                tempParallelCoroutines.Add(coroutine);
            }

            yield return new WaitForAll(this, tempParallelCoroutines);
            // The list goes back to the pool only once the WaitForAll yield has completed.
            FreeList.Instance.Return(tempParallelCoroutines);
        }

        public IEnumerator LoadAssetAsync<T>(AssetReference assetReference, System.Action<T> assignment)
            where T : UnityEngine.Object
        {
            // An invalid reference ends the coroutine at once without calling assignment.
            if (assetReference == null || !assetReference.RuntimeKeyIsValid()) yield break;
            
            RuntimeProfiler.Begin<Load>(assetReference.AssetGUID);

            AsyncOperationHandle<T> request = Addressables.LoadAssetAsync<T>(assetReference);
            yield return request;
            
            RuntimeProfiler.End<Load>(assetReference.AssetGUID, FormatAssetNameForLogging(request.Result));

            // On success the cache count is raised before the caller sees the object. On Failed
            // the caller gets null, and any other status calls nothing.
            if (request.Status == AsyncOperationStatus.Succeeded)
            {
                UpdateLoadedAssets(assetReference.AssetGUID, request.Result);
                assignment?.Invoke(request.Result);
            }
            else if (request.Status == AsyncOperationStatus.Failed)
            {
                assignment?.Invoke(null);
            }

            // Every status other than Succeeded is reported, so a Failed load both calls
            // assignment with null and sends a report.
            if (request.Status != AsyncOperationStatus.Succeeded)
            {
                FGReporting.SendReportForAddressablesFailedToLoad(assetReference.AssetGUID, request.Status);
            }
        }

        private string FormatAssetNameForLogging(UnityEngine.Object obj)
        {
            // Gives profiler labels such as "<Sprite> Icon", or null when there is no object.
            return obj != null ? $"<{obj.GetType().Name}> {obj.name}" : null;
        }

        /// <summary>
        /// Name-based load. Unlike the reference overload it sends no failure report, and its cache
        /// key is the address string itself.
        /// </summary>
        public IEnumerator LoadAssetAsync<T>(string assetName, System.Action<T> assignment)
            where T : UnityEngine.Object
        {
            if (String.IsNullOrWhiteSpace(assetName)) yield break;
            
            RuntimeProfiler.Begin<Load>(assetName);
            
            //Try load the resource location first, as Addressables doesn't return null on a failed load.
            AsyncOperationHandle<IList<IResourceLocation>> resourceLocationRequest = Addressables.LoadResourceLocationsAsync(assetName);
            yield return resourceLocationRequest;
            
            RuntimeProfiler.End<Load>(assetName);
            
            // Zero locations means the address is unknown, so the coroutine stops with a log and
            // never calls assignment.
            if (resourceLocationRequest.Result.Count == 0)
            {
                GDbg.DebugLogError("[Addressables] Failed to find an addressable with the name '" + assetName + "'");
                yield break;
            }
            
            // Starts as a default handle so the variable is assigned before the try block.
            AsyncOperationHandle<T> request = new AsyncOperationHandle<T>();
            try
            {
                // LoadAssetAsync can throw InvalidKeyException at call time, before any handle
                // exists, which is why the call sits inside a try.
                request = Addressables.LoadAssetAsync<T>(assetName);
            }
            catch (InvalidKeyException)
            {
                // The location handle only served to check the address, so it is released before
                // leaving; the success and Failed branches below do the same.
                Addressables.Release(resourceLocationRequest);
                GDbg.DebugLogError("[Addressables] Failed to find an addressable with the name '" + assetName + "'");
                yield break;
            }
            
            yield return request;
            
            // Same status handling as the reference overload: success caches and assigns, Failed
            // assigns null, and any other status calls nothing.
            if (request.Status == AsyncOperationStatus.Succeeded)
            {
                Addressables.Release(resourceLocationRequest);
                
                UpdateLoadedAssets(assetName, request.Result);
                assignment?.Invoke(request.Result);
            }
            else if (request.Status == AsyncOperationStatus.Failed)
            {
                Addressables.Release(resourceLocationRequest);
                assignment?.Invoke(null);
            }
        }

        #endregion

        #region InstantiateAsync
        
        /// <summary>
        /// Instantiates each reference through the single-reference overload and waits for all of
        /// them together; the same onInstantiate receives every instance.
        /// </summary>
        public IEnumerator InstantiateAsync(IEnumerable<AssetReference> references, Action<GameObject> onInstantiate = null)
        {
            List<IEnumerator> tempParallelCoroutines = FreeList.Instance.GetList<IEnumerator>(16);
            foreach (AssetReference assetReference in references)
            {
                IEnumerator coroutine = InstantiateAsync(assetReference, onInstantiate);
                tempParallelCoroutines.Add(coroutine);
            }

            yield return new WaitForAll(this, tempParallelCoroutines);
            FreeList.Instance.Return(tempParallelCoroutines);
        }
        
        public IEnumerator InstantiateAsync(AssetReference reference, Action<GameObject> onInstantiate = null)
        {
            // Profiler label: the runtime key when it is valid, otherwise a fresh random GUID so
            // the Begin and End calls still share one id.
            string assetId = reference.RuntimeKeyIsValid() ? (string)reference.RuntimeKey : Guid.NewGuid().ToString();

            AsyncOperationHandle<GameObject> operation = default;

            try
            {
                RuntimeProfiler.Begin<Instantiate>(assetId);
                // Null parent and false for instantiateInWorldSpace. The instance is not added to
                // the load cache, so Release in this class does not cover it.
                operation = reference.InstantiateAsync(null, false);
            }
            catch (InvalidKeyException)
            {
                RuntimeProfiler.End<Instantiate>(reference.AssetGUID);
                
                GDbg.DebugLogError($"[Addressables] Failed to find an addressable with key: '{reference.RuntimeKey}'");
                yield break;
            }

            // give way to the Async operation
            yield return operation;
            
            // Chooses the profiler label: the instance name when there is one, otherwise
            // "UnknownAsset:" followed by the id.
            if (operation.Status == AsyncOperationStatus.Succeeded 
                && operation.Result != null
                && !string.IsNullOrEmpty(operation.Result.name))
            {
                RuntimeProfiler.End<Instantiate>(assetId, operation.Result.name);
            }
            else
            {
                RuntimeProfiler.End<Instantiate>(assetId, "UnknownAsset:" + assetId);
            }
            
            if (operation.Status == AsyncOperationStatus.Succeeded)
            {
                onInstantiate?.Invoke(operation.Result);
            }
            else if (operation.Status == AsyncOperationStatus.Failed)
            {
                onInstantiate?.Invoke(null);
            }
        }
        
        #endregion
        
        #region LoadAsset

        /// <summary>
        /// Blocking reference load: WaitForCompletion stalls the calling thread until the asset is
        /// ready, then the asset is cached and returned. A failure returns null and sends no
        /// report.
        /// </summary>
        public T LoadAsset<T>(AssetReference assetReference) where T : UnityEngine.Object
        {
            if (assetReference == null || !assetReference.RuntimeKeyIsValid()) return default;
            
            RuntimeProfiler.Begin<Load>(assetReference.AssetGUID);

            AsyncOperationHandle<T> request = Addressables.LoadAssetAsync<T>(assetReference);
            request.WaitForCompletion();
            
            RuntimeProfiler.End<Load>(assetReference.AssetGUID, FormatAssetNameForLogging(request.Result));

            if (request.Status == AsyncOperationStatus.Succeeded)
            {
                UpdateLoadedAssets(assetReference.AssetGUID, request.Result);
                return request.Result;
            }

            return default;
        }
        
        /// <summary>
        /// Blocking name load. An unknown address is caught as InvalidKeyException and returns
        /// null, and a successful load is cached under the name.
        /// </summary>
        public T LoadAsset<T>(string assetName) where T : UnityEngine.Object
        {
            if (String.IsNullOrWhiteSpace(assetName)) return default;
            
            RuntimeProfiler.Begin<Load>(assetName);
            
            AsyncOperationHandle<T> request;
            try
            {
                request = Addressables.LoadAssetAsync<T>(assetName);
                //This will load the asset immediately
                request.WaitForCompletion();
            }
            catch (InvalidKeyException)
            {
                GDbg.DebugLogError("[Addressables] Failed to find an addressable with the name '" + assetName + "'");
                return default;
            }
            RuntimeProfiler.End<Load>(assetName);
            
            if (request.Status == AsyncOperationStatus.Succeeded)
            {
                UpdateLoadedAssets(assetName, request.Result);
                return request.Result;
            }

            return default;
        }

        #endregion
        
        #region Release

        /// <summary>
        /// Maps a reference to its AssetGUID, the key its loads were cached under; null or invalid
        /// references do nothing.
        /// </summary>
        public void Release(AssetReference assetReference)
        {
            if (assetReference == null || !assetReference.RuntimeKeyIsValid()) return;
            Release(assetReference.AssetGUID);
        }

        /// <summary>
        /// Must be given the key the load used, the GUID for reference loads and the address for
        /// name loads; an unknown key does nothing.
        /// </summary>
        public void Release(string guidOrName)
        {
            if (String.IsNullOrWhiteSpace(guidOrName)) return;
            
            if (_loadedAssets.TryGetValue(guidOrName, out LoadedAsset asset))
            {
                asset.DecrementCount();
                // Writes back the struct copy; without this line the count stored in the
                // dictionary would never change.
                _loadedAssets[guidOrName] = asset;
                
                // Each matched call schedules one delayed Addressables release, pairing with the
                // one Addressables load behind each count. Example: two loads give a count of 2.
                // The first Release leaves 1 and the entry stays. The second reaches 0 and removes
                // it. Two seconds after each call, one release follows.
                StartCoroutine(ReleaseAfterDelay(asset.Asset));
                
                if (asset.RefCount == 0)
                {
                    // Once the entry is removed, TryGetLoadedAsset reports the asset as not loaded
                    // even while its Addressables release is still pending.
                    _loadedAssets.Remove(guidOrName);
                    
                    if (asset.RefCount < 0)
                    {
                        GDbg.DebugLogError("[Addressables] RefCount < 0!");
                    }
                }
            }
        }

        private IEnumerator ReleaseAfterDelay(UnityEngine.Object asset)
        {
            // Adding a delay to release helps to avoid release-and-instantiate bloat in very frequent use cases
            float releaseTime = ReleaseDelay + Time.realtimeSinceStartup;
            // Polls once per frame until the real-time deadline, so the object stays loaded for
            // about two seconds after Release.
            while (releaseTime > Time.realtimeSinceStartup)
            {
                yield return null;
            }

            string assetName = asset.name;
            // Releases by object rather than by handle, leaving Addressables to find the operation
            // that produced it.
            Addressables.Release(asset);
        }

        /// <summary>
        /// Counts one more successful load for a key. An existing entry keeps the object stored at
        /// its first load and ignores the new one, so refreshed instances such as sprites resolve
        /// to one cached object.
        /// </summary>
        private void UpdateLoadedAssets(string guidOrName, UnityEngine.Object asset)
        {
            if (_loadedAssets.TryGetValue(guidOrName, out LoadedAsset loadedAsset))
            {
                loadedAsset.IncrementCount();
                _loadedAssets[guidOrName] = loadedAsset;
            }
            else
            {
                _loadedAssets.Add(guidOrName, new LoadedAsset(asset));
            }
        }
        
        #endregion
    }
}
