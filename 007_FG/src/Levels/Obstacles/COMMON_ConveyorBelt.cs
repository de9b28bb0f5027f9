/*
 * Moves rigidbodies that touch the belt by a fixed step each physics tick, and scrolls the belt
 * material's U offset each rendered frame. Collision callbacks wrap each touching rigidbody in a
 * KnownRigidbody held in a static dictionary shared by every conveyor. Each wrapper keeps a queue
 * of the conveyors it touches, and only the head of that queue lists the body in its authoritative
 * or remote list. A coroutine started in Awake moves the listed bodies once per fixed step,
 * shortening the step for authoritative bodies so they stop at ground geometry. Leaving the
 * influencing conveyor can add its velocity to the body and hands influence to the next queued
 * conveyor; player bodies also register the conveyor velocity with their character controller.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using FG.Common;
using System.Collections;
using System.Linq;
using FG.Common.Utils;
using Rennelor.Tools.Utils;

namespace Levels.Obstacles
{
    /// <summary>
    /// HandleRandomisation scales _speed, so the randomised speed feeds both the physics step and
    /// the visual scroll.
    /// </summary>
    [System.Serializable]
    [RequireComponent(typeof(Rigidbody))]
    public class COMMON_ConveyorBelt : SeededRandomisable
    {
        #region fields

        /// <summary>
        /// Base speed in units per second along _velocityDirection, since the per-tick step is
        /// velocity times fixedDeltaTime.
        /// </summary>
        [SerializeField]
        protected float _speed = 1.5f;

        /// <summary>
        /// Read only when _overrideDirection is set; Awake normalises it, so only its direction
        /// matters, not its length.
        /// </summary>
        [SerializeField, ShowIf("_overrideDirection")]
        private Vector3 _directionOverride = Vector3.forward;

        /// <summary>
        /// HandleRandomisation picks the speed multiplier from this range; the default (1, 1)
        /// leaves _speed unchanged.
        /// </summary>
        [SerializeField]
        private Util.FloatRange _minMaxScaler = new(1, 1);

        /// <summary>
        /// Affects only the texture scroll rate and never the rigidbody movement.
        /// </summary>
        [SerializeField]
        protected float _visualScrollScalar = 1f;

        /// <summary>
        /// When true, a body leaving its influencing conveyor gets that conveyor's velocity added
        /// to its own.
        /// </summary>
        [SerializeField, FormerlySerializedAs("_applyForceOnExit")]
        private bool _setVelocityOnExit = true;

        /// <summary>
        /// When true, the exit velocity is clamped to the body's cached threshold, and it is
        /// applied only if the body is currently slower than that threshold.
        /// </summary>
        [SerializeField]
        private bool _limitExitVelocity = false;

        [SerializeField]
        private bool _useConstantSpeed = true;

        [SerializeField, HideIf("_useConstantSpeed")]
        private COMMON_RoundProgressValueScaler _speedScaler;

        /// <summary>
        /// Modulus for the scroll offset: with a clamp of 1, an offset of 0.9 plus a step of 0.3
        /// gives 1.2 % 1 = 0.2. For negative speeds C# % keeps the sign, so the offset stays within
        /// (-clamp, clamp).
        /// </summary>
        [SerializeField]
        private float _conveyorRenderersClamp = 1;

        [SerializeField]
        protected List<MeshRenderer> _conveyorRenderers;

        /// <summary>
        /// One block is reused for every renderer each frame, so all belt renderers show the same
        /// offset.
        /// </summary>
        protected MaterialPropertyBlock _conveyorPropertyBlock;

        [SerializeField]
        private bool _overrideDirection;

        private float _visualPositionNormalised;

        /// <summary>
        /// Cached as a non-player body's exit clamp when it registers; a speed of 1.5 gives 3.
        /// Player bodies compute their own threshold instead.
        /// </summary>
        public float RigidBodyExitSpeedThreshold
        {
            get { return _speed * 2f; }
        }

        /// <summary>
        /// Static, so a body touching two belts has a single wrapper and a single queue. Entries
        /// are removed only when their rigidbody is found destroyed, not on collision exit.
        /// </summary>
        private static Dictionary<Rigidbody, KnownRigidbody> _knownRigidbodiesDict = new Dictionary<Rigidbody, KnownRigidbody>();

        /// <summary>
        /// Captured once in Awake, so rotating the transform afterwards does not change the push
        /// direction.
        /// </summary>
        private Vector3 _velocityDirection;
        /// <summary>
        /// For example, a forward direction and speed 1.5 give (0, 0, 1.5).
        /// </summary>
        private Vector3 Velocity
        {
            get
            {
                return _velocityDirection * CurrentSpeedDuringFixedUpdate;  // It's fine to use FixedUpdate here as it's always assigned in Update and access specifically in FixedUpdate
            }
        }

        /// <summary>
        /// Takes effect on the next step. However, thresholds and player-registered velocities
        /// cached at registration keep the old value until a body registers again.
        /// </summary>
        public void SetSpeed(float speed)
        {
            _speed = speed;
        }

        public void SetVisualScrollScalar(float visualScrollScalar)
        {
            _visualScrollScalar = visualScrollScalar;
        }

        public bool SetVelocityOnExit
        {
            get { return _setVelocityOnExit; }
        }

        /// <summary>
        /// Uses the scaler's fixed-update value because the physics move reads it; the visual
        /// scroll uses the Update variant below.
        /// </summary>
        public float CurrentSpeedDuringFixedUpdate
        {
            get
            {
                float scalar = (_useConstantSpeed || _speedScaler == null) ? 1f : _speedScaler.FixedUpdateScalar;
                return scalar * _speed;
            }
        }
        public float CurrentSpeedDuringUpdate
        {
            get
            {
                float scalar = (_useConstantSpeed || _speedScaler == null) ? 1f : _speedScaler.UpdateScalar;
                return scalar * _speed;
            }
        }

        /// <summary>
        /// Resolved once per type so each frame's SetFloat avoids a string lookup.
        /// </summary>
        private static readonly int ShaderOffsetU = Shader.PropertyToID("_OffsetU");
        /// <summary>
        /// Holds bodies whose wrapper is not authoritative: non-player bodies on a client, and
        /// players that are not controlled locally. They are moved without the clipping correction.
        /// </summary>
        private List<Rigidbody> _influencedRigidbodiesRemote = new List<Rigidbody>();
        /// <summary>
        /// Holds bodies moved with collision correction: non-player bodies on the game server and
        /// locally controlled players.
        /// </summary>
        private List<Rigidbody> _influencedRigidbodiesAuth = new List<Rigidbody>();
        /// <summary>
        /// Kept so OnDestroy can stop the endless coroutine.
        /// </summary>
        private IEnumerator _lateFixedUpdateCR;

        #endregion

        /// <summary>
        /// The direction is fixed here from the transform or the normalised override. Renderer
        /// checks are skipped on a standalone server, which never scrolls visuals.
        /// </summary>
        protected virtual void Awake()
        {
            _conveyorPropertyBlock = new MaterialPropertyBlock();
            if (!GameState.IsStandaloneServer)
            {
                CheckRenderers();
            }
            _lateFixedUpdateCR = LateFixedUpdate();
            StartCoroutine(_lateFixedUpdateCR);

            _velocityDirection = _overrideDirection ? _directionOverride.normalized : CachedTransform.forward;
        }

        /// <summary>
        /// Multiplies rather than assigns, so each call compounds: a roll of 1.1 turns 1.5 into
        /// 1.65. The returned string reports the result.
        /// </summary>
        public override string HandleRandomisation(FGRandom rand)
        {
            float scaler = rand.Range(_minMaxScaler.Min, _minMaxScaler.Max);
            _speed *= scaler;

            return $"Conveyor has speed: {_speed}";
        }

        /// <summary>
        /// Does not check for duplicates; the queue logic in KnownRigidbody decides when a body is
        /// added.
        /// </summary>
        private void AddRigidbodyInfluence(Rigidbody rb, bool auth)
        {
            if (auth)
            {
                _influencedRigidbodiesAuth.Add(rb);
            }
            else
            {
                _influencedRigidbodiesRemote.Add(rb);
            }
        }

        /// <summary>
        /// List.Remove removes only the first matching entry.
        /// </summary>
        private void RemoveRigidbodyInfluence(Rigidbody rb, bool auth)
        {
            if (auth)
            {
                _influencedRigidbodiesAuth.Remove(rb);
            }
            else
            {
                _influencedRigidbodiesRemote.Remove(rb);
            }
        }

        /// <summary>
        /// Iterates backwards so that RemoveAt does not shift unvisited items. Null entries are
        /// dropped so SetAllConveyorPropertyBlocks can call them without checks.
        /// </summary>
        private void CheckRenderers()
        {
            if (_conveyorRenderers.Count == 0) Debug.LogError($"[{GetType()}] No conveyor renderers setup, visuals will not work.");
            for (int i = _conveyorRenderers.Count - 1; i >= 0; i--)
            {
                if (_conveyorRenderers[i] == null)
                {
                    Debug.LogError($"[{GetType()}] Renderer is null, visuals will not work.");
                    _conveyorRenderers.RemoveAt(i);
                }
            }
        }

        protected virtual void Update()
        {
            // This is needed to ensure that _influencedRigidbodies is always updated with
            // rigidbodies whose colliders/rigidbodies were disabled on a teleport.
            if (!GameState.IsStandaloneServer)
            {
                ScrollConveyorVisuals();
            }
            // Only the remote list is scanned here. ExitConveyor can remove the current entry
            // through RemoveRigidbodyInfluence, which the backwards loop tolerates.
            for (int i = _influencedRigidbodiesRemote.Count - 1; i >= 0; i--)
            {
                var remoteRb = _influencedRigidbodiesRemote[i];
                if (remoteRb == null)
                {
                    _influencedRigidbodiesRemote.RemoveAt(i);
                    _knownRigidbodiesDict.Remove(remoteRb);
                    continue;
                }
                if (_knownRigidbodiesDict.TryGetValue(remoteRb, out var knownRigidbody))
                {
                    // A collider that is disabled, a kinematic body, or one with collisions turned
                    // off raises no OnCollisionExit. Without this forced exit, the body would stay
                    // listed and keep being moved.
                    if (knownRigidbody.IsConveyorInfluenceDisabled())
                    {
                        knownRigidbody.ExitConveyor(this);
                    }
                }
            }
        }

        /// <summary>
        /// Resumes once per fixed step. Authoritative bodies are moved before remote ones, and the
        /// loop runs until OnDestroy stops it.
        /// </summary>
        private IEnumerator LateFixedUpdate()
        {
            while (true)
            {
                yield return CoroutineUtils.WaitForFixedUpdate;
                MoveInfluencedRigidbodies(_influencedRigidbodiesAuth, true);
                MoveInfluencedRigidbodies(_influencedRigidbodiesRemote);
            }
        }

        /// <summary>
        /// Does nothing until the game is playing. Destroyed bodies are dropped from both this list
        /// and the shared dictionary as they are found.
        /// </summary>
        private void MoveInfluencedRigidbodies(List<Rigidbody> rigidbodies, bool performPhysicsClippingCheck = false)
        {
            if (!GameState.IsGamePlaying) return;
            float delta = Time.fixedDeltaTime;
            var velocity = Velocity;
            // We move backwards through the list to avoid issues with Durations in the case where the user would leave the Conveyor mid duration
            for (int i = rigidbodies.Count - 1; i >= 0; i--)
            {
                var rigidbody = rigidbodies[i];
                if (rigidbody != null)
                {
                    // For example, a velocity of (0, 0, 1.5) times a fixedDeltaTime of 0.02 gives
                    // a step of (0, 0, 0.03).
                    var deltaPos = velocity * delta;

                    if (performPhysicsClippingCheck)
                    {
                        // Uses the dictionary indexer, so the body must still have an entry, which
                        // holds while it is listed.
                        _knownRigidbodiesDict[rigidbody].CorrectDeltaPositionForCollision(ref deltaPos);
                    }

                    // MovePosition moves the body through the physics interpolation path rather
                    // than teleporting its transform.
                    rigidbody.MovePosition(rigidbody.position + deltaPos);
                }
                else
                {
                    rigidbodies.Remove(rigidbody);
                    _knownRigidbodiesDict.Remove(rigidbody);
                }
            }
        }

        private void ScrollConveyorVisuals()
        {
            // For example, a deltaTime of 0.016, speed 1.5 and scalar 1 add 0.024 to the offset
            // per frame.
            _visualPositionNormalised += Time.deltaTime * CurrentSpeedDuringUpdate * _visualScrollScalar;
            _visualPositionNormalised %= _conveyorRenderersClamp;
            _conveyorPropertyBlock.SetFloat(ShaderOffsetU, _visualPositionNormalised);
            SetAllConveyorPropertyBlocks();
        }

        /// <summary>
        /// Virtual so that derived belts can push the block to renderers differently.
        /// </summary>
        protected virtual void SetAllConveyorPropertyBlocks()
        {
            foreach (var conveyor in _conveyorRenderers)
            {
                conveyor.SetPropertyBlock(_conveyorPropertyBlock);
            }
        }

        /// <summary>
        /// Chooses the wrapper type. Players get authority when locally controlled, while carry
        /// objects and other bodies get authority when this is the game server; carry objects also
        /// get their CarryObject so pickup can end influence. Dictionary.Add throws on an existing
        /// key, so this must only be reached when HandleCollisionEntry finds no entry.
        /// </summary>
        private void OnNewRigidbodyCollisionEnter(Collision collisionInfo)
        {
            KnownRigidbody newKnownRb;
            // Avoid the GetComponentInParent if possible
            if (GameState.IsPlayerCollider(collisionInfo.collider, out var fgcc))
            {
                newKnownRb = new KnownPlayerRigidbody(collisionInfo.rigidbody, fgcc, fgcc.IsControlledLocally);
            }
            else
            {
                if (collisionInfo.collider.IsCarryObjectCollider(out _))
                {
                    var carryObject = collisionInfo.collider.GetComponentInParent<CarryObject>();
                    newKnownRb = new KnownRigidbody(collisionInfo.rigidbody, GameState.IsGameServer, collisionInfo.collider, carryObject);
                }
                else
                {
                    newKnownRb = new KnownRigidbody(collisionInfo.rigidbody, GameState.IsGameServer, collisionInfo.collider);
                }
            }

            _knownRigidbodiesDict.Add(collisionInfo.rigidbody, newKnownRb);
            // Enqueues this belt; it starts influencing only if the body's queue was empty.
            newKnownRb.TryEnqueueConveyor(this);
        }

        private void OnCollisionEnter(Collision collisionInfo)
        {
            HandleCollisionEntry(collisionInfo);
        }

        private void OnCollisionStay(Collision collisionInfo)
        {
            HandleCollisionEntry(collisionInfo);
        }

        /// <summary>
        /// Runs on both enter and stay, so a body whose influence was forced off is queued again on
        /// the next contact. TryEnqueueConveyor ignores repeats, so calling it every tick is
        /// harmless.
        /// </summary>
        private void HandleCollisionEntry(Collision collisionInfo)
        {
            if (collisionInfo.rigidbody == null || collisionInfo.IsCarryPlayerGhostCollider() || GameObjectUtils.IsRagdollLayer(collisionInfo.gameObject))
            {
                // Don't influence carry-player-ghosts and their rigidbodies
                // Don't influence player ragdolls
                return;
            }
            else if (_knownRigidbodiesDict.TryGetValue(collisionInfo.rigidbody, out var knownRigidbody))
            {
                // The body is already known from this or another conveyor, so only the queue is
                // updated.
                knownRigidbody.TryEnqueueConveyor(this);
            }
            else
            {
                OnNewRigidbodyCollisionEnter(collisionInfo);
            }
        }

        /// <summary>
        /// Both paths end in ExitConveyor for the wrapper of the collided rigidbody. The ghost path
        /// additionally requires the controller to be carrying and returns early.
        /// </summary>
        private void OnCollisionExit(Collision collisionInfo)
        {
            if (collisionInfo.IsCarryPlayerGhostCollider())
            {
                // Work out whether the collider is a carried player's ghost. If so, it's by definition exclusive and we can find the rigidbody via the player
                var fgcc = collisionInfo.gameObject.GetComponentInParent<FallGuysCharacterController>();
                if (fgcc != null && fgcc.IsCarrying && collisionInfo.rigidbody != null && _knownRigidbodiesDict.TryGetValue(collisionInfo.rigidbody, out var knownRigidbody))
                {
                    knownRigidbody.ExitConveyor(this);
                    return;
                }
            }

            // The wrapper stays in the dictionary with a shorter queue, so it is reused if the
            // body touches a belt again.
            if (collisionInfo.rigidbody != null && _knownRigidbodiesDict.TryGetValue(collisionInfo.rigidbody, out var rb))
            {
                rb.ExitConveyor(this);
            }
        }

        private void OnDrawGizmos()
        {
            if (_overrideDirection)
            {
                // Draws a 5-unit red line with a sphere at its end, showing the override direction
                // in the editor.
                Vector3 endPoint = transform.position + _directionOverride.normalized * 5f;
                Gizmos.color = Color.red;
                Gizmos.DrawLine(transform.position, endPoint);
                Gizmos.DrawSphere(endPoint, 0.2f);
            }
        }

        private void OnValidate()
        {
            // A zero vector would normalise to zero and give the belt no velocity, so it is reset
            // to forward.
            if (_overrideDirection && _directionOverride == Vector3.zero)
            {
                Debug.LogError("Direction override must be a non-zero vector.");
                _directionOverride = Vector3.forward;
            }
        }

        private void OnDestroy()
        {
            if (_lateFixedUpdateCR != null)
            {
                // Without this, the endless loop would keep holding this conveyor's lists.
                StopCoroutine(_lateFixedUpdateCR);
            }
        }

        public float GetVisualScrollScalar()
        {
            return _visualScrollScalar;
        }

        public float GetConveyorSpeed()
        {
            return _speed;
        }

        /// <summary>
        /// Same effect as SetSpeed.
        /// </summary>
        public void SetConveyorSpeed(float speed)
        {
            _speed = speed;
        }

        /// <summary>
        /// Per-rigidbody state shared by all conveyors. The head of the queue is the influencing
        /// conveyor, and the others wait in contact order.
        /// </summary>
        private class KnownRigidbody
        {
            public CarryObject CarryObject { get; set; }
            protected Rigidbody _rigidbody;
            protected Collider _collider;
            protected CarryObject _carryObject;
            private bool _isAuthoritative;
            protected float _maxVelocityThreshold = 0f;
            protected float _maxVelocityThresholdSqr;
            protected COMMON_ConveyorBelt _influencingConveyor;
            protected List<COMMON_ConveyorBelt> _conveyorQueue = new List<COMMON_ConveyorBelt>();

            /// <summary>
            /// Subscribing to OnStartBeingCarried makes a picked-up carry object leave its
            /// influencing conveyor.
            /// </summary>
            public KnownRigidbody(Rigidbody rb, bool isAuthoritative, Collider collider, CarryObject carryObject = null)
            {
                _isAuthoritative = isAuthoritative;
                _rigidbody = rb;
                _collider = collider;
                _carryObject = carryObject;

                if (carryObject != null)
                {
                    _carryObject.OnStartBeingCarried += OnCarryObjectStartBeingCarried;
                }
            }

            /// <summary>
            /// Static buffer shared by all wrappers; RaycastNonAlloc stores at most 8 hits, so
            /// further hits are not considered.
            /// </summary>
            protected static RaycastHit[] _correctDeltaPositionForCollisionReusableArray = new RaycastHit[8];
            /// <summary>
            /// Casts a ray from the body's position along the step, as long as the step, against
            /// the ground mask. The nearest hit not on this body shortens the step to the hit
            /// distance, so a 0.03 step with a hit at 0.01 becomes 0.01. Returns false and leaves
            /// the step unchanged when the mask is not set or nothing is hit.
            /// </summary>
            public virtual bool CorrectDeltaPositionForCollision(ref Vector3 deltaPos)
            {
                if (FallGuysCharacterController.GroundMaskSet)
                {
                    var dirNormalised = deltaPos.normalized;
                    int hits = Physics.RaycastNonAlloc(_rigidbody.position, dirNormalised, _correctDeltaPositionForCollisionReusableArray, deltaPos.magnitude, FallGuysCharacterController.GroundMask, QueryTriggerInteraction.Ignore);
                    RaycastHit? closestHit = null;
                    for (int i = 0; i < hits; i++)
                    {
                        var hit = _correctDeltaPositionForCollisionReusableArray[i];
                        if (hit.rigidbody != _rigidbody)
                        {
                            if (!closestHit.HasValue || closestHit.Value.distance > hit.distance)
                            {
                                closestHit = hit;
                            }
                        }
                    }

                    if (closestHit != null)
                    {
                        deltaPos = dirNormalised * closestHit.Value.distance;
                        return true;
                    }
                }
                // No valid hits
                return false;
            }

            private bool IsConveyorInfluencing(COMMON_ConveyorBelt exitedConveyor)
            {
                return _influencingConveyor != null && exitedConveyor == _influencingConveyor;
            }

            /// <summary>
            /// Removing from the queue first means the peek in ExitInfluencingConveyor sees the
            /// next waiting conveyor. A conveyor that is queued but not influencing is simply
            /// dropped.
            /// </summary>
            public void ExitConveyor(COMMON_ConveyorBelt conveyor)
            {
                _conveyorQueue.Remove(conveyor);
                if (IsConveyorInfluencing(conveyor))
                    ExitInfluencingConveyor();
            }

            /// <summary>
            /// For example, a body velocity of (0, 0, 2) plus a conveyor velocity of (0, 0, 1.5)
            /// gives (0, 0, 3.5). With limiting and a threshold of 3, the body is under 3, so it
            /// leaves at a clamped speed of 3. A body already at 3 or faster keeps its velocity.
            /// </summary>
            protected virtual void ExitInfluencingConveyor()
            {
                _influencingConveyor.RemoveRigidbodyInfluence(_rigidbody, _isAuthoritative);
                if (_influencingConveyor.SetVelocityOnExit)
                {
                    var exitVelocity = _rigidbody.velocity + _influencingConveyor.Velocity;
                    if (!_influencingConveyor._limitExitVelocity)
                    {
                        _rigidbody.velocity = exitVelocity;
                    }
                    else
                    {
                        if (_rigidbody.velocity.sqrMagnitude < _maxVelocityThresholdSqr)
                        {
                            _rigidbody.velocity = Vector3.ClampMagnitude(exitVelocity, _maxVelocityThreshold);
                        }
                    }
                }

                // Hands influence to the new queue head if there is one; otherwise the body is
                // left uninfluenced, with its threshold as last cached.
                if (TryPeekConveyorQueue(out var conveyor) && !IsConveyorInfluencing(conveyor))
                {
                    conveyor.AddRigidbodyInfluence(_rigidbody, _isAuthoritative);
                    RegisterConveyorInfluence(conveyor);
                }
                else
                {
                    _influencingConveyor = null;
                }
            }

            /// <summary>
            /// True when the body can no longer produce collision callbacks, which Update uses to
            /// force an exit.
            /// </summary>
            public bool IsConveyorInfluenceDisabled()
            {
                return !_collider.enabled || _rigidbody.isKinematic || !_rigidbody.detectCollisions;
            }

            /// <summary>
            /// The threshold is cached here, so later speed changes apply only on the next
            /// registration.
            /// </summary>
            protected virtual void RegisterConveyorInfluence(COMMON_ConveyorBelt conveyor)
            {
                _influencingConveyor = conveyor;
                CacheMaxVelocityThreshold();
            }

            protected virtual void CacheMaxVelocityThreshold()
            {
                if (_influencingConveyor != null)
                {
                    _maxVelocityThreshold = _influencingConveyor.RigidBodyExitSpeedThreshold;
                }
                else
                {
                    _maxVelocityThreshold = 0;
                }

                _maxVelocityThresholdSqr = _maxVelocityThreshold * _maxVelocityThreshold;
            }

            /// <summary>
            /// Repeats are ignored. The conveyor becomes influencing only when it lands at index 0,
            /// meaning the queue was empty; later conveyors wait until earlier ones exit.
            /// </summary>
            public virtual void TryEnqueueConveyor(COMMON_ConveyorBelt conveyor)
            {
                if (_conveyorQueue.Contains(conveyor)) return;
                else
                {
                    _conveyorQueue.Add(conveyor);
                    if (_conveyorQueue[0] == conveyor)
                    {
                        conveyor.AddRigidbodyInfluence(_rigidbody, _isAuthoritative);
                        RegisterConveyorInfluence(conveyor);
                    }
                }
            }
            /// <summary>
            /// Returns false for an empty queue or a destroyed head conveyor, which compares equal
            /// to null.
            /// </summary>
            public bool TryPeekConveyorQueue(out COMMON_ConveyorBelt nextConveyor)
            {
                nextConveyor = null;
                if (_conveyorQueue.Count > 0)
                {
                    nextConveyor = _conveyorQueue[0];
                    return nextConveyor != null;
                }
                return false;
            }

            // Intended as a CarryObject only Method to exit this conveyor. This won't work if the user is intended to be on two, etc.
            private void OnCarryObjectStartBeingCarried(FallGuysCharacterController fgcc)
            {
                // With no influencing conveyor this passes null, which matches nothing in the
                // queue and triggers no exit.
                ExitConveyor(_influencingConveyor);
            }
        }

        /// <summary>
        /// Player variant: uses a capsule cast for the clipping check and mirrors the conveyor
        /// velocity into the character controller.
        /// </summary>
        private class KnownPlayerRigidbody : KnownRigidbody
        {
            FallGuysCharacterController _fgcc;
            CapsuleCollider _capsuleCollider;
            /// <summary>
            /// Shrinks the cast radius and extends the cast distance by this amount, then subtracts
            /// it from the hit distance.
            /// </summary>
            const float _capsuleCastBuffer = 0.1f;
            Vector3 _registeredVelocity;
            /// <summary>
            /// The controller's collider must be a CapsuleCollider, or the cast in the constructor
            /// throws.
            /// </summary>
            public KnownPlayerRigidbody(Rigidbody rigidbody, FallGuysCharacterController fgcc, bool isAuthoritative) : base(rigidbody, isAuthoritative, fgcc.Collider, fgcc.RollingBallCarryObject)
            {
                _fgcc = fgcc;
                _capsuleCollider = (CapsuleCollider)_fgcc.Collider;
                _collider = _fgcc.Collider;
            }

            /// <summary>
            /// For a radius of 0.5 and a height of 2, the end points sit 0.5 above and below the
            /// bounds centre along the capsule's up axis, and the cast radius is 0.4. It sweeps the
            /// step length plus 0.1, so a hit at 0.12 leaves a step of 0.02. Unlike the base
            /// version, it does not check GroundMaskSet.
            /// </summary>
            public override bool CorrectDeltaPositionForCollision(ref Vector3 deltaPos)
            {
                float radius = _capsuleCollider.radius;
                float height = _capsuleCollider.height - 2f * radius;

                radius -= _capsuleCastBuffer;

                Vector3 center = _capsuleCollider.bounds.center;
                Vector3 heightOffset = _capsuleCollider.transform.up * height / 2;
                Vector3 point0 = center - heightOffset;
                Vector3 point1 = center + heightOffset;

                if (Physics.CapsuleCast(
                    point0,
                    point1,
                    radius,
                    deltaPos.normalized,
                    out RaycastHit hit,
                    deltaPos.magnitude + _capsuleCastBuffer,
                    FallGuysCharacterController.GroundMask,
                    QueryTriggerInteraction.Ignore))
                {
                    deltaPos = deltaPos.normalized * (hit.distance - _capsuleCastBuffer);
                    return true;
                }
                return false;
            }

            protected override void ExitInfluencingConveyor()
            {
                // Deregisters the exact vector stored at registration, before base runs, because
                // base may register the next conveyor and overwrite _registeredVelocity.
                _fgcc.DeregisterVelocityInheritance(_registeredVelocity);
                if (!_influencingConveyor.SetVelocityOnExit)
                {
                    _fgcc.DeregisterInheritedJumpVelocity(_registeredVelocity);
                }
                base.ExitInfluencingConveyor();
            }

            protected override void RegisterConveyorInfluence(COMMON_ConveyorBelt conveyor)
            {
                // Base runs first so the influencing conveyor and its threshold are set before the
                // controller is told.
                base.RegisterConveyorInfluence(conveyor);
                _registeredVelocity = conveyor.Velocity;
                _fgcc.RegisterVelocityInheritance(_registeredVelocity);
                if (!conveyor.SetVelocityOnExit)
                {
                    // When the belt does not set velocity on exit, its velocity is also registered
                    // as inherited jump velocity.
                    _fgcc.RegisterInheritedJumpVelocity(_registeredVelocity);
                }
            }

            protected override void CacheMaxVelocityThreshold()
            {
                if (_fgcc != null && _influencingConveyor != null)
                {
                    // For example, a normalMaxSpeed of 8 on a belt with _speed -1.5 gives 8 + 1.5
                    // = 9.5. This uses the raw _speed, not the scaler-adjusted speed.
                    _maxVelocityThreshold = _fgcc.Data.normalMaxSpeed + Mathf.Abs(_influencingConveyor._speed);
                }
                else
                {
                    _maxVelocityThreshold = 0;
                }

                _maxVelocityThresholdSqr = _maxVelocityThreshold * _maxVelocityThreshold;
            }
        }
    }
}
