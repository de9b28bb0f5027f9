// Stand-in for the engine's sprite atlas: holds its packed sprites; GetSprite hands back a clone of the one named.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        internal readonly List<Sprite> packedSprites = new List<Sprite>();

        public int spriteCount => packedSprites.Count;

        /// <summary>A clone of the packed sprite of that name (named "name(Clone)"), or null.</summary>
        public Sprite GetSprite(string name)
        {
            foreach (Sprite sprite in packedSprites)
                if (sprite != null && sprite.name == name) return Instantiate(sprite);
            return null;
        }
    }
}
