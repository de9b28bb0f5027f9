/*
 * Shows one pixel's on or off look by swapping between two colour property blocks on its mesh
 * renderer. During gameplay it also plays a tile sound for a nearby listener.
 */
using FMODUnity;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.PixelPerfect
{
    // Use a prop block rather than assign hard material
    [RequireComponent(typeof(MeshRenderer))]
    public class PixelPerfectPixelVFX : BinaryStateVFX
    {
        [SerializeField] private MeshRenderer _meshRenderer;

        public PixelPerfectPixelVFXSO ActiveConfig;
        public PixelPerfectPixelVFXSO InactiveConfig;

        [HideInInspector] public bool ExpandActiveConfig = false;
        [HideInInspector] public bool ExpandInactiveConfig = false;

        /// <summary>
        /// 30 units squared, compared against sqrMagnitude.
        /// </summary>
        private const float MaxDistanceToPlayAudioSqr = 900;

        #region Unity Messages

        private void Awake()
        {
            // Falls back to a renderer on this object or its children when none is assigned.
            if (_meshRenderer == null)
                _meshRenderer = GetComponentInChildren<MeshRenderer>();

            // Both blocks start from the renderer's current properties, so they are built only
            // once the renderer is known.
            ActiveConfig.Initialise(_meshRenderer);
            InactiveConfig.Initialise(_meshRenderer);
        }

        #endregion

        #region BinaryStateVFX

        public override void ShowState(bool newState, bool duringGameplay)
        {
            _meshRenderer.SetPropertyBlock(newState ? ActiveConfig.PropertyBlock : InactiveConfig.PropertyBlock);

            // Only gameplay changes make a sound; the look changes either way.
            if (duringGameplay)
            {
                StudioListener currentPlayerListener = Singleton<AudioManager>.Instance.Listener;
                if (currentPlayerListener != null)
                {
                    // Work out how far the player is away from this emitter, and if its too far away just don't play the sound
                    float sqrDist = (currentPlayerListener.transform.position - _meshRenderer.transform.position).sqrMagnitude;
                    if (sqrDist <= MaxDistanceToPlayAudioSqr)
                    {
                        AudioManager.PlayOneShot(
                            newState ? AudioManager.EventMasterData.PixelPerfectTileWhitened : AudioManager.EventMasterData.PixelPerfectTileBlacked,
                            _meshRenderer.transform.position
                        );
                    }
                }
            }
        }

        #endregion
    }
}
