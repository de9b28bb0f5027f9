/*
 * Loader for Resources-backed assets: after the base type check it runs the asset's own LoadAsync
 * or Unload.
 */
using System.Collections;

namespace FG.Common.Loadables
{
    public class ResourceAssetLoader : BaseAssetLoader<IResourceLoadableAsset>
    {
        public override IEnumerator LoadAsyncImplementation(IResourceLoadableAsset loadableAsset)
        {
            yield return loadableAsset.LoadAsync();
        }

        public override void UnloadImplementation(IResourceLoadableAsset loadableAsset)
        {
            loadableAsset.Unload();
        }
    }
}
