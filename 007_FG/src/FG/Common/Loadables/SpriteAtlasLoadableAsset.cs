/*
 * Sprite atlas loaded through the manager's cache, with single sprites looked up by name.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.U2D;

namespace FG.Common.Loadables
{
    public class SpriteAtlasLoadableAsset : GenericAddressableLoadableAsset<SpriteAtlas>
    {
        public SpriteAtlasLoadableAsset(AssetReference assetReference) : base(assetReference)
        {
        }

        public Sprite GetSprite(string spriteName)
        {
            // Returns null without logging when the atlas is not loaded.
            if (IsLoaded)
            {
                Sprite sprite = LoadedAsset.GetSprite(spriteName);

                if (sprite == null)
                {
                    GDbg.DebugLogError("[SpriteAtlasLoadableAsset] Failed to load sprite: " + spriteName);
                    return null;
                }

                // Removes any "(Clone)" text from the name, so "Coin(Clone)" becomes "Coin".
                sprite.name = sprite.name.Replace("(Clone)", "");
                return sprite;
            }

            return null;
        }
    }
}
