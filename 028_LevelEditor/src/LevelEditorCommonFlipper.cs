/*
 * Drives a level editor flipper that rotates a hinged panel through a fixed angle and launches
 * players and rigidbodies touching it. A four-state cycle (Ready, Flipping, Extended, Returning)
 * is advanced from FixedUpdate, and each state change subtracts the finished state's duration, so
 * overshoot carries into the next state. Depending on the activation condition, a flip starts from
 * player contact, a timer, a button enable or disable, or a primed contact. The server or level
 * editor picks the next direction, and outside the editor it is sent to every peer by RPC. Players
 * get an impulse and stop colliding with the panel until it is fully extended, while other
 * rigidbodies get a mass-scaled acceleration. The launch side is set by yawing an orientation
 * transform in 90-degree steps, and a matching blend shape pops the mesh as the panel moves.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using JetBrains.Annotations;
using UnityEngine;
using MIVAREX.Utility;
using Albenia.Framework;

/// <summary>
/// Handles the Flipper functionality for launching players or rigidbodies in various ways.
/// </summary>
public class LevelEditorCommonFlipper : LevelEditorActiveObjectBase, 
    IParameterStartDelayResponder, IParameterRandomDirection, IParameterCooldownResponder, IParameterPreviewResponder
{
    /// <summary>
    /// Pressure flips on player contact. Timed flips on a cooldown run by the server or editor.
    /// ButtonOnly flips on every enable and every disable. ButtonPrimed flips on the first contact
    /// after PrimeFlipper(true), and that contact uses up the prime.
    /// </summary>
    public enum ActivationCondition
    {
        Pressure,
        Timed,
        ButtonOnly,
        ButtonPrimed
    }

    // Define the possible states for the flipper
    public enum FlipState
    {
        Ready,      // Flipper is ready to be activated
        Flipping,   // Flipper is currently in motion towards the target position
        Extended,   // Flipper has reached the target position and is holding there
        Returning   // Flipper is returning to the initial position
    }

    [SerializeField] private ActivationCondition _activationCondition = ActivationCondition.Pressure;

    [SerializeField] private Transform _orientationTransform;
    [SerializeField] private Transform _flipperTransform;   // The transform that will be rotated to simulate the flipper
    [SerializeField] private Transform _vfxTransform;       // The transform that will be used to spawn the VFX
    [SerializeField] private ParticleSystemPool _flipperVfxPool;    // The pool of particle systems to spawn the VFX from
    private ParticleSystemPool _flipperVfxPoolInstance;
    /// <summary>
    /// Degrees of Z rotation added to the rest pose to give the extended pose; it also scales the
    /// pop blend shape weight.
    /// </summary>
    [SerializeField] private float _flipAngle;                  // The angle the flipper needs to rotate to fully extend
    [SerializeField] private float _flipStateDuration;          // The time it takes for a rotation to complete
    [SerializeField] private float _extendedStateDuration;      // The time the flipper stays in the extended state before returning
    [SerializeField] private float _returningStateDuration;     // The time it takes for the flipper to return to their original rotation
    [SerializeField] private float _launchForce;                // The force to apply to a player once they have made contact with the flipper when it is in motion
    [SerializeField] public GameObject StaticGeometryHashIDObject;
    /// <summary>
    /// Current cooldown for Timed flippers; with a random cooldown it is re-rolled between min and
    /// max once per Ready wait.
    /// </summary>
    [SerializeField]private float timeBetweenFlips;
    [SerializeField]private float timeBetweenFlipsMin;
    [SerializeField]private float timeBetweenFlipsMax;
    [SerializeField]private bool _randomCooldown;
    /// <summary>
    /// Set once the cooldown has been rolled for the current Ready wait and cleared when the timed
    /// flip fires, so each wait rolls only once.
    /// </summary>
    [SerializeField]private bool _hasRandomizedFlip = false;
    
    [System.Serializable]
    public struct FlipperTempCollider
    {
        public Collider col;
        public float activationTime;
    }

    private Quaternion _returnLocalRotation;
    private Quaternion _extendedLocalRotation;
    /// <summary>
    /// Time spent in the current state. Transitions subtract the finished state's duration rather
    /// than zeroing it, so overshoot carries forward. While Ready it also serves as the timed
    /// cooldown timer.
    /// </summary>
    private float _elapsedStateDuration;
    private FlipState _currentFlipState;
    private Collider _flipperCollider;
    private ColliderEvents _flipperColliderEvents;
    /// <summary>
    /// Blend shape driven by MoveToRotation; it starts at 0, and RefreshFlipDirection clears the
    /// old one before choosing a new one.
    /// </summary>
    private int _flipDirectionBlendshapeIndex;
    private bool _randomDirection;

    /// <summary>
    /// Players launched during the current flip, whose collisions with the flipper collider stay
    /// ignored until the extension completes.
    /// </summary>
    private HashSet<FallGuysCharacterController> _fallGuysBeingFlipped = new HashSet<FallGuysCharacterController>();

    private List<CardinalDirection> _potentialFlipDirections;
    private int _potentialFlipDirectionCount;
    private CardinalDirection _flipDirection = CardinalDirection.North;
    /// <summary>
    /// Direction applied by the next RefreshFlipDirection; ServerFlipRequested overwrites it with
    /// the server's choice for the following flip.
    /// </summary>
    private CardinalDirection _nextFlipDirection = CardinalDirection.North;
    private CardinalDirection _defaultFlipDirection = CardinalDirection.North;
    private SkinnedMeshRenderer _skinnedMeshRenderer;

    private const float AngleToBlendShapeFactor = 1.1111112f;

    private FGRandom _fgRandom;
    
    private bool _isPrimedToFlip = false;

    /// <summary>
    /// _startDelay is the configured delay and _elapsedDelay counts it down in Update.
    /// _inStartDelay marks that the next timed flip waits the remaining delay instead of the
    /// cooldown.
    /// </summary>
    private float _startDelay = 0f;
    private float _elapsedDelay = 0f;
    private bool _inStartDelay = false;

    private int _currentPopUpFlipper = 0;

    private const float GizmoLineLength = 3f;
    
    #region Network
    /// <summary>
    /// Index returned when ServerFlipRequested is registered; it is used to invoke that method on
    /// all peers.
    /// </summary>
    private int _indexServerFlipRequested;
    #endregion
    
    #region Monobehaviour Callbacks
    
    /// <summary>
    /// Routes the flipper collider's events into this class's collision handlers. It also fixes the
    /// rest and extended rotations here, so later changes to _flipAngle do not move the pose.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Runs before CreateFlipDirectionList, so _potentialFlipDirections is still null and
        // DisableActiveObject does not start a ButtonOnly flip here.
        DisableActiveObject();
        
        _flipperCollider = _flipperTransform.GetComponent<Collider>();
        _flipperColliderEvents = _flipperTransform.GetComponent<ColliderEvents>();
        _flipperColliderEvents.OnCollisionEnterAction += OnCollisionEnter;
        _flipperColliderEvents.OnCollisionStayAction += OnCollisionStay;

        _skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();

        _returnLocalRotation = _flipperTransform.localRotation;
        // The extended pose is the rest pose rotated by _flipAngle degrees about its local Z axis.
        _extendedLocalRotation = _returnLocalRotation * Quaternion.Euler(0f, 0f, _flipAngle);
        _currentFlipState = FlipState.Ready;
        _flipperVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_flipperVfxPool);
        
        CreateFlipDirectionList();
        // Indexes the list built on the line above, so it must come after it.
        CreateFlipDirection();
    }
    
    /// <summary>
    /// Registers the RPCs
    /// </summary>
    protected override void RegisterRemoteMethods()
    {
        // The registered signature must match ServerFlipRequested, which takes the direction as an
        // int.
        _indexServerFlipRequested = RegisterRemoteMethod(nameof(ServerFlipRequested), typeof(Action<int>));
    }
    
    private void CreateFlipDirectionList()
    {
        _potentialFlipDirections = new List<CardinalDirection>();
        _potentialFlipDirections.Add(CardinalDirection.North);
        _potentialFlipDirections.Add(CardinalDirection.East);
        _potentialFlipDirections.Add(CardinalDirection.South);
        _potentialFlipDirections.Add(CardinalDirection.West);

        _potentialFlipDirectionCount = _potentialFlipDirections.Count;
    }

    /// <summary>
    /// Random mode picks uniformly from the four directions using Unity's global generator, not
    /// _fgRandom; otherwise the stored next direction is returned unchanged.
    /// </summary>
    private CardinalDirection SelectNextFlipDirection()
    {
        if (IsFlipDirectionRandom())
        {
            int randomDirectionIndex = UnityEngine.Random.Range(0, _potentialFlipDirections.Count);
            return _potentialFlipDirections[randomDirectionIndex];
        }

        return _nextFlipDirection;
    }

    /// <summary>
    /// Sets the direction used by the next RefreshFlipDirection without changing the current
    /// orientation.
    /// </summary>
    [PublicAPI]
    public void ServerSetupInitialFlipDirection(int nextFlipDirectionAsInt)
    {
        CardinalDirection nextFlipDirection = (CardinalDirection)nextFlipDirectionAsInt;
        _nextFlipDirection = nextFlipDirection;
    }

    /// <summary>
    /// Zeroes the old pop blend shape, then yaws _orientationTransform and picks the blend shape
    /// for _nextFlipDirection; for example, West gives a 180° yaw and blend shape 3. A value
    /// outside the four cases leaves the yaw at 0 and keeps the previous blend shape index.
    /// </summary>
    private void RefreshFlipDirection()
    {
        if (_flipDirectionBlendshapeIndex >= 0)
        {
            _skinnedMeshRenderer.SetBlendShapeWeight(_flipDirectionBlendshapeIndex, 0.0f);
        }

        float euleryRot = 0f;
        switch (_nextFlipDirection)
        {
            case CardinalDirection.East:
                euleryRot = 0f;
                _flipDirectionBlendshapeIndex = 2;
                break;
            case CardinalDirection.North:
                euleryRot = 90f;
                _flipDirectionBlendshapeIndex = 1;
                break;
            case CardinalDirection.West:
                euleryRot = 180f;
                _flipDirectionBlendshapeIndex = 3;
                break;
            case CardinalDirection.South:
                euleryRot = 270f;
                _flipDirectionBlendshapeIndex = 0;
                break;
        }

        _orientationTransform.localRotation = Quaternion.Euler(0f, euleryRot, 0f);
    }
    
    #region Player Collision

    /// <summary>
    /// Only a Ready flipper reacts to new contact, and only when it is Pressure, or ButtonPrimed
    /// while primed. The prime is used up even when the contact is not a player.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (_currentFlipState == FlipState.Ready)
        {
            if (_activationCondition == ActivationCondition.Pressure || (_activationCondition == ActivationCondition.ButtonPrimed && _isPrimedToFlip))
            {
                HandlePressureActivatedFlipperCollision(collision);
                _isPrimedToFlip = false;
            }
        }
    }

    /// <summary>
    /// A player contact starts the flip on the server, or on the client that controls that player;
    /// other clients ignore remote players. A non-player body is only pushed and does not start a
    /// flip.
    /// </summary>
    private void HandlePressureActivatedFlipperCollision(Collision collision)
    {
        if (GetPlayer(collision, out FallGuysCharacterController fallGuysPlayer))
        {
            if (GameState.IsGameServer)
            {
                ServerHandlePlayerCollision(fallGuysPlayer);
            }
            else if (fallGuysPlayer.IsControlledLocally)
            {
                HandlePlayerCollision(fallGuysPlayer);
            }
        }
        else
        {
            ApplyForceToObject(collision);
        }
    }

    /// <summary>
    /// Timed and ButtonOnly flippers start without contact, so here they push everything touching
    /// the panel on each physics step while it is Flipping. ButtonPrimed also checks here, so a
    /// body already resting on the panel when it is primed triggers the flip. Pressure flippers do
    /// nothing on stay.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        if (_activationCondition == ActivationCondition.Timed || _activationCondition == ActivationCondition.ButtonOnly)
        {
            if (_currentFlipState == FlipState.Flipping)
            {
                if (GetPlayer(collision, out FallGuysCharacterController fallGuysPlayer))
                {
                    ApplyForceToPlayer(fallGuysPlayer);
                }
                else
                {
                    ApplyForceToObject(collision);
                }
            }
        }

        else if (_currentFlipState == FlipState.Ready && _activationCondition == ActivationCondition.ButtonPrimed && _isPrimedToFlip)
        {
            HandlePressureActivatedFlipperCollision(collision);
            _isPrimedToFlip = false;
        }
    }
    #endregion

    #region Server Collision Functions
	/// <summary>
	/// Handles player collisions on the server-side by triggering flipper activation or force application.
	/// </summary>
	/// <param name="fgcc">The FallGuysCharacterController representing the player.</param>
	private void ServerHandlePlayerCollision(FallGuysCharacterController fgcc)
    {
        // In the level editor ServerStartFlip switches the state to Flipping at once, so
        // HandleCollisionCommon then pushes this player in the same call.
        if (_currentFlipState == FlipState.Ready)
        {
            ServerStartFlip();
        }

        HandleCollisionCommon(fgcc);
    }

    /// <summary>
    /// Starts the flip procedure on the server and sets the next flip direction.
    /// </summary>
    private void ServerStartFlip()
    {
        // The direction chosen now is stored for the flip after this one; the flip being started
        // keeps the orientation already set.
        CardinalDirection nextFlipDirection = SelectNextFlipDirection();
        if (FraggleCommonManager.Instance.IsInLevelEditor)
        {
            ServerFlipRequested((int)nextFlipDirection);
        }
        else
        {
            // RPC
            InvokeMethodEverywhere(_indexServerFlipRequested, (int)nextFlipDirection);
        }
    }

    #endregion

    #region Client Collision Functions
    /// <summary>
    /// Handles player collisions on the client-side by triggering flipper activation or force application.
    /// </summary>
    /// <param name="fgcc">The FallGuysCharacterController representing the player.</param>
    private void HandlePlayerCollision(FallGuysCharacterController fgcc)
    {
        // StartFlip moves straight to Flipping, so HandleCollisionCommon below pushes the player
        // in the same call.
        if (_currentFlipState == FlipState.Ready)
        {
            StartFlip();
        }

        HandleCollisionCommon(fgcc);
    }
    #endregion
    
    #region Functions

    /// <summary>
    /// Common collision-handling logic for both server and client collisions.
    /// </summary>
    /// <param name="fgcc">The FallGuysCharacterController representing the player.</param>
    private void HandleCollisionCommon(FallGuysCharacterController fgcc)
    {
        // Players are pushed only while the panel is moving up; contacts during Extended or
        // Returning get no force.
        if (_currentFlipState == FlipState.Flipping)
        {
            ApplyForceToPlayer(fgcc);
        }
    }

    /// <summary>
    /// A Ready or Returning flipper restarts its flip. When it is Returning, the orientation is
    /// refreshed first, because the Returning-to-Ready step that would refresh it is skipped.
    /// Requests during Flipping or Extended start nothing but still replace the stored direction,
    /// which is applied when the current return completes.
    /// </summary>
    public void ServerFlipRequested(int nextFlipDirectionAsInt)
    {
        if (_currentFlipState == FlipState.Ready || _currentFlipState == FlipState.Returning)
        {
            if (_currentFlipState == FlipState.Returning)
            {
                RefreshFlipDirection();
            }
            StartFlip();
        }

        _nextFlipDirection = (CardinalDirection)nextFlipDirectionAsInt;
    }

    /// <summary>
    /// Starts flipping the flipper.
    /// </summary>
    public void StartFlip()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.FlipperActivated, transform.position);
        if (Helpers.IsNotNull(_flipperVfxPoolInstance))
        {
            _flipperVfxPoolInstance.PlayOneShotAndReturn(Vector3.zero, Quaternion.identity, _vfxTransform);
        }

        // Reset the rotation back to its initial position
        _flipperTransform.localRotation = _returnLocalRotation;
        
        // Reset the blend shape weights so that the mesh is back to its original form
        ZeroBlendShapeWeights();
        
        // Move the flipper to the next state, taking into account the fact that we already spent some time transitioning to the next state.
        float stateDelta = _elapsedStateDuration - GameState.SimulationFixedDeltaTime;
        // For example, with 2.5 elapsed and a 0.02 step, stateDelta is 2.48, so Flipping starts at
        // 0.02. HandleState then draws that first step of rotation immediately.
        MoveToNextState(FlipState.Flipping, stateDelta);
    }

    /// <summary>
    /// Prime the Flipper so it can be activated once.
    /// </summary>
    /// <param name="primed"></param>
    public void PrimeFlipper(bool primed)
    {
        // Ignored for other activation conditions, so priming any other flipper has no effect.
        if (_activationCondition == ActivationCondition.ButtonPrimed)
        {
            _isPrimedToFlip = primed;
        }
    }

    /// <summary>
    /// Zero the weights on all our blend shapes - could just set them all to 0 in the editor
    /// </summary>
    public void ZeroBlendShapeWeights()
    {
        // Indices 0 to 3 are the four direction shapes chosen in RefreshFlipDirection.
        _skinnedMeshRenderer.SetBlendShapeWeight(0, 0f);
        _skinnedMeshRenderer.SetBlendShapeWeight(1, 0f);
        _skinnedMeshRenderer.SetBlendShapeWeight(2, 0f);
        _skinnedMeshRenderer.SetBlendShapeWeight(3, 0f);
        _currentPopUpFlipper = 0;
    }

    /// <summary>
    /// Handles fixed-time update for flipper behavior.
    /// </summary>
    private void FixedUpdate()
    {
        // Because && binds tighter than ||, the state machine advances in two cases: the object is
        // active in play with any start delay counted down, or a flip is already under way in the
        // level editor's play state. The timer grows even while Ready, which is how the timed
        // cooldown is measured.
        if ((IsObjectCurrentlyActiveAndGamePlaying() &&
             (_startDelay <= 0 || _elapsedDelay <= 0)) ||
            (FraggleCommonManager.Instance.IsInLevelEditor && _currentFlipState !=FlipState.Ready)
            && LevelEditorManager.Instance.IsInPlayState())
        {
            _elapsedStateDuration += GameState.SimulationFixedDeltaTime;

            HandleState();   
        }
    }

    /// <summary>
    /// Handles the movement of the flipper clicking between states.
    /// </summary>
    private void HandleState()
    {
        // An inactive flipper still finishes a cycle in progress; only a Ready one stops.
        if (IsObjectCurrentlyActive() || _currentFlipState != FlipState.Ready)
        {
            switch (_currentFlipState)
            {
                case FlipState.Ready:
                    if (_activationCondition == ActivationCondition.Timed)
                    {
                        // waitTime is read before any re-roll, so a newly rolled cooldown is
                        // compared from the next step on.
                        float waitTime = timeBetweenFlips;
                        if (_randomCooldown && !_hasRandomizedFlip)
                        {
                            timeBetweenFlips = _fgRandom.Range(timeBetweenFlipsMin, timeBetweenFlipsMax);
                            _hasRandomizedFlip = true;
                        }
                        // ResetDelay always sets _inStartDelay, so the first timed flip after a
                        // reset waits _elapsedDelay rather than the cooldown. FixedUpdate's play
                        // path runs only once _elapsedDelay is zero or below, so that first flip
                        // fires on the first step. For example, a 2 second start delay counts down
                        // in Update, and then the flip fires at once.
                        if (_inStartDelay)
                        {
                            waitTime = _elapsedDelay;
                        }
                        // Clients never start timed flips; they follow the server's RPC.
                        if (GameState.IsGameServer || FraggleCommonManager.Instance.IsInLevelEditor)
                        {
                            WaitForDelayThenPerformAction(waitTime, ServerStartFlip);
                        }
                    }
                    // Else we wait for a player to collide to flip
                    break;

                case FlipState.Flipping:
                    MoveToRotation(_returnLocalRotation, _extendedLocalRotation, _flipStateDuration, FlipState.Extended, HandleExtendComplete);
                    break;

                case FlipState.Extended:
                    WaitForDelayThenChangeState(_extendedStateDuration, FlipState.Returning);
                    break;

                case FlipState.Returning:
                    MoveToRotation(_extendedLocalRotation, _returnLocalRotation, _returningStateDuration, FlipState.Ready, RefreshFlipDirection);
                    break;
            }
        }
    }

    /// <summary>
    /// _elapsedStateDuration is not changed here; StartFlip resets it when the flip begins.
    /// Clearing both flags makes the next wait use a freshly rolled cooldown.
    /// </summary>
    private void WaitForDelayThenPerformAction(float delay, Action onComplete = null)
    {
        if (_elapsedStateDuration > delay)
        {
            onComplete?.Invoke();
            _inStartDelay = false;
            _hasRandomizedFlip = false;
        }
    }

    private void WaitForDelayThenChangeState(float delay, FlipState nextState, Action onComplete = null)
    {
        if (_elapsedStateDuration > delay)
        {
            onComplete?.Invoke();
            MoveToNextState(nextState, delay);
        }
    }

    /// <summary>
    /// Subtracting the finished state's duration keeps any overshoot, and HandleState runs again at
    /// once, so one large step can pass through several states. For example, a 0.2 flip duration
    /// with 0.23 elapsed enters Extended at 0.03. Passing _elapsedStateDuration itself zeroes the
    /// timer.
    /// </summary>
    private void MoveToNextState(FlipState newState, float previousStateDuration)
    {
        _currentFlipState = newState;
        _elapsedStateDuration -= previousStateDuration;
        HandleState();
    }

    /// <summary>
    /// The pose is drawn before the completion check, so the step that passes moveDuration draws
    /// the clamped end pose before moving to nextState.
    /// </summary>
    private void MoveToRotation(Quaternion startRotation, Quaternion targetRotation, float moveDuration, FlipState nextState, Action onComplete = null)
    {
        // Calculate the proportion through the flip.
        float proportion = Mathf.Clamp(_elapsedStateDuration / moveDuration, 0.0f, 1.0f);

        // Work out the new rotation by interpolating between the extended and returned rotations based on the proportion.
        Quaternion rotation = Quaternion.Lerp(startRotation, targetRotation, proportion);

        // Update the flipper rotation.
        _flipperTransform.localRotation = rotation;

        // Work out which direction we need to be Popping in.
        float blendWeight = 0f;
        // Flipping pops the shape in and Returning pops it out. With a 45° flip angle, halfway
        // through Flipping gives 0.5 × 45 × 1.1111112 = 25.
        switch (_currentFlipState)
        {
            case FlipState.Flipping:
                blendWeight = proportion * _flipAngle * AngleToBlendShapeFactor;
                break;
            case FlipState.Returning:
                blendWeight = ((1f - proportion) * _flipAngle) * AngleToBlendShapeFactor;
                break;
        }

        // Update the poppy blend weight.
        _skinnedMeshRenderer.SetBlendShapeWeight(_flipDirectionBlendshapeIndex, blendWeight);

        // Have we finished the flip yet?
        if (_elapsedStateDuration > moveDuration)
        {
            onComplete?.Invoke();
            MoveToNextState(nextState, moveDuration);
        }
    }

    /// <summary>
    /// Restores collisions for players launched during this flip; the null check skips destroyed
    /// controllers.
    /// </summary>
    private void HandleExtendComplete()
    {
        foreach (FallGuysCharacterController fallGuysPlayer in _fallGuysBeingFlipped)
        {
            if (fallGuysPlayer != null)
            {
                fallGuysPlayer.IgnoreCollisions(_flipperCollider, false);
            }
        }

        _fallGuysBeingFlipped.Clear();
    }


    #region Apply Force
    private void ApplyForceToPlayer(FallGuysCharacterController fgcc)
    {
        // Get the direction that the flipper will send the player on.
        Quaternion rotation = _orientationTransform.TransformRotation(_extendedLocalRotation);
        Vector3 direction = rotation * Vector3.up;

        // Apply the required force.
        fgcc.ApplyExternalForce(
            direction, direction.FastMultiply(_launchForce), 
            fgcc.CachedTransform.position, gameObject,
            true, ForceMode.Impulse);
        
        // The launched player stops colliding with the panel until HandleExtendComplete, so it is
        // not struck again while the panel keeps moving. The HashSet stops repeated
        // OnCollisionStay pushes from adding duplicates.
        fgcc.IgnoreCollisions(_flipperCollider, true);
        _fallGuysBeingFlipped.Add(fgcc);
    }

    private void ApplyForceToObject(Collision collision)
    {
        // Get the direction that the flipper will send the object on.
        Quaternion rotation = _orientationTransform.TransformRotation(_extendedLocalRotation);
        Vector3 direction = rotation * Vector3.up;

        // The force is divided by mass and applied as an acceleration, so heavier bodies move
        // less. A force of magnitude 20 on a mass of 4 gives an acceleration of 5 along the launch
        // direction for that step.
        Vector3 force = direction.FastMultiply(_launchForce);
        float magnitude = force.magnitude;
        float mass = collision.rigidbody.mass;
        float newMagnitude = magnitude / mass;
        Vector3 normalisedForce = force.normalized;
        Vector3 movedForce = normalisedForce.FastMultiply(newMagnitude);
        
        collision.rigidbody.AddForce(movedForce, ForceMode.Acceleration);
    }
    #endregion
    #endregion
    
    /// <summary>
    /// Draws four 3-unit lines along the object's positive and negative right and forward axes with
    /// Debug.DrawLine, one colour per line.
    /// </summary>
    public void OnDrawGizmos()
    {
        Debug.DrawLine(transform.position, transform.position + transform.right * -GizmoLineLength, Color.red);
        Debug.DrawLine(transform.position, transform.position + transform.forward * GizmoLineLength, Color.green);
        Debug.DrawLine(transform.position, transform.position + transform.right * GizmoLineLength, Color.blue);
        Debug.DrawLine(transform.position, transform.position + transform.forward * -GizmoLineLength, Color.magenta);
    }

    /// <summary>
    /// Uses the default direction, or a random index from _fgRandom when random direction is on.
    /// The enum value serves as an index into _potentialFlipDirections, so the list order must
    /// match the enum. It then applies the orientation and resets the start delay.
    /// </summary>
    public void CreateFlipDirection()
    {
        int index = (int)_defaultFlipDirection;

        if (IsFlipDirectionRandom())
        {
            index = _fgRandom.Range(0,_potentialFlipDirectionCount);
        }

        _nextFlipDirection = _potentialFlipDirections[index];
        RefreshFlipDirection();
        ResetDelay();
    }

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);
        if (newState)
        {
            // Each time the object starts, the start delay is counted again.
            ResetDelay();
        }
    }

    public override void EnableActiveObject()
    {
        base.EnableActiveObject();
        ResetDelay();

        // A Ready ButtonOnly flipper flips on enable; passing _elapsedStateDuration zeroes the
        // timer for the new state.
        if (_activationCondition == ActivationCondition.ButtonOnly && _currentFlipState == FlipState.Ready)
        {
            MoveToNextState(FlipState.Flipping, _elapsedStateDuration);
        }
    }

    public override void DisableActiveObject()
    {
        base.DisableActiveObject();

        // ButtonOnly flippers also flip on disable, so each toggle of the button gives one flip.
        // The null check skips this during Awake, before the direction list exists.
        if (_potentialFlipDirections != null
            && _activationCondition == ActivationCondition.ButtonOnly && _currentFlipState == FlipState.Ready) 
        {
            MoveToNextState(FlipState.Flipping, _elapsedStateDuration);
        } 
    }

    public override void EndActiveObject()
    {
        base.EndActiveObject();
    }

    public override void ResetActiveObject()
    {
        // Objects that are not active in the hierarchy keep their current pose.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        
        ResetFlipper();
    }
    
    private bool GetPlayer(Collision collision, out FallGuysCharacterController fgcc)
    {
        // In the level editor a player is any object carrying the controller. In a game, the
        // collider is matched as a player or ragdoll collider through GameState.
        if (FraggleCommonManager.Instance.IsInLevelEditor)
        {
            return collision.gameObject.TryGetComponent(out fgcc);
        }

        return GameState.IsPlayerOrRagdollCollider(collision.collider, out fgcc);
    }
    
    #endregion
    
    #region Compound Movement
    private void Update()
    {
        // If we have to wait a start delay to start
        if (_startDelay > 0f && IsObjectCurrentlyActiveAndGamePlaying() && _elapsedDelay > 0)
        {
            _elapsedDelay -= GameState.SimulationDeltaTime;
        }
    }
    
    #endregion
    
    #region Preview
    /// <summary>
    /// Reset this for the preview methods.
    /// </summary>
    public void ResetFlipper()
    {
        ZeroBlendShapeWeights();
        // Moving to Ready through MoveToNextState zeroes the timer before the rest pose is
        // restored.
        MoveToNextState(FlipState.Ready, _elapsedStateDuration);
        _flipperTransform.localRotation = _returnLocalRotation;
    }
    
    #endregion
    
    #region Getters
    public bool IsFlipDirectionRandom()
    {
        return _randomDirection;
    }
    
    public CardinalDirection GetFlipDirection()
    {
        return _flipDirection;
    }
    #endregion
    
    #region Read/Write
    public override void Write(UGCObjectDataSchema schema)
    {
        base.Write(schema);
        // Only the random-direction flag is added to the base schema data.
        schema.RandomDirection = _randomDirection;
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        base.Read(schema);
        if (schema != null)
        {
            // A missing value leaves the current setting untouched.
            if (schema.RandomDirection != null)
            {
                SetRandomDirectionBool((bool)schema.RandomDirection);
            }
        }
        else
        {
            GDbg.DebugLogError("LevelEditorCommonFlipper Failed to Read node as node is null");
        }
    }
    #endregion

    public void SetStartDelay(float startDelay)
    {
        _startDelay = startDelay;
        ResetDelay();
    }
    
    /// <summary>
    /// Both branches set _inStartDelay, so the next timed flip always waits _elapsedDelay; with no
    /// start delay that wait is 0.
    /// </summary>
    private void ResetDelay()
    {
        if (_startDelay > 0)
        {
            _inStartDelay = true;
            _elapsedDelay = _startDelay;
        }
        else
        {
            _inStartDelay = true;
            _elapsedDelay = 0;
        }
    }
    
    public void SetRandomCooldown(float minCooldown, float maxCooldown)
    {
        // The generator is seeded from this object's hash XOR the hash of the current time and is
        // used for cooldown rolls. timeBetweenFlips holds the minimum until the first roll.
        _fgRandom = LevelEditorRandomManager.Instance.CreateNewFGRandom((uint)(GetHashCode() ^ Time.time.GetHashCode()));
        _randomCooldown = true;
        timeBetweenFlips = minCooldown;
        timeBetweenFlipsMin = minCooldown;
        timeBetweenFlipsMax = maxCooldown;
    }
    
    public void SetCooldown(float cooldown)
    {
        // Min and max collapse to the one value, and no rolls occur.
        _randomCooldown = false;
        timeBetweenFlips = cooldown;
        timeBetweenFlipsMin = cooldown;
        timeBetweenFlipsMax = cooldown;
    }

    /// <summary>
    /// Picks and shows the next direction at once, random through SelectNextFlipDirection or the
    /// default, then updates the placement direction gizmo.
    /// </summary>
    public void SetRandomDirectionBool(bool value)
    {
        _randomDirection = value;
        if (IsFlipDirectionRandom())
        {
            _nextFlipDirection = SelectNextFlipDirection();
        }
        else
        {
            _nextFlipDirection = _defaultFlipDirection;
        }
        RefreshFlipDirection();
        _placeableObject.Helper.UpdateDirectionGizmo();
    }

    public void SetFGRandom(FGRandom fgRandom)
    {
        // Supplies the generator used by CreateFlipDirection's random pick and by the random
        // cooldown rolls.
        _fgRandom = fgRandom;
    }

    #region Preview Methods From IParameterPreviewResponder
    public override void PreviewValueChanged()
    {
        // Restarts from a clean Ready state with a zeroed timer, so a changed parameter takes
        // effect from the start of the cycle.
        EndActiveObject();
        ResetActiveObjectPreview();
        _elapsedStateDuration = 0;
        _currentFlipState = FlipState.Ready;
        StartActiveObject(true);
    }

    public override void EndPreview()
    {
        // Returns the panel to the rest pose with its blend shapes cleared.
        base.EndPreview();
        ResetFlipper();
    }
    #endregion
}
