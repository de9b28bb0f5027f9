/*
 * Free-flying spectator camera. LaunchFreeCamera takes over a new virtual camera from the native
 * camera's pose and lens, and borrows the launching controller's bumper text and cycle handlers.
 * It also seeds a target position and rotation. The base-class input handlers move the target
 * along the camera's right and forward axes and world up, and turn the target euler angles. Update
 * eases the transform toward the target each frame and, once a camera is launched, reads
 * capture-tool buttons for speed steps, the sprint toggle and Dutch tilt. Changes to speed and
 * sprint are broadcast as events so listeners can show them.
 */
using System;
using Cinemachine;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public class FreeSpectatorCameraController : AbstractSpectatorCameraController
    {
        [SerializeField]
        float _movementSpeed = 0.5f;

        [SerializeField]
        float _closeCameraOrbitSpeed = 0.5f;

        /// <summary>
        /// Floor for the look speed while sprinting. AxisSpeed uses the larger of this and
        /// _axisSpeed.
        /// </summary>
        [SerializeField]
        float _baseAxisSpeed = 180f;

        /// <summary>
        /// Look speed in degrees per second at full input, after the ±1 clamp. Example: 180 turns 3
        /// degrees per frame at 60 fps.
        /// </summary>
        [SerializeField]
        private float _axisSpeed = 180f;

        /// <summary>
        /// Added to the base speed while sprinting. With the defaults, 0.5 + 50 gives 50.5.
        /// </summary>
        [SerializeField]
        private float _cameraSprintSpeed = 50f;

        [Header("Smoothing")]

        [SerializeField]
        float _movementSmoothing = 15f;

        [SerializeField]
        float _rotationSmoothing = 20f;

        [Header("Advanced")]

        [SerializeField]
        Util.FloatRange _verticalAngleLimits = new Util.FloatRange(-60, 60f);

        [SerializeField]
        bool _invertYAxis = false;

        [SerializeField]
        bool _sprintEnabled = false;

        public override string TriggersActionName => "raise_lower";
        public override string LeftStickActionName => "move";
        public override string RightStickActionName => "rotate";
        public override string BumpersDescription => _bumpersDescription;

        private string _bumpersDescription;

        /// <summary>
        /// Cycle handlers borrowed from the controller that launched this camera. They stay null
        /// until LaunchFreeCamera is called.
        /// </summary>
        Func<bool> _cycleLeftAction;
        Func<bool> _cycleRightAction;

        public struct OnSprintToggled : Events.IEvent
        {
            public bool SprintEnabled;
        }

        public struct OnBaseSpeedChanged : Events.IEvent
        {
            public float SpeedValue;
        }

        public struct OnAxisSpeedChanged : Events.IEvent
        {
            public float SpeedValue;
        }

        private float CameraSprint => _movementSpeed + _cameraSprintSpeed;

        /// <summary>
        /// Example: _axisSpeed 100 and _baseAxisSpeed 180 give 180 while sprinting and 100
        /// otherwise.
        /// </summary>
        private float AxisSpeed => _sprintEnabled ? Mathf.Max(_axisSpeed, _baseAxisSpeed) : _axisSpeed;

        private float MovementSpeed => _sprintEnabled ? CameraSprint : _movementSpeed;

        Vector3 _targetPosition;
        Vector3 _targetEulerRotation;
        /// <summary>
        /// Last broadcast values. They start at 0, so with non-zero speeds the first
        /// HandleCameraSpeed call broadcasts both speeds and turns sprint off.
        /// </summary>
        private float _previousBaseCameraSpeed = 0f;
        private float _previousAxisCameraSpeed = 0f;

        private CinemachineVirtualCamera _freeSpectatorCamera;

        public void LaunchFreeCamera(CinemachineVirtualCamera newCamera, AbstractSpectatorCameraController controllerLaunchedFrom, Camera nativeCamera)
        {
            _freeSpectatorCamera = newCamera;
            _cameraTransform = newCamera.transform;

            // Place the camera in the correct place
            _cameraTransform.SetPositionAndRotation(nativeCamera.transform.position, nativeCamera.transform.rotation);
            newCamera.m_Lens.FieldOfView = nativeCamera.fieldOfView;
            newCamera.m_Lens.FarClipPlane = nativeCamera.farClipPlane;
            newCamera.m_Lens.NearClipPlane = nativeCamera.nearClipPlane;

            // Copy necessary functionality across from controller we are swapping from
            _bumpersDescription = controllerLaunchedFrom.BumpersDescription;
            _cycleLeftAction = controllerLaunchedFrom.HandleCycleLeft;
            _cycleRightAction = controllerLaunchedFrom.HandleCycleRight;

            SetPosition(_cameraTransform.position);
            Vector3 launchEuler = _cameraTransform.localEulerAngles;
            // DeltaAngle maps pitch from 0..360 to −180..180, so 350 becomes −10. Without this,
            // Update's −60..60 clamp would snap a slight upward look to 60.
            launchEuler.x = Mathf.DeltaAngle(0f, launchEuler.x);
            SetLocalRotation(launchEuler);
            // Clears any Dutch tilt left from an earlier session on this camera.
            ResetCamera();

            // Announces the current sprint state so listeners start from the right value.
            Events.Broadcaster.Instance.Broadcast(new OnSprintToggled { SprintEnabled = _sprintEnabled });
        }

        private void ResetCamera()
        {
            _freeSpectatorCamera.m_Lens.Dutch = 0;
        }

        private void Update()
        {
            // Do not do the spectator camera work if we are missing a reference
            if (_cameraTransform == null)
                return;

            _targetEulerRotation.x = Mathf.Clamp(_targetEulerRotation.x, _verticalAngleLimits.Min, _verticalAngleLimits.Max);

            _cameraTransform.position = Vector3.Lerp(_cameraTransform.position, _targetPosition, _movementSmoothing * Time.deltaTime);
            // Yaw in the target euler angles keeps accumulating without wrapping. Quaternion.Euler
            // accepts any angle.
            _cameraTransform.localRotation = Quaternion.Lerp(_cameraTransform.localRotation, Quaternion.Euler(_targetEulerRotation), _rotationSmoothing * Time.deltaTime);

            // Capture tools need the launched virtual camera for Dutch tilt, so they run only
            // after LaunchFreeCamera.
            if (_freeSpectatorCamera != null)
            {
                TryUpdateCaptureTools();
            }
        }

        protected override void HandleMoveHorizontalInput(float axisVal)
        {
            // Movement follows the camera's current facing, so forward includes pitch. Depth moves
            // along world up instead.
            _targetPosition += axisVal * MovementSpeed * _cameraTransform.right * Time.deltaTime;
        }

        protected override void HandleMoveVerticalInput(float axisVal)
        {
            _targetPosition += axisVal * MovementSpeed * _cameraTransform.forward * Time.deltaTime;
        }

        protected override void HandleLookHorizontalInput(float axisVal)
        {
            // Amp up the value
            float value = axisVal * _closeCameraOrbitSpeed;

            // Clamp because of weird controller/shift combination bug
            value = Mathf.Clamp(value, -1f, 1f);

            // Example: input 4 × 0.5 = 2 is clamped to 1, so the yaw step never exceeds AxisSpeed
            // × deltaTime.
            _targetEulerRotation += new Vector3(0f, value * AxisSpeed * Time.deltaTime, 0f);
        }

        protected override void HandleLookVerticalInput(float axisVal)
        {
            // Amp up the value and multiply by -1 to make it more natural
            float value = axisVal * _closeCameraOrbitSpeed * (_invertYAxis ? 1 : -1);

            // Clamp because of weird controller/shift combination bug
            value = Mathf.Clamp(value, -1f, 1f);

            _targetEulerRotation += new Vector3(value * AxisSpeed * Time.deltaTime, 0f, 0f);
        }

        protected override void HandleDepthAxis(float axisVal)
        {
            _targetPosition += axisVal * MovementSpeed * Vector3.up * Time.deltaTime;
        }

        /// <summary>
        /// The base class calls this only for non-joystick input. Each step is one degree per call
        /// and is not scaled by time.
        /// </summary>
        protected override void HandleZoomAxis(float axisVal)
        {
            if (axisVal < 0)
            {
                // Zooming out widens the field of view by one degree per frame of input, up to the
                // widest whole-degree angle a projection allows (zooming in stops at the narrowest).
                _freeSpectatorCamera.m_Lens.FieldOfView = Mathf.Min(_freeSpectatorCamera.m_Lens.FieldOfView + 1f, 179f);
            }
            else if (axisVal > 0)
            {
                _freeSpectatorCamera.m_Lens.FieldOfView = Mathf.Max(_freeSpectatorCamera.m_Lens.FieldOfView - 1f, 1f);
            }
        }

        internal override bool HandleCycleRight()
        {
            // With no borrowed handler this returns false, so the base plays no sound.
            if (_cycleRightAction != null)
            {
                return _cycleRightAction();
            }
            return false;
        }

        internal override bool HandleCycleLeft()
        {
            if (_cycleLeftAction != null)
            {
                return _cycleLeftAction();
            }
            return false;
        }

        /// <summary>
        /// Sets only the target. Update eases the transform there over the following frames.
        /// </summary>
        public void SetPosition(Vector3 position)
        {
            _targetPosition = position;
        }

        /// <summary>
        /// Pitch is clamped to the vertical limits on the next Update.
        /// </summary>
        public void SetLocalRotation(Vector3 localEulerAngles)
        {
            _targetEulerRotation = localEulerAngles;
        }

        private void TryUpdateCaptureTools()
        {
            HandleCameraSpeed();
            HandleCameraSprint();
            HandleCameraTilt();
        }

        void HandleCameraSpeed()
        {
            // When Rewired is disabled, speed buttons are ignored and nothing is broadcast.
            if (!RewiredManager.Instance.RewiredEnabled)
            {
                return;
            }

            if (RewiredPlayer.GetButtonDown((int)Action.camera_increase_base_speed))
            {
                // Steps are 0.2 below 1 and 1 above. Increase trace: 0.5 → 0.7 → 0.9 → 1.1 → 2.1.
                // Decrease trace: 2.1 → 1.1 → 0.1 → −0.1, which is clamped to 0.
                if (_movementSpeed < 1f)
                {
                    _movementSpeed += 0.2f;
                }
                else
                {
                    _movementSpeed += 1f;
                }
            }
            if (RewiredPlayer.GetButtonDown((int)Action.camera_decrease_base_speed))
            {
                if (_movementSpeed <= 1f)
                {
                    _movementSpeed -= 0.2f;
                }
                else
                {
                    _movementSpeed -= 1f;
                }
            }
            if (RewiredPlayer.GetButtonDown((int)Action.camera_increase_axis_speed))
            {
                _axisSpeed += 10f;
            }
            if (RewiredPlayer.GetButtonDown((int)Action.camera_decrease_axis_speed))
            {
                _axisSpeed -= 10f;
            }

            // Look speed never drops below 10 degrees per second. Movement speed stays within
            // 0..100.
            _axisSpeed = Mathf.Max(_axisSpeed, 10f);
            _movementSpeed = Mathf.Clamp(_movementSpeed, 0f, 100f);

            // Any change to the base speed turns sprint off first, so the broadcast value is the
            // unsprinted speed. Floats are compared exactly.
            if (_previousBaseCameraSpeed != _movementSpeed)
            {
                if (_sprintEnabled)
                {
                    _sprintEnabled = false;
                    Events.Broadcaster.Instance.Broadcast(new OnSprintToggled { SprintEnabled = _sprintEnabled });
                }
                _previousBaseCameraSpeed = _movementSpeed;
                Events.Broadcaster.Instance.Broadcast(new OnBaseSpeedChanged { SpeedValue = _movementSpeed });
            }

            if (_previousAxisCameraSpeed != _axisSpeed)
            {
                if (_sprintEnabled)
                {
                    _sprintEnabled = false;
                    Events.Broadcaster.Instance.Broadcast(new OnSprintToggled { SprintEnabled = _sprintEnabled });
                }
                _previousAxisCameraSpeed = _axisSpeed;
                // Sprint is always off at this point, so AxisSpeed equals _axisSpeed.
                Events.Broadcaster.Instance.Broadcast(new OnAxisSpeedChanged { SpeedValue = AxisSpeed });
            }
        }

        private void HandleCameraSprint()
        {
            if (!RewiredManager.Instance.RewiredEnabled)
            {
                return;
            }

            // The toggle fires on release. The broadcasts then report the sprint-aware speeds.
            if (RewiredPlayer.GetButtonUp((int)Action.camera_sprint))
            {
                _sprintEnabled = !_sprintEnabled;
                Events.Broadcaster.Instance.Broadcast(new OnBaseSpeedChanged { SpeedValue = MovementSpeed });
                Events.Broadcaster.Instance.Broadcast(new OnAxisSpeedChanged { SpeedValue = AxisSpeed });
                Events.Broadcaster.Instance.Broadcast(new OnSprintToggled { SprintEnabled = _sprintEnabled });
            }
        }

        void HandleCameraTilt()
        {
            // There is no Rewired-enabled check here. Holding tilt changes Dutch by half of
            // AxisSpeed per second, for example 90 degrees per second at 180, with no limit.
            if (RewiredPlayer.GetButton((int)Action.camera_tilt_left))
            {
                _freeSpectatorCamera.m_Lens.Dutch += AxisSpeed * 0.5f * Time.deltaTime;
            }
            if (RewiredPlayer.GetButton((int)Action.camera_tilt_right))
            {
                _freeSpectatorCamera.m_Lens.Dutch -= AxisSpeed * 0.5f * Time.deltaTime;
            }
        }
    }
}
