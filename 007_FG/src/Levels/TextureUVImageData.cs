/*
 * Asset that stores one UV offset pair, applied to a mesh by TextureUVImageRenderer.SetImage to
 * show part of a texture.
 */
using FG.Common;
using UnityEngine;

namespace Levels
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "TextureUVImage_", menuName = "Fall Guys/Levels/Texture UV Image", order = 2)]
    public class TextureUVImageData : ScriptableObject
    {
        public float offsetX;
        public float offsetY;
    }
}
