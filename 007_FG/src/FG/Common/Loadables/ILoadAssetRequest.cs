/*
 * Load request contract: the owning Unity Object, the asset, a RequestStatus, and Complete and
 * Cancel calls.
 */
using UnityEngine;

namespace FG.Common.Loadables
{
    public interface ILoadAssetRequest 
    {
        Object Owner { get; }
        ILoadableAsset LoadableAsset { get; }
        RequestStatus Status { get; }
        void Complete();
        void Cancel();
    }
}
