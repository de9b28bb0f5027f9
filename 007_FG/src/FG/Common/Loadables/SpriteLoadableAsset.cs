/*
 * Sprite loaded through the manager's cache; it only fixes the generic wrapper's type to Sprite.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace FG.Common.Loadables
{
    public class SpriteLoadableAsset : GenericAddressableLoadableAsset<Sprite>
    {
        public SpriteLoadableAsset(AssetReference assetReference) : base(assetReference)
        {
        }
    }
}
