/*
 * Load request whose completion passes the loaded asset to a callback given by the caller; a null
 * callback is skipped, and cancelling adds no behaviour of its own.
 */
using System;

namespace FG.Common.Loadables
{
    public class GenericLoadAssetRequest : BaseLoadAssetRequest
    {
        private readonly Action<ILoadableAsset> _onComplete;
        
        public GenericLoadAssetRequest(UnityEngine.Object owner, ILoadableAsset loadableAsset, Action<ILoadableAsset> onComplete) : base(owner, loadableAsset)
        {
            _onComplete = onComplete;
        }

        protected override void CompleteRequestImplementation()
        {
            _onComplete?.Invoke(LoadableAsset);
        }
    }
}
