/*
 * Drives a level-editor pressure plate through a four-state cycle (raised, lowering, lowered,
 * raising), where each change between a resting and a moving state happens only when the networked
 * transmitter event arrives. Contact from kinematic bodies, the character and collisions from
 * above only stamps the last press time. On the authority, the resting states compare that time
 * with a short buffer and fire the transmitter, whose event then switches state on every peer. The
 * moving states slide the plate's rigidbody along its local Y axis each fixed step and settle into
 * the matching resting state on arrival. Starting a move also plays the plate sound and recolours
 * the button base and casing.
 */
using UnityEngine;
using FG.Common;
using FG.Common.Fraggle;
using MIVAREX.Utility;

public class PressurePlate : FGBehaviour
{
    /// <summary>
    /// Carries press and release transitions over the network: the authority calls
    /// TriggerNetworkedEvent, and OnEventFired feeds OnTransmitterEventFired, which hands the event
    /// to the current state.
    /// </summary>
    [SerializeField] private LevelEditorTransmitter _transmitter;

    [Header("Visuals")]
    [SerializeField]
    private Renderer _buttonBaseRenderer;
    [SerializeField]
    private Renderer _buttonCasingRenderer;
    [SerializeField]
    private Color _defaultBaseColor;
    [SerializeField]
    private Color _litBaseColour;
    [SerializeField]
    private float _defaultBaseEmissivePower;
    [SerializeField]
    private float _litBaseEmissivePower;
    [SerializeField]
    [AudioEvent]
    private string _pressurePlateEvent;

    [Tooltip("The rigidbody to move when pressing and releasing the plate.")]
    [SerializeField]
    private Rigidbody _rb;

    [SerializeField]
    private bool _isLitWhenPrimed = true;
    [Tooltip("If true, the plate will stick in the pressed position for a duration defined by the Pressed Sticky Duration")]
    [SerializeField]
    private bool _sticky = false;
    [ShowIf("_sticky")]
    [SerializeField]
    private float _pressedStickyDuration;
    [SerializeField]
    private float _pressDepth = 0.25f;

    [SerializeField]
    private float _pressSpeed = 1.0f;

    /// <summary>
    /// Switched on when lowering begins and off when the raised state is entered or on reset, so
    /// OnTriggerStay uses its active flag to tell which contact rules apply.
    /// </summary>
    [SerializeField]
    private GameObject _triggerPressureChecker;

    [Tooltip("Trigger collider to activate pressure plate by other kinematic rigidboies")]
    [SerializeField]
    private Collider _triggerActivator;

    /// <summary>
    /// Root of this plate's hierarchy, set in Awake; contacts from this root never count as a
    /// press.
    /// </summary>
    private GameObject _rootGameobject = null;

    private PressurePlate.Lowered _loweredState;

    private PressurePlate.Raised _raisedState;

    private PressurePlate.Lowering _loweringState;

    private PressurePlate.Raising _raisingState;

    private MaterialPropertyBlock _litMaterialPropertyBlockButton;
    private MaterialPropertyBlock _litMaterialPropertyBlockCasing;

    /// <summary>
    /// Current state; Awake sets it to raised, so it is never null once the component has awoken.
    /// </summary>
    private PressurePlate.PressurePlateState _state;
    private float _plateConsideredArrivedDistanceSquared => _plateConsideredArrivedDistance * _plateConsideredArrivedDistance; //Squared calculation for optimisations
    private float _lastPressedTime = -1.0f; //Time of the last press, used to check how much time has passed since the last pressed event occurred
    /// <summary>
    /// A press counts for 0.2 s of simulation time after the last contact, e.g. a stamp at 10.0
    /// still reads pressed at 10.15 but not at 10.25, so a body has to keep touching the plate to
    /// hold it.
    /// </summary>
    private bool _pressed => GameState.SimulationFixedTime - _lastPressedTime < _pressToggleBuffer;

    private const float _plateConsideredStoppedVelocity = 0.00001f; //At or below this squared velocity, the plate is considered stopped
    private const float _plateConsideredArrivedDistance = 0.01f; //Within this distance, the plate is close enough to the target position to be considered arrived.
    private const float _pressToggleBuffer = 0.2f; //Buffer time for the pressure plate to switch between raised and lowered states

    private const float _syncSpeedCoefficient = 1.1f; //Coefficient to slightly speed up the local visuals to cover any misalignment in speed caused by lag.

    /// <summary>
    /// Extra angle in degrees passed to IsCollisionFromAbove, so contacts somewhat off vertical
    /// still count as presses.
    /// </summary>
    private const float PlateIncreasedAngleDeviationAllowance = 15f;

    /// <summary>
    /// Builds one shared instance of each state, starts raised and lit, and subscribes to the
    /// transmitter; OnDestroy removes the subscription.
    /// </summary>
    protected void Awake()
    {
        _loweredState = new PressurePlate.Lowered(this);
        _raisedState = new PressurePlate.Raised(this);
        _loweringState = new PressurePlate.Lowering(this);
        _raisingState = new PressurePlate.Raising(this);             
        _state = _raisedState;
        _rootGameobject = transform.root.gameObject;

        _transmitter.OnEventFired += OnTransmitterEventFired;

        _litMaterialPropertyBlockButton = new MaterialPropertyBlock();
        _litMaterialPropertyBlockCasing = new MaterialPropertyBlock();
        UpdateLitVisuals(true);
        // Stops the activator trigger from touching every other collider under the same root, so
        // the plate's own parts cannot press it.
        Collider[] allColliders = transform.root.GetComponentsInChildren<Collider>();
        foreach(Collider col in allColliders)
        {
            if(col != _triggerActivator)
            {
                Physics.IgnoreCollision(_triggerActivator, col);
            }
        }
    }

    private void OnDestroy()
    {
        _transmitter.OnEventFired -= OnTransmitterEventFired;
    }

    /// <summary>
    /// Entry point for every state change on each peer; the current state decides whether the event
    /// means lower or raise.
    /// </summary>
    public void OnTransmitterEventFired(float time)
    {
        _state.OnPressureChanged(time);
    }

    /// <summary>
    /// Lowering turns the lit look off; the time passed in becomes the move's start time.
    /// </summary>
    private void GoToLoweringState(float time)
    {
        PlayPressurePlateAudio();
        _loweringState.SetStartTime(time);
        ChangeState(_loweringState);
        UpdateLitVisuals(false);
    }

    /// <summary>
    /// Raising restores the lit look, so the plate shows lit when it is up and primed.
    /// </summary>
    private void GoToRaisingState(float time)
    {
        PlayPressurePlateAudio();
        _raisingState.SetStartTime(time);
        ChangeState(_raisingState);
        UpdateLitVisuals(true);
    }

    /// <summary>
    /// Calls OnExit on the old state before OnEnter on the new one, so enter hooks such as the
    /// checker toggles run last.
    /// </summary>
    private void ChangeState(PressurePlate.PressurePlateState newState)
    {
        _state?.OnExit();
        _state = newState;
        _state?.OnEnter();
    }

    private void FixedUpdate()
    {
        _state.FixedUpdate();
    }

    /// <summary>
    /// Checker inactive: only solid, non-trigger colliders with no rigidbody or a kinematic one
    /// count, and only if ComputePenetration confirms a real overlap with the activator. Checker
    /// active: character contacts count only through the controller's own collider, and anything
    /// under this plate's root is ignored.
    /// </summary>
    private void OnTriggerStay(Collider collider)
    {
        // trigger checker deactivates at level load
        if (!_triggerPressureChecker.gameObject.activeInHierarchy) {

            // While the level is being built, nothing in this branch records a press.
            if (Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInBuildMode)
            {
                return;
            }
            // ignoring other global triggers
            if (collider.isTrigger || collider.attachedRigidbody != null && !collider.attachedRigidbody.isKinematic) {
                return;
            }

            // The callback alone is not taken as contact; penetration is tested at the current
            // poses of the activator and the other collider.
            bool colliding = Physics.ComputePenetration(
                _triggerActivator, _triggerActivator.transform.position, _triggerActivator.transform.rotation,
                collider, collider.transform.position, collider.transform.rotation,
                out _, out _);
            if (colliding) {
                _lastPressedTime = GameState.SimulationFixedTime;
            }
        }
        else
        {
            //This activate trigger is always part of the Environment so it shuldn't trigger pressure, because we don't want to enter the trigger visible state
            if (collider.isTrigger)
            {
                return;
            }

            GameObject collisionRoot = collider.transform.root.gameObject;
            if (collisionRoot == transform.root.gameObject)
            {
                return;
            }

            // On a character's root, only the collider sitting on the controller's own object
            // counts, so extra colliders on the character do not press the plate.
            if (collisionRoot.TryGetComponent(out FallGuysCharacterController characterController))
            {
                if (characterController != null && collider.gameObject != characterController.gameObject)
                {
                    return;
                }
            }

            if (_rootGameobject != collisionRoot)
            {
                _lastPressedTime = GameState.SimulationFixedTime;
            }
        }
    }

    private void PlayPressurePlateAudio()
    {
        if (!string.IsNullOrEmpty(_pressurePlateEvent)) AudioManager.PlayOneShot(_pressurePlateEvent, transform.position);
    }

    private void OnCollisionStay(Collision collision)
    {
        OnComputeCollision(ref collision);
    }

    private void OnCollisionEnter(Collision collision)
    {
        OnComputeCollision(ref collision);
    }

    /// <summary>
    /// Shared by collision enter and stay; a qualifying contact refreshes the press time each
    /// physics step it lasts.
    /// </summary>
    private void OnComputeCollision(ref Collision collision)
    {
        if (collision.transform.root.gameObject == transform.root.gameObject)
        {
            return; //This activate collision is always part of the Environment so shouldn't trigger
        }

        if (collision.IsCollisionFromAbove(transform, PlateIncreasedAngleDeviationAllowance))
        {
            _lastPressedTime = GameState.SimulationFixedTime;
        }
    }

    /// <summary>
    /// Puts the plate straight back up without firing the transmitter or playing sound.
    /// </summary>
    public void ResetWithoutTriggering()
    {
        // With the press time at -1, the press check reads false as soon as simulation time
        // reaches -0.8.
        _lastPressedTime = -1.0f;
        // Assigned directly instead of through ChangeState, so no OnExit or OnEnter runs; the
        // checker is therefore turned off by hand below.
        _state = _raisedState;
        _rb.MoveToLocalPosition(Vector3.zero);
        UpdateLitVisuals(true);
        _triggerPressureChecker.SetActive(false);
    }

    /// <summary>
    /// Only runs where a game client exists; both renderers get the same colour and emissive power
    /// through property blocks.
    /// </summary>
    protected void UpdateLitVisuals(bool isLit)
    {
        if (GameState.HasGameClient)
        {
            bool actuallyLit = IsActuallyLit(isLit);

            _litMaterialPropertyBlockButton.SetColor("_EmissionColor", actuallyLit ? _litBaseColour : _defaultBaseColor);
            _litMaterialPropertyBlockButton.SetFloat("_EmissivePower", actuallyLit ? _litBaseEmissivePower : _defaultBaseEmissivePower);
            _litMaterialPropertyBlockCasing.SetColor("_EmissionColor", actuallyLit ? _litBaseColour : _defaultBaseColor);
            _litMaterialPropertyBlockCasing.SetFloat("_EmissivePower", actuallyLit ? _litBaseEmissivePower : _defaultBaseEmissivePower);
            _buttonBaseRenderer.SetPropertyBlock(_litMaterialPropertyBlockButton);
            _buttonCasingRenderer.SetPropertyBlock(_litMaterialPropertyBlockCasing);
        }
    }

    /// <summary>
    /// Lit only when asked and when the plate is set to glow while primed; subclasses may override.
    /// </summary>
    protected virtual bool IsActuallyLit(bool isLit)
    {
        return isLit && _isLitWhenPrimed;
    }

    /// <summary>
    /// Base for the four states, each holding the plate, its rigidbody, a target local height and a
    /// start time.
    /// </summary>
    private abstract class PressurePlateState
    {
        protected PressurePlate _pressurePlate;
        protected Rigidbody _rb;
        protected float _startPosition;
        protected float _targetPosition;

        protected float _startTime;
        public abstract void OnPressureChanged(float time);

        public PressurePlateState(PressurePlate pressurePlate)
        {
            _pressurePlate = pressurePlate;
            _rb = pressurePlate._rb;
        }

        public void SetStartTime(float time)
        {
            _startTime = time;
        }
            
        public virtual void OnEnter() { }

        public virtual void OnExit() { }

        public virtual void FixedUpdate() { }

        /// <summary>
        /// Moves only local Y toward the target, keeping X and Z. Returns true once the body's
        /// squared velocity is at most 0.00001 and it is closer than 0.01 to the target.
        /// </summary>
        protected bool MovePlateTowardsTargetPosition()
        {
            // Velocity starts at zero on every call, so SmoothDamp keeps no momentum between
            // steps.
            Vector3 v = Vector3.zero;
            Vector3 targetPosition =
                new Vector3(_rb.transform.localPosition.x,
                _targetPosition, 
                _rb.transform.localPosition.z);

            // Smoothing time scales with press speed, e.g. speed 1 with a 0.02 s step gives 1 ×
            // 1.1 × 0.02 = 0.022 s.
            float smoothTimeToTarget = _pressurePlate._pressSpeed * _syncSpeedCoefficient * _pressurePlate.GameState.SimulationFixedDeltaTime;
            _rb.transform.localPosition = Vector3.SmoothDamp(_rb.transform.localPosition, targetPosition, ref v, smoothTimeToTarget);
            float distanceToTarget = (targetPosition - _rb.transform.localPosition).sqrMagnitude;

            return _rb.velocity.sqrMagnitude <= _plateConsideredStoppedVelocity && distanceToTarget < _pressurePlate._plateConsideredArrivedDistanceSquared;
        }
    }

    /// <summary>
    /// Resting pressed state; on the authority it fires the release once the press has lapsed and
    /// any sticky hold is over.
    /// </summary>
    private class Lowered : PressurePlate.PressurePlateState
    {
        private float _minimumPressedTime;

        public Lowered(PressurePlate plate) : base(plate)
        {
            // A sticky plate holds for its configured duration; otherwise release may follow as
            // soon as no press is seen.
            _minimumPressedTime = _pressurePlate._sticky ? _pressurePlate._pressedStickyDuration : 0.0f;
        }
        /// <summary>
        /// Stamps its own entry time, since this state is entered through ChangeState and never
        /// gets SetStartTime.
        /// </summary>
        public override void OnEnter()
        {
            _startTime = _pressurePlate.GameState.SimulationFixedTime;
        }

        public override void OnPressureChanged(float time)
        {
            _pressurePlate.GoToRaisingState(time);
        }

        public override void FixedUpdate()
        {
            if(!_pressurePlate.GameState.HasAuthority)
            {
                return;
            }

            float timeSinceStartedLowered = _pressurePlate.GameState.SimulationFixedTime - _startTime;

            // E.g. with a 2 s sticky duration and entry at t = 5, release cannot fire before t = 7
            // even if the plate was left earlier.
            if (!_pressurePlate._pressed && timeSinceStartedLowered >= _minimumPressedTime)
            {                                
                _pressurePlate._transmitter.TriggerNetworkedEvent();
            }
        }
    }

    /// <summary>
    /// Resting up state; on the authority a fresh press fires the transmitter, but only while the
    /// game is playing.
    /// </summary>
    private class Raised : PressurePlate.PressurePlateState
    {
        public Raised(PressurePlate plate) : base(plate) { }       

        public override void OnPressureChanged(float time)
        {
            _pressurePlate.GoToLoweringState(time);
        }

        public override void OnEnter()
        {
            base.OnEnter();
            _pressurePlate._triggerPressureChecker.SetActive(false);
        }

        public override void FixedUpdate()
        {
            if(!_pressurePlate.GameState.HasAuthority)
            {
                return;
            }

            if (_pressurePlate._pressed && _pressurePlate.GameState.IsGamePlaying)
                _pressurePlate._transmitter.TriggerNetworkedEvent();
        }
    }

    /// <summary>
    /// Moves toward the pressed depth below the rest height and settles into lowered on arrival; it
    /// runs on every peer, with no authority check.
    /// </summary>
    private class Lowering : PressurePlate.PressurePlateState
    {
        public Lowering(PressurePlate plate) : base(plate)
        {
            _startPosition = 0.0f;
            _targetPosition = -_pressurePlate._pressDepth;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            _pressurePlate._triggerPressureChecker.SetActive(true);
        }

        public override void OnPressureChanged(float time)
        {
            _pressurePlate.GoToRaisingState(time);
        }

        /// <summary>
        /// An event arriving before arrival sends the plate back up from wherever it currently is.
        /// </summary>
        public override void FixedUpdate()
        {
            if (MovePlateTowardsTargetPosition())
                _pressurePlate.ChangeState(_pressurePlate._loweredState);
        }
    }

    /// <summary>
    /// Moves back to local height zero and settles into raised, which turns the checker off again.
    /// </summary>
    private class Raising : PressurePlate.PressurePlateState
    {
        public Raising(PressurePlate plate) : base(plate)
        {
            _startPosition = -_pressurePlate._pressDepth;
            _targetPosition = 0.0f;
        }

        public override void OnPressureChanged(float time)
        {   _pressurePlate.GoToLoweringState(time);        }

        public override void FixedUpdate()
        {
            if (MovePlateTowardsTargetPosition())        
            _pressurePlate.ChangeState(_pressurePlate._raisedState);
        }
    }
}
