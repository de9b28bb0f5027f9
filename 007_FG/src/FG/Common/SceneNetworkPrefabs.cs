/*
 * Describes one scene's list of network prefab asset references and offers checks on that list for
 * empty or invalid entries and for entries sharing an asset GUID. A reference counts as valid only
 * when it is non-null and its runtime key is valid. Every check returns false when the list is
 * null or empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace FG.Common
{
    [Serializable]
    public class SceneNetworkPrefabs
    {
        public string sceneName;
        public List<AssetReferenceGameObject> networkPrefabAssetRefs;

        public SceneNetworkPrefabs()
        {
        }

        public SceneNetworkPrefabs(string name, List<AssetReferenceGameObject> networkPrefabAssetRefs)
        {
            this.sceneName = name;
            this.networkPrefabAssetRefs = networkPrefabAssetRefs;
        }

        /// <summary>
        /// Stops at the first GUID seen twice. Any invalid entries met before that point are each
        /// added to result as "null, ". For example, entries A, invalid, A return true with result
        /// "null, ".
        /// </summary>
        public bool HasDuplicateAssetRefs(ref string result)
        {
            result = "";
            if (!IsNetworkPrefabsListValid())
            {
                return false;
            }

            var distinctAssetRefs = new HashSet<string>();

            for (int i = 0; i < networkPrefabAssetRefs.Count; ++i)
            {
                if (!IsAssetRefValid(networkPrefabAssetRefs[i]))
                {
                    result += $"null, ";
                    continue;
                }

                if (distinctAssetRefs.Contains(networkPrefabAssetRefs[i].AssetGUID))
                {
                    return true;
                }

                distinctAssetRefs.Add(networkPrefabAssetRefs[i].AssetGUID);
            }

            return false;
        }

        public bool ContainsReference(AssetReferenceGameObject assetRef, ref string result)
        {
            if (!IsNetworkPrefabsListValid())
            {
                return false;
            }

            for (int i = 0; i < networkPrefabAssetRefs.Count; ++i)
            {
                // Matching is by AssetGUID only. Null entries are skipped, but entries with an
                // invalid runtime key are still compared.
                if (networkPrefabAssetRefs[i] != null && networkPrefabAssetRefs[i].AssetGUID == assetRef.AssetGUID)
                {
                    return true;
                }
            }

            return false;
        }

        public bool FindInvalidReferences(List<string> outInvalidAssetInfo)
        {
            // On a null or empty list this returns before clearing, so outInvalidAssetInfo keeps
            // its earlier contents.
            if (!IsNetworkPrefabsListValid())
                return false;

            outInvalidAssetInfo.Clear();
            var foundInvalidAssetRefs = false;
            for (int i = 0; i < networkPrefabAssetRefs.Count; ++i)
            {
                if (IsAssetRefValid(networkPrefabAssetRefs[i])) 
                    continue;
                
                foundInvalidAssetRefs = true;
                outInvalidAssetInfo.Add($"{( networkPrefabAssetRefs[i] != null && networkPrefabAssetRefs[i].RuntimeKeyIsValid() ? networkPrefabAssetRefs[i].RuntimeKey : "null" )} [at index {i}]");
            }

            return foundInvalidAssetRefs;
        }

        private bool IsNetworkPrefabsListValid()
        {
            return networkPrefabAssetRefs != null && networkPrefabAssetRefs.Count > 0;
        }

        private bool IsAssetRefValid(AssetReferenceGameObject assetRef)
        {
            if (assetRef == null || !assetRef.RuntimeKeyIsValid())
            {
                return false;
            }

            return true;
        }
    }
}
