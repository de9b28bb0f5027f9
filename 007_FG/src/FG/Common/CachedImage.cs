/*
 * Pairs a texture with a caller-supplied memory size, which the struct neither computes nor
 * checks.
 */
using UnityEngine;

namespace FG.Common
{
    public struct CachedImage
    {
        public Texture2D Texture { get; }

        // Memory size
        public int InMemSize { get; }

        public CachedImage(Texture2D texture, int inMemSize)
        {
            Texture = texture;
            InMemSize = inMemSize;
        }
    }
}
