using System.Collections;
using UnityEngine;

namespace FG.Common.Loadables
{
    /// <summary>
    /// Provides an interface for assets loaded from Unity's Resource system.
    /// </summary>
    public interface IResourceLoadableAsset : ILoadableAsset
    {
        void Unload();
        IEnumerator LoadAsync();
    }
}
