/*
 * Drives one networked character's rigidbody, ground detection, animator parameters and
 * level-of-detail settings, and acts as the hub that the motor agent, ragdoll, grab, FX and
 * networking helpers hang off. An outside manager calls the OnManaged* methods, and the suffix
 * picks the role: _Local for the locally controlled character, _Server on the game server, and
 * _Remote for other players seen on a client. Each role runs its own mix of floor raycasts,
 * gravity, motor updates and network replication. Awake and Start wire up components, then
 * Initialize runs once to fetch motor functions and release queued initialisation handlers. Each
 * late fixed update arms a single floor raycast for the next managed update, and its results feed
 * gravity, platform following and the animator, while collision callbacks record impacts, pushes
 * and bottom contacts in between.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Events;
using FG.Common;
using FG.Common.Audio;
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using FG.Common.CMS;
using FG.Common.LODs;
using FG.Common.Utils;
using Levels.Tag;
using MIVAREX.Utility;
using Random = UnityEngine.Random;

[SelectionBase]
[RequireComponent(typeof(Rigidbody))]
public sealed class FallGuysCharacterController : FGBehaviour, ITransformProvider, ILODAware, ILODSetter
{
    /// <summary>
    /// Passed with OnStopCarrying so listeners can tell why the carried object was released;
    /// StopCarrying itself behaves the same for every reason.
    /// </summary>
    public enum StopCarryingReason
    {
        Dropped = 0,
        Stolen = 1,
        Destroyed = 2,
    }

    [NonSerialized]
    public int UpdateIndex = -1;

    /// <summary>
    /// Public and not read or written in this class; other code tracks animation timing through it.
    /// </summary>
    public float LastAnimUpdateTime { get; set; } = 0f;

    [SerializeField] private FallGuysAudioAnimationCallbacks _audioAnimationCallbacks = null;

    public bool IsPlayerGrabEnabled { get; set; } = true;
    /// <summary>
    /// When true and the character is grounded, GetGravityGroundVector bends gravity toward the
    /// surface normal on slopes up to MaxSlopeIncline. When false, gravity always stays
    /// Physics.gravity, so the character slides down any slope.
    /// </summary>
    public bool PreventSlopeSliding { get; set; } = true;
    public bool IsLocalPlayer { get; set; } = false;

    public const float RemoteInteractionSteeringForce = 0.5f;

    public FallGuysCharacterFxController FXController => _fxController;
    public FallGuyVFXController VFXController => _fxController.VFXController;
    public FallGuysCharacterInitialiser FallGuysCharacterInitialiser => _initialiser;
    public FallguyCustomisationHandler CustomisationHandler => _customisationHandler;

    /// <summary>
    /// Fills the renderer cache lazily on first read. It can still return null while the
    /// customisation handler is waiting for costumes, because CacheSkinnedMeshRenderers refuses to
    /// cache until they have loaded.
    /// </summary>
    public SkinnedMeshRenderer[] SkinnedMeshRenderers => _skinnedMeshRenderers ?? CacheSkinnedMeshRenderers();
    public List<SkinnedMeshRenderer> InnerBodyMeshRenderers => _innerBodyMeshRenderers;

    public CharacterTriggerTracker CharacterTriggerTracker => _closeCharacterTrigger;

    /// <summary>
    /// Ticked with the simulation time in both the local and the server managed updates;
    /// SetCharacterModifierParent links it under another manager.
    /// </summary>
    public readonly CharacterModifierManager ModifierManager = new CharacterModifierManager(CharacterModifierManager.CharacterModifierManagerScope.Character);
    public readonly SpeedBoostManager SpeedBoostManager = new SpeedBoostManager();
    public readonly ActivationRequestApplier ActivationRequestApplier = new ActivationRequestApplier();
    /// <summary>
    /// Filled by AddGenericActivationRequest and drained in one go by GetGenericActivationRequests,
    /// so each request is handed over once.
    /// </summary>
    private readonly List<ActivationRequest> _genericActivationRequests = new List<ActivationRequest>();

    public MIVAREXNetStateHistory NetStateHistory => _netStateHistory;

    public MIVAREXNetMotorAgentState NetMotorAgentState => _netMotorAgentState;
    public MIVAREXNetMotorAgentStateReceiver NetMotorAgentStateReceiver => _netMotorAgentStateReceiver;
    public MIVAREXNetMotorAgentTaskReceiver NetMotorAgentTaskReceiver => _netMotorAgentTaskReceiver;
    public MotorAgent MotorAgent => _motorAgent;

    public MIVAREXNetObject NetObject => _pNetObject;

    private readonly Events.EventSystem _characterEventSystem = new Events.EventSystem();
    public Events.EventSystem CharacterEventSystem => _characterEventSystem;

    public CharacterControllerData Data { get => _data; }

    public GrabController GrabController { get => _grabController; }

    /// <summary>
    /// Starts with an invalid id and an undefined type; SetupOnServer or SetupOnClient fill in this
    /// character's net id and mark it Dynamic.
    /// </summary>
    public readonly JointTargetDescription PlayerTargetDescription = new JointTargetDescription(MIVAREXNetID.Invalid, JointTargetObjectType.Undefined);

    /// <summary>
    /// Written from the floor raycast at the end of RayCastToFloor; SetSyncedIsTouchingGround can
    /// overwrite it only at coarse logical LODs.
    /// </summary>
    private bool _isTouchingGround = false;
    /// <summary>
    /// Armed by the late fixed update and cleared at the end of RayCastToFloor, so each physics
    /// step gets at most one floor cast.
    /// </summary>
    private bool _performRaycastToFloor = false;
    /// <summary>
    /// Set by every collision-enter and collision-stay callback before any ignore check, and
    /// cleared whenever the floor raycast reports the character as not grounded.
    /// </summary>
    private bool _hasCollidedWithGroundSinceLanding = false;
    /// <summary>
    /// The net id modulo NetworkedClientFloorRaycastFrameDivisions, which spreads remote floor
    /// checks across fixed frames; it stays -1 until one of the setup methods runs.
    /// </summary>
    private int _floorCheckUpdateFrame = -1;
    /// <summary>
    /// Raised by the remote fixed update on this character's frame slot and consumed, then cleared,
    /// by CheckForPhysicsStateUpdate_Remote.
    /// </summary>
    private bool _floorCheckOnUpdate = false;

    public Vector3 SurfaceNormal => _surfaceNormal;
    public Vector3 LastSurfaceNormal => _lastSurfaceNormal;
    public Collider LastSurfaceCollider => _lastSurfaceCollider;
    /// <summary>
    /// Zero when the last floor ray counted as grounded, FloorMaxTrackedDistance when it missed,
    /// and otherwise the ray distance minus data.groundCheckInset.
    /// </summary>
    public float HeightFromFloor => _previousFloorHeight;
    public CarryObject CarryObject { get; private set; }
    public Transform CarryTransform => _carryTransform;
    public Transform RollingBallHeadTracker => _rollingBallHeadTracker;
    public RagdollController RagdollController => _ragdollController;

    public Vector3 PushingVelocity => _pushingVelocity;
    /// <summary>
    /// The getter prefers the FX controller's volume modifier whenever one is set, so a volume
    /// overrides whatever surface is underfoot. The setter only stores the underfoot modifier and
    /// raises OnSurfaceModifierChanged on every set, even when the value is unchanged.
    /// </summary>
    public SurfaceModifier CurrentSurfaceModifier
    {
        get
        {
            return _fxController.CurrentVolumeModifier ?? _currentSurfaceModifier;
        }
        private set
        {
            _currentSurfaceModifier = value;
            OnSurfaceModifierChanged?.Invoke(_currentSurfaceModifier);
        }
    }
    public SurfaceModifier LastStoodOnSurfaceModifier { get; private set; }

    public TagAccessory ActiveTagAccessory { get; private set; }
    public MotorFunctionPlayerGrab PlayerGrabMotorFunction { get; private set; }
    public MotorTaskMove MoveMotorTask { get; private set; }
    public MotorTaskRagdoll RagdollMotorTask { get; private set; }
    public MotorTaskGrab GrabMotorTask { get; private set; }
    public MotorTaskDive DiveMotorTask { get; private set; }
    public MotorFunctionRagdoll RagdollMotorFunction { get; private set; }
    public MotorFunctionMantle MantleMotorFunction { get; private set; }
    public MotorFunctionTeleport TeleportMotorFunction { get; private set; }
    public MotorFunctionPortal PortalMotorFunction { get; private set; }
    public MotorFunctionGrab GrabMotorFunction { get; private set; }
    public MotorFunctionDive DiveMotorFunction { get; private set; }
    public MotorFunctionSwing SwingMotorFunction { get; private set; }
    public MotorFunctionCarry CarryMotorFunction { get; private set; }
    public MotorFunctionPowerup PowerupMotorFunction { get; private set; }
    public MotorFunctionJump JumpMotorFunction { get; private set; }
    public MotorFunctionMovement MovementMotorFunction => _movementMotorFunction;
    public MotorFunctionRollingBall RollingBallMotorFunction { get; private set; }
    public FallGuysAudioAnimationCallbacks AudioAnimationCallbacks => _audioAnimationCallbacks;

    public TriggerTracker CarryTrigger => _carryTrigger;

    public bool DebugZeroGravity { get; set; }
    /// <summary>
    /// Multiplier used by UpdateGravity and by the landing prediction. It is always
    /// data.gravityScale times the last value given to SetGravityModifier, or data.gravityScale
    /// itself after a reset.
    /// </summary>
    public float GravityModifier { get; private set; }

    public float MaxSlopeIncline => _data.maxSlopeIncline;
    public SurfaceModifier DefaultSurfaceModifier { get; private set; }

    private int _lastFrameCount = -1;
    private MIVAREXNetObject _pNetObject = null;
    private bool _stoodOnMovingObjectLastUpdate = false;

    /// <summary>
    /// Reads through NetObject, so it needs SetupOnServer or SetupOnClient to have assigned the net
    /// object first.
    /// </summary>
    TransformData ITransformProvider.CurrentTransform
    {
        get
        {
            var netTransform = NetObject.GetNetTransform();
            return netTransform.CurrentTransformData;
        }
    }
    Transform _cameraTransform = null;
    Vector3 _cameraDirection = Vector3.zero;
    /// <summary>
    /// Set this value only on the server
    /// </summary>
    public Vector3 CurrentCameraForwardServerPlayer { get { return _cameraDirection; } set { _cameraDirection = value; } }
    /// <summary>
    /// This value gets overwritten on the local client when they try to move LastCameraForward, so do not rely on it on the client
    /// </summary>
    public Vector3 CurrentCameraForwardLocalPlayer => _cameraTransform != null ? _cameraTransform.forward : Vector3.zero;
    public Transform CurrentCameraTransform { get { return _cameraTransform; } set { _cameraTransform = value; } }

    /// <summary>
    /// Both inclines are recomputed in InferAnimationState as normalised, clamped ratios rather
    /// than degrees.
    /// </summary>
    public float CurrentIncline { get { return _currentIncline; } }
    public float CurrentInclineForCarry { get { return _currentCarryIncline; } }

    /// <summary>
    /// The setter pushes to the animator only when the value changes, so setting the same value
    /// every frame costs only a comparison.
    /// </summary>
    public bool IsInFan
    {
        get { return _isInFan; }
        set
        {
            if (_isInFan != value)
            {
                _isInFan = value;
                _animator.SetBool(isInFanParam, _isInFan);
            }
        }
    }

    public Rigidbody RigidBody { get { return _rigidbody; } }
    public Collider Collider { get { return _collider; } }
    public Collider RollingBallCollider { get { return _rollingBallCollider; } }
    public FallGuyCarryObject RollingBallCarryObject { get { return _rollingBallCarryObject; } }
    public Collider[] Colliders { get { return _colliders; } }
    public Collider[] AdditionalBodyColliders => additionalBodyColliders;
    public Animator Animator { get { return _animator; } }

    /// <summary>
    /// Setting goes through SetLocal, which also recomputes IsRemoteCharacterOnClient and the LOD
    /// manager subscription.
    /// </summary>
    public bool IsControlledLocally { get { return _isControlledLocally; } set { SetLocal(value); } }
    bool _isControlledLocally = false;

    /// <summary>
    /// True only on a client, for characters it does not control. Computed in Awake and again in
    /// SetLocal, and used throughout to skip physics and collision work for replicated characters.
    /// </summary>
    public bool IsRemoteCharacterOnClient { get; private set; }

    public Color NameColourOverride { get; set; } = Color.clear;

    /// <summary>
    /// Defaults kept until ApplyLod replaces both with the platform's per-LOD values.
    /// </summary>
    public float RemoteSlideAnimTolerance { get; set; } = 0.025f;
    public float RemoteRollingBallAnimTolerance { get; set; } = 0.01f;

    /// <summary>
    /// Arguments are the impact magnitude, the net id (null without a net object), then three
    /// flags: a landing flag, a stun-or-pin reaction flag and a force flag. OnCollisionEnter and
    /// ApplyExternalForceEffects each fill these differently.
    /// </summary>
    public event Action<float, MIVAREXNetID, bool, bool, bool> OnImpact;
    public event Action<CarryObject> OnStartCarrying;
    public event Action<CarryObject, StopCarryingReason> OnStopCarrying;
    public event Action<Collision> OnCollision;
    public event Action<FallGuysCharacterController> OnTeleport;
    public event Action<FallGuysCharacterController, FallGuysCharacterController> OnTagEvent;
    public event Action<FallGuysCharacterController> OnCachedSkinnedMeshRenderers;
    public event Action<FallGuysCharacterController, FallGuysCharacterController> OnGrabEvent;
    public event Action<FallGuysCharacterController, bool> OnClaimedByLocalController;
    public event Action<Vector3> OnExternalForceApplied;
    public event Action<SurfaceModifier> OnSurfaceModifierChanged;
    public event Action OnInitialized;

    public bool IsInitialized => _isInitialized;
    bool _isInitialized = false;

    /// <summary>
    /// Cleared by the first OnManagedLateUpdate, which runs the one-off hierarchy optimisation and
    /// ragdoll pose sync.
    /// </summary>
    bool _doPostFirstUpdateInit = true;

    /// <summary>
    /// Maps each handler given to ExecuteWhenInitialised to the wrapper actually subscribed to
    /// OnInitialized, so UnsubscribeInitialised can find and remove the wrapper. Cleared once
    /// Initialize has fired the event.
    /// </summary>
    private readonly Dictionary<Action, Action> _initialisedHandlerWrappers = new Dictionary<Action, Action>();

    /// <summary>
    /// Loads the emote clips asynchronously. Once this controller is initialised, it wraps the
    /// current animator controller in an override controller holding those clips and passes the
    /// options to the emote motor function. The override controller is destroyed in OnDestroy.
    /// Passing this as the owner skips the work if the controller was destroyed before loading
    /// finished. Remote characters on a client also register their animator with the platform
    /// manager when per-LOD animation updates are enabled.
    /// </summary>
    public void SetEmoteOptions(EmotesOption[] emoteOptions)
    {
        Singleton<FallGuyAnimationHandler>.Instance.LoadEmotes(emoteOptions, () =>
        {
            ExecuteWhenInitialised(() =>
            {
                _emoteOverrideController = new AnimatorOverrideController(_animator.runtimeAnimatorController);
                Singleton<FallGuyAnimationHandler>.Instance.OverrideEmoteClips(ref _emoteOverrideController, emoteOptions);

                _animator.runtimeAnimatorController = _emoteOverrideController;

                var emoteFunction = MotorAgent.GetMotorFunction<MotorFunctionEmote>();
                emoteFunction?.UpdateEmoteOption(emoteOptions);

                if(IsRemoteCharacterOnClient)
                {
                    _lodAnimations = PlatformManager.LodCharacterAnimationUpdates();
                    if (_lodAnimations)
                        PlatformManager.RegisterCharacterAnimator(_animator);
                }
            }, this);
        }, false);
    }

    /// <summary>
    /// The wrapper checks owner with Unity's null comparison, so a handler whose owner is destroyed
    /// before initialisation finishes is silently skipped. With an initialiser component the call
    /// is handed to it. Otherwise the wrapper runs at once if already initialised, or is queued on
    /// OnInitialized. Only the most recent wrapper per handler is remembered in the dictionary.
    /// </summary>
    public void ExecuteWhenInitialised(Action handler, UnityEngine.Object owner)
    {
        Action wrappedHandler = () =>
        {
            if (owner != null)
            {
                handler?.Invoke();
            }
        };

        if (_initialiser != null)
        {
            _initialiser.ExecuteWhenInitialised(wrappedHandler);
        }
        else
        {
            if (IsInitialized)
            {
                wrappedHandler();
            }
            else
            {
                if (handler != null)
                {
                    _initialisedHandlerWrappers[handler] = wrappedHandler;
                }
                OnInitialized += wrappedHandler;
            }
        }
    }

    /// <summary>
    /// Acts only when there is no initialiser component, so handlers handed to the initialiser
    /// cannot be removed here. A handler missing from the map is removed from OnInitialized
    /// directly, which covers handlers subscribed without going through ExecuteWhenInitialised.
    /// </summary>
    public void UnsubscribeInitialised(Action handler)
    {
        if (_initialiser == null)
        {
            if (handler != null && _initialisedHandlerWrappers.TryGetValue(handler, out var wrappedHandler))
            {
                _initialisedHandlerWrappers.Remove(handler);
                OnInitialized -= wrappedHandler;
            }
            else
            {
                OnInitialized -= handler;
            }
        }
    }

    public float InfectedForwardRun { get; set; } = 0f;

    public Quaternion DesiredRotation { get; private set; }
    public float DesiredRotationSpeed { get; private set; }

    public float AnimationVelocityForward { get; set; } = 0;
    public float AnimationVelocitySideways { get; set; } = 0;
    public float AnimationVelocitySlide { get; set; }

    /// <summary>
    /// The one-argument form uses data.normalTurnSpeed. This class only stores the target; it reads
    /// DesiredRotation back in HandleStoodOnMovableObject and turns nothing itself.
    /// </summary>
    public void SetDesiredRotation(Quaternion desiredRotation)
    {
        SetDesiredRotation(desiredRotation, _data.normalTurnSpeed);
    }

    public void SetDesiredRotation(Quaternion desiredRotation, float rotationSpeed)
    {
        DesiredRotation = desiredRotation;
        DesiredRotationSpeed = rotationSpeed;
    }

    /// <summary>
    /// Makes the current facing the target, so no turn is requested until a new rotation is set.
    /// </summary>
    public void ResetDesiredRotation()
    {
        SetDesiredRotation(CachedTransform.rotation);
    }

    /// <summary>
    /// Out-of-range layers, weights outside 0..1 and negative blend times are rejected with an
    /// error log and no change. A zero blend time writes the animator at once; otherwise a rate of
    /// 1/blendTime per second is stored for UpdateLayerWeights. For example, blendTime 0.25 gives 4
    /// per second, so at a 0.02 s step the weight moves 0.08 per update and goes from 0 to 1 in
    /// 0.25 s. The arrays exist only after Initialize has run.
    /// </summary>
    public void SetDesiredAnimLayerWeight(int layerIndex, float weight, float blendTime = 0f)
    {
        if (layerIndex >= _desiredAnimLayerWeights.Length)
        {
            Debug.LogError("Invalid layer index " + layerIndex + " for SetDesiredAnimLayerWeight");
        }
        else if (weight < 0f || weight > 1f)
        {
            Debug.LogError("Invalid weight " + weight + " for SetDesiredAnimLayerWeight");
        }
        else if (blendTime < 0f)
        {
            Debug.LogError("Invalid blend time " + blendTime + " for SetDesiredAnimLayerWeight");
        }
        else
        {
            _desiredAnimLayerWeights[layerIndex] = weight;
            if (blendTime == 0f)
            {
                _animator.SetLayerWeight(layerIndex, weight);
                _desiredAnimLayerWeightBlendSpeeds[layerIndex] = 0f;
            }
            else
            {
                _desiredAnimLayerWeightBlendSpeeds[layerIndex] = 1f / blendTime;
            }
        }
    }

    /// <summary>
    /// Chooses which serialized accessory backs CanTag, CanBeTagged and IsTagged. Any other type
    /// clears it, which makes all three return false.
    /// </summary>
    public void SetActiveTagAccessory(TagAccessory.AccessoryType accessoryType)
    {
        switch (accessoryType)
        {
            case TagAccessory.AccessoryType.TailTag:
                ActiveTagAccessory = _tailTagAccessory;
                break;
            case TagAccessory.AccessoryType.Infected:
                ActiveTagAccessory = _infectedAccessory;
                break;
            case TagAccessory.AccessoryType.Invisibeans:
                ActiveTagAccessory = _invisibeansAccessory;
                break;
            default:
                ActiveTagAccessory = null;
                break;
        }
    }

    /// <summary>
    /// Only sets the motor agent's ForceApplyTransform flag; the agent decides what that does.
    /// </summary>
    public void OnNetColliderTriggered()
    {
        _motorAgent.ForceApplyTransform = true;
    }

    /// <summary>
    /// Gates remote replication through Tick in OnManagedFixedUpdate_Remote, and reports its LOD
    /// changes back through OnLodChanged into Lod_ReadOnly.
    /// </summary>
    private readonly LodTicker _lateLodTicker = new LodTicker(1, 2, 3, 4);
    private LodLevel _logicalLod = LodLevel.Default;

    /// <summary>
    /// Set only in SetEmoteOptions, for remote characters on a client.
    /// </summary>
    private bool _lodAnimations = false;
    public int LODSubscribeIndex { get; set; } = -1;

    /// <summary>
    /// The visual LOD currently in effect. It is written by the ticker's change callback, and
    /// SetLod compares against it to skip repeat requests.
    /// </summary>
    [NonSerialized]
    public LodLevel Lod_ReadOnly = LodLevel.Default;
    /// <summary>
    /// Position and zero extents handed to the LOD system through ILODAware.
    /// </summary>
    public Vector3 LODPosition => CachedTransform.position;
    public Vector3 LODExtents => Vector3.zero;

    /// <summary>
    /// Parent searched by CacheSkinnedMeshRenderers, including inactive children.
    /// </summary>
    [SerializeField]
    [Tooltip("Set this to the object containing MeshRenderers - layer on this can be changed")]
    private GameObject _visualSubObject;
    [SerializeField]
    private Renderer[] _renderers;
    [SerializeField]
    private MotorAgent _motorAgent;
    [SerializeField]
    private GrabController _grabController;
    [SerializeField]
    private CharacterControllerData _data;
    [SerializeField]
    private Collider _collider;
    [SerializeField]
    private Collider _rollingBallCollider;
    [SerializeField]
    private Collider[] additionalBodyColliders;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Material _xRayMaterial;
    [SerializeField]
    private bool _debugShortcutsEnabled;
    [SerializeField]
    private Transform _carryTransform;
    [SerializeField]
    private Transform _rollingBallHeadTracker;

    [Header("Accessories")]
    public Levels.Tag.TailTagAccessory _tailTagAccessory;
    [SerializeField]
    private Levels.Infected.InfectedAccessory _infectedAccessory;
    [SerializeField]
    private Levels.Tag.InvisibeansAccessory _invisibeansAccessory;

    [SerializeField]
    private Animator _tailAnimator;

    [Header("References")]
    [SerializeField] public CharacterTriggerTracker _closeCharacterTrigger;
    [SerializeField] private RagdollController _ragdollController;

    /// <summary>
    /// Pre-built collider shapes that GetObjectPlayerColliders hands out to match a carried
    /// object's collider; ResetObjectPlayerColliders disables all four.
    /// </summary>
    [Header("Carry stuff")]
    [SerializeField]
    private SphereCollider _sphereCarryObjectCollider;
    [SerializeField]
    private CapsuleCollider _capsuleCarryObjectCollider;
    [SerializeField]
    private BoxCollider _boxCarryObjectCollider;
    [SerializeField]
    private Collider _defaultNonCopyCarryObjectCollider;
    [SerializeField]
    private TriggerTracker _carryTrigger;
    [SerializeField]
    private FallGuyCarryObject _rollingBallCarryObject;

    /// <summary>
    /// Moved onto DynamicObstacleLayer in Initialize when this is a remote character on a client.
    /// </summary>
    [Header("Local/Remote")]
    [SerializeField]
    private GameObject[] _collidersForRemotePlayerToReassign;

    [SerializeField, Header("FX")]
    private FallGuysCharacterFxController _fxController;
    private FallGuyAudioController _audioController;

    private Rigidbody _rigidbody;
    private float _groundAngularDrag;
    private float _prevFrameVelocityMagSqr;
    /// <summary>
    /// Animator damping times for the velocity parameters; remote characters use the smaller value.
    /// </summary>
    private const float LocalVelocityAnimationDampening = 0.05f;
    private const float RemoteVelocityAnimationDampening = 0.0075f;
    /// <summary>
    /// Longest floor raycast, and also the height reported when nothing is hit.
    /// </summary>
    private const float FloorMaxTrackedDistance = 5;
    /// <summary>
    /// Shorter range used only by the forced remote sphere cast.
    /// </summary>
    private const float EdgeMaxSphereDistance = 1;
    /// <summary>
    /// A collision-stay contact below position.y + 0.2 counts as touching at the bottom for the
    /// angled-collision fallback in RayCastToFloor.
    /// </summary>
    private const float CollidingAtBottomYOffset = 0.2f;
    //Any values less than this are assumed we landed on a collision
    private const float MaxVerticalSpeedToConsiderStandingOnCollision = 0.1f;
    private const float GroundCheckSphereCastRadius = 0.15f; // largest amount possible without it detecting the edge of the platform while falling past the middle (0.4, 0.1f, 0.4 is Infected character)
    /// <summary>
    /// Default clamp range for the normalised running incline; carrying replaces the upper bound
    /// with data.carryMaxLeaningFwdAnimOnInclines.
    /// </summary>
    private const float DefaultMaxIncline = 1f;
    private const float DefaultMinIncline = -1f;
    /// <summary>
    /// How many consecutive grounded remote casts the forced sphere cast may last while standing on
    /// a moving object before it is reset.
    /// </summary>
    private const int ForceSphereCastMaxCount = 40;
    private const float AnimationVelocityParamModifier = 2f;
    /// <summary>
    /// Layer indices for remote colliders, for temporary raycast hiding, and for the layer whose
    /// collisions set the force flag in OnImpact.
    /// </summary>
    private const int DynamicObstacleLayer = 11;
    private const int IgnoreRaycastLayer = 4;
    private const int ForceThawLayer = 12;
    /// <summary>
    /// Captured once in Awake. SetTemporarilyIgnoreRaycasts restores each collider's layer from the
    /// parallel _colliderLayers array, so colliders added later are not covered.
    /// </summary>
    private Collider[] _colliders;
    private int[] _colliderLayers;
    private FallguyCustomisationHandler _customisationHandler;
    private FallGuysCharacterInitialiser _initialiser;
    private int _remoteSphereCastCounter = ForceSphereCastMaxCount;
    private bool _forceRemoteSphereCast = false;
    private SkinnedMeshRenderer[] _skinnedMeshRenderers;
    private readonly List<SkinnedMeshRenderer> _innerBodyMeshRenderers = new List<SkinnedMeshRenderer>();
    private AnimatorOverrideController _emoteOverrideController;
    /// <summary>
    /// _stoodOnObjectTransform is whatever the floor ray last landed on. _stoodOnObjectRigidbody is
    /// set only when that object is non-static and has a rigidbody, and StoodOnMoveableObject tests
    /// its presence.
    /// </summary>
    private Transform _stoodOnObjectTransform;
    private Rigidbody _stoodOnObjectRigidbody;
    private Vector3 _stoodOnObjectRigidbodyHitVelocity;
    /// <summary>
    /// Remembers the surface already looked up during a slide, so the surface-modifier lookup runs
    /// once per new surface.
    /// </summary>
    private Transform _lastSlideDistanceCheckTransform;
    /// <summary>
    /// Kinematic collider met in OnCollisionEnter; collision-stay contacts with it turn the
    /// contact-point drift into _pushingVelocity.
    /// </summary>
    private Collider _pushingCollider;
    private Vector3 _pushingPosition;
    private Vector3 _pushingVelocity;
    private Vector3 _lastSurfaceNormal = Vector3.up;
    private Collider _lastSurfaceCollider = null;
    /// <summary>
    /// Sums of vectors added and removed through the Register and Deregister methods; they never
    /// decay on their own.
    /// </summary>
    private Vector3 _inheritedVelocityForReplication = Vector3.zero;
    private Vector3 _inheritedJumpVelocity = Vector3.zero;
    /// <summary>
    /// Shifts the floor raycast origin until ClearRaycastToFloorOffset resets it to zero.
    /// </summary>
    private Vector3 _raycastToFloorOffset = Vector3.zero;
    private float _lastCollisionTimestamp;
    private float _stoodOnObjectRigidbodyTimestamp;
    private float _stoodOnObjectRealTimestamp;
    private float _stoodOnObjectTimestamp;
    private MIVAREXNetObjectManager _mivarexNetObjectManager;
    private MIVAREXNetStateHistory _netStateHistory;
    private MIVAREXNetMotorTasks _netMotorTasks;
    private MIVAREXNetMotorAgentState _netMotorAgentState;
    private MIVAREXNetMotorAgentStateReceiver _netMotorAgentStateReceiver;
    private MIVAREXNetMotorAgentTaskReceiver _netMotorAgentTaskReceiver;
    /// <summary>
    /// Guards against subscribing to the costume events more than once while waiting.
    /// </summary>
    private bool _rendererCacheWaitingForCostumes = false;
    /// <summary>
    /// Per-animator-layer arrays sized in Initialize: desired targets, the weights last pushed to
    /// the animator, the fixed low-LOD pattern, and blend rates per second.
    /// </summary>
    private float[] _desiredAnimLayerWeights;
    private float[] _currentAnimLayerWeights;
    private float[] _lowDetailLayerWeights;
    private float[] _desiredAnimLayerWeightBlendSpeeds;
    private SurfaceModifier _currentSurfaceModifier;
    private MotorFunctionMovement _movementMotorFunction;
    private GameObject _carryObject;
    private bool _hasCollidedAtBottomSinceLastUpdate;
    private float _currentIncline;
    private float _currentCarryIncline;
    private Camera _mainCamera;
    private float _velocityAnimationDampening;
    /// <summary>
    /// Base mass read in Awake; RecalculatePlayerMass always rebuilds the rigidbody mass from it
    /// plus every entry in _massAdditions.
    /// </summary>
    private float _initialPlayerMass;
    private readonly Dictionary<MotorFunctionState, float> _massAdditions = new Dictionary<MotorFunctionState, float>();

    /// <summary>
    /// Remote floor checks run on one fixed frame in this many. For example, net id 37 gives slot
    /// 7, so the checks land on fixed frames 7, 17, 27 and so on.
    /// </summary>
    private const int NetworkedClientFloorRaycastFrameDivisions = 10;
    /// <summary>
    /// Compared against a squared distance, so moves of 0.1 units or less do not shift the ragdoll.
    /// </summary>
    private const float RagdollMinDistanceUpdate = 0.01f;

    /// <summary>
    /// Cache for XZVelocityMagnitude, keyed on the last horizontal velocity measured.
    /// </summary>
    private Vector3 _lastXZVelocityChecked;
    private float _cachedXZVelocityMagnitude;
    /// <summary>
    /// _hit and _carryHit are overwritten by every floor cast; HandleNewObjectStoodOn reads _hit
    /// right after the cast that filled it.
    /// </summary>
    private RaycastHit _hit;
    private RaycastHit _carryHit;
    private Vector3 _surfaceNormal;
    private Vector3 _carrySurfaceNormal;

    // All players need to be aware of where the ground is.
    private float _previousFloorHeight;

    /// <summary>
    /// World pose at the last platform sync, plus the same pose in the stood-on transform's local
    /// space. HandleStoodOnMovableObject converts the local pose back to world space to measure how
    /// far the platform moved the character.
    /// </summary>
    private Vector3 _lastWorldPosOnMovablePlatform;
    private Quaternion _lastWorldRotOnMovablePlatform;
    private Vector3 _stoodOnLocalPosition;
    private Quaternion _stoodOnLocalRotation;

    /// <summary>
    /// Public and not written in this class; CalculateAnimationVelocity projects it onto the ground
    /// plane to drive the animator instead of the raw rigidbody velocity.
    /// </summary>
    public UnityEngine.Vector3 AnimatedPlayerVelocity;

    public UnityEngine.Vector3 InheritedVelocity => _inheritedVelocityForReplication;
    public Vector3 XZInheritedVelocity
    {
        get
        {
            var velocity = InheritedVelocity;
            velocity.y = 0;
            return velocity;
        }
    }
    public UnityEngine.Vector3 InheritedJumpVelocity => _inheritedJumpVelocity;
    /// <summary>
    /// Adds the stood-on platform's current velocity at the character to every velocity registered
    /// through RegisterVelocityInheritance.
    /// </summary>
    internal Vector3 InheritedVelocityForReplication()
    {
        Vector3 stoodOnObjectInheritedVelocity = CalculateMovingObjectInheritedVelocity();
        stoodOnObjectInheritedVelocity += _inheritedVelocityForReplication;
        return stoodOnObjectInheritedVelocity;
    }

    /// <summary>
    /// Static and shared by all instances. The first Initialize looks them up from its animator and
    /// later instances reuse those indices.
    /// </summary>
    public static int UpperBodyLayerIndex => _upperBodyLayerIndex;
    public static int ArmsLayerIndex => _armsLayerIndex;

    public const string UpperBodyLayer = "UpperBody";
    public const string ArmsLayer = "Arms";

    private static int _upperBodyLayerIndex = -1;
    private static int _armsLayerIndex = -1;

    private bool _pendingOptimiseHierarchy = false;

    // Animator params
    private static readonly int xVelParam = new HashedAnimatorString("XVelocity");
    private static readonly int zVelParam = new HashedAnimatorString("ZVelocity");
    private static readonly int yVelParam = new HashedAnimatorString("YVelocity");
    private static readonly int airOnlyYVelParam = new HashedAnimatorString("AirOnlyYVelocity");
    private static readonly int slopeAngleParam = new HashedAnimatorString("SlopeAngle");
    private static readonly int carryInclineParam = new HashedAnimatorString("CarryIncline");
    private static readonly int groundedParam = new HashedAnimatorString("Grounded");
    private static readonly int withinFallBuffer = new HashedAnimatorString("WithinFallBuffer");
    private static readonly int isInFanParam = new HashedAnimatorString("IsInFan");
    private bool _shadowsEnabled = true;
    /// <summary>
    /// State ids compared by IsCarrying and IsDiving, so those checks need no type lookup.
    /// </summary>
    private static readonly int carryActiveStateId = MotorFunctionState.GetID<MotorFunctionCarryStateCarry>();
    private readonly int _diveActiveStateId = MotorFunctionState.GetID<MotorFunctionDiveStateDive>();

    /// <summary>
    /// Filled from the first character to run Awake and then shared by all; GroundMask asserts when
    /// it is read before that.
    /// </summary>
    private static LayerMask groundMask = default;
    private static bool groundLayerMaskSet = false;

    public static LayerMask GroundMask
    {
        get
        {
            GDbg.assert(groundLayerMaskSet, "FGCC.GroundMask is not assigned when being used!");
            return groundMask;
        }
    }

    public static bool GroundMaskSet
    {
        get
        {
            return groundLayerMaskSet;
        }
    }

    public Vector3 XZVelocity
    {
        get
        {
            var velocity = _rigidbody.velocity;
            velocity.y = 0;
            return velocity;
        }
    }

    /// <summary>
    /// Recomputes the magnitude only when the horizontal velocity differs from the last one
    /// checked, saving the square root on repeated reads within a step.
    /// </summary>
    public float XZVelocityMagnitude
    {
        get
        {
            var xzVelocity = XZVelocity;
            if (_lastXZVelocityChecked != xzVelocity)
            {
                _lastXZVelocityChecked = xzVelocity;
                _cachedXZVelocityMagnitude = xzVelocity.magnitude;
            }
            return _cachedXZVelocityMagnitude;
        }
    }

    /// <summary>
    /// 1 means moving at data.normalMaxSpeed; for example, 4.5 at a normal speed of 9 gives a
    /// length of 0.5.
    /// </summary>
    public Vector3 NormalizedXZVelocity => XZVelocity / _data.normalMaxSpeed;

    /// <summary>
    /// Uses the latest stored snapshot, so it needs the state history that only SetupOnServer
    /// creates.
    /// </summary>
    public Vector3 DiffToLastWorldPosition
    {
        get
        {
            return _rigidbody.position - _netStateHistory.GetLatestSnapshot._transformData.position;
        }
    }

    /// <summary>
    /// Treats MovementMotorFunction.MaxSpeed as a factor on data.normalMaxSpeed and caps horizontal
    /// speed there. For example, a factor of 1.2 and a normal speed of 10 give a cap of 12, so a
    /// character flung at 15 reports 12.
    /// </summary>
    public float CurrentNaturalRunSpeed
    {
        get
        {
            var effectiveMaxSpeed = _movementMotorFunction.MaxSpeed;
            float normalMaxSpeed = _data.normalMaxSpeed;
            var xzVelocityMagnitude = XZVelocityMagnitude;

            var boundedMaxSpeed = effectiveMaxSpeed * normalMaxSpeed;

            var clampedXZVelocity = Mathf.Min(xzVelocityMagnitude, boundedMaxSpeed);
            return clampedXZVelocity;
        }
    }

    public bool IsInVactube => _isInVactube;
    public bool IsMantling => _motorAgent.GetMotorFunction<MotorFunctionMantle>().IsActive;

    /// <summary>
    /// Requires the input and global toggles, the local player, no pending grab request, and not
    /// already auto-hanging.
    /// </summary>
    public bool CanAutoHang => FallGuysCharacterControllerInput.AutoHangEnabled && CMSGlobalSettings.EnableCharacterAutoHang && IsLocalPlayer && !GrabMotorTask.isRequested && !IsAutoHanging;

    public bool IsHoldToWalkAllowed { get; set; } = false;

    public bool IsAutoHanging
    {
        // Reads false for any character not controlled locally, and writes from such characters
        // are dropped with a warning.
        get => IsControlledLocally && _isAutoHanging;
        set
        {
            if (IsControlledLocally)
            {
                _isAutoHanging = value;
            }
            else
            {
                GDbg.DebugLogWarning($"[{nameof(FallGuysCharacterController)}][{nameof(IsAutoHanging)}] Trying to set auto hang without being local player!!!!");
            }
        }
    }

    public bool _isAutoHanging = false;

    public float CoyoteTimeBlockedEndTime { get; private set; }

    public void TemporarilyBlockCoyoteTime()
    {
        // Blocking lasts one coyote-time window from now; for example, at time 50 with a coyote
        // time of 0.15 it ends at 50.15.
        CoyoteTimeBlockedEndTime = Time.time + CMSGlobalSettings.CharacterJumpCoyoteTime;
    }

    // We're able to set this value from the physics system, but use the raycast system as the estabished base value
    public bool IsTouchingGround
    {
        get => _isTouchingGround;
        private set
        {
            if(value != _isTouchingGround)
            {
                _isTouchingGround = value;
            }
        }
    }

    public bool HasCollidedWithGroundSinceLanding
    {
        get => _hasCollidedWithGroundSinceLanding;
        private set
        {
            _hasCollidedWithGroundSinceLanding = value;
        }
    }

    /// <summary>
    /// Aspirational code: if we decide to sync this value with the server to keep it one-definitively in sync,
    /// a call to this method results in syncing from the source of truth the local client.
    /// </summary>
    public void SetSyncedIsTouchingGround(bool syncedValue)
    {
        // Applies only at Medium logical LOD or coarser, where SetLogicalLod has already reset the
        // ground state; at finer LODs the local floor raycast stays the only writer.
        bool setTouchingGroundReference = LogicLod >= LodLevel.Medium;
        if (setTouchingGroundReference)
        {
            _isTouchingGround = syncedValue;
        }
    }

    /// <summary>
    /// Working value inside RayCastToFloor that is copied to IsTouchingGround at its end; the
    /// angled-collision fallback can also set it.
    /// </summary>
    private bool _isRayCastTouchingGround = false;

    /// <summary>
    /// Both advance by Time.fixedDeltaTime once per floor cast rather than by real elapsed time.
    /// TimeSinceGrounded resets on a grounded cast, and TimeOnGround resets when leaving ground is
    /// handled.
    /// </summary>
    public float TimeSinceGrounded { get; private set; }
    public float TimeOnGround { get; private set; }

    /// <summary>
    /// Measured on the realtime clock, unlike the game-time timers above.
    /// </summary>
    public float TimeSinceLastCollision => Time.realtimeSinceStartup - _lastCollisionTimestamp;

    /// <summary>
    /// True when the floor is within shouldRightCheckDistance plus fallingBufferExtraDistanceCheck;
    /// it is fed to the animator's WithinFallBuffer parameter.
    /// </summary>
    public bool IsFallBufferActive { get; private set; }

    // This represents the angle from the character up to the world up (full 360 degrees, so we
    // know if the character is upside-down or not)
    public float AngleFromVertical
    {
        get
        {
            // Reads 0 when upright and grows toward 180 as the character tips upside down; the
            // sign comes from the axis cross(down, up).
            var up = CachedTransform.up;
            var worldUp = Vector3.up;
            var axis = Vector3.Cross(Vector3.down, up);
            var angle = Vector3.SignedAngle(up, worldUp, axis);
            return angle;
        }
    }

    float Balance => 1 - Mathf.Clamp01(Mathf.Abs(AngleFromVertical) / 90.0f);
    /// <summary>
    /// The cached motor-function properties used here are null until Initialize runs, and the
    /// others look their motor function up on every read.
    /// </summary>
    public bool IsStunned => RagdollMotorFunction != null && RagdollMotorFunction.IsActive;
    public bool CanJump => _motorAgent.GetMotorFunction<MotorFunctionJump>().CanJump();
    public bool CanDive => DiveMotorFunction.CanDive() && !DiveMotorFunction.IsActive;
    public bool CanMove => _movementMotorFunction.CanMove();
    public bool CanGrab => _motorAgent.GetMotorFunction<MotorFunctionGrab>().CanPerformGrabAction;
    public bool CanCarry => _motorAgent.GetMotorFunction<MotorFunctionCarry>().CanCarry();
    public bool IsCarrying => CarryMotorFunction.IsCurrentState(carryActiveStateId);
    public bool IsDiving => DiveMotorFunction.IsCurrentState(_diveActiveStateId);
    public bool IsRollingBall => RollingBallMotorFunction.IsActive;
    /// <summary>
    /// True only with the feature enabled, while rolling, with the carry object still present and
    /// enabled and being carried by someone.
    /// </summary>
    public bool IsRollingBallBeingCarried => CMSGlobalSettings.EnableCharacterRollingBallCarry && IsRollingBall && _rollingBallCarryObject != null && _rollingBallCarryObject.enabled && _rollingBallCarryObject.IsBeingCarried;
    public bool IsSwinging => SwingMotorFunction.IsActive;
    public float DivingTime => DiveMotorFunction.DivingTime;
    public float SlidingTime => DiveMotorFunction.SlidingTime;
    public bool IsPlayerGrabActive => _motorAgent.GetMotorFunction<MotorFunctionPlayerGrab>().IsActive;
    public bool IsGrabbingPlayer => PlayerGrabMotorFunction.IsGrabbingPlayer;
    public bool IsGrabbingDraggableObject => GrabMotorFunction.IsInGrabState;
    public bool HasCarryObjectInTriggerArea => _motorAgent.GetMotorFunction<MotorFunctionCarry>().HasCarryObjectInTriggerArea();
    public bool ApplyGravity { get; set; }

    bool _isInFan = false;

    /// <summary>
    /// False whenever no tag accessory is active; otherwise the accessory decides.
    /// </summary>
    public bool CanTag(FallGuysCharacterController target)
    {
        return ActiveTagAccessory != null && ActiveTagAccessory.CanTag(this, target);
    }
    
    public bool CanBeTagged => ActiveTagAccessory != null && ActiveTagAccessory.CanBeTagged();

    public bool IsTagged => ActiveTagAccessory != null && ActiveTagAccessory.AccessoryEnabled;
    public bool IsJumping => JumpMotorFunction.IsActive;
    public bool IsFalling => MotorAgent.GetMotorFunction<MotorFunctionAir>().IsActive;
    public bool IsSliding => DiveMotorFunction.IsSliding;

    public int TeamID { get; private set; }
    public FG_NetworkID NetworkID { get; private set; }
    public bool IsTutorialMode { get; set; }

    public void SetTeamID(int teamID)
    {
        TeamID = teamID;
    }

    public void SetNetworkID(FG_NetworkID networkID)
    {
        NetworkID = networkID;
    }

    public void SetCharacterModifierParent(CharacterModifierManager parent)
    {
        if(ModifierManager != null)
        {
            ModifierManager.SetParent(parent);
        }
    }

    /// <summary>
    /// Only records the object and raises OnStartCarrying. A non-null CarryObject also keeps
    /// UpdateLayerWeights on the full-blend path at every LOD.
    /// </summary>
    public void StartCarrying(CarryObject carryObject)
    {
        CarryObject = carryObject;
        OnStartCarrying?.Invoke(carryObject);
    }

    public void StopCarrying(CarryObject carryObject, StopCarryingReason reason)
    {
        // Clears CarryObject whichever object is passed; the argument only goes to listeners along
        // with the reason.
        CarryObject = null;
        OnStopCarrying?.Invoke(carryObject, reason);
    }

    public void OnTag(FallGuysCharacterController characterBeingTagged)
    {
        // This character is passed first as the one doing the tagging.
        OnTagEvent?.Invoke(this, characterBeingTagged);
    }

    public void OnGrab(FallGuysCharacterController characterBeingTagged)
    {
        OnGrabEvent?.Invoke(this, characterBeingTagged);
    }

    public GameObject VisualSubObject => _visualSubObject;
    public Renderer[] Renderers => _renderers;

    public GameConnection ConnectionToServer { get; set; }

    /// <summary>
    /// Tests the platform rigidbody, not the transform, so static floors never count as moveable.
    /// </summary>
    public bool StoodOnMoveableObject => _stoodOnObjectRigidbody != null;
    public Rigidbody StoodOnRigidbody => _stoodOnObjectRigidbody;
    public Vector3 StoodOnRigidbodyHitVelocity => _stoodOnObjectRigidbodyHitVelocity;
    public float StoodOnRigidbodyInitialTimestamp => _stoodOnObjectRigidbodyTimestamp;
    public float StoodOnObjectRealTimestamp => _stoodOnObjectRealTimestamp;
    public float StoodOnObjectTimestamp => _stoodOnObjectTimestamp;
    public float LastCollisionTimestamp => _lastCollisionTimestamp;

    public void SetTailRun(bool shouldBeRunning)
    {
        _tailAnimator.SetBool("Run", shouldBeRunning);
    }

    private void Awake()
    {
        // The ticker's change callback is the only writer of Lod_ReadOnly, so it must be hooked
        // before ApplyLod runs in Start.
        _lateLodTicker.OnLodChanged += LateLodTickerOnLodChanged;
        _audioController = new FallGuyAudioController(this);

        // The first instance to wake sets the shared ground mask from its own data; later
        // instances keep that mask.
        if (!groundLayerMaskSet)
        {
            groundMask = _data.groundCheckLayers.layerMask;
            groundLayerMaskSet = true;
        }

        // The close-character trigger is switched on and pointed at this controller before
        // anything can query it.
        GameObjectUtils.ChangeActive(_closeCharacterTrigger.gameObject, true);
        _closeCharacterTrigger.Character = this;
        _rigidbody = GetComponent<Rigidbody>();
        _customisationHandler = GetComponent<FallguyCustomisationHandler>();
        _initialiser = GetComponent<FallGuysCharacterInitialiser>();

        SetInitialSurfaceModifier();
        SetAccessoriesData();

        // Unity's built-in gravity is off because UpdateGravity adds its own slope-aware gravity
        // force each fixed step.
        _rigidbody.useGravity = false;
        // A non-positive turn speed leaves the rigidbody's default angular velocity cap.
        if (_data.normalMaxTurnSpeed > 0)
        {
            _rigidbody.maxAngularVelocity = _data.normalMaxTurnSpeed;
        }

        ApplyGravity = true;
        GravityModifier = _data.gravityScale;
        // Stored before any mass additions, so RecalculatePlayerMass can rebuild the mass from
        // scratch.
        _initialPlayerMass = _rigidbody.mass;
        _colliders = GetComponentsInChildren<Collider>();
        _colliderLayers = new int[_colliders.Length];
        for (var c = 0; c < _colliders.Length; c++)
        {
            _colliderLayers[c] = _colliders[c].gameObject.layer;
        }

        // Disabled at first, then destroyed in Initialize when rolling-ball carry is switched off.
        _rollingBallCarryObject.enabled = false;

        // stand up where you're standing at the start!
        SetDesiredRotation(CachedTransform.rotation);

        // Computed from the current IsControlledLocally value; SetLocal recomputes it when control
        // changes.
        IsRemoteCharacterOnClient = !IsControlledLocally && !GameState.IsGameServer;

        // PreInit comes here, and Init follows later in Initialize.
        _motorAgent.PreInit(this);

        // Reads IsRemoteCharacterOnClient, so it has to come after that flag is computed.
        ApplyInitialCharacterOptimisations();
    }

    private void LateLodTickerOnLodChanged(LodLevel newLodLevel)
    {
        Lod_ReadOnly = newLodLevel;
    }

    private void Initialize()
    {
        // Guarded so a second call from the initialiser or from Start does nothing.
        if (_isInitialized)
            return;

        _upperBodyLayerIndex = _upperBodyLayerIndex == -1 ? _animator.GetLayerIndex(UpperBodyLayer) : _upperBodyLayerIndex;
        _armsLayerIndex = _armsLayerIndex == -1 ? _animator.GetLayerIndex(ArmsLayer) : _armsLayerIndex;

        // The arrays are seeded from the animator's current weights, so the first blend starts
        // from what is already shown.
        var animLayerCount = _animator.layerCount;
        _desiredAnimLayerWeights = new float[animLayerCount];
        _currentAnimLayerWeights = new float[animLayerCount];
        _desiredAnimLayerWeightBlendSpeeds = new float[animLayerCount];
        for (var l = 0; l < _desiredAnimLayerWeights.Length; l++)
        {
            _desiredAnimLayerWeights[l] = _animator.GetLayerWeight(l);
            _currentAnimLayerWeights[l] = _desiredAnimLayerWeights[l];
        }

        //everything will show up as 0 by default, need to overwrite some layers
        _lowDetailLayerWeights = new float[animLayerCount];
        // At low LOD only the base layer stays at full weight; every other layer is driven to 0.
        _lowDetailLayerWeights[0] = 1;

        // The motor functions and tasks cached below exist only after Init, so the lookups must
        // follow it.
        _motorAgent.Init();

        PlayerGrabMotorFunction = _motorAgent.GetMotorFunction<MotorFunctionPlayerGrab>();
        MoveMotorTask = _motorAgent.GetTask<MotorTaskMove>();
        GrabMotorTask = _motorAgent.GetTask<MotorTaskGrab>();
        DiveMotorTask = _motorAgent.GetTask<MotorTaskDive>();
        RagdollMotorTask = _motorAgent.GetTask<MotorTaskRagdoll>();

        RagdollMotorFunction = _motorAgent.GetMotorFunction<MotorFunctionRagdoll>();
        MantleMotorFunction = _motorAgent.GetMotorFunction<MotorFunctionMantle>();
        TeleportMotorFunction = _motorAgent.GetMotorFunction<MotorFunctionTeleport>();
        PortalMotorFunction = _motorAgent.GetMotorFunction<MotorFunctionPortal>();
        GrabMotorFunction = _motorAgent.GetMotorFunction<MotorFunctionGrab>();
        DiveMotorFunction = _motorAgent.GetMotorFunction<MotorFunctionDive>();
        SwingMotorFunction = _motorAgent.GetMotorFunction<MotorFunctionSwing>();
        CarryMotorFunction = _motorAgent.GetMotorFunction<MotorFunctionCarry>();
        PowerupMotorFunction = MotorAgent.GetMotorFunction<MotorFunctionPowerup>();
        RollingBallMotorFunction = MotorAgent.GetMotorFunction<MotorFunctionRollingBall>();
        JumpMotorFunction = MotorAgent.GetMotorFunction<MotorFunctionJump>();
        _movementMotorFunction = _motorAgent.GetMotorFunction<MotorFunctionMovement>();

        // Restarts the collision clock so TimeSinceLastCollision counts from initialisation.
        _lastCollisionTimestamp = Time.realtimeSinceStartup;

        MotorAgent.FirstStart();

        // Announces only the local player, so listeners never receive remote characters through
        // this event.
        if (IsLocalPlayer)
        {
            Events.Broadcaster.Instance.Broadcast(new LocalCharacterControllerInitialised()
            {
                characterController = this
            });
        }

        // Remote characters on a client lose their carry trigger entirely, so CarryTrigger becomes
        // null. They also move the listed colliders to DynamicObstacleLayer, use discrete
        // collision detection, and take the smaller animation damping.
        if (IsRemoteCharacterOnClient)
        {
            _carryTrigger.gameObject.SetActive(false);
            _carryTrigger = null;
            foreach (var c in _collidersForRemotePlayerToReassign)
            {
                c.layer = DynamicObstacleLayer;
            }

            _ragdollController.UpdateCollisionDetectionMode(CollisionDetectionMode.Discrete);
            _ragdollController.DefaultNonKinematicCollisionMode = CollisionDetectionMode.Discrete;

            _velocityAnimationDampening = RemoteVelocityAnimationDampening;

        }
        else
        {
            // Local and server characters take continuous or discrete collision detection from the
            // global settings, and apply it to both the body and the ragdoll.
            _carryTrigger.gameObject.SetActive(true);

            var collisionDetectionMode = GetDefaultLocalCollisionDetectionMode();
            _rigidbody.collisionDetectionMode = collisionDetectionMode;
            _ragdollController.UpdateCollisionDetectionMode(collisionDetectionMode);
            _ragdollController.DefaultNonKinematicCollisionMode = collisionDetectionMode;

            _velocityAnimationDampening = LocalVelocityAnimationDampening;
        }

        if (!CMSGlobalSettings.EnableCharacterRollingBallCarry && _rollingBallCarryObject != null)
        {
            Destroy(_rollingBallCarryObject);
        }

        ActivationRequestApplier.SetFallGuyCharacterController(this);

        // The flag is set before the event fires, and the event is then emptied, so each queued
        // handler runs exactly once. Later calls to ExecuteWhenInitialised run immediately.
        _isInitialized = true;
        OnInitialized?.Invoke();
        OnInitialized = null;
        _initialisedHandlerWrappers.Clear();
    }

    private CollisionDetectionMode GetDefaultLocalCollisionDetectionMode()
    {
        // The server and the client each have their own continuous-collision switch.
        if (GameState.IsGameServer)
        {
            return CMSGlobalSettings.ServerCharacterContinuousCollisionsMode ? CollisionDetectionMode.ContinuousDynamic : CollisionDetectionMode.Discrete;
        }
        return CMSGlobalSettings.ClientCharacterContinuousCollisionsMode ? CollisionDetectionMode.ContinuousDynamic : CollisionDetectionMode.Discrete;
    }

    /// <summary>
    /// Remote characters on a client get the platform's culling mode. Hierarchy optimisation is
    /// only flagged here and carried out in the first OnManagedLateUpdate.
    /// </summary>
    private void ApplyInitialCharacterOptimisations()
    {
        var instance = Singleton<PlatformManager>.Instance;

        if (null != instance)
        {
            if (IsRemoteCharacterOnClient)
                _animator.cullingMode = instance.GetCharacterCullingMode();

            // IMPORTANT: this has to happen before the first frameinit
            // and so happens before we can get child objects
            if (instance.GetOptimiseAnimationHierarchy())
            {
                _pendingOptimiseHierarchy = true;
            }
        }
    }

    private void SetInitialSurfaceModifier()
    {
        // The modifier for a null physics material serves as the default. Setting
        // CurrentSurfaceModifier here also raises OnSurfaceModifierChanged once.
        DefaultSurfaceModifier = Singleton<PhysicsManager>.Instance.GetSurfaceModifier(null);
        CurrentSurfaceModifier = DefaultSurfaceModifier;
        LastStoodOnSurfaceModifier = DefaultSurfaceModifier;

        _fxController.SetInitialSurfaceModifier();
    }

    private void SetAccessoriesData()
    {
        // Each accessory receives its data block from the shared character data, whichever
        // accessory is active later.
        _tailTagAccessory.SetData(_data.TailTagAccessoryData);
        _infectedAccessory.SetData(_data.InfectedAccessoryData);
        _invisibeansAccessory.SetData(_data.InvisibeansAccessoryData);
    }

    private void OnEnable()
    {
        // Only remote characters on a client join the LOD manager; OnDisable always leaves it,
        // guarding against a missing manager.
        if (IsRemoteCharacterOnClient)
        {
            SubscribeToLODManager();
        }
    }

    private void OnDisable()
    {
        UnsubscribeFromLODManager();
    }

    private void SubscribeToLODManager()
    {
        LodManager.Instance.Subscribe(this);
    }

    private void UnsubscribeFromLODManager()
    {
        var lodManager = LodManager.Instance;
        if (lodManager != null)
            lodManager.Unsubscribe(this);
    }

    private void SetLocal(bool value)
    {
        // Repeats are ignored, so OnClaimedByLocalController fires only on real changes.
        if (_isControlledLocally == value)
            return;

        _isControlledLocally = value;
        OnClaimedByLocalController?.Invoke(this, value);

        IsRemoteCharacterOnClient = !IsControlledLocally && !GameState.IsGameServer;
        // When this becomes a non-remote character it leaves the LOD manager, and on a client it
        // also becomes the manager's main player transform. Becoming remote again does not
        // resubscribe here; OnEnable does that.
        if (!IsRemoteCharacterOnClient)
        {
            UnsubscribeFromLODManager();
            if(!GameState.IsGameServer)
            {
                LodManager.Instance.SetMainPlayerTransform(transform);
            }
        }
    }

    public void SetLod(LodLevel value)
    {
        // Unchanged levels are skipped, as are destroyed or disabled components; Unity's
        // overloaded equality makes this == null true after destruction.
        if (Lod_ReadOnly == value)
            return;

        if (this == null || !enabled)
            return;

        // The local player never takes LOD changes: it asserts and drops out of the LOD manager
        // instead.
        if (IsLocalPlayer)
        {
            GDbg.assert(false, $"[FGCC][SetLod] Trying to change LOD for local player from {Lod_ReadOnly} to {value}." + $" This should happen only for remote players.");
            UnsubscribeFromLODManager();
        }
        else
        {
            ApplyLod(value);
        }
    }

    private void ApplyLod(LodLevel value)
    {
        // The manager is told both the old and the new level, so the old one is captured before
        // the ticker changes.
        LodLevel cachedOldLod = Lod_ReadOnly;

        _lateLodTicker.SetLod(value);
        if (LodManager.Instance)
            LodManager.Instance.SetUpdateLOD(this, cachedOldLod, value);
        _ragdollController.OnSwitchLOD(value);

        //We do not want to change the grab pivots after they have been attached, changing it at LOD 0 breaks this since the request is still in the motor AM,
        //we will use the value from the last time it was on LOD 0 for now
        if (GrabMotorFunction?.IsPerformingGrabAction == false)
        {
            _grabController.IKController.OnSwitchLOD(value);
        }

        // Grab
        _grabController.SetLOD(value);

        RigidbodyInterpolation newInterpolationMode;
        // At Off, rigidbody interpolation is dropped, and every level below that interpolates.
        if (Lod_ReadOnly >= LodLevel.Off)
        {
            newInterpolationMode = RigidbodyInterpolation.None;
        }
        else
        {
            newInterpolationMode = RigidbodyInterpolation.Interpolate;
        }

        // Levels past High get two-bone skinning; High uses the best quality the platform allows.
        SkinQuality skinQuality = Lod_ReadOnly > LodLevel.High ? SkinQuality.Bone2 : Singleton<PlatformManager>.Instance.GetHighestSkinQuality();
        ChangeQuality(skinQuality, newInterpolationMode);
        // Shadow state and the remote animation tolerances also follow the LOD.
        SetShadows(!LodManager.Instance.ShouldDisableCharacterShadows(Lod_ReadOnly));
        RemoteSlideAnimTolerance = PlatformManager.GetRemoteSlideTolerance(Lod_ReadOnly);
        RemoteRollingBallAnimTolerance = PlatformManager.GetRemoteRollingBallTolerance(Lod_ReadOnly);
    }

    public void SetLogicalLod(LodLevel value)
    {
        if (_logicalLod == value)
            return;

        if (this == null || !enabled)
        {
            return;
        }

        // The ragdoll is told about every real change, even though this method's own reset applies
        // only at Medium or coarser.
        _ragdollController.OnSwitchLogicalLOD(value);

        // At Medium or coarser, the ground state is reset to neutral: no fall buffer, a flat
        // normal, no stood-on object and the default surface. CheckForPhysicsStateUpdate_Remote
        // skips the floor raycast past High, so these values would otherwise stay as last
        // measured.
        if (value >= LodLevel.Medium)
        {
            IsFallBufferActive = false;
            _surfaceNormal = Vector3.up;
            _stoodOnObjectRigidbody = null;
            _stoodOnObjectTransform = null;
            CurrentSurfaceModifier = DefaultSurfaceModifier;
            LastStoodOnSurfaceModifier = DefaultSurfaceModifier;
        }

        _logicalLod = value;
    }

    /// <summary>
    /// Uses the current _shadowsEnabled state as the mode. true restores that mode on every
    /// renderer. false turns all renderers off and then applies the mode to the inner body
    /// renderers only.
    /// </summary>
    public void ForceCostumeShadows(bool onOff)
    {
        ShadowCastingMode o;
        if (_shadowsEnabled)
            o = ShadowCastingMode.On;
        else
            o = ShadowCastingMode.Off;

        if (SkinnedMeshRenderers == null)
            CacheSkinnedMeshRenderers();

        if (SkinnedMeshRenderers == null)
            return;

        if (onOff)
        {
            foreach (var smr in SkinnedMeshRenderers)
                smr.shadowCastingMode = o;
        }
        else
        {
            foreach (var smr in SkinnedMeshRenderers)
                smr.shadowCastingMode = ShadowCastingMode.Off;
            foreach (var smr in InnerBodyMeshRenderers)
                smr.shadowCastingMode = o;
        }
    }

    private void SetShadows(bool onOff)
    {
        // Acts only on a real change. When the platform asks for inner shadows only, just the
        // inner body renderers are switched and the rest keep their state.
        if (_shadowsEnabled == onOff)
            return;

        ShadowCastingMode o;
        if (onOff)
            o = ShadowCastingMode.On;
        else
            o = ShadowCastingMode.Off;

        if (SkinnedMeshRenderers == null)
            CacheSkinnedMeshRenderers();

        if (SkinnedMeshRenderers == null)
            return;

        bool innerShadowsOnly = false;
        if(Singleton<PlatformManager>.Instance)
            innerShadowsOnly = Singleton<PlatformManager>.Instance.InnerShadowsOnly();

        if (innerShadowsOnly)
        {
            foreach (var smr in InnerBodyMeshRenderers)
            {
                smr.shadowCastingMode = o;
                smr.receiveShadows = onOff;
            }
        }
        else
        {
            foreach (var smr in SkinnedMeshRenderers)
            {
                smr.shadowCastingMode = o;
                smr.receiveShadows = onOff;
            }
        }

        _shadowsEnabled = onOff;
    }

    private void Start()
    {
        // SetupPhysics reads IsRemoteCharacterOnClient, which Awake has already computed.
        SetupPhysics();

        if (null != Singleton<PerformanceManager>.Instance)
        {
            Singleton<PerformanceManager>.Instance.RegisterCharacter(transform);
        }

        if (null != Singleton<PlatformManager>.Instance)
        {
            Singleton<PlatformManager>.Instance.SetLateTickerOverrides(_lateLodTicker);
        }

        // Characters not controlled here drop their input component.
        if (!IsControlledLocally)
        {
            Destroy(GetComponentInChildren<FallGuysCharacterControllerInput>());
        }

        if (_pNetObject != null)
        {
            // Motor tasks are sent to the server only for the local character in a networked game
            // with a server connection.
            if (FG.Common.GameStateView.Instance.IsNetworkedGame && IsControlledLocally && ConnectionToServer != null)
            {
                _netMotorTasks = new MIVAREXNetMotorTasks(this, _pNetObject);
            }

            var netTransform = _pNetObject.GetNetTransform();
            // Net transform corrections also move the ragdoll bodies through
            // HandlePostTransformAdapted.
            netTransform.PostTransformAdaptedEvent += HandlePostTransformAdapted;
        }

        if (_mivarexNetObjectManager != null)
        {
            _mivarexNetObjectManager.OnUnspawnNetObject += _handleClientUnspawnNetObject;
        }

        if (IsRemoteCharacterOnClient)
        {
            // Remote animators set to AlwaysAnimate are relaxed to CullUpdateTransforms, so
            // off-screen remote characters stop writing bone transforms.
            if (_animator.cullingMode == AnimatorCullingMode.AlwaysAnimate)
                _animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            _animator.keepAnimatorControllerStateOnDisable = true;
        }

        _lastCollisionTimestamp = Time.realtimeSinceStartup;

        // The ticker starts at Off while the full high-quality settings are applied. Initialize
        // then runs either through the initialiser or directly.
        _lateLodTicker.SetLod(LodLevel.Off);
        ApplyLod(LodLevel.High); // MIVAREX-33291 - Apply high before doing _initialiser.ExecuteWhenInitialised which calls Initialize
        if (!_isInitialized)
        {
            if (_initialiser)
            {
                _initialiser.ExecuteWhenInitialised(Initialize);
            }
            else
            {
                Initialize();
            }
        }
    }

    private void CostumeWaitingStateChanged()
    {
        // Waits until the top, bottom and skin pattern have all finished. It then unhooks all
        // three events and caches the renderers.
        if (_customisationHandler != null && !_customisationHandler.IsWaitingForCostume())
        {
            _customisationHandler.onFinishedWaitingForTopCostume -= CostumeWaitingStateChanged;
            _customisationHandler.onFinishedWaitingForBottomCostume -= CostumeWaitingStateChanged;
            _customisationHandler.onFinishedWaitingForSkinPattern -= CostumeWaitingStateChanged;
            _rendererCacheWaitingForCostumes = false;
            CacheSkinnedMeshRenderers();
        }
    }

    public SkinnedMeshRenderer[] CacheSkinnedMeshRenderers()
    {
        // MIVAREX-32129 - Don't cache skinned mesh renderers if costumes are still waiting to be loaded in
        if (null != _customisationHandler)
        {
            // While costumes are loading, the cache is refused and null is returned. The three
            // completion events are hooked once, and CostumeWaitingStateChanged later caches the
            // renderers.
            if (_customisationHandler.IsWaitingForCostume())
            {
                // the following code makes sure we only listen on the costume finishing loading once
                if(!_rendererCacheWaitingForCostumes)
                {
                    _customisationHandler.onFinishedWaitingForTopCostume += CostumeWaitingStateChanged;
                    _customisationHandler.onFinishedWaitingForBottomCostume += CostumeWaitingStateChanged;
                    _customisationHandler.onFinishedWaitingForSkinPattern += CostumeWaitingStateChanged;
                    _rendererCacheWaitingForCostumes = true;
                }

                return null;
            }
        }

        // isNull marks the first successful cache, which triggers the shadow and offscreen-update
        // setup below.
        bool isNull = false;
        if (_skinnedMeshRenderers == null)
            isNull = true;

        _skinnedMeshRenderers = _visualSubObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        foreach(var smr in _skinnedMeshRenderers)
        {
            // Renderers whose names contain Body_ form the inner body list used for inner-only
            // shadows.
            if (smr.name.Contains("Body_")) _innerBodyMeshRenderers.Add(smr);
        }

        // Without poly-count optimisation, readable meshes are uploaded with markNoLongerReadable
        // set, which frees their CPU-side copy.
        if (!Singleton<PlatformManager>.Instance.GetOptimiseCharacterPolyCount())
        {
            foreach (var smr in _skinnedMeshRenderers)
            {
                var mesh = smr.sharedMesh;
                if (mesh != null)
                {
                    if (mesh.isReadable)
                        mesh.UploadMeshData(true);
                }
            }
        }

        OnCachedSkinnedMeshRenderers?.Invoke(this);

        if (isNull)
        {
            // this is pretty heavy-handed but it's a hack to make sure the right shadow state is set the first time the skinned mesh renderers are cached.
            // wouldn't normally want this so explicitly but it was causing problems with shadows switching back on after being switched off,
            // FOR SOME REASON."
            SetShadows(true);
            // Only the locally controlled character applies the offscreen update setting.
            SetLocalPlayerMeshUpdateOffscreen(true);
        }

        return _skinnedMeshRenderers;
    }

    public void InitLocalPlayerControlledCharacter()
    {
        if (_skinnedMeshRenderers == null)
        {
            CacheSkinnedMeshRenderers();
        }
    }

    private void ChangeQuality(SkinQuality boneQuality, RigidbodyInterpolation interpolationMode)
    {
        if (_skinnedMeshRenderers != null)
        {
            for (int i = 0; i < _skinnedMeshRenderers.Length; i++)
            {
                // Each renderer is written only when its quality differs, and null entries are
                // skipped.
                if (_skinnedMeshRenderers[i] != null && _skinnedMeshRenderers[i].quality != boneQuality)
                {
                    _skinnedMeshRenderers[i].quality = boneQuality;
                }
            }
        }

        if (_rigidbody.interpolation != interpolationMode)
        {
            _rigidbody.interpolation = interpolationMode;
        }
    }

    public void ResetToDefaultState()
    {
        // The motor agent, the animator bindings and the ragdoll are all reset together.
        _motorAgent.ResetToDefaultState();
        _animator.Rebind();
        _ragdollController.Reset();
    }

    public void ResetLastSurfaceNormal()
    {
        _lastSurfaceNormal = Vector3.up;
    }

    public void ResetDiveIfDiving()
    {
        _motorAgent.GetMotorFunction<MotorFunctionDive>().ResetDiveIfDiving();
    }

    public void IncrementBounceRagdollResetCounter()
    {
        _motorAgent.GetMotorFunction<MotorFunctionRagdoll>().IncrementBounceRagdollResetCounter();
    }

    public void ResetRollingBallDivePenalty()
    {
        RollingBallMotorFunction.ResetRollingBallDivePenalty();
    }

    public void RequestRagdollImmediateGetup()
    {
        _motorAgent.GetMotorFunction<MotorFunctionRagdoll>().RequestRagdollImmediateGetup();
    }

    public void SetTemporarilyIgnoreRaycasts(bool shouldIgnore)
    {
        for (int i = 0; i < _colliders.Length; i++)
        {
            // true moves every collider cached in Awake to IgnoreRaycastLayer; false puts each
            // back on its saved layer.
            _colliders[i].gameObject.layer = shouldIgnore ? IgnoreRaycastLayer : _colliderLayers[i];
        }
    }

    private void SetupPhysics()
    {
        // Make sure we're not messing with remote players
        if (!IsRemoteCharacterOnClient)
        {
            OnCollisionStayEventCallback onCollisionStayMirror = gameObject.AddComponent<OnCollisionStayEventCallback>();
            onCollisionStayMirror.OnCollisionStayAction += OnCollisionStayCallback;

            OnCollisionExitEventCallback onCollisionExitMirror = gameObject.AddComponent<OnCollisionExitEventCallback>();
            onCollisionExitMirror.OnCollisionExitAction += OnCollisionExitCallback;
        }
    }

    public void SetupOnServer(MIVAREXNetMotorAgentState.MessageSender motorAgentStateMessageSender, MIVAREXNetMotorAgentState.GetNetworkExclusionArray getNetworkExclusionArray, MIVAREXNetObject netObject)
    {
        _pNetObject = netObject;

        PlayerTargetDescription.objectIdentifier = NetObject.NetID;
        PlayerTargetDescription.objectType = JointTargetObjectType.Dynamic;

        // The state history is created only on the server, which is why DiffToLastWorldPosition
        // needs SetupOnServer.
        _netStateHistory = new MIVAREXNetStateHistory(30);
        _netMotorAgentState = new MIVAREXNetMotorAgentState(this, _pNetObject);
        _netMotorAgentState.SetMessageSender(motorAgentStateMessageSender);
        _netMotorAgentState.SetNetworkLODCalls(getNetworkExclusionArray);

        // Characters not controlled on the server receive their motor tasks over the network.
        if (!IsControlledLocally)
        {
            _netMotorAgentTaskReceiver = new MIVAREXNetMotorAgentTaskReceiver(this, _pNetObject);
        }

        // Computed here as on the client, though only the remote fixed update reads it.
        _floorCheckUpdateFrame = _pNetObject.NetID % NetworkedClientFloorRaycastFrameDivisions;
    }

    public void SetupOnClient(MIVAREXNetObjectManager netObjectManager, MIVAREXNetObject netObject)
    {
        _mivarexNetObjectManager = netObjectManager;
        _pNetObject = netObject;
        _netMotorAgentStateReceiver = new MIVAREXNetMotorAgentStateReceiver(this, _pNetObject);

        PlayerTargetDescription.objectIdentifier = NetObject.NetID;
        PlayerTargetDescription.objectType = JointTargetObjectType.Dynamic;

        _floorCheckUpdateFrame = _pNetObject.NetID % NetworkedClientFloorRaycastFrameDivisions;
        // The local player's rigidbody is published through a static field shared by all net
        // objects.
        if (!IsRemoteCharacterOnClient && IsLocalPlayer)
        {
            MIVAREXNetObject.localPlayerRigidbody = _rigidbody;
        }
    }

    public void DisablePlayerGrab()
    {
        IsPlayerGrabEnabled = false;
    }

    public void RequestClearSpeedBoosts()
    {
        SpeedBoostManager.ClearSpeedBoost();
    }

    /// <summary>
    /// Unhooks the events this controller joined, destroys the emote override controller, and stops
    /// the motor agent and state receiver.
    /// </summary>
    private void OnDestroy()
    {
        _lateLodTicker.OnLodChanged -= LateLodTickerOnLodChanged;
        _audioController?.Clear();

        if (_emoteOverrideController != null)
        {
            Destroy(_emoteOverrideController);
        }
        if (_motorAgent != null)
        {
            _motorAgent.OnDestroy();
        }
        if (_mivarexNetObjectManager != null)
        {
            _mivarexNetObjectManager.OnUnspawnNetObject -= _handleClientUnspawnNetObject;
        }
        if (_netMotorAgentStateReceiver != null)
        {
            _netMotorAgentStateReceiver.OnDestroy();
        }
        if (_rendererCacheWaitingForCostumes && _customisationHandler != null)
        {
            _customisationHandler.onFinishedWaitingForTopCostume -= CostumeWaitingStateChanged;
            _customisationHandler.onFinishedWaitingForBottomCostume -= CostumeWaitingStateChanged;
            _customisationHandler.onFinishedWaitingForSkinPattern -= CostumeWaitingStateChanged;
        }

        _renderers = null;
    }

    public void OnManagedUpdate_Remote(float deltaTime)
    {
        // Remote characters do no per-frame floor raycast or animation-velocity work; the ground
        // state updates only on their frame slot, through CheckForPhysicsStateUpdate_Remote.
        UpdateLayerWeights(Lod_ReadOnly, deltaTime);
        CheckForPhysicsStateUpdate_Remote(Lod_ReadOnly, deltaTime);
        _fxController.OnManagedUpdate(deltaTime, Lod_ReadOnly);
        _motorAgent.OnManagedUpdate_Remote();
    }

    public void OnManagedUpdate_Local(float simulationTime, float fixedSimulationTime, float deltaTime)
    {
        UpdateLayerWeights(Lod_ReadOnly, deltaTime);
        // Order matters: the floor cast sets the surface normal used by the animation velocity,
        // which feeds the animator before the motor agent runs. Queued motor task requests are
        // cleared last, after the motor agent and the net task sender have consumed them.
        RayCastToFloor();
        CalculateAnimationVelocity();
        InferAnimationState(deltaTime);
        _fxController.OnManagedUpdate(deltaTime, Lod_ReadOnly);
        _motorAgent.OnManagedUpdate_Local(deltaTime);
        ModifierManager.OnManagedUpdate(simulationTime);
        SpeedBoostManager.OnManagedUpdate(simulationTime);
        if (_netMotorTasks != null)
        {
            _netMotorTasks.Update(fixedSimulationTime, false);
        }
        _motorAgent.ClearQueuedMotorTaskRequests();
    }

    public void OnManagedUpdate_Server(float simulationTime, float fixedSimulationTime, float deltaTime)
    {
        // Same order as the local update, plus the activation requests. It then sends the motor
        // state to clients instead of motor tasks to a server.
        UpdateLayerWeights(Lod_ReadOnly, deltaTime);
        RayCastToFloor();
        CalculateAnimationVelocity();
        InferAnimationState(deltaTime);
        _motorAgent.OnManagedUpdate_Local(deltaTime);
        ActivationRequestApplier.OnManagedUpdate();
        ModifierManager.OnManagedUpdate(simulationTime);
        SpeedBoostManager.OnManagedUpdate(simulationTime);
        _netMotorAgentState.Update(fixedSimulationTime, true);
        _motorAgent.ClearQueuedMotorTaskRequests();
    }

    private void UpdateLayerWeights(LodLevel cachedLod, float deltaTime)
    {
        // Full blending runs at High or while carrying. Medium snaps straight to the targets, and
        // coarser levels force the low-detail pattern, keeping the base layer only.
        if (cachedLod == LodLevel.High || CarryObject != null)
        {
            for (int l = 0; l < _desiredAnimLayerWeights.Length; l++)
            {
                if (_currentAnimLayerWeights[l] != _desiredAnimLayerWeights[l])
                {
                    if (_desiredAnimLayerWeightBlendSpeeds[l] > 0)
                    {
                        // MoveTowards never overshoots, so the weight settles exactly on the
                        // target.
                        float newWeight = Mathf.MoveTowards(_currentAnimLayerWeights[l], _desiredAnimLayerWeights[l], _desiredAnimLayerWeightBlendSpeeds[l] * deltaTime);
                        SetAnimLayerWeight(l, newWeight);
                    }
                    else
                    {
                        SetAnimLayerWeight(l, _desiredAnimLayerWeights[l]);
                    }
                }
            }
        }
        else if (cachedLod == LodLevel.Medium)
        {
            for (int l = 0; l < _desiredAnimLayerWeights.Length; l++)
            {
                if (_currentAnimLayerWeights[l] != _desiredAnimLayerWeights[l])
                {
                    SetAnimLayerWeight(l, _desiredAnimLayerWeights[l]);
                }
            }
        }
        else
        {
            for (int l = 0; l < _lowDetailLayerWeights.Length; l++)
            {
                if (_currentAnimLayerWeights[l] != _lowDetailLayerWeights[l])
                {
                    SetAnimLayerWeight(l, _lowDetailLayerWeights[l]);
                }
            }
        }
    }

    private void SetAnimLayerWeight(int index, float value)
    {
        // The animator is written only when the value actually changes.
        if (_currentAnimLayerWeights[index] != value)
        {
            _currentAnimLayerWeights[index] = value;
            _animator.SetLayerWeight(index, _currentAnimLayerWeights[index]);
        }
    }

    private void CheckForPhysicsStateUpdate_Remote(LodLevel cachedLod, float deltaTime)
    {
        // RayCastToFloor still returns early unless OnManagedLateFixedUpdate_Remote has armed it.
        if (_floorCheckOnUpdate)
        {
            // Don't do unnecessary casts at lods that will not use thigns
            if (_logicalLod <= LodLevel.High)
            {
                RayCastToFloor();
            }
            InferAnimationState(deltaTime);
            _floorCheckOnUpdate = false;
        }
    }

    /// <summary>
    /// Do animator optimisation push to animator here after hierarchy has been optimised on first update, this is hacky but was required to fix child objectes attached to the transform hierarchy individually
    /// Also rehook up ragdoll to animator as this will need to run after the hierarchy has been optimised
    /// </summary>
    private void OnManagedLateUpdate()
    {
        if (_doPostFirstUpdateInit)
        {
            if (_pendingOptimiseHierarchy)
            {
                SkinnedMeshRenderer[] meshRenderers = transform.GetComponentsInChildren<SkinnedMeshRenderer>(false);
                // Optimisation runs only with exactly three active skinned renderers, and only
                // when renderers 1 and 2 both start their bones with Root followed by the named
                // torso joint. Any other layout skips it, but the pending flag is still cleared.
                if (meshRenderers.Length == 3)
                {
                    SkinnedMeshRenderer mesh = meshRenderers[1];
                    SkinnedMeshRenderer innerMesh = meshRenderers[2];

                    // check another joint stored in the array first as we don't know for sure that it wasn't the weapon mesh first
                    if (mesh.bones.Length != 0 && innerMesh.bones.Length != 0 && mesh.bones[0].name == "Root" && innerMesh.bones[0].name == "Root" 
                        && mesh.bones[1].name == "Torso_C_jnt_NoStrechSquash" && innerMesh.bones[1].name == "Torso_C_jnt_NoStrechSquash")
                    {
                        AnimatorUtility.OptimizeTransformHierarchy(_animator.gameObject, null);
                    }
                }

                _pendingOptimiseHierarchy = false;
            }

            // The ragdoll is snapped to the animated pose once, whether or not optimisation ran.
            _ragdollController.SetRagdollToAnimationPose();
            _doPostFirstUpdateInit = false;
        }
    }

    public void OnManagedLateUpdate_Local(bool isPhysicsEnabled, float currentTime, float deltaTime)
    {
        OnManagedLateUpdate();
        _ragdollController.OnManagedLateUpdate_ServerAndLocal(isPhysicsEnabled, currentTime, deltaTime);
    }

    public void OnManagedLateUpdate_Server(bool isPhysicsEnabled, float currentTime, float deltaTime)
    {
        OnManagedLateUpdate();
        _ragdollController.OnManagedLateUpdate_ServerAndLocal(isPhysicsEnabled, currentTime, deltaTime);
        // Only the server watches for characters stuck in a vactube.
        ServerMonitorPlayerInVactubeAndRespawnIfStuck();
    }

    public void OnManagedLateUpdate_Remote(bool isPhysicsEnabled, float deltaTime)
    {
        OnManagedLateUpdate();
        _ragdollController.OnManagedLateUpdate_Remote(isPhysicsEnabled, deltaTime);
    }

    public void TriggerTeleport()
    {
        OnTeleport?.Invoke(this);
    }

    private void HandlePostTransformAdapted(Vector3 prevPos, Quaternion prevRot, Vector3 newPos, Quaternion newRot)//For ragdoll bodies to stick onto the player they are supposed to
    {
        if (Lod_ReadOnly > LodLevel.High)
        {
            // Don't need to update ragdoll positions at low LOD
            return;
        }

        // For example, a 0.05 unit correction has a squared length of 0.0025 and is ignored, while
        // a 0.2 unit correction gives 0.04 and moves every ragdoll body by the same offset.
        var newPosDiff = newPos - prevPos;

        if (newPosDiff.sqrMagnitude <= RagdollMinDistanceUpdate)
        {
            return;
        }

        _ragdollController.TranslateRigidbodies(newPosDiff);
    }

    public void OnManagedFixedUpdate_Remote(int frameCount, int fixedFrameCount, bool isCaptureMode, float simulationFixedTime, UnityEngine.Vector3 gravityVector)
    {
        // Push velocity is zeroed at the start of each fixed step; collision-stay contacts with
        // the pushing collider rebuild it.
        _pushingVelocity = Vector3.zero;

        // frameCount must advance, so replication runs at most once per rendered frame even over
        // several fixed steps, and in capture mode it skips the ticker.
        if (frameCount > _lastFrameCount && (isCaptureMode || _lateLodTicker.Tick()))
        {
            _lastFrameCount = frameCount;
            
            _netMotorAgentStateReceiver.CharacterReplication(simulationFixedTime);
            _ragdollController.OnManagedFixedUpdate_Remote();
        }

        // Remote ground-check raycast-handling
        if (!_floorCheckOnUpdate && fixedFrameCount % NetworkedClientFloorRaycastFrameDivisions == _floorCheckUpdateFrame)
        {
            _floorCheckOnUpdate = true;
        }

        if (_motorAgent.MarkRemoteInNeedOfFixedUpdate)
        {
            _motorAgent.OnManagedFixedUpdateRemoteSpecialCase();
        }
    }

    public void OnManagedFixedUpdate_Server(bool physicsSimulationDisabled, UnityEngine.Vector3 gravityVector)
    {
        _pushingVelocity = Vector3.zero;

        // Store current state in history
        if (_netStateHistory != null)
        {
            // The snapshot is stored before received tasks, gravity and motor updates change the
            // body.
            MIVAREXNetTransformSnapshot storedState = new MIVAREXNetTransformSnapshot { _netID = _pNetObject.NetID, _timestamp = GameState.SimulationFixedTime, _flags = TransformFlags.None, _transformData = NetObject.GetNetTransform().CurrentTransformData };
            _netStateHistory.StoreState(ref storedState);
        }

        if (_netMotorAgentTaskReceiver != null)
        {
            _netMotorAgentTaskReceiver.ApplyMotorTasks();
        }

        // The debug switch skips gravity entirely, including the fall-speed cap.
        if (!DebugZeroGravity)
        {
            UpdateGravity();
        }

        _motorAgent.OnManagedFixedUpdate_Local();


        RecalculateVelocity();

        _ragdollController.OnManagedFixedUpdate_Server(physicsSimulationDisabled, gravityVector);
    }

    public void OnManagedFixedUpdate_Local(bool physicsSimulationDisabled, UnityEngine.Vector3 gravityVector, float simulationFixedTime)
    {
        _pushingVelocity = Vector3.zero;

        if (!DebugZeroGravity)
        {
            UpdateGravity();
        }

        // While positional authority is bypassed, the local character follows replicated state as
        // a remote one would.
        if (NetObject && NetObject.BypassClientPositionalAuthorityTemporarily)
        {
            _netMotorAgentStateReceiver.CharacterReplication(simulationFixedTime);
        }

        _motorAgent.OnManagedFixedUpdate_Local();

        RecalculateVelocity();

        _ragdollController.OnManagedFixedUpdate_Local(physicsSimulationDisabled, gravityVector);
    }

    private void RecalculateVelocity()
    {
        // Scales the velocity back to data.maxVelocity while keeping its direction; for example, a
        // speed of 25 with a maximum of 20 is multiplied by 0.8.
        var velocityMagSqr = _rigidbody.velocity.sqrMagnitude;
        if (velocityMagSqr > _data.maxVelocity * _data.maxVelocity)
        {
            _rigidbody.velocity *= _data.maxVelocity / Mathf.Sqrt(velocityMagSqr);
        }
    }

    public void OnManagedLateFixedUpdate_LocalOrServer()
    {
        // The platform is followed only while grounded on a rigidbody platform, and the result is
        // remembered for the remote sphere-cast retry in RayCastToFloor.
        if (IsTouchingGround && _stoodOnObjectRigidbody)
        {
            HandleStoodOnMovableObject();
            _stoodOnMovingObjectLastUpdate = true;
        }
        else
        {
            _stoodOnMovingObjectLastUpdate = false;
        }
        //period during sliding (colliding with stairs) where you need to forcibly cast because overshooting the next block
        _performRaycastToFloor = true;
    }

    public void OnManagedLateFixedUpdate_Remote()
    {
        // Remote characters follow platforms only at logical LOD High or finer.
        if (LogicLod <= LodLevel.High && IsTouchingGround && _stoodOnObjectRigidbody)
        {
            HandleStoodOnMovableObject();
            _stoodOnMovingObjectLastUpdate = true;
        }
        else
        {
            _stoodOnMovingObjectLastUpdate = false;
        }
        //period during sliding (colliding with stairs) where you need to forcibly cast because overshooting the next block
        _performRaycastToFloor = true;
    }

    private void AdaptShootPosToCollider(ref Vector3 shootPos)
    {
        // make sure we don't raycast against our collider
        // In order to the the above but not break the character controller
        // (we go through the roof if we cast up into ourselves) we need to move
        // the shoot position to something below our minimum collider height
        float bottomOfColliderY;
        // For example, a transform at y 1.0 with a capsule bottom at 0.5 moves the origin to 0.5,
        // and if the bottom were above the origin it would stay put. The rolling ball always snaps
        // to the ball collider's bottom.
        if (IsRollingBall)
        {
            shootPos.y = _rollingBallCollider.bounds.min.y;
        }
        else
        {
            bottomOfColliderY = _collider.bounds.min.y;
            if (bottomOfColliderY < shootPos.y)
            {
                var centerOfBottomCapsuleHalfDelta = shootPos.y - bottomOfColliderY;
                shootPos.y -= centerOfBottomCapsuleHalfDelta;
            }
        }
    }

    
    private void RayCastToFloor()
    {
        // Runs at most once per arming, so extra managed updates between physics steps reuse the
        // last result.
        if (!_performRaycastToFloor)
            return;

        // Every cast starts from not grounded, no fall buffer and a flat normal, and only a hit
        // can change these.
        _isRayCastTouchingGround = false;
        IsFallBufferActive = false;
        _surfaceNormal = Vector3.up;

        var previousHeightFromGround = FloorMaxTrackedDistance;
        Vector3 shootPos = CalculateFloorRaycastOrigin();

        _hit = default;
        var ray = new Ray(shootPos, Vector3.down);
        bool hasHit = RunFloorRaycast(ray, out _hit);

        _fxController.UpdateLastHit(_hit);

        if (hasHit)
        {
            // Height is measured from the raised origin. For example, an inset of 0.1 and a hit at
            // 0.25 give 0.15, which is grounded with shouldRightCheckDistance 0.2, and inside the
            // fall buffer when below 0.2 plus fallingBufferExtraDistanceCheck.
            previousHeightFromGround = _hit.distance - _data.groundCheckInset;

            if (previousHeightFromGround < _data.shouldRightCheckDistance + _data.fallingBufferExtraDistanceCheck)
            {
                IsFallBufferActive = true;
            }

            // We don't want to count the ground until we're a certain distance away
            // (In our world, the center of the feet)
            if (previousHeightFromGround < _data.shouldRightCheckDistance)
            {
                _surfaceNormal = _hit.normal;
                _lastSurfaceNormal = _surfaceNormal;
                _lastSurfaceCollider = _hit.collider;
                previousHeightFromGround = 0;
                _isRayCastTouchingGround = true;
                // The surface lookup, audio material and platform caching run only when the ray
                // lands on a different transform than before.
                if (_hit.transform != _stoodOnObjectTransform)
                {
                    _stoodOnObjectTransform = _hit.transform;
                    HandleNewObjectStoodOn();
                }
            }
            else if(IsSlidingOrRolling() && (previousHeightFromGround < _data.shouldRightCheckDistanceSlide))
            {
                // While sliding or rolling, the longer shouldRightCheckDistanceSlide reach lets a
                // surface with a physics material set the modifier before the character counts as
                // grounded. Only modifiers that support sliding apply, and the ragdoll is told to
                // ignore them.
                if (_lastSlideDistanceCheckTransform != _hit.transform && _hit.collider.sharedMaterial != null)
                {
                    _lastSlideDistanceCheckTransform = _hit.transform;

                    var surfaceModifier = Singleton<PhysicsManager>.Instance.GetSurfaceModifier(_hit.collider.sharedMaterial);
                    if (surfaceModifier != null && surfaceModifier.SupportSliding)
                    {
                        _ragdollController.IgnoreSurfaceModifier(surfaceModifier);

                        CurrentSurfaceModifier = surfaceModifier;
                        LastStoodOnSurfaceModifier = surfaceModifier;
                    }
                }
            }
        }

        _previousFloorHeight = previousHeightFromGround;

        //this is for standing on an angled collision
        if (!_isRayCastTouchingGround && _hasCollidedAtBottomSinceLastUpdate && _rigidbody.velocity.y <= MaxVerticalSpeedToConsiderStandingOnCollision)
        {
            // The bottom-contact flag comes from OnCollisionStayCallback and counts only when
            // vertical speed is at most 0.1, so rising past a ledge does not count as standing.
            _isRayCastTouchingGround = true;
        }

        //ground raycast hit logic
        if (_isRayCastTouchingGround)
        {
            TimeOnGround += Time.fixedDeltaTime;
            TimeSinceGrounded = 0;
            // The forced sphere cast stays on while grounded on a moving object, for up to
            // ForceSphereCastMaxCount casts; leaving the object or using up the count resets it.
            if (IsRemoteCharacterOnClient && _forceRemoteSphereCast)
            {
                if (_remoteSphereCastCounter > 0 && StoodOnMoveableObject)
                {
                    _remoteSphereCastCounter--;
                }
                else
                {
                    ResetForceSphereCast();
                }
            }
        }
        else
        {
            // The nested call uses a 0.15 radius sphere cast over EdgeMaxSphereDistance and cannot
            // recurse again, because the flag is now set. The rest of this outer call copies its
            // grounded result. If the sphere also misses, the nested call only resets the forced
            // mode, so HandleNotStoodOnGround waits for a later cast.
            if (IsRemoteCharacterOnClient && _stoodOnMovingObjectLastUpdate && !_forceRemoteSphereCast)
            {
                // we were standing on a moving object before our raycast, cast again with sphere (for bigger surface detection) to ensure that we're still on this object,
                // beacuse if we're a bit out over the side of the platform the first cast is going to have false-positived (heh)
                _forceRemoteSphereCast = true;
                RayCastToFloor();
            }
            else if(_forceRemoteSphereCast)
            {
                // A forced sphere cast that misses drops back to single raycasts without running
                // the leave-ground handling.
                ResetForceSphereCast();
            }
            else
            {
                // Only a plain miss clears the ground time and releases the surface and platform.
                TimeOnGround = 0;
                HandleNotStoodOnGround();
            }
        }

        IsTouchingGround = _isRayCastTouchingGround;

        // Any not-grounded result clears the landing flag; the next collision callback sets it
        // again.
        if(!IsTouchingGround)
        {
            _hasCollidedWithGroundSinceLanding = false;
        }

        if (IsCarrying)
        {
            // A second ray from data.carryGroundCheckOffset, in character space, feeds the carry
            // incline. The previous carry normal is kept when that ray misses or the body is not
            // within grounding height.
            ray.origin = CachedTransform.TransformPoint(_data.carryGroundCheckOffset);
            hasHit = Physics.Raycast(ray, out _carryHit, FloorMaxTrackedDistance, _data.groundCheckLayers.layerMask, QueryTriggerInteraction.Ignore);
            if (hasHit)
            {
                if(previousHeightFromGround < _data.shouldRightCheckDistance)
                {
                    _carrySurfaceNormal = _carryHit.normal;
                }
            }
        }

        // Both per-step flags are cleared, so the next cast needs fresh collision contacts and a
        // fresh arming.
        _hasCollidedAtBottomSinceLastUpdate = false;
        _performRaycastToFloor = false;
    }


    /// <summary>
    /// Calculate the vertical offset at which the ground check ray cast starts
    /// </summary>
    private Vector3 CalculateFloorRaycastOrigin()
    {
        // The offset shifts the transform position first, then the origin drops to the collider
        // bottom and rises by groundCheckInset; for example, a bottom at 0.5 and an inset of 0.1
        // give an origin at 0.6.
        Vector3 shootPos = CachedTransform.position;
        shootPos += _raycastToFloorOffset;
        AdaptShootPosToCollider(ref shootPos);
        shootPos.y += _data.groundCheckInset;
        return shootPos;
    }

    /// <summary>
    /// Adjust the ground flooring raytrace to be a SphereCast when on networked client and prediction is required 
    /// </summary>
    private bool RunFloorRaycast(Ray ray, out RaycastHit hit)
    {
        // The server and the local client choose between a single ray and a sphere cast from
        // global settings. A remote client character uses a single ray unless the forced sphere
        // cast is on, which also shortens the range to EdgeMaxSphereDistance.
        bool hasHit = false;
        bool forceSingleRaycast = false;
        if(GameState.IsGameServer)
        {
            forceSingleRaycast = CMSGlobalSettings.GroundCheckSingularRaycastServer;
        }
        else if(IsRemoteCharacterOnClient)
        {
            forceSingleRaycast = !_forceRemoteSphereCast;
        }
        else
        {
            forceSingleRaycast = CMSGlobalSettings.GroundCheckSingularRaycastLocalClient;
        }

        if (forceSingleRaycast)
        {
            hasHit = Physics.Raycast(ray, out hit, FloorMaxTrackedDistance, _data.groundCheckLayers.layerMask, QueryTriggerInteraction.Ignore);
        }
        else
        {
            hasHit = Physics.SphereCast(ray, GroundCheckSphereCastRadius, out hit, (_forceRemoteSphereCast ? EdgeMaxSphereDistance : FloorMaxTrackedDistance), _data.groundCheckLayers.layerMask, QueryTriggerInteraction.Ignore);
        }

        return hasHit;
    }

    public bool CalculatePredictedTimeUntilLanding(float maxPredictionTimeSeconds, int maxNumRaycastSubdivisions, out float predictedTimeUntilLanding)
    {
        var velocity = _rigidbody.velocity;
        predictedTimeUntilLanding = 0.0f;

        // Already grounded and not rising faster than 0.1 counts as landed at time zero.
        if(IsTouchingGround && velocity.y <= MaxVerticalSpeedToConsiderStandingOnCollision)
        {
            // Already touching the ground
            return true;
        }

        // Mantling and swinging give no prediction at all.
        if (IsMantling || SwingMotorFunction.IsActive)
        {
            return false;
        }

        // A non-positive horizon just reports the current grounded state.
        if (maxPredictionTimeSeconds <= 0.0f)
        {
            return IsTouchingGround;
        }

        var startingGroundCheckPos = CalculateFloorRaycastOrigin();
        var previousGroundCheckPos = startingGroundCheckPos;
        // Simulates ballistic motion over maxNumRaycastSubdivisions equal steps, adding scaled
        // gravity and capping fall speed at -maxGravityVelocity. For example, 1 s over 10 steps
        // gives 0.1 s per step. With zero subdivisions the loop does not run and the result is
        // false.
        var timeStep = maxPredictionTimeSeconds / maxNumRaycastSubdivisions;
        var gravityStep = Physics.gravity * (GravityModifier * timeStep);
        var terminalVelocity = -_data.maxGravityVelocity;

        // A hit counts as a landing when its normal's y exceeds cos(maxSlopeIncline); 45 degrees
        // gives a threshold of about 0.707.
        var landingNormalMinCosAngle = Mathf.Cos(_data.maxSlopeIncline * Mathf.Deg2Rad);

        for (int i=0; i<maxNumRaycastSubdivisions; ++i)
        {
            velocity += gravityStep;
            velocity.y = Mathf.Max(velocity.y, terminalVelocity);
            startingGroundCheckPos += velocity * timeStep;

            if (velocity.y <= MaxVerticalSpeedToConsiderStandingOnCollision)
            {
                // Casts from the previous step's origin toward this step's origin lowered by
                // shouldRightCheckDistance, reaching where the feet would count as grounded. Steps
                // still rising faster than 0.1 skip the cast.
                var predictedFlooring = startingGroundCheckPos - previousGroundCheckPos - new Vector3(0.0f, _data.shouldRightCheckDistance, 0.0f);
                float rayMagnitude = predictedFlooring.magnitude;

                var predictedFloorCheckRay = new Ray(previousGroundCheckPos, predictedFlooring);
                bool hasHit = Physics.Raycast(predictedFloorCheckRay, out var predictedFloorCheckHit, rayMagnitude, _data.groundCheckLayers.layerMask, QueryTriggerInteraction.Ignore);

                if (hasHit)
                {
                    if (predictedFloorCheckHit.normal.y > landingNormalMinCosAngle)
                    {
                        // The time is the whole steps already passed plus the fraction of this
                        // step's ray before the hit. With 0.1 s steps, a hit halfway along the ray
                        // on step index 3 gives 0.3 + 0.05 = 0.35 s.
                        var timeIncrementThusfar = timeStep * i;
                        var residualFlooringAsRatio = predictedFloorCheckHit.distance / rayMagnitude;
                        predictedTimeUntilLanding = timeIncrementThusfar + residualFlooringAsRatio * timeStep;
                        return true;
                    }
                    //on a slope/wall - fizzle out the velocity so we don't drop through surfaces
                    else
                    {
                        // Horizontal motion is cancelled on steep hits, and the simulation keeps
                        // falling straight down from there.
                        velocity.x = 0;
                        velocity.z = 0;
                    }
                }
            }
            previousGroundCheckPos = startingGroundCheckPos;
        }
        return false;
    }

    private bool IsSlidingOrRolling()
    {
        // Each movement counts only when its feature toggle is on.
        return (IsSliding && CMSGlobalSettings.EnableCharacterDiveSlide) || (IsRollingBall && CMSGlobalSettings.EnableCharacterRollingBall);
    }

    private void ResetForceSphereCast()
    {
        _remoteSphereCastCounter = ForceSphereCastMaxCount;
        _forceRemoteSphereCast = false;
    }

    internal bool LinecastToCheckColliders(Vector3 from, Vector3 to)
    {
        // Both ends are raised by groundCheckInset so floor contact under the feet is not counted
        // as a blocking collider.
        from.y += _data.groundCheckInset;
        to.y += _data.groundCheckInset;
        return Physics.Linecast(from, to, _data.groundCheckLayers.layerMask, QueryTriggerInteraction.Ignore);
    }
    private void HandleNotStoodOnGround()
    {
        // A stood-on transform change resets the surface to the default, and a rigidbody platform
        // hands over its velocity through LeaveMoveableObject.
        TimeSinceGrounded += Time.fixedDeltaTime;

        if(_stoodOnObjectTransform != null)
        {
            _stoodOnObjectTransform = null;
            CurrentSurfaceModifier = DefaultSurfaceModifier;
        }

        if(_lastSlideDistanceCheckTransform != null)
        {
            _lastSlideDistanceCheckTransform = null;
        }

        if (StoodOnMoveableObject)
        {
            LeaveMoveableObject();
        }
    }

    private void LeaveMoveableObject()
    {
        // Adds the platform's velocity at the character to the rigidbody, so leaving a moving
        // platform keeps its momentum, then forgets the rigidbody so StoodOnMoveableObject turns
        // false.
        var platformVelocity = CalculateMovingObjectInheritedVelocity();

        //HACK! MIVAREX-14243 - if the platform is falling downwards dont inherit same downwards velocity
        //This is a bit hacky but best solution for now to get good feel without refetching ground as player is going to be predicted airbourne at this point
        if(_stoodOnObjectRigidbody.velocity.y < 0)
        {
            //We are dropping ignore the y velocity
            platformVelocity.y = 0;
        }
        _rigidbody.velocity += platformVelocity;

        _stoodOnObjectRigidbody = null;
    }

    private Vector3 CalculateMovingObjectInheritedVelocity()
    {
        // Zero when not on a rigidbody platform. Otherwise the platform's linear velocity plus
        // whatever GetDerivedLinearVelocity derives from its angular velocity at the character's
        // position.
        if (!StoodOnMoveableObject)
        {
            return Vector3.zero;
        }

        var platformAngularVelocity = _stoodOnObjectRigidbody.angularVelocity;
        var platformLinearVelocity = _stoodOnObjectRigidbody.velocity;
        Vector3 platformAngularLinearVelocity = platformLinearVelocity;
        Vector3 platformPosition = _stoodOnObjectRigidbody.position;

        platformAngularLinearVelocity += Vector3ExtensionClass.GetDerivedLinearVelocity(_rigidbody.position, platformPosition, platformAngularVelocity);
        return platformAngularLinearVelocity;
    }

    private void HandleNewObjectStoodOn()
    {
        // The surface modifier comes from the hit collider's shared physics material, and the
        // landing times are taken from both clocks.
        CurrentSurfaceModifier = Singleton<PhysicsManager>.Instance.GetSurfaceModifier(_hit.collider.sharedMaterial);
        LastStoodOnSurfaceModifier = CurrentSurfaceModifier; 
        _stoodOnObjectRealTimestamp = Time.realtimeSinceStartup;
        _stoodOnObjectTimestamp = Time.time;

        //Audio properties
        ObjectAudio hitObjectAudio; 
        // An ObjectAudio component on the hit object sets the footstep material; otherwise the
        // surface modifier's default is used.
        if(_hit.collider.gameObject.TryGetComponent<ObjectAudio>(out hitObjectAudio))
        {
            _fxController.CurrentSurfaceAudioMaterialType = hitObjectAudio.AudioMaterialType;
        }
        else
        {
            _fxController.CurrentSurfaceAudioMaterialType = CurrentSurfaceModifier.DefaultAudioMaterial;
        }

        // Only non-static objects with a rigidbody are followed. Their local pose is cached now,
        // and the character's velocity at landing is kept for StoodOnRigidbodyHitVelocity.
        if (!_hit.transform.gameObject.isStatic && _hit.rigidbody)
        {
            _stoodOnObjectRigidbody = _hit.rigidbody;
            _stoodOnObjectRigidbodyHitVelocity = _rigidbody.velocity;
            _stoodOnObjectRigidbodyTimestamp = Time.realtimeSinceStartup;
            CachePlatformLocalPositionAndRotation();
        }
        else
        {
            _stoodOnObjectRigidbody = null;
        }
    }

    private void HandleStoodOnMovableObject()
    {
        Vector3 newWorldPositionOnPlatform = _stoodOnObjectTransform.TransformPoint(_stoodOnLocalPosition);
        Quaternion newWorldRotationOnPlatform = _stoodOnObjectTransform.rotation * _stoodOnLocalRotation;

        // For the local character, if the path from the last synced position to the
        // platform-carried one crosses ground geometry, the pose is only re-cached and the body is
        // not moved.
        if (_isControlledLocally && LinecastToCheckColliders(_lastWorldPosOnMovablePlatform, newWorldPositionOnPlatform))
        {
            CachePlatformLocalPositionAndRotation();
        }
        else
        {
            Vector3 localPlatformPositionDelta = newWorldPositionOnPlatform - _lastWorldPosOnMovablePlatform;
            Quaternion localPlatformRotation = Quaternion.Inverse(_lastWorldRotOnMovablePlatform) * newWorldRotationOnPlatform;

            // If within capacity and network delay remove y direction, or server - server does not need to worry about client prediction
            if (GameState.IsGameServer || localPlatformPositionDelta.y > 0)
            {
                // Upward platform motion is always left out of the MovePosition delta, and on the
                // server the vertical part is dropped in both directions.
                localPlatformPositionDelta.y = 0;
            }

            Vector3 newWorldPosition = _rigidbody.position + localPlatformPositionDelta;
            _rigidbody.MovePosition(newWorldPosition);

            // Only the platform's yaw change is added to the desired rotation, so tilting
            // platforms do not tip the character.
            Quaternion newWorldRotation = DesiredRotation * Quaternion.Euler(0, localPlatformRotation.eulerAngles.y, 0);

            SetDesiredRotation(newWorldRotation);

            CachePlatformLocalPositionAndRotation();
        }
    }

    private void CachePlatformLocalPositionAndRotation()
    {
        // Both world and platform-local poses are taken from the rigidbody, not the transform, to
        // match what MovePosition changes.
        _lastWorldPosOnMovablePlatform = _rigidbody.position;
        _stoodOnLocalPosition = _stoodOnObjectTransform.InverseTransformPoint(_lastWorldPosOnMovablePlatform);

        _lastWorldRotOnMovablePlatform = _rigidbody.rotation;
        _stoodOnLocalRotation = Quaternion.Inverse(_stoodOnObjectTransform.rotation) * _lastWorldRotOnMovablePlatform;
    }

    private void UpdateGravity()
    {
        // Nothing is applied when physics is stepped manually or ApplyGravity is off.
        if (Physics.autoSimulation && ApplyGravity)
        {
            var gravityGroundVector = GetGravityGroundVector();

            if (!IsTouchingGround)
            {
                // make sure we're not going too fast when falling
                var currentVelocity = _rigidbody.velocity;
                // remember it's downward, so <=
                if (currentVelocity.y <= -_data.maxGravityVelocity)
                {
                    // Airborne fall speed is clamped and no gravity is added that step; for
                    // example, with a maximum of 30, a vertical speed of -32 becomes -30.
                    _rigidbody.velocity = new Vector3(currentVelocity.x, -_data.maxGravityVelocity, currentVelocity.z);
                    return;
                }
            }
            // add the force!
            _rigidbody.AddForceMT(gravityGroundVector * GravityModifier, ForceMode.Acceleration);
        }
    }

    private Vector3 GetGravityGroundVector()
    {
        var baseGravityVector = Physics.gravity;

        if (!IsTouchingGround || !PreventSlopeSliding)
        {
            return baseGravityVector;
        }

        // The incline comes from the normal's y; for example, 0.866 gives 30 degrees. Flat ground
        // and slopes steeper than MaxSlopeIncline keep plain gravity.
        var incline = Mathf.Acos(_surfaceNormal.y) * Mathf.Rad2Deg;

        if (incline > 0 && incline <= MaxSlopeIncline)
        {
            // Gravity is aimed against a blend of the surface normal and world up. A
            // SlopeGravityProportion of 0 pushes straight into the slope with no downhill part,
            // and 1 restores plain downward gravity.
            var vectorReplacementNormal = Vector3.Slerp(_surfaceNormal, Vector3.up, CurrentSurfaceModifier.SlopeGravityProportion);
            var gravityGroundedVariant = vectorReplacementNormal * baseGravityVector.y;
            
            return gravityGroundedVariant;
        }

        return baseGravityVector;
    }

    public void SetGravityModifier(float gravityModifier)
    {
        // Not cumulative: each call replaces the previous factor; for example, a gravity scale of
        // 2 and a modifier of 0.5 give 1.
        GravityModifier = _data.gravityScale * gravityModifier;
    }

    public void ResetGravityModifier()
    {
        GravityModifier = _data.gravityScale;
    }

    public void OverrideRaycastToFloorOffset(Vector3 offset)
    {
        _raycastToFloorOffset = offset;
    }

    public void ClearRaycastToFloorOffset()
    {
        _raycastToFloorOffset = Vector3.zero;
    }

    public void InitiateUnpinnedRagdollTaskLocalPlayerOnly()
    {
        // Asserts outside local control but still sets the ragdoll request.
        GDbg.assert(IsControlledLocally, "Trying to initiate ragdoll task outside of local authority!", this);

        RagdollMotorTask.isRequested = true;
        RagdollMotorTask.DesiredState = MotorTaskRagdoll.State.Unpinned;
    }

    bool _isCollisionModeCCDOverrideOn = false;

    public void OverrideCollisionModeForLocalPlayer(bool state)
    {
        // true turns off collision detection on both ragdoll arm bodies, and false turns it back
        // on; repeats are ignored.
        if (_isCollisionModeCCDOverrideOn == state) return;

        _isCollisionModeCCDOverrideOn = state;
        var collisionEnabled = !_isCollisionModeCCDOverrideOn;
        var leftArm = _ragdollController.GetJoint(RagdollJoint.ID.ArmLeft);
        leftArm.RigidBody.detectCollisions = collisionEnabled;
        var rightArm = _ragdollController.GetJoint(RagdollJoint.ID.ArmRight);
        rightArm.RigidBody.detectCollisions = collisionEnabled;
    }

    public void RegisterVelocityInheritance(Vector3 inheritedVelocity)
    {
        // These accumulate, so each registration must be matched by a deregistration with the same
        // vector to return to zero.
        _inheritedVelocityForReplication += inheritedVelocity;
    }

    public void RegisterInheritedJumpVelocity(Vector3 inheritedVelocity)
    {
        _inheritedJumpVelocity += inheritedVelocity;
    }

    public void DeregisterVelocityInheritance(Vector3 inheritedVelocity)
    {
        _inheritedVelocityForReplication -= inheritedVelocity;
    }

    public void DeregisterInheritedJumpVelocity(Vector3 inheritedVelocity)
    {
        _inheritedJumpVelocity -= inheritedVelocity;
    }

    private void CalculateAnimationVelocity()
    {
        // The animated velocity is flattened onto the ground plane and expressed in character
        // space, then divided by normalMaxSpeed. For example, 4.5 forward at a normal speed of 9
        // gives 0.5.
        var surfaceProjectedVelocity = Vector3.ProjectOnPlane(AnimatedPlayerVelocity, _surfaceNormal);
        var localSurfaceProjectedVelocity = CachedTransform.InverseTransformDirection(surfaceProjectedVelocity);

        AnimationVelocityForward = localSurfaceProjectedVelocity.z / _data.normalMaxSpeed;
        AnimationVelocitySideways = localSurfaceProjectedVelocity.x / _data.normalMaxSpeed;
    }

    private void InferAnimationState(float timeStep)
    {
        // these are in metres per second
        var maxMultipliedSpeed = (2 * _movementMotorFunction.MaxSpeed);
        _animator.SetFloat(zVelParam, Mathf.Min(AnimationVelocityForward * 2f, maxMultipliedSpeed), _velocityAnimationDampening, timeStep);
        _animator.SetFloat(xVelParam, AnimationVelocitySideways * 2f, _velocityAnimationDampening, timeStep);
        var carrying = IsCarrying;

        // referring to the running on inclines animations
        _currentIncline = 0f;
        // A normal with y below 1 means a tilted surface; the degrees from
        // GetAngleForSurfaceNormal are divided by maxSlopeInclineForAnim. For example, 30 degrees
        // over 45 gives about 0.67, and carrying lowers the upper clamp.
        if (_surfaceNormal.y < 1)
        {
            _currentIncline = GetAngleForSurfaceNormal(_surfaceNormal);
            _currentIncline /= _data.maxSlopeInclineForAnim;
            // Clamping back, because we only want to know if "downhill" or "uphill"
            // and not functionally multiply the animation by this "speed"
            _currentIncline = Mathf.Clamp(_currentIncline, DefaultMinIncline, carrying ? _data.carryMaxLeaningFwdAnimOnInclines : DefaultMaxIncline);
        }

        _currentCarryIncline = 0f;
        // The carry incline uses the second floor ray's normal and is reset to zero whenever the
        // character is not carrying.
        if (carrying && _carrySurfaceNormal.y < 1)
        {
            _currentCarryIncline = GetAngleForSurfaceNormal(_carrySurfaceNormal);
            _currentCarryIncline /= _data.carryMaxSlopeInclineForAnim;
            _currentCarryIncline = Mathf.Clamp(_currentCarryIncline, DefaultMinIncline, DefaultMaxIncline);
        }


        // Incline parameters use the local damping on every role, unlike the velocity parameters.
        _animator.SetFloat(slopeAngleParam, _currentIncline, LocalVelocityAnimationDampening, timeStep);
        _animator.SetFloat(carryInclineParam, _currentCarryIncline, LocalVelocityAnimationDampening, timeStep);
        _animator.SetBool(groundedParam, IsTouchingGround);
        _animator.SetBool(withinFallBuffer, IsFallBufferActive);

        // if you are not touching the ground, your yVelocity animation is the velocity
        if (IsTouchingGround)
        {
            // Grounded characters report zero vertical speed, and AirOnlyYVelocity keeps the last
            // airborne value.
            _animator.SetFloat(yVelParam, 0);
        }
        else
        {
            var yVel = _rigidbody.velocity.y;
            _animator.SetFloat(yVelParam, yVel);
            
            _animator.SetFloat(airOnlyYVelParam, yVel);
        }
    }

    private float GetAngleForSurfaceNormal(Vector3 surfaceNormal)
    {
        // 0 on flat ground with a level forward. When the ground rises 30 degrees ahead, the
        // normal sits 120 degrees from forward, giving 30, and downhill gives negative values.
        return -1 * (90 - Vector3.Angle(surfaceNormal, CachedTransform.forward));
    }

    public void ApplyInstantVelocityBoost(float velocityBoost)
    {
        // Only the locally controlled character applies boosts; other calls are ignored.
        if (!_isControlledLocally)
            return;

        _movementMotorFunction.ApplyInstantVelocityBoost(velocityBoost);
    }

    public void IgnoreCollisions(Collider collider, bool shouldIgnore)
    {
        // Collisions are ignored for both the main collider and every ragdoll collider.
        Physics.IgnoreCollision(collider, _collider, shouldIgnore);
        _ragdollController.IgnoreCollision(collider, shouldIgnore);
    }

    public void SetVelocity(Vector3 velocity, Vector3 contact, GameObject exertingObject, bool shouldRagdoll = false)
    {
        // The event momentum is the velocity times the ragdoll's total mass; for example, 4 m/s on
        // 5 units of mass reports a magnitude of 20.
        _ragdollController.SetDesiredVelocity(velocity);
        ApplyExternalForceEffects(velocity.normalized, velocity * _ragdollController.TotalRBMass, contact, exertingObject, shouldRagdoll);
    }

    public void SetVelocityWithImpulse(Vector3 impulse, Vector3 contact, GameObject exertingObject, bool shouldRagdoll)
    {
        // Converts the impulse to a velocity by dividing by the total ragdoll mass; for example,
        // 100 along x on 5 units of mass gives 20 along x.
        var magnitude = impulse.magnitude / _ragdollController.TotalRBMass;
        var normalized = impulse.normalized;

        var setImpluse = normalized * magnitude;
        _ragdollController.SetDesiredVelocity(setImpluse);

        ApplyExternalForceEffects(normalized, impulse, contact, exertingObject, shouldRagdoll);
    }

    public void ApplyExternalForce(Vector3 contactNormal, Vector3 impactForce, Vector3 contact, GameObject exertingObject, bool shouldRagdoll = false, ForceMode forceMode = ForceMode.Force, bool affectAtUnpinned = false)
    {
        // The force goes on the main rigidbody, and the events and audio follow through
        // ApplyExternalForceEffects.
        _rigidbody.AddForceMT(impactForce, forceMode);
        ApplyExternalForceEffects(contactNormal, impactForce, contact, exertingObject, shouldRagdoll, affectAtUnpinned);
    }

    public void ApplyExternalForceEffects(Vector3 contactNormal, Vector3 impactForce, Vector3 contact, GameObject exertingObject, bool shouldRagdoll = false, bool affectAtUnpinned = false)
    {
        var magnitude = impactForce.magnitude;
        OnImpact?.Invoke(magnitude, _pNetObject == null ? null : _pNetObject.NetID, false, shouldRagdoll, true);
        NotifyExternalForceApplied();

        // Runs when not stunned, or when stunned but not unpinned with affectAtUnpinned set. Only
        // the locally controlled character starts its own ragdoll here.
        if (!IsStunned || ((RagdollMotorTask.DesiredState != MotorTaskRagdoll.State.Unpinned) & affectAtUnpinned))
        {
            if (IsControlledLocally & shouldRagdoll)
            {
                // account for host being in a bad connection state and we drop a predicted stun state
                // this stops the client from stealing control back and feeling buggy
                InitiateUnpinnedRagdollTaskLocalPlayerOnly();
            }

            _fxController.HandleObjectCollisionAudio(exertingObject, contactNormal, 0, contact);
        }

        // The VFX impact event is raised even while stunned, marked as a stun when ragdolling is
        // requested.
        CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxImpactEvent(exertingObject, magnitude, Vector3.zero, impactForce.normalized, contact, null, shouldRagdoll ? VfxImpactEvent.ImpactType.Stun : VfxImpactEvent.ImpactType.Normal));
    }

    public void NotifyExternalForceApplied()
    {
        OnExternalForceApplied?.Invoke(_rigidbody.velocity);
    }

    // Returns true when something has been handled and we need to stop this collision callback
    private bool DetectAndHandleBounceSurface(Collision collision)
    {
        // Bounce surfaces are looked up by collider in the physics manager and take over the whole
        // collision response.
        if (Singleton<PhysicsManager>.Instance.TryGetBounceSurface(collision.collider, out var bounceSurface))
        {
            bounceSurface.HandlePlayerCollision(collision, this);
            return true;
        }

        return false;
    }

    public void AddMassToPlayer(FG.Common.Character.MotorSystem.MotorFunctionState requester, float overrideMass)
    {
        // A second addition from the same state is refused with a warning, and the first value is
        // kept.
        if(!_massAdditions.ContainsKey(requester))
        {
            _massAdditions.Add(requester, overrideMass);
            RecalculatePlayerMass();
        }
        else
        {
            GDbg.DebugLogWarning($"[{nameof(FallGuysCharacterController)}][AddMassToPlayer] State {requester.ShortName} is already overriding the mass of the player.");
        }
    }

    public void RemoveMassOverrideFromPlayer(FG.Common.Character.MotorSystem.MotorFunctionState requester)
    {
        // Recalculates even when the state had no entry, which leaves the mass unchanged.
        _massAdditions.Remove(requester);
        RecalculatePlayerMass();
    }

    private void RecalculatePlayerMass()
    {
        // Sums every active addition onto the base mass; for example, a base of 1 with additions
        // of 0.5 and 2 gives 3.5.
        var newMass = _initialPlayerMass;
        foreach(var addition in _massAdditions)
        {
            newMass += addition.Value;
        }

        _rigidbody.mass = newMass;
    }

    private void OnCollisionEnter(Collision collision)
    {
        _hasCollidedWithGroundSinceLanding = true;

        // Skipped before Initialize, and for ignored colliders.
        if (!_isInitialized || ShouldIgnoreCollision(collision))
            return;

        _lastCollisionTimestamp = Time.realtimeSinceStartup;

        // For the local player, touching another player only runs the bump check and, when
        // enabled, flags the other character's net object; no impact is reported.
        if(IsLocalPlayer && GameState.IsPlayerCollider(collision.collider, out FallGuysCharacterController character))
        {
            _ragdollController.CheckForPlayerBump(collision.collider, character);

            if(CMSGlobalSettings.RemoteInteractionSteeringEnabled)
            {
                // Let the remote player know they're being interacted with by the localplayer
                character.NetObject.ConsiderLocalPlayerInteraction = true;
            }
            return;
        }

        // The impact strength is computed before the bounce check so bounce surfaces can still
        // drive the landing or impact VFX.
        var impactStrength = _ragdollController.CalculateImpactStrength(collision, collision.gameObject, _rigidbody.mass, out var isGettingPushed);
        
        if (DetectAndHandleBounceSurface(collision))
        {
            if (IsLocalPlayer)
            {
                HandleVfxCollision(collision, impactStrength, false, false);
            }

            return;
        }

        _ragdollController.OnCharacterCollision(collision);

        // Only a positive impact raises OnImpact, plus audio and VFX when not stunned; a push
        // without impact still raises OnCollision.
        if (impactStrength > 0)
        {
            var landed = WasCollisionLandingFromJump(collision);
            var checkStunThresholds = RagdollMotorFunction.CheckStunThresholds();
            var checkPinThreshold = RagdollMotorFunction.CheckPinThresholdToReact();
            var shouldApplyForce = collision.collider.gameObject.layer == ForceThawLayer;

            OnImpact?.Invoke(impactStrength, _pNetObject == null ? null : _pNetObject.NetID, landed, checkStunThresholds || checkPinThreshold, shouldApplyForce);
            OnCollision?.Invoke(collision);

            if (!IsStunned)
            {
                var surfaceObject = collision.collider.gameObject;
                var contact = collision.GetContact(0);
                var contactNormal = contact.normal;
                _fxController.HandleObjectCollisionAudio(surfaceObject, contactNormal, impactStrength, contact.point);
                HandleVfxCollision(collision, impactStrength, checkStunThresholds, landed);
            }
        }
        else if (isGettingPushed)
        {
            OnCollision?.Invoke(collision);
        }

        // Remote characters on a client stop here and never start push tracking.
        if (IsRemoteCharacterOnClient)
        {
            return;
        }

        // Kinematic bodies become the pushing collider; their first contact point is the starting
        // reference for the collision-stay drift.
        if(collision.rigidbody != null && collision.rigidbody.isKinematic)
        {
            _pushingPosition = collision.GetContact(0).point;
            _pushingCollider = collision.collider;
        }
    }

    private void OnCollisionStayCallback(Collision collision)
    {
        _hasCollidedWithGroundSinceLanding = true;

        if (ShouldIgnoreCollision(collision))
        {
            return;
        }

        _lastCollisionTimestamp = Time.realtimeSinceStartup;

        // The bottom-contact flag feeds the angled-collision fallback in the next floor cast.
        if (collision.GetContact(0).point.y < CachedTransform.position.y + CollidingAtBottomYOffset)
        {
            _hasCollidedAtBottomSinceLastUpdate = true;
        }

        if (collision.collider == _pushingCollider)
        {
            var newPushingPosition = collision.GetContact(0).point;
            var diff = newPushingPosition - _pushingPosition;
            // The push velocity is the contact point's movement over one fixed step; for example,
            // 0.02 units over 0.02 s gives 1 unit per second.
            _pushingVelocity = diff / Time.fixedDeltaTime;
            _pushingPosition = newPushingPosition;
        }
    }

    private void OnCollisionExitCallback(Collision collision)
    {
        // The remote-player flag is cleared before the ignore check, so it is released even for
        // ignored colliders.
        if (IsLocalPlayer && CMSGlobalSettings.RemoteInteractionSteeringEnabled && GameState.IsPlayerCollider(collision.collider, out FallGuysCharacterController character))
        {
            // Let the remote player know they're being interacted with by the localplayer
            character.NetObject.ConsiderLocalPlayerInteraction = false;
        }

        if (ShouldIgnoreCollision(collision))
        {
            return;
        }

        // Leaving the pushing collider zeroes all push tracking.
        if (collision.collider == _pushingCollider)
        {
            _pushingCollider = null;
            _pushingVelocity = Vector3.zero;
            _pushingPosition = Vector3.zero;
        }
    }

    private bool ShouldIgnoreCollision(Collision collision)
    {
        // Ignored when the rigidbody is missing, the component is disabled, or the collider is
        // tagged IgnoreOnCollision.
        return _rigidbody == null || !enabled || collision.collider.CompareTag("IgnoreOnCollision");
    }

    private void ApplyPushingVelocity()
    {
        var currentVelocity = _rigidbody.velocity;
        var pushingSqrMag = _pushingVelocity.sqrMagnitude;
        var prod = Vector3.Dot(currentVelocity, _pushingVelocity) / pushingSqrMag;

        if (prod < 1)
        {
            _rigidbody.velocity = currentVelocity + ((1 - prod) * _pushingVelocity);
        }
    }

    public void HandleVfxCollision(Collision collision, float impactStrength, bool willStun, bool landed)
    {
        var incomingCollider = collision.collider;
        var surfaceModifier = Singleton<PhysicsManager>.Instance.GetSurfaceModifier(incomingCollider.sharedMaterial);
        // A landing that will not stun raises a land event; anything else raises an impact event
        // with the surface modifier.
        if (!willStun && landed)
        {
            CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxLandEvent(collision, surfaceModifier, collision.GetContact(0).normal));
        }
        else
        {
            CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxImpactEvent(collision.gameObject, impactStrength, collision.relativeVelocity, collision.GetContact(0).normal, collision.GetContact(0).point, incomingCollider, willStun ? VfxImpactEvent.ImpactType.Stun : VfxImpactEvent.ImpactType.Normal, surfaceModifier));
        }
    }

    private bool WasCollisionLandingFromJump(Collision collision)
    {
        //the multiple normals issue means we can't access the "surface normal" even though the players' transform.up is correct
        var angle = Vector3.Angle(collision.GetContact(0).normal, Vector3.up);
        // For example, with MaxSlopeIncline at 45, a contact normal 30 degrees off up counts as a
        // landing while a 60 degree contact does not; only the first contact point is checked.
        var landed = angle < MaxSlopeIncline;

        return landed;
    }

    private void _handleClientUnspawnNetObject(MIVAREXNetObject pNetObject)
    {
        // A net object despawning on the client is passed to the grab controller so it can let go
        // of it.
        _grabController.HandleObjectBeingDestroyed(pNetObject.CachedGameObject);
    }

    public void HandleObjectBeingDestroyed(GameObject dyingGameObject)
    {
        _grabController.HandleObjectBeingDestroyed(dyingGameObject);
    }

    public Collider GetObjectPlayerColliders(Collider originalCollider, bool shouldAdaptCarryColliderShape)
    {
        // Without shape adaptation, the default collider is used. Sphere, capsule and box
        // colliders map to matching shapes, and any other collider type throws
        // NotImplementedException.
        if(!shouldAdaptCarryColliderShape)
            return _defaultNonCopyCarryObjectCollider;

        if (originalCollider is SphereCollider)
        {
            return _sphereCarryObjectCollider;
        }
        else if (originalCollider is CapsuleCollider)
        {
            return _capsuleCarryObjectCollider;
        }
        else if (originalCollider is BoxCollider)
        {
            return _boxCarryObjectCollider;
        }
        else
            throw new NotImplementedException($"Need to implement {originalCollider.GetType()}");
    }

    public void SetLocalPlayerMeshUpdateOffscreen(bool updateWhenOffscreenOnOff)
    {
        // Only the locally controlled character changes offscreen updating.
        if(IsControlledLocally)
        {
            foreach(var skinnedMeshRenderer in _skinnedMeshRenderers)
            {
                skinnedMeshRenderer.updateWhenOffscreen = updateWhenOffscreenOnOff;
            }
        }
    }

    public void ResetObjectPlayerColliders()
    {
        // All four carry collider shapes are disabled together.
        _defaultNonCopyCarryObjectCollider.enabled = false;
        _sphereCarryObjectCollider.enabled = false;
        _capsuleCarryObjectCollider.enabled = false;
        _boxCarryObjectCollider.enabled = false;
    }

    public bool DoesSurfaceNormalAllowJumpAndDive()
    {
        // Only surfaces tagged UseAngleCheckOnSurface are checked. For example, a normal 50
        // degrees from up with a MaxSlopeIncline of 45 blocks jumping and diving, and any other
        // surface allows them.
        if (_lastSurfaceCollider != null && _lastSurfaceCollider.CompareTag("UseAngleCheckOnSurface"))
        {
            var surfaceAngle = Vector3.Angle(Vector3.up, _lastSurfaceNormal);
            if (surfaceAngle > MaxSlopeIncline)
            {
                return false;
            }
        }

        return true;
    }

    public void AddGenericActivationRequest(ActivationRequest activationRequest)
    {
        _genericActivationRequests.Add(activationRequest);
    }

    public void GetGenericActivationRequests(ActivationRequestCollection activationRequests, ref SnapshotChange currentImportance)
    {
        // Raises currentImportance to Important when there is anything to send and never lowers
        // it. The queued requests are then handed over and cleared, so the next call sends nothing
        // new.
        SnapshotChange myActivityImportance = _genericActivationRequests.Count > 0 ? SnapshotChange.Important : SnapshotChange.None;
        if (myActivityImportance > currentImportance)
        {
            currentImportance = myActivityImportance;
        }
        activationRequests.AddDataToCollection(_genericActivationRequests, false);
        _genericActivationRequests.Clear();
    }

    public Vector3 DiveRelativeForwardDirection
    {
        get
        {
            // The dive tilt grows with DivingTime until mantleDiveTiltInterpolationTime, because
            // Lerp clamps its factor; for example, 0.1 s of diving over 0.2 s gives half the tilt.
            var relativeTilt = Vector3.Lerp(Vector3.zero, _data.mantleDirectionCheckDiveTilt, DivingTime / _data.mantleDiveTiltInterpolationTime);
            var relativeDir = Quaternion.Euler(relativeTilt) * Vector3.forward;
            return CachedTransform.rotation * relativeDir;
        }
    }

    /// <summary>
    /// This is the generic state used by remote (non-local-authority) clients to indicate that they think other players are able to be grabbed
    /// </summary>
    public TriggeredCharacterState ActiveTriggeredCharacterState { get; private set; } = TriggeredCharacterState.None;

    private bool _isInVactube = false;
    private VacuumStartAudio _vactubeAudio = null;

    /// <summary>
    /// Seconds the server lets a character stay in a vactube before forcing a respawn.
    /// </summary>
    const float MaxTimeSpentInVactube = 10f;
    float _respawnFromVactubeDueToBeingStuckAt = 0f;
    
    /// <summary>
    /// Called via the vactube trigger callbacks when the local player has entered or left the vactube
    /// </summary>
    public void LocalPlayerRegisterVactubeState(bool isStart)
    {
        if (_isInVactube == isStart)
            return;

        // When GameState.IsComboServer is true, the change goes straight through the server state
        // machine. Otherwise the flag and a triggered state are set for the next outgoing update,
        // and LocalPlayerResetTriggerStateIfNeeded clears that state afterwards.
        if (GameState.IsComboServer)
        {
            ServerRegisterTriggeredCharacterState(isStart ? TriggeredCharacterState.LocalEnterVactube : TriggeredCharacterState.LocalExitVactube);
        }
        else
        {
            _isInVactube = isStart;
            if (_isInVactube)
            {
                ActiveTriggeredCharacterState = TriggeredCharacterState.LocalEnterVactube;
            }
            else
            {
                ActiveTriggeredCharacterState = TriggeredCharacterState.LocalExitVactube;
            }
        }
    }

    /// <summary>
    /// Must explicitly reset the triggered state after any tick in which a remote player has been vactubed
    /// </summary>
    public void LocalPlayerResetTriggerStateIfNeeded()
    {
        // Only from the local client - remove any triggers that we're in now that we've sent an update
        if (ActiveTriggeredCharacterState != TriggeredCharacterState.None)
        {
            ActiveTriggeredCharacterState = TriggeredCharacterState.None;
        }
    }

    public void LocalPlayerForceOutOfVactubeIfNeeded()
    {
        if(_isInVactube)
        {
            // Undoes everything entering set up: camera, triggered state, arm collisions and the
            // looping audio.
            CameraBindingModeResetTrigger.ResetCloseCamera();
            ActiveTriggeredCharacterState = TriggeredCharacterState.None;
            _isInVactube = false;
            OverrideCollisionModeForLocalPlayer(false);
            _vactubeAudio?.EndVacuumTubeLoopIfPlaying();
            CacheVactubeAudio(null);
        }
    }

    public void CacheVactubeAudio(VacuumStartAudio audio)
    {
        _vactubeAudio = audio;
    }

    private void ServerRegisterPlayerVactubeState(bool hasStarted)
    {
        if (_isInVactube == hasStarted)
            return;

        // Entering starts the stuck timer and the triggered state; leaving clears both.
        _isInVactube = hasStarted;

        if (_isInVactube)
        {
            _respawnFromVactubeDueToBeingStuckAt = Time.time + MaxTimeSpentInVactube;
            ActiveTriggeredCharacterState = TriggeredCharacterState.LocalEnterVactube;
        }
        else
        {
            _respawnFromVactubeDueToBeingStuckAt = 0f;
            ActiveTriggeredCharacterState = TriggeredCharacterState.None;
        }
    }

    private void ServerMonitorPlayerInVactubeAndRespawnIfStuck()
    {
        if (!_isInVactube)
            return;

        // For example, entering at time 100 forces a respawn at 110 unless an exit arrives first.
        if(Time.time >= _respawnFromVactubeDueToBeingStuckAt)
        {
            ServerRegisterPlayerVactubeState(false);
            GameState.ForceRespawnStuckPlayerOnTheServer(this);
        }
    }

    /// <summary>
    /// Called via the server processing triggered player messages
    /// </summary>
    public void ServerRegisterTriggeredCharacterState(TriggeredCharacterState newTriggeredCharacterState)
    {
        if ((ActiveTriggeredCharacterState == newTriggeredCharacterState) || (newTriggeredCharacterState == TriggeredCharacterState.None))
        {
            // the status hasn't changed, or is updated to None, so we can just return to simplify state changes here
            return;
        }

        if (ActiveTriggeredCharacterState == TriggeredCharacterState.None && newTriggeredCharacterState == TriggeredCharacterState.LocalExitVactube)
        {
            // A packet must have come in late - ignore - an old mistake/network latency
            return;
        }

        // Accepts only None to LocalEnterVactube and LocalEnterVactube to LocalExitVactube. An
        // exit while already at None is dropped as late, and a requested None is always ignored.
        if (ActiveTriggeredCharacterState == TriggeredCharacterState.None && newTriggeredCharacterState == TriggeredCharacterState.LocalEnterVactube)
        {
            ServerRegisterPlayerVactubeState(true);
            ActiveTriggeredCharacterState = TriggeredCharacterState.LocalEnterVactube;
        }
        else if (ActiveTriggeredCharacterState == TriggeredCharacterState.LocalEnterVactube && newTriggeredCharacterState == TriggeredCharacterState.LocalExitVactube)
        {
            ServerRegisterPlayerVactubeState(false);
            ActiveTriggeredCharacterState = TriggeredCharacterState.None;
        }
    }

    public PlayerActionStateType GetPlayerActionStateType()
    {
        // Priority is diving, then jumping, then falling, and anything else counts as running.
        if (IsDiving)
        {
            return PlayerActionStateType.Diving;
        }
        else if (IsJumping)
        {
            return PlayerActionStateType.Jumping;
        }
        else if (IsFalling)
        {
            return PlayerActionStateType.Falling;
        }
        else
        {
            return PlayerActionStateType.Running;
        }
    }

    /// <summary>
    /// Logical LOD set by SetLogicalLod, separate from the visual Lod_ReadOnly.
    /// </summary>
    public LodLevel LogicLod => _logicalLod;

    public void OnGameStarting_Local()
    {
        // Runs the close-character trigger's first check for the local player when the game
        // starts.
        _closeCharacterTrigger.RunFirstEverCheckForLocalPlayer();
    }
}
