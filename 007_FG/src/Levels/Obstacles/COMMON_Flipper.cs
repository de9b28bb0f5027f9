/*
 * Runs a networked flipper panel that tilts by _flipAngle and launches players toward one of up to
 * four enabled compass directions. FixedUpdate advances a shared timer, _elapsedStateDuration.
 * HandleState then walks Ready, Flipping, Extended and Returning in order, carrying any time past
 * a state's duration into the next state. A flip starts from contact (pressure or a primed button)
 * or, on the server, from a timer; the server picks a random direction and broadcasts
 * ServerFlipRequested. That argument is stored for the following flip, while the current flip uses
 * the direction already applied to _orientationTransform. Players touching the panel while it is
 * Flipping get an impulse along its tilted up axis and stop colliding with the flipper until
 * partway through the return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rennelor.Tools.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using MIVAREX.Utility;

namespace Levels.Obstacles
{
    [RequireComponent(typeof(SeededRandomisableHook))]
    public class COMMON_Flipper : FG.Common.Network.RMIBehaviour, ISeededRandomisable, IButtonActivatable
    {
        /// <summary>
        /// Pressure flips on any player contact while Ready. Timed flips from the server once
        /// timeBetweenFlips has passed in Ready. ButtonPrimed flips on contact only after
        /// PrimeFlipper(true), and the first entering contact uses up the prime. ButtonOnly is
        /// matched by neither the collision path nor the timer path in this class.
        /// </summary>
        public enum ActivationCondition
        {
            Pressure = 0,
            Timed = 1,
            ButtonOnly = 2,
            ButtonPrimed = 3,
        }

        /// <summary>
        /// The integer values double as the blend shape index set in SetNextFlipDirection and as
        /// the int sent through ServerFlipRequested, so reordering them changes both.
        /// </summary>
        public enum FlipDirection
        {
            West = 0,
            East = 1,
            North = 2,
            South = 3,
        }

        /// <summary>
        /// States advance Ready to Flipping to Extended to Returning and back to Ready; only
        /// StartFlip leaves Ready, and it can also cut Returning short.
        /// </summary>
        public enum FlipState
        {
            Ready = 0,
            Flipping = 1,
            Extended = 2,
            Returning = 3,
        }

        [SerializeField]
        private ActivationCondition _activationCondition = ActivationCondition.Pressure;

        [SerializeField]
        private Transform _orientationTransform;

        [SerializeField]
        private Transform _flipperTransform;

        [SerializeField]
        private Transform _vfxTransform;

        [SerializeField]
        private FG.Common.ParticleSystemPool _flipperVfxPool;
        /// <summary>
        /// Pool fetched from ObjectPoolManager in Awake for the _flipperVfxPool asset; StartFlip
        /// skips the effect if it is null.
        /// </summary>
        private FG.Common.ParticleSystemPool _flipperVfxPoolInstance;

        /// <summary>
        /// Tilt in degrees about the flipper's local Z axis when fully extended; it also scales the
        /// blend shape weight, where 90 degrees maps to weight 100.
        /// </summary>
        [SerializeField]
        private float _flipAngle;

        /// <summary>
        /// Seconds to rotate from rest to extended; Flipping ends on the first tick the timer
        /// exceeds this.
        /// </summary>
        [SerializeField]
        private float _flipStateDuration;

        [SerializeField]
        private float _extendedStateDuration;

        /// <summary>
        /// Seconds to rotate back to rest; Awake takes half of it as the delay before flipped
        /// players collide with the flipper again.
        /// </summary>
        [SerializeField]
        private float _returningStateDuration;

        [SerializeField]
        private float _launchForce;

        /// <summary>
        /// Only enabled directions enter the candidate list, and CreateFlipDirectionList asserts
        /// that at least one is set.
        /// </summary>
        [SerializeField]
        [Header("Possible Flip Directions")]
        private bool _north = true;
        [SerializeField]
        private bool _south;
        [SerializeField]
        private bool _east;
        [SerializeField]
        private bool _west;

        public bool IsTimed => _activationCondition == ActivationCondition.Timed;

        /// <summary>
        /// Used only in Timed mode: the seconds spent in Ready, as measured by
        /// _elapsedStateDuration, before the server requests the next flip.
        /// </summary>
        public float timeBetweenFlips;

        //
        // game state
        //

        private Quaternion _returnLocalRotation;

        private Quaternion _extendedLocalRotation;

        /// <summary>
        /// Time spent in the current state. MoveToNextState subtracts the finished state's length
        /// instead of zeroing this, so any overshoot carries forward.
        /// </summary>
        private float _elapsedStateDuration;

        private float _colliderIgnoreTimeOffset;
        /// <summary>
        /// Players launched during the current flip whose collisions with the flipper colliders
        /// must be restored; using a set means repeated OnCollisionStay launches add each player
        /// only once.
        /// </summary>
        private HashSet<FallGuysCharacterController> _fallGuysBeingFlipped = new HashSet<FallGuysCharacterController>();

        private FlipState _currentFlipState;

        private Collider[] _flipperColliders;

        private ColliderEvents _flipperColliderEvents;

        private FlipDirection _nextFlipDirection;

        /// <summary>
        /// Blend shape slot driven by MoveToRotation, equal to the int value of the applied
        /// direction: West 0, East 1, North 2, South 3.
        /// </summary>
        private int _flipDirectionBlendshapeIndex;

        /// <summary>
        /// Enabled directions in North, East, South, West order. Only CreateFlipDirectionList
        /// builds this list, so HandleRandomisation must run before SelectNextFlipDirection indexes
        /// it.
        /// </summary>
        private List<FlipDirection> _potentialFlipDirections;
        private int _potentialFlipDirectionCount;

        private const float AngleToBlendShapeFactor = 1.1111112f; // 100/90 - percieved degree

        private SkinnedMeshRenderer _skinnedMeshRenderer;

        //Button Activation Variables
        private bool _isPrimedToFlip = false;

        /// <summary>
        /// True only in ButtonPrimed mode while a prime is waiting for a contact to use it.
        /// </summary>
        public bool IsActivated => IsButtonPrimedToFlip;
        public bool AlwaysPulseCableOnButtonPress => _activationCondition != ActivationCondition.ButtonPrimed;

        private bool IsButtonPrimedToFlip => _activationCondition == ActivationCondition.ButtonPrimed && _isPrimedToFlip;

        //
        // public methods
        //

        protected override void Awake()
        {
            base.Awake();

            // Collects every collider on this object and its children, so FlipPlayer and the
            // cleanup coroutine toggle all of them for each launched player.
            _flipperColliders = GetComponentsInChildren<Collider>();

            // Contact callbacks come from the ColliderEvents component on _flipperTransform rather
            // than from Unity messages on this object.
            _flipperColliderEvents = _flipperTransform.GetComponent<ColliderEvents>();
            _flipperColliderEvents.OnCollisionEnterAction += OnCollisionEnter;
            _flipperColliderEvents.OnCollisionStayAction += OnCollisionStay;

            _skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();

            // The rest rotation comes from the scene setup, and the extended rotation adds a roll
            // of _flipAngle about local Z on top of it; for example, a rest of identity with
            // _flipAngle 60 gives a 60 degree roll.
            _returnLocalRotation = _flipperTransform.localRotation;
            _extendedLocalRotation = _returnLocalRotation * Quaternion.Euler(0.0f, 0.0f, _flipAngle);
            _currentFlipState = FlipState.Ready;

            _flipperVfxPoolInstance = FG.Common.ObjectPoolManager.Instance.GetPool<FG.Common.ParticleSystemPool>(_flipperVfxPool);

            // GetComponentInParent also searches this object. When a Rigidbody is found, a
            // kinematic Rigidbody with mass 1 and no drag is added to this object.
            if (GetComponentInParent<Rigidbody>() != null)
            {
                var tempRigidBody = gameObject.AddComponent<Rigidbody>();
                tempRigidBody.mass = 1.0f;
                tempRigidBody.drag = 0.0f;
                tempRigidBody.angularDrag = 0.0f;
                tempRigidBody.isKinematic = true;
            }

            _colliderIgnoreTimeOffset = _returningStateDuration / 2;
        }

        protected override void RegisterRemoteMethods()
        {
            // ServerStartFlip passes the returned index to InvokeMethodEverywhere, so this
            // registration must happen before any flip request.
            _indexServerFlipRequested = RegisterRemoteMethod("ServerFlipRequested", typeof(Action<int>));
        }

        private int CreateFlipDirectionList()
        {
            // Rebuilds the list from scratch on each call, so changed direction flags take effect
            // at the next randomisation.
            _potentialFlipDirections = new List<FlipDirection>();

            if (_north)
            {
                _potentialFlipDirections.Add(FlipDirection.North);
            }

            if (_east)
            {
                _potentialFlipDirections.Add(FlipDirection.East);
            }

            if (_south)
            {
                _potentialFlipDirections.Add(FlipDirection.South);
            }

            if (_west)
            {
                _potentialFlipDirections.Add(FlipDirection.West);
            }

            _potentialFlipDirectionCount = _potentialFlipDirections.Count;

            GDbg.assert(_potentialFlipDirectionCount > 0, "[COMMON_Flipper] At least one direction must be enabled for this flipper.");

            return _potentialFlipDirectionCount;
        }

        private FlipDirection SelectNextFlipDirection()
        {
            // Uses UnityEngine.Random rather than the FGRandom passed to HandleRandomisation, so
            // only the initial direction comes from that generator.
            int index = Random.Range(0, _potentialFlipDirections.Count);
            return _potentialFlipDirections[index];
        }

        public void ServerSetupInitialFlipDirection(int nextFlipDirectionAsInt)
        {
            // Stores the direction only; it reaches _orientationTransform once
            // SetNextFlipDirection runs, at the end of Returning or when a request arrives
            // mid-return.
            FlipDirection nextFlipDirection = (FlipDirection)nextFlipDirectionAsInt;

            _nextFlipDirection = nextFlipDirection;
        }

        private void SetNextFlipDirection()
        {
            float flipAngle = 0.0f;

            // Maps the stored direction to a yaw about local Y: North 0, East 90, South 180, West
            // 270 degrees. Any value outside the enum keeps yaw 0.
            switch (_nextFlipDirection)
            {
                case FlipDirection.North:
                    flipAngle = 0f;
                    break;
                case FlipDirection.East:
                    flipAngle = 90f;
                    break;
                case FlipDirection.South:
                    flipAngle = 180f;
                    break;
                case FlipDirection.West:
                    flipAngle = 270f;
                    break;
            }

            _flipDirectionBlendshapeIndex = (int)_nextFlipDirection;

            _orientationTransform.localRotation = Quaternion.Euler(0.0f, flipAngle, 0.0f);
        }

        //
        // private methods
        //

        private void OnCollisionEnter(Collision collision)
        {
            // Only the entering contact uses up the prime, so a primed flipper fires once per
            // PrimeFlipper(true); Timed and ButtonOnly flippers ignore contact here.
            if (_currentFlipState == FlipState.Ready && (_activationCondition == ActivationCondition.Pressure || (IsButtonPrimedToFlip)))
            {
                HandlePressureActivatedFlipperCollision(collision);
                _isPrimedToFlip = false;
            }
        }

        private void HandlePressureActivatedFlipperCollision(Collision collision)
        {
            // Ragdoll colliders count as well as player colliders. The server handles every
            // player, while a client reacts only to its own locally controlled player and starts
            // the flip itself.
            if (GameState.IsPlayerOrRagdollCollider(collision.collider, out FallGuysCharacterController fgcc))
            {
                if (GameState.IsGameServer)
                {
                    ServerHandlePlayerCollision(fgcc);
                }
                else if (fgcc.IsControlledLocally)
                {
                    HandlePlayerCollision(fgcc);
                }
            }
        }

        private void OnCollisionStay(Collision collision)
        {
            // While a player rests on a Ready flipper, Stay keeps retrying the activation, but
            // unlike OnCollisionEnter it leaves the prime in place.
            if (_currentFlipState == FlipState.Ready && (_activationCondition == ActivationCondition.Pressure || (IsButtonPrimedToFlip)))
            {
                HandlePressureActivatedFlipperCollision(collision);
            }
            else if (_currentFlipState == FlipState.Flipping)
            {
                // While Flipping, each tick of contact relaunches the player.
                if (GameState.IsPlayerOrRagdollCollider(collision.collider, out FallGuysCharacterController fgcc))
                {
                    FlipPlayer(fgcc);
                }
            }
        }

        private void ServerHandlePlayerCollision(FallGuysCharacterController fgcc)
        {
            // Only a Ready flipper requests a flip; HandleCollisionCommon then launches the player
            // only if the state is already Flipping at that point.
            if (_currentFlipState == FlipState.Ready)
            {
                ServerStartFlip();
            }

            HandleCollisionCommon(fgcc);
        }

        private int _indexServerFlipRequested;

        private void ServerStartFlip()
        {
            FlipDirection nextFlipDirection = SelectNextFlipDirection();

            // Sends the random direction to every peer as an int; receivers store it for the flip
            // after the one this request starts.
            InvokeMethodEverywhere(_indexServerFlipRequested, (int)nextFlipDirection);
        }

        private void HandlePlayerCollision(FallGuysCharacterController fgcc)
        {
            if (_currentFlipState == FlipState.Ready)
            {
                // On a client, StartFlip switches straight to Flipping, so HandleCollisionCommon
                // launches its player on this same contact.
                StartFlip();
            }

            HandleCollisionCommon(fgcc);
        }

        private void HandleCollisionCommon(FallGuysCharacterController fgcc)
        {
            if (_currentFlipState == FlipState.Flipping)
            {
                FlipPlayer(fgcc);
            }
        }

        public void ServerFlipRequested(int nextFlipDirectionAsInt)
        {
            // A request during Returning first applies the stored direction and then restarts from
            // rest; during Flipping or Extended it starts nothing. In every state the received
            // direction replaces the stored one. For example, a Ready flipper facing North that
            // receives East flips North now and East next time.
            if (_currentFlipState == FlipState.Ready || _currentFlipState == FlipState.Returning)
            {
                if (_currentFlipState == FlipState.Returning)
                {
                    SetNextFlipDirection();
                }

                StartFlip();
            }

            _nextFlipDirection = (FlipDirection)nextFlipDirectionAsInt;
        }

        public void StartFlip()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.FlipperActivated, transform.position);
            _flipperVfxPoolInstance?.PlayOneShotAndReturn(Vector3.zero, Quaternion.identity, _vfxTransform);

            // Snaps the panel back to rest and clears all four blend shapes, which matters when a
            // flip interrupts Returning partway through.
            _flipperTransform.localRotation = _returnLocalRotation;

            ZeroBlendShapeWeights();

            // Subtracting the elapsed time minus one tick leaves exactly one fixed step on the
            // timer, so the first Flipping update already shows progress. For example, elapsed
            // 3.40 with a 0.02 step subtracts 3.38 and leaves 0.02.
            float deltaTime = _elapsedStateDuration - GameState.SimulationFixedDeltaTime;
            MoveToNextState(FlipState.Flipping, deltaTime);
        }

        //Button Activation Methods

        public void PrimeFlipper(bool primed)
        {
            // Calls made in any other mode are ignored.
            if (_activationCondition == ActivationCondition.ButtonPrimed)
            {
                _isPrimedToFlip = primed;
            }
        }

        public void ZeroBlendShapeWeights()
        {
            // Slots 0 to 3 correspond to the four FlipDirection values.
            _skinnedMeshRenderer.SetBlendShapeWeight(0, 0.0f);
            _skinnedMeshRenderer.SetBlendShapeWeight(1, 0.0f);
            _skinnedMeshRenderer.SetBlendShapeWeight(2, 0.0f);
            _skinnedMeshRenderer.SetBlendShapeWeight(3, 0.0f);
        }

        //
        // update
        //

        private void FixedUpdate()
        {
            if (GameState == null)
                return;

            // The timer advances only while the game is playing, so every state pauses otherwise.
            if (GameState.IsGamePlaying)
            {
                _elapsedStateDuration += GameState.SimulationFixedDeltaTime;

                HandleState();
            }
        }

        //
        // state management
        //

        private void HandleState()
        {
            switch (_currentFlipState)
            {
                case FlipState.Ready:
                    // Only the server runs the timed countdown; clients flip when its
                    // ServerFlipRequested broadcast reaches them.
                    if (_activationCondition == ActivationCondition.Timed && GameState.IsGameServer)
                    {
                        WaitForDelayThenPerformAction(timeBetweenFlips, ServerStartFlip);
                    }

                    break;

                case FlipState.Flipping:
                    // Flipping calls HandleExtendComplete when it finishes; Returning re-applies
                    // the stored direction when it finishes, so the orientation changes only while
                    // the panel is at rest.
                    MoveToRotation(_returnLocalRotation, _extendedLocalRotation, _flipStateDuration, FlipState.Extended, HandleExtendComplete);
                    break;

                case FlipState.Extended:
                    WaitForDelayThenChangeState(_extendedStateDuration, FlipState.Returning);
                    break;

                case FlipState.Returning:
                    MoveToRotation(_extendedLocalRotation, _returnLocalRotation, _returningStateDuration, FlipState.Ready, SetNextFlipDirection);
                    break;
            }
        }

        private void WaitForDelayThenPerformAction(float delay, Action onComplete = null)
        {
            // The test is strictly greater than, so the action runs on the first tick past the
            // delay; neither the state nor the timer is changed here.
            if (_elapsedStateDuration > delay)
            {
                onComplete?.Invoke();
            }
        }

        private void WaitForDelayThenChangeState(float delay, FlipState nextState, Action onComplete = null)
        {
            if (_elapsedStateDuration > delay)
            {
                onComplete?.Invoke();

                // Passing the delay rather than the elapsed time keeps the overshoot: elapsed 1.03
                // with a delay of 1.0 leaves 0.03 in the next state.
                MoveToNextState(nextState, delay);
            }
        }

        //
        // helper functions
        //

        private void MoveToNextState(FlipState newState, float previousStateDuration)
        {
            _currentFlipState = newState;
            _elapsedStateDuration -= previousStateDuration;

            // Runs the new state at once in the same tick, so a short state can finish within the
            // same FixedUpdate that entered it.
            HandleState();
        }

        private void MoveToRotation(Quaternion startRotation, Quaternion targetRotation, float moveDuration, FlipState nextState, Action onComplete = null)
        {
            // Linear progress through the move, clamped so an overshoot holds the end rotation
            // until the state switches.
            float lerp = Mathf.Clamp(_elapsedStateDuration / moveDuration, 0.0f, 1.0f);
            Quaternion rotation = Quaternion.Lerp(startRotation, targetRotation, lerp);

            _flipperTransform.localRotation = rotation;

            float blendShapeWeight = 0.0f;

            switch (_currentFlipState)
            {
                // 100/90 - converting from percieved degrees to blendshape weights
                case FlipState.Flipping:
                    // The weight rises with the tilt: with _flipAngle 45 and lerp 0.5 it is 0.5
                    // times 45 times 100/90 = 25. Returning mirrors this back down to 0, and any
                    // other state writes 0.
                    blendShapeWeight = (lerp * _flipAngle * AngleToBlendShapeFactor);
                    break;

                case FlipState.Returning:
                    blendShapeWeight = ((1.0f - lerp) * _flipAngle * AngleToBlendShapeFactor);
                    break;
            }

            _skinnedMeshRenderer.SetBlendShapeWeight(_flipDirectionBlendshapeIndex, blendShapeWeight);

            if (_elapsedStateDuration > moveDuration)
            {
                // onComplete runs before the state switch, so HandleExtendComplete or
                // SetNextFlipDirection runs while the finishing state is still current.
                onComplete?.Invoke();

                MoveToNextState(nextState, moveDuration);
            }
        }

        private void HandleExtendComplete()
        {
            StartCoroutine(HandleExtendCompleteRoutine());
        }

        IEnumerator HandleExtendCompleteRoutine()
        {
            // Waits half the return time after extension, then restores collisions for every
            // tracked player that still exists and empties the set, including players relaunched
            // during the wait.
            yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(_colliderIgnoreTimeOffset);
            foreach (var fgcc in _fallGuysBeingFlipped)
            {
                if (fgcc != null)
                {
                    foreach (var c in _flipperColliders)
                    {
                        fgcc.IgnoreCollisions(c, false);
                    }
                }
            }
            _fallGuysBeingFlipped.Clear();
        }

        private void FlipPlayer(FallGuysCharacterController fgcc)
        {
            // The launch axis is the extended panel's up vector combined with the orientation yaw,
            // so it leans by _flipAngle toward the applied direction.
            var realRotation = _orientationTransform.TransformRotation(_extendedLocalRotation);
            var direction = (realRotation * Vector3.up);

            //Collisions with the flipper are ignored briefly so players don't get stuck in it while being launched
            foreach (var c in _flipperColliders)
            {
                fgcc.IgnoreCollisions(c, true);
            }

            // The impulse has magnitude _launchForce along that axis and is applied at the
            // player's own position, with this object passed as its source.
            fgcc.SetVelocityWithImpulse(_launchForce * direction, fgcc.CachedTransform.position, gameObject, true);

            _fallGuysBeingFlipped.Add(fgcc);
        }

        private const float GizmoLineLength = 3.0f;

        public void OnDrawGizmos()
        {
            if (_north)
            {
                // Gizmo lines are 3 units long: North along -right in red, East along forward in
                // green, South along right in blue, West along -forward in magenta.
                Debug.DrawLine(transform.position, transform.position + transform.right * -GizmoLineLength, Color.red);
            }

            if (_east)
            {
                Debug.DrawLine(transform.position, transform.position + transform.forward * GizmoLineLength, Color.green);
            }

            if (_south)
            {
                Debug.DrawLine(transform.position, transform.position + transform.right * GizmoLineLength, Color.blue);
            }

            if (_west)
            {
                Debug.DrawLine(transform.position, transform.position + transform.forward * -GizmoLineLength, Color.magenta);
            }
        }


        public string HandleRandomisation(FG.Common.FGRandom rand)
        {
            // Builds the candidate list, uses the supplied generator to pick the first direction
            // and applies it straight away; the returned text names the choice.
            CreateFlipDirectionList();
            int index = rand.Range(0, _potentialFlipDirectionCount);
            _nextFlipDirection = _potentialFlipDirections[index];
            SetNextFlipDirection();

            return $"Flipper has initial flip direction: {_nextFlipDirection}";
        }
    }
}
