/*
 * Runs a launch board as a small state machine driven from FixedUpdate: Primed, then PreFlip, then
 * Flipping, then Idle (double-sided) or Reset (single-sided), and back to Primed. A landing on the
 * primed end comes in through OnCollisionEnter, either directly or forwarded from other bodies'
 * collider events. It is checked for the contacts involved, its speed, its angle and the side it
 * hit. On the authority a valid landing starts PreFlip; on a client, the local player instead
 * sends an activation request, and Activate is the entry point that starts PreFlip for such a
 * request. During PreFlip the bodies stacked on the landing end are gathered, and their mass
 * points choose a launch force that InvokeFlip clamps and hands to Flip. While Flipping,
 * OnTriggerStay launches bodies on the other end together with everything resting on them, and
 * their collisions with the board stay off until a delay has passed.
 */
using System.Collections;
using System.Collections.Generic;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using UnityEngine;
using CoroutineUtils = Rennelor.Tools.Utils.CoroutineUtils;
using FG.Common;
using FG.Common.Character;
using FG.Common.Fraggle;

namespace Levels
{
    [RequireComponent(typeof(BounceBoardAudio))]
    [RequireComponent(typeof(Rigidbody))]
    public class COMMON_BounceBoard : FG.Common.Network.RMIBehaviour, IActivateable
    {
        /// <summary>
        /// Distance each stacked body's box is swept upward when searching for bodies resting on
        /// top of it.
        /// </summary>
        const float _maxBoxCastDistance = 0.25f;
        /// <summary>
        /// How long PreFlip waits before the launch force is computed; during that time
        /// OnTriggerStay can still add bodies to the triggering stack.
        /// </summary>
        const float _preFlipTime = 0.033f;
        const float _flipRotationTime = 0.0625f;
        /// <summary>
        /// Used three ways: how long Idle lasts before re-priming, how long the Reset rotation
        /// takes, and the delay before board collisions are restored.
        /// </summary>
        const float _resetTime = 0.125f;
        /// <summary>
        /// Minimum downward impact speed, along the holder's local up axis, that counts as a
        /// landing.
        /// </summary>
        const float _velocityThreshold = 4.5f;
        const float _collisionAngleDeviationAllowance = 60f;
        /// <summary>
        /// Fractions of flip or reset progress at which the outgoing model is hidden and then the
        /// incoming one shown; between the two both models are hidden.
        /// </summary>
        const float _toggleFirstModelRatio = 0.433f;
        const float _toggleSecondModelRatio = 0.556f;
        /// <summary>
        /// How long after a player starts standing on this board their recorded hit velocity may
        /// still validate a slow landing.
        /// </summary>
        const float _collisionReconciliationTime = 0.5f;
        /// <summary>
        /// Values of _direction, which also travel through the remote Flip call and into the VFX.
        /// </summary>
        const int _right = 0;
        const int _left = 1;
        /// <summary>
        /// Static query buffers shared by every board instance; their results are only valid until
        /// the next query writes the same array, and hits beyond the array length are not returned.
        /// </summary>
        private static RaycastHit[] _raycastHits = new RaycastHit[16];
        private static ContactPoint[] _contactPoints = new ContactPoint[32];
        private static Collider[] _hitColliders = new Collider[16];

        /// <summary>
        /// Upper bound that InvokeFlip clamps every launch force to.
        /// </summary>
        [SerializeField] float _maxLaunchForce = 60f;
        [SerializeField] float _launchAngle = 45f;
        /// <summary>
        /// Local-x distance from the holder's origin beyond which a landing counts; Awake mirrors
        /// it into the left and right zones.
        /// </summary>
        [SerializeField] float _triggerZoneThreshold = 0.85f;
        /// <summary>
        /// Scales launch velocity for non-player bodies: with 0.5 and a force of 48, an object
        /// leaves at 24 while a player leaves at 48.
        /// </summary>
        [SerializeField] float _objectLaunchForceMultiplier = 0.5f;
        /// <summary>
        /// When false, only the right end triggers and launches, and after each flip the board
        /// swings back through Reset instead of staying over.
        /// </summary>
        [SerializeField] bool _doubleSided = true;
        /// <summary>
        /// Scanned in array order, and the first threshold the mass reaches wins, so entries must
        /// be listed from highest threshold to lowest.
        /// </summary>
        [SerializeField] MassBucket[] _massBuckets;
        /// <summary>
        /// Also scanned first-match in array order; the first entry's threshold also serves as the
        /// points target at which stack gathering stops.
        /// </summary>
        [SerializeField] PointsBucket[] _pointsBuckets;
        /// <summary>
        /// Evaluated at the landing's relative speed to scale the bucket force.
        /// </summary>
        [SerializeField] AnimationCurve _launchForceVelocityMultiplierCurve;
        [SerializeField] Transform _holder;
        [SerializeField] Rigidbody _rigidbody;
        [SerializeField] LayerMask _layerMask;
        /// <summary>
        /// The board's own colliders; collisions between these and each launched body are switched
        /// off for the duration of the launch.
        /// </summary>
        [SerializeField] List<Collider> _colliders;
        /// <summary>
        /// A landing is rejected if any contact point involves this collider on the board's side.
        /// </summary>
        [SerializeField] Collider _invalidCollider;
        [SerializeField] GameObject _leftModelHolder;
        [SerializeField] GameObject _rightModelHolder;
        [Tooltip("To check validity of additional colliders when flipping")]
        [SerializeField] Bounds _launchValidityBounds;
        [SerializeField] bool _debugShowLaunchValidityChecker;
        [SerializeField] BounceBoardVFX _vfx;
        /// <summary>
        /// The two markers swap positions on every completed flip and reset;
        /// CheckObjectShouldBeFlipped compares an object's distance to each.
        /// </summary>
        [SerializeField] GameObject _placeWithJumpIndicator;
        [SerializeField] GameObject _placeWithoutJumpIndicator;

        /// <summary>
        /// Starts Primed, and with _direction at its default of 0 the right end is the one that
        /// triggers.
        /// </summary>
        private State _state = State.Primed;
        private float _elapsedStateDuration;
        private Quaternion _startRot;
        private Quaternion _endRot;
        /// <summary>
        /// Target Z angle of the current flip, signed by direction from _originalZRotation.
        /// </summary>
        private float _newZRotation;
        private float _originalZRotation;
        /// <summary>
        /// Each guard lets its model toggle fire once per flip or reset.
        /// </summary>
        private bool _toggledFirstModel;
        private bool _toggledSecondModel;
        /// <summary>
        /// Set in Awake to plus or minus _triggerZoneThreshold: with 0.85, local x below -0.85 is
        /// the left zone and above 0.85 the right.
        /// </summary>
        private float _leftTriggerZoneX;
        private float _rightTriggerZoneX;
        private float _launchForce;
        /// <summary>
        /// _launchAngle is negated for the right direction so that the launch tilts toward the
        /// opposite side.
        /// </summary>
        private float _adaptedLaunchAngle;
        private int _direction;
        /// <summary>
        /// Sum of the mass-bucket points of every body in the triggering stack; reset to 0 whenever
        /// a new stack starts.
        /// </summary>
        private int _massPoints;
        /// <summary>
        /// Curve value for the landing speed; Activate sets it to 1 because the request carries no
        /// speed.
        /// </summary>
        private float _velocityMultiplier;
        /// <summary>
        /// Bodies on the landing end, gathered from the first landing body upward; their total mass
        /// decides the force.
        /// </summary>
        private List<StackedRigidbody> _triggeringFlipRigidbodies = new List<StackedRigidbody>(4);
        /// <summary>
        /// Bodies launched during the current flip, each paired with the position its upward box
        /// cast starts from.
        /// </summary>
        private List<StackedRigidbody> _flippingRigidbodies = new List<StackedRigidbody>(8);
        /// <summary>
        /// Colliders and players whose board collisions must be restored later;
        /// ClearCollisionIgnoring empties both lists.
        /// </summary>
        private List<Collider> _objectsBeingFlipped = new List<Collider>(8);
        private List<FallGuysCharacterController> _playersBeingFlipped = new List<FallGuysCharacterController>(8);
        /// <summary>
        /// Keyed by rigidbody so that several colliders of one body subscribe only once.
        /// </summary>
        private readonly Dictionary<Rigidbody, ColliderEvents> _flipTriggeringColliderEvents = new Dictionary<Rigidbody, ColliderEvents>();
        private BounceBoardAudio _bounceBoardAudio = null;
        
        /// <summary>
        /// Index returned by RegisterRemoteMethod for Flip; InvokeFlip passes it to
        /// InvokeMethodEverywhere.
        /// </summary>
        private int _indexFlip;

        public JointTargetDescription BounceBoardIdentifier { get; private set; }
        public float MaxLaunchForce
        {
            get { return _maxLaunchForce; }
        }
        /// <summary>
        /// Returns the live list rather than a copy; it is emptied when collisions are restored.
        /// </summary>
        public List<Collider> ObjectsBeingFlipped
        {
            get { return _objectsBeingFlipped; }
        }
        public List<FallGuysCharacterController> PlayersBeingFlipped
        {
            get { return _playersBeingFlipped; }
        }
        /// <summary>
        /// True on the game server or in the level editor; decides who may start PreFlip directly.
        /// </summary>
        private bool IsAuth
        {
            get
            {
                return (GameState != null && GameState.IsGameServer)
                       || (Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor);
            }
        }
        /// <summary>
        /// In the level editor the board only runs outside build mode.
        /// </summary>
        private bool IsGamePlaying
        {
            get
            {
                return (GameState != null && GameState.IsGamePlaying)
                       || (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor && !Singleton<FraggleCommonManager>.Instance.IsInBuildMode);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            GDbg.assert(_leftModelHolder != null, "[COMMON_BounceBoard] _leftModelHolder is not assigned. Please assign it or the Bounce Board won't work");
            GDbg.assert(_rightModelHolder != null, "[COMMON_BounceBoard] _rightModelHolder is not assigned. Please assign it or the Bounce Board won't work");
            // Zones are fixed at Awake, so changing _triggerZoneThreshold afterwards has no
            // effect.
            _leftTriggerZoneX = -_triggerZoneThreshold;
            _rightTriggerZoneX = _triggerZoneThreshold;
            // Captured once; every flip and reset angle is derived from this value.
            _originalZRotation = _holder.localEulerAngles.z;
            _bounceBoardAudio = GetComponent<BounceBoardAudio>();

            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }

            // With _direction and _state still at their defaults, no indicator swap happens; this
            // only sets the pose, hides the left model and shows the right.
            ResetToPrimed();
        }

        private void OnDrawGizmosSelected()
        {
            if (!_debugShowLaunchValidityChecker)
            {
                return;
            }
            
            // Draws the same box that ObjectLiesWithinBounds queries, scaled by the transform's
            // lossy scale.
            var gizmoMatrix = Matrix4x4.TRS(transform.TransformPoint(_launchValidityBounds.center), transform.rotation, transform.lossyScale);
            Gizmos.matrix = gizmoMatrix;
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(Vector3.zero, _launchValidityBounds.size);
        }

        protected override void RegisterRemoteMethods()
        {
            // The name and signature must match the public Flip method below.
            _indexFlip = RegisterRemoteMethod("Flip", typeof(System.Action<int, float>));
        }

        /// <summary>
        /// Resets the timer and runs the new state's handler in the same step, so for example Flip
        /// begins rotating from t = 0 immediately instead of one step later.
        /// </summary>
        private void MoveToNextState(State newState)
        {
            _state = newState;
            _elapsedStateDuration = 0;
            HandleState();
        }

        /// <summary>
        /// Also attached to other bodies' collider events in SubscribeToColliderEventsIfNeeded, so
        /// collisions reported on those entities arrive here as well.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            if (!IsGamePlaying)
            {
                return;
            }
            //Need to run all these checks on both server and local
            if (GameState.IsPlayerOrRagdollCollider(collision.collider, out var fgcc) && fgcc.IsLocalPlayer || IsAuth)
            {
                // The short-circuit means a client only checks its own local player, while the
                // authority checks every collider, with non-player colliders taking the object
                // path.
                CheckIfCollisionShouldTriggerFlip(collision, fgcc);
            }
        }

        private void RequestServerBoardTrigger(FallGuysCharacterController fgcc)
        {
            // BounceBoardIdentifier is set only by CacheNetIdentifier; until that runs the request
            // carries the default value.
            var request = new ActivationRequest(BounceBoardIdentifier, GameState.SimulationTime);
            // The board's state is not changed here and stays Primed; this client does not start
            // PreFlip itself.
            fgcc.AddGenericActivationRequest(request);
        }
        
        private void CheckIfCollisionShouldTriggerFlip(Collision collision, FallGuysCharacterController fgcc = null)
        {
            // Only a Primed board reacts, and only to non-trigger colliders on layers in
            // _layerMask.
            if (_state != State.Primed || collision.collider.isTrigger || !LayerMaskExtensions.MatchesLayer(_layerMask, collision.gameObject.layer))
            {
                return;
            }

            // Contacts are copied into the shared 32-entry buffer; contacts beyond that are not
            // inspected.
            int numberOfContacts = collision.GetContacts(_contactPoints);
            // All three must pass: no contact touches _invalidCollider, the downward speed is high
            // enough, and the impact comes from above within the 60 degree allowance.
            bool validCollision = !AnyContactsInvalid(_contactPoints, numberOfContacts) && IsCollisionVelocityValid(collision) &&
                                  CollisionExtensions.IsCollisionFromAbove(collision, _holder, _collisionAngleDeviationAllowance);

            if (validCollision)
            {
                // A new landing starts a fresh stack, discarding any bodies left from earlier
                // gathering.
                _triggeringFlipRigidbodies.Clear();
                _massPoints = 0;
                if (fgcc != null)
                {
                    CheckPlayerTriggerFlip(fgcc, collision.relativeVelocity.magnitude);
                }
                else
                {
                    CheckObjectTriggerFlip(collision.collider.attachedRigidbody, collision.relativeVelocity.magnitude);
                }
            }
        }
        
        private bool IsCollisionVelocityValid(Collision col)
        {
            // Negated so that motion down onto the board yields a positive value; for example a
            // local y of -6 becomes 6, which passes the 4.5 threshold.
            float yRelativeVelocity = -_holder.InverseTransformDirection(col.relativeVelocity).y;
            if (yRelativeVelocity >= _velocityThreshold)
            {
                return true;
            }

            // Fallback for a slow contact: a player already registered as standing on this board
            // may still pass using the velocity recorded when they landed.
            if (!GameState.IsPlayerOrRagdollCollider(col.collider, out var fgcc) || fgcc.StoodOnRigidbody != _rigidbody)
            {
                // Collider was not a player, or we are not standing on this bounce board.
                return false;
            }

            // For example, with landing recorded at 10.0 s, a check at 10.4 s still uses the
            // recorded velocity, while one at 10.6 s does not.
            if (fgcc.StoodOnRigidbodyInitialTimestamp + _collisionReconciliationTime < Time.realtimeSinceStartup)
            {
                // StoodOnRigidbody has expired.
                return false;
            }

            float y = -_holder.InverseTransformDirection(fgcc.StoodOnRigidbodyHitVelocity).y;
            return y >= _velocityThreshold;
        }

        private void CheckPlayerTriggerFlip(FallGuysCharacterController fgcc, float collisionMagnitude)
        {
            Rigidbody playerRb = fgcc.RigidBody;
            if (playerRb == null || playerRb.isKinematic)
            {
                return;
            }

            // The zone test uses a point one body-up unit above the player's origin, not their
            // feet.
            Vector3 position = fgcc.CachedTransform.position + fgcc.CachedTransform.up;
            if (ValidPositionForTriggeringFlip(position))
            {
                // Only the authority starts PreFlip; a client just records the multiplier and
                // sends a request.
                if (IsAuth)
                {
                    // The stack base is the rigidbody position, not the raised point tested above.
                    AddPlayerToTriggeringFlipStack(fgcc, fgcc.RigidBody.position);
                    _velocityMultiplier = _launchForceVelocityMultiplierCurve.Evaluate(collisionMagnitude);
                    MoveToNextState(State.PreFlip);
                } else if (fgcc.IsLocalPlayer)
                {
                    _velocityMultiplier = _launchForceVelocityMultiplierCurve.Evaluate(collisionMagnitude);
                    RequestServerBoardTrigger(fgcc);
                }
            }
        }

        private void CheckObjectTriggerFlip(Rigidbody attachedRb, float collisionMagnitude)
        {
            if (attachedRb == null || attachedRb.isKinematic)
            {
                return;
            }
            
    		Vector3 position = attachedRb.position;
            // Objects are tested at their rigidbody position with no upward offset.
            if (ValidPositionForTriggeringFlip(position))
            {
                AddObjectToTriggeringFlipStack(attachedRb, position);
                _velocityMultiplier = _launchForceVelocityMultiplierCurve.Evaluate(collisionMagnitude);
                MoveToNextState(State.PreFlip);
            }
        }

        /// <summary>
        /// Only the currently primed end counts: for _right the point must lie above local x +0.85,
        /// for _left (double-sided only) below -0.85, so a landing in the middle band triggers
        /// nothing.
        /// </summary>
        private bool ValidPositionForTriggeringFlip(Vector3 position)
        {
            float localSpacePositionX = _holder.InverseTransformPoint(position).x;
            bool validLeftTrigger = localSpacePositionX < _leftTriggerZoneX;
            bool validRightTrigger = localSpacePositionX > _rightTriggerZoneX;

            return _doubleSided && _direction == _left && validLeftTrigger ||
                   _direction == _right && validRightTrigger;
        }

        private void AddPlayerToTriggeringFlipStack(FallGuysCharacterController fgcc, Vector3 position)
        {
            _triggeringFlipRigidbodies.Add(new StackedRigidbody(fgcc.RigidBody, position));
            _massPoints += GetMassPointsForMass(fgcc.RagdollController.TotalRBMass);
            // A carried object is stacked with its carrier, and skipped if the stack already holds
            // it, so its mass points are added only once.
            if (fgcc.IsCarrying && !RigidbodyInStackedRigidbodies(_triggeringFlipRigidbodies, fgcc.CarryObject.Rigidbody))
            {
                _triggeringFlipRigidbodies.Add(new StackedRigidbody(fgcc.CarryObject.Rigidbody, fgcc.CarryObject.Rigidbody.position));
                _massPoints += GetMassPointsForMass(fgcc.CarryObject.Rigidbody.mass);
            }
        }

        private void AddObjectToTriggeringFlipStack(Rigidbody rb, Vector3 position)
        {
            _triggeringFlipRigidbodies.Add(new StackedRigidbody(rb, position));
            _massPoints += GetMassPointsForMass(rb.mass);
        }

        private void FixedUpdate()
        {
            if (!IsGamePlaying)
            {
                return;   
            }
            
            // Timers advance in fixed-step time, so every duration above is counted in physics
            // steps.
            _elapsedStateDuration += Time.fixedDeltaTime;
            HandleState();
        }
        
        private void HandleState()
        {
            switch (_state)
            {
                // Primed has no per-step work; it is left only through a landing or Activate.
                case State.Primed:
                    break;
                case State.PreFlip:
                    HandlePreFlip();
                    break;
                case State.Flipping:
                    HandleFlipping();
                    break;
                case State.Idle:
                    HandleIdle();
                    break;
                case State.Reset:
                    HandleReset();
                    break;
            }
        }

        private void HandlePreFlip()
        {
            // With a 0.02 s step, elapsed is 0.04 on the second step after entry, which is the
            // first step past 0.033.
            if (_elapsedStateDuration >= _preFlipTime)
            {
                // Extends the stack before the force is read, since bodies resting on the landing
                // body add their points.
                GetTotalMassPointsForTriggeringFlipRigidbodies();
                // For example, buckets {5: 60, 2: 40, 0: 20} and 3 points select 40; a curve value
                // of 1.2 makes 48.
                float totalLaunchForce = CalcLaunchForceForMass(_massPoints) * _velocityMultiplier;
                InvokeFlip(totalLaunchForce);
            }
        }

        private void InvokeFlip(float launchForce)
        {
            // For example, a bucket force of 50 times a multiplier of 1.5 gives 75, which is
            // clamped to 60.
            launchForce = Mathf.Min(launchForce, _maxLaunchForce);

            // The server sends Flip through InvokeMethodEverywhere with the current direction;
            // anywhere else, such as the level editor, Flip runs on this instance only.
            if (GameState.IsGameServer)
            {
                InvokeMethodEverywhere(_indexFlip, _direction, launchForce);
            }
            else
            {
                Flip(_direction, launchForce);
            }
        }

        public void Flip(int direction, float launchForce)
        {
            if (_bounceBoardAudio != null)
            {
                _bounceBoardAudio.PlayMovementSFX(launchForce);
            }
            
            // Direction comes from the caller, so each peer that runs Flip turns toward the side
            // the server chose.
            _direction = direction;
            // For example, with an original Z of 20: right gives a target of -20 and rotates from
            // 20 to -20, while left rotates from -20 to 20.
            _newZRotation = direction == _right ? -_originalZRotation : _originalZRotation;
            _adaptedLaunchAngle = direction == _right ? -_launchAngle : _launchAngle;
            _launchForce = launchForce;
            
            Vector3 eulers = _holder.localRotation.eulerAngles;
            // The start pose is rebuilt from the direction rather than read from the current Z;
            // only X and Y are kept from the current pose.
            _startRot = Quaternion.Euler(eulers.x, eulers.y, -_newZRotation);
            _endRot = Quaternion.Euler(_startRot.eulerAngles.x, _startRot.eulerAngles.y, _newZRotation);

            _toggledFirstModel = false;
            _toggledSecondModel = false;

            // The launched list starts empty each flip; FlipPlayer and FlipObject treat an empty
            // list as the first launch, for audio.
            _flippingRigidbodies.Clear();
            
            MoveToNextState(State.Flipping);
        }
        
        private void HandleFlipping()
        {
            // With a 0.02 s step, t runs 0.32, 0.64 and 0.96, and the flip completes on the fourth
            // step at 0.08 s.
            float t = Mathf.Clamp01(_elapsedStateDuration / _flipRotationTime);
            _holder.localRotation = Quaternion.Lerp(_startRot, _endRot, t);
            
            // Because of the else-if, at most one toggle fires per step: t = 0.64 hides the
            // outgoing model and t = 0.96 shows the incoming one. For _right, the right model goes
            // and the left appears.
            if (!_toggledFirstModel && t >= _toggleFirstModelRatio)
            {
                _toggledFirstModel = true;
                if (_direction == _right)
                {
                    _rightModelHolder.SetActive(false);
                }
                else
                {
                    _leftModelHolder.SetActive(false);
                }
            }
            else if (!_toggledSecondModel && t >= _toggleSecondModelRatio)
            {
                _toggledSecondModel = true;
                if (_direction == _right)
                {
                    _leftModelHolder.SetActive(true);
                }
                else
                {
                    _rightModelHolder.SetActive(true);
                }
            }

            if (_elapsedStateDuration >= _flipRotationTime)
            {
                _holder.localRotation = _endRot;
                ChangeJumpIndicators();
                if (_vfx != null)
                {
                    _vfx.PlayBounceBoardVfx(_launchForce, _direction);
                }
                // Collisions with launched bodies stay off for another _resetTime after the
                // rotation ends.
                StartCoroutine(ClearCollisionIgnoringAfterDelay());

                if (_doubleSided)
                {
                    // The opposite end becomes the primed one; Idle then waits _resetTime before a
                    // landing can be accepted.
                    _direction = _direction == _right ? _left : _right;
                    MoveToNextState(State.Idle);
                }
                else
                {
                    _startRot = _holder.localRotation;
                    // Negating Z mirrors the pose back to the starting side. _direction is left
                    // unchanged, so Reset undoes the flip's model toggles and indicator swap.
                    _endRot = Quaternion.Euler(_startRot.eulerAngles.x, _startRot.eulerAngles.y, -_startRot.eulerAngles.z);

					_toggledFirstModel = false;
                    _toggledSecondModel = false;

                    MoveToNextState(State.Reset);
                }
            }
        }

        private void ChangeJumpIndicators()
        {
            // Swapping positions keeps the two markers on opposite ends after each flip or reset.
            var temp = _placeWithJumpIndicator.transform.position;
            _placeWithJumpIndicator.transform.position = _placeWithoutJumpIndicator.transform.position;
            _placeWithoutJumpIndicator.transform.position = temp;
        }

        private IEnumerator ClearCollisionIgnoringAfterDelay()
        {
            // ResetToPrimed's StopAllCoroutines cancels this wait and restores collisions at once
            // instead.
            yield return CoroutineUtils.WaitForSeconds.Get(_resetTime);
            ClearCollisionIgnoring();
        }

        private void ClearCollisionIgnoring()
        {
            foreach (Collider flippingCol in _objectsBeingFlipped)
            {
                // Unity's null check also treats destroyed objects as null, so entries destroyed
                // during the launch are skipped.
                if (flippingCol != null) 
                {
                    foreach (Collider bouncingCol in _colliders)
                    {
                        Physics.IgnoreCollision(flippingCol, bouncingCol, false);
                    }
                }
            }
            foreach (FallGuysCharacterController fgcc in _playersBeingFlipped)
            {
                if (fgcc != null)
                {
                    foreach (Collider bouncingCol in _colliders)
                    {
                        fgcc.IgnoreCollisions(bouncingCol, false);
                    }
                }
            }
            // Emptied so that the next flip starts with no leftover entries.
            _objectsBeingFlipped.Clear();
            _playersBeingFlipped.Clear();
        }
        
        private void HandleIdle()
        {
            // Until then the board is not Primed, so CheckIfCollisionShouldTriggerFlip ignores any
            // landing.
            if (_elapsedStateDuration >= _resetTime)
            {
                MoveToNextState(State.Primed);
            }  
        }
        
        private void HandleReset()
        {
            // Reset reuses _resetTime for its rotation; with 0.02 s steps it completes on the
            // seventh step at 0.14 s.
            float t = Mathf.Clamp01(_elapsedStateDuration / _resetTime);
            _holder.localRotation = Quaternion.Lerp(_startRot, _endRot, t);
            
            if (!_toggledFirstModel && t >= _toggleFirstModelRatio)
            {
                _toggledFirstModel = true;
                // Mirrors the flip's toggles: _direction still holds the flip's direction, so the
                // model the flip showed is hidden and the one it hid is shown again.
                if (_direction == _left)
                {
                    _rightModelHolder.SetActive(false);
                }
                else
                {
                    _leftModelHolder.SetActive(false);
                }
            }
            else if (!_toggledSecondModel && t >= _toggleSecondModelRatio)
            {
                _toggledSecondModel = true;
                if (_direction == _left)
                {
                    _leftModelHolder.SetActive(true);
                }
                else
                {
                    _rightModelHolder.SetActive(true);
                }
            }

            if (_elapsedStateDuration >= _resetTime)
            {
                _holder.localRotation = _endRot;
                ChangeJumpIndicators();
                MoveToNextState(State.Primed);
            }
        }

        private bool AnyContactsInvalid(ContactPoint[] contacts, int numberOfContacts)
        {
            for (int i = 0; i < numberOfContacts; i++)
            {
                ContactPoint contactPoint = contacts[i];
                // Only the board-side collider of each contact is compared.
                if (contactPoint.thisCollider == _invalidCollider)
                {
                    return true;
                }
            }

            return false;
        }

        private void GetTotalMassPointsForTriggeringFlipRigidbodies()
        {
            int listIndex = 0;
            // With no points buckets the target is 0, the loop never runs, and
            // CalcLaunchForceForMass returns 0.
            int defaultThreshold = _pointsBuckets.Length > 0 ? _pointsBuckets[0].PointsThreshold : 0;
            // Breadth-first walk over a list that grows while it is walked, so bodies found on top
            // are searched upward in turn; gathering stops once points reach the first bucket's
            // threshold.
            while (listIndex < _triggeringFlipRigidbodies.Count && _massPoints < defaultThreshold)
            {
                StackedRigidbody stackedRb = _triggeringFlipRigidbodies[listIndex];
                // Half-size of the box that spans the body's child colliders; for example a
                // combined size of (1, 2, 1) gives (0.5, 1, 0.5).
                Vector3 combinedExtents = GetCombinedExtentsForColliders(stackedRb.Rigidbody.GetComponentsInChildren<Collider>()) / 2f;

                // An axis-aligned box, since the rotation is identity, swept along the board's up
                // for 0.25, ignoring trigger colliders.
                int raycastHitsCount = Physics.BoxCastNonAlloc(stackedRb.Position, combinedExtents, transform.up, _raycastHits, Quaternion.identity,
                                                               _maxBoxCastDistance, _layerMask, QueryTriggerInteraction.Ignore);

                for (int i = 0; i < raycastHitsCount; i++)
                {
                    RaycastHit raycastHit = _raycastHits[i];
                    if (raycastHit.rigidbody == null || raycastHit.rigidbody.isKinematic)
                    {
                        continue;
                    }

                    if (GameState.IsPlayerOrRagdollCollider(raycastHit.collider, out var fgcc))
                    {
                        // The membership check stops bodies already in the stack, including the
                        // one being searched from, from adding points twice.
                        if (!RigidbodyInStackedRigidbodies(_triggeringFlipRigidbodies, fgcc.RigidBody) &&
                            ValidPositionForTriggeringFlip(fgcc.CachedTransform.position))
                        {
                            AddPlayerToTriggeringFlipStack(fgcc, fgcc.CachedTransform.position + fgcc.CachedTransform.up);
                        }
                    }
                    else if (!RigidbodyInStackedRigidbodies(_triggeringFlipRigidbodies, raycastHit.rigidbody))
                    {
                        AddObjectToTriggeringFlipStack(raycastHit.rigidbody, raycastHit.rigidbody.position);
                    }
                    // Ends the inner scan; the outer loop condition then stops as well.
                    if (_massPoints >= defaultThreshold)
                    {
                        break;
                    }
                }
                
                listIndex++;
            }
        }

        private bool RigidbodyInStackedRigidbodies(List<StackedRigidbody> rigidbodies, Rigidbody rbToCheck)
        {
            foreach (StackedRigidbody stackedRb in rigidbodies)
            {
                if (stackedRb.Rigidbody == rbToCheck)
                {
                    return true;
                }
            }

            return false;
        }

        private int GetMassPointsForMass(float mass)
        {
            foreach (MassBucket massBucket in _massBuckets)
            {
                // For example, with buckets {50: 3, 10: 1}, a mass of 60 gives 3, 20 gives 1 and 5
                // gives 0; listing 10 first would give 1 to every mass of 10 or more.
                if (mass >= massBucket.MassThreshold)
                {
                    return massBucket.Points;
                }
            }

            return 0;
        }

        private Vector3 GetCombinedExtentsForColliders(Collider[] colliders)
        {
            // An empty array yields a zero size, so the box cast uses a zero-size box.
            if (colliders.Length == 0)
            {
                return Vector3.zero;
            }

            // Starts from the first collider's bounds, then grows over each enabled non-trigger
            // collider; the full size is returned and callers halve it.
            Bounds combinedBounds = colliders[0].bounds;
            foreach (Collider collider in colliders)
            {
                if (!collider.isTrigger && collider.enabled)
                {
                    combinedBounds.Encapsulate(collider.bounds);
                }
            }

            return combinedBounds.size;
        }

        private float CalcLaunchForceForMass(int massPoints)
        {
            float result = 0;
            // Same first-match scan as the mass buckets; with no threshold reached the force is 0.
            foreach (PointsBucket pointsBucket in _pointsBuckets)
            {
                if (massPoints >= pointsBucket.PointsThreshold)
                {
                    result = pointsBucket.LaunchForce;
                    break;
                }
            }

            return result;
        }

        private void OnTriggerStay(Collider other)
        {
            if (!IsGamePlaying)
            {
                return;
            }
            // Both checks run on every physics step while a body stays inside; each one acts only
            // in its own state, PreFlip or Flipping.
            CheckCollisionShouldAddToTriggeringFlipStack(other);
            CheckCollisionShouldAddToFlippingStack(other);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!IsGamePlaying)
            {
                return;
            }
            // Entering the trigger is what links another body's collision events to this board;
            // OnTriggerExit unlinks them.
            SubscribeToColliderEventsIfNeeded(other);
        }

        private void OnTriggerExit(Collider other)
        {
            if (!IsGamePlaying)
            {
                return;
            }
            UnsubscribeFromColliderEventsIfNeeded(other);
        }

        private void SubscribeToColliderEventsIfNeeded(Collider col)
        {
            // Bodies without a rigidbody cannot be keyed and are ignored.
            if (col.attachedRigidbody == null)
            {
                return;
            }

            // Only bodies for which PhysicsManager provides collider events are subscribed; their
            // collision-enter callbacks then run this board's OnCollisionEnter.
            if (_flipTriggeringColliderEvents.ContainsKey(col.attachedRigidbody) ||
                !Singleton<PhysicsManager>.Instance.TryGetColliderEventsForBounceBoardEntity(col.attachedRigidbody, out ColliderEvents colliderEvents))
            {
                return;
            }

            _flipTriggeringColliderEvents.Add(col.attachedRigidbody, colliderEvents);
            colliderEvents.OnCollisionEnterAction += OnCollisionEnter;
        }
        
        private void UnsubscribeFromColliderEventsIfNeeded(Collider col)
        {
            if (col.attachedRigidbody == null)
            {
                return;
            }
            
            // Removes the whole body's subscription when any of its colliders leaves the trigger.
            if (_flipTriggeringColliderEvents.TryGetValue(col.attachedRigidbody, out ColliderEvents colliderEvents))
            {
                colliderEvents.OnCollisionEnterAction -= OnCollisionEnter;
                _flipTriggeringColliderEvents.Remove(col.attachedRigidbody);
            }
        }

        private void CheckCollisionShouldAddToTriggeringFlipStack(Collider col)
        {
	    	// Authority only and PreFlip only: bodies inside the trigger during the PreFlip delay
	    	// join the stack and add their points.
	    	if (!IsAuth || _state != State.PreFlip || !LayerMaskExtensions.MatchesLayer(_layerMask, col.gameObject.layer))
		    {
                return;
		    }
            
            // Check and see if we have a player
            if (GameState.IsPlayerOrRagdollCollider(col, out var fgcc))
            {
                CheckPlayerShouldBeAddedToTriggeringFlipStack(fgcc);
            }
            else // If not, we have an object.
            {
                CheckObjectShouldBeAddedToTriggeringFlipStack(col.attachedRigidbody);
            }
        }

        private void CheckPlayerShouldBeAddedToTriggeringFlipStack(FallGuysCharacterController fgcc)
        {
            if (fgcc.RigidBody != null && !fgcc.RigidBody.isKinematic)
            {
                Vector3 position = fgcc.CachedTransform.position + fgcc.CachedTransform.up;
                // Uses the same raised point and primed-zone rule as a direct landing; bodies
                // already stacked are skipped.
                if (ValidPositionForTriggeringFlip(position) &&
                    !RigidbodyInStackedRigidbodies(_triggeringFlipRigidbodies, fgcc.RigidBody))
                {
                    AddPlayerToTriggeringFlipStack(fgcc, position);
                }
            }
        }

        private void CheckObjectShouldBeAddedToTriggeringFlipStack(Rigidbody rb)
        {
            if (rb != null && !rb.isKinematic)
            {
		        Vector3 position = rb.position;
                if (ValidPositionForTriggeringFlip(position) && !RigidbodyInStackedRigidbodies(_triggeringFlipRigidbodies, rb))
                {
                    AddObjectToTriggeringFlipStack(rb, position);
                }
            }
        }

        private void CheckCollisionShouldAddToFlippingStack(Collider col)
        {
		    // Flipping only, for non-trigger colliders on layers in _layerMask.
		    if (_state != State.Flipping || col.isTrigger || !LayerMaskExtensions.MatchesLayer(_layerMask, col.gameObject.layer))
		    {
                return;
            }
            
            // Check and see if we have a player
            if (GameState.IsPlayerOrRagdollCollider(col, out var fgcc))
            {
                CheckPlayerShouldBeFlipped(fgcc);
            }
            else // If not, we have an object.
            {
                CheckObjectShouldBeFlipped(col.attachedRigidbody, col);
            }
        }

        private void CheckPlayerShouldBeFlipped(FallGuysCharacterController fgcc)
        {
            Vector3 position = fgcc.CachedTransform.position + fgcc.CachedTransform.up;
            // Each player is launched at most once per flip, and the stack above them is launched
            // right after.
            if (ValidPositionForBeingFlipped(position) && !_playersBeingFlipped.Contains(fgcc))
            {
                FlipPlayer(fgcc, position);
                FlipStackedRigidbodies();
            }
        }

        private void CheckObjectShouldBeFlipped(Rigidbody rb, Collider col)
        {
		    // Tracked by collider, so each collider is considered at most once per flip.
		    if (rb == null || rb.isKinematic || _objectsBeingFlipped.Contains(col))
		    {
                return;
            }
            
            // Uses the collider's transform position, not the rigidbody's.
            Vector3 position = col.transform.position;
            if (ValidPositionForBeingFlipped(position))
            {
                FlipObject(rb, col);
                FlipStackedRigidbodies();
            }
            else
            {
                // Which marker the object is nearer to decides this branch.
                bool objectIsBehindPlacedObject = (position - _placeWithJumpIndicator.transform.position).sqrMagnitude < (position - _placeWithoutJumpIndicator.transform.position).sqrMagnitude;
                if (objectIsBehindPlacedObject)
                {
                    // We know the rigidbody is awake if the object lies within the bounds, but this check can fail occasionally when the object is fast, 
                    // possibly due to ccd not enforced on the object to stop it from passing inside the collider we are checking against.
                    // To prevent scenarios where the rigidbody doesn't get woken up, wake the rigidbody if the object is close to the bounce board but is far enough away that it will
                    // still hit the collider next frame.
                    rb.WakeUp();
                    // Recording the collider makes later checks in this flip skip it; it is woken
                    // but given no launch velocity here.
                    _objectsBeingFlipped.Add(col);
                }
            }
        }

        private bool ObjectLiesWithinBounds(Collider col)
        {
            // Zero extents make every candidate pass, with a warning each time.
            if (Vector3ExtensionClass.V3Equal(_launchValidityBounds.extents, Vector3.zero, 0.0001f))
            {
                GDbg.DebugLogWarning("[COMMON_BounceBoard] Size of _launchValidityBounds is not set. Please set it or the Bounce Board will launch objects that don't need launching.", this);
                return true;
            }
            
            Transform t = transform;
            // The box is centred in board space and rotated with the board; at most 16 overlaps
            // are returned.
            int valueCount = Physics.OverlapBoxNonAlloc(t.TransformPoint(_launchValidityBounds.center), _launchValidityBounds.extents, _hitColliders,
                t.rotation);
            
            for (int i = -1; ++i < valueCount;)
            {
                // Skips every overlap other than col, and any destroyed one.
                if (_hitColliders[i] != col || !_hitColliders[i])
                {
                    continue;
                }
                // A collider on the board's own transform never counts as an overlap.
                if (_hitColliders[i].transform == t)
                {
                    continue;
                }

                return true;
                
            }

            return false;
        }
        
        private bool ValidPositionForBeingFlipped(Vector3 position)
        {
            // The launch side is opposite the trigger side, with the boundary at 0: for _right,
            // bodies at local x below 0 are launched, for _left (double-sided) those above 0. A
            // right landing launches a body at -0.6 but not one at 0.3.
            float localSpacePositionX = _holder.InverseTransformPoint(position).x;
            bool validLeftTrigger = localSpacePositionX > 0f;
            bool validRightTrigger = localSpacePositionX < 0f;

            return _doubleSided && _direction == _left && validLeftTrigger ||
                   _direction == _right && validRightTrigger;
        }

        private void FlipPlayer(FallGuysCharacterController fgcc, Vector3 position)
        {
            if (_bounceBoardAudio != null && _flippingRigidbodies.Count == 0)
            {
                _bounceBoardAudio.FirstEntityFlipped();
            }
        
            // Only the server and the owning client set the player's velocity and disable
            // collisions; other peers just record the player as launched.
            if (GameState.IsGameServer || fgcc.IsLocalPlayer)
            {
                // With 45 and _right, the angle is -45, giving about 0.707 of the board's up plus
                // 0.707 of its right; at a force of 60 that is roughly 42.4 along each.
                Vector3 direction = Quaternion.AngleAxis(_adaptedLaunchAngle, transform.forward) * transform.up;
                fgcc.SetVelocity(direction * _launchForce, position, gameObject, false);
                foreach (Collider bouncingCol in _colliders)
                {
                    fgcc.IgnoreCollisions(bouncingCol, true);
                }
            }
            _playersBeingFlipped.Add(fgcc);
            // Recorded with the raised position, so FlipStackedRigidbodies casts upward from
            // there.
            _flippingRigidbodies.Add(new StackedRigidbody(fgcc.RigidBody, position));
        }

        private void FlipObject(Rigidbody rb, Collider col)
        {
            if (_bounceBoardAudio != null && _flippingRigidbodies.Count == 0)
            {
                _bounceBoardAudio.FirstEntityFlipped();
            }
            
            Vector3 direction = Quaternion.AngleAxis(_adaptedLaunchAngle, transform.forward) * transform.up;
            // Objects get the same direction as players, scaled by _objectLaunchForceMultiplier;
            // this runs on whichever instance reaches it.
            rb.velocity = direction * _launchForce * _objectLaunchForceMultiplier;
            foreach (Collider bouncingCol in _colliders)
            {
                Physics.IgnoreCollision(col, bouncingCol, true);
            }
            _objectsBeingFlipped.Add(col);
            _flippingRigidbodies.Add(new StackedRigidbody(rb, rb.position));
        }

        private void FlipStackedRigidbodies()
        {
            int listIndex = 0;
            // Breadth-first over a list that grows as bodies are launched, so a whole stack
            // resting on the first launched body goes up together.
            while (listIndex < _flippingRigidbodies.Count)
            {
                StackedRigidbody stackedRb = _flippingRigidbodies[listIndex];
                Vector3 combinedExtents = GetCombinedExtentsForColliders(stackedRb.Rigidbody.GetComponentsInChildren<Collider>()) / 2f;

                int raycastHitsCount = Physics.BoxCastNonAlloc(stackedRb.Position, combinedExtents, transform.up, _raycastHits, Quaternion.identity,
                                                               _maxBoxCastDistance, _layerMask, QueryTriggerInteraction.Ignore);
                
                for (int i = 0; i < raycastHitsCount; i++)
                {
                    RaycastHit raycastHit = _raycastHits[i];
                    if (raycastHit.rigidbody == null || raycastHit.rigidbody.isKinematic)
                    {
                        continue;
                    }

                    // Players in the stack only need to be on the launch side; objects must also
                    // overlap _launchValidityBounds.
                    if (GameState.IsPlayerOrRagdollCollider(raycastHit.collider, out var playerController))
                    {
                        if (!RigidbodyInStackedRigidbodies(_flippingRigidbodies, playerController.RigidBody) &&
                            ValidPositionForBeingFlipped(playerController.CachedTransform.position))
                        {
                            FlipPlayer(playerController, playerController.CachedTransform.position + playerController.CachedTransform.up);
                        }
                    }
                    else if (!RigidbodyInStackedRigidbodies(_flippingRigidbodies, raycastHit.rigidbody) &&
                             ObjectLiesWithinBounds(raycastHit.collider) &&
                             ValidPositionForBeingFlipped(raycastHit.transform.position))
                    {
                        FlipObject(raycastHit.rigidbody, raycastHit.collider);
                    }
                }
                
                listIndex++;
            }
        }

        /// <summary>
        /// Stops the pending collision-restore coroutine and restores collisions immediately. If
        /// the board was left facing, the indicators are swapped back and _direction returns to
        /// _right, so a reset board is always right-primed with the right model shown. A
        /// single-sided board swinging back has its indicators swapped too, and they go back.
        /// </summary>
        public void ResetToPrimed()
        {
            // Cancels any pending collision restore, which the direct call below replaces.
            StopAllCoroutines();

            if (_direction == _left || _state == State.Reset)
            {
                ChangeJumpIndicators();
                _direction = _right;
            }

            _triggeringFlipRigidbodies.Clear();
            _flippingRigidbodies.Clear();

            ClearCollisionIgnoring();

            Vector3 eulers = _holder.localRotation.eulerAngles;
            // Only Z is restored; X and Y of the current local rotation are kept.
            _holder.localRotation = Quaternion.Euler(eulers.x, eulers.y, _originalZRotation);
            
            _leftModelHolder.SetActive(false);
            _rightModelHolder.SetActive(true);
            
            MoveToNextState(State.Primed);
        }

        public void CacheNetIdentifier()
        {
            // Without a GeometryHashID in the children the identifier is left unchanged.
            GeometryHashID geoHashId = GetComponentInChildren<GeometryHashID>();
            if (geoHashId)
            {
                BounceBoardIdentifier = new JointTargetDescription(new MIVAREXNetID(geoHashId.HashID), JointTargetObjectType.Static);
            }
        }

        public bool CanPlayerActivate(FallGuysCharacterController fgcc, float triggerSimTime)
        {
            // Tested at the rigidbody position, not the raised point used for direct landings;
            // returns false once the board has left Primed.
            return ValidPositionForTriggeringFlip(fgcc.RigidBody.position) && _state == State.Primed;
        }

        /// <summary>
        /// Starts PreFlip with the requesting player, and any carried object, as the base of the
        /// stack. The request carries no landing speed, so the bucket force is used unscaled.
        /// </summary>
        public void Activate(FallGuysCharacterController fgcc, float triggerSimTime)
        {
            _triggeringFlipRigidbodies.Clear();
            _massPoints = 0;
            // Stack gathering in HandlePreFlip casts upward from this rigidbody position.
            AddPlayerToTriggeringFlipStack(fgcc, fgcc.RigidBody.position);
            _velocityMultiplier = 1f;
            MoveToNextState(State.PreFlip);
        }

        /// <summary>
        /// Position is the box-cast origin recorded when the body was added; it does not follow the
        /// body afterwards.
        /// </summary>
        private struct StackedRigidbody
        {
            public readonly Rigidbody Rigidbody;
            public readonly Vector3 Position;
            public StackedRigidbody(Rigidbody rb, Vector3 pos)
            {
                Rigidbody = rb;
                Position = pos;
            }
        }

        /// <summary>
        /// Mass at or above MassThreshold earns Points; see _massBuckets for the order rule.
        /// </summary>
        [System.Serializable]
        public struct MassBucket
        {
            public float MassThreshold;
            public int Points;
        }

        /// <summary>
        /// Total points at or above PointsThreshold select LaunchForce before scaling and clamping.
        /// </summary>
        [System.Serializable]
        public struct PointsBucket
        {
            public int PointsThreshold;
            public float LaunchForce;
        }

        /// <summary>
        /// Normal cycle: Primed, PreFlip, Flipping, then Idle when double-sided or Reset when
        /// single-sided, then Primed again.
        /// </summary>
        private enum State
        {
            Primed,
            PreFlip,
            Flipping,
            Idle,
            Reset
        }
    }
}
