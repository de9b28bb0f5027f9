/*
 * Asset loader contract: CanHandleAsset reports whether the loader fits an asset, LoadAsync
 * returns an IEnumerator that can run as a coroutine, and Unload releases the asset.
 */
using System.Collections;
using UnityEngine;

namespace FG.Common.Loadables
{
    /// <summary>
    /// Interface for asset loaders.
    /// </summary>
    public interface IAssetLoader
    {
        bool CanHandleAsset(ILoadableAsset loadableAsset);

        IEnumerator LoadAsync(ILoadableAsset loadableAsset);

        void Unload(ILoadableAsset loadableAsset);
    }
}
