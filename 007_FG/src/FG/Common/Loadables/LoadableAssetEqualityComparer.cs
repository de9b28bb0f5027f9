/*
 * Lets collections of ILoadableAsset use each asset's own Equals and GetHashCode; x and obj must
 * not be null.
 */
using System.Collections.Generic;

namespace FG.Common.Loadables
{
    public class LoadableAssetEqualityComparer : IEqualityComparer<ILoadableAsset>
    {
        public bool Equals(ILoadableAsset x, ILoadableAsset y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(ILoadableAsset obj)
        {
            return obj.GetHashCode();
        }
    }
}
