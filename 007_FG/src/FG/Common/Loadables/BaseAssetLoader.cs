/*
 * Base for loaders that each handle one kind of ILoadableAsset. CanHandleAsset lets a caller pick
 * a loader by a type test. LoadAsync and Unload repeat that test before passing the asset, cast to
 * T, to the subclass implementation.
 */
using System.Collections;
using UnityEngine;

namespace FG.Common.Loadables
{
    public abstract class BaseAssetLoader<T> : IAssetLoader where T : ILoadableAsset
    {
        public abstract IEnumerator LoadAsyncImplementation(T loadableAsset);

        public abstract void UnloadImplementation(T loadableAsset);

        public bool CanHandleAsset(ILoadableAsset loadableAsset) => loadableAsset is T;

        public IEnumerator LoadAsync(ILoadableAsset loadableAsset)
        {
            if (loadableAsset is T val)
            {
                yield return LoadAsyncImplementation(val);
            }
            else
            {
                Debug.LogError($"[ResourceAssetLoader] Loadable asset is not supported by this AssetLoader!");
                // An unsupported asset still yields one empty frame, so the caller's wait ends
                // after a frame.
                yield return null;
            }
        }

        public void Unload(ILoadableAsset loadableAsset)
        {
            if (loadableAsset is T val)
            {
                UnloadImplementation(val);
            }
            else
            {
                // An unsupported asset is logged and left untouched.
                Debug.LogError($"[ResourceAssetLoader] Loadable asset is not supported by this AssetLoader!");
            }
        }
    }
}
