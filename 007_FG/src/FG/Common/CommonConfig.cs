/*
 * This code is a config asset that keeps client and server settings and loads and unloads the
 * network prefabs for each scene through Addressables. LoadNetworkPrefabs finds the scene's group
 * in sceneNetworkPrefabs and loads its asset references into loadedNetworkPrefabs, keyed by scene
 * name. It loads them either one at a time or many at once with a cap. The getters read that
 * shared dictionary, and the unload methods release the references and remove the keys.
 * AllDataPresent checks the config, and BuildItemDatabaseUsingId fills the databases that the id
 * lookups read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FG.Benchmarking;
using FG.Benchmarking.LoadLevel;
using FG.Common.Definition;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Random = UnityEngine.Random;
using System;
using FG.Common.Loadables;
using Rennelor.Strings;
using Rennelor.Tools.Utils;

namespace FG.Common
{
    [CreateAssetMenu(fileName = "CommonConfig", menuName = "Fall Guys/CommonConfig", order = 1)]
    public class CommonConfig : CMSDatabaseSO
    {
        [Header("Prefabs")]
        public CharacterVfxSO VFXPrefabs;
        public AssetReferenceGameObject fallGuyAssetRef;

        // Scenes
        public List<SceneNetworkPrefabs> sceneNetworkPrefabs = new List<SceneNetworkPrefabs>();
        /// <summary>
        /// Maps each scene name to its loaded prefabs; a key exists from the moment loading starts,
        /// so its list can be partly filled while loads are still running.
        /// </summary>
        Dictionary<string, List<GameObject>> loadedNetworkPrefabs = new Dictionary<string, List<GameObject>>();

        [Header("Client Configuration")]
        public List<string> gameServerHosts = new List<string>();

        [Header("Build Info")]
        public BuildInfo buildInfo;

        [Header("Server Configuration")]
        public string hostAddress = "0.0.0.0";
        public int hostPort = 15099;
        public float defaultRoundTimer = 180f; // should never use this, just in case.

        [Header("Misc items")]
        public List<CurrencyDefinition> currencies;
        public List<TeamColourOption> teamColourOptions;

        #region Network Prefabs
        public const string UnityServerProjectID = "YOUR_UNITY_SERVER_PROJECT_ID";
        public const string SharedNetworkPrefabsGroupName = "FallGuy_Shared";
        /// <summary>
        /// Copies every scene's list into a new list, so callers can change the result without
        /// touching the cache; order follows the dictionary's enumeration.
        /// </summary>
        public List<GameObject> GetAllLoadedNetworkPrefabs()
        {
            var loadedPrefabs = new List<GameObject>();
            foreach (var keyValuePair in loadedNetworkPrefabs)
            {
                loadedPrefabs.AddRange(keyValuePair.Value);
            }
            return loadedPrefabs;
        }

        /// <summary>
        /// Returns the cached list itself, not a copy, or null if this scene was never loaded or
        /// has been unloaded.
        /// </summary>
        public List<GameObject> GetLoadedNetworkPrefabs(string sceneName)
        {
            if (loadedNetworkPrefabs.ContainsKey(sceneName))
            {
                return loadedNetworkPrefabs[sceneName];
            }
            return null;
        }

        /// <summary>
        /// Must be driven as a coroutine by the caller; a scene that is already loaded, or has no
        /// group in sceneNetworkPrefabs, ends at once without creating a dictionary entry.
        /// </summary>
        public IEnumerator LoadNetworkPrefabs(string sceneName)
        {
            if (loadedNetworkPrefabs.ContainsKey(sceneName))
            {
                GDbg.DebugLogWarning(
                    "[CommonConfig] Trying to load network prefabs for " + sceneName + " but network prefabs are already loaded");
                yield break;
            }

            // Only the first group whose sceneName matches is used.
            var networkPrefabs = sceneNetworkPrefabs.Find((SceneNetworkPrefabs sceneNetworkPrefab) => { return sceneNetworkPrefab.sceneName == sceneName; });
            if (networkPrefabs == null)
            {
                yield break;
            }

            // The async path starts child coroutines on the CoroutineRunner, so it is chosen only
            // when that singleton exists and the global setting is on.
            bool enableASync = Singleton<CoroutineRunner>.HasInstance && CMSGlobalSettings.UGCAsyncNetworkPrefabLoadingEnabled;
            GDbg.DebugLog($"[CommonConfig] Load network prefabs in with async mode: {enableASync}");
            if (enableASync)
            {
                yield return LoadNetworkPrefabsASync(sceneName, networkPrefabs);
            }
            else
            {
                yield return LoadNetworkPrefabsSync(sceneName, networkPrefabs);
            }
        }

        IEnumerator LoadNetworkPrefabsSync(string sceneName, SceneNetworkPrefabs networkPrefabs)
        {
            // The key is added before any load, so a second LoadNetworkPrefabs call for this scene
            // during loading stops early instead of loading twice.
            loadedNetworkPrefabs.Add(sceneName, new List<GameObject>());

            GDbg.DebugLog("[CommonConfig] Loading network prefabs for " + sceneName);
            var networkPrefabList = loadedNetworkPrefabs[sceneName];

            foreach (var assetRef in networkPrefabs.networkPrefabAssetRefs)
            {
                GameObject loadedGameObjectInstance = null;

                // An asset that the manager already holds is reused and appended at once, with no
                // new load or profiler sample.
                if (Singleton<AddressableAssetManager>.Instance.TryGetLoadedAsset<GameObject>(assetRef, out loadedGameObjectInstance))
                {
                    networkPrefabList.Add(loadedGameObjectInstance);
                }
                else
                {
                    RuntimeProfiler.Begin<LoadNetworkPrefab>((string)assetRef.RuntimeKey);
                    // Yielding on the load runs loads one after another; the callback stores the
                    // result in the captured local, which is appended after the load finishes.
                    yield return Singleton<AddressableAssetManager>.Instance.LoadAssetAsync<GameObject>(assetRef,
                        (loadedGameObject) =>
                        {
                            string name = (string)assetRef.RuntimeKey;
                            if (loadedGameObject != null)
                            {
                                name = loadedGameObject.name;
                            }
                            RuntimeProfiler.End<LoadNetworkPrefab>((string)assetRef.RuntimeKey, name);
                            loadedGameObjectInstance = loadedGameObject;
                        });
                    yield return null;

                    // The result is appended even when the load returned null, so the list keeps
                    // one slot per reference in group order.
                    networkPrefabList.Add(loadedGameObjectInstance);
                }
            }
        }

        IEnumerator LoadNetworkPrefabsASync(string sceneName, SceneNetworkPrefabs networkPrefabs)
        {
            loadedNetworkPrefabs.Add(sceneName, new List<GameObject>());

            GDbg.DebugLog("[CommonConfig] Loading network prefabs for " + sceneName);
            var networkPrefabList = loadedNetworkPrefabs[sceneName];

            // Caps how many loads run at the same time; with 40 uncached references, the loop
            // stops after starting the 32nd and resumes when one finishes.
            const int MaxConcurrentLoad = 32;
            int pending = 0;
            foreach (var assetRef in networkPrefabs.networkPrefabAssetRefs)
            {
                GameObject loadedGameObjectInstance = null;

                if (Singleton<AddressableAssetManager>.Instance.TryGetLoadedAsset<GameObject>(assetRef, out loadedGameObjectInstance))
                {
                    networkPrefabList.Add(loadedGameObjectInstance);
                }
                else
                {
                    // pending counts loads that have started but not finished; each load's
                    // callback decrements it.
                    pending++;

                    RuntimeProfiler.Begin<LoadNetworkPrefab>((string)assetRef.RuntimeKey);
                    Singleton<CoroutineRunner>.Instance.StartCoroutine(
                        Singleton<AddressableAssetManager>.Instance.LoadAssetAsync<GameObject>(assetRef,
                            (loadedGameObject) =>
                            {
                                string name = (string)assetRef.RuntimeKey;
                                if (loadedGameObject != null)
                                {
                                    name = loadedGameObject.name;
                                }
                                RuntimeProfiler.End<LoadNetworkPrefab>((string)assetRef.RuntimeKey, name);

                                // Results are appended in the order the loads finish, not in the
                                // group's order.
                                networkPrefabList.Add(loadedGameObject);
                                pending--;
                            }));
                    
                    // Throttle to prevent too many asset loads in flight at once
                    if (pending >= MaxConcurrentLoad)
                    {
                        yield return CoroutineUtils.WaitUntil(() => pending < MaxConcurrentLoad);
                    }
                }
                loadedGameObjectInstance = null;
            }
            // Waits until every started load has reported back, then yields one more frame before
            // the caller continues.
            yield return CoroutineUtils.WaitUntil(() => pending == 0);
            yield return null;
        }

        /// <summary>
        /// Releases the references of the first matching group and then drops the key; a scene that
        /// is not loaded only logs a warning and changes nothing.
        /// </summary>
        public void UnloadNetworkPrefabs(string sceneName)
        {
            if (!loadedNetworkPrefabs.ContainsKey(sceneName))
            {
                GDbg.DebugLogWarning("[CommonConfig] Trying to unload network prefabs for " + sceneName + " when network prefabs for the scene are not loaded");
                return;
            }

            foreach (var sceneNetworkPrefab in sceneNetworkPrefabs)
            {
                if (sceneNetworkPrefab.sceneName == sceneName)
                {
                    GDbg.DebugLogWarning("[CommonConfig] Unloading network prefabs for " + sceneName);
                    foreach (var assetRef in sceneNetworkPrefab.networkPrefabAssetRefs)
                    {
                        Singleton<AddressableAssetManager>.Instance.Release(assetRef);
                    }

                    break;
                }
            }

            loadedNetworkPrefabs.Remove(sceneName);
        }

        public void UnloadAllNetworkPrefabs(HashSet<string> exclusionGroups = null)
        {
            // Releases happen inside the loop, and Clear runs only after it ends, so the
            // dictionary is not changed while its keys are being enumerated.
            var keyCollection = loadedNetworkPrefabs.Keys;
            foreach (var sceneName in keyCollection)
            {
                // Scene names in exclusionGroups skip the release step.
                if (exclusionGroups != null && exclusionGroups.Contains(sceneName))
                {
                    continue;
                }

                foreach (var data in sceneNetworkPrefabs)
                {
                    if (sceneName == data.sceneName)
                    {
                        GDbg.DebugLogWarning($"[CommonConfig] Unloading network prefabs for {sceneName}");
                        foreach (var reference in data.networkPrefabAssetRefs)
                        {
                            Singleton<AddressableAssetManager>.Instance.Release(reference);
                        }
                    }
                }
            }

            loadedNetworkPrefabs.Clear();
        }

        /// <summary>
        /// Returns false with no log for a null or empty list; otherwise it gathers every problem
        /// into one message before reporting.
        /// </summary>
        private bool IsSceneNetworkPrefabsValid()
        {
            if (sceneNetworkPrefabs == null || sceneNetworkPrefabs.Count == 0)
                return false;

            string failedObjectString = "";
            bool validationSuccess = true;
            List<string> invalidReferences = new List<string>();
            MTStringBuilder strBuilder = MTString.GetBuilderFromPool();
            strBuilder.Append("[CommonConfig].IsSceneNetworkPrefabsValid CRITICAL VALIDATION ERRORS, read for details:\n\n");

            // The shared group is found by name; every other group is checked against its
            // references.
            var sharedNetworkPrefabs = sceneNetworkPrefabs.Find((x) => x.sceneName == SharedNetworkPrefabsGroupName);
            foreach (var sceneNetworkPrefabData in sceneNetworkPrefabs)
            {
                // Reference comparison skips the shared group itself, since it would match all of
                // its own entries.
                if (sceneNetworkPrefabData != sharedNetworkPrefabs)
                {
                    foreach (var sharedPrefabRef in sharedNetworkPrefabs.networkPrefabAssetRefs)
                    {
                        // ContainsReference writes the name of the matching entry into
                        // failedObjectString for the message.
                        if (sceneNetworkPrefabData.ContainsReference(sharedPrefabRef, ref failedObjectString))
                        {
                            strBuilder.Append($"The SceneNetworkPrefab {sceneNetworkPrefabData.sceneName} contains shared asset entry {failedObjectString}. " +
                                $"FallGuy_Shared should only contain entries that are not loaded by any other levels but still need to be loaded\n\n");
                            validationSuccess = false;
                        }
                    }
                }

                if (sceneNetworkPrefabData.HasDuplicateAssetRefs(ref failedObjectString))
                {
                    strBuilder.Append($"The SceneNetworkPrefab {sceneNetworkPrefabData.sceneName} has duplicate entries {failedObjectString}, did you mean to add a different prefab?\n\n");
                    validationSuccess = false;
                }

                // FindInvalidReferences fills invalidReferences, and its entries are listed under
                // the group's name.
                bool invalidReferencesFound = sceneNetworkPrefabData.FindInvalidReferences(invalidReferences);
                if (invalidReferencesFound)
                {
                    MTStringBuilder sb = MTString.GetBuilderFromPool();
                    strBuilder.Append($"The SceneNetworkPrefab {sceneNetworkPrefabData.sceneName} has missing or null entries:\n");
                    foreach (string failedRef in invalidReferences)
                    {
                        strBuilder.Append($"\n{failedRef}");
                    }
                    strBuilder.Append("\n");
                    validationSuccess = false;
                }
            }
            if (!validationSuccess)
            {
                // All gathered problems are reported in a single critical error tied to this
                // asset.
                GDbg.CriticalError(strBuilder.ToStringAndReturnToPool(ref strBuilder), this);
            }
            return validationSuccess;
        }

        #endregion

        /// <summary>
        /// The checks run in order and stop at the first failure, so the network prefab validation
        /// runs only when the VFX data is present.
        /// </summary>
        public override bool AllDataPresent()
        {
            if (VFXPrefabs == null || !VFXPrefabs.AllDataPresent())
                return false;
            if (!IsSceneNetworkPrefabsValid())
                return false;
            if (gameServerHosts == null || gameServerHosts.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// The databases are cleared first, so a rebuild reflects the current lists; the two key
        /// strings must match those used in the lookups below.
        /// </summary>
        public override void BuildItemDatabaseUsingId()
        {
            ClearItemDatabase("currencies");
            ClearItemDatabase("#team_colours");
            CreateOrUpdateItemDatabase("currencies", currencies, name, nameof(currencies));
            CreateOrUpdateItemDatabase("#team_colours", teamColourOptions, name, nameof(teamColourOptions));
        }

        /// <summary>
        /// Maps a zero-based team id to a database id, for example team 0 gives "1" and team 3
        /// gives "4"; BuildItemDatabaseUsingId must have run first.
        /// </summary>
        public TeamColourOption GetTeamColourAssetWithId(int teamId)
        {
            var stringID = (teamId + 1).ToString(); // +1 because item ids must start from 1
            return GetAssetWithId("#team_colours", stringID, true) as TeamColourOption;
        }

        /// <summary>
        /// Picks a random database, picks again if it lands on the team colour or currency
        /// database, and then returns a random item from the one it chose.
        /// </summary>
        public IItemDefinition DebugGetRandomCustomiserItem() {
            int index = Random.Range(0, _itemDatabases.Keys.Count);
            string dbName = _itemDatabases.Keys.ElementAt(index);
            if (dbName == "#team_colours" || dbName == "currencies")
                return DebugGetRandomCustomiserItem();

            ItemDatabase db = _itemDatabases[dbName];
            return db.ElementAt(Random.Range(0, db.Count)).Value.Item;
        }
    }
}
