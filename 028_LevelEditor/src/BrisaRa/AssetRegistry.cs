/*
 * Maps level-editor object names and GUIDs to addressable asset addresses and loads those assets
 * on demand. The shared instance fills a name-keyed table from a binary registry asset. Lookups
 * find nothing until Initialise has run. LoadAsset by name tries a GUID derived from the name
 * first, then the name as an address, then the closest registry name by edit distance.
 * PreLoadResource gathers the distinct GUIDs referenced by object schemas and loads them in one
 * async batch. It also registers a handler that releases that batch when a force-unload event is
 * broadcast.
 */
using System; using System.Collections; using System.Collections.Generic; using System.IO; using FG.Common; using FG.Common.Loadables; using FG.Common.LevelEditor.Serialization; using MIVAREX.Utility; using UnityEngine; using UnityEngine.AddressableAssets; using UnityEngine.ResourceManagement.AsyncOperations;
#pragma warning disable 436
namespace BrisaRa { public class AssetRegistry { public struct Info { public Guid guid; public string path; public string objectName; } private Dictionary<string, Info> _registry = new Dictionary<string, Info>(defaultRegistrySize ); private List<Guid> _guids = new List<Guid>(defaultRegistrySize); private const int defaultRegistrySize = 1024; private static readonly AssetRegistry _instance = new AssetRegistry();

        /// <summary>
        /// Only true once at least one record has been read, so a registry asset with no records
        /// leaves it false and every later Initialise call re-reads the asset.
        /// </summary>
        public bool Initialised => _registry.Count > 0;

        public static AssetRegistry Instance
        {
            get { return _instance; }
        }

        public void Initialise(bool forceInitialize = false)
        {
            if (Initialised == true && forceInitialize == false)
            {
                return;
            }
            
            // Clearing first makes a forced re-initialise rebuild the table rather than merge into
            // it, where Add would throw on the names already present.
            _registry.Clear();
            
            // LoadRegistryAsset throws rather than returning null when the asset or its bytes are
            // missing, so a missing registry surfaces as an exception to the caller.
            var txt = LoadRegistryAsset(); 
            if (txt == null)
                return;

            using (var str= new MemoryStream(txt.bytes))
            {
                using (var reader = new BinaryReader(str))
                {
                    // Records sit back to back until the end of the stream, each as three
                    // length-prefixed strings in the order name, GUID text, address; a truncated
                    // last record makes ReadString throw.
                    while (reader.BaseStream.Position < reader.BaseStream.Length)
                    {
                        var info = new Info
                        {
                            objectName = reader.ReadString(),
                            guid = new Guid(reader.ReadString()),
                            path = reader.ReadString()
                        };

                        // Keys are lower-cased so name lookups ignore case; two names that differ
                        // only by case make Add throw and leave the table partly filled.
                        _registry.Add(info.objectName.ToLower(), info);
                    }
                }
            }
        }

        /// <summary>
        /// Forces a synchronous load of the registry through the loadable asset manager and accepts
        /// the result only if it is a TextAsset with bytes.
        /// </summary>
        TextAsset LoadRegistryAsset()
        {
            var addressableLoadableAsset = AddressableLoadableAssetFactory.GetLoadableForAddress("Code/AssetRegistry");
            LoadableAssetManager.Instance.ForceLoadAssetImmediate(addressableLoadableAsset);
            var asset = addressableLoadableAsset.Asset as TextAsset;

            if (asset == null || asset.bytes == null)
            {
                throw new Exception("[AssetRegistry] Text data is null on asset registry. Something is very wrong here.");
            }

            return asset;
        }
        
        /// <summary>
        /// The table is keyed by name, so a GUID lookup scans every entry and returns the address
        /// of the first match found, or null.
        /// </summary>
        internal string GetAddressableAddress(in Guid objGuid)
        {
            foreach (var info in _registry.Values)
            {
                if (info.guid == objGuid)
                {
                    return info.path;
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// Exact match on the lower-cased name first; on a miss, falls back to the registry key
        /// with the smallest edit distance.
        /// </summary>
        internal string GetAddressableAddress(string name)
        {
            name = name.ToLower();
            if (_registry.TryGetValue(name, out Info info))
            {
                return info.path;
            }
            
            var log = "Object " + name + " not found in database\n";
            var nameLength = name.Length;
            var minDist = Int32.MaxValue;
            Info? bestMatchInfo = null;

            // Each key is scored twice: whole, and when longer than the query, by its prefix of
            // the query's length. For query "ramp" and key "ramp_large", the whole key scores 6
            // but the prefix "ramp" scores 0, so a name's start is enough to match.
            foreach (var kvp in _registry)
            {
                var dist = LevensteinDistance.Calculate(kvp.Key, name);

                // Strict less-than keeps the earlier candidate on ties, and each improvement is
                // appended to the log.
                if (dist < minDist)
                {
                    minDist = dist;
                    bestMatchInfo = kvp.Value;
                    log += "found " + kvp.Key + " with distance " + dist + "\n";
                    
                }

                if (kvp.Key.Length > nameLength)
                {
                    dist = LevensteinDistance.Calculate(kvp.Key.Substring(0, nameLength), name);

                    if (dist < minDist)
                    {
                        minDist = dist;
                        bestMatchInfo = kvp.Value;
                        log += "found " + kvp.Key + " with distance " + dist + "\n";
                    }
                }
            }

            // minDist starts at Int32.MaxValue, so any non-empty registry produces a match however
            // distant; null comes back only for an empty registry. A fuzzy hit is still logged as
            // an error.
            if (bestMatchInfo != null)
            {
                GDbg.DebugLogError(log);
                return bestMatchInfo.Value.path;
            }
            
            return null;
        }

        public AddressableLoadableAsset LoadAsset(string name)
        {
            AddressableLoadableAsset ret = null;
            
            // A beta name that converts to a GUID is loaded through the registry first; if that
            // yields nothing, the name itself is tried as an address.
            if (LevelEditorNameToGUID.TryConvertBetaNameToGuid(name, out Guid guid))
            {
                ret = LoadAsset(in guid);

                if (ret != null)
                {
                    return ret;
                }
            }
            
            ret = AddressableLoadableAssetFactory.GetLoadableForAddress(name);

            LoadableAssetManager.Instance.ForceLoadAssetImmediate(ret);
            // An empty Asset after the direct load triggers the fuzzy name lookup and a second
            // synchronous load from the resolved address.
            if (ret.Asset == null)
            {
                var newPath = GetAddressableAddress(name);

                if (newPath != null)
                {
                    ret = AddressableLoadableAssetFactory.GetLoadableForAddress(newPath);
                    LoadableAssetManager.Instance.ForceLoadAssetImmediate(ret);
                }
                else
                {
                    GDbg.DebugLogError("Object " + name + " was not found by name or GUID.");
                }
            }
            else
            {
                GDbg.DebugLogWarning("Object " + name + " was loaded by name, not GUID.");
            }

            return ret;
        }
        
        /// <summary>
        /// Returns null when no registry entry carries the GUID; otherwise returns a loadable that
        /// has already been force-loaded.
        /// </summary>
        public AddressableLoadableAsset LoadAsset(in Guid guid)
        {
            AddressableLoadableAsset ret = null;
            var path = AssetRegistry.Instance.GetAddressableAddress(in guid);
            
            if (path != null)
            {
                ret = AddressableLoadableAssetFactory.GetLoadableForAddress(path);
                LoadableAssetManager.Instance.ForceLoadAssetImmediate(ret);
            }

            return ret;
        }

        public IEnumerator PreLoadResource(List<UGCObjectDataSchema> schemas)
        {
            // _guids de-duplicates within one call; it is cleared before and after the batch.
            _guids.Clear();

            var schemaCount = schemas.Count;
            var assetsToLoad = new List<AddressableLoadableAsset>(schemaCount);

            for (var i = 0; i < schemaCount; i++)
            {
                var schema = schemas[i];
                // Schemas with no variant GUID are skipped entirely.
                if (schema.VariantGuid.HasValue == false)
                {
                    continue;
                }
                
                var guid = schema.VariantGuid.Value;
                // An empty GUID falls back to the beta name lookup. When that fails, an error is
                // logged only if the group type parses to None; other schemas are skipped without
                // a message.
                if (guid == Guid.Empty)
                {
                    if (LevelEditorNameToGUID.TryConvertBetaNameToGuid(schema.Name, out guid) == false)
                    {
                        LevelEditorPlaceableObject.GroupType group = EnumHelpers.GetEnumFromString<LevelEditorPlaceableObject.GroupType>(schema.GroupType);
                        if (group == LevelEditorPlaceableObject.GroupType.None)
                        {
                            GDbg.DebugLogError($"[{nameof(AssetRegistry)}] Could not find beta object {schema.Name} in look up please add it");
                        }
                        continue;
                    }
                }

                // The GUID is recorded before its address is resolved, so an unresolvable GUID
                // asserts once rather than once per schema that uses it.
                if (!_guids.Contains(guid))
                {
                    _guids.Add(guid);

                    var path = GetAddressableAddress(in guid);
                    if (string.IsNullOrEmpty(path) == false)
                    {
                        assetsToLoad.Add(AddressableLoadableAssetFactory.GetLoadableForAddress(path));
                    }
                    else
                    {
                        GDbg.assert(false, $"[{nameof(AssetRegistry)}] Could not find path for object with the guid: {guid}", null);
                    }
                }
            }

            // All resolved addresses load as one batch; the callback receives the batch's handle
            // so it can be released later.
            yield return AddressableLoadableAsset.LoadAsync(assetsToLoad, AssignOnForceUnloadAllSingletonScriptableObjectsEvent);
            _guids.Clear();
        }
        
        
        /// <summary>
        /// The handle variable is declared before it is assigned so the lambda can deregister
        /// itself, making the listener fire once. The batch is released only while its handle is
        /// still valid, which avoids a second release.
        /// </summary>
        void AssignOnForceUnloadAllSingletonScriptableObjectsEvent(AsyncOperationHandle<IList<UnityEngine.Object>> loadHandleAssets)
        {
            Events.EventSystem.Handle? onForceUnloadAssetsHandle = null;
            onForceUnloadAssetsHandle = Events.Broadcaster.Instance.Register<GlobalGameStateClient.ForceUnloadAllSingletonScriptableObjectsEvent>((evt) =>
            {
                if (loadHandleAssets.IsValid())
                {
                    Addressables.Release(loadHandleAssets);
                }
                
                Events.Broadcaster.Instance.Deregister(onForceUnloadAssetsHandle);
            });
        }
    } }
