using System.Collections;
using FMODUnity;
using UnityEngine;

namespace FG.Common.Loadables
{
    public interface IAddressableLoadableAsset : ILoadableAsset
    {
        /// <summary>
        /// Owned by the asset itself, unlike IAssetLoader, which loads assets from outside.
        /// </summary>
        void Unload();
        /// <summary>
        /// Coroutine style: the caller must iterate the enumerator, for example with
        /// StartCoroutine, or nothing loads.
        /// </summary>
        IEnumerator LoadAsync();

        void LoadBlocking(); // Fallback should you need it. IAddressableLoadableAsset specific for now to limit use
    }
}
