// Stand-in for the addressables system: no built content catalog ships; a key registered in AddressableContent loads
// (or instantiates) that asset, any other key is unknown and its load fails with InvalidKeyException, as in the engine. Scenes load through the SceneManager
// stand-in (an empty scene of that name), so the game's scene flow goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public class InvalidKeyException : Exception
    {
        public object Key { get; }
        public Type Type { get; }
        public InvalidKeyException(object key) : this(key, typeof(object)) { }
        public InvalidKeyException(object key, Type type) : base($"No Location found for Key={key}, Type={type}") { Key = key; Type = type; }
    }

    public static partial class Addressables
    {
        public enum MergeMode { None = 0, UseFirst = 0, Union = 1, Intersection = 2 }

        private static AsyncOperationHandle<T> Failed<T>(object key, string name)
        {
            var op = new AsyncOp { DebugName = name };
            op.Finish(AsyncOperationStatus.Failed, null, new InvalidKeyException(key, typeof(T)));
            return new AsyncOperationHandle<T>(op);
        }

        /// <summary>
        /// Every handle built here is already finished when it is returned, so Completed listeners
        /// run at once, whereas Unity finishes loads on a later frame.
        /// </summary>
        private static AsyncOperationHandle<T> Succeeded<T>(T result, string name)
        {
            var op = new AsyncOp { DebugName = name };
            op.Finish(AsyncOperationStatus.Succeeded, result, null);
            return new AsyncOperationHandle<T>(op);
        }

        /// <summary>
        /// The locator result is null here, whereas Unity hands back its resource locator.
        /// </summary>
        public static AsyncOperationHandle<IResourceLocator> InitializeAsync() => Succeeded<IResourceLocator>(null, "InitializationOperation");

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
            => AddressableContent.TryGet(RuntimeKeyOf(key), out TObject asset) ? Succeeded(asset, "LoadAssetAsync") : Failed<TObject>(RuntimeKeyOf(key), "LoadAssetAsync");
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback)
        {
            List<TObject> assets = AddressableContent.All<TObject>(RuntimeKeyOf(key));
            if (assets.Count == 0) return Failed<IList<TObject>>(RuntimeKeyOf(key), "LoadAssetsAsync");
            foreach (TObject asset in assets) callback?.Invoke(asset);
            return Succeeded<IList<TObject>>(assets, "LoadAssetsAsync");
        }
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback, bool releaseDependenciesOnFailure) => LoadAssetsAsync(key, callback);
        // Many keys: UseFirst takes the first key that has assets, Union every key's assets (each once), Intersection those
        // under every key; no asset at all fails, as one missing key does.
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(IEnumerable keys, Action<TObject> callback, MergeMode mode)
        {
            List<TObject> assets = null;
            foreach (object key in keys)
            {
                List<TObject> found = AddressableContent.All<TObject>(RuntimeKeyOf(key));
                if (assets == null) assets = found;
                else if (mode == MergeMode.Union) assets.AddRange(found.FindAll(a => !assets.Contains(a)));
                else if (mode == MergeMode.Intersection) assets.RemoveAll(a => !found.Contains(a));
                if (mode == MergeMode.UseFirst && assets.Count > 0) break;
                if (mode == MergeMode.UseFirst) assets = null;
            }
            if (assets == null || assets.Count == 0) return Failed<IList<TObject>>(keys, "LoadAssetsAsync");
            foreach (TObject asset in assets) callback?.Invoke(asset);
            return Succeeded<IList<TObject>>(assets, "LoadAssetsAsync");
        }
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(IEnumerable keys, Action<TObject> callback, MergeMode mode, bool releaseDependenciesOnFailure) => LoadAssetsAsync(keys, callback, mode);
        // Locations (as a location lookup answers them): one asset per location, in their order; one not found fails.
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(IList<IResourceLocation> locations, Action<TObject> callback)
        {
            var assets = new List<TObject>();
            foreach (IResourceLocation location in locations)
            {
                if (!(location is AddressableContent.Location found && AddressableContent.As(found.Asset, out TObject asset))) return Failed<IList<TObject>>(location?.PrimaryKey, "LoadAssetsAsync");
                assets.Add(asset);
            }
            foreach (TObject asset in assets) callback?.Invoke(asset);
            return Succeeded<IList<TObject>>(assets, "LoadAssetsAsync");
        }
        public static AsyncOperationHandle<IList<IResourceLocation>> LoadResourceLocationsAsync(object key, Type type = null)
            => Succeeded(AddressableContent.Locate(RuntimeKeyOf(key), type), "LoadResourceLocationsAsync");
        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null, bool instantiateInWorldSpace = false, bool trackHandle = true)
            => AddressableContent.TryGet(RuntimeKeyOf(key), out GameObject prefab) ? Succeeded(Object.Instantiate(prefab, parent, instantiateInWorldSpace), "InstantiateAsync") : Failed<GameObject>(RuntimeKeyOf(key), "InstantiateAsync");
        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Vector3 position, Quaternion rotation, Transform parent = null, bool trackHandle = true)
            => AddressableContent.TryGet(RuntimeKeyOf(key), out GameObject prefab) ? Succeeded(Object.Instantiate(prefab, position, rotation, parent), "InstantiateAsync") : Failed<GameObject>(RuntimeKeyOf(key), "InstantiateAsync");

        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            string name = RuntimeKeyOf(key)?.ToString();
            AsyncOperation load = SceneManager.LoadSceneAsync(name, loadMode);
            load.priority = priority;
            load.allowSceneActivation = activateOnLoad;
            var op = new AsyncOp { DebugName = "Scene " + name };
            var instance = new SceneInstance { m_Name = name, m_Operation = load };
            // When activateOnLoad is false the handle finishes at once, before the scene load has
            // run, whereas Unity finishes it only once the scene is loaded and waiting for
            // activation.
            if (activateOnLoad) load.completed += _ => op.Finish(AsyncOperationStatus.Succeeded, instance, null);
            else op.Finish(AsyncOperationStatus.Succeeded, instance, null);
            return new AsyncOperationHandle<SceneInstance>(op);
        }
        public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(SceneInstance scene, bool autoReleaseHandle = true)
        {
            AsyncOperation unload = SceneManager.UnloadSceneAsync(scene.Scene);
            var op = new AsyncOp { DebugName = "UnloadScene" };
            unload.completed += _ => op.Finish(AsyncOperationStatus.Succeeded, scene, null);
            return new AsyncOperationHandle<SceneInstance>(op);
        }

        /// <summary>
        /// Releasing an asset does nothing in this stub, whereas Unity finds the asset's operation
        /// and drops its reference.
        /// </summary>
        public static void Release<TObject>(TObject obj) { }
        public static void Release(AsyncOperationHandle handle) { if (handle.m_Op != null) handle.m_Op.Released = true; }
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) => Release((AsyncOperationHandle)handle);
        /// <summary>
        /// This returns false and leaves the instance alive, whereas Unity destroys an instance it
        /// created and returns true.
        /// </summary>
        public static bool ReleaseInstance(GameObject instance) => false;
        public static bool ReleaseInstance(AsyncOperationHandle handle) { Release(handle); return true; }

        private static object RuntimeKeyOf(object key) => key is IKeyEvaluator k ? k.RuntimeKey : key;
    }

    public interface IKeyEvaluator
    {
        object RuntimeKey { get; }
        bool RuntimeKeyIsValid();
    }

    public interface IResourceLocator
    {
        string LocatorId { get; }
    }
}
