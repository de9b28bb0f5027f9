/*
 * Hands out one shared AddressableLoadableAsset per address, so every caller asking for that
 * address gets the same handle and load state.
 */
using System.Collections.Generic;

namespace FG.Common.Loadables
{
    public static class AddressableLoadableAssetFactory
    {
        /// <summary>
        /// Nothing in this class removes entries, so each wrapper stays in the dictionary for the
        /// life of the process.
        /// </summary>
        private static readonly Dictionary<string, AddressableLoadableAsset> CurrentLoadables =
            new Dictionary<string, AddressableLoadableAsset>();

        /// <summary>
        /// A null address throws ArgumentNullException from the dictionary.
        /// </summary>
        public static AddressableLoadableAsset GetLoadableForAddress(string assetAddress)
        {
            if (!CurrentLoadables.ContainsKey(assetAddress))
            {
                CurrentLoadables.Add(assetAddress, new AddressableLoadableAsset(assetAddress));
            }

            return CurrentLoadables[assetAddress];
        }
    }
}
