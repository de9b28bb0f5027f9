/*
 * Draws the tracked x-ray renderers into a temporary mask render target, exposes that target as
 * the global _CharacterMap texture, and blits each camera frame through a post-process material
 * configured from XRayConfig. The tracker's register and deregister events sort renderers into
 * three part lists: upper costume, lower costume and lodded body. Each frame, Update picks the
 * first visible renderer from each list and rebuilds the command buffer only when a pick changes.
 * A tracker UpdatedEvent broadcast also triggers a rebuild. While the local player's teleport
 * state is active, the blit skips the material.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

using FG.Common;
using FG.Common.Character;

using Events;

namespace BrisaRa.Rendering.XRay
{
    [RequireComponent(typeof(Camera))]
    public class XRayCameraRenderer : MonoBehaviour
    {
        [SerializeField]
        private XRayConfig _config = null;
        [SerializeField]
        private Material _cameraPostProcessMaterial = null;
        [SerializeField]
        private Material _meshRendererMaskMaterial = null;

        Camera _camera = null;

        /// <summary>
        /// Set from the local player's teleport state. While it is true, the frame is copied
        /// without the post-process material.
        /// </summary>
        bool _skipMaterialOnBlit = false;

        /// <summary>
        /// These are accumulated texture offsets and they are never wrapped. For example,
        /// ScrollSpeedX 1 at 60 fps adds 1/60 × 1 × 0.1 ≈ 0.00167 per frame, which is 0.1 per
        /// second.
        /// </summary>
        float _offsetScrollX = 0.0f;
        float _offsetScrollY = 0.0f;

        EventSystem.Handle _teleportStateUpdatedEventHandle;
        EventSystem.Handle _xRayMeshRendererTrackerUpdatedEventHandle;

        CommandBuffer _commandBuffer = null;
        /// <summary>
        /// Records whether the buffer is attached to the camera, so that a removal is only
        /// attempted after an add.
        /// </summary>
        bool _bufferAdded = false;

        /// <summary>
        /// These are candidate renderers for each part, filled and emptied by the tracker's
        /// registered and deregistered events.
        /// </summary>
        List<XRayMeshRenderer> _bodyLODRenderers = new List<XRayMeshRenderer>();
        List<XRayMeshRenderer> _lowerCostumeLODRenderers = new List<XRayMeshRenderer>();
        List<XRayMeshRenderer> _upperCostumeLODRenders = new List<XRayMeshRenderer>();
        int _currentLodLevel = 0;

        /// <summary>
        /// Holds the single renderer drawn into the mask for each part. Only Update sets these, and
        /// the disable handler clears them.
        /// </summary>
        XRayMeshRenderer _currentBodyLODRenderer = null;
        XRayMeshRenderer _currentUpperLODRenderer = null;
        XRayMeshRenderer _currentLowerLODRenderer = null;

        /// <summary>
        /// These are per-instance copies of the mask material, so each costume's wind values can be
        /// written in without touching the shared mask asset.
        /// </summary>
        Material _lwCostumeMaskMaterialInst;
        Material _upCostumeMaskMaterialInst;

        private readonly int _mapPropertyID = Shader.PropertyToID("_CharacterMap");

        // Called just after the camera has finished rendering the scene. Use it to blit in our post process material.
        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (!_skipMaterialOnBlit)
            {
                Graphics.Blit(source, destination, _cameraPostProcessMaterial);
            }
            else
            {
                Graphics.Blit(source, destination);
            }

            // These properties are set after the blit, so a change in the config shows from the
            // next frame.
            if (_config.CustomProperties)
            {
                _cameraPostProcessMaterial.SetColor("_CulCol", _config.Colour);
                _cameraPostProcessMaterial.SetFloat("_CulTexInt", _config.IntensityAdd);
                _cameraPostProcessMaterial.SetFloat("_CulTexMulti", _config.IntensityMultiply);
                _cameraPostProcessMaterial.SetTexture("_CulTex", _config.Texture);
                _cameraPostProcessMaterial.mainTextureScale = new Vector2(_config.TileX, _config.TileY);
            }

            // The offset is written to the _CulTex texture slot every frame while scrolling is on.
            if (_config.ShouldScroll)
            {
                _offsetScrollX += Time.deltaTime * _config.ScrollSpeedX * 0.1f;
                _offsetScrollY += Time.deltaTime * _config.ScrollSpeedY * 0.1f;
                _cameraPostProcessMaterial.SetTextureOffset("_CulTex", new Vector2(_offsetScrollX, _offsetScrollY));
            }
        }

        private void HandleXRayMeshRendererTrackerUpdatedEvent(XRayMeshRendererTracker.UpdatedEvent evt)
        {
            // The null check guards against an event arriving after the tracker has been
            // destroyed.
            if (XRayMeshRendererTracker.Instance != null)
            {
                UpdateCommandBuffer(XRayMeshRendererTracker.Instance.ActiveRenderers);
            }
        }

        private void HandleTeleportStateUpdatedEvent(MotorFunctionTeleportStateActive.LocalPlayerUpdatedEvent evt)
        {
            _skipMaterialOnBlit = evt.IsActive;
        }

        /// <summary>
        /// The first visible lodded renderer is taken; a change is reported only when it differs
        /// from the current one. If the current one is still visible but comes later in the list,
        /// an earlier visible one replaces it.
        /// </summary>
        private bool UpdateCurrentRenderer(List<XRayMeshRenderer> renderers, ref XRayMeshRenderer currentRenderer)
        {
            // Iterates through the passed renderers.
            // If a XRayMeshRenderer exists and is visible, set that as the current renderer for that type (body, upperlod, lowerlod)
            foreach (var xRayMeshRenderer in renderers)
            {
                // If the mask material is null, every candidate is skipped, so no pick is made and
                // false is returned.
                if (xRayMeshRenderer != null && _meshRendererMaskMaterial != null)
                {
                    if (xRayMeshRenderer.IsLodded && xRayMeshRenderer.Renderer.isVisible)
                    {
                        // This returns true only when the pick changes. For example, if the same
                        // renderer is visible in two frames running, the second call returns
                        // false.
                        bool changed = xRayMeshRenderer != currentRenderer;
                        currentRenderer = xRayMeshRenderer;
                        return changed;
                    }
                }
            }
            // When no candidate is visible, the previous pick is kept, so a part that has gone
            // off-screen is still drawn into the mask.
            return false;
        }

        // Adds a command buffer to render the meshrenderers to the current screen (mostly for skinned mesh renderers to be shown first)
        private void UpdateCommandBuffer(List<XRayMeshRenderer> renderers)
        {
            if (_camera != null && _commandBuffer != null)
            {
                // The buffer is detached before rebuilding, so it is never attached twice to the
                // same camera event.
                RemoveCommandBuffer();

                // With nothing to draw, the mask is set to plain black and the buffer stays
                // detached.
                if (renderers.Count == 0 && _currentBodyLODRenderer == null && _currentLowerLODRenderer == null && _currentUpperLODRenderer == null)
                {
                    Shader.SetGlobalTexture(_mapPropertyID, Texture2D.blackTexture);
                    return;
                }

                _commandBuffer.Clear();

                int temp1ID = Shader.PropertyToID("_Temp1");
                // The temporary target is camera-sized (-1, -1) with a 24-bit depth buffer.
                // Clearing both colour and depth to black leaves only the drawn renderers marked
                // in the mask.
                _commandBuffer.GetTemporaryRT(temp1ID, -1, -1, 24, FilterMode.Bilinear);
                _commandBuffer.SetRenderTarget(temp1ID);
                _commandBuffer.ClearRenderTarget(true, true, Color.black);

                // Each costume part is drawn with its own material copy, so that part's copied
                // wind values are used.
                if (_currentBodyLODRenderer != null)
                    _commandBuffer.DrawRenderer(_currentBodyLODRenderer.Renderer, _meshRendererMaskMaterial);
                if (_currentLowerLODRenderer != null)
                    _commandBuffer.DrawRenderer(_currentLowerLODRenderer.Renderer, _lwCostumeMaskMaterialInst);
                if (_currentUpperLODRenderer != null)
                    _commandBuffer.DrawRenderer(_currentUpperLODRenderer.Renderer, _upCostumeMaskMaterialInst);

                // Lodded renderers are drawn only through the three picks above. Every non-lodded
                // tracked renderer is drawn with the shared mask material.
                foreach (var xRayMeshRenderer in renderers)
                {
                    if (!xRayMeshRenderer.IsLodded)
                    {
                        _commandBuffer.DrawRenderer(xRayMeshRenderer.Renderer, _meshRendererMaskMaterial);
                    }
                }

                _commandBuffer.SetGlobalTexture(_mapPropertyID, temp1ID);
                // The buffer runs at AfterDepthTexture, a pass that exists because Awake sets the
                // camera's depthTextureMode.
                _camera.AddCommandBuffer(CameraEvent.AfterDepthTexture, _commandBuffer);
                _bufferAdded = true;
            }
        }

        // dispose will also fully clear the buffer rendering calls, dispose if you know you are done with the command buffer.
        private void RemoveCommandBuffer(bool dispose = false)
        {
            if (_camera != null && _commandBuffer != null && _bufferAdded)
            {
                _camera.RemoveCommandBuffer(CameraEvent.AfterDepthTexture, _commandBuffer);
                _bufferAdded = false;
                if (dispose)
                {
                    _commandBuffer.Dispose();
                }
            }
        }

        private void Awake()
        {
            // The same client check appears in OnDestroy, so deregistration only happens for what
            // was registered here.
            if (GameStateView.Instance.HasGameClient)
            {
                // Get our camera and make sure it renders to depth.
                _camera = GetComponent<Camera>();

                if (_camera != null)
                {
                    _camera.depthTextureMode = DepthTextureMode.Depth;
                    _commandBuffer = new CommandBuffer { name = "XRayMeshRenderer Mask CommandBuffer" };

                    if (_config == null)
                    {
                        Debug.LogError("XRayCameraRenderer.Initialize: No XRayConfig was assigned.");
                    }
                }
                else
                {
                    Debug.LogError("XRayCameraRenderer.Initialize: Script needs to be attached to a camera.");
                }

                // Disabling the component stops Update and OnRenderImage when setup fails. The
                // event handlers below are still registered either way.
                enabled = (_camera != null) && (_config != null) && (_commandBuffer != null);

                _xRayMeshRendererTrackerUpdatedEventHandle = Broadcaster.Instance.Register<XRayMeshRendererTracker.UpdatedEvent>(HandleXRayMeshRendererTrackerUpdatedEvent);
                _teleportStateUpdatedEventHandle = Broadcaster.Instance.Register<MotorFunctionTeleportStateActive.LocalPlayerUpdatedEvent>(HandleTeleportStateUpdatedEvent);
            }
            else
            {
                Destroy(this);
            }
        }
        /// <summary>
        /// Copies all eighteen per-axis wind values (six each for X, Y and Z) from a costume's own
        /// material to its mask copy.
        /// </summary>
        private void CopyWindProperties(Material baseMat, Material maskMat)
        {
            maskMat.SetFloat("_UseX", baseMat.GetFloat("_UseX"));
            maskMat.SetFloat("_AmplitudeX", baseMat.GetFloat("_AmplitudeX"));
            maskMat.SetFloat("_FrequencyX", baseMat.GetFloat("_FrequencyX"));
            maskMat.SetFloat("_AnimationSpeedX", baseMat.GetFloat("_AnimationSpeedX"));
            maskMat.SetFloat("_StepComparisonX", baseMat.GetFloat("_StepComparisonX"));
            maskMat.SetFloat("_StepEdgeX", baseMat.GetFloat("_StepEdgeX"));
            maskMat.SetFloat("_UseY", baseMat.GetFloat("_UseY"));
            maskMat.SetFloat("_AmplitudeY", baseMat.GetFloat("_AmplitudeY"));
            maskMat.SetFloat("_FrequencyY", baseMat.GetFloat("_FrequencyY"));
            maskMat.SetFloat("_AnimationSpeedY", baseMat.GetFloat("_AnimationSpeedY"));
            maskMat.SetFloat("_StepComparisonY", baseMat.GetFloat("_StepComparisonY"));
            maskMat.SetFloat("_StepEdgeY", baseMat.GetFloat("_StepEdgeY"));
            maskMat.SetFloat("_UseZ", baseMat.GetFloat("_UseZ"));
            maskMat.SetFloat("_AmplitudeZ", baseMat.GetFloat("_AmplitudeZ"));
            maskMat.SetFloat("_FrequencyZ", baseMat.GetFloat("_FrequencyZ"));
            maskMat.SetFloat("_AnimationSpeedZ", baseMat.GetFloat("_AnimationSpeedZ"));
            maskMat.SetFloat("_StepComparisonZ", baseMat.GetFloat("_StepComparisonZ"));
            maskMat.SetFloat("_StepEdgeZ", baseMat.GetFloat("_StepEdgeZ"));
        }

        /// <summary>
        /// The checks are ordered so that a costume renderer never also lands in the body list.
        /// Non-lodded, non-costume renderers are not stored here, because UpdateCommandBuffer reads
        /// them straight from the tracker's list. Each costume with a wind shader overwrites the
        /// shared copy's values, so the last one registered wins.
        /// </summary>
        private void OnXRayMeshRendererEnabled(XRayMeshRenderer renderer)
        {
            if (renderer.IsLwCostume)
            {
                _lowerCostumeLODRenderers.Add(renderer);
                if (renderer.Renderer.sharedMaterial.HasProperty("_IsWindShader"))
                {
                    CopyWindProperties(renderer.Renderer.sharedMaterial, _lwCostumeMaskMaterialInst);
                }
            }
            else if (renderer.IsUpCostume)
            {
                _upperCostumeLODRenders.Add(renderer);
                if (renderer.Renderer.sharedMaterial.HasProperty("_IsWindShader"))
                {
                    CopyWindProperties(renderer.Renderer.sharedMaterial, _upCostumeMaskMaterialInst);
                }
            }
            else if (renderer.IsLodded)
            {
                _bodyLODRenderers.Add(renderer);
            }
        }

        private void OnXRayMeshRendererDisabled(XRayMeshRenderer renderer)
        {
            if (renderer.IsLwCostume)
            {
                _lowerCostumeLODRenderers.Remove(renderer);
                // A pick is cleared only if it is the renderer being removed, so
                // UpdateCommandBuffer never draws a renderer that has left the lists.
                if (renderer == _currentLowerLODRenderer)
                {
                    _currentLowerLODRenderer = null;
                }
            }
            else if (renderer.IsUpCostume)
            {
                _upperCostumeLODRenders.Remove(renderer);
                if (renderer == _currentUpperLODRenderer)
                {
                    _currentUpperLODRenderer = null;
                }
            }
            else if (renderer.IsLodded)
            {
                _bodyLODRenderers.Remove(renderer);
                // The body pick is cleared whichever body renderer was removed. The next Update
                // picks the first visible one again.
                _currentBodyLODRenderer = null;
            }

            // When nothing is tracked, the buffer is detached here, and Update stops rebuilding
            // while the count stays zero.
            if (XRayMeshRendererTracker.Instance.ActiveRenderers.Count == 0)
            {
                RemoveCommandBuffer();
            }
        }

        
        private void Update()
        {
            if (XRayMeshRendererTracker.Instance.ActiveRenderers.Count > 0)
            {
                // The | does not short-circuit, so every part is checked each frame. Upper costume
                // goes first, then lower, then body.
                bool isUpdatedRenderer = UpdateCurrentRenderer(_upperCostumeLODRenders, ref _currentUpperLODRenderer) |
                    UpdateCurrentRenderer(_lowerCostumeLODRenderers, ref _currentLowerLODRenderer) |
                    UpdateCurrentRenderer(_bodyLODRenderers, ref _currentBodyLODRenderer);

                // A rebuild happens only when a pick changes. Visibility changes that leave every
                // pick the same cost nothing.
                if (isUpdatedRenderer)
                {
                    UpdateCommandBuffer(XRayMeshRendererTracker.Instance.ActiveRenderers);
                }
            }
        }


        /// <summary>
        /// Start runs after the Awake of every object loaded with this one, so a tracker in the
        /// same scene has already set Instance.
        /// </summary>
        private void Start()
        {
            if (XRayMeshRendererTracker.Instance != null)
            {
                XRayMeshRendererTracker.Instance.MeshRendererRegistered += OnXRayMeshRendererEnabled;
                XRayMeshRendererTracker.Instance.MeshRendererDeregistered += OnXRayMeshRendererDisabled;

                // This builds the buffer for renderers that registered before this subscription.
                // No costume pick exists yet, because only Update sets the picks.
                UpdateCommandBuffer(XRayMeshRendererTracker.Instance.ActiveRenderers);
            }

            _lwCostumeMaskMaterialInst = new Material(_meshRendererMaskMaterial);
            _upCostumeMaskMaterialInst = new Material(_meshRendererMaskMaterial);
        }

        private void OnDestroy()
        {
            if (GameStateView.Instance.HasGameClient)
            {
                // Passing true detaches the buffer and then disposes it.
                RemoveCommandBuffer(true);
                if (XRayMeshRendererTracker.Instance != null)
                {
                    XRayMeshRendererTracker.Instance.MeshRendererRegistered -= OnXRayMeshRendererEnabled;
                    XRayMeshRendererTracker.Instance.MeshRendererDeregistered -= OnXRayMeshRendererDisabled;
                }

                Broadcaster.Instance.Deregister(_xRayMeshRendererTrackerUpdatedEventHandle);
                Broadcaster.Instance.Deregister(_teleportStateUpdatedEventHandle);

            }
            
            // The material copies are destroyed outside the client check, so they are released
            // whenever Start has created them.
            if (_lwCostumeMaskMaterialInst != null)
                Destroy(_lwCostumeMaskMaterialInst);
            if (_upCostumeMaskMaterialInst != null)
                Destroy(_upCostumeMaskMaterialInst);
        }
    }
}
