/*
 * Loader for Addressables-backed assets: the base class checks the type, then this runs the
 * asset's own LoadAsync or Unload.
 */
using System.Collections;

namespace FG.Common.Loadables
{
    public class AddressablesAssetLoader : BaseAssetLoader<IAddressableLoadableAsset>
    {
        public override IEnumerator LoadAsyncImplementation(IAddressableLoadableAsset loadableAsset)
        {
            yield return loadableAsset.LoadAsync();
        }

        public override void UnloadImplementation(IAddressableLoadableAsset loadableAsset)
        {
            loadableAsset.Unload();
        }
    }
}
