/*
 * Holds glitch and noise settings for a screen overlay and packs them into a property block built
 * from a renderer; the board VFX keeps one for normal play and one for the fanfare.
 */
using UnityEngine;

namespace Levels.PixelPerfect
{
    [CreateAssetMenu(fileName = "PixelPerfectScreenVFXValues", menuName = "Scriptable Objects/Levels/Pixel Perfect/Screen VFX Values")]
    public class PixelPerfectScreenVFXSO : ScriptableObject
    {
        public float GlitchTextureScaleU = 0.05f;
        public float GlitchTextureScaleV = 0.07f;
        public float GlitchScrollSpeedU = 7.04f;
        public float GlitchScrollSpeedV = 8.95f;
        public float NoiseIntensity = 0.02f;

        private MaterialPropertyBlock _propertyBlock;
        public MaterialPropertyBlock PropertyBlock { get => _propertyBlock; }

        /// <summary>
        /// Copies the renderer's current block first so its other properties are kept, then sets
        /// the five shader floats. As with the pixel settings, each call replaces the stored block.
        /// </summary>
        public void Initialise(Renderer renderer)
        {
            // Grab a new prop block
            _propertyBlock = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(_propertyBlock);

            _propertyBlock.SetFloat("_GlitchTextureScaleU", GlitchTextureScaleU);
            _propertyBlock.SetFloat("_GlitchTextureScaleV", GlitchTextureScaleV);
            _propertyBlock.SetFloat("_GlitchScrollSpeedU", GlitchScrollSpeedU);
            _propertyBlock.SetFloat("_GlitchScrollSpeedV", GlitchScrollSpeedV);
            _propertyBlock.SetFloat("_NoiseIntensity", NoiseIntensity);
        }
    }
}
