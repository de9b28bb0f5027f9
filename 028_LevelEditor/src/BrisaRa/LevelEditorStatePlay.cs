/*
 * Base play mode for the level editor. Initialise shows the power-up UI and, when the current game
 * mode moves the kill plane, precomputes that plane's height from the lowest placed object.
 * EnableState switches the editor camera controller off, turns on game cameras, resumes slime and
 * lets the character take input; DisableState reverses those steps and re-enables disabled
 * placeable objects. Subclasses build the player with InitializeLocalCharacter and tear it down
 * with UninitializeLocalCharacter, passing the same post-init handler to both. A teleport starts a
 * camera coroutine whose handle is kept in _teleportCR so teardown can stop it.
 */
using FG.Common;
using FG.Common.Fraggle;
using BrisaRa.Rendering.XRay;
using JetBrains.Annotations;
using MIVAREX.Utility;
using Cinemachine;
using Rewired;
using System;
using System.Collections;
using UnityEngine;
using Albenia.Framework;

namespace BrisaRa
{
    internal abstract class LevelEditorStatePlay : ILevelEditorState
    {
        public Vector3 PlayerStartPosition { get => _playerStartPosition; }
        public Quaternion PlayerStartDirection { get => _playerStartDirection; }

        protected GameObject _playerGameObject = null;
        protected Player _rewiredPlayer;
        [CanBeNull] protected FallGuysCharacterControllerInput _fgControllerInput;
        protected FallGuysCharacterController _characterController = null;
        protected ClientPlayerUpdateManager _playerUpdateManager = null;
        protected CinemachineBrain _cinemachineBrain = null;
        protected Vector3 _playerStartPosition;
        protected Quaternion _playerStartDirection;
        /// <summary>
        /// Records whether MoveCameraToPlayerAfterTeleport is subscribed to OnTeleport, so repeated
        /// initialisation adds it only once and teardown removes it only if it was added.
        /// </summary>
        protected bool _characterTeleportCallback = false;

        /// <summary>
        /// Set when the teleport camera coroutine starts and set back to null when it finishes;
        /// UninitializeLocalCharacter stops it if it is still set.
        /// </summary>
        protected Coroutine _teleportCR = null;

        /// <summary>
        /// Passed to the camera avoidance component by SetCameraAvoidance as its minimum and
        /// maximum distances.
        /// </summary>
        private const float _cameraAvoidanceMinDistance = 1f;
        private const float _cameraAvoidanceMaxDistance = 13f;

        protected LevelEditorStatePlay()
        {

        }
        
        public virtual void Initialise()
        {
            LevelEditorManager lem = LevelEditorManager.Instance;

            lem.UI.ShowPowerupsUI(true);

            SetPrecalculatedKillPlaneHeight();
            return;
        }

        public virtual void EnableState()
        {
            LevelEditorManager lem = LevelEditorManager.Instance;

            LevelEditorCameraController leditorCC = lem.GetReticleGameObject().GetComponent<LevelEditorCameraController>();
            leditorCC.GameDeactivate();

            lem.GameMode.EnableGameCameras(true);
            lem.GameMode.PauseSlimeMovement(false);

            lem.UI.ShowPowerupsUI(true);

            // The input component is fetched lazily through GetFallGuysCharacterInput and cached
            // after the first successful lookup.
            GetFallGuysCharacterInput().AcceptInput = true;
        }

        public virtual void DisableState(ILevelEditorState nextState)
        {
            LevelEditorManager lem = LevelEditorManager.Instance;
            FallGuysCharacterControllerInput FGControllerInput = GetFallGuysCharacterInput();

            if (Helpers.IsNotNull(FGControllerInput))
                FGControllerInput.DisableInput();

            lem.GameMode.PauseSlimeMovement(true);

            lem.UI.ShowPowerupsUI(false);
            // Runs after input is disabled and slime is paused, so the objects come back while
            // nothing is moving.
            lem.EnableDisabledLEPOs();
        }

        /// <summary>
        /// Empty hooks that subclasses override as needed; the base play state does no work per
        /// frame or on teardown.
        /// </summary>
        public virtual void ProcessDebugInput()
        {
        }

        public virtual void ProcessInput()
        {
        }

        public virtual void Update(float deltaTime)
        {
        }

        public virtual void FixedUpdate(float fixedDeltaTime)
        {
        }

        public virtual void Teardown(ILevelEditorState nextState)
        {
        }

        /// <summary>
        /// Play states report false here; subclasses may override this.
        /// </summary>
        public virtual bool IsEditGameplayState()
        {
            return false;
        }

        /// <summary>
        /// The camera is recentred to its heading at once, but the close target is added and the
        /// snap requested only after the next fixed update. Clearing _teleportCR at the end marks
        /// that no camera coroutine is pending.
        /// </summary>
        private IEnumerator TeleportCameraToPlayAfterTeleportCR(FallGuysCharacterController fgcc)
        {
            LevelEditorManager LEM = LevelEditorManager.Instance;
            LEM.Camera.Director.ForceRecenterToHeading();

            yield return new WaitForFixedUpdate();
            LEM.Camera.Director.AddCloseCameraTarget(fgcc.CachedGameObject, true);
            LEM.Camera.Director.SnapCameraNextFrame();

            _teleportCR = null;
        }

        /// <summary>
        /// This state is not a MonoBehaviour, so the coroutine runs on the LevelEditorManager
        /// instance. The fgcc argument is not used; the cached _characterController is passed
        /// instead.
        /// </summary>
        private void MoveCameraToPlayerAfterTeleport(FallGuysCharacterController fgcc)
        {
            _teleportCR = LevelEditorManager.Instance.StartCoroutine(TeleportCameraToPlayAfterTeleportCR(_characterController));
        }

        // Helper function to initialize local character and register handlers
        protected void InitializeLocalCharacter(System.Action playerActionPostInitHandler)
        {
            LevelEditorManager LEM = LevelEditorManager.Instance;

            // Both out fields are filled by the manager. Only a non-null controller gets the setup
            // in the block below, but the Rewired player and joystick map are set either way.
            LEM.InitialiseLocalCharacter(_playerGameObject, out _characterController, out _playerUpdateManager);
            if (Helpers.IsNotNull(_characterController))
            {
                // The handler runs once the controller is initialised; UninitializeLocalCharacter
                // unsubscribes the same delegate.
                _characterController.ExecuteWhenInitialised(playerActionPostInitHandler, _playerGameObject);
                _playerGameObject.SetActive(true);

                if (!_characterTeleportCallback)
                {
                    _characterController.OnTeleport += MoveCameraToPlayerAfterTeleport;
                    _characterTeleportCallback = true;
                }

                // If the renderers are already cached, X-ray is set up now; otherwise the
                // manager's handler waits for them to be cached.
                if (Helpers.IsNotNull(_characterController.SkinnedMeshRenderers))
                {
                    XRayUtils.SetupCharacter(_characterController.SkinnedMeshRenderers);
                }

                else
                {
                    _characterController.OnCachedSkinnedMeshRenderers += LEM.HandleCharacterSkinnedMeshRenderersCached;
                }

                LEM.Camera.FocusCameraOnFallGuy(_characterController);
                Events.Broadcaster.Instance.Broadcast(new OnLocalPlayerInitialized(_characterController, 0u));
            }

            _rewiredPlayer = ReInput.players.GetPlayer(0);
            LevelEditorPlatformHelpers.ActivateJoystickMapForPlatform();
        }

        protected void UninitializeLocalCharacter(System.Action playerActionPostInitHandler)
        {
            LevelEditorManager LEM = LevelEditorManager.Instance;
            // Clears the checkpoint first so the next run starts from no reached checkpoint.
            LEM.SetCheckpointReached(null);

            if (Helpers.IsNotNull(_playerGameObject))
            {
                if (Helpers.IsNotNull(_characterController))
                {
                    // The motor agent and handler are released before the object is destroyed
                    // below.
                    _characterController.MotorAgent.OnDestroy();
                    _characterController.UnsubscribeInitialised(playerActionPostInitHandler);
                }

                if (_characterTeleportCallback)
                {
                    if (Helpers.IsNotNull(_characterController))
                        _characterController.OnTeleport -= MoveCameraToPlayerAfterTeleport;
                    _characterTeleportCallback = false;
                }

                if (Helpers.IsNotNull(_teleportCR))
                {
                    LEM.StopCoroutine(_teleportCR);
                }

                LEM.ResetLocalCharacter(_playerGameObject);
                LEM.Camera.StopFocusCameraOnFallGuy();
                Singleton<FraggleCommonManager>.Instance.ClearPlayerColliderMaps();

                // DestroyImmediate removes the player within this frame, before MakeBean runs.
                UnityEngine.MonoBehaviour.DestroyImmediate(_playerGameObject);
                LEM.MakeBean();
            }

            // These resets run whether or not a player object existed.
            LEM.EditorBoundsVisible = true;
            LEM.DisablePlaceableObjectsPhysics();
            LEM.GameMode.SlimeReset = true;
        }

        protected void SetCameraAvoidance()
        {
            LevelEditorCameraAvoidance cCameraAvoidance = LevelEditorManager.Instance.Camera.TryGetOrFindFallGuysCameraAvoidanceComponent();
            if (Helpers.IsNotNull(cCameraAvoidance))
            {
                cCameraAvoidance.SetMinDistance(_cameraAvoidanceMinDistance);
                cCameraAvoidance.SetMaxDistance(_cameraAvoidanceMaxDistance);
            }
        }

        protected FallGuysCharacterControllerInput GetFallGuysCharacterInput()
        {
            // Returns null if the manager or its player object is missing; once found, the
            // component is cached and not looked up again.
            if (Helpers.IsNull(_fgControllerInput) && Helpers.IsNotNull(LevelEditorManager.Instance))
            {
                GameObject LocalPlayer = LevelEditorManager.Instance.GetPlayerGameObject();

                if (Helpers.IsNotNull(LocalPlayer))
                {
                    _fgControllerInput = LocalPlayer.GetComponent<FallGuysCharacterControllerInput>();
                }
            }

            return _fgControllerInput;
        }

        protected bool CanTeleport()
        {
            // True only when a controller and its teleport motor function exist and no teleport is
            // already requested.
            return Helpers.IsNotNull(_characterController) && Helpers.IsNotNull(_characterController.TeleportMotorFunction) && !_characterController.TeleportMotorFunction.TeleportRequested;
        }

        private void SetPrecalculatedKillPlaneHeight()
        {
            if (GameModeManager.CurrentGameModeData.MoveKillPlane)
            {
                // Runs only when the game mode moves the kill plane. The height is derived from
                // the lowest point across all placed objects and stored for later use.
                float PlatformHeight = LevelEditorManager.GetLowestPointOfObjects(LevelIO.PlaceableObjects);
                float PrecalculatedKillPlaneHeight = FraggleCommonManager.Instance.CalculateKillPlaneHeight(PlatformHeight);
                FraggleCommonManager.Instance.SetPrecalculatedKillPlaneHeight(PrecalculatedKillPlaneHeight);
            }
        }
        /// <summary>
        /// Does nothing in play mode. It is not virtual, so subclasses cannot override it.
        /// </summary>
        public void ProcessBackClick() { }
    }
}
