/*
 * Spectator controller for orbiting a watched player with a CinemachineFreeLook camera. Look input
 * becomes the FreeLook axes' input values, negated and scaled by the orbit speed. Zoom changes the
 * field of view within 1..179 degrees, and the cycle buttons forward to the camera director. Each
 * Update checks the lock button, which switches the camera's binding mode between the serialized
 * lock mode and the default mode.
 */
using Cinemachine;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public class PlayerSpectatorCameraController : AbstractSpectatorCameraController
    {
        [SerializeField]
        float _closeCameraOrbitSpeed = 0.5f;

        [Header("Camera Lock")]
        [SerializeField]
        CinemachineTransposer.BindingMode _defaultBindingMode;

        [SerializeField]
        CinemachineTransposer.BindingMode _lockBindingMode;

        public override string RightStickActionName => "rotate";
        public override string BumpersDescription => "you_are_watching";

        /// <summary>
        /// Null when the current camera is not a CinemachineFreeLook. The look and zoom handlers
        /// assume a FreeLook camera.
        /// </summary>
        private CinemachineFreeLook FreeLookCamera => _camera as CinemachineFreeLook;

        protected override void HandleMoveHorizontalInput(float axisVal)
        {
        }

        protected override void HandleMoveVerticalInput(float axisVal)
        {
        }

        protected override void HandleLookHorizontalInput(float axisVal)
        {
            // This sets the axis input value instead of adding to it, so the FreeLook reads the
            // latest input each frame. The sign is flipped, and the value is scaled by the orbit
            // speed.
            FreeLookCamera.m_XAxis.m_InputAxisValue = -axisVal * _closeCameraOrbitSpeed;
        }

        protected override void HandleLookVerticalInput(float axisVal)
        {
            FreeLookCamera.m_YAxis.m_InputAxisValue = -axisVal * _closeCameraOrbitSpeed;
        }

        protected override void HandleDepthAxis(float axisVal)
        {
        }

        protected override void HandleZoomAxis(float axisVal)
        {
            // Each call moves the view by one degree with no time scaling. Negative input widens
            // the view up to 179 degrees, and positive input narrows it down to 1.
            if(axisVal < 0)
            {
                FreeLookCamera.m_Lens.FieldOfView = Mathf.Min(FreeLookCamera.m_Lens.FieldOfView + 1f, 179f);
            }
            else if(axisVal > 0)
            {
                FreeLookCamera.m_Lens.FieldOfView = Mathf.Max(FreeLookCamera.m_Lens.FieldOfView - 1f, 1f);
            }
        }

        internal override bool HandleCycleRight()
        {
            return _cameraDirector.CyclePlayerSpectatorCameraRight();
        }

        internal override bool HandleCycleLeft()
        {
            return _cameraDirector.CyclePlayerSpectatorCameraLeft();
        }

        private void Update()
        {
            HandleCameraLock();
        }

        void HandleCameraLock()
        {
            if (!RewiredManager.Instance.RewiredEnabled)
            {
                return;
            }

            // Reads the lock button through RewiredPlayer, which uses _localPlayerIdx. Nothing
            // happens if the camera is not a FreeLook.
            if (RewiredPlayer.GetButtonDown((int)Action.camera_lock))
            {
                if (FreeLookCamera)
                {
                    // Any mode other than the lock mode, including one set elsewhere, switches to
                    // the lock mode. Pressing again restores the default mode.
                    if (FreeLookCamera.m_BindingMode != _lockBindingMode)
                    {
                        FreeLookCamera.m_BindingMode = _lockBindingMode;
                    }
                    else
                    {
                        FreeLookCamera.m_BindingMode = _defaultBindingMode;
                    }
                }
            }
        }
    }
}
