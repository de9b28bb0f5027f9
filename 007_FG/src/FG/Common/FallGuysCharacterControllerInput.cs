/*
 * Reads a local player's Rewired input each frame and turns it into requests on the character's
 * motor tasks, with movement made relative to the flattened camera direction. It also drives
 * controller rumble: requests raise a peak level, which decays over time, is shaped by a curve,
 * and is then sent to the Vibration service in each Update. Awake turns the component off on a
 * game server that is not also a combo server. Start caches the camera, rigidbody and motor tasks,
 * and DisableInput and Update depend on those task fields. Update does nothing until the character
 * controller's initialisation callback has set a flag.
 */
using FG.Common.Character;
using MIVAREX.Utility;
using Rewired;
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common.Character.MotorSystem;
using UnityEngine;
using Common.Input.Vibration;

namespace FG.Common
{
    [RequireComponent(typeof(FallGuysCharacterController))]
    public class FallGuysCharacterControllerInput : FGBehaviour
    {
        /// <summary>
        /// The underlying values 0 to 3 of this enum are sent as the emote variation, so reordering
        /// the members changes which variation each button sends.
        /// </summary>
        private enum EmoteDirection
        {
            Emote_Up,
            Emote_Right,
            Emote_Down,
            Emote_Left,
        }

        /// <summary>
        /// Rewired action ids used for button and axis queries; the dive, emote and move actions
        /// are looked up by name instead.
        /// </summary>
        private const int ActionJump = 2;
        private const int ActionGrab = 4;
        private const int ActionToggleNoClip = 165;
        private const int ActionUpAndDown = 166;
        private const int ActionHoldToWalk = 187;
        private const int ActionDebugInitiateRagdoll = 189;
        private const int ActionActivatePowerup = 240;

        /// <summary>
        /// Static and shared by every instance; when false, Update only ever sends a zero
        /// vibration.
        /// </summary>
        public static bool RumbleEnabled = true;
        public static bool AutoHangEnabled = true;

        /// <summary>
        /// Rewired player index, read in Awake and again in Start; after that, change it through
        /// SetPlayerIndex so the cached Rewired player follows.
        /// </summary>
        public int PlayerIndex = 0;

        /// <summary>
        /// Amount taken off _vibrationValue per second; at 10, a full-strength request of 1 fades
        /// to 0 in 0.1 s.
        /// </summary>
        [SerializeField]
        private float _vibrationDecayPerSecond = 10f;
        /// <summary>
        /// Current rumble level in 0..1 after platform scaling; RequestVibration raises it and
        /// Update decays it.
        /// </summary>
        private float _vibrationValue = 0f;
        private float _platformVibrationScale = 1f;
        [SerializeField]
        private AnimationCurve _vibrationCurve = AnimationCurve.Linear(0, 0, 1, 1);

        /// <summary>
        /// Converts impact speed into vibration intensity; a 2 m/s hit gives 0.7.
        /// </summary>
        [SerializeField]
        private float _vibrationFromImpactScale = 0.35f;
        /// <summary>
        /// Floor impacts whose scaled intensity falls below this are dropped; at a scale of 0.35,
        /// that means landings slower than about 1.43 m/s.
        /// </summary>
        [SerializeField]
        private float _scaledFloorImpactVibrationThreshold = 0.5f;

        private FallGuysCharacterController _characterController;
        private Transform _camera;
        
        private Rigidbody _rigidbody;

        private Player _rewiredPlayer;
        private bool _debugGrabLock = false;
        /// <summary>
        /// Set by the controller's ExecuteWhenInitialised callback; Update returns early until it
        /// is true.
        /// </summary>
        private bool _isControllerInitialised = false;

        /// <summary>
        /// Fetched in Start; Update rewrites their isRequested flags every frame, so the motor
        /// agent always sees the latest input.
        /// </summary>
        private MotorTaskMove _moveTask;
        private MotorTaskDive _diveTask;
        private MotorTaskJump _jumpTask;
        private MotorTaskGrab _grabTask;
        private MotorTaskCarry _carryTask;
        private MotorTaskEmote _emoteTask;
        private MotorTaskNoClip _noClipTask;
        private MotorTaskActivatePowerup _activatePowerupTask;

        /// <summary>
        /// When false, Update still handles rumble but leaves the motor tasks untouched, which is
        /// why DisableInput clears them itself.
        /// </summary>
        public bool AcceptInput { get; set; }

        private Events.EventSystem.Handle? activeControllerChangedEventHandler;
        private Events.EventSystem.Handle? debugNoClipModeChangedEventHandler;

        private Guid _activeControllerGUID = new Guid();

        /// <summary>
        /// Rebinds this component to another Rewired player and logs each joystick that player
        /// owns, along with whether it supports vibration.
        /// </summary>
        public void SetPlayerIndex(int newPlayerIndex)
        {
            PlayerIndex = newPlayerIndex;
            _rewiredPlayer = ReInput.players.GetPlayer(PlayerIndex);

            IList<Joystick> joysticks = _rewiredPlayer.controllers.Joysticks;
            foreach (Joystick joystick in joysticks)
            {
                Debug.Log(string.Format("[FallGuysCharacterControllerInput] Assigning Rewired index {0} to {1}", newPlayerIndex, gameObject.name));
                Debug.Log(string.Format("[FallGuysCharacterControllerInput] Controller name: {0} Vibration supported: {1}", joystick.name, joystick.supportsVibration));
            }
        }

        /// <summary>
        /// Keeps the strongest pending request instead of summing them: with _vibrationValue at
        /// 0.6, a request of 0.4 is ignored and 0.9 replaces it. Intensity is clamped to 0..1
        /// before the platform scale is applied.
        /// </summary>
        public void RequestVibration(float intensity)
        {
            intensity = Mathf.Clamp01(intensity);
            intensity *= _platformVibrationScale;

            if (intensity > _vibrationValue)
            {
                _vibrationValue = intensity;
            }
        }

        /// <summary>
        /// Returns true only when the character is controlled locally and has an enabled input
        /// component that took the request; remote characters return false.
        /// </summary>
        public static bool RequestVibration(FallGuysCharacterController character, float intensity)
        {
            intensity = Mathf.Clamp01(intensity);
            if (character.IsControlledLocally)
            {
                FallGuysCharacterControllerInput characterInput = character.gameObject.GetComponent<FallGuysCharacterControllerInput>();
                if (characterInput && characterInput.enabled)
                {
                    characterInput.RequestVibration(intensity);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clears the desired move and every motor task request, so the character stops acting on
        /// the last frame's input. The task fields are only filled in Start.
        /// </summary>
        public void DisableInput()
        {
            AcceptInput = false;
            _moveTask.DesiredMove = Vector3.zero;
            _moveTask.isRequested = false;
            _diveTask.isRequested = false;
            _jumpTask.isRequested = false;
            _grabTask.isRequested = false;
            _carryTask.isRequested = false;
            _emoteTask.isRequested = false;
            _noClipTask.isRequested = false;
            _activatePowerupTask.isRequested = false;
        }

        private void Awake()
        {
            _characterController = GetComponent<FallGuysCharacterController>();

            // Update is gated on the flag this callback sets.
            _characterController.ExecuteWhenInitialised(() => _isControllerInitialised = true, this);

            // A server that is not also a combo server reads no local input, so the component
            // turns itself off before the Rewired player and the no-clip handler are set up.
            if (_characterController.GameState.IsGameServer && !_characterController.GameState.IsComboServer)
            {
                enabled = false;
                return;
            }

            _rewiredPlayer = ReInput.players.GetPlayer(PlayerIndex);
            AcceptInput = true;

            // When debug no-clip mode is switched off, drop any no-clip request on the locally
            // controlled character; the handle is released in OnDestroy.
            debugNoClipModeChangedEventHandler = Events.Broadcaster.Instance.Register<FGDebug.GlobalDebug.DebugEnableNoClipMode>((evt) => 
                                                                                              {
                                                                                                  if (_characterController.IsControlledLocally && !evt.Enabled)
                                                                                                  {
                                                                                                      _noClipTask.isRequested = false;
                                                                                                  }
                                                                                              } );
        }

        private void Start()
        {
            // Read again here, so a PlayerIndex changed between Awake and Start still takes
            // effect.
            _rewiredPlayer = ReInput.players.GetPlayer(PlayerIndex);

            _camera = FindMainCameraTransform();
            _rigidbody = GetComponent<Rigidbody>();
            
            // Collisions reported by the controller turn into rumble through VibrateOnImpact.
            _characterController.OnImpact += VibrateOnImpact;

            var motorAgent = _characterController.MotorAgent;
            _moveTask = motorAgent.GetTask<MotorTaskMove>();
            _diveTask = motorAgent.GetTask<MotorTaskDive>();
            _jumpTask = motorAgent.GetTask<MotorTaskJump>();
            _grabTask = motorAgent.GetTask<MotorTaskGrab>();
            _carryTask = motorAgent.GetTask<MotorTaskCarry>();
            _emoteTask = motorAgent.GetTask<MotorTaskEmote>();
            _noClipTask = motorAgent.GetTask<MotorTaskNoClip>();
            _activatePowerupTask = motorAgent.GetTask<MotorTaskActivatePowerup>();
        }

        /// <summary>
        /// Prefers Camera.main, then any camera named MainCamera, then the first camera found, with
        /// a warning; if the scene has no camera, it logs an error and returns null.
        /// </summary>
        private static Transform FindMainCameraTransform()
        {
            if (Camera.main != null)
                return Camera.main.transform;
            
            Camera[] sceneCameras = FindObjectsOfType<Camera>();
            if (sceneCameras.Length > 0)
            {
                foreach (Camera camera in sceneCameras)
                {
                    if (camera.name == "MainCamera")
                        return camera.transform;
                }

                Camera fallbackCamera = sceneCameras[0];
                Debug.LogWarning("[FallGuysCharacterControllerInput] Using fallback camera '" + fallbackCamera.name + "'");
                return fallbackCamera.transform;
            }

            Debug.LogError("[FallGuysCharacterControllerInput] No cameras in scene");
            return null;
        }

        private void OnDisable()
        {
            // Ensure the controller stops vibrating when this player is no longer in the game
			if (Vibration.HasInstance)
			{
				Vibration.Instance.Set(_rewiredPlayer, 0, 0f, true);
			}
        }

        private void OnDestroy()
        {
            // Ensure the controller stops vibrating when this player is no longer in the game
            if (_rewiredPlayer != null && Vibration.HasInstance)
            {
                Vibration.Instance.Set(_rewiredPlayer, 0, 0f, true);
            }
			Events.Broadcaster.Instance.Deregister( debugNoClipModeChangedEventHandler );
        }

        /// <summary>
        /// Rumble is handled before the AcceptInput check, so it keeps decaying and stopping while
        /// input is off; the frame's buttons and axes are then turned into motor task requests.
        /// </summary>
        private void Update()
        {
            if ( !_isControllerInitialised )
                return;
            // Handle rumbling
            _vibrationValue = Mathf.Clamp01(_vibrationValue - _vibrationDecayPerSecond * Time.deltaTime);
            // Evaluated after the decay, so at 60 fps a level of 1 falls by about 0.167 before the
            // curve is applied.
            float vibration = _vibrationCurve.Evaluate(_vibrationValue);

            // With rumble disabled, only a zero value gets through, which still stops a controller
            // that was vibrating; the last argument is true while the application is unfocused.
            if (RumbleEnabled || vibration == 0f)
            {
                Vibration.Instance.Set(_rewiredPlayer, 0, vibration, !Application.isFocused);
            }
            
            if (!AcceptInput)
            {
                return;
            }

            var motorAgent = _characterController.MotorAgent;

            // Move
            bool isHoldToWalk = CMSGlobalSettings.EnableCharacterHoldToWalk && _characterController.IsHoldToWalkAllowed && _rewiredPlayer.GetButton(ActionHoldToWalk);
            // The request flag comes from the task's ShouldMove, read after DesiredMove has been
            // set.
            _moveTask.DesiredMove = DesiredMovement(isHoldToWalk);
            _moveTask.isRequested = _moveTask.ShouldMove;
            
            // Handle Inputs
            bool isJumpInput = _rewiredPlayer.GetButtonDown(ActionJump);
            // Button-down queries are true only on the frame of the press, so jump and dive are
            // one-frame requests.
            bool isDiveInput = _rewiredPlayer.GetButtonDown("Dive");

            // Treat dive as jump if being grabbed
            var beingGrabbedFunction = motorAgent.GetMotorFunction<MotorFunctionBeingGrabbed>();
            // While being grabbed, dive also counts as jump and the dive request is suppressed, so
            // either button issues a jump.
            if( beingGrabbedFunction.IsActive )
            {
                isJumpInput = isJumpInput || isDiveInput;
                isDiveInput = false;
            }

            _diveTask.isRequested = isDiveInput;
            _jumpTask.isRequested = isJumpInput;

            // Define jump wrestle
            bool isJumpWrestling = false;
            // if we are swinging and we jump, that means you want to get off the rope if you can
            if (_characterController.IsSwinging && isJumpInput)
            {
                // Jumping while swinging ends auto-hang and marks a jump wrestle, which also keeps
                // grab and carry off this frame.
                _characterController.IsAutoHanging = false;
                // Just make sure we don't start a regular jump
                _jumpTask.isRequested = false;
                isJumpWrestling = true;
            }

            // Grab and carry
            bool forceGrab = !isJumpWrestling && (_rewiredPlayer.GetButton(ActionGrab) || _debugGrabLock || _characterController.IsAutoHanging);

            // Grab and carry share one request: a held grab button, the debug grab lock or
            // auto-hang keeps it on, unless this frame is a jump wrestle.
            _grabTask.isRequested = forceGrab;
            _carryTask.isRequested = forceGrab;
            
            _activatePowerupTask.isRequested = _rewiredPlayer.GetButtonDown(ActionActivatePowerup);
            if (_activatePowerupTask.isRequested)
            {
                // Stamps the simulation time of the press onto the powerup task.
                _activatePowerupTask.useTime = GameState.SimulationTime;
            }

            EmoteDirection? emoteDirection = null;
            // Only the first pressed emote button counts, checked in order from Emote1 to Emote4.
            if (_rewiredPlayer.GetButtonDown("Emote1"))
            {
                emoteDirection = EmoteDirection.Emote_Up;
            }
            else if (_rewiredPlayer.GetButtonDown("Emote2"))
            {
                emoteDirection = EmoteDirection.Emote_Right;
            }
            else if (_rewiredPlayer.GetButtonDown("Emote3"))
            {
                emoteDirection = EmoteDirection.Emote_Down;
            }
            else if (_rewiredPlayer.GetButtonDown("Emote4"))
            {
                emoteDirection = EmoteDirection.Emote_Left;
            }

            if (emoteDirection.HasValue)
            {
                _emoteTask.isRequested = true;
                // The enum value becomes the variation; for example, Emote3 gives Emote_Down, sent
                // as 2.
                _emoteTask.emoteVariation = (int)emoteDirection.Value;
            }
            else
            {
                _emoteTask.isRequested = false;
            }
            // No-clip toggles on each press and, while active, uses camera-relative movement with
            // the up-and-down axis as its vertical component.
            if( FGDebug.GlobalDebug.DebugNoClipMode )
            {
                if( _rewiredPlayer.GetButtonDown(ActionToggleNoClip) )
                    _noClipTask.isRequested = !_noClipTask.isRequested;
                
                if( _noClipTask.isRequested )
                {
                    Vector3 desiredMove = DesiredMovement(false);
                    // Replaces the y from DesiredMovement with the vertical axis value.
                    desiredMove.y = _rewiredPlayer.GetAxis(ActionUpAndDown);
                    _noClipTask.DesiredMove = desiredMove;
                }
            }

            // Debug option: starts an unpinned ragdoll on the local player when the button is
            // pressed.
            if (FGDebug.GlobalDebug.DebugCharacterRagdollEnabled)
            {
                if (_rewiredPlayer.GetButtonDown(ActionDebugInitiateRagdoll))
                {
                    _characterController.InitiateUnpinnedRagdollTaskLocalPlayerOnly();
                }
            }
        }
        
        /// <summary>
        /// Flattens the camera forward to the horizontal plane, clamps the stick to length 1,
        /// optionally scales it for hold-to-walk, then combines it with the camera right. A stick
        /// at (1, 1) clamps to about (0.707, 0.707) before being combined.
        /// </summary>
        private Vector3 DesiredMovement(bool isHoldToWalk = false)
        {
            Vector3 forward = _camera.forward;
            // Zeroing y before normalising keeps movement horizontal when the camera pitches; a
            // camera pointing straight down leaves a zero forward vector.
            forward.y = 0f;
            forward.Normalize();

            Vector2 planarInput = new Vector2(
                _rewiredPlayer.GetAxis("Move Horizontal"),
                _rewiredPlayer.GetAxis("Move Vertical")
            );
            planarInput = Vector2.ClampMagnitude(planarInput, 1f);
            
            if (isHoldToWalk)
            {
                planarInput *= _characterController.Data.holdToWalkMaxInputModifier;
            }

            Vector3 desiredMove = forward * planarInput.y + _camera.right * planarInput.x;

            return desiredMove;
        }

        /// <summary>
        /// Scales impact speed into intensity; hits from below that fall under the threshold are
        /// dropped, while other hits rumble at any strength, and values above 1 are clamped by
        /// RequestVibration.
        /// </summary>
        private void VibrateOnImpact(float impactSpeedMetresPerSecond, MIVAREXNetID id, bool impactBelow, bool willUnpin, bool dynamicCollision)
        {
            float vibrationIntensity = impactSpeedMetresPerSecond * _vibrationFromImpactScale;
            if (impactBelow && vibrationIntensity < _scaledFloorImpactVibrationThreshold)
            {
                return;
            }

            RequestVibration(vibrationIntensity);
        }
    }
}
