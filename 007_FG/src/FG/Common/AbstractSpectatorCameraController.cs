/*
 * Base component for spectator cameras that turns input into camera control. Each call to
 * HandleCameraControl reads Rewired player 0's move, look and depth axes and passes them to the
 * abstract handlers that each subclass implements. Look input is first scaled by a sensitivity
 * that depends on whether a joystick is in use. The joystick flag is sampled in OnEnable and kept
 * current by an ActiveControllerChangedEvent subscription, which is registered in Awake and
 * removed in OnDestroy. The cycle buttons go through TryCycleCamera*, which plays a move sound
 * only when the subclass reports that a cycle happened.
 */
using Cinemachine;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;

namespace FG.Common
{
    public abstract class AbstractSpectatorCameraController : MonoBehaviour
    {
        /// <summary>
        /// The input actions the spectator cameras read, as ids of the input configuration's
        /// actions (RewiredConsts.Action).
        /// </summary>
        protected enum Action
        {
            move_x = RewiredConsts.Action.Default_Move_Horizontal,
            move_y = RewiredConsts.Action.Default_Move_Vertical,
            camera_x = RewiredConsts.Action.Default_Look_Horizontal,
            camera_y = RewiredConsts.Action.Default_Look_Vertical,
            up_down = RewiredConsts.Action.CaptureTools_Depth,
            camera_zoom = RewiredConsts.Action.CaptureTools_Zoom,
            camera_cycle_left = RewiredConsts.Action.Spectator_Cycle_Camera_Left,
            camera_cycle_right = RewiredConsts.Action.Spectator_Cycle_Camera_Right,
            camera_increase_base_speed = RewiredConsts.Action.CaptureTools_Increase_Camera_Speed,
            camera_decrease_base_speed = RewiredConsts.Action.CaptureTools_Decrease_Camera_Speed,
            camera_increase_axis_speed = RewiredConsts.Action.CaptureTools_Increase_Camera_Rot_Speed,
            camera_decrease_axis_speed = RewiredConsts.Action.CaptureTools_Decrease_Camera_Rot_Speed,
            camera_sprint = RewiredConsts.Action.CaptureTools_Camera_Sprint,
            camera_tilt_left = RewiredConsts.Action.CaptureTools_Camera_Tilt_Left,
            camera_tilt_right = RewiredConsts.Action.CaptureTools_Camera_Tilt_Right,
            camera_lock = RewiredConsts.Action.CaptureTools_Lock_Spectator_Camera_Rotation,
        }

        /// <summary>
        /// Camera director that the location and player subclasses ask to cycle their cameras.
        /// </summary>
        [SerializeField]
        protected CameraDirector _cameraDirector;

        /// <summary>
        /// Replaced on every HandleCameraControl call, so subclass handlers always act on the
        /// camera from the latest call.
        /// </summary>
        protected CinemachineVirtualCameraBase _camera;
        protected Transform _cameraTransform;

        /// <summary>
        /// Input-prompt keys for each control group. Null means the control has no prompt;
        /// subclasses override only the ones they use.
        /// </summary>
        public virtual string LeftStickActionName => null;

        public virtual string RightStickActionName => null;

        public virtual string TriggersActionName => null;

        public virtual string BumpersDescription => null;

        /// <summary>
        /// True only when the active controller is a joystick. It picks the look sensitivity and
        /// turns off mouse-style zoom input.
        /// </summary>
        private bool _usingController = false;

        /// <summary>
        /// Player index used by RewiredPlayer. HandleCameraControl and OnEnable read player 0
        /// directly instead.
        /// </summary>
        protected int _localPlayerIdx = 0;

        /// <summary>
        /// Looked up again on every access. Subclasses read their extra capture-tool and lock
        /// buttons through it.
        /// </summary>
        protected Rewired.Player RewiredPlayer => ReInput.players.GetPlayer(_localPlayerIdx);

        /// <summary>
        /// Called once per HandleCameraControl call with that frame's axis value. Subclasses that
        /// ignore a control leave its handler empty.
        /// </summary>
        protected abstract void HandleMoveHorizontalInput(float axisVal);
        protected abstract void HandleMoveVerticalInput(float axisVal);
        protected abstract void HandleLookHorizontalInput(float axisVal);
        protected abstract void HandleLookVerticalInput(float axisVal);
        protected abstract void HandleDepthAxis(float axisVal);
        protected abstract void HandleZoomAxis(float axisVal);
        /// <summary>
        /// Returns whether the camera actually changed. TryCycleCamera* uses this to decide whether
        /// to play the move sound.
        /// </summary>
        internal abstract bool HandleCycleRight();
        internal abstract bool HandleCycleLeft();

        /// <summary>
        /// Kept so OnDestroy can deregister the same handler that Awake registered.
        /// </summary>
        Events.EventSystem.Handle activeControllerChangedEventHandler;

        private void Awake()
        {
            activeControllerChangedEventHandler = Events.Broadcaster.Instance.Register<ActiveControllerChangedEvent>(
                e =>
                {
                    // Events are ignored while disabled. OnEnable samples the controller again, so
                    // the flag is still correct after re-enabling.
                    if (!isActiveAndEnabled)
                    {
                        return;
                    }

                    _usingController = e.ActiveController != null && e.ActiveController.type == ControllerType.Joystick;
                });
        }

        private void OnDestroy()
        {
            Events.Broadcaster.Instance.Deregister(activeControllerChangedEventHandler );
        }

        private void OnEnable()
        {
            // If Rewired is not ready yet, _usingController keeps its previous value.
            if (ReInput.isReady)
            {
                Rewired.Player player = ReInput.players.GetPlayer(0);

                // Get the active controller currently being used, default to assigned controllers if nothing is used.
                Rewired.Controller controller = RewiredUtility.GetActiveControllerOrAssigned(player);

                // Set whether we are using controller or not.
                _usingController = controller != null && controller.type == ControllerType.Joystick;
            }
        }

        public void HandleCameraControl(CinemachineVirtualCameraBase camera)
        {
            _camera = camera;

            Rewired.Player player = ReInput.players.GetPlayer(0);

            // A null camera or player raises debug assertions and returns before any handler runs.
            if (_camera == null || player == null)
            {
                GDbg.assert(_camera != null, "Can't control a null ref spectator camera.");
                GDbg.assert(player != null, "Can't control a spectator camera with no input controls.");
                return;
            }

            _cameraTransform = _camera.transform;

            Vector2 movementInput = player.GetAxis2D((int)Action.move_x, (int)Action.move_y);
            // Look input is multiplied by a sensitivity chosen by the joystick flag. Move and
            // depth input are passed through unscaled.
            Vector2 cameraInput = player.GetAxis2D((int)Action.camera_x, (int)Action.camera_y) * PlayerCameraController.CalculateSensitivity(_usingController);

            float axisInput = player.GetAxis((int)Action.up_down);


            HandleMoveHorizontalInput(movementInput.x);
            HandleMoveVerticalInput(movementInput.y);
            HandleLookHorizontalInput(cameraInput.x);
            HandleLookVerticalInput(cameraInput.y);
            HandleDepthAxis(axisInput);

            // Zoom input is read only for non-joystick input. With a gamepad the zoom handler is
            // never called.
            if (!_usingController)
            {
                float zoomInput = player.GetAxis((int)Action.camera_zoom);
                HandleZoomAxis(zoomInput);
            }

            // GetButtonDown is true only on the frame of the press, so holding a cycle button
            // moves one camera per press.
            if (player.GetButtonDown((int)Action.camera_cycle_left))
            {
                TryCycleCameraLeft();
            }
            if (player.GetButtonDown((int)Action.camera_cycle_right))
            {
                TryCycleCameraRight();
            }
        }

        /// <summary>
        /// Plays the generic move sound only when HandleCycleRight reports that a cycle happened.
        /// </summary>
        public void TryCycleCameraRight()
        {
            if (HandleCycleRight())
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericMove);
            }
        }

        public void TryCycleCameraLeft()
        {
            if (HandleCycleLeft())
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericMove);
            }
        }
    }
}
