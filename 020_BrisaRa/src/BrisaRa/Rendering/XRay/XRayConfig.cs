/*
 * Holds designer-set values for the x-ray post-process, which XRayCameraRenderer reads every frame
 * through the read-only properties. Colour, texture, intensities and tiling reach the material
 * only when CustomProperties is on. The scroll speeds are used only when ShouldScroll is on.
 */
using UnityEngine;

namespace BrisaRa.Rendering.XRay
{
    [CreateAssetMenu(menuName = "Fall Guys/Graphics/XRayConfig")]
    public class XRayConfig : ScriptableObject
    {
        [Header("Custom Properties")]
        [SerializeField]
        private bool _customProperties = false;
        [SerializeField]
        private Color _colour;
        [SerializeField]
        private Texture2D _texture;
        [SerializeField]
        private float _intensityAdd = 0.6f;
        [SerializeField]
        private float _intensityMultiply = 1.0f;
        /// <summary>
        /// Tiling is applied as mainTextureScale, so 2 repeats the main texture twice across each
        /// axis.
        /// </summary>
        [SerializeField]
        private float _tileX = 1.0f;
        [SerializeField]
        private float _tileY = 1.0f;

        [Header("Scroll Texture")]
        [SerializeField]
        private bool _shouldScroll = false;
        /// <summary>
        /// The renderer scales these speeds by 0.1, so 1.0 moves the offset by 0.1 per second.
        /// </summary>
        [SerializeField]
        private float _scrollSpeedX = 1.0f;
        [SerializeField]
        private float _scrollSpeedY = 1.0f;

        public bool CustomProperties => _customProperties;
        public Color Colour => _colour;
        public Texture2D Texture => _texture;
        public float IntensityAdd => _intensityAdd;
        public float IntensityMultiply => _intensityMultiply;
        public float TileX => _tileX;
        public float TileY => _tileY;
        public bool ShouldScroll => _shouldScroll;
        public float ScrollSpeedX => _scrollSpeedX;
        public float ScrollSpeedY => _scrollSpeedY;
    }
}
