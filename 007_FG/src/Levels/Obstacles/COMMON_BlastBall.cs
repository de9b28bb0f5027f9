/*
 * Runs a carryable ball through the Primed, Activated, ReadyToExplode and Exploded states and
 * pushes nearby players once it has exploded. Picking the ball up sends a start-sequence request
 * through BlastBallManager with the current gameplay time. StartSequenceEvent then marks the ball
 * Activated and fires the COMMON_Sequence trigger once the activated time has passed. The public
 * Advance methods change _state, and the Flicker and FlickerScaleHandling coroutines keep looping
 * only while that state is Activated or ReadyToExplode. On explosion the authority sends a level
 * event and pushes the ball away from the ground and nearby static geometry, while clients play
 * the VFX, scale and material changes. All instances share four static MaterialPropertyBlocks that
 * are created once, in the first Awake.
 */
using System.Collections;

#pragma warning disable CS0162

using FG.Common;
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using FG.Common.Fraggle;
using FG.Common.LevelEvents;
using FG.Common.LevelEvents.Definitions;
using FG.Common.LevelEvents.Handlers;
using FG.Common.LODs;

using Rennelor.Tools.Utils;

using MIVAREX.Utility;

using UnityEngine;
using UnityEngine.Serialization;

using Utils = Rennelor.Tools.Utils.CoroutineUtils;


namespace Levels.Obstacles
{
    /// <summary>
    /// CarryObject is fetched in Start and its OnStartBeingCarried event is what starts the blast
    /// sequence.
    /// </summary>
    [RequireComponent(typeof(CarryObject))]
    public class COMMON_BlastBall : FGBehaviour, IPostSpawnListener
    {
#region Editor Variables

        [SerializeField, Header("Properties")]
        private float _bumpForce = 1f;

        [SerializeField]
        private float _activatedTime = 2;

        [SerializeField]
        private float _environmentalMovementVerticalForce = 30f;
        /// <summary>
        /// The horizontal rays are spaced 22 degrees apart around the Y axis, starting from world
        /// forward, so 16 rays cover 0 to 330 degrees.
        /// </summary>
        private const int _environmentalMovementHorizontalRaycastAmount = 16;
        private const int _environmentalMovementHorizontalRaycastAngle = 22;
        [SerializeField]
        private float _environmentalMovementHorizontalForce = 20f;
        [SerializeField]
        private AnimationCurve _environmentalMovementForceFalloff = AnimationCurve.Constant(0f, 1, 1);

        /// <summary>
        /// Rumble intensities are used only while the ball is held by the local player, one
        /// intensity per countdown state.
        /// </summary>
        [SerializeField, Header("Rumble"), Range(0f, 1f)]
        private float _activatedRumbleIntensity = 0.55f;

        [SerializeField, Range(0f, 1f)]
        private float _readyToExplodeRumbleIntensity = 0.75f;

        [SerializeField]
        private BlastBallType _blastBallType = BlastBallType.Projectile;

        [SerializeField]
        private bool _showGizmos = false;

        /// <summary>
        /// Multiplier applied to the model scale on each flicker tick; 1.1 makes it 10 percent
        /// larger, and FlickerScaleHandling then eases it back at _flickerScaleSpeed.
        /// </summary>
        [SerializeField]
        private float _flickerScaleBump = 1.1f;

        [SerializeField]
        private float _flickerScaleSpeed = 1f;
        
        [SerializeField, Header("State Visuals")]
        private AnimationCurve _flickeringPeriod;

        [SerializeField]
        private Material _explodedMaterial;

        [SerializeField]
        private Material _cooldownMaterial;

        /// <summary>
        /// Real-time delay after the explosion before the cooldown material is applied;
        /// _cooldownTimeWait and _cooldownTimeFade then set the hold time and fade-out time in
        /// ApplyCooldownVisualsAfterTime.
        /// </summary>
        [SerializeField]
        private float _cooldownTimeOffsetFromExplosion;

        [SerializeField]
        private float _cooldownTimeWait;

        [SerializeField]
        private float _cooldownTimeFade;

        [SerializeField]
        private ParticleSystemPool _activatedVFXPool;

        /// <summary>
        /// The serialized pools act as keys; the instances actually used are resolved from
        /// ObjectPoolManager in Start.
        /// </summary>
        private ParticleSystemPool _activatedVFXPoolInstance;

        [SerializeField]
        private ParticleSystemPool _explosionVFXPool;

        private ParticleSystemPool _explosionVFXPoolInstance;

        [SerializeField]
        private ParticleSystemPool _pulseVFXPool;

        private ParticleSystemPool _pulseVFXPoolInstance;
        /// <summary>
        /// The pulse effect this ball holds from the explosion until EndPulseVFX returns it to the
        /// pool.
        /// </summary>
        private ParticleSystem _pulseVFXInstance;

        [SerializeField, Header("Explosion Scale Params")]
        private AnimationCurve _explosionScaleCurve;

        [SerializeField]
        private float _explosionMaxScale;

        [SerializeField]
        private float _explosionScaleDuration;

        [SerializeField, Header("References")]
        private MeshRenderer _renderer;

        [SerializeField]
        private BlastBallExplosionEventDefinition _eventDefinition;

        /// <summary>
        /// Stays -1 when the level event manager is missing or not emitting, and
        /// SendExplosionLevelEvent then does nothing.
        /// </summary>
        private int _explosionEventDefinitionIndex = -1;

        private LevelEventManager _levelEventManager;

        [SerializeField]
        private COMMON_Sequence _sequence; 

        [SerializeField]
        private SphereCollider _sphereCollider;

        [SerializeField]
        private Transform _vfxHolder;

        [SerializeField]
        private LayerMask _environmentalMovementLayerMask;
#endregion

#region Public Getters

        public BlastBallType Type => _blastBallType;

        public MIVAREXNetID NetID => _netObject.NetID;

        public Rigidbody Rigidbody => _rb;

        public COMMON_SelfRespawner SelfRespawner => _selfRespawner;

        public bool HasRespawner { get; private set; }

        /// <summary>
        /// Uses the fake ID given by FakeRegisterNetId when one is set, otherwise the network ID;
        /// both values pass through uint before the int cast.
        /// </summary>
        public int BlastBallID => (int)(_bHasFakeNetID ? (uint)_fakeNetID : (uint)NetID);

        public string BlastBallIDString => BlastBallID.ToString();

#endregion

#region Private Members

        private BlastBallState _state = BlastBallState.Primed;
        /// <summary>
        /// Taken from the x axis only, so the model's scale is treated as uniform by every later
        /// scale write.
        /// </summary>
        private float _initialScale;

        private MIVAREXNetObject _netObject;

        private Transform _modelTransform;

        private CarryObject _carryObject;
        
        private FallGuysCharacterController _carryingPlayer;
        
        private Rigidbody _rb;

        private COMMON_SelfRespawner _selfRespawner;

        private Vector3 _initialVectorScale => _initialScale * Vector3.one;
        private bool _canBump;
        /// <summary>
        /// Set by HandlePushByExplosion while the ball is Activated and consumed by
        /// StartSequenceRoutine, which then triggers the sequence early.
        /// </summary>
        private bool _cancelActivatedState;
        /// <summary>
        /// When set, HandleEnvironmentalMovement skips the upward push; AdvanceToPrimed clears it.
        /// </summary>
        private bool _avoidEnvironmentalVerticalMovement = false;

        private float _initialSphereColliderRadius;

        private float _destructionTriggerY;

        private bool _bHasFakeNetID = false;
        
        private int _fakeNetID = -1;

        private int _materalActivatedId = Shader.PropertyToID("_Scale");

        private int _materalExplodedId = Shader.PropertyToID("_ThirdTexScale");

        private Coroutine _handleEnvironmentCoroutine;

        private Coroutine _flickerCoroutine;

        private Coroutine _flickerScaleCoroutine;

        private Coroutine _explosionScaleCoroutine;

        private Coroutine _applyCooldownVisualsCoroutine;

        /// <summary>
        /// Index 0 is primed, 1 activated, 2 activated plus exploded, and 3 cooldown; the array is
        /// static, so a change to a block affects every ball that applies it.
        /// </summary>
        private static MaterialPropertyBlock[] _materialPropertyBlocks;

        private static bool _haveMaterialBlocksBeenCreated;

        private bool IsServer => GameState.IsGameServer;

        private bool IsClient => GameState.HasGameClient;

        private static bool IsLevelEditor => Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor;

        /// <summary>
        /// The authority is the game server, or the local session in the level editor; only the
        /// authority sends explosion events and moves the ball after an explosion.
        /// </summary>
        private bool IsAuth => IsServer || IsLevelEditor;

#endregion

#region Unity Delegates

        private void Awake()
        {
            // The static flag keeps the shared blocks from being rebuilt by every ball that wakes.
            if (!_haveMaterialBlocksBeenCreated)
            {
                CreateMaterialPropertyBlocks();
            }
        }

        private void Start()
        {
            _carryObject = GetComponent<CarryObject>();
            _rb = GetComponent<Rigidbody>();
            _netObject = GetComponent<MIVAREXNetObject>();
            _rb.sleepThreshold = 0f;
            _modelTransform = _renderer.transform;
            // Resets the sequence and applies the primed block before the carry handler is hooked
            // up.
            AdvanceToPrimed();
            _carryObject.OnStartBeingCarried += OnStartCarry;

            // The initial scale and collider radius captured here are what ResetScale and
            // ScaleOnExplosion return to.
            _initialScale = _modelTransform.localScale.x;
            _initialSphereColliderRadius = _sphereCollider.radius;

            _activatedVFXPoolInstance = ObjectPoolManager.Instance.GetPool<ParticleSystemPool>(_activatedVFXPool);
            _explosionVFXPoolInstance = ObjectPoolManager.Instance.GetPool<ParticleSystemPool>(_explosionVFXPool);
            _pulseVFXPoolInstance = ObjectPoolManager.Instance.GetPool<ParticleSystemPool>(_pulseVFXPool);

            // Height below which FixedUpdate asks the server to destroy a Projectile ball.
            _destructionTriggerY = -37.5f;

            _levelEventManager = LevelEventManager.Instance;
            if (_levelEventManager != null && _levelEventManager.ShouldEmitEvents())
            {
                _explosionEventDefinitionIndex = _levelEventManager.GetEventDefinitionIndex(_eventDefinition);
            }
            
            // Respawnable balls are given a respawner if they lack one; other types lose theirs,
            // so HasRespawner is true only for Respawnable balls after Start.
            HasRespawner = TryGetComponent<COMMON_SelfRespawner>(out _selfRespawner);
            
            if (_blastBallType == BlastBallType.Respawnable)
            {
                // If respawnable make sure an instance is assigned so it properly respawns.
                if (!HasRespawner)
                {
                    _selfRespawner = gameObject.AddComponent<COMMON_SelfRespawner>();
                }
                // A respawn is forwarded to the manager instead of being handled here directly.
                _selfRespawner.OnRespawn += SendOnRespawnEvent;
            }
            else
            {
                // Stop Respawn if blast ball is not set to respawn.
                if (HasRespawner)
                {
                    Destroy(_selfRespawner);
                    HasRespawner = false;
                }
            }
            
            // In the level editor the ball registers through the fake path; outside it,
            // registration happens in OnSpawnFinished.
            if (!IsLevelEditor)
                return;
            
            if (BlastBallManager.instance == null)
                GDbg.DebugLogError("Blast Ball not properly registered for level editor", this);
            else
                BlastBallManager.instance.FakeRegisterBlastBall(this);

        }

        /// <summary>
        /// Replaces the net object fetched in Start with the one the spawn reports, then registers
        /// with the manager.
        /// </summary>
        public void OnSpawnFinished(MIVAREXNetObject netObject)
        {
            _netObject = netObject;

            if (BlastBallManager.instance == null)
                GDbg.DebugLogError("Blast Ball not properly registered for the start of the match");
            else
                BlastBallManager.instance.RegisterBlastBall(this);
        }

        /// <summary>
        /// Deregisters on every disable, and on clients returns a held pulse effect to its pool.
        /// </summary>
        private void OnDisable()
        {
            BlastBallManager.instance?.DeRegisterBlastBall(this);
            if (IsClient)
            {
                EndPulseVFX();
            }
        }

        private void OnDestroy()
        {
            if (_selfRespawner != null)
                _selfRespawner.OnRespawn -= SendOnRespawnEvent;
        }

        /// <summary>
        /// Only the server, and only for balls without a respawner, checks the fall height each
        /// physics step.
        /// </summary>
        private void FixedUpdate()
        {
            if (!IsServer) return;
            if (HasRespawner) return;

            // Destroy the blastBall once it has fallen below or close enough to kill plane.
            if (_blastBallType == BlastBallType.Projectile)
            {
                if (transform.position.y < _destructionTriggerY)
                {
                    DestroyThis();
                }
            }
        }

        /// <summary>
        /// Pushes players only after an explosion; the trigger is ignored for colliders that are
        /// not force-receptive player colliders.
        /// </summary>
        private void OnTriggerStay(Collider collider)
        {
            if (!_canBump || !GameState.IsForceReceptivePlayerCollider(collider, out var player))
                return;

#region Using a force direction pushed out between this BlastBall's center and a player's closest point.

            // centerOfMass is local to the player's body, so adding the player position gives a
            // rough world-space centre; the push runs along the unit vector from the ball's centre
            // to that point.
            Vector3 forceDirection = (player.RigidBody.centerOfMass + player.CachedTransform.position - this.transform.position).normalized;

            Vector3 bumpForce = forceDirection * _bumpForce;
            
            player.ApplyExternalForce(forceDirection, bumpForce, this.transform.position, base.CachedGameObject);
#endregion
        }

        private void OnDrawGizmos()
        {
            if (!_showGizmos)
                return;

            for (int i = 0; i < _environmentalMovementHorizontalRaycastAmount; i++)
            {
                // Draws the same 16 horizontal rays and the downward ray that
                // HandleEnvironmentalMovement casts, each as long as the explosion radius.
                Debug.DrawLine(transform.position, Quaternion.Euler(0f, _environmentalMovementHorizontalRaycastAngle * i, 0f) * Vector3.forward * _eventDefinition.ExplosionRadius + transform.position, Color.red);
            }
            Debug.DrawLine(transform.position, Vector3.down * _eventDefinition.ExplosionRadius + transform.position, Color.red);
        }

#endregion

#region Public Methods

#region Public State Management

        /// <summary>
        /// activatedTime here is the full countdown, the activated time plus the first sequence
        /// event's duration, and Flicker uses it to normalise its period curve.
        /// </summary>
        public void AdvanceToActivated(float activatedTime)
        {
            _state = BlastBallState.Activated;
            _renderer.SetPropertyBlock(_materialPropertyBlocks[1]);

            if (IsClient)
            {
                _flickerCoroutine = StartCoroutine(Flicker(activatedTime));
                _flickerScaleCoroutine = StartCoroutine(FlickerScaleHandling());
            }

            Events.Broadcaster.Instance.RaiseEvent<OnBlastBallActivated>(new OnBlastBallActivated(gameObject, activatedTime));
        }

        public void AdvanceToReadyToExplode()
        {
            _state = BlastBallState.ReadyToExplode;

            if (IsClient)
            {
                // Plays the activated effect attached to _vfxHolder, or to the ball's transform
                // when no holder is set.
                _activatedVFXPoolInstance.PlayOneShotAndReturn(transform.position, transform.rotation, _vfxHolder != null ? _vfxHolder : transform);
            }
        }

        /// <summary>
        /// Whether anyone was carrying the ball is read before HandleBeingCarriedReset can drop it,
        /// so a ball that explodes in a player's hands gets no horizontal push.
        /// </summary>
        public void AdvanceToExploded()
        {
            _state = BlastBallState.Exploded;
            
            bool wasCarryingObject = _carryObject.CarriedByCharacter != null;
            HandleBeingCarriedReset();
            _renderer.SetPropertyBlock(_materialPropertyBlocks[2]);
            // Enables the player push in OnTriggerStay and locks out carrying until
            // AdvanceToPrimed.
            _canBump = true;
            _carryObject.CanBeCarried = false;
            
            if (IsAuth)
            {
                SendExplosionLevelEvent();
                _handleEnvironmentCoroutine = StartCoroutine(HandleEnvironmentalMovement(wasCarryingObject));
            }
            
            if (IsClient)
            {
                _explosionVFXPoolInstance.PlayOneShotAndReturn(transform.position, transform.rotation);
                StartPulseVFX();
                _explosionScaleCoroutine = StartCoroutine(ScaleOnExplosion());
                // Cooldown visuals start on a real-time delay that runs alongside the explosion
                // scale animation.
                _applyCooldownVisualsCoroutine = StartCoroutine(ApplyCooldownVisualsAfterTime(_cooldownTimeOffsetFromExplosion, _cooldownTimeWait, _cooldownTimeFade));
            }
            
            Events.Broadcaster.Instance.RaiseEvent<OnBlastBallExploded>(new OnBlastBallExploded(gameObject));
        }

        /// <summary>
        /// The flicker coroutines are not stopped here; they exit on their next loop check because
        /// _state is no longer Activated or ReadyToExplode.
        /// </summary>
        public void AdvanceToPrimed()
        {
            _state = BlastBallState.Primed;
            _sequence.StopSequence();
            _sequence.ResetState();
            if (_applyCooldownVisualsCoroutine != null)
            {
                // Stopping the cooldown coroutine keeps a late material swap from overwriting the
                // primed block applied below.
                StopCoroutine(_applyCooldownVisualsCoroutine);
            }

            _renderer.SetPropertyBlock(_materialPropertyBlocks[0]);
            _carryObject.CanBeCarried = true;
            _canBump = false;
            _avoidEnvironmentalVerticalMovement = false;
            if (IsClient)
            {
                EndPulseVFX();
            }
        }

#endregion

#region Start Sequence (Call in Inspector)

        /// <summary>
        /// Records the carrier first so Rumble and HandleBeingCarriedReset can find it once the
        /// sequence runs.
        /// </summary>
        private void OnStartCarry(FallGuysCharacterController carriedBy)
        {
            SetCarryingPlayer(carriedBy);
            StartBlastSequence();
        }

        private void SetCarryingPlayer(FallGuysCharacterController carriedBy)
        {
            // Set carrying player when not exploded.
            if (_state is not (BlastBallState.Primed or BlastBallState.Activated) && _state != BlastBallState.ReadyToExplode) return;
            {
                _carryingPlayer = carriedBy;
            }
        }

        /// <summary>
        /// Only a Primed ball sends the request; the state itself changes later, when
        /// StartSequenceEvent runs AdvanceToActivated.
        /// </summary>
        private void StartBlastSequence(bool rushIntoReadyToExplode = false)
        {
            if (_state != BlastBallState.Primed) return;
            
            SendStartSequenceEvent(rushIntoReadyToExplode);
        }

        /// <summary>
        /// Rushing affects the sequence only in the ReadyToExplode state; other states ignore the
        /// call.
        /// </summary>
        public void RushToNextSequenceEvent()
        {
            if (_state == BlastBallState.ReadyToExplode)
                _sequence.RushToNextSequenceEvent();
        }
        
        /// <summary>
        /// Clears the carrier's carry and grab requests before the carry is stopped with zero
        /// velocity, and acts only when the local player is the one holding the ball.
        /// </summary>
        private void HandleBeingCarriedReset()
        {
            if (IsCarriedByLocalPlayer())
            {  
                _carryingPlayer.MotorAgent.GetTask<MotorTaskCarry>().isRequested = false;
                _carryingPlayer.MotorAgent.GetTask<MotorTaskGrab>().isRequested = false;
                _carryObject.StopCarryImmediately(_carryingPlayer, Vector3.zero, false, 1f);
            }
        }

        private bool IsCarriedByLocalPlayer()
        {
            // The recorded carrier must still be the CarryObject's current carrier and be local,
            // so a stale carrier left from an earlier pickup never counts.
            return _carryingPlayer != null && _carryingPlayer == _carryObject.CarriedByCharacter &&
                    _carryingPlayer.IsLocalPlayer;
        }

        /// <summary>
        /// Clients never destroy the ball themselves; only the server requests it.
        /// </summary>
        private void DestroyThis()
        {
            if (IsServer)
                GameStateServerActioner.RequestDestroy(GetComponent<MIVAREXNetObject>());
        }

#endregion

#region Event Handlers

        public void OnRespawn()
        {
            ResetToPrimed();
        }
        
        private void ResetScale()
        {
            _modelTransform.localScale = _initialVectorScale;
            _sphereCollider.radius = _initialSphereColliderRadius;
        }

#endregion

        /// <summary>
        /// An explosion nearby starts a Primed ball with no activated wait, cuts an Activated
        /// ball's wait short, and stops the upward push for a ball that is ready or already
        /// exploded.
        /// </summary>
        public void HandlePushByExplosion()
        {
            switch (_state)
            {
                case BlastBallState.Primed:
                    StartBlastSequence(true);
                    break;
                case BlastBallState.Activated:
                    _cancelActivatedState = true;
                    break;
                case BlastBallState.ReadyToExplode:
                case BlastBallState.Exploded:
                    _avoidEnvironmentalVerticalMovement = true;
                    break;
            }
        }

        /// <summary>
        /// StopAllCoroutines ends flicker, scaling, cooldown and environment movement together, and
        /// the velocities are zeroed so the ball does not carry motion into its reset.
        /// </summary>
        public void ResetToPrimed()
        {
            StopAllCoroutines();
            ResetScale();
            _rb.velocity = Vector3.zero;
            _rb.angularVelocity = Vector3.zero;
            AdvanceToPrimed();

            Events.Broadcaster.Instance.RaiseEvent<OnBlastBallSpawnReset>(new OnBlastBallSpawnReset(gameObject));
        }

        public void FakeRegisterNetId(int fakeID)
        {
            _bHasFakeNetID = true;
            _fakeNetID = fakeID;
        }
        
#endregion

#region Private Methods

#region Event Senders

        private void SendStartSequenceEvent(bool rushIntoReadyToExplode)
        {
            // The gameplay time sent here becomes the timestamp that StartSequenceRoutine measures
            // the countdown from.
            BlastBallManager.instance.SendStartSequenceEvent(this, GameState.GameplayTimeElapsed, rushIntoReadyToExplode);
        }

        private void SendOnRespawnEvent()
        {
            BlastBallManager.instance.SendOnRespawnEvent(this);
        }

#endregion

#region Event Handlers

        public void StartSequenceEvent(float timestamp, bool rushIntoReadyToExplode)
        {
            StartCoroutine(StartSequenceRoutine(timestamp, rushIntoReadyToExplode));
        }

        /// <summary>
        /// With timestamp 10 and _activatedTime 2, targetTime is 12; if this peer already reads
        /// 12.3, the loop is skipped and the trigger receives 0.3 as its lateness. A rushed start
        /// sets targetTime to the timestamp itself.
        /// </summary>
        private IEnumerator StartSequenceRoutine(float timestamp, bool rushIntoReadyToExplode)
        {
            float activatedTime = rushIntoReadyToExplode ? 0f : _activatedTime;
            float targetTime = timestamp + activatedTime;
            AdvanceToActivated(activatedTime + _sequence.GetSequenceEventDuration(0));
            while (GameState.GameplayTimeElapsed < targetTime)
            {
                if (_cancelActivatedState)
                {
                    // A cancelled countdown triggers at once and passes no lateness offset.
                    _sequence.ActivateTrigger();
                    _cancelActivatedState = false;
                    yield break;
                }
                
                yield return null;
            }
            
            _sequence.ActivateTrigger(GameState.GameplayTimeElapsed - targetTime);
        }
        
#endregion

#region Level Events

        private void SendExplosionLevelEvent()
        {
            if (_explosionEventDefinitionIndex == -1) return;

            var explosionEventData = new BlastBallExplosionEventHandlerData
            {
                Position = transform.position,
                UniqueID = BlastBallIDString,
            };
            // The ID string lets the event's receivers tell apart explosions from different balls.
            _levelEventManager.GetHandlerAt(_explosionEventDefinitionIndex)?.SendLevelEvent(explosionEventData);
        }

#endregion
        
        /// <summary>
        /// Waiting one frame gives a HandlePushByExplosion call made in the same frame the chance
        /// to set _avoidEnvironmentalVerticalMovement before it is read.
        /// </summary>
        private IEnumerator HandleEnvironmentalMovement(bool wasBeingCarried)
        {
            yield return null;
            float radius = _eventDefinition.ExplosionRadius;
            
            if (_avoidEnvironmentalVerticalMovement == false)
            {
                // Vertical Environmental Movement
                if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, radius, _environmentalMovementLayerMask))
                {
                    // With radius 5 and ground 1 unit below, the curve is sampled at (5 - 1) / 5 =
                    // 0.8, so nearer ground gives a sample closer to 1.
                    var forceFalloff = _environmentalMovementForceFalloff.Evaluate((radius - hit.distance) / radius);

                    _rb.AddForceMT(Vector3.up * (_environmentalMovementVerticalForce * forceFalloff), ForceMode.VelocityChange);
                }
            }

            if (wasBeingCarried == false)
            {
                // Horizontal Environmental Movement
                Vector3 averageVector = Vector3.zero;
                int totalHits = 0;
                
                for (int i = 0; i < _environmentalMovementHorizontalRaycastAmount; i++)
                {
                    if (Physics.Raycast(transform.position, Quaternion.Euler(0f, _environmentalMovementHorizontalRaycastAngle * i, 0f) * Vector3.forward, out var secondHit, radius, _environmentalMovementLayerMask))
                    {
                        // Only static colliders push the ball; a hit on a moving object is skipped
                        // and does not count toward the average.
                        if (secondHit.collider.gameObject.isStatic == false)
                        {                            
                            continue;
                        }
                        
                        var forceFalloff = _environmentalMovementForceFalloff.Evaluate((radius - secondHit.distance) / radius);

                        // Each counted ray adds its direction scaled by falloff, so nearer walls
                        // weigh more.
                        averageVector += Quaternion.Euler(0f, _environmentalMovementHorizontalRaycastAngle * i, 0f) * Vector3.forward * forceFalloff;
                        totalHits++;
                    }
                }

                if (totalHits > 0)
                {
                    averageVector /= totalHits;
                    averageVector *= _environmentalMovementHorizontalForce;
                    // The average points toward the walls that were hit, so it is turned 180
                    // degrees to push away from them; if only the forward ray hits at falloff 1,
                    // the ball gets a velocity change of 20 backward.
                    averageVector = Quaternion.Euler(0f, 180f, 0f) * averageVector;
                    _rb.AddForceMT(averageVector, ForceMode.VelocityChange);
                }
            }
            
            _handleEnvironmentCoroutine = null;
        }

        private void Rumble()
        {
            if (!IsCarriedByLocalPlayer())
                return;

            // Rumble is zero in any state other than Activated or ReadyToExplode.
            float intensity = _state == BlastBallState.Activated ? _activatedRumbleIntensity : _state == BlastBallState.ReadyToExplode ? _readyToExplodeRumbleIntensity : 0f;

            FallGuysCharacterControllerInput.RequestVibration(_carryingPlayer, intensity);
        }

        /// <summary>
        /// Alternates the exploded-look block and the activated block; on each on-tick it rumbles,
        /// bumps the scale and raises the alarm event, and the wait is rounded to milliseconds
        /// before being requested.
        /// </summary>
        private IEnumerator Flicker (float activatedTime)
        {
            float originTime = GameState.SimulationTime;
            var tick = true;

            while (_state == BlastBallState.Activated || _state == BlastBallState.ReadyToExplode)
            {
                if (tick)
                {
                    _renderer.SetPropertyBlock(_materialPropertyBlocks[2]);
                    Rumble();
                    FlickerScaleBump();
                    Events.Broadcaster.Instance.RaiseEvent<OnBlastBallAlarm>(new OnBlastBallAlarm(gameObject));
                }
                else
                {
                    _renderer.SetPropertyBlock(_materialPropertyBlocks[1]);
                }

                tick = !tick;

                float wait = _flickeringPeriod.Evaluate((GameState.SimulationTime - originTime) / activatedTime);

                yield return Utils.WaitForSeconds.Get(Mathf.Round(wait * 1000f) / 1000f);
            }

            _flickerCoroutine = null;
        }

#region Bumps

        private void FlickerScaleBump()
        {
            _modelTransform.localScale = _flickerScaleBump * _initialVectorScale;
        }

        private IEnumerator FlickerScaleHandling()
        {
            while (_state == BlastBallState.Activated || _state == BlastBallState.ReadyToExplode)
            {
                // Eases the scale back toward its initial value each frame, undoing the bump from
                // FlickerScaleBump.
                _modelTransform.localScale = Vector3.Lerp(_modelTransform.localScale, _initialVectorScale, Time.deltaTime * _flickerScaleSpeed);
                yield return null;
            }

            _flickerScaleCoroutine = null;
        }

        #endregion

#region VFX

        private void StartPulseVFX()
        {
            // Returning any earlier pulse first means the ball holds at most one pulse instance.
            EndPulseVFX();
            if (_pulseVFXPoolInstance.TryGet(out _pulseVFXInstance))
            {
                _pulseVFXPoolInstance.PlayOneShotWithInstance(
                                                              _pulseVFXInstance, 
                                                              true, 
                                                              false, 
                                                              transform.position, 
                                                              transform.rotation, 
                                                              _vfxHolder != null ? _vfxHolder : transform);
                
            }
        }

        private void EndPulseVFX()
        {
            if (_pulseVFXInstance != null)
            {
                _pulseVFXPoolInstance.Return(_pulseVFXInstance);
                _pulseVFXInstance = null;
            }
        }

        /// <summary>
        /// Time.deltaTime is added before sampling, and t is capped at 1 so the last frame lands on
        /// the curve's end; the scale and radius are then restored.
        /// </summary>
        private IEnumerator ScaleOnExplosion()
        {
            float elapsedTime = 0f;

            while (elapsedTime < _explosionScaleDuration)
            {
                elapsedTime += Time.deltaTime;
                float t = Mathf.Min(elapsedTime / _explosionScaleDuration, 1f);
                float animCurveEval = _explosionScaleCurve.Evaluate(t);
                
                float newScale = Mathf.Lerp(_initialScale, _explosionMaxScale, animCurveEval);
                _modelTransform.localScale = newScale * Vector3.one;
                _sphereCollider.radius = newScale * _initialSphereColliderRadius;
                yield return null;
            }

            ResetScale();
            _explosionScaleCoroutine = null;
        }

        /// <summary>
        /// The offset and hold waits use real time, while the fade counts Time.deltaTime.
        /// </summary>
        private IEnumerator ApplyCooldownVisualsAfterTime(float offset, float wait, float fade)
        {
            yield return Utils.WaitForSecondsRealtime.Get(offset);

            _renderer.material = _cooldownMaterial;
            _renderer.SetPropertyBlock(_materialPropertyBlocks[3]);

            yield return Utils.WaitForSecondsRealtime.Get(wait);
            float delta = 0f;
            while (delta < fade)
            {
                delta += Time.deltaTime;
                // With a fade of 2 seconds and delta 0.5, the exploded texture scale is (2 - 0.5)
                // / 2 = 0.75, falling to 0 at the end.
                _materialPropertyBlocks[3].SetFloat(_materalExplodedId, Mathf.Clamp01((fade - delta) / fade));
                _renderer.SetPropertyBlock(_materialPropertyBlocks[3]);
                yield return null;
            }
            _materialPropertyBlocks[3].SetFloat(_materalExplodedId, 0f);
            _renderer.SetPropertyBlock(_materialPropertyBlocks[3]);


            _renderer.material = _explodedMaterial;
            // Block 3 is shared, so setting it back to 1 leaves it at its created value for the
            // next ball that cools down.
            _materialPropertyBlocks[3].SetFloat(_materalExplodedId, 1);
            _applyCooldownVisualsCoroutine = null;
        }

        private void CreateMaterialPropertyBlocks()
        {
            _materialPropertyBlocks = new MaterialPropertyBlock[4];
            for (int i = 0; i < _materialPropertyBlocks.Length; ++i)
            {
                _materialPropertyBlocks[i] = new MaterialPropertyBlock();
            }

            // Each block sets the two shader floats as (activated, exploded): block 0 is (0, 0),
            // block 1 is (1, 0), block 2 is (1, 1) and block 3 is (0, 1).
            _materialPropertyBlocks[0].SetFloat(_materalActivatedId, 0f);
            _materialPropertyBlocks[0].SetFloat(_materalExplodedId, 0);

            _materialPropertyBlocks[1].SetFloat(_materalActivatedId, 1f);
            _materialPropertyBlocks[1].SetFloat(_materalExplodedId, 0);

            _materialPropertyBlocks[2].SetFloat(_materalActivatedId, 1);
            _materialPropertyBlocks[2].SetFloat(_materalExplodedId, 1);

            _materialPropertyBlocks[3].SetFloat(_materalActivatedId, 0);
            _materialPropertyBlocks[3].SetFloat(_materalExplodedId, 1);
            
            _haveMaterialBlocksBeenCreated = true;
        }

#endregion
        
#endregion

#region Embedded

        /// <summary>
        /// The states in their forward order; AdvanceToPrimed and ResetToPrimed are the only ways
        /// back to Primed.
        /// </summary>
        private enum BlastBallState
        {
            Primed, Activated, ReadyToExplode, Exploded
        }

        /// <summary>
        /// Projectile balls are destroyed below the fall height, and Respawnable balls use a
        /// COMMON_SelfRespawner instead.
        /// </summary>
        public enum BlastBallType 
        { 
            Projectile, 
            Respawnable 
        }

#endregion

    }
}
