/*
 * Holds the level editor's camera references and the small pieces of camera state that other
 * editor code reads back. `CameraDirector` drives the main camera, and the focus methods write its
 * close target and switch it to a close shot. `SetReticleGameObject` supplies the reticle object
 * and caches its `LevelEditorCameraController`, so `Controller` is null until that call.
 * `SetupIntroCamera` instantiates an inactive intro camera that `TriggerIntroCamera` later aims at
 * a platform and starts. `StartPosition` takes its height from the options singleton when that
 * singleton exists.
 */
using Cinemachine;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

namespace FG.Common
{
    public class LevelEditorManagerCamera : MonoBehaviour
    {
        /// <summary>
        /// Required; `Awake` asserts on it, and the focus, brain lookup and teleport methods all go
        /// through it.
        /// </summary>
        [Header("Camera")]
        [SerializeField]
        private CameraDirector _cameraDirector;

        // used to store where the initial camera start position is so that it can move with the editor maps
        [Header("Starting Positions")]
        [SerializeField]
        private Vector3 _cameraStartPosition = Vector3.zero;
        /// <summary>
        /// Only exposed read-only through `StartEulerAngles`; nothing in this class applies it to a
        /// camera.
        /// </summary>
        [SerializeField]
        private Vector3 _cameraStartEulerAngles = Vector3.zero;

        public Vector3 StartEulerAngles
        {
            get => _cameraStartEulerAngles;
        }

        /// <summary>
        /// Plain stored value that is written and read only through
        /// `SetReticleStateCameraDirection` and `GetReticleStateCameraDirection`; it stays zero
        /// until set.
        /// </summary>
        private Vector3 _reticleStateCameraDirection = Vector3.zero;

        public float ReticleMinimumCameraDistance = 20.0f;
        public float ReticleMaximumCameraDistance = 150.0f;
        public float CameraStartDistance = 100.0f;
        public float CameraZoomSpeed = 100.0f;

        /// <summary>
        /// Starts at 100, the same as the `CameraStartDistance` default, until
        /// `SetPreviousCameraDistance` replaces it.
        /// </summary>
        private float _previousCameraDistance = 100.0f;

        public bool Use2DReticleForObjectSelection = true;

        [Header("Build Mode Camera Settings")]
        [SerializeField]
        private GameObject TestIntroCameraPrefab;

        [Header("Input Settings")]
        /// <summary>
        /// Degrees per second
        /// </summary>
        [Tooltip("Degrees per second")]
        public float HorizontalCameraSensitivity = 10.0f;
        /// <summary>
        /// Degrees per second
        /// </summary>
        [Tooltip("Degrees per second")]
        public float VerticalCameraSensitivity = 10.0f;
        /// <summary>
        /// Degrees per second
        /// </summary>
        [Tooltip("Degrees per second")]
        public float HorizontalCameraMouseSensitivity = 2.0f;
        /// <summary>
        /// Degrees per second
        /// </summary>
        [Tooltip("Degrees per second")]
        public float VerticalCameraMouseSensitivity = 2.0f;
        /// <summary>
        /// Sensitivity curve for the joystick
        /// </summary>
        [Tooltip("Sensitivity curve for the joystick")]
        public JoystickSensitivityCurve JoystickSensitivity;

        /// <summary>
        /// The number of units vertically the reticle / selected item moves in a single press
        /// </summary>
        [Tooltip("The number of units vertically the reticle / selected item moves in a single press")]
        public float VerticalMovementStep = 5.0f;

        private GameObject _reticleGameObject = null;
        /// <summary>
        /// Assigned only by `FocusCameraOnFallGuy`, so `StopFocusCameraOnFallGuy` needs a focus
        /// call to have happened first.
        /// </summary>
        private FallGuysCharacterController _userCharacterController;
        /// <summary>
        /// At most one instance is kept, because `SetupIntroCamera` destroys the previous one
        /// before creating another.
        /// </summary>
        private GameObject _testIntroCamera = null;
        private LevelEditor_IntroCameraController _introCameraController = null;

        /// <summary>
        /// Filled lazily by `TryGetOrFindFallGuysCameraAvoidanceComponent` instead of being
        /// serialized.
        /// </summary>
        private LevelEditorCameraAvoidance _cameraAvoidance;

        private Vector3 _lastReticlePosition;

        private LevelEditorCameraController _cameraController;

        /// <summary>
        /// Asserts only the two serialized references here; the reticle and the character
        /// controller arrive later through setter calls.
        /// </summary>
        private void Awake()
        {
            GDbg.assert(TestIntroCameraPrefab, "Missing required dependency to TestIntroCameraPrefab", this);
            GDbg.assert(_cameraDirector, "Missing required dependency to Camera Director", this);
        }

        public CinemachineBrain GetCinemachineBrain()
        {
            // Runs `GetComponent` on every call, so the result is null whenever the director's
            // main camera has no `CinemachineBrain`.
            return _cameraDirector.MainNativeCam.GetComponent<CinemachineBrain>();
        }

        public CameraDirector Director
        {
            get => _cameraDirector;
        }

        public FallGuysCharacterController UserCharacterController
        {
            get => _userCharacterController;
        }

        public LevelEditorCameraController Controller
        {
            get => _cameraController;
        }

        public GameObject ReticleGameObject
        {
            get => _reticleGameObject;
        }

        /// <summary>
        /// The target is written before `UseCloseShot` so the close shot has something to frame as
        /// soon as it switches.
        /// </summary>
        public void FocusCameraOnGameObject(GameObject obj)
        {
            _cameraDirector._selectedCloseCameraTarget = obj.transform;

            _cameraDirector.UseCloseShot();
        }

        public void FocusCameraOnFallGuy(FallGuysCharacterController controller)
        {
            // The controller is stored and enabled first, so `SetCameraCloseTargetFallGuy` can
            // flag it as locally controlled and hand its object to the close shot.
            _userCharacterController = controller;
            _userCharacterController.enabled = true;

            SetCameraCloseTargetFallGuy();
        }

        /// <summary>
        /// Reverses the focus by disabling the controller, clearing both local flags, resetting its
        /// state and clearing the close target. It does not call any shot switch, and
        /// `_userCharacterController` keeps its reference.
        /// </summary>
        public void StopFocusCameraOnFallGuy()
        {
            _userCharacterController.enabled = false;
            _userCharacterController.IsControlledLocally = false;
            _userCharacterController.IsLocalPlayer = false;
            _userCharacterController.ResetToDefaultState();
            _cameraDirector._selectedCloseCameraTarget = null;
        }

        private void SetCameraCloseTargetFallGuy()
        {
            _userCharacterController.IsControlledLocally = true;
            _userCharacterController.IsLocalPlayer = true;

            FocusCameraOnGameObject(_userCharacterController.gameObject);
        }

        /// <summary>
        /// Searches the scene with `FindObjectOfType` only while the cache compares equal to null.
        /// A destroyed component therefore triggers a new search, and if no component exists the
        /// search repeats on every call and returns null.
        /// </summary>
        public LevelEditorCameraAvoidance TryGetOrFindFallGuysCameraAvoidanceComponent()
        {
            if (_cameraAvoidance == null)
            {
                _cameraAvoidance = FindObjectOfType<LevelEditorCameraAvoidance>();
            }

            return _cameraAvoidance;
        }

        public void SetReticleStateCameraDirection(Vector3 dir)
        {
            _reticleStateCameraDirection = dir;
        }

        public Vector3 GetReticleStateCameraDirection()
        {
            return _reticleStateCameraDirection;
        }

        public void SetPreviousCameraDistance(float dist)
        {
            _previousCameraDistance = dist;
        }

        public float GetPreviousCameraDistance()
        {
            return _previousCameraDistance;
        }

        public void SetLastReticlePosition(Vector3 position)
        {
            _lastReticlePosition = position;
        }

        public Vector3 GetLastReticlePosition()
        {
            return _lastReticlePosition;
        }

        public void SetReticleGameObject(GameObject reticleGameObject)
        {
            _reticleGameObject = reticleGameObject;

            // The reticle object must carry a `LevelEditorCameraController`; it is cached for
            // `Controller` and activated immediately.
            _cameraController = reticleGameObject.GetComponent<LevelEditorCameraController>();
            _cameraController.GameActivate();
        }

        /// <summary>
        /// Replaces any existing intro camera, parents the new instance under the scene object with
        /// that exact name, and leaves it inactive. It is turned on later by `TriggerIntroCamera`
        /// or `SetTestIntroCameraActive`.
        /// </summary>
        public void SetupIntroCamera()
        {
            if (_testIntroCamera != null)
            {
                _testIntroCamera.SafeDestroy();
            }

            GameObject cameraParentObj = GameObject.Find("----------------CAMERAS");

            _testIntroCamera = Instantiate(TestIntroCameraPrefab);

            if (_testIntroCamera)
            {
                _introCameraController = _testIntroCamera.GetComponent<LevelEditor_IntroCameraController>();
                _testIntroCamera.transform.SetParent(cameraParentObj.transform);
                _testIntroCamera.SetActive(false);
            }
        }

        public LevelEditor_IntroCameraController GetIntroCameraController()
        {
            // Returns null if either the instance or its controller component is missing, which
            // `TriggerIntroCamera` relies on before it uses the controller.
            if (_testIntroCamera.IsNull() || _introCameraController.IsNull())
            {
                return null;
            }
            else
            {
                return _introCameraController;
            }
        }

        public void SetTestIntroCameraActive(bool active)
        {
            if (_testIntroCamera)
            {
                _testIntroCamera.SetActive(active);
            }
        }

        /// <summary>
        /// Does nothing unless an intro camera exists, the objective criteria are met and the
        /// controller is found.
        /// </summary>
        public void TriggerIntroCamera(LevelEditorManager manager)
        {
            if (_testIntroCamera != null)
            {
                if (manager.HasMetObjectiveCriteria())
                {
                    LevelEditor_IntroCameraController cameraController = GetIntroCameraController();
                    
                    if (cameraController)
                    {
                        // With both platforms present, the camera looks at the end platform, and
                        // its tween target is the end position plus `FinishPositionOffset`.
                        // Otherwise it uses the start platform with `StartPositionOffset`.
                        if (manager.HasStartAndEndPlatforms())
                        {
                            cameraController.SetLookAt(manager.EndPlatform.gameObject);
                            cameraController.positionToTweenTo.position = (manager.EndPlatform.transform.position + cameraController.FinishPositionOffset);
                        }
                        else
                        {
                            cameraController.SetLookAt(manager.StartPlatform.gameObject);
                            cameraController.positionToTweenTo.position = (manager.StartPlatform.transform.position + cameraController.StartPositionOffset);
                        }

                        // The camera object is activated before `StartIntro`, so the intro runs on
                        // an active camera.
                        _testIntroCamera.SetActive(true);

                        cameraController.StartIntro();
                    }
                }
            }
        }

        /// <summary>
        /// Snaps on the next frame instead of blending, then recenters to the heading, so a
        /// teleported player does not see the camera sweep across the map.
        /// </summary>
        public void TeleportPlayerCamera()
        {
            Director.SnapCameraNextFrame();
            Director.ForceRecenterToHeading();
        }

        public Vector3 StartPosition
        {
            get
            {
                // Only the Y value is replaced. For example, a stored (10, 0, 20) with a spawn
                // height of 5 gives (10, 5, 20); without the singleton, the stored vector is
                // returned unchanged.
                if (Helpers.IsNotNull(LevelEditorOptionsSingleton.Instance))
                {
                    return new Vector3(_cameraStartPosition.x, LevelEditorOptionsSingleton.Instance.StartFloorSpawnHeight, _cameraStartPosition.z);
                }
                else
                {
                    return _cameraStartPosition;
                }
            }
        }
    }
}
