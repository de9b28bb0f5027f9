/*
 * Shows the scanner beam mesh only while the scanner is in Tell or Scanning, setting its inner and
 * outer corner colours for each state through a MaterialPropertyBlock. A standalone server skips
 * the colour work but still toggles the renderer. PlayerDetected has no case, so the look left by
 * Scanning stays until the next handled state arrives.
 */
using FG.Common;
using UnityEngine;

namespace Levels.Obstacles
{
    public class VFX_VirusScanner : FGBehaviour
    {
        /// <summary>
        /// Shader property IDs are looked up once, so SetColor avoids a string lookup on every
        /// change.
        /// </summary>
        private readonly int ShaderColorInsideId = Shader.PropertyToID("_CornerColorInside");
        private readonly int ShaderColorOutsideId = Shader.PropertyToID("_CornerColorOutside");

        [SerializeField] private COMMON_VirusScanner _scanner;
        [SerializeField] private MeshRenderer _meshRenderer;
        [SerializeField] private Color _tellStateCornerColourInside;
        [SerializeField] private Color _tellStateCornerColourOutside;
        [SerializeField] private Color _activeStateCornerColourInside;
        [SerializeField] private Color _activeStateCornerColourOutside;
        
        private MaterialPropertyBlock _propertyBlock;
        public MeshRenderer MeshRenderer => _meshRenderer;

        private void Start()
        {
            // The block is created before subscribing because the handler writes into it; the mesh
            // stays hidden until the first Tell or Scanning.
            _propertyBlock = new MaterialPropertyBlock();
            
            _meshRenderer.enabled = false;
            _scanner.OnStateChanged += OnScannerStateChanged;
        }
        
        private void OnDestroy()
        {
            _scanner.OnStateChanged -= OnScannerStateChanged;
        }

        private void OnScannerStateChanged(COMMON_VirusScanner.VirusScannerState newState)
        {
            switch (newState)
            {
                case COMMON_VirusScanner.VirusScannerState.Inactive:
                    _meshRenderer.enabled = false;
                    break;
                
                case COMMON_VirusScanner.VirusScannerState.Tell:
                    if (!GameState.IsStandaloneServer)
                    {
                        // A property block overrides the colours on this renderer without creating
                        // a new material instance.
                        _propertyBlock.SetColor(ShaderColorInsideId, _tellStateCornerColourInside);
                        _propertyBlock.SetColor(ShaderColorOutsideId, _tellStateCornerColourOutside);
                        _meshRenderer.SetPropertyBlock(_propertyBlock);
                    }

                    _meshRenderer.enabled = true;
                    break;
                
                case COMMON_VirusScanner.VirusScannerState.Scanning:
                    if (!GameState.IsStandaloneServer)
                    {
                        _propertyBlock.SetColor(ShaderColorInsideId, _activeStateCornerColourInside);
                        _propertyBlock.SetColor(ShaderColorOutsideId, _activeStateCornerColourOutside);
                        _meshRenderer.SetPropertyBlock(_propertyBlock);
                    }

                    _meshRenderer.enabled = true;
                    break;
            }
        }
    }
}
