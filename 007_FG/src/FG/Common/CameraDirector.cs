/*
 * Chooses which Cinemachine virtual camera is live: a close follow camera on a selected target, a
 * rolling-ball variant of it, an orbiting camera on a spectated player, fixed location cameras, a
 * free spectator camera and an intro sequence. Camera switches other than the intro go through
 * UseSpecificCamera, which turns off the previous camera, turns on the new one, records the target
 * type that the IsUsing properties read, and broadcasts a camera-changed event. Callers register
 * targets, which are kept in three collections. Spectator targets stay sorted so the local squad,
 * then the local party, then other non-NPCs come before NPCs. Awake caches the close camera's
 * starting settings and registers event handlers that OnDestroy removes. Update and LateUpdate
 * drive spectator input and the audio listener position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using System;
using FG.Common.LODs;
using FGDebug;
using LiveOps.Collections;
using System.Runtime.CompilerServices;

namespace FG.Common
{
    public partial class CameraDirector : FGBehaviour
    {
        /// <summary>
        /// Close follow camera. The close-shot, binding-mode, distance and recentering methods all
        /// act on it, and SetCloseCamera can replace it at runtime.
        /// </summary>
        [Header("Gameplay Cameras")]
        [SerializeField]
        private CinemachineCustomFreeLook _closeCamera;
        /// <summary>
        /// Swapped in for the close camera while the local player carries a rolling ball; leaving
        /// it null disables that swap.
        /// </summary>
        [SerializeField]
        private CinemachineCustomFreeLook _rollingBallCustomCamera;
        /// <summary>
        /// Avoidance component of the close camera; the distance-multiplier handlers act on it
        /// rather than on the camera.
        /// </summary>
        [SerializeField]
        private FallGuysCameraAvoidence _closeCameraAvoidance;
        /// <summary>
        /// Public and directly assignable. UseCloseShot dereferences it, so CreateCloseCamera or
        /// SetDesiredCloseTarget has to set it before a close shot is requested.
        /// </summary>
        public Transform _selectedCloseCameraTarget;

        [Space(10f)]
        [Header("Spectator Cameras")]
        [SerializeField]
        private CinemachineFreeLook _playerSpectatorCamera;
        [SerializeField]
        private CinemachineVirtualCamera _spectatorFreeCamera;
        /// <summary>
        /// Parent whose active CinemachineVirtualCamera children become the location spectator
        /// cameras, collected once in Awake.
        /// </summary>
        [SerializeField]
        private Transform _locationSpectatorCameraContainer;
        /// <summary>
        /// Filled only by FindLocationCameras and emptied by ResetCameraTargets; null when no
        /// container is assigned.
        /// </summary>
        private List<CinemachineVirtualCamera> _locationSpectatorCameras;
        /// <summary>
        /// Player currently spectated. It is null until a target exists, and it is cleared when
        /// that target is removed or all targets are reset.
        /// </summary>
        private CameraTarget _selectedPlayerSpectatorCameraTarget;
        /// <summary>
        /// Location camera used by TryUseSpectatingLocationShot. It starts as the first child found
        /// and the location cycle methods move it.
        /// </summary>
        private CinemachineVirtualCamera _selectedLocationSpectatorCamera;
        private Vector2 _selectedPlayerSpectatorCameraAxis;

        [Header("Spectator Camera Controllers")]
        [SerializeField]
        [Space(10f)]
        private FreeSpectatorCameraController _freeSpectatorCameraController;
        [SerializeField]
        private PlayerSpectatorCameraController _playerSpectatorCameraController;
        [SerializeField]
        private LocationSpectatorCameraController _locationSpectatorCameraController;
        [SerializeField]
        private ParticleSystem[] _confetti;

        [Space(10f)]
        [Header("Intro Camera")]
        [SerializeField]
        private IntroCameras IntroCams;

        /// <summary>
        /// Live virtual camera as set by UseSpecificCamera; intro playback does not change it.
        /// </summary>
        private CinemachineVirtualCameraBase _currentCamera;
        private CameraTarget _currentCameraTarget;
        /// <summary>
        /// Drives every IsUsing property and the close-shot guards on the event methods. It
        /// defaults to Close, the first enum value.
        /// </summary>
        private CameraTargetType _currentCameraTargetType;
        /// <summary>
        /// HandleSpectatorCameraControls sends it HandleCameraControl calls each frame. It is null
        /// during close shots, so no spectator input is applied then.
        /// </summary>
        private AbstractSpectatorCameraController _currentSpectatorCameraController;

        /// <summary>
        /// Found through Camera.main in Awake; the audio listener and the local character
        /// controller both read its transform.
        /// </summary>
        [HideInInspector]
        public Camera MainNativeCam;
        [HideInInspector]
        public CinemachineBrain Brain;

        private FallGuysCharacterController _spectatedCameraController;
        private CinemachineVirtualCameraBase _cachedCurrentCamera;
        private GameObject _cachedCurrentCameraTarget;
        private PlayerCameraController _playerCameraController;
        private CinemachineFreeLookRecenterExtension _closeCameraRecenter;
        /// <summary>
        /// Baseline binding mode that ResetCloseCameraBindingMode restores. It is captured in Awake
        /// and replaced by any non-resettable override.
        /// </summary>
        private CinemachineTransposer.BindingMode _initialCloseCamBindingMode;
        /// <summary>
        /// Follow and LookAt saved by ChangeCameraTarget so ResetCameraTarget can put them back.
        /// </summary>
        private Transform _closeCameraFollow;
        private Transform _closeCameraLookAt;
        /// <summary>
        /// Heading and recentering captured in Awake, before any runtime change, so
        /// ResetCloseCameraRecenterToHeadingSettings can restore them.
        /// </summary>
        private CinemachineCustomOrbitalTransposer.Heading.HeadingDefinition _initialCloseCameraHeadingDefinition;
        private AxisState.Recentering _initialCloseCameraRecentering;

        /// <summary>
        /// Registration handles returned by the broadcaster; each one is passed back to Deregister
        /// in OnDestroy.
        /// </summary>
        private Events.EventSystem.Handle ToggleFreeCameraUsableEventHandler;
        private Events.EventSystem.Handle OverrideCloseCameraBindingModeEventHandler;
        private Events.EventSystem.Handle ResetCloseCameraBindingModeEventHandler;
        private Events.EventSystem.Handle OverrideCloseCameraDistanceMultiplierEventHandler;
        private Events.EventSystem.Handle ResetCloseCameraDistanceEventHandler;
        private Events.EventSystem.Handle TranslateAndSnapCameraEventHandler;
        private Events.EventSystem.Handle LocalPlayerSpawnedHandler;
        private Events.EventSystem.Handle ChangeCameraTargetEventHandler;
        private Events.EventSystem.Handle ResetCameraTargetEventHandler;
        private Events.EventSystem.Handle RecenterAndSnapCameraNextFrameEventHandler;
        private Events.EventSystem.Handle OnLocalRollingBallCarriedEventHandler;

        [SerializeField]
        [Header("Screen VFX")]
        private CameraScreenVFXController _screenVFXController;

        [Header("Close Cam")]
        [SerializeField]
        private CinemachineTransposer.BindingMode _overrideCloseCamBindingMode = CinemachineTransposer.BindingMode.WorldSpace;

        public bool DebugUpdateCamera = false;

        /// <summary>
        /// Available gates the capture-tools toggle. Preferred records the chosen setting and
        /// decides which spectator camera SetCaptureToolsSpectatorCamera picks.
        /// </summary>
        public bool CaptureToolsFreeCamAvailable { get; set; } = false;
        public bool CaptureToolsFreeCamPreferred { get; set; } = false;

        public GameObject CurrentCameraGameObject => _currentCamera != null ? _currentCamera.gameObject : null;

        public AbstractSpectatorCameraController CurrentSpectatorCameraController => _currentSpectatorCameraController;

        public Transform SelectedCloseCameraTarget => _selectedCloseCameraTarget;
        
        public FallGuysCharacterController SpectatedPlayerController => _spectatedCameraController;

        public bool IsUsingCloseShot => _currentCameraTargetType == CameraTargetType.Close;

        public bool IsUsingSpectatingPlayersShot => _currentCameraTargetType == CameraTargetType.SpectatingPlayer;
        public bool IsUsingSpectatingLocationShot => _currentCameraTargetType == CameraTargetType.SpectatingLocation;
        public bool IsUsingGroupShot => _currentCameraTargetType == CameraTargetType.AllPlayers;
        /// <summary>
        /// True only while a configured intro sequence reports Playing; the Intro target type alone
        /// is not enough.
        /// </summary>
        public bool IsUsingIntroShots => HasValidIntroCameraSequence && IntroCams.State == PlayState.Playing;
        /// <summary>
        /// Zero when no intro sequence is configured, so callers can add it to timings without a
        /// separate check.
        /// </summary>
        public float IntroCamerasDuration => HasValidIntroCameraSequence ? IntroCams.Duration : 0f;

        public bool HasValidIntroCameraSequence => IntroCams != null && IntroCams.HasIntroSequenceConfigured;

        public bool IsUsingSpectatorShot => IsUsingSpectatingLocationShot || IsUsingSpectatingPlayersShot;

        public bool IsUsingFreeSpectatorCam => _currentCamera == _spectatorFreeCamera;

        public CameraTargetType CurrentCameraTargetType => _currentCameraTargetType;

        /// <summary>
        /// Returns 0 when no player is selected. Entries added through AddSpectatorCameraTarget
        /// carry a non-zero PlayerID, since that method skips playerID 0.
        /// </summary>
        public uint SelectedPlayerSpectatorID => (uint)(_selectedPlayerSpectatorCameraTarget != null ? _selectedPlayerSpectatorCameraTarget.PlayerID : 0);

        /// <summary>
        /// Tracks whether ToggleCloseCameraBindingMode last applied or reset the override.
        /// </summary>
        private bool _overrideBindingMode;
        private bool HasValidLocationSpectatorCamera => _locationSpectatorCameras != null && _locationSpectatorCameras.Count > 0;
        /// <summary>
        /// Counts spectator targets, not cameras: the single player spectator camera is usable
        /// whenever one target exists.
        /// </summary>
        private bool HasValidPlayerSpectatorCamera => _playerSpectatorCameraTargets.Count > 0;
        
        /// <summary>
        /// Flipped by the debug ToggleFreeCameraUsableEvent handler registered in
        /// RegisterBroadcasters.
        /// </summary>
        public bool FreeCameraModeUsable { get; private set; }

        /// <summary>
        /// Object the live camera looks at. It is null for location and group shots, when no camera
        /// is live, or when the camera has no LookAt. The value is recomputed on each read, and the
        /// audio listener reads it every frame.
        /// </summary>
        public GameObject CurrentFocus
        {
            get
            {
                if (IsUsingSpectatingLocationShot || IsUsingGroupShot || _currentCamera == null)
                {
                    return null;
                }
                
                if(_currentCamera != _cachedCurrentCamera)
                {
                    _cachedCurrentCamera = _currentCamera;
                }
                _cachedCurrentCameraTarget = GetCurrentCameraTarget();
                return _cachedCurrentCameraTarget;
            }
        }

        /// <summary>
        /// Same null rules as CurrentFocus, plus a missing LookAt. The focus is the LookAt
        /// transform's GameObject, not Follow.
        /// </summary>
        private GameObject GetCurrentCameraTarget()
        {
            if (IsUsingSpectatingLocationShot || IsUsingGroupShot || _currentCamera == null || _currentCamera.LookAt == null)
            {
                return null;
            }

            return _currentCamera.LookAt.gameObject;
        }
        
        /// <summary>
        /// Localization key for the shot the spectator would move to. Group and location shots map
        /// to the player key, a player shot maps to the location key, and every other type gives an
        /// empty string.
        /// </summary>
        public string SpectatorNextShotDescription => _currentCameraTargetType switch
        {
            CameraTargetType.AllPlayers => "cam_description_player",
            CameraTargetType.SpectatingLocation => "cam_description_player",
            CameraTargetType.SpectatingPlayer => "cam_description_location",
            _ => string.Empty
        };
        
        /// <summary>
        /// Both read the CameraTarget passed to UseSpecificCamera, which is set only for player
        /// spectator shots; other shots yield empty strings.
        /// </summary>
        public string CurrentCameraTargetNameKey => _currentCameraTarget != null ? _currentCameraTarget.Name : string.Empty;        
        public string CurrentCameraTargetPlatformId => _currentCameraTarget != null ? _currentCameraTarget.PlatformID : string.Empty;

        /// <summary>
        /// Close targets in insertion order; SetDesiredCloseTarget only accepts transforms already
        /// in this list.
        /// </summary>
        private List<Transform> _closeCameraTargets    = new List<Transform>();
        /// <summary>
        /// Kept sorted by the comparer from BuildSpectatorCameraTargetComparer after each add;
        /// index 0 is the default selection.
        /// </summary>
        private List<CameraTarget> _playerSpectatorCameraTargets = new List<CameraTarget>();
        /// <summary>
        /// Every registered target, keyed by GameObject instance ID, which
        /// RemoveSpectatorCameraTarget uses to find the transform. Repeated adds of the same object
        /// keep the first entry.
        /// </summary>
        private Dictionary<int, Transform> _objectTargets = new Dictionary<int, Transform>();

        /// <summary>
        /// Local party and squad used to order spectator targets. A null or empty party and squad 0
        /// mean no grouping, and a change takes effect on the next sort.
        /// </summary>
        private string _localPlayerPartyID = null;
        private uint _localSquadId = 0;
        
        /// <summary>
        /// Base of a chain of comparers. Each link decides the pair when its own rule separates
        /// them and otherwise hands them to _nextComparer.
        /// </summary>
        private abstract class BaseCameraTargetComparer : IComparer<CameraTarget>
        {
            protected IComparer<CameraTarget> _nextComparer;

            public abstract int Compare(CameraTarget x, CameraTarget y);

            public BaseCameraTargetComparer(IComparer<CameraTarget> nextComparer)
            {
                _nextComparer = nextComparer;
            }
            
            /// <summary>
            /// A true flag sorts first: MoveToHead(true, false) is -1, putting x ahead of y; equal
            /// flags give 0.
            /// </summary>
            protected int MoveToHead(bool a, bool b)
            {
                if (a == b)
                {
                    return 0;
                }

                return a ? -1 : 1;
            }

            /// <summary>
            /// Opposite of MoveToHead: MoveToTail(true, false) is 1, so the true side sorts last.
            /// </summary>
            protected int MoveToTail(bool a, bool b)
            {
                if (a == b)
                {
                    return 0;
                }

                return a ? 1 : -1;
            }
        }

        /// <summary>
        /// Last link of the chain. It pushes NPCs behind everyone else and never consults a next
        /// comparer, so two non-NPCs or two NPCs compare equal.
        /// </summary>
        private class NPCCameraTargetComparer : BaseCameraTargetComparer
        {
            public NPCCameraTargetComparer(IComparer<CameraTarget> nextComparer = null) : base(nextComparer)
            {
            }

            public override int Compare(CameraTarget x, CameraTarget y)
            {
                if (x.IsNPC || y.IsNPC)
                {
                    return MoveToTail(x.IsNPC, y.IsNPC);
                }
                else
                {
                    return 0;
                }
            }
        }

        private class LocalPlayerPartyCameraTargetComparer : BaseCameraTargetComparer
        {
            private string _localPlayerPartyID;

            public LocalPlayerPartyCameraTargetComparer(string localPlayerPartyID, IComparer<CameraTarget> notLocalPlayerParty) :base(notLocalPlayerParty)
            {
                _localPlayerPartyID = localPlayerPartyID;
            }

            /// <summary>
            /// When both targets share the local party the result is 0 without asking the next
            /// comparer, so NPC ordering inside the party is not applied.
            /// </summary>
            public override int Compare(CameraTarget x, CameraTarget y)
            {
                bool a = (x.PartyID == _localPlayerPartyID);
                bool b = (y.PartyID == _localPlayerPartyID);
                if (a || b)
                {
                    return MoveToHead(a, b);
                }
                else
                {
                    return _nextComparer.Compare(x, y);
                }
            }
        }

        private class LocalSquadCameraTargetComparer : BaseCameraTargetComparer
        {
            private uint _localSquadId;

            public LocalSquadCameraTargetComparer(uint localSquadId, IComparer<CameraTarget> notLocalSquad) :base(notLocalSquad)
            {
                _localSquadId = localSquadId;
            }

            /// <summary>
            /// Same shape as the party comparer: local squad members go first, and ties inside the
            /// squad stop here rather than falling through.
            /// </summary>
            public override int Compare(CameraTarget x, CameraTarget y)
            {
                bool a = (x.SquadID == _localSquadId);
                bool b = (y.SquadID == _localSquadId);
                if (a || b)
                {
                    return MoveToHead(a, b);
                }
                else
                {
                    return _nextComparer.Compare(x, y);
                }
            }
        }

        /// <summary>
        /// Switches to the close camera on _selectedCloseCameraTarget and snaps it one unit behind
        /// the target along its forward direction, with the vertical axis at 0. For the local
        /// player it also hands the screen VFX controller to that character's VFX controller.
        /// </summary>
        public void UseCloseShot()
        {
            UnityEngine.Debug.Log("[CameraDirector].UseCloseShot, current camera target type is " + _currentCameraTargetType.ToString());
            // Cleared first so HandleSpectatorCameraControls stops feeding input to the previous
            // spectator controller.
            _currentSpectatorCameraController = null;
            SetTargetForCamera(_selectedCloseCameraTarget, _closeCamera);
            UseSpecificCamera(_closeCamera, CameraTargetType.Close, null);
            // Forced after the switch so the new camera starts at this pose. Example: a target at
            // (0,0,0) facing +Z puts the camera at (0,0,-1).
            _closeCamera.ForcePosition(_selectedCloseCameraTarget.position - _selectedCloseCameraTarget.forward);
            _closeCamera.ForceYAxis(0);
            FallGuysCharacterController fallGuysCon = _selectedCloseCameraTarget.GetComponent<FallGuysCharacterController>();
            if(fallGuysCon != null && fallGuysCon.IsLocalPlayer)
            {
                fallGuysCon.VFXController.InjectCameraScreenController(_screenVFXController);
            }
        
            GDbg.assert(IsUsingCloseShot);
        }

        /// <summary>
        /// Re-sorts the spectator list with the current squad and party and selects the head, so
        /// entering a player spectator shot starts on the highest-priority target. An empty list
        /// leaves the selection unchanged.
        /// </summary>
        private void SortSpectatorTargets()
        {
            GDbg.DebugLog($"[CameraDirector] SortSpectatorTargets Size: {_playerSpectatorCameraTargets.Count}");
            if(_playerSpectatorCameraTargets.Count > 0)
            {
                IComparer<CameraTarget> targetComparer = BuildSpectatorCameraTargetComparer(_localSquadId, _localPlayerPartyID);
                // List.Sort is not stable, and the chain returns 0 for many pairs, so targets in
                // the same tier can change relative order between sorts.
                _playerSpectatorCameraTargets.Sort(targetComparer);
                _selectedPlayerSpectatorCameraTarget = _playerSpectatorCameraTargets[0];
                GDbg.DebugLog($"[CameraDirector] SortSpectatorTargets Finished Size: {_playerSpectatorCameraTargets.Count}");
            }
        }

        /// <summary>
        /// Builds the squad, party and NPC comparers, skipping any link whose ID is unset. Example:
        /// squad 5 and party "P" order squad 5 members first, then other members of P, then
        /// remaining non-NPCs, then NPCs. With only party "P" set, the squad tier is dropped. With
        /// neither set, only NPCs are pushed back.
        /// </summary>
        private IComparer<CameraTarget> BuildSpectatorCameraTargetComparer(uint localSquadId, string localPlayerPartyID)
        {
            NPCCameraTargetComparer npcComparer = new NPCCameraTargetComparer();
            IComparer<CameraTarget> localPlayerPartyComparer = null;
            IComparer<CameraTarget> localSquadComparer = null;

            if(!string.IsNullOrEmpty(localPlayerPartyID))
            {
                localPlayerPartyComparer = new LocalPlayerPartyCameraTargetComparer(localPlayerPartyID, npcComparer);
            }

            if(localSquadId != 0)
            {
                if(localPlayerPartyComparer != null)
                {
                    localSquadComparer = new LocalSquadCameraTargetComparer(localSquadId, localPlayerPartyComparer);
                }
                else
                {
                    localSquadComparer = new LocalSquadCameraTargetComparer(localSquadId, npcComparer);
                }
            }

            if (localSquadComparer != null) return localSquadComparer;
            if (localPlayerPartyComparer != null) return localPlayerPartyComparer;

            return npcComparer;
        }

        /// <summary>
        /// Enters or refreshes the orbiting shot on the selected player. Targets are sorted only
        /// when coming from another shot, so cycling while already spectating keeps the current
        /// order. It returns false, with the live camera unchanged, when there are no targets, the
        /// selected transform is gone or the camera is unassigned.
        /// </summary>
        public bool TryUseSpectatingPlayersShot()
        {
            UnityEngine.Debug.Log("[CameraDirector].TryUseSpectatingPlayersShot, current camera target type is " + _currentCameraTargetType.ToString());
            
            
            if(!IsUsingSpectatingPlayersShot)
            {
                SortSpectatorTargets();
            }

            
            // A null selection, such as after the selected target was removed, is replaced by the
            // list head through the cycle helper.
            if(_selectedPlayerSpectatorCameraTarget == null)
            {
                CycleThroughPlayerSpectatorTargets(true);
            }

            if (!HasValidPlayerSpectatorCamera) 
                return false;

            // The Transform is checked because a destroyed target's transform compares equal to
            // null under Unity's equality overload.
            if (_selectedPlayerSpectatorCameraTarget == null || _selectedPlayerSpectatorCameraTarget.Transform == null)
                return false;
            
            if (_selectedPlayerSpectatorCameraTarget.Transform == null || _playerSpectatorCamera == null)
                return false;
            

            // The camera-target and collectables events are broadcast before UseSpecificCamera
            // sends its own camera-changed event.
            SetTargetForCamera(_selectedPlayerSpectatorCameraTarget.Transform, _playerSpectatorCamera);
            Events.Broadcaster.Instance.Broadcast(new CameraTargetChangedEvent(_selectedPlayerSpectatorCameraTarget.Transform));
            Events.Broadcaster.Instance.Broadcast(new CollectablesHideEvent());
            _currentSpectatorCameraController = _playerSpectatorCameraController;
            // Null when the target has no FallGuysCharacterController; SpectatedPlayerController
            // exposes it.
            _spectatedCameraController = _selectedPlayerSpectatorCameraTarget.Transform.GetComponent<FallGuysCharacterController>();
            UseSpecificCamera(_playerSpectatorCamera, CameraTargetType.SpectatingPlayer, _selectedPlayerSpectatorCameraTarget);
            GDbg.assert(IsUsingSpectatingPlayersShot);

            return true;
        }

        /// <summary>
        /// Uses whichever location camera is selected; returns false only when no location cameras
        /// were found.
        /// </summary>
        public bool TryUseSpectatingLocationShot()
        {
            UnityEngine.Debug.Log("[CameraDirector].TryUseSpectatingLocationShot, current camera target type is " + _currentCameraTargetType.ToString());

            if(!HasValidLocationSpectatorCamera)
                return false;
            
            _currentSpectatorCameraController = _locationSpectatorCameraController;
            _spectatedCameraController = null;
            UseSpecificCamera(_selectedLocationSpectatorCamera, CameraTargetType.SpectatingLocation, null);
            GDbg.assert(IsUsingSpectatingLocationShot);

            return true;
        }

        /// <summary>
        /// Replaces the close camera and keeps the player camera controller pointed at the same
        /// object. The close-camera settings cached in Awake are not recaptured.
        /// </summary>
        public void SetCloseCamera(CinemachineCustomFreeLook closeCam)
        {
            _closeCamera = closeCam;
            _playerCameraController.PlayerCamera = _closeCamera;
        }

        /// <summary>
        /// Defers the player shot until at least one spectator target is registered, waiting
        /// through CoroutineUtils.WaitUntil. If the capture-tools free camera is preferred by then,
        /// that camera is used instead.
        /// </summary>
        public void UseSpectatingPlayersShotWhenPlayersExist()
        {
            StartCoroutine(WaitTillPlayersExistThenSpectatePlayers());
        }

        IEnumerator WaitTillPlayersExistThenSpectatePlayers()
        {
            IEnumerator waitUntilPlayerSpectatorCamerasExist = CoroutineUtils.WaitUntil(PlayerSpectatorCameraTargetsExist);
            yield return waitUntilPlayerSpectatorCamerasExist;

            if(CaptureToolsFreeCamPreferred)
            {
                SetCaptureToolsSpectatorCamera();
            }
            else
            {
                TryUseSpectatingPlayersShot();
            }
        }

        private bool PlayerSpectatorCameraTargetsExist()
        {
            return _playerSpectatorCameraTargets.Count > 0;
        }

        /// <summary>
        /// Launches the free camera from a location or player shot only. The previous controller
        /// goes to LaunchFreeCamera before it is replaced, and the target type passes through
        /// unchanged, so SetCaptureToolsSpectatorCamera can later return to the same kind of shot.
        /// </summary>
        public bool TryUseSpectatingFreeShot()
        {
            UnityEngine.Debug.Log("[CameraDirector].TryUseSpectatingFreeShot, current camera target type is " + _currentCameraTargetType.ToString());

            if (IsUsingSpectatingLocationShot == false && IsUsingSpectatingPlayersShot == false)
            {
                return false;
            }

            _freeSpectatorCameraController.LaunchFreeCamera(_spectatorFreeCamera, _currentSpectatorCameraController, MainNativeCam);
            _currentSpectatorCameraController = _freeSpectatorCameraController;
            UseSpecificCamera(_spectatorFreeCamera, _currentCameraTargetType, null);
            return true;
        }

        /// <summary>
        /// Plays the intro sequence and marks the type as Intro without changing _currentCamera.
        /// With no sequence, the completion action runs one frame later; it runs at once if
        /// playback did not start; otherwise it goes to the intro's completion hook.
        /// </summary>
        public void UseIntroCameras(Action introCamerasCompleteAction = null, float playbackSpeed = 1f)
        {
            UnityEngine.Debug.Log("[CameraDirector].UseIntroCameras, current camera target type is " + _currentCameraTargetType.ToString());

            if (HasValidIntroCameraSequence == false)
            {
                // Delayed one frame through the CoroutineRunner singleton, so the callback does
                // not run inside this call.
                ActionsUtils.PerformActionWithFrameDelay(Singleton<CoroutineRunner>.Instance, 1, () =>
                {
                    introCamerasCompleteAction?.Invoke();
                });
                
                return;
            }
            
            IntroCams.SetOnCompleteAction(introCamerasCompleteAction);
            IntroCams.Play(playbackSpeed);
            _currentCameraTargetType = CameraTargetType.Intro;
            
            GDbg.assert(IsUsingIntroShots, "Intro cameras are not playing - problem with the intro cameras on this scene?");
            if (IsUsingIntroShots == false)
            {
                UnityEngine.Debug.LogWarning("[CameraDirector].UseIntroCameras: Forcing cameras-complete action to run as intro cameras did not play");
                introCamerasCompleteAction?.Invoke();
            }
        }

        /// <summary>
        /// Stops playback and then hides the intro cameras; DisableIntroCameras alone only hides
        /// them.
        /// </summary>
        public void StopIntroCameras()
        {
            if (HasValidIntroCameraSequence == false)
                return;
            
            IntroCams.Stop();
            DisableIntroCameras();
        }

        public void DisableIntroCameras()
        {
            if (HasValidIntroCameraSequence == false)
                return;
            
            IntroCams.EnableCameras(false);
            IntroCams.CachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Only stores the ID. Targets already in the list are re-sorted with it the next time a
        /// target is added or a player shot is entered from another shot.
        /// </summary>
        public void SetCurrentPartyID(string partyID)
        {
            UnityEngine.Debug.Log("[CameraDirector] Set Local Party ID: " + partyID);
            _localPlayerPartyID = partyID;
        }

        public void SetCurrentSquadID(uint squadID)
        {
            UnityEngine.Debug.Log($"[CameraDirector] Set Local Squad ID: {squadID}");
            _localSquadId = squadID;
        }

        /// <summary>
        /// Selects a close target only if AddCloseCameraTarget registered it. Unlike UseCloseShot,
        /// it does not rebind Follow and LookAt or snap the pose. It returns false for unknown
        /// objects and throws on a null argument when reading transform.
        /// </summary>
        public bool SetDesiredCloseTarget(GameObject target)
        {
            var targetTransform = target.transform;
            foreach (var childTransform in _closeCameraTargets)
            {
                if (childTransform == targetTransform)
                {
                    _selectedCloseCameraTarget = childTransform;
                    UseSpecificCamera(_closeCamera, CameraTargetType.Close, null);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Registers the object both by instance ID and as a close target; with
        /// immediatelySwitchToThis it becomes the selection and UseCloseShot runs.
        /// </summary>
        public void AddCloseCameraTarget(GameObject targetGameObject, bool immediatelySwitchToThis)
        {
            // Creates a camera where the target will be in focus
            AddObjectTarget(targetGameObject);
            CreateCloseCamera(targetGameObject, immediatelySwitchToThis);
        }

        /// <summary>
        /// Every object is registered by instance ID, but only a non-zero playerID adds a spectator
        /// entry. With playerID 0 the object can still be found for removal but is never
        /// selectable.
        /// </summary>
        public void AddSpectatorCameraTarget(GameObject targetGameObject, string targetNameKey, string platformID, string partyID, uint squadID, bool isNPC, uint playerID = 0)
        {
            // Creates a camera where the target will be in focus
            AddObjectTarget(targetGameObject);
            UnityEngine.Debug.Log($"[CameraDirector] Adding Spectator target {LoggingUtils.GetPrintablePlayerName(targetNameKey, platformID)} with Party ID: {partyID}  Squad ID: {squadID} and playerID: {playerID}");
            if (playerID != 0)
            {
                CreatePlayerSpectatorCamera(targetGameObject, targetNameKey, platformID, partyID, playerID, squadID, isNPC);
            }
        }
        
        /// <summary>
        /// Removes every spectator entry for the object. If the live camera was looking at it, the
        /// view moves to the next player when any remain, otherwise to a location shot. The object
        /// stays in _objectTargets.
        /// </summary>
        public void RemoveSpectatorCameraTarget(GameObject targetGameObject)
        {
            Transform target;

            // Computed before the removal because CurrentFocus reads the live camera's LookAt,
            // which still points at this object.
            var isRemovingCurrent = CurrentFocus == targetGameObject;

            _objectTargets.TryGetValue(targetGameObject.GetInstanceID(), out target);
            if (target != null)
            {
                _playerSpectatorCameraTargets.RemoveAll(x => x.Transform == target);

                //Only reset the target if it is the target we are deleting
                if (_selectedPlayerSpectatorCameraTarget != null && _selectedPlayerSpectatorCameraTarget.Transform == target)
                {
                    _selectedPlayerSpectatorCameraTarget = null;
                }
            }

            if (isRemovingCurrent)
            {
                if (HasValidPlayerSpectatorCamera)
                {
                    // When the removed target was the selection it was just nulled, so the right
                    // cycle lands on index 0 of the remaining sorted list.
                    CyclePlayerSpectatorCameraRight();
                }
                else
                {
                    TryUseSpectatingLocationShot();
                }
            }
        }

        /// <summary>
        /// Applies only during a close shot; other shots return without change.
        /// ResetCloseCameraRecenterToHeadingSettings undoes it from the values cached in Awake.
        /// </summary>
        public void UpdateCloseCameraRecenterToHeadingSettings(CinemachineCustomOrbitalTransposer.Heading.HeadingDefinition headingDefinition, bool recenterEnabled, float recenteringTime = 0f, float waitTime = 0f)
        {
            if (IsUsingCloseShot == false || _closeCamera == null)
            {
                return;
            }
            _closeCamera.m_Heading.m_Definition = headingDefinition;
            _closeCamera.m_RecenterToTargetHeading.m_enabled = recenterEnabled;
            _closeCamera.m_RecenterToTargetHeading.m_RecenteringTime = recenteringTime;
            _closeCamera.m_RecenterToTargetHeading.m_WaitTime = waitTime;
        }

        /// <summary>
        /// Runs in any shot, unlike the update method. It restores the whole recentering settings,
        /// not only the fields the update touched.
        /// </summary>
        public void ResetCloseCameraRecenterToHeadingSettings()
        {
            _closeCamera.m_Heading.m_Definition = _initialCloseCameraHeadingDefinition;

            _closeCamera.m_RecenterToTargetHeading = _initialCloseCameraRecentering;
        }

        /// <summary>
        /// Sets the top, middle and bottom orbit heights, with the middle at the midpoint. Example:
        /// lower 1 and upper 5 give heights 5, 3 and 1.
        /// </summary>
        public void SetCloseCameraUpperAndLowerVerticalViewBounds(float lower, float upper)
        {
            if (_closeCamera != null)
            {
                _closeCamera.m_Orbits[0].m_Height = upper;
                _closeCamera.m_Orbits[1].m_Height = lower + (upper - lower) * 0.5f;
                _closeCamera.m_Orbits[2].m_Height = lower;
            }
        }

        /// <summary>
        /// First registration wins; a later call with the same object leaves the stored transform
        /// as it was.
        /// </summary>
        private void AddObjectTarget(GameObject targetGameObject)
        {
            int instanceID = targetGameObject.GetInstanceID();
            if (!_objectTargets.ContainsKey(instanceID))
            {
                _objectTargets[instanceID] = targetGameObject.transform;
            }
        }

        /// <summary>
        /// Appends without checking for duplicates, so adding the same object twice gives it two
        /// slots in the close-target cycle.
        /// </summary>
        private void CreateCloseCamera(GameObject targetGameObject, bool immediatelySwitchToThis)
        {
            _closeCameraTargets.Add(targetGameObject.transform);
            if (immediatelySwitchToThis)
            {
                _selectedCloseCameraTarget = targetGameObject.transform;
                UseCloseShot();
            }
        }

        /// <summary>
        /// Sorts the whole list on every add with the current squad and party. The head is selected
        /// only if nothing was selected, so an existing selection stays even if a higher-priority
        /// target arrives.
        /// </summary>
        private void CreatePlayerSpectatorCamera(GameObject targetGameObject, string targetNameKey, string platformID, string partyID, uint playerID, uint squadID, bool isNPC)
        {
            IComparer<CameraTarget> comparer = BuildSpectatorCameraTargetComparer(_localSquadId, _localPlayerPartyID);
            CameraTarget targetData = new CameraTarget(targetGameObject.transform, targetNameKey, platformID, partyID, playerID, squadID, isNPC);
            _playerSpectatorCameraTargets.Add(targetData);
            _playerSpectatorCameraTargets.Sort(comparer);

            if(_selectedPlayerSpectatorCameraTarget == null)
            {
                _selectedPlayerSpectatorCameraTarget = _playerSpectatorCameraTargets[0];
            }
        }

        public void CycleSpectatorCameraMode()
        {
        }

        /// <summary>
        /// Moves to the neighbouring player while keeping the orbit: the vertical axis is restored
        /// at once and the horizontal one at the end of the frame. Outside a player spectator shot
        /// it logs a warning and returns false.
        /// </summary>
        private bool CyclePlayerSpectatorCamera(bool cycleRight)
        {
            if (IsUsingSpectatingPlayersShot)
            {
                float prevX = _playerSpectatorCamera.m_XAxis.Value;
                float prevY = _playerSpectatorCamera.m_YAxis.Value;
                
                CycleThroughPlayerSpectatorTargets(cycleRight);
                TryUseSpectatingPlayersShot();
                
                _playerSpectatorCamera.m_YAxis.Value = prevY;
                StartCoroutine(WaitAFrame(prevX));
                return true;
            }
            else
            {
                LogWarning("Cannot cycle spectators when not using the player spectator camera.");
                return false;
            }
        }

        /// <summary>
        /// Steps the location selection and re-enters the location shot; returns false without a
        /// warning outside a location shot.
        /// </summary>
        private bool CycleLocationSpectatorCamera(bool cycleRight)
        {
            if (IsUsingSpectatingLocationShot)
            {
                CycleThroughLocationSpectatorTargets(cycleRight);
                TryUseSpectatingLocationShot();
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Writes the saved horizontal axis back after the frame ends, so it replaces whatever
        /// value the switch left on the camera.
        /// </summary>
        private IEnumerator WaitAFrame(float prevXAxis)
        {
            yield return CoroutineUtils.WaitForEndOfFrame;
            _playerSpectatorCamera.m_XAxis.Value = prevXAxis;
        }

        public bool CyclePlayerSpectatorCameraRight()
        {
            return CyclePlayerSpectatorCamera(true);
        }


        public bool CyclePlayerSpectatorCameraLeft()
        {
            return CyclePlayerSpectatorCamera(false);
        }

        public bool CycleLocationSpectatorCameraLeft()
        {
            return CycleLocationSpectatorCamera(false);
        }

        public bool CycleLocationSpectatorCameraRight()
        {
            return CycleLocationSpectatorCamera(true);
        }

        /// <summary>
        /// Starts a damping-free frame with the brain paused on the live camera. A player spectator
        /// shot snaps each of its three rigs. Any other camera is cast to CinemachineVirtualCamera;
        /// a camera of another type becomes null and only gets the brain pause. Requests are
        /// ignored while a snap is in progress.
        /// </summary>
        public void SnapCameraNextFrame()
        {  
            if (isSnapping) return;
            
            if (IsUsingSpectatingPlayersShot)
            {
                GDbg.assert(_playerSpectatorCamera != null, "[CameraDirector].SnapCameraNextFrame, _playerSpectatorCamera was null");
                if (_playerSpectatorCamera != null)
                {
                    StartCoroutine(DoSnapCameraNextFrame(_playerSpectatorCamera.GetRig(0)));
                    StartCoroutine(DoSnapCameraNextFrame(_playerSpectatorCamera.GetRig(1)));
                    StartCoroutine(DoSnapCameraNextFrame(_playerSpectatorCamera.GetRig(2)));
                }
            }
            else
            {
                GDbg.assert(_currentCamera != null, "[CameraDirector].SnapCameraNextFrame, _currentCamera was null");
                if (_currentCamera != null)
                {
                    StartCoroutine(DoSnapCameraNextFrame(_currentCamera as CinemachineVirtualCamera));
                }
            }
        }

        /// <summary>
        /// Destroys the GameObjects of every registered target and empties all lists, including the
        /// location cameras, which only FindLocationCameras refills. The brain is re-enabled
        /// afterwards because a snap coroutine disables it for a frame.
        /// </summary>
        public void ResetCameraTargets()
        {
            // An object can sit in more than one collection, such as a close target that is also
            // in _objectTargets, so Destroy may be called on it more than once.
            foreach (var child in _closeCameraTargets)
                Destroy(child.gameObject);

            foreach (var child in _objectTargets)
                Destroy(child.Value.gameObject);

            foreach (var child in _playerSpectatorCameraTargets)
                Destroy(child.Transform.gameObject);

            _closeCameraTargets.Clear();
            _objectTargets.Clear();

            _selectedCloseCameraTarget = null;
            _selectedPlayerSpectatorCameraTarget = null;

            _playerSpectatorCameraTargets.Clear();            
            _locationSpectatorCameras?.Clear();
            _selectedLocationSpectatorCamera = null;

            if (Brain != null)
            {
                Brain.enabled = true;
            }
        }

        /// <summary>
        /// Order matters. Location cameras are collected before SwitchOffAllCameras iterates them,
        /// and the close camera's settings are captured before the event handlers registered at the
        /// end can change them. Requires a PlayerCameraController on the same GameObject.
        /// </summary>
        private void Awake()
        {
            _playerCameraController = GetComponent<PlayerCameraController>();
            _playerCameraController.PlayerCamera = _closeCamera;
            FindLocationCameras();
            SwitchOffAllCameras();
            
            MainNativeCam = Camera.main;
            if (MainNativeCam != null)
            {
                Brain = MainNativeCam.GetComponent<CinemachineBrain>();
            }

            if (_closeCamera != null)
            {
                // Recentering is switched off before the settings are cached, so the cached
                // baseline has it disabled.
                _closeCamera.m_RecenterToTargetHeading.m_enabled = false;
                _closeCameraRecenter = _closeCamera.GetComponent<CinemachineFreeLookRecenterExtension>();
                _initialCloseCamBindingMode = _closeCamera.m_BindingMode;
                _initialCloseCameraHeadingDefinition = _closeCamera.m_Heading.m_Definition;
                _initialCloseCameraRecentering = _closeCamera.m_RecenterToTargetHeading;
            }
            
            // Announces the director so listeners can pick up the instance as soon as it exists.
            Events.Broadcaster.Instance.Broadcast<OnAwake<CameraDirector>>(new OnAwake<CameraDirector>{obj = this});

            RegisterBroadcasters();
        }

        /// <summary>
        /// Six of these handlers forward to methods that return early unless a close shot is
        /// active.
        /// </summary>
        private void RegisterBroadcasters()
        {
            OverrideCloseCameraBindingModeEventHandler = Events.Broadcaster.Instance.Register<OverrideCloseCameraBindingModeEvent>(evt => OverrideCloseCameraBindingMode(evt.BindingMode, evt.Resettable));
            ResetCloseCameraBindingModeEventHandler = Events.Broadcaster.Instance.Register<ResetCloseCameraBindingModeEvent>(evt => ResetCloseCameraBindingMode());
            OverrideCloseCameraDistanceMultiplierEventHandler = Events.Broadcaster.Instance.Register<OverrideCloseCameraDistanceMultiplierEvent>(evt => OverrideCloseCamDistanceMultiplier(evt.DistanceMultiplier));
            ResetCloseCameraDistanceEventHandler = Events.Broadcaster.Instance.Register<ResetCloseCameraDistanceEvent>(evt => ResetCloseCamDistanceMultiplier());
            TranslateAndSnapCameraEventHandler = Events.Broadcaster.Instance.Register<TranslateAndSnapCameraEvent>(evt => TranslateAndSnapCamera(evt.Translation, evt.FlipCamera));
            ChangeCameraTargetEventHandler = Events.Broadcaster.Instance.Register<ChangeCameraTargetEvent>(evt => ChangeCameraTarget(evt.Target));
            ResetCameraTargetEventHandler = Events.Broadcaster.Instance.Register<ResetCameraTargetEvent>(evt => ResetCameraTarget());
            LocalPlayerSpawnedHandler = Events.Broadcaster.Instance.Register<LocalCharacterControllerInitialised>(evt => OnLocalCharacterControllerInitialised(evt.characterController));
            RecenterAndSnapCameraNextFrameEventHandler = Events.Broadcaster.Instance.Register<RecenterAndSnapCameraNextFrame>(evt => OnRecenterAndSnapCameraNextFrameRequested());
            OnLocalRollingBallCarriedEventHandler = Events.Broadcaster.Instance.Register<OnLocalRollingBallCarriedEvent>(OnLocalRollingBallCarriedEvent);
            
            ToggleFreeCameraUsableEventHandler = Events.Broadcaster.Instance.Register<GlobalDebug.ToggleFreeCameraUsableEvent>(evt =>
            {
                FreeCameraModeUsable = !FreeCameraModeUsable;
            });
        }

        /// <summary>
        /// The snap comes first, then the recenter, which acts only during a close shot.
        /// </summary>
        private void OnRecenterAndSnapCameraNextFrameRequested()
        {
            SnapCameraNextFrame();
            ForceRecenterToHeading();
        }

        /// <summary>
        /// Gives the local character the main camera's transform, which the error message ties to
        /// NetworkLOD.
        /// </summary>
        private void OnLocalCharacterControllerInitialised(FallGuysCharacterController characterController)
        {
            if (MainNativeCam.transform == null)
            {
                GDbg.DebugLogError("[CameraDirector] Could not provide local Character Controller with Camera transform. This will affect NetworkLOD!");
            }

            characterController.CurrentCameraTransform = MainNativeCam.transform;
        }

        /// <summary>
        /// Swaps between the close camera and the rolling-ball camera only from the matching
        /// current camera. The Close type is kept, so IsUsingCloseShot and the close-shot guards
        /// still apply while carrying.
        /// </summary>
        private void OnLocalRollingBallCarriedEvent(OnLocalRollingBallCarriedEvent evt)
        {
            if (_rollingBallCustomCamera == null)
                return;
            
            if (evt.IsCarried && _currentCamera == _closeCamera)
            {
                _playerCameraController.PlayerCamera = _rollingBallCustomCamera;
                var rollingPlayer = evt.CarrierPlayer.gameObject.transform;
                SetTargetForCamera(rollingPlayer, _rollingBallCustomCamera);
                UseSpecificCamera(_rollingBallCustomCamera, CameraTargetType.Close, null);
            }
            else if (!evt.IsCarried && _currentCamera == _rollingBallCustomCamera)
            {
                _playerCameraController.PlayerCamera = _closeCamera;
                UseSpecificCamera(_closeCamera, CameraTargetType.Close, null);
            }
        }

        /// <summary>
        /// Removes every handler registered in RegisterBroadcasters; the confetti handler is paired
        /// separately with OnEnable and OnDisable.
        /// </summary>
        private void OnDestroy()
        {
            Events.Broadcaster.Instance.Deregister(OverrideCloseCameraBindingModeEventHandler);
            Events.Broadcaster.Instance.Deregister(ResetCloseCameraBindingModeEventHandler);
            Events.Broadcaster.Instance.Deregister(OverrideCloseCameraDistanceMultiplierEventHandler);
            Events.Broadcaster.Instance.Deregister(ResetCloseCameraDistanceEventHandler);
            Events.Broadcaster.Instance.Deregister(TranslateAndSnapCameraEventHandler);
            Events.Broadcaster.Instance.Deregister(ChangeCameraTargetEventHandler);
            Events.Broadcaster.Instance.Deregister(ResetCameraTargetEventHandler);
            Events.Broadcaster.Instance.Deregister(LocalPlayerSpawnedHandler);
            Events.Broadcaster.Instance.Deregister(RecenterAndSnapCameraNextFrameEventHandler);
            Events.Broadcaster.Instance.Deregister(OnLocalRollingBallCarriedEventHandler);
            Events.Broadcaster.Instance.Deregister(ToggleFreeCameraUsableEventHandler);
        }

        #region Unity events
        private void DisableConfetti()
        {
            for (int i = 0; i < _confetti.Length; i++)
            {
                _confetti[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Activates and plays every confetti system with a one-shot sound, then hides them again
        /// 1.5 seconds later.
        /// </summary>
        private void PlayConfetti(ConfettiTimeEvent eventData)
        {
            for (int i = 0; i < _confetti.Length; i++)
            {
                _confetti[i].gameObject.SetActive(true);
                _confetti[i].Play(true);
            }
            AudioManager.PlayOneShot(AudioManager.EventMasterData.QualificationConfetti, new Vector3());
            ActionsUtils.PerformAction(this, 1.5f, () => { 
                DisableConfetti(); 
            });
        }

        /// <summary>
        /// Registers with the LOD manager and the confetti event while the component is enabled;
        /// OnDisable undoes both.
        /// </summary>
        private void OnEnable()
        {
            FG.Common.LODs.LodManager.Instance.SetCameraDirector(this);
            Events.Broadcaster.Instance.Register<ConfettiTimeEvent>(PlayConfetti);
        }

        private void OnDisable()
        {
            LodManager.Instance.UnsetCameraDirector(this);
            Events.Broadcaster.Instance.Deregister<ConfettiTimeEvent>(PlayConfetti);
        }

        #endregion

        #region utils

        /// <summary>
        /// Collects only active child virtual cameras, since includeInactive is false, and selects
        /// the first. Without a container the list stays null, which
        /// HasValidLocationSpectatorCamera and SwitchOffAllCameras treat as no cameras.
        /// </summary>
        private void FindLocationCameras()
        {
            if (_locationSpectatorCameraContainer != null)
            {
                // Fills the _locationSpectatorCameras list
                _locationSpectatorCameras = _locationSpectatorCameraContainer.GetComponentsInChildren<CinemachineVirtualCamera>(false).ToList();
                if (_locationSpectatorCameras.Count > 0)
                {
                    _selectedLocationSpectatorCamera = _locationSpectatorCameras[0];
                }
            }
            else
            {
                GDbg.DebugLogWarning("CameraDirector.FindLocationCameras() - _locationSpectatorCameraContainer is null");
            }
        }

        /// <summary>
        /// The single switch point: it disables the previous camera, enables the chosen one,
        /// records camera, target and type, then broadcasts the shared CameraChangedEvent. A null
        /// camera is rejected and leaves the state untouched.
        /// </summary>
        private void UseSpecificCamera(CinemachineVirtualCameraBase chosenCamera, CameraTargetType cameraTargetType, CameraTarget cameraTarget)
        {
            GDbg.assert(chosenCamera != null, "UseSpecificCamera called with null camera!");
            if (chosenCamera == null)
                return;

            // Switch off other cams and enable selected camera
            if (_currentCamera != null)
                TurnCamera(_currentCamera, false);
            TurnCamera(chosenCamera, true);

            _currentCamera = chosenCamera;
            _currentCameraTarget = cameraTarget;
            _currentCameraTargetType = cameraTargetType;
            
            Events.Broadcaster.Instance.Broadcast(CameraChangedEvent.Instance);
        }

        /// <summary>
        /// Turns off the close, location, player spectator and free cameras; the rolling-ball and
        /// intro cameras are not touched here.
        /// </summary>
        public void SwitchOffAllCameras()
        {
            TurnCamera(_closeCamera, false);
            if (_locationSpectatorCameras != null)
            {
                foreach (var child in _locationSpectatorCameras)
                    TurnCamera(child, false);
            }
            else
            {
                GDbg.DebugLogWarning("CameraDirector.SwitchOffAllCameras() - _locationSpectatorCameras is null");
            }
            TurnCamera(_playerSpectatorCamera, false);
            TurnCamera(_spectatorFreeCamera, false);
        }

        /// <summary>
        /// Disables both the component and its GameObject; a null camera throws.
        /// </summary>
        private static void TurnCamera(MonoBehaviour camera, bool on)
        {
            camera.enabled = on;
            camera.gameObject.SetActive(on);
        }

        /// <summary>
        /// Moves pointer by step around the list, wrapping both ways. It first strips null entries
        /// from the list itself, comparing by reference since T is only constrained to class.
        /// Example: 4 options, pointer at index 0, step -1: (0 - 1) % 4 is -1, corrected to 3. A
        /// null pointer picks index 0 and an empty list gives null. A pointer not in the list has
        /// index -1, so step 1 lands on index 0.
        /// </summary>
        private static void CycleThroughOptions<T>(ref T pointer, List<T> options, int step = 1) where T : class
        {
            options.RemoveAll(item => item == null);

            if (options.Count == 0)
            {
                pointer = default(T);
            }
            else if (pointer == null)
            {
                pointer = options[0];
            }
            else
            {
                var index = options.IndexOf(pointer);
                var count = options.Count;
                var nextIndex = (index + step) % count;
                if (nextIndex < 0)
                {
                    nextIndex = count + nextIndex;
                }
                pointer = options[nextIndex];
            }

            GDbg.assert(pointer != null || options.Count == 0);
        }

        /// <summary>
        /// Steps to the next close target; the isServer argument does not affect the result.
        /// </summary>
        private void CycleThroughCloseTargets(bool isServer)
        {
            CycleThroughOptions(ref _selectedCloseCameraTarget, _closeCameraTargets);
            GDbg.assert(_selectedCloseCameraTarget != null || _closeCameraTargets.Count == 0);
        }

        private void CycleThroughPlayerSpectatorTargets(bool isRightCycle)
        {
            CycleThroughOptions(ref _selectedPlayerSpectatorCameraTarget, _playerSpectatorCameraTargets, isRightCycle ? 1 : -1);
            GDbg.assert(_selectedPlayerSpectatorCameraTarget != null || _playerSpectatorCameraTargets.Count == 0);
        }

        private void CycleThroughLocationSpectatorTargets(bool isRightCycle)
        {
            CycleThroughOptions(ref _selectedLocationSpectatorCamera, _locationSpectatorCameras, isRightCycle ? 1 : -1);
            GDbg.assert(_selectedLocationSpectatorCamera != null || _locationSpectatorCameras.Count == 0);
        }

        /// <summary>
        /// Appends to a target group with weight 1 and radius 0 by copying into an array one entry
        /// longer; existing entries keep their order.
        /// </summary>
        private void AddTargetToTargetGroup(GameObject targetGameObject, CinemachineTargetGroup targetGroup)
        {
            CinemachineTargetGroup.Target newTarget = new CinemachineTargetGroup.Target();
            newTarget.target = targetGameObject.transform;
            newTarget.weight = 1f;
            newTarget.radius = 0f;

            CinemachineTargetGroup.Target[] newTargetArray = new CinemachineTargetGroup.Target[targetGroup.m_Targets.Length + 1];
            System.Array.Copy(targetGroup.m_Targets, newTargetArray, targetGroup.m_Targets.Length);
            newTargetArray[newTargetArray.Length - 1] = newTarget;

            targetGroup.m_Targets = newTargetArray;
        }

        /// <summary>
        /// Follow and LookAt both point at the target, so the orbit centre and the aim are the same
        /// transform.
        /// </summary>
        private void SetTargetForCamera(Transform target, CinemachineVirtualCameraBase cam)
        {
            cam.LookAt = target;
            cam.Follow = target;
        }
        #endregion

        #region updates

        /// <summary>
        /// Moves the audio listener each frame; the called method only exists in builds that define
        /// FMOD_ENABLED.
        /// </summary>
        private void LateUpdate()
        {          
            UpdateAudioListenerTransform();
        }

        /// <summary>
        /// Spectator input is read only on a client or a combo server, and only while
        /// Rewired is enabled.
        /// </summary>
        private void Update()
        {
            if ((!GameState.IsGameServer || GameState.IsComboServer) && RewiredManager.Instance.RewiredEnabled)
            {
                HandleSpectatorCameraControls();
            }
        }

        /// <summary>
        /// Calls to this method are removed at compile time unless FMOD_ENABLED is defined. The
        /// listener sits at the focused object, or at the camera when nothing is focused, and
        /// always takes the camera's rotation.
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        private void UpdateAudioListenerTransform()
        {
            var audioManager = Singleton<AudioManager>.HasInstance ?  Singleton<AudioManager>.Instance : null;
            var listener = audioManager != null ? audioManager.Listener : null; // get rid of Unity "fake null"
            if (listener != null)
            {
                var focus = CurrentFocus;
                var listenerTransform = listener.transform;
                var mainCamTransform = MainNativeCam.transform;
                listenerTransform.SetPositionAndRotation(
                    focus != null ? focus.transform.position : mainCamTransform.position,
                    mainCamTransform.rotation);
            }
        }

        /// <summary>
        /// Static, so every CameraDirector instance shares it; SnapCameraNextFrame ignores requests
        /// while it is set.
        /// </summary>
        private static bool isSnapping = false;

        /// <summary>
        /// Zeroes the transposer's X, Y and Z damping and disables the brain until the end of the
        /// frame. Then it re-enables the brain and restores the saved damping. With a null camera
        /// only the brain is paused.
        /// </summary>
        private IEnumerator DoSnapCameraNextFrame(CinemachineVirtualCamera vcam)
        {
            isSnapping = true;
            if (vcam == null)
            {
                if (Brain != null)
                {
                    Brain.enabled = false;
                }

                yield return CoroutineUtils.WaitForEndOfFrame;
                
                if (Brain != null)
                {
                    Brain.enabled = true;
                }
            }
            else
            {
                // Only the transposer's damping changes; yaw damping is saved and restored along
                // with the rest.
                CinemachineTransposer t = vcam.GetCinemachineComponent<CinemachineTransposer>();

                float prevXDamping = t.m_XDamping;
                float prevYDamping = t.m_YDamping;
                float prevZDamping = t.m_ZDamping;
                float prevYawDamping = t.m_YawDamping;

                t.m_ZDamping = t.m_YDamping = t.m_XDamping = 0.0f;

                if (Brain != null)
                {
                    Brain.enabled = false;
                }

                yield return CoroutineUtils.WaitForEndOfFrame;
                
                if (Brain != null)
                {
                    Brain.enabled = true;
                }

                t.m_XDamping = prevXDamping;
                t.m_YDamping = prevYDamping;
                t.m_ZDamping = prevZDamping;
                t.m_YawDamping = prevYawDamping;
            }

            isSnapping = false;

            yield return null;
        }

        #endregion


        #region controls
        /// <summary>
        /// Passes input to the player camera controller only during a close shot that is not being
        /// forcibly recentered. Relies on the recenter extension found in Awake.
        /// </summary>
        public void HandlePlayerCameraControls()
        {
            if (IsUsingCloseShot && !_closeCameraRecenter.IsForcingRecentering)
            {
                _playerCameraController.HandlePlayerCameraControls();
            }
        }

        /// <summary>
        /// Reads Rewired player 0. The camera-mode button only calls CycleSpectatorCameraMode and
        /// plays a sound; per-frame control goes to the current spectator controller with the live
        /// camera.
        /// </summary>
        public void HandleSpectatorCameraControls()
        {
            var playerId = 0;
            var player = ReInput.players.GetPlayer(playerId);
            if (player.GetButtonDown(RewiredConsts.Action.Spectator_Next_Camera_Mode))
            {
                CycleSpectatorCameraMode();
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericMove, new Vector3());
            }

            if (_currentSpectatorCameraController != null)
            {
                
                _currentSpectatorCameraController.HandleCameraControl(_currentCamera);
            }
        }

        /// <summary>
        /// Outside close shots, the toggle button flips the free-camera preference when the free
        /// camera is available and clears it otherwise. It then broadcasts the result and applies
        /// it.
        /// </summary>
        public void HandleCaptureToolsCameraControls()
        {
            var playerId = 0;
            var player = ReInput.players.GetPlayer(playerId);
            if (CurrentCameraTargetType != CameraTargetType.Close && player.GetButtonDown(RewiredConsts.Action.CaptureTools_Toggle_Free_Cam))
            {
                if (CaptureToolsFreeCamAvailable)
                {
                    CaptureToolsFreeCamPreferred = !CaptureToolsFreeCamPreferred;
                }
                else
                {
                    CaptureToolsFreeCamPreferred = false;
                }

                Events.Broadcaster.Instance.Broadcast(new FreeCameraPreferredEvent(CaptureToolsFreeCamPreferred));

                SetCaptureToolsSpectatorCamera();

                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericMove, new Vector3());
            }
        }
        #endregion

        #region event methods
        /// <summary>
        /// Close shot only. A non-resettable override also becomes the baseline, so a later reset
        /// keeps it.
        /// </summary>
        public void OverrideCloseCameraBindingMode(CinemachineTransposer.BindingMode bindingMode, bool resettable)
        {
            if (!IsUsingCloseShot)
                return;

            _closeCamera.SetBindingMode(bindingMode);
            if (!resettable)
            {
                _initialCloseCamBindingMode = bindingMode;
            }
        }

        /// <summary>
        /// Restores the baseline mode, which is either the Awake value or the last non-resettable
        /// override.
        /// </summary>
        public void ResetCloseCameraBindingMode()
        {
            if (!IsUsingCloseShot)
                return;

            _closeCamera.SetBindingMode(_initialCloseCamBindingMode, true);
        }

        /// <summary>
        /// Both distance methods apply only during a close shot and act on the avoidance component
        /// rather than the camera.
        /// </summary>
        private void OverrideCloseCamDistanceMultiplier(float multiplier)
        {
            if (!IsUsingCloseShot)
                return;

            _closeCameraAvoidance.SetMaxDistanceMultiplier(multiplier);
        }

        private void ResetCloseCamDistanceMultiplier()
        {
            if (!IsUsingCloseShot)
                return;

            _closeCameraAvoidance.ResetMaxDistance();
        }

        /// <summary>
        /// Moves the live camera's GameObject by the translation, optionally turns the close camera
        /// half a turn on its horizontal axis, then snaps next frame. The flip targets the close
        /// camera whichever camera is live, and a missing live camera throws.
        /// </summary>
        private void TranslateAndSnapCamera(Vector3 translation, bool flipCamera)
        {
            var currentCamera = CurrentCameraGameObject;
            var cameraPosition = currentCamera.transform.position;
            currentCamera.transform.position = cameraPosition + translation;

            if (flipCamera)
            {
                // Example: an axis value of 30 becomes 210.
                _closeCamera.ForceXAxis(_closeCamera.m_XAxis.Value + 180f);
            }
            SnapCameraNextFrame();
        }

        /// <summary>
        /// Saves the close camera's current LookAt and Follow and points both at the new target. A
        /// second call before ResetCameraTarget saves the temporary target, so the reset then
        /// returns to it.
        /// </summary>
        private void ChangeCameraTarget(Transform target)
        {
            if (!IsUsingCloseShot)
                return;

            _closeCameraLookAt = _closeCamera.m_LookAt;
            _closeCameraFollow = _closeCamera.m_Follow;

            // Set both Aim and Follow to desired target
            _closeCamera.m_Follow = _closeCamera.m_LookAt = target;
        }

        /// <summary>
        /// Puts back what ChangeCameraTarget saved; before any change those fields are null.
        /// </summary>
        private void ResetCameraTarget()
        {
            if (!IsUsingCloseShot)
                return;

            _closeCamera.m_LookAt = _closeCameraLookAt;
            _closeCamera.m_Follow = _closeCameraFollow;
        }

        /// <summary>
        /// Alternates between applying _overrideCloseCamBindingMode as a non-resettable override
        /// and resetting to the baseline. The flag flips even when the close-shot guard skipped the
        /// change.
        /// </summary>
        public void ToggleCloseCameraBindingMode()
        {
            if (_overrideBindingMode)
            {
                ResetCloseCameraBindingMode();
            }
            else
            {
                OverrideCloseCameraBindingMode(_overrideCloseCamBindingMode, false);
            }

            _overrideBindingMode = !_overrideBindingMode;
        }

        /// <summary>
        /// The three recenter controls act only during a close shot and delegate to the recenter
        /// extension found in Awake.
        /// </summary>
        public void ForceRecenterToHeading()
        {
            if (!IsUsingCloseShot)
                return;

            _closeCameraRecenter.ForceRecenter();
        }

        public void StartRecenterToHeading()
        {
            if (!IsUsingCloseShot)
                return;
            _closeCameraRecenter.StartRecenter();
        }

        public void StopRecenterToHeading()
        {
            if (!IsUsingCloseShot)
                return;

            _closeCameraRecenter.StopRecenter();
        }

        /// <summary>
        /// Works in any shot; returns false when no recenter extension was found.
        /// </summary>
        public bool IsRecentering()
        {
            if (_closeCameraRecenter == null)
                return false;

            return _closeCameraRecenter.IsRecentering;
        }
        #endregion

        /// <summary>
        /// Applies the capture-tools preference. Entering the free camera disables one input map,
        /// activates another and launches the free shot. Leaving it restores the previous map state
        /// if the free camera was live and re-enables the permanent map. It then re-enters the shot
        /// matching the stored target type, which the free shot left unchanged.
        /// </summary>
        public void SetCaptureToolsSpectatorCamera()
        {
            if (CaptureToolsFreeCamPreferred && CaptureToolsFreeCamAvailable)
            {
                GDbg.assert(IsUsingSpectatorShot, "Can't go to Free Cam from a non spectator shot.");

                if (RewiredManager.Instance.IsMapEnabled(21, 0))
                {
                    RewiredManager.Instance.DisablePermanentMap(21, 0);
                }
                if (!RewiredManager.Instance.IsMapEnabled(31, 0))
                {
                    RewiredManager.Instance.SetActiveMap(31, 0, false, false);
                }
                
                TryUseSpectatingFreeShot();
            }
            else
            {
                GDbg.assert(IsUsingSpectatorShot, "Can't return from Free Cam to a non spectator shot.");
                // The previous map state is restored only when leaving the live free camera,
                // matching the map change made when entering it.
                if(IsUsingFreeSpectatorCam)
                {
                    RewiredManager.Instance.RestorePreviousMapState(0);
                }
                if (!RewiredManager.Instance.IsMapEnabled(21, 0))
                {
                    RewiredManager.Instance.EnablePermanentMap(21, 0);
                }
                
                // Other types, such as Close or Intro, fall through without switching.
                switch (_currentCameraTargetType)
                {
                    case CameraTargetType.SpectatingPlayer:
                        TryUseSpectatingPlayersShot();
                        break;
                    case CameraTargetType.SpectatingLocation:
                        TryUseSpectatingLocationShot();
                        break;
                }
            }

            
        }

        #region Nested classes

        /// <summary>
        /// Close is the first value and therefore the default for _currentCameraTargetType. The
        /// free spectator camera keeps the type of the shot it was launched from.
        /// </summary>
        public enum CameraTargetType
        {
            Close,
            AllPlayers,
            SpectatingPlayer,
            SpectatingLocation,
            Intro,
            FreeCamera
        }

        /// <summary>
        /// Broadcast as one shared instance on every switch; the protected constructor limits
        /// creation to this class and subclasses.
        /// </summary>
        public class CameraChangedEvent : Events.IEvent
        {
            protected CameraChangedEvent() { }
            public static CameraChangedEvent Instance = new CameraChangedEvent();
        }

        /// <summary>
        /// Carries the new preference after the capture-tools toggle.
        /// </summary>
        public class FreeCameraPreferredEvent : Events.IEvent
        {
            public bool FreeCameraPreferred;
            public FreeCameraPreferredEvent(bool freeCamPref)
            {
                FreeCameraPreferred = freeCamPref;
            }
        }

        /// <summary>
        /// Sent when a player spectator shot is entered, with the spectated transform.
        /// </summary>
        public struct CameraTargetChangedEvent : Events.IEvent
        {
            public Transform CameraTarget;
            public CameraTargetChangedEvent(Transform target) => CameraTarget = target;
        }

        /// <summary>
        /// Broadcast when a player reaches the end zone; the director plays the confetti.
        /// </summary>
        public struct ConfettiTimeEvent : Events.IEvent
        {
        }
        #endregion

        /// <summary>
        /// Spectator entry: the transform to orbit plus the IDs the comparers sort by. Name and
        /// PlatformID feed the current-target name and platform properties.
        /// </summary>
        private class CameraTarget
        {
            public Transform Transform;
            public string Name;
            public string PlatformID;
            public string PartyID;
            public uint PlayerID;
            public uint SquadID;
            public bool IsNPC;
            public CameraTarget(Transform transform, string name, string platformID, string partyID, uint playerID, uint squadID, bool isNPC)
            {
                Transform = transform;
                Name = name;
                PlatformID = platformID;
                PartyID = partyID;
                PlayerID = playerID;
                SquadID = squadID;
                IsNPC = isNPC;
            }
        }
    }
}
