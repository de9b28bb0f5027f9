/*
 * Lights a map marker when the local player's current node matches this marker's coordinate and
 * dims it otherwise. It listens for StarlinkPlayerNodeChanged and writes lit or unlit colours into
 * a MaterialPropertyBlock on one renderer. Until the game is counting down or playing, designers
 * can flip _lightToggleForIntroCam in the inspector to light or dim the marker by hand. After that
 * point the marker is reset to unlit and the toggle is no longer read.
 */
using Events;
using FG.Common;
using FG.Common.Network;
using Rennelor.Tools.Utils;
using System.Collections;
using UnityEngine;

namespace Levels.Starlink
{
    public class StarlinkMapNode : FGBehaviour
    {
        [SerializeField]
        private Vector2Int _coordinate;

        /// <summary>
        /// Kept so that OnDestroy can deregister the same handler registered in Awake.
        /// </summary>
        private Events.EventSystem.Handle _playerNodeChanged;

        [SerializeField]
        private MeshRenderer _nodeMeshRenderer;

        private MaterialPropertyBlock _materialPropertyBlock;

        private bool _isNodeMarkerEnabled = false;

        [ColorUsage(true, true)]
        [SerializeField]
        private Color _unlitColour = Color.white;

        [ColorUsage(true, true)]
        [SerializeField]
        private Color _litColour = Color.white;

        [ColorUsage(true, true)]
        [SerializeField]
        private Color _litEmissionColour = Color.white;

        /// <summary>
        /// Property ids are looked up once per instance instead of on every colour write.
        /// </summary>
        private readonly int ShaderColorId = Shader.PropertyToID("_Color");
        private readonly int ShaderEmissionColorId = Shader.PropertyToID("_EmissionColor");

        [SerializeField]
        private bool _debugDisplayLitColour = false;

        [SerializeField]
        private bool _lightToggleForIntroCam = false;

        private bool _cachedToggle;

        private bool _hasIntroCamFinished = false;

        public void Awake()
        {
            _playerNodeChanged = Events.Broadcaster.Instance.Register<StarlinkPlayerNodeChanged>(OnLocalPlayerCurrentNodeChanged);

            _materialPropertyBlock = new MaterialPropertyBlock();

            // Must come after the block is created, because UpdateMaterialPropertyBlock does
            // nothing while the block is null.
            DisableMarker();

            // Caching the starting value means Update reacts only to later inspector changes, not
            // to the initial setting.
            _cachedToggle = _lightToggleForIntroCam;

            StartCoroutine(WaitForGameState());
        }
        private void OnDestroy()
        {
            Events.Broadcaster.Instance.Deregister(_playerNodeChanged);
        }
        private IEnumerator WaitForGameState()
        {
            yield return CoroutineUtils.WaitUntil(() => GameState != null); //Required for dev purposes
            // The wait ends at the countdown or play phase, which marks the intro camera as
            // finished.
            yield return CoroutineUtils.WaitUntil(() => (GameState.IsGameCountingDown || GameState.IsGamePlaying)); //Intro cam over, game has hit the floor

            _hasIntroCamFinished = true;
            // Clears any lit state left over from the intro toggle before gameplay starts.
            DisableMarker();
        }

        private void Update()
        {
            //Let levels designers toggle at will
            if (!_hasIntroCamFinished &&
                _lightToggleForIntroCam != _cachedToggle)
            {
                // Each change to the toggle is applied once, and only while the intro has not
                // finished.
                _cachedToggle = _lightToggleForIntroCam;
                UpdateMaterialPropertyBlock(_lightToggleForIntroCam);
            }
        }

        private void OnLocalPlayerCurrentNodeChanged(StarlinkPlayerNodeChanged evt)
        {
            // Acts only on transitions. A null coordinate never equals a Vector2Int, so leaving
            // every node turns the marker off.
            if (_isNodeMarkerEnabled)
            {
                if (evt.NodeCoordinate != _coordinate)
                {
                    DisableMarker();
                }
            }
            else
            {
                if (evt.NodeCoordinate == _coordinate)
                {
                    EnableMarker();
                }
            }
        }

        private void DisableMarker()
        {
            _isNodeMarkerEnabled = false;
            UpdateMaterialPropertyBlock(_isNodeMarkerEnabled);
        }

        private void EnableMarker()
        {
            _isNodeMarkerEnabled = true;
            UpdateMaterialPropertyBlock(_isNodeMarkerEnabled);
        }

        private void UpdateMaterialPropertyBlock(bool isEnabled)
        {
            if (_materialPropertyBlock != null)
            {
                if (isEnabled)
                {
                    _materialPropertyBlock.SetColor(ShaderColorId, _litColour);
                    _materialPropertyBlock.SetColor(ShaderEmissionColorId, _litEmissionColour);
                }
                else
                {
                    _materialPropertyBlock.SetColor(ShaderColorId, _unlitColour);
                    // The unlit state forces emission to black whatever _litEmissionColour holds.
                    _materialPropertyBlock.SetColor(ShaderEmissionColorId, Color.black);
                }

                // The property block overrides colours on this renderer only and leaves the shared
                // material unchanged.
                _nodeMeshRenderer.SetPropertyBlock(_materialPropertyBlock);
            }
        }

        public void ReapplyMaterialPropertyBlock()
        {
        }
    }
}
