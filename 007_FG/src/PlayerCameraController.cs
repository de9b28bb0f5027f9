/*
 * Handles per-frame look input from Rewired player 0 for the local player's Cinemachine free-look
 * camera. HandlePlayerCameraControls runs in a fixed order: it updates the mouse-input flag,
 * settles the control mode, handles recentering, then applies axis movement. Relative-coordinate
 * look input switches to mouse-style control, which snapshots and disables heading recentering and
 * scales input by frame time. Absolute-coordinate input restores the snapshot and uses a
 * dead-zoned joystick path. Sensitivity comes from shared static settings, and the axis max speeds
 * are reset from values captured in Start.
 */
using System;
using Cinemachine;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.UI;
using FG.Common;

/// <summary>
/// An event with no payload; while the controller is enabled, broadcasting it zeroes both camera
/// axis inputs.
/// </summary>
public class ResetPlayerCameraInput : Events.IEvent { }

/// <summary>
/// Class that deals with player camera behavious for both mouse and joystick controls
/// </summary>
public class PlayerCameraController : MonoBehaviour
{
    /// <summary>
    /// Saves the one camera setting that mouse-style control overrides, so it can be put back when
    /// control returns to joystick mode.
    /// </summary>
    [Serializable]
    public struct PlayerCameraSnapshot
    {
        public static PlayerCameraSnapshot GetSnapshotFrom(CinemachineCustomFreeLook camera)
        {
            return new PlayerCameraSnapshot()
            {
                targetCamera = camera,
                recenterToTargetHeading = camera.m_RecenterToTargetHeading.m_enabled
            };
        }

        public CinemachineCustomFreeLook targetCamera;
        public bool recenterToTargetHeading;

        public void RestoreValues()
        {
            // A snapshot that was never taken has a null camera, so restoring a default struct
            // does nothing.
            if (targetCamera == null) 
                return;

            targetCamera.m_RecenterToTargetHeading.m_enabled = recenterToTargetHeading;
        }
    } 

    #region Public constants

    private const float MinSensitivityValue = 0.25f;
    private const float MaxSensitivityValue = 1f;

    public static float CameraSensitivityMouseX = 1f;
    public static float CameraSensitivityMouseY = 1f;
    public static float CameraSensitivityJoystickX = 1f;
    public static float CameraSensitivityJoystickY = 1f;
    public static float CameraSensitivityTouchX = 1f;
    public static float CameraSensitivityTouchY = 1f;

    public static bool EnableCameraAssist = false;

    public const float MinTouchSensitivity = 70f;
    public const float MaxTouchSensitivity = 650f;
    #endregion

    /// <summary>
    /// Each joystick axis whose input is below the dead zone is zeroed. The orbit speed scales
    /// joystick input, and the smooth factor scales per-second mouse deltas.
    /// </summary>
    [Header("Player Camera Orbital Controls")]
    //Player Camera Joystick Controls
    [SerializeField]
    private float _closeCameraOrbitJoystickDeadZone = 0.1f;
    [SerializeField]
    private float _closeCameraOrbitSpeed = .5f;
    [SerializeField]
    private float _mouseSmoothFactor = 0.002f;

    [Header("Mouse")]
    //Player Camera mouse controls
    [SerializeField]
    private bool _canUseMouse = true;

    //Player camera recenter
    [SerializeField, Header("Camera recenter")]
    private bool _playerCanRecenterCamera = true;

    /// <summary>
    /// During a recenter, horizontal look input (after sensitivity) must exceed this magnitude to
    /// cancel it; smaller input is suppressed instead.
    /// </summary>
    [SerializeField]
    private float _stopRecenterThreshold = .5f;

    [Header("Mobile Camera Vertical Bounds")]
    [SerializeField]
    private float _mobileCameraVerticalBoundLower = 2f;

    [SerializeField]
    private float _mobileCameraVerticalBoundUpper = 10f;

    //Player Camera
    [HideInInspector]
    public CinemachineCustomFreeLook PlayerCamera;
    [SerializeField]
    private CameraDirector _cameraDirector;

    private bool _isMouseCameraControlActive;
    private PlayerCameraSnapshot _cameraSnapshot;
    private bool _usingController = false;
    private bool _gameHasFocus;
    private bool _mouseInputEnabled;
    private float _initialXAxisMaxSpeed;
    private float _initialYAxisMaxSpeed;

    /// <summary>
    /// Maps a stored setting s to s * 0.75 + 0.25 on each axis, so 0 gives 0.25 and 1 gives 1. The
    /// flag picks the joystick or the mouse settings.
    /// </summary>
    public static Vector2 CalculateSensitivity(bool usingController)
    {
        Vector2 sensitivity = Vector2.one;
        sensitivity.x = usingController ? CameraSensitivityJoystickX : CameraSensitivityMouseX;
        sensitivity.y = usingController ? CameraSensitivityJoystickY : CameraSensitivityMouseY;

        return sensitivity * 0.75f + Vector2.one * MinSensitivityValue;
    }

    private void Awake()
    {
        // Controller changes are ignored while this component is disabled or inactive, and
        // OnEnable recomputes the flag on reactivation. The handler lives from Awake until
        // OnDestroy.
        activeControllerChangedEventHandler = Events.Broadcaster.Instance.Register<ActiveControllerChangedEvent>((evt) =>
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return;

            _usingController = evt.ActiveController != null && RewiredManager.IsUsingController(0);
        });
    }

    private void OnDestroy()
    {
        Events.Broadcaster.Instance.Deregister(activeControllerChangedEventHandler);
    }

    private void Start()
    {
        // Must run before the first movement update, because both movement paths set max speed
        // from these values.
        _initialXAxisMaxSpeed = PlayerCamera.m_XAxis.m_MaxSpeed;
        _initialYAxisMaxSpeed = PlayerCamera.m_YAxis.m_MaxSpeed;
    }

    private void OnEnable()
    {
        // On a game server that is not a combo server, mouse control is turned off and nothing
        // here turns it back on. On any other machine, the cursor manager is put into game mode.
        var gameState = GameStateView.Instance;
        if (gameState != null && gameState.IsGameServer && !gameState.IsComboServer)
        {
            _canUseMouse = false;
        }
        else
        {
            CursorManager.Instance.gameMode = true;
        }

        // Re-reads the active controller, since changes broadcast while the component was disabled
        // were ignored.
        if (ReInput.isReady)
        {
            Player player = ReInput.players.GetPlayer(0);
            Controller usedController = RewiredUtility.GetActiveControllerOrAssigned(player);
            _usingController = usedController != null && RewiredManager.IsUsingController(0);
        }

        // Paired with the deregistration in OnDisable, so reset events reach only an enabled
        // controller.
        Events.Broadcaster.Instance.Register<ResetPlayerCameraInput>(OnResetPlayerCameraInput);
    }

    private void OnDisable()
    {
        CursorManager.Instance.gameMode = false;

        Events.Broadcaster.Instance.Deregister<ResetPlayerCameraInput>(OnResetPlayerCameraInput);
    }

    /// <summary>
    /// The order matters. The control mode must be settled before HandleCameraMovement picks the
    /// relative or the joystick path for this frame. Recentering is requested before movement
    /// checks IsRecentering.
    /// </summary>
    public void HandlePlayerCameraControls()
    {
        int rewiredPlayerId = 0;
        Player rewiredPlayer = ReInput.players.GetPlayer(rewiredPlayerId);
        UpdateMouseInputState(rewiredPlayer);
        UpdateControlMode(rewiredPlayer);
        HandleRecenter(rewiredPlayer);
        HandleCameraMovement(rewiredPlayer);
    }

    /// <summary>
    /// _mouseInputEnabled turns off when focus is lost or a joystick was used last. It turns on
    /// only with focus and when the mouse was used last. Nothing changes while no controller has
    /// been active yet.
    /// </summary>
    private void UpdateMouseInputState(Player rewiredPlayer)
    {
        if(_canUseMouse)
        {
            Controller activeController = rewiredPlayer.controllers.GetLastActiveController();
            if (activeController == null)
            {
                //nothing to do, last controller was not active in any way or at all, likely the game hasn't updated to read the controller yet
                return;
            }
            else if (_mouseInputEnabled && !_gameHasFocus)
            {
                _mouseInputEnabled = false;
            }
            else if (_mouseInputEnabled && activeController.type == ControllerType.Joystick)
            {
                _mouseInputEnabled = false;
            }
            else if (!_mouseInputEnabled && _gameHasFocus)
            {
                _mouseInputEnabled = activeController.type == ControllerType.Mouse;
            }
        }
    }

    private void SetRewiredMouseInputEnabled(bool state)
    {
        if (!ReInput.isReady)
            return;

        int rewiredPlayerId = 0;
        Player rewiredPlayer = ReInput.players.GetPlayer(rewiredPlayerId);
        if (rewiredPlayer != null)
        {
            rewiredPlayer.controllers.maps.SetMapsEnabled(state, ControllerType.Mouse, 0);
        }
    }

    /// <summary>
    /// The mode changes only on non-zero look input. Any absolute-coordinate axis with input
    /// disables mouse control; otherwise, a relative-coordinate axis with input enables it. With no
    /// input, the current mode is kept.
    /// </summary>
    private void UpdateControlMode(Player rewiredPlayer)
    {
        if (!_canUseMouse)
        {
            //disable mouse control if we can't use it
            if (_isMouseCameraControlActive)
            {
                DisableMouseControlledCameraSetup();
            }
        }
        else
        {
            //check for input from the camera axis first
            bool cameraXInput = rewiredPlayer.GetAxis(RewiredConsts.Action.Default_Look_Horizontal) != 0;
            bool cameraYInput = rewiredPlayer.GetAxis(RewiredConsts.Action.Default_Look_Vertical) != 0;

            //if none, there is nothing to do here
            if (!(cameraXInput || cameraYInput))
            {
                return;
            }

            AxisCoordinateMode cameraXAxisCoordMode = rewiredPlayer.GetAxisCoordinateMode(RewiredConsts.Action.Default_Look_Horizontal);
            AxisCoordinateMode cameraYAxisCoordMode = rewiredPlayer.GetAxisCoordinateMode(RewiredConsts.Action.Default_Look_Vertical);

            if ((cameraXAxisCoordMode == AxisCoordinateMode.Absolute & cameraXInput) || (cameraYAxisCoordMode == AxisCoordinateMode.Absolute & cameraYInput))
            {
                if (_isMouseCameraControlActive)
                {
                    //we are receiving inputs from at least one absolute coordinates axis -> disable mouse control
                    DisableMouseControlledCameraSetup();
                }
            }
            else if ((cameraXAxisCoordMode == AxisCoordinateMode.Relative & cameraXInput) || (cameraYAxisCoordMode == AxisCoordinateMode.Relative & cameraYInput))
            {
                if (!_isMouseCameraControlActive)
                {
                    //we are receiving inputs from at least one relative coordinates axis -> enable mouse control
                    EnableMouseControlledCameraSetup();
                }
            }
        }
    }

    /// <summary>
    /// The snapshot must be taken before heading recentering is turned off, so that the restored
    /// value is the camera's own setting and not false.
    /// </summary>
    private void EnableMouseControlledCameraSetup()
    {
        if (_isMouseCameraControlActive)
            return;

        _isMouseCameraControlActive = true;

        _cameraSnapshot = PlayerCameraSnapshot.GetSnapshotFrom(PlayerCamera);
        PlayerCamera.m_RecenterToTargetHeading.m_enabled = false;
        Debug.Log($"<b>[{GetType().Name}]</b> Enabled mouse control");
    }

    private void DisableMouseControlledCameraSetup()
    {
        if (!_isMouseCameraControlActive)
            return;

        _isMouseCameraControlActive = false;
        _cameraSnapshot.RestoreValues();
        Debug.Log($"<b>[{GetType().Name}]</b> Disabled mouse control");
    }

    private void HandleCameraModes(Player rewiredPlayer)
    {
        if (rewiredPlayer.GetButtonDown(RewiredConsts.Action.Default_Toggle_Camera))
        {
            _cameraDirector.ToggleCloseCameraBindingMode();
        }
    }

    private void HandleRecenter(Player rewiredPlayer)
    {
        if (RecenterTriggered(rewiredPlayer))
        {
            _cameraDirector.StartRecenterToHeading();
        }
    }

    /// <summary>
    /// Recentering never happens while _playerCanRecenterCamera is false. Otherwise, a double-tap
    /// on the touch recenter action (only when touch controls are in use) or a press of the
    /// recenter button triggers it.
    /// </summary>
    private bool RecenterTriggered(Player rewiredPlayer)
    {
        if (!_playerCanRecenterCamera)
        {
            return false;
        }
        else if (RewiredManager.ShouldUseTouchControls() && rewiredPlayer.GetButtonDoublePressDown(RewiredConsts.Action.DefaultTouch_Touch_Recenter_Camera))
        {
            return true;
        }
        else if (rewiredPlayer.GetButtonDown(RewiredConsts.Action.Default_Recenter_Camera))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// In close-shot mode with no selected target, all look input is skipped and the axis inputs
    /// keep their last values.
    /// </summary>
    private void HandleCameraMovement(Player rewiredPlayer)
    {
        if (_cameraDirector.IsUsingCloseShot && _cameraDirector.SelectedCloseCameraTarget == null)
        {
            return;
        }
        else
        {
            // For example, a joystick setting of 0.5 gives a sensitivity of 0.625, so a raw 0.8
            // horizontal stick becomes 0.5.
            Vector2 lookInput = rewiredPlayer.GetAxis2D(RewiredConsts.Action.Default_Look_Horizontal, RewiredConsts.Action.Default_Look_Vertical) * CalculateSensitivity(_usingController);

            // During a recenter, horizontal input above the threshold cancels it, and smaller
            // input is zeroed while vertical input passes through. An input of exactly 0.5 against
            // the default threshold of 0.5 is zeroed.
            if (_cameraDirector.IsRecentering())
            {
                if (Mathf.Abs(lookInput.x) > _stopRecenterThreshold)
                {
                    _cameraDirector.StopRecenterToHeading();
                }
                else
                {
                    lookInput.x = 0;
                }
            }

            if (_isMouseCameraControlActive)
            {
                HandleRelativeAxisMovement(lookInput);
            }
            else
            {
                HandleJoystickCameraMovement(lookInput);
            }
        }
    }

    private void HandleJoystickCameraMovement(Vector2 lookInput)
    {
        //handle dead zone for both axes independently
        ApplyDeadZone(ref lookInput, _closeCameraOrbitJoystickDeadZone);

        HandleDigitalAxisMovement(lookInput);
    }

    /// <summary>
    /// Each axis is zeroed on its own when its magnitude is below deadZone. With 0.1, (0.05, 0.3)
    /// becomes (0, 0.3).
    /// </summary>
    private void ApplyDeadZone(ref Vector2 input, float deadZone)
    {
        if (Mathf.Abs(input.x) < deadZone)
        {
            input.x = 0;
        }
        if (Mathf.Abs(input.y) < deadZone)
        {
            input.y = 0;
        }
    }

    /// <summary>
    /// Resets the max speeds to their Start values, which mouse control may have raised, then feeds
    /// in the negated input scaled by the orbit speed.
    /// </summary>
    private void HandleDigitalAxisMovement(Vector2 lookInput)
    {
        PlayerCamera.m_XAxis.m_MaxSpeed = _initialXAxisMaxSpeed;
        PlayerCamera.m_XAxis.m_InputAxisValue = -lookInput.x * _closeCameraOrbitSpeed;

        PlayerCamera.m_YAxis.m_MaxSpeed = _initialYAxisMaxSpeed;
        PlayerCamera.m_YAxis.m_InputAxisValue = -lookInput.y * _closeCameraOrbitSpeed;
    }

    private void HandleRelativeAxisMovement(Vector2 lookInput)
    {
        //relative axis use small fractions of points, similar to touch, so we need to approximate the delta time to get good results
        //we can't use the translated delta time from the input management (this is used to support rebinding) as it would yield
        //inconsistent results when we translate it to touch as the user changes

        float xInput = _mouseSmoothFactor * (lookInput.x / Time.unscaledDeltaTime);
        float yInput = _mouseSmoothFactor * (lookInput.y / Time.unscaledDeltaTime);

        // For example, a factor of 0.002, a horizontal delta of 0.5 and an unscaled delta time of
        // 1/60 give 0.002 * 30 = 0.06, which is negated to -0.06.
        ApplyRelativeInputToAxisState(ref PlayerCamera.m_XAxis, -xInput, _initialXAxisMaxSpeed);
        ApplyRelativeInputToAxisState(ref PlayerCamera.m_YAxis, -yInput, _initialYAxisMaxSpeed);
    }

    /// <summary>
    /// The axis value is clamped to ±1, but max speed grows with larger input, so fast mouse moves
    /// still turn faster. An input of -3 sets max speed to three times the initial value and the
    /// axis value to -1. Max speed never drops below the initial value.
    /// </summary>
    private void ApplyRelativeInputToAxisState(ref AxisState state, float input, float initialMaxSpeed)
    {
        state.m_MaxSpeed = Mathf.Max(initialMaxSpeed, initialMaxSpeed * Mathf.Abs(input));
        state.m_InputAxisValue = Mathf.Clamp(input, -1, 1);
    }

    /// <summary>
    /// Zeroes only the input values; the max speeds keep whatever the last movement path set.
    /// </summary>
    private void OnResetPlayerCameraInput(ResetPlayerCameraInput e)
    {
        PlayerCamera.m_XAxis.m_InputAxisValue = 0;
        PlayerCamera.m_YAxis.m_InputAxisValue = 0;
    }

    /// <summary>
    /// Token from the Awake registration, needed to deregister in OnDestroy.
    /// </summary>
    private Events.EventSystem.Handle activeControllerChangedEventHandler;
}
