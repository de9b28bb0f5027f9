/*
 * Orbits an editor camera around this object's transform using pitch, yaw, height and a negative
 * distance, and turns player input into rotation and zoom each frame. Awake detaches the camera
 * from its parent so its world pose can be written directly. Update runs the zoom and angle
 * handlers; only when one of them changed something does ApplyTransforms rebuild the camera pose
 * and pass the normalised zoom to the snappable settings. SetFocusPosition runs a coroutine that
 * glides both the pivot and the camera to a new focus point, and IsInLerp reports whether that
 * glide is running. The angle setters take effect at the next ApplyTransforms.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using BrisaRa;
using LevelEditor;
using MIVAREX.Utility;
using Rewired;
using Albenia.Framework;
using UnityEngine;

public class LevelEditorCameraController : MonoBehaviour
{
    public Camera _camera;
    public bool CanZoom = true;
    public bool CanRotate = true;
    public bool _pausePositionUpdate = false;
    /// <summary>
    /// Zoom speed in units per second at full axis input.
    /// </summary>
    public float m_moveInMaxSpeed = 3f;
    /// <summary>
    /// Zoom distance limits; GetDistance01 maps this range onto 0 to 1.
    /// </summary>
    public float m_minCameraReticleDist = 3f;
    public float m_maxCameraReticleDist = 30f;
    public float m_minCameraMoveSpeedMulti = 0.5f;
    public float m_maxCameraMoveSpeedMulti = 1.5f;

    public GameObject _objectPivot;

    private LevelEditorNavigationUIController.Mode m_mode;

    float m_maxElevation = 89.0f;
    float m_minElevation = -89.0f;

    float m_orbitPitchAngle = 56.0f;
    float m_orbitYawAngle = 12.0f;

    /// <summary>
    /// Stored negative because it is the camera's local z offset behind the pivot; GetDistance and
    /// SetDistance flip the sign.
    /// </summary>
    float m_distance = -10f;
    float m_height = 1.28f;

    [Header("Camera Acceleration")]
    [SerializeField] private AnimationCurve _accelerationCurveMinZoom;
    [SerializeField] private AnimationCurve _accelerationCurveMaxZoom;

    [SerializeField] private float _accelerationDotThreshold = 0.7f;

    /// <summary>
    /// Uses the last key time of the minimum-zoom curve only; the maximum-zoom curve is not
    /// consulted.
    /// </summary>
    public float EndAccelerationTime => _accelerationCurveMinZoom.keys[_accelerationCurveMinZoom.length - 1].time;
    public float AccelerationDotThreshold => _accelerationDotThreshold;

    private List<Camera> m_disabled = new List<Camera>();
    private Transform m_cameraPivot = null;

    public AnimationCurve _cameraZoomMoveSpeedCurve;

    IEnumerator m_modeChangeCoroutine = null;

    bool m_isInLerp = false;

    public bool RotatedThisFrame { get; private set; }

    private LevelEditorSnappableSettings _settings;

    private void Awake()
    {

        // Once the camera is unparented, its local rotation equals its world rotation, which
        // ApplyTransforms relies on.
        m_cameraPivot = _camera.transform.parent;
        _camera.transform.parent = null;
        ApplyTransforms();

        _settings = Albenia.Framework.UGCSingletonScriptableObject<LevelEditorSnappableSettings>.Instance;
    }

    private void Start()
    {
        // With a 2D reticle the camera sits level with the pivot instead of 1.28 above it, and the
        // pose is rebuilt to match.
        if (FG.Common.LevelEditorManager.Instance.Camera.Use2DReticleForObjectSelection == true)
        {
            m_height = 0;
        }

        ApplyTransforms();
    }

    public void GameActivate()
    {
        DisableAllCameras();

        if (_camera != null)
        {
            _camera.enabled = true;
        }
    }

    public void GameDeactivate()
    {
        EnableAllCameras();

        if (_camera != null)
        {
            _camera.enabled = false;
        }
    }

    private void DisableAllCameras()
    {
    }

    private void EnableAllCameras()
    {
    }

    /// <summary>
    /// Returns 1 when acceleration is off in the advanced config. Otherwise it blends the two
    /// curves at accelTime; for example, zoomScale 0.25 takes 75% of the min-zoom value and 25% of
    /// the max-zoom value.
    /// </summary>
    public float AccelerationValue(float accelTime, float zoomScale)
    {
        if (!FG.Common.LevelEditorManager.Instance.GetAdvancedConfig().CameraAcceleration)
        {
            return 1.0f;
        }

        zoomScale = Mathf.Clamp01(zoomScale);
        float accel = Mathf.Lerp(_accelerationCurveMinZoom.Evaluate(accelTime),
            _accelerationCurveMaxZoom.Evaluate(accelTime), zoomScale);

        return accel;

    }

    public bool IsInLerp
    {
        get
        {
            return m_isInLerp;
        }
    }

    public void StopLerp()
    {
        if (m_modeChangeCoroutine == null)
        {
            return;
        }

        // Leaves the camera and pivot wherever the glide had reached, and skips the reticle retest
        // at the end of the coroutine.
        StopCoroutine(m_modeChangeCoroutine);
        m_isInLerp = false;
    }

    IEnumerator LerpCameraMode(Vector3 focusPosition, float lerpTime)
    {
        // The start pose is captured once. The end pose uses the orbit angles and distance as they
        // are now, so later angle changes do not retarget the glide.
        Vector3 camPosStart = _camera.transform.position;
        Quaternion camRotStart = _camera.transform.rotation;

        Vector3 pivPosStart = transform.position;

        m_isInLerp = true;

        GetParameters(focusPosition, out Quaternion camRotEnd, out Vector3 camPosEnd);

        float passed = 0.0f;

        // Progress is linear in elapsed time. The last frame can push percent past 1, which Lerp
        // and Slerp clamp, and a lerpTime of zero or less skips the loop and snaps straight to the
        // end.
        while (lerpTime > passed)
        {
            passed += Time.deltaTime;
            float percent = passed / lerpTime;

            _camera.transform.position = Vector3.Lerp(camPosStart, camPosEnd, percent);
            _camera.transform.rotation = Quaternion.Slerp(camRotStart, camRotEnd, percent);

            transform.position = Vector3.Lerp(pivPosStart, focusPosition, percent);

            yield return null;
        }

        // Writes the end pose exactly once the loop has finished.
        _camera.transform.position = camPosEnd;
        _camera.transform.rotation = camRotEnd;
        transform.position = focusPosition;
        m_isInLerp = false;

        // Once settled, an active reticle state re-runs its selection because the object under the
        // reticle may have changed.
        if (FG.Common.LevelEditorManager.Instance.CurrentState is LevelEditorStateReticle reticleState && true == reticleState.IsNotNull())
        {
            reticleState.RetestReticleSelection();
        }
    }

    public void SetFocusPosition(Vector3 focusPosition, float time)
    {
        // A new glide cancels any running one and starts from the camera's current mid-glide pose.
        if (m_modeChangeCoroutine != null)
        {
            StopCoroutine(m_modeChangeCoroutine);
        }

        m_modeChangeCoroutine = LerpCameraMode(focusPosition, time);
        StartCoroutine(m_modeChangeCoroutine);
    }

    void Update()
    {
        float dt = Time.deltaTime;

        bool modified = false;

        modified |= Action_CameraZoomMove(dt);
        // Takes the accumulated flag, so RotatedThisFrame is true when either zoom or rotation
        // changed.
        RotatedThisFrame = modified |= AdjustCameraAngles(dt);

        // this can optimised further - but must respond to position changes for external sources
        if (modified)
        {
            ApplyTransforms();
        }
    }

    /// <summary>
    /// The value is not clamped to the reticle distance range; for example, SetDistance(12) stores
    /// -12 and GetDistance returns 12.
    /// </summary>
    public void SetDistance(float distance)
    {
        // Sets the local position, then places the camera around the pivot with ApplyTransforms.
        m_distance = -distance;

        _camera.transform.localPosition = new Vector3(0.0f, m_height, m_distance);
        ApplyTransforms();
    }

    public float GetDistance()
    {
        return -m_distance;
    }

    public float GetDistance01()
    {
        // Example with limits 3 and 30: a distance of 16.5 gives (16.5 - 3) / 27 = 0.5, and
        // distances outside the range clamp to 0 or 1.
        return Mathf.Clamp01((GetDistance() - m_minCameraReticleDist) / (m_maxCameraReticleDist - m_minCameraReticleDist));
    }

    public void GetPitchAndYawAngles(out float pitch, out float yaw)
    {
        pitch = m_orbitPitchAngle;
        yaw = m_orbitYawAngle;
    }

    /// <summary>
    /// Stored without clamping; the elevation limit applies only to changes driven by input.
    /// </summary>
    public void SetPitchAndYawAngle(float pitch, float yaw)
    {
        m_orbitPitchAngle = pitch;
        m_orbitYawAngle = yaw;
    }

    public void SetMinMaxDistance(float min, float max)
    {
        m_minCameraReticleDist = min;
        m_maxCameraReticleDist = max;
    }

    public void SetZoomSpeed(float speed)
    {
        m_moveInMaxSpeed = speed;
    }

    bool AdjustCameraAngles(float dt)
    {
        if (!CanRotate)
        {
            return false;
        }

        var levelEditorManager = LevelEditorManager.Instance;

        // The camera pitch and yaw actions are read first; if they produce any motion, the mouse
        // axes are not read this frame.
        Vector2 value = Singleton<LevelEditorInputPriorityController>.Instance.GetAxis2D(ReInput.players.GetPlayer(0),
            (int)LevelEditorActions.CameraPitch, (int)LevelEditorActions.CameraYaw,
            LevelEditorInputPriorityController.Classification.CameraNavigation);
        // Dividing by Deg2Rad multiplies the sensitivity by about 57.3, so a sensitivity of 1
        // turns about 57.3 degrees per second at full input.
        value.x *= dt * (levelEditorManager.Camera.HorizontalCameraSensitivity / Mathf.Deg2Rad);
        value.y *= dt * (levelEditorManager.Camera.VerticalCameraSensitivity / Mathf.Deg2Rad);

        if (value.magnitude != 0.0f)
        {
            m_orbitYawAngle = m_orbitYawAngle + value.x;
            // Pitch is clamped to plus or minus 89 degrees so the camera stops short of looking
            // straight up or down; yaw grows without wrapping.
            m_orbitPitchAngle = Mathf.Clamp(m_orbitPitchAngle - value.y, m_minElevation, m_maxElevation);

            return true;
        }

        //Mouse////////////////////////////////////////////////////////////////////////////////
        value = Singleton<LevelEditorInputPriorityController>.Instance.GetAxis2D(ReInput.players.GetPlayer(0),
            (int)LevelEditorActions.MouseX, (int)LevelEditorActions.MouseY,
            LevelEditorInputPriorityController.Classification.CameraNavigation);
        value.x *= dt * (levelEditorManager.Camera.HorizontalCameraMouseSensitivity / Mathf.Deg2Rad);
        value.y *= dt * (levelEditorManager.Camera.VerticalCameraMouseSensitivity / Mathf.Deg2Rad);

        if (value.magnitude != 0.0f)
        {
            m_orbitYawAngle = m_orbitYawAngle + value.x;
            m_orbitPitchAngle = Mathf.Clamp(m_orbitPitchAngle - value.y, m_minElevation, m_maxElevation);

            return true;
        }

        return false;
    }

    void GetParameters(Vector3 basePos, out Quaternion rotation, out Vector3 cameraPos)
    {
        // Example: pitch 0 and yaw 0 put the camera at (0, height, distance) from basePos, which
        // is 10 units along -z by default; pitch then rotates that offset about x and yaw about y.
        rotation = Quaternion.Euler(m_orbitPitchAngle, m_orbitYawAngle, 0.0f);
        cameraPos = Vector3ExtensionClass.RotatePointAroundPivot(new Vector3(0.0f, m_height, m_distance), Vector3.zero, rotation) + basePos;
    }

    // only needs to be called on an input, not every frame
    public void ApplyTransforms()
    {
        GetParameters(transform.position, out Quaternion quaternion, out Vector3 a);

        Transform camTransform = _camera.transform;
        camTransform.position = a;
        camTransform.localRotation = quaternion;

        // Passes the normalised zoom so the snappable settings can scale their curves with camera
        // distance.
        if (_settings.IsNotNull())
        {
            _settings.UpdateCameraCurveValues(GetDistance01());
        }
    }

    bool Action_CameraZoomMove(float dt)
    {
        if (!CanZoom)
        {
            return false;
        }

        float horizontalMove = Singleton<LevelEditorInputPriorityController>.Instance.GetAxis(ReInput.players.GetPlayer(0), (int)LevelEditorActions.CameraMoveHorizontal, LevelEditorInputPriorityController.Classification.CameraNavigation) * dt * m_moveInMaxSpeed;
        float moveIn = Singleton<LevelEditorInputPriorityController>.Instance.GetAxis(ReInput.players.GetPlayer(0), (int)LevelEditorActions.CameraMoveIn, LevelEditorInputPriorityController.Classification.CameraNavigation) * dt * m_moveInMaxSpeed;
        float moveOut = Singleton<LevelEditorInputPriorityController>.Instance.GetAxis(ReInput.players.GetPlayer(0), (int)LevelEditorActions.CameraMoveOut, LevelEditorInputPriorityController.Classification.CameraNavigation) * dt * m_moveInMaxSpeed;

        // When all three axes read zero nothing moves, so Update can skip ApplyTransforms.
        if (horizontalMove == 0.0f && moveIn == 0.0f && moveOut == 0.0f)
        {
            return false;
        }

        // Adding moveIn raises m_distance toward zero and brings the camera closer. For example,
        // from -10 with full moveIn, dt 0.02 and speed 3 it becomes -9.94; the default limits
        // clamp it between -30 and -3.
        m_distance = Mathf.Clamp(m_distance + moveIn - moveOut + horizontalMove, -m_maxCameraReticleDist, -m_minCameraReticleDist);

        if (LevelEditorManager.Instance.IsNotNull())
        {
            // Records the distance with the manager as a positive value.
            LevelEditorManager.Instance.Camera.SetPreviousCameraDistance(Mathf.Abs(m_distance));
        }

        return true;
    }

    public void Move(Vector3 move)
    {
        // Moves only the camera; the next ApplyTransforms recomputes its position from the pivot
        // and discards this offset.
        _camera.transform.position += move;
    }

    public Ray GetRay()
    {
        return new Ray(_camera.transform.position, _camera.transform.forward);
    }

    public Vector3 GetPosition()
    {
        return _camera.transform.position;
    }
}
