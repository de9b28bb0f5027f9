/*
 * Loads every UGCSingletonScriptableObject asset under one Addressables key and files them in a
 * static table by their concrete runtime type. The first asset of each type is then served as a
 * lazily cached singleton. CacheInstances is a coroutine that must finish before any Instance
 * getter runs, or the lookup throws. Each asset loaded through a handle subscribes to a
 * force-unload event that releases the load handle and lets CacheInstances load again. The generic
 * subclass keeps its own cached reference per type, which only Cleanup clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Events;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Albenia.Framework
{
    /// <summary>
    /// This class is non-generic so we can reference any of its generated instances in an IEnumerable
    /// </summary>
    public abstract class UGCSingletonScriptableObject : ScriptableObject
    {
        public const string AddressablesLocationKey = "UGC";
        /// <summary>
        /// Keyed by GetType of each asset, so Instance for T finds only assets whose exact type is
        /// T, not subclasses of it.
        /// </summary>
        protected static readonly Dictionary<Type, List<UGCSingletonScriptableObject>> _singletonScriptableObjectsByType = new Dictionary<Type, List<UGCSingletonScriptableObject>>();

        /// <summary>
        /// Shared by all subclasses: once a load succeeds, CacheInstances returns at once until a
        /// force-unload event resets the flag.
        /// </summary>
        private static bool _isLoaded;
        /// <summary>
        /// Every asset from one load stores the same handle.
        /// </summary>
        AsyncOperationHandle<IList<UGCSingletonScriptableObject>> _loadHandle;
        Events.EventSystem.Handle? _onForceUnloadAssetsHandle;

        protected static void AddCachedInstances(AsyncOperationHandle<IList<UGCSingletonScriptableObject>> loadHandle)
        {
            AddCachedInstances(loadHandle.Result, loadHandle);
        }

        protected static void AddCachedInstances(IList<UGCSingletonScriptableObject> allSingletons, AsyncOperationHandle<IList<UGCSingletonScriptableObject>>? handle)
        {
            // Each fill replaces the whole table rather than merging into it.
            _singletonScriptableObjectsByType.Clear();

            foreach (UGCSingletonScriptableObject singleton in allSingletons)
            {
                Type type = singleton.GetType();
                if (!_singletonScriptableObjectsByType.TryGetValue(type, out List<UGCSingletonScriptableObject> singletons))
                {
                    singletons = new List<UGCSingletonScriptableObject>();
                    _singletonScriptableObjectsByType.Add(type, singletons);
                }

                // Without a handle, assets are filed but neither subscribe to the force-unload
                // event nor hold a handle to release.
                if (handle.HasValue)
                {
                    singleton._onForceUnloadAssetsHandle = Broadcaster.Instance.Register<BrisaRa.GlobalGameStateClient.ForceUnloadAllSingletonScriptableObjectsEvent>(singleton.OnForceUnloadAllSingletonScriptableObjectsEvent);
                    singleton._loadHandle = handle.Value;
                }
                singletons.Add(singleton);
            }
        }

        public static IEnumerator CacheInstances()
        {
            if (_isLoaded)
            {
                yield break;
            }

            AsyncOperationHandle<IList<UGCSingletonScriptableObject>> loadHandle = Addressables.LoadAssetsAsync<UGCSingletonScriptableObject>(AddressablesLocationKey, null);
            yield return loadHandle;
            // On failure the flag stays false and the table untouched, so a later call tries
            // again.
            if (loadHandle.Status == AsyncOperationStatus.Failed)
            {
                yield break;
            }

            AddCachedInstances(loadHandle);
            _isLoaded = true;
        }

        void OnForceUnloadAllSingletonScriptableObjectsEvent(BrisaRa.GlobalGameStateClient.ForceUnloadAllSingletonScriptableObjectsEvent evt)
        {
            ReleaseInstance();
            // Clearing the flag lets the next CacheInstances call reload, at which point
            // AddCachedInstances replaces the table.
            _isLoaded = false;
        }

        void ReleaseInstance()
        {
            if(_loadHandle.IsValid())
            {
                Addressables.Release(_loadHandle);
            }
            Broadcaster.Instance.Deregister(ref _onForceUnloadAssetsHandle);
        }
    }

    /// <summary>
    /// Helper base class for Albenia ScriptableObjects, this base class uses this probyy class to get singletons from UGC.
    /// </summary>
    public class UGCSingletonScriptableObject<T> : UGCSingletonScriptableObject  where T : UGCSingletonScriptableObject<T>
    {
        /// <summary>
        /// Static per closed generic type, so each T has its own cached instance.
        /// </summary>
        private static T _instance;
        
        [JetBrains.Annotations.UsedImplicitly]
        public static T Instance
        {
            get
            {
                // Filled on first access, or again after Cleanup nulls it.
                if (Helpers.IsNull(_instance))
                {
                    CacheInstance();
                }
                return _instance;
            }
        }

        public virtual void Cleanup()
        {
            _instance = null;
        }
        
        private static void CacheInstance()
        {
            if (!_singletonScriptableObjectsByType.TryGetValue(typeof(T), out List<UGCSingletonScriptableObject> singletons) 
                || Helpers.IsNull(singletons)
                || singletons.Count == 0)
            {
                throw new Exception($"No ScriptableObject asset of type {typeof(T).Name} could be found.");
            }

            // Entries are filed under their exact type, so the cast yields a T, and the first
            // loaded asset wins.
            _instance = singletons[0] as T;

            // Duplicates are logged as an error, but the first asset is still used.
            if (singletons.Count > 1 && Helpers.IsNotNull(_instance))
                GDbg.DebugLogError($"Multiple ScriptableObject assets of type {typeof(T).Name} found.\nDefaulting to - '{_instance.name}'", _instance);
        }
    }
}
