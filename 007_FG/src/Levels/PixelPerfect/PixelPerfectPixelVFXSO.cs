/*
 * Holds one HDR colour and builds a property block that writes it to a named shader property.
 */
using UnityEngine;

namespace Levels.PixelPerfect
{
    [CreateAssetMenu(fileName = "PixelPerfectTileVFXValues", menuName = "Scriptable Objects/Levels/Pixel Perfect/Tile VFX Values")]
    public class PixelPerfectPixelVFXSO : ScriptableObject
    {
        [SerializeField] private string _materialPropertyName = "_Color";
        [ColorUsage(false, true)]
        public Color Colour;

        private MaterialPropertyBlock _propertyBlock;
        public MaterialPropertyBlock PropertyBlock { get => _propertyBlock; }

        /// <summary>
        /// Each call replaces the block held by this asset, so renderers sharing the asset share
        /// the block built last; PropertyBlock is null until the first call.
        /// </summary>
        public void Initialise(Renderer renderer)
        {
            // Grab a new prop block
            _propertyBlock = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(_propertyBlock);

            _propertyBlock.SetColor(_materialPropertyName, Colour);
        }
    }
}
