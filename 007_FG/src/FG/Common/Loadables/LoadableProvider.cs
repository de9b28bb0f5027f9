/*
 * Per-type cache that gives out one addressable loadable per asset reference. The first call for a
 * reference creates the loadable and later calls return the same instance. Each T has its own
 * static dictionary, and no entry is ever removed.
 */
using System.Collections.Generic;
using UnityEngine.AddressableAssets;

namespace FG.Common.Loadables
{
    public static class LoadableProvider<T> where T : UnityEngine.Object
    {
        private static readonly Dictionary<AssetReference, GenericAddressableLoadableAsset<T>> _loadables =
            new Dictionary<AssetReference, GenericAddressableLoadableAsset<T>>();

        public static GenericAddressableLoadableAsset<T> GetOrCreateLoadable(AssetReference reference)
        {
            if (!_loadables.TryGetValue(reference, out var loadable))
            {
                loadable = new GenericAddressableLoadableAsset<T>(reference);
                _loadables[reference] = loadable;
            }

            return loadable;
        }
    }
}
