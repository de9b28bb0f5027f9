/*
 * Moves characters and networked objects from this trigger to one of a list of target wormholes,
 * and bumps back whatever may not pass. Awake wires three ColliderEvents volumes to handlers. The
 * wormhole trigger starts teleports, the force volume pushes characters and unsuitable objects
 * away, and on the server the blockage volume closes the portal while blocking colliders are
 * inside. Objects are moved directly on the server, while locally controlled characters go through
 * their portal motor function, which calls back OnPortalConfirmed_Local or
 * OnPortalSucceeded_Server. A static ignore list shared by all wormholes keeps a just-handled
 * network id from being handled again for a short time, and open, close, block and teleport
 * visuals are replayed on every machine through registered remote methods.
 */
using Events;
using FG.Common;
using FG.Common.Character;
using FG.Common.LODs;
using FG.Common.Network;
using FMODUnity;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Levels.Wormholes
{
    /// <summary>
    /// Each instance keeps its own exit list and, in _linkedWormholes, the wormholes that list it
    /// as an exit, so destroying one can prune it from every entry that points at it.
    /// </summary>
    public class COMMON_Wormhole : RMIBehaviour, IPortal
    {
        // VARS
        [Header("References")]
        [SerializeField]
        private ColliderEvents _wormholeColliderEvents = null;
        /// <summary>
        /// Volume whose stay events bump characters and objects; it is only subscribed when
        /// _shouldApplyForces is set.
        /// </summary>
        [SerializeField]
        private ColliderEvents _forceColliderEvents = null;
        /// <summary>
        /// Volume watched only on the server; blocking colliders inside it close this wormhole and
        /// its current exit.
        /// </summary>
        [SerializeField]
        private ColliderEvents _blockageColliderEvents = null;
        [Tooltip("By default it will use the exit at _startingExitIndex, but can be changed by calling ChangeToNextTarget() & ChangeToTarget(int)")]
        [SerializeField]
        private List<COMMON_Wormhole> _targets = null;
        [SerializeField]
        private int _startingTargetIndex = 0;
        [SerializeField] 
        private float _forwardVelocityMultiplier = 1;
        [SerializeField] 
        private float _upwardVelocityMultiplier = 1;
        [Tooltip("Time that a wormhole ignores a player after it has been teleported into it")]
        [SerializeField] 
        private float _ignoreTime = 0.15f;
        [SerializeField] 
        private bool _offsetEnabled = true;
        [SerializeField]
        private float _offsetBound = 2f;
        [SerializeField]
        private WormholeVisuals _visuals = null;
        [Header("Teleport Setup")]
        [SerializeField]
        private bool _applyOnFGCC = false;
        [SerializeField]
        private bool _applyOnMIVAREXNetObject = true;
        [SerializeField]
        [Tooltip("Enable to recenter the camera when a character goes through the wormhole.")]
        private bool _recenterCamera = false;
        
        [Header("Blocked Setup")]
        [Tooltip("If disabled, this wormhole won't apply any bump forces to the character and objects on the wrong entry.")]
        [SerializeField]
        private bool _shouldApplyForces = true;
        [SerializeField]
        private LayerMask _blockageLayerMask;
        [SerializeField]
        private float _playerBumpForce = 1200;
        [SerializeField]
        private float _objectBumpForce = 30f;
        [SerializeField]
        private bool _shouldBumpRagdoll = false;
        [SerializeField]
        private float _minObjectSize = 0;
        [SerializeField]
        private float _maxObjectSize = 4;
        [SerializeField]
        private bool _unidirectionalEnter = true;
        [Range(-1, 1)]
        [Tooltip("For calculating the vector dot. Values under 0 are behind the facing portal direction")]
        [SerializeField]
        private float _unidirectionalLimit = 0;

        [Header("Camera")]
        [SerializeField] 
        private CameraSettingsOverrideData _cameraData;
        [SerializeField]
        private float _cameraResetTime = 0.5f;
        [SerializeField] 
        private bool _flipCameraCheckEnabled = true;
        [Range(-1, 1)]
        [SerializeField] 
        private float _flipCameraLimit = 0.1f;

        [Header("Visuals")]
        [SerializeField]
        private WormholeVisualsSO _visualsSO = null;
        [SerializeField]
        private bool _matchVisualsWithTarget = false;
        [SerializeField]
        private GameObject _visualsOpen = null;
        [SerializeField]
        private GameObject _visualsClose = null;
        [SerializeField]
        private GameObject _blockedParticles = null;
        /// <summary>
        /// Together with the next two fields, sets the durations of the ramp up, hold and ramp down
        /// of the blocked animation.
        /// </summary>
        [SerializeField]
        private float _blockAnimationTimeIn = 0.25f;
        [SerializeField]
        private float _blockAnimationTimeStay = 0.5f;
        [SerializeField]
        private float _blockAnimationTimeOut = 0.25f;

        [Header("VFX")]
        [SerializeField]
        private Transform _vfxHolder = null;
        /// <summary>
        /// Pool asset resolved in Awake to a pool instance from ObjectPoolManager; PlayVFX does
        /// nothing when it is unset.
        /// </summary>
        [SerializeField]
        private ParticleSystemPool _vfxPool = null;

        [Header("Netcode")]
        [Tooltip("Distance backwards that the Character will be repositioned off the first Portal after a Server correction.")]
        [SerializeField]
        private Vector3 _abortToPosition = Vector3.negativeInfinity;
        
        
        public ColliderEvents ForceColliderEvents => _forceColliderEvents;
        public WormholeVisualsSO VisualsSO => _visualsSO;
        /// <summary>
        /// Requires a non-empty _targets, since it indexes the list directly.
        /// </summary>
        private COMMON_Wormhole CurrentTarget => _targets[_currentExitIndex];
        public Vector3 ProjectedForceDirection
        {
            // For example, with up pointing along world X and both multipliers at 1, this gives
            // (1, 1, 0), which has a length of about 1.41.
            get => transform.up * _forwardVelocityMultiplier + Vector3.up * _upwardVelocityMultiplier;
        }
        public Vector3 OffsetDirection
        {
            get
            {
                // Written by the entry wormhole onto its exit just before an object is placed, so
                // on the exit it describes the latest arriving object.
                return _offsetDirection;
            }
        }
        public float OffsetBound
        {
            get
            {
                return _offsetBound;
            }
        }
        public float OffsetQuantity
        {
            get
            {
                // The entry offset length divided by the entry's _offsetBound.
                return _offsetQuantity;
            }
        }
        public bool FlipCamera
        {
            get
            {
                // Set by OnPlayerCharacterEnterInPortal for the latest character arrival.
                return _flipCamera;
            }
        }

        /// <summary>
        /// Slack in units allowed by IsCharacterWithinUseDistance beyond the depth at which the
        /// character entered.
        /// </summary>
        private const float _characterUseDistance = 5f;
        private bool _flipCamera = false;
        private bool _blocked = false;
        private int _currentExitIndex = 0;
        /// <summary>
        /// RMI indices returned by RegisterRemoteMethods; each stays -1 until registration has run.
        /// </summary>
        private int _openIndex = -1;
        private int _closeIndex = -1;
        private int _blockAnimationIndex = -1;
        private int _teleportAnimationIndex = -1;
        /// <summary>
        /// Set by Close and cleared by Open; while it is true, the trigger and the force volume
        /// ignore everything.
        /// </summary>
        private bool _closed = false;
        private float _offsetQuantity = 0f;
        private Vector3 _offsetDirection = Vector3.zero;
        /// <summary>
        /// Colliders currently keeping this wormhole closed; only filled on the server.
        /// </summary>
        private List<Collider> _blockingElements = new List<Collider>();
        /// <summary>
        /// Wormholes whose _targets list this one, filled during their Awake through
        /// AddLinkedWormhole.
        /// </summary>
        private List<COMMON_Wormhole> _linkedWormholes = new List<COMMON_Wormhole>();
        /// <summary>
        /// Network id hashes shared by every wormhole; an id may appear more than once, and each
        /// Add is paired with one timed Remove.
        /// </summary>
        public static List<int> IgnoreList = new List<int>();
        private ParticleSystemPool _vfxPoolInstance;
        /// <summary>
        /// Holds a layer index from NameToLayer rather than a bit mask, and is compared directly
        /// with gameObject.layer.
        /// </summary>
        private int _playerLayerMask;
        /// <summary>
        /// Cached waits for _ignoreTime and _cameraResetTime, built once in Awake.
        /// </summary>
        private WaitForSeconds _ignoreWait;
        private WaitForSeconds _cameraWait;
        /// <summary>
        /// The running blocked animation, kept so that a new block restarts it instead of
        /// overlapping it.
        /// </summary>
        private Coroutine _blockedAnimationRoutine;

        private Collider _visualTriggerCollider;


        // FUNCTIONS
        protected override void RegisterRemoteMethods()
        {
            // Each index is later passed to InvokeMethodEverywhere to run the matching method on
            // every machine; the name strings match the private RMI methods below.
            _openIndex = RegisterRemoteMethod("OpenEvent", typeof(System.Action));
            _closeIndex = RegisterRemoteMethod("CloseEvent", typeof(System.Action));
            _blockAnimationIndex = RegisterRemoteMethod("BlockEvent", typeof(System.Action<bool>));
            _teleportAnimationIndex = RegisterRemoteMethod("TeleportEvent", typeof(System.Action));
        }

        protected override void Awake()
        {
            base.Awake();

            _visualTriggerCollider = _wormholeColliderEvents.gameObject.GetComponent<Collider>();
            // Falls back to the first exit, e.g. _startingTargetIndex 5 with three targets gives
            // 0. This must run before MatchTargetColor and CacheNetIdentifierOfPortals, which both
            // read CurrentTarget.
            _currentExitIndex = (_startingTargetIndex >= _targets.Count || _startingTargetIndex < 0) ? 0 : _startingTargetIndex;
            _ignoreWait = CoroutineUtils.WaitForSeconds.Get(_ignoreTime);
            _cameraWait = CoroutineUtils.WaitForSeconds.Get(_cameraResetTime);
            _playerLayerMask = LayerMask.NameToLayer("Player");

            _wormholeColliderEvents.OnTriggerEnterAction += OnWormholeTriggerEnter;
            // OnDestroy checks the same flag and server state, so subscriptions and
            // unsubscriptions stay paired.
            if (_shouldApplyForces)
            {
                _forceColliderEvents.OnTriggerStayAction += OnForceTriggerStay;
            }

            // Blockage tracking runs only on the server, which then opens and closes the portal on
            // every machine through RMIs.
            if (GameState.IsGameServer)
            {
                _blockageColliderEvents.OnTriggerStayAction += OnBlockageTriggerStay;
                _blockageColliderEvents.OnTriggerExitAction += OnBlockageTriggerExit;
            }

            if (_vfxPool != null)
            {
                _vfxPoolInstance = MIVAREX.Utility.Singleton<ObjectPoolManager>.Instance.GetPool(_vfxPool);
            }

            // Registers this wormhole with each exit so that the exit can tell it when it is
            // destroyed.
            foreach (var target in _targets)
            {
                target.AddLinkedWormhole(this);
            }

            if (_matchVisualsWithTarget)
            {
                MatchTargetColor();
            }
            else
            {
                _visuals.SetVisuals(_visualsSO, _unidirectionalEnter);
            }

            ChangeVFXToOpen();
            if (_blockedParticles != null)
            {
                _blockedParticles.SetActive(false);
            }

            // Logs an error for any portal that has neither a GeometryHashID nor a
            // MIVAREXNetObject.
            CacheNetIdentifierOfPortals(true);
        }

        private void OnDestroy()
        {
            _wormholeColliderEvents.OnTriggerEnterAction -= OnWormholeTriggerEnter;
            if (_shouldApplyForces)
            {
                _forceColliderEvents.OnTriggerStayAction -= OnForceTriggerStay;
            }

            if (GameState.IsGameServer)
            {
                _blockageColliderEvents.OnTriggerStayAction -= OnBlockageTriggerStay;
                _blockageColliderEvents.OnTriggerExitAction -= OnBlockageTriggerExit;
            }

            // Each linked wormhole drops this one from its targets, moving or closing its exit as
            // needed.
            foreach (var target in _linkedWormholes)
            {
                target.WarnLinkedWormholesAboutDestroy(this);
            }
        }

        /// <summary>
        /// Scene aid: red shows the exit direction, green the portal's facing, and yellow the
        /// offset bound along the right axis.
        /// </summary>
        private void OnDrawGizmos()
        {
            // Expected Direction
            Debug.DrawLine(transform.position, transform.position + ProjectedForceDirection, Color.red);

            // Forward Direction of Portal
            Debug.DrawLine(transform.position, transform.position + transform.up, Color.green);

            // Offset
            if (_offsetEnabled)
            {
                Debug.DrawLine(transform.position, transform.position + transform.right * _offsetBound, Color.yellow);
            }
        }


        // EVENTS

        private void OnWormholeTriggerEnter(Collider ObjectCollider)
        {
            // Check for Early Out
            if (_closed || ObjectCollider.isTrigger)
                return;

            // bIsCharacter also covers ragdoll colliders, and FGCC may still be null.
            bool bIsCharacter = GameState.IsPlayerOrRagdollCollider(ObjectCollider, out FallGuysCharacterController FGCC);
            if (bIsCharacter)
            {
                // Only the owning client starts a character teleport, passing the point on the
                // character's collider that is nearest the portal centre.
                if (FGCC != null && FGCC.IsControlledLocally && ShouldApplyWormholeToCharacter(FGCC))
                {
                    // Teleport Character.
                    var EntryPoint = ObjectCollider.ClosestPoint(transform.position);
                    FGCC.PortalMotorFunction.RequestPortalTeleport_Local(this, EntryPoint);
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.VictoriaTeleport2D);
                }
            }
            else // Check for Objects.
            {
                // Objects are moved only on the server.
                if (GameState.IsGameServer)
                {
                    // PlayerProp Transition and Release Player
                    if (ObjectCollider.gameObject.CompareTag("CarryObject") && ObjectCollider.gameObject.layer == _playerLayerMask)
                        return;

                    // Colliders on blocker layers are left to the blockage volume, which closes
                    // the portal instead.
                    if (!ObjectCollider.isTrigger && !_blockageLayerMask.MatchesLayer(ObjectCollider.gameObject.layer))
                    {
                        ProcessMIVAREXNetObjectCollision(ObjectCollider);
                    }
                }
            }
        }

        private void ProcessMIVAREXNetObjectCollision(Collider ObjectCollider)
        {
            // Check if Object Teleportation is Enabled
            if (_applyOnMIVAREXNetObject)
            {
                // Searches the parents, so a child collider of a networked object still finds that
                // object.
                MIVAREXNetObject mivarexNetObject = ObjectCollider.GetComponentInParent(typeof(MIVAREXNetObject)) as MIVAREXNetObject; 
                // The ignore check stops an object from bouncing straight back, because the exit
                // adds the object to the shared list before moving it.
                if (mivarexNetObject != null && !ShouldIgnore(mivarexNetObject.NetID.GetHashCode()))
                {
                    //entry direction
                    _offsetDirection = Vector3.zero;
                    _offsetQuantity = 0f;
                    if (CurrentTarget._offsetEnabled)
                    {
                        // Projects the object's position onto this wormhole's plane. For example,
                        // a point 1 unit to the side with _offsetBound 2 gives quantity 0.5, which
                        // an exit with bound 4 turns into 2 units.
                        Vector3 closestPointOnCurrentPlane = MathUtils.GetClosestPointOnPlane(CachedTransform.up, CachedTransform.position, ObjectCollider.transform.position);
                        _offsetDirection = closestPointOnCurrentPlane - transform.position;

                        _offsetQuantity = _offsetDirection.magnitude / _offsetBound;
                        _offsetDirection.Normalize();
                    }

                    // The offset is handed over in world space, unrotated, before the exit places
                    // the object.
                    CurrentTarget._offsetDirection = _offsetDirection;
                    CurrentTarget._offsetQuantity = _offsetQuantity;
                    CurrentTarget.HandleMIVAREXNetObjectEnterWormhole(mivarexNetObject);
                    // Only the server sends this, so clients see the animation through the RMI.
                    InvokeMethodEverywhere_PortalAnimation();
                }
            }
        }

        private void OnForceTriggerStay(Collider ObjectCollider)
        {
            // Early out
            if (_closed || ObjectCollider.isTrigger)
                return;

            if (ObjectCollider.attachedRigidbody == null)
                return;

            // Measured from the rigidbody position, so a large collider uses its body's origin.
            var dirToObject = ObjectCollider.attachedRigidbody.position - transform.position;
            // For example, with _unidirectionalLimit 0, an object 1 unit behind the plane gives a
            // dot of -1 and counts as backface.
            bool bIsAtBackface = _unidirectionalEnter && Vector3.Dot(transform.up, dirToObject) < _unidirectionalLimit;
            bool bIsCharacter = GameState.IsPlayerOrRagdollCollider(ObjectCollider, out FallGuysCharacterController hitFGCC);

            if (bIsCharacter && !ShouldIgnore(hitFGCC.NetObject.NetID.GetHashCode()))
            {
                // Handle on the Server or the owning client.
                if (GameState.IsGameServer || (hitFGCC.IsControlledLocally))
                {
                    // Bump the character if _applyOnFGCC is disabled.
                    if (!_applyOnFGCC)
                    {
                        HandlePlayerCharacterEnterInForceVolume(hitFGCC, bIsAtBackface);
                    }
                    // Only apply backface logic if user is going through a Unidirectional Portal.
                    else if (bIsAtBackface)
                    {
                        // Normalizing a zero velocity gives zero, so a character standing behind
                        // the portal is not bumped; only one moving along the facing direction is.
                        float dirDot = Vector3.Dot(transform.up, Vector3.Normalize(hitFGCC.RigidBody.velocity));
                        if (dirDot > 0f)
                        {
                            HandlePlayerCharacterEnterInForceVolume(hitFGCC, bIsAtBackface);
                        }
                    }
                }
            }
            else
            {
                // Object block
                if (GameState.IsGameServer)
                {
                    // Check object size.
                    var maxBoundsValue = ObjectCollider.bounds.size.magnitude;
                    bool bIsObjectSizeGood = maxBoundsValue <= _maxObjectSize && maxBoundsValue >= _minObjectSize;
                    // Objects that pass the size check while object teleport is enabled are left
                    // for the wormhole trigger; all others are bumped.
                    if (!_applyOnMIVAREXNetObject || !bIsObjectSizeGood)
                    {
                        HandleMIVAREXNetObjectEnterInForceVolume(ObjectCollider, bIsAtBackface);
                    }
                }
            }
        }

        // HANDLE TELEPORT
        private bool ShouldApplyWormholeToCharacter(FallGuysCharacterController fgcc)
        {
            // Repeats the caller's local control check, and also requires the character to be off
            // the ignore list.
            return _applyOnFGCC && fgcc.IsControlledLocally && !ShouldIgnore(fgcc.NetObject.NetID.GetHashCode());
        }

        /// <summary>
        /// Runs on the exit wormhole, so its position, offset bound and ProjectedForceDirection
        /// decide where and how the object leaves; the VFX plays at this wormhole's own current
        /// target.
        /// </summary>
        private void HandleMIVAREXNetObjectEnterWormhole(MIVAREXNetObject mivarexNetObject)
        {
            // The id is ignored first, so the object touching the exit's trigger does not start
            // another teleport.
            AddToIgnoreList(mivarexNetObject.NetID.GetHashCode());

            HandleVFX();

            // Teleport the object
            mivarexNetObject.CachedTransform.position = CachedTransform.position + _offsetBound * _offsetQuantity * _offsetDirection;
            if (mivarexNetObject.GetNetTransform().HasRigidBody)
            {
                var rb = mivarexNetObject.GetComponent<Rigidbody>();
                // Keeps the old speed but replaces the direction; e.g. a speed of 10 with
                // ProjectedForceDirection (1, 1, 0) gives (10, 10, 0).
                var objectSpeed = rb.velocity.magnitude;
                var velocity = ProjectedForceDirection * objectSpeed;
                rb.velocity = velocity;
            }
        }

        private void HandlePlayerCharacterEnterInForceVolume(FallGuysCharacterController FGCC, bool bIsAtBackface)
        {
            // Get Force Data for bumping player
            Vector3 forceDirection = FGCC.RigidBody.centerOfMass + FGCC.CachedTransform.position - transform.position; 
            // Flattening keeps the push horizontal; a character straight above the centre gives a
            // zero vector and therefore no force.
            forceDirection = Vector3.ProjectOnPlane(forceDirection, Vector3.up);
            Vector3 force = forceDirection.normalized * _playerBumpForce;

            // Apply Force
            FGCC.ApplyExternalForce(forceDirection, force, FGCC.CachedTransform.position, CachedGameObject,
                                    _shouldBumpRagdoll, ForceMode.Acceleration);

            // Trigger Animation
            if (GameState.IsGameServer)
            {
                InvokeMethodEverywhere(_blockAnimationIndex, bIsAtBackface);
            }

            // Prevent Collision Spam
            AddToIgnoreList(FGCC.NetObject.NetID.GetHashCode(), fgcc: FGCC);
        }

        private void OnPlayerCharacterEnterInPortal(FallGuysCharacterController FGCC)
        {
            // Called on the exit wormhole, so this compares the exit's facing with the facing of
            // the exit's own current target.
            _flipCamera = _flipCameraCheckEnabled && Vector3.Dot(CachedTransform.up, CurrentTarget.CachedTransform.up) > _flipCameraLimit;

            if (_recenterCamera)
            {
                Events.Broadcaster.Instance.Broadcast(new RecenterAndSnapCameraNextFrame());
            }

            // Ignoring the character on arrival keeps the exit trigger from sending it straight
            // back.
            AddToIgnoreList(FGCC.NetObject.NetID.GetHashCode(), fgcc: FGCC);
            HandleVFX();
            // The translation is the vector from the character to this wormhole.
            HandleCamera(CachedTransform.position - FGCC.CachedTransform.position, _flipCamera);
        }

        private void HandleMIVAREXNetObjectEnterInForceVolume(Collider ObjectCollider, bool bIsAtBackface)
        {
            if (!GameState.IsGameServer)
            {
                GDbg.DebugLogWarning("[COMMON_Wormhole][HandleMIVAREXNetObjectEnterInForceVolume] Attempted to enter in a Server function while not being it!");
                return;
            }

            MIVAREXNetObject mivarexNetObject = ObjectCollider.GetComponentInParent(typeof(MIVAREXNetObject)) as MIVAREXNetObject;
            // Objects behind a one-way portal are skipped here using the zero threshold, whatever
            // _unidirectionalLimit is.
            if (mivarexNetObject == null || ShouldIgnore(mivarexNetObject.NetID.GetHashCode()) || ShouldIgnoreAtBackface(ObjectCollider.transform.position))
                return;

            Rigidbody rb;
            // Looks on the collider first and then up the hierarchy for the body to push.
            if (!ObjectCollider.TryGetComponent(out rb))
            {
                rb = ObjectCollider.GetComponentInParent<Rigidbody>();
            }

            // Kinematic bodies ignore forces, so they are neither pushed nor trigger the
            // animation.
            if (rb == null || rb.isKinematic)
                return;

            //calculate bump force
            Vector3 forceDirection = rb.centerOfMass + rb.transform.position - transform.position;
            forceDirection = Vector3.ProjectOnPlane(forceDirection, Vector3.up);
            Vector3 force = forceDirection.normalized * _objectBumpForce;
            // VelocityChange ignores mass, so every object gets the same speed change of
            // _objectBumpForce.
            rb.AddForceMT(force, ForceMode.VelocityChange);

            InvokeMethodEverywhere(_blockAnimationIndex, bIsAtBackface);

            //prevent collision spam on same object
            AddToIgnoreList(mivarexNetObject.NetID.GetHashCode());
        }

        private void OnBlockageTriggerStay(Collider other)
        {
            // Each blocker is handled once until it leaves, and blockers behind a one-way portal
            // never close it.
            if (_blockingElements.Contains(other) || ShouldIgnoreAtBackface(other.transform.position))
                return;

            // Static level geometry and carried objects never count as blockers, even when they
            // are on a blocker layer.
            StaticGeometryHashID staticGeometry = other.GetComponent<StaticGeometryHashID>();
            if (staticGeometry != null)
                return;

            if (other.CompareTag("CarryObject"))
                return;

            if (IsBlockingElement(other))
            {
                // Only the first blocker sends the close RMI, which closes this wormhole and its
                // current exit everywhere.
                if (!_closed)
                {
                    InvokeMethodEverywhere(_closeIndex);
                }

                _blockingElements.Add(other);
            }
        }

        private void OnBlockageTriggerExit(Collider other)
        {
            if (!_blockingElements.Contains(other))
                return;

            _blockingElements.Remove(other);
            // Reopens only when neither end has blockers left, because the close affected both
            // ends.
            if (!HasBlockingElements() && !CurrentTarget.HasBlockingElements())
            {
                InvokeMethodEverywhere(_openIndex);
            }
        }

        private bool IsBlockingElement(Collider other)
        {
            // A blocker is a solid, non-character collider on one of the _blockageLayerMask
            // layers.
            return !GameState.IsPlayerOrRagdollCollider(other) && !other.isTrigger
                && _blockageLayerMask.MatchesLayer(other.gameObject.layer);
        }

        public bool HasBlockingElements()
        {
            return _blockingElements.Count != 0;
        }

        private bool ShouldIgnore(int id)
        {
            return IgnoreList.Contains(id);
        }

        /// <summary>
        /// The id comes off the list after _ignoreTime; adding the same id twice keeps it ignored
        /// until the second removal.
        /// </summary>
        public void AddToIgnoreList(int id, FallGuysCharacterController fgcc = null)
        {
            IgnoreList.Add(id);
            // The removal coroutine runs on this wormhole, so it needs this component to stay
            // active for the wait.
            StartCoroutine(RemoveFromIgnoreList(id));
        }

        private void InvokeMethodEverywhere_PortalAnimation()
        {
            if (GameState.IsGameServer)
            {
                InvokeMethodEverywhere(_teleportAnimationIndex);
            }
        }

        private IEnumerator RemoveFromIgnoreList(int id)
        {
            yield return _ignoreWait;
            // Removes a single occurrence, matching one Add.
            IgnoreList.Remove(id);
        }

        private void StartBlockedAnimation(bool onlyBackface)
        {
            if (_blockedAnimationRoutine != null)
            {
                StopCoroutine(_blockedAnimationRoutine);
            }

            // Stopping the old routine first means a block during a running animation starts over
            // from zero activation.
            _blockedAnimationRoutine = StartCoroutine(BlockedAnimation(onlyBackface));
        }

        private IEnumerator BlockedAnimation(bool onlyBackface)
        {
            var delta = 0f;
            if (_blockedParticles != null)
            {
                _blockedParticles.SetActive(true);
            }

            // Ramps activation from 0 towards 1; e.g. with 0.25 s and delta 0.1 the value is 0.4.
            // A zero duration skips the loop.
            while (delta < _blockAnimationTimeIn)
            {
                _visuals.SetBlockedActivation(delta / _blockAnimationTimeIn, onlyBackface);
                delta += Time.deltaTime;
                yield return null;
            }

            // Sets the exact end value, because the loop exits before reaching it.
            _visuals.SetBlockedActivation(1, onlyBackface);

            yield return CoroutineUtils.WaitForSeconds.Get(_blockAnimationTimeStay);

            delta = 0f;
            while (delta < _blockAnimationTimeOut)
            {
                // Mirrors the ramp in, going from 1 down towards 0.
                _visuals.SetBlockedActivation((_blockAnimationTimeOut - delta) / _blockAnimationTimeOut, onlyBackface);
                delta += Time.deltaTime;
                yield return null;
            }

            _visuals.SetBlockedActivation(0, onlyBackface);
            if (_blockedParticles != null)
            {
                _blockedParticles.SetActive(false);
            }

            // Cleared to mark that no animation is running.
            _blockedAnimationRoutine = null;
        }

        private void StartTeleportVisuals()
        {
            _visuals.StartTeleportAnimation();
        }

        private void ChangeVFXToOpen()
        {
            if (_visualsOpen != null)
            {
                _visualsOpen.SetActive(true);
            }

            if (_visualsClose != null)
            {
                _visualsClose.SetActive(false);
            }
        }

        private void ChangeVFXToClosed()
        {
            if (_visualsOpen != null)
            {
                _visualsOpen.SetActive(false);
            }

            if (_visualsClose != null)
            {
                _visualsClose.SetActive(true);
            }
        }

        // VFX - Called from Character
        private void HandleVFX()
        {
            // Plays the effect at this wormhole's current target, which is where things come out
            // when this is called on an entry.
            CurrentTarget.PlayVFX();
        }

        public void PlayVFX()
        {
            // Wormholes without a VFX pool play nothing.
            _vfxPoolInstance?.PlayOneShotAndReturn(Vector3.zero, Quaternion.identity, _vfxHolder, true, true, true);
        }

        // COLOR - Match With target
        private void MatchTargetColor()
        {
            // Reads the target's own _visualsSO field, not whatever the target currently displays.
            _visuals.SetVisuals(CurrentTarget._visualsSO, _unidirectionalEnter);
        }


        // LINKED PORTALS
        private void AddLinkedWormhole(COMMON_Wormhole wormhole)
        {
            // Called by every wormhole that lists this one as a target, once for each entry in its
            // list.
            _linkedWormholes.Add(wormhole);
        }

        private void WarnLinkedWormholesAboutDestroy(COMMON_Wormhole wormhole)
        {
            // Runs on an entry wormhole when one of its listed exits is destroyed.
            if (!_targets.Contains(wormhole))
                return;

            // The index is taken before Remove, because removal shifts later entries down.
            int removedIndex = _targets.IndexOf(wormhole);
            _targets.Remove(wormhole);

            // With no exits left, the wormhole is marked closed without changing its visuals.
            if (_targets.Count == 0)
            {
                Close(false);
            }
            else if (removedIndex < _currentExitIndex)
            {
                // Remove shifts later entries down one, so the index follows the current exit.
                _currentExitIndex--;
            }
            else if (removedIndex == _currentExitIndex)
            {
                // The exit moves to the portal that followed the destroyed one, wrapping around.
                _currentExitIndex--;
                // With exits A, B and C and C current, removing C leaves index 1, which
                // ChangeToNextTarget wraps to 0 and so picks A. Removing A while it is current
                // gives -1 and then 0. This also refreshes EndPortalIdentifier.
                ChangeToNextTarget();
            }
        }

        private void HandleCamera(Vector3 translation, bool flipCamera)
        {
            // Each override is raised only when it is enabled in the data, and one reset coroutine
            // undoes whichever were raised.
            if (_cameraData.OverrideBindingMode)
            {
                Broadcaster.Instance.RaiseEvent(new OverrideCloseCameraBindingModeEvent(_cameraData.BindingMode, true));
            }

            if (_cameraData.OverrideCameraDistance)
            {
                Broadcaster.Instance.RaiseEvent(new OverrideCloseCameraDistanceMultiplierEvent(_cameraData.CameraDistance));
            }

            if (_cameraData.OverrideBindingMode || _cameraData.OverrideCameraDistance)
            {
                StartCoroutine(ResetCameraOverride());
            }

            // The camera snap is always raised, even without overrides.
            Broadcaster.Instance.RaiseEvent(new TranslateAndSnapCameraEvent(translation, flipCamera));
        }

        private IEnumerator ResetCameraOverride()
        {
            // A second arrival within this wait starts another, separate reset coroutine.
            yield return _cameraWait;
            if (_cameraData.OverrideBindingMode)
            {
                Broadcaster.Instance.RaiseEvent(ResetCloseCameraBindingModeEvent.Instance);
            }

            if (_cameraData.OverrideCameraDistance)
            {
                Broadcaster.Instance.RaiseEvent(ResetCloseCameraDistanceEvent.Instance);
            }
        }

        // RMIs
        private void OpenEvent()
        {
            // Opens both ends, matching CloseEvent.
            Open();
            CurrentTarget.Open();
        }

        private void CloseEvent()
        {
            Close();
            CurrentTarget.Close();
        }
        private void Open()
        {
            _closed = false;

            _visuals.StartOpenAnimation();
            ChangeVFXToOpen();
        }

        /// <summary>
        /// bUpdateVFX is false when the last target is removed, so only the flag changes.
        /// </summary>
        private void Close(bool bUpdateVFX = true)
        {
            _closed = true;

            if (bUpdateVFX)
            {
                _visuals.StartCloseAnimation();
                ChangeVFXToClosed();
            }
        }

        private void BlockEvent(bool onlyBackface)
        {
            // onlyBackface chooses which face the blocked animation shows on each machine that
            // runs the RMI.
            Broadcaster.Instance.RaiseEvent(new WormholeOnBlockedEvent(gameObject));
            StartBlockedAnimation(onlyBackface);
        }

        private void TeleportEvent()
        {
            // Raises the teleport event naming this wormhole and its exit, then animates both
            // ends.
            Broadcaster.Instance.RaiseEvent(new WormholeOnTeleportEvent(gameObject, CurrentTarget));
            StartTeleportVisuals();
            CurrentTarget.StartTeleportVisuals();
        }


        //PUBLIC FUNCTIONS
        public void ChangeToNextTarget()
        {
            // Wraps round; e.g. three targets at index 2 go to 0. Only EndPortalIdentifier
            // changes, while StartPortalIdentifier stays this wormhole.
            _currentExitIndex++;
            _currentExitIndex %= _targets.Count;
            EndPortalIdentifier = CacheNetIdentifierOfPortal(CurrentTarget, true);
            StartTeleportVisuals();
            if (_matchVisualsWithTarget)
            {
                MatchTargetColor();
            }
        }

        public void ChangeToTarget(int index)
        {
            // Out-of-range indices are ignored, leaving everything unchanged.
            if (index >= _targets.Count || index < 0)
                return;

            _currentExitIndex = index;
            EndPortalIdentifier = CacheNetIdentifierOfPortal(CurrentTarget, true);
            StartTeleportVisuals();
            if (_matchVisualsWithTarget)
            {
                MatchTargetColor();
            }
        }
        public void AssignTarget(COMMON_Wormhole targetWormhole)
        {
            // Duplicates are rejected.
            if (_targets.Contains(targetWormhole))
                return;

            // Appends without moving _currentExitIndex, so the new wormhole becomes the exit only
            // if the list was empty.
            _targets.Add(targetWormhole);
            EndPortalIdentifier = CacheNetIdentifierOfPortal(CurrentTarget, true);
            StartTeleportVisuals();
            if (_matchVisualsWithTarget)
            {
                MatchTargetColor();
            }
        }

        public void ClearExistingAndAddNewTarget(COMMON_Wormhole targetWormhole)
        {
            if (!_targets.IsNullOrEmpty())
            {
                _targets.Clear();
            }
            // Resetting the index makes the newly added wormhole the current exit.
            _currentExitIndex = 0;
            AssignTarget(targetWormhole);
        }

        private bool IsPointAtBackface(Vector3 point)
        {
            // Strictly behind the plane through the centre with normal up; points on the plane
            // count as front.
            return Vector3.Dot(transform.up, point - transform.position) < 0;
        }

        private bool ShouldIgnoreAtBackface(Vector3 point)
        {
            return _unidirectionalEnter && IsPointAtBackface(point);
        }
        public Vector3 AbortToPosition
        {
            get
            {
                // The default is 1.5 units along the negative forward axis; e.g. a portal at the
                // origin with forward +Z gives (0, 0, -1.5).
                var abortToPosition = _abortToPosition.Equals(Vector3.negativeInfinity) 
                    ? CachedTransform.position - CachedTransform.forward * 1.5f 
                    : _abortToPosition;
                return abortToPosition;
            }
        }
        public Collider PortalCollider => _visualTriggerCollider;
        public JointTargetDescription StartPortalIdentifier { get; private set; }
        public JointTargetDescription EndPortalIdentifier { get; private set; }

        public bool IsCharacterWithinUseDistance(Vector3 CharacterPosition, Vector3 PortalEntryPoint)
        {
            //calculate distance between character and portal, and subtract from it the distance that it entered the portal
            var distance = Vector3.Distance(CharacterPosition, CachedTransform.position);
            var entryPointDistance = Vector3.Distance(CachedTransform.position, PortalEntryPoint);
            if (distance - entryPointDistance > _characterUseDistance)
                return false;

            return true;
        }

        public bool IsBlocked()
        {
            return _blocked;
        }

        public void OnPortalConfirmed_Local(FallGuysCharacterController FGCC)
        {
            // Guards against a null entry in _targets.
            if (CurrentTarget == null)
            {
                GDbg.DebugLogError("[COMMON_Wormhole][OnPortalConfirmed_Local] Requested Target Portal Teleport but Target Portal is NULL.");
                return;
            }

            // Arrival work (ignore list, VFX and camera) runs on the exit, not on this wormhole.
            CurrentTarget.OnPlayerCharacterEnterInPortal(FGCC);
        }

        public void OnPortalSucceeded_Server()
        {
            if (!GameState.IsGameServer)
            {
                GDbg.DebugLogError($"[MotorFunctionPortal][OnPortalSucceeded_Server] Attempted to enter in a Server function while not being it!");
                return;
            }

            // Plays the teleport animation on every machine, sent from the server.
            InvokeMethodEverywhere_PortalAnimation();
        }

        public string GetDebugInfo()
        {
            return "";
        }

        private void CacheNetIdentifierOfPortals(bool bLogErrors)
        {
            // Start always names this wormhole; End follows the current exit and is refreshed
            // whenever the exit changes.
            StartPortalIdentifier = CacheNetIdentifierOfPortal(this, bLogErrors);
            EndPortalIdentifier = CacheNetIdentifierOfPortal(CurrentTarget, bLogErrors);
        }

        private JointTargetDescription CacheNetIdentifierOfPortal(COMMON_Wormhole portalToCache, bool bLogErrors)
        {
            JointTargetDescription result;
            
            // A GeometryHashID anywhere below the portal takes priority and marks it static;
            // otherwise a MIVAREXNetObject on the portal itself marks it dynamic.
            GeometryHashID ghid = portalToCache.GetComponentInChildren<GeometryHashID>();
            if (ghid != null)
            {
                result = new JointTargetDescription(new MIVAREXNetID(ghid.HashID), JointTargetObjectType.Static);
            }
            else
            {
                if (portalToCache.TryGetComponent(out MIVAREXNetObject mivarexNetObject))
                {
                    result = new JointTargetDescription(mivarexNetObject.NetID, JointTargetObjectType.Dynamic);
                }
                else
                {
                    // A null result is returned as is, so the identifier properties can be null
                    // for portals without either component.
                    result = null;
                    if (bLogErrors)
                    {
                        GDbg.DebugLogError($"[COMMON_Wormhole][CacheNetIdentifierOfPortal] There is no netId on {portalToCache.name} and it will not work!");
                    }
                }
            }

            return result;
        }
    }
}
