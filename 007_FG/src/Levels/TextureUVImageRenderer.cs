/*
 * Shows a region of a texture by writing a UV offset into a MaterialPropertyBlock on one mesh
 * renderer, so the shared material asset itself is left unchanged. Awake creates the block, so
 * SetImage must not be called before Awake.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace Levels
{
    public class TextureUVImageRenderer : MonoBehaviour
    {
        [SerializeField]
        private MeshRenderer _meshRenderer;

        private MaterialPropertyBlock _propertyBlock;

        /// <summary>
        /// Cached property ID avoids a string lookup on each SetImage call.
        /// </summary>
        private static readonly int MainTexUVOffset = Shader.PropertyToID("_MainTexUVOffset"); 

        private void Awake()
        {
            GDbg.assert(_meshRenderer != null, "[TextureUVImageRenderer] Mesh Renderer is null", this);
            _propertyBlock = new MaterialPropertyBlock();
        }

        public void SetImage(TextureUVImageData imageData)
        {
            // Only x and y carry the offset; z and w are set to zero.
            _propertyBlock.SetVector(MainTexUVOffset, new Vector4(imageData.offsetX, imageData.offsetY,0,0));
            _meshRenderer.SetPropertyBlock(_propertyBlock);
        }

        /// <summary>
        /// Same write as the asset overload, for offsets computed at runtime.
        /// </summary>
        public void SetImage(float offsetX, float offsetY)
        {
            _propertyBlock.SetVector(MainTexUVOffset, new Vector4(offsetX, offsetY, 0, 0));
            _meshRenderer.SetPropertyBlock(_propertyBlock);
        }
    }
}
