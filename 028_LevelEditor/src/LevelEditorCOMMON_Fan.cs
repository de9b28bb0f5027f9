/*
 * Drives a level-editor fan: a capsule trigger collects players, dynamic scenery and carry objects
 * that enter it, and FixedUpdate pushes each along the fan's up (or forward) axis with a force
 * shaped by an AnimationCurve over distance. Update runs the start-delay countdown that switches
 * the fan on. It also starts and stops FMOD wind, mill and inside-wind sounds only when conditions
 * change, based on listener distance and whether a local player is being pushed. The on/off state
 * lives in _isFanAnimating and changes only through SetFanAnimating, which also toggles the
 * collider and visuals and empties the push lists when turning off. Editor parameters set power,
 * start delay, length and start-active state, and the active-object lifecycle overrides reset
 * delay and state between play and edit.
 */
using System;
using UnityEngine;
using FG.Common;
using FG.Common.Fraggle;
using Albenia.Framework;
using Levels.Obstacles;
using RewiredConsts;
using FG.Common.Character;
using static FG.Common.CarryObject;
using Events;
using UnityEngine.Serialization;
using FallGuyRollingBallStateChanged = FG.Common.Character.MotorFunctionRollingBallStateBase.FallGuyRollingBallStateChanged;


public class LevelEditorCOMMON_Fan : LevelEditorActiveObjectBase, IParameterPowerResponder, IParameterStartDelayResponder, IParameterDistanceResponder
, IAnimatingObject, IParameterStartActiveResponder
{
    public bool StateControlledByTransmitter { get; set; } = false;

    /// <summary>
    /// Effective push strength, written only by SetPower as _baseFanForce times the multiplier; it
    /// stays zero until SetPower receives a positive multiplier, so the fan pushes with no force
    /// before that.
    /// </summary>
    [HideInInspector] private float _fanForce;
    [SerializeField] private float _baseFanForce;
    private float _delay = 0f;
    /// <summary>
    /// Length from the fan origin to the far end of the capsule along its local Y, after local Y
    /// scale; computed in ColliderAndVfxSetup and used by ApplyFanForce as the length that counts
    /// as proportion 1.
    /// </summary>
    private float _colliderDistance;
    [SerializeField] private VfxWindScaleDynamic _fanVfx;
    [SerializeField] private GameObject _hoverVfx;
    private IPowerVisuals _rotateAnim;
    [SerializeField] CapsuleCollider _collider;
    /// <summary>
    /// Force multiplier looked up by the clamped 0..1 proportion along the fan; the default gives
    /// full force at the fan and none at the far end.
    /// </summary>
    [SerializeField] AnimationCurve _forceOverDistance = AnimationCurve.Linear(0, 1, 1, 0);
    /// <summary>
    /// When useRotatedFanDirection is set, pushes go along the transform's forward axis instead of
    /// its up axis.
    /// </summary>
    [Header("Specified Fan Direction")]
    public bool useRotatedFanDirection = false;

    /// <summary>
    /// Push lists filled on trigger enter and released with RemoveRef on trigger exit; FixedUpdate
    /// iterates all three.
    /// </summary>
    private RefCountedList<FallGuysCharacterController> _charactersToPush = new RefCountedList<FallGuysCharacterController>();
    private RefCountedList<Rigidbody> _dynamicObjectsToPush = new RefCountedList<Rigidbody>();
    private RefCountedList<Rigidbody> _carryObjectsToPush = new RefCountedList<Rigidbody>();
    /// <summary>
    /// Seconds left before a delayed fan may start; ResetDelay reloads it from _delay.
    /// </summary>
    private float _elapsedDelay = 0f;
    private bool _isFanAnimating = true;
    private bool _isActiveOnStart = true;
    /// <summary>
    /// Recomputed by ResetFanStart; Update changes the fan state only when this is true, that is
    /// when a delay is set or the fan starts active.
    /// </summary>
    private bool _isAllowedToStart = true;
    private bool _hasDelay = false;

    public bool IsActivated { get => _isFanAnimating; }
    public bool AlwaysPulseCableOnButtonPress { get => false; }
    /// <summary>
    /// These four mass and factor constants are passed to Maths.Map as the mass range 10..65 and
    /// the factor range 0.1..0.5; any heavier object gets HeavyCarryObjectForce, which is zero.
    /// </summary>
    private const float CarryObjectBaseForceScaleFactor = 0.1f;
    private const float CarryObjectMaxForceScaleFactor = 0.5f;
    private const float CarryObjectBaseMass = 10f;
    private const float CarryObjectMaxMass = 65f;
    private const float HeavyCarryObjectForce = 0f;
    /// <summary>
    /// A rigidbody whose projected proportion along the fan is below this value gets no force at
    /// all.
    /// </summary>
    private const float ReverseSideProportionLimit = -0.05f;
    /// <summary>
    /// Objects on this layer are handled as dynamic scenery and get full force applied at their
    /// centre of mass.
    /// </summary>
    private const int DynamicSceneryLayer = 12;

    private AudioEventGameObject _switchOnAudioEvent = null;
    private AudioEventGameObject _switchOffAudioEvent = null;

    [SerializeField] private string _windAudioToPlay = null;
    [SerializeField] private string _insideWindAudioToPlay = null;
    [SerializeField] private string _millAudioToPlay = null;
    [SerializeField] private Transform _transformOverride = null;
    [SerializeField] private float _maxDistanceToListenerToPlaySound = 60f;

    private bool _lastFulfilledConditionWind = false;
    private bool _lastFulfilledConditionInsideWind = false;
    /// <summary>
    /// Squared form of _maxDistanceToListenerToPlaySound, filled in Start so Update can compare it
    /// with sqrMagnitude; for example, 60 becomes 3600.
    /// </summary>
    private float _maxDistanceToListenerToPlaySoundSqr = 0f;

    /// <summary>
    /// Capsule height and centre captured in Awake; SetDistanceScale always scales from these, so
    /// repeated calls don't compound.
    /// </summary>
    private float _defaultDistance = 0f;
    private Vector3 _defaultDistanceCenter;
    private System.Nullable<EventSystem.Handle> _carryObjectStatusChangedHandle;
    private FMODUnity.StudioListener _listener = null;

    private FMOD.Studio.EventInstance _windAudioEvt;
    private FMOD.Studio.EventInstance _insideWindAudioEvt;
    private FMOD.Studio.EventInstance _millAudioEvt;

    protected override void Awake()
    {
        base.Awake();
        _rotateAnim = GetComponentInChildren<IPowerVisuals>();
        // Runs before the defaults below are read, because it fills _collider from this GameObject
        // when none was assigned.
        ColliderAndVfxSetup();
        SetFanAnimating(_isActiveOnStart); 
        if (_collider != null)
        {
            _defaultDistance = _collider.height;
            _defaultDistanceCenter = _collider.center;
        }
        // Both subscriptions are released in OnDestroy; the carry-status handle is kept because
        // that one is deregistered by handle.
        Broadcaster.Instance.Register<FallGuyRollingBallStateChanged>(OnFallGuysRollingBallStateChanged);
        _carryObjectStatusChangedHandle = Broadcaster.Instance.Register<CarryStatusChangedEvent>(HandleCarryStatusChangedEvent);
    }
    protected override void Start()
    {
        base.Start();
        ResetDelay();

        _listener = AudioManager.Instance.Listener;

        // Sounds are attached to, and listener distance is measured from, _transformOverride,
        // which falls back to this object's transform.
        if (_transformOverride == null)
        {
            _transformOverride = CachedTransform;
        }
        
        _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
    }

    protected override void OnDestroy()
    {
        Broadcaster.Instance.Deregister(_carryObjectStatusChangedHandle);
        Broadcaster.Instance.Deregister<FallGuyRollingBallStateChanged>(OnFallGuysRollingBallStateChanged);
        base.OnDestroy();
    }

    /// <summary>
    /// Stops all three sounds immediately and clears the change flags, so after re-enabling, the
    /// next Update starts the sounds again if the conditions hold.
    /// </summary>
    private void OnDisable()
    {
        if (AudioManager.Instance != null)
        {
            StopWindEvent(true);
            StopInsideWindEvent(true);
            StopMillEvent(true);
        }

        _lastFulfilledConditionWind = false;
        _lastFulfilledConditionInsideWind = false;
    }

    private void Update()
    {
        // While a transmitter controls the state, the delay countdown is skipped entirely.
        if (IsObjectCurrentlyActive() && !StateControlledByTransmitter)
        {
            // Example: _delay 2 gives _elapsedDelay 2 after ResetDelay; while it counts down,
            // isDelayed is true and the fan is turned off, and once it reaches zero totalState
            // becomes true and the fan switches on, provided _isAllowedToStart is set.
            bool isDelayed = _delay > 0f && _elapsedDelay > 0f;
            bool totalState = !isDelayed;
            if (isDelayed) _elapsedDelay -= Time.deltaTime;
            if (totalState != _isFanAnimating && _isAllowedToStart) SetFanAnimating(totalState);
        }

        // Wind and mill sounds need audio to be allowed, the fan to be on and the listener to be
        // in range; comparing with the last frame's result makes start and stop fire only on
        // changes, not every frame.
        bool conditionWind = AudioManager.CanLevelElementPlayAudio();
        if (conditionWind)
        {
            float distanceToListenerToPlaySound = (_listener.transform.position - _transformOverride.position).sqrMagnitude;
            conditionWind = _isFanAnimating && distanceToListenerToPlaySound <= _maxDistanceToListenerToPlaySoundSqr;
        }

        if (conditionWind && !_lastFulfilledConditionWind)
        {
            StartWindEvent();
            StartMillEvent();
        }
        else if (_lastFulfilledConditionWind && !conditionWind)
        {
            StopWindEvent();
            StopMillEvent();
        }
        _lastFulfilledConditionWind = conditionWind;

        // The inside-wind sound also needs a local player in the push list.
        bool conditionInsideWind = false;
        if (conditionWind)
        {
            foreach (var fg in _charactersToPush)
            {
                if (fg.IsLocalPlayer)
                {
                    conditionInsideWind = true;
                    break;
                }
            }
        }

        if (conditionInsideWind && !_lastFulfilledConditionInsideWind)
        {
            StartInsideWindEvent();
        }
        else if (_lastFulfilledConditionInsideWind && !conditionInsideWind)
        {
            StopInsideWindEvent();
        }
        _lastFulfilledConditionInsideWind = conditionInsideWind;
    }

    /// <summary>
    /// Each start method creates an event attached to _transformOverride and its Rigidbody and
    /// keeps it only if creation returned a value; an empty event name skips both start and stop.
    /// </summary>
    private void StartWindEvent()
    {
        if (!String.IsNullOrEmpty(_windAudioToPlay))
        {
            FMOD.Studio.EventInstance? evt = AudioManager.CreateAudioEventAttached(_windAudioToPlay, _transformOverride, _transformOverride.GetComponent<Rigidbody>());
            if (evt.HasValue)
            {
                _windAudioEvt = evt.Value;
                _windAudioEvt.start();
            }
        }
    }

    private void StopWindEvent(bool immediate = false)
    {
        if (!String.IsNullOrEmpty(_windAudioToPlay))
        {
            AudioManager.StopAudioEvent(ref _windAudioEvt, immediate);
        }
    }

    private void StartInsideWindEvent()
    {
        if (!String.IsNullOrEmpty(_insideWindAudioToPlay))
        {
            FMOD.Studio.EventInstance? evt = AudioManager.CreateAudioEventAttached(_insideWindAudioToPlay, _transformOverride, _transformOverride.GetComponent<Rigidbody>());
            if (evt.HasValue)
            {
                _insideWindAudioEvt = evt.Value;
                _insideWindAudioEvt.start();
            }
        }
    }

    private void StopInsideWindEvent(bool immediate = false)
    {
        if (!String.IsNullOrEmpty(_insideWindAudioToPlay))
        {
            AudioManager.StopAudioEvent(ref _insideWindAudioEvt, immediate);
        }
    }

    private void StartMillEvent()
    {
        if (!String.IsNullOrEmpty(_millAudioToPlay))
        {
            FMOD.Studio.EventInstance? evt = AudioManager.CreateAudioEventAttached(_millAudioToPlay, _transformOverride, _transformOverride.GetComponent<Rigidbody>());
            if (evt.HasValue)
            {
                _millAudioEvt = evt.Value;
                _millAudioEvt.start();
            }
        }
    }

    private void StopMillEvent(bool immediate = false)
    {
        if (!String.IsNullOrEmpty(_millAudioToPlay))
        {
            AudioManager.StopAudioEvent(ref _millAudioEvt, immediate);
        }
    }

    /// <summary>
    /// Resolves the capsule if unassigned, then computes the fan length and sizes the wind VFX.
    /// Example: height 8, centre y 4 and local scale y 1.5 give (4 + 4) * 1.5 = 12.
    /// SetDistanceScale calls this again after resizing the capsule.
    /// </summary>
    public void ColliderAndVfxSetup()
    {
        if (_collider == null)
        {
            _collider = GetComponent<CapsuleCollider>();
        }

        _colliderDistance = (_collider.height / 2 + _collider.center.y) * transform.localScale.y;
        _fanVfx.SetScale(_colliderDistance, transform.localScale.x);
    }

    private void OnTriggerEnter(Collider other)
    {
        // In build mode nothing is added, though trigger exits are still processed.
        if (FraggleCommonManager.Instance.IsInBuildMode)
        {
            return;
        }

        FallGuysCharacterController fallGuysCharacterController;
        if (GameState.IsPlayerOrRagdollCollider(other, out fallGuysCharacterController))
        {
            // The server tracks every character and a client only its local player; IsInFan is
            // still set on any character that enters.
            if (GameState.IsGameServer || fallGuysCharacterController.IsLocalPlayer)
            {
                _charactersToPush.Add(fallGuysCharacterController);
            }
            fallGuysCharacterController.IsInFan = true;
            return;
        }

        Rigidbody rb;
        GameObject go;
        if (CanRigidbodyReceiveForce(other, out rb, out go))
        {
            // Dynamic scenery and fan-affected rigidbodies are checked before carry objects, so an
            // object matching both goes to the dynamic list; a carry object on a Player-tagged
            // body is not added.
            if (go.layer == DynamicSceneryLayer || PhysicsManager.Instance.IsFanEffectedRigidbody(other.attachedRigidbody))
            {
                _dynamicObjectsToPush.Add(rb);
            }
            else if (go.CompareTag("CarryObject") && !rb.gameObject.CompareTag("Player"))
            {
                _carryObjectsToPush.Add(rb);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        FallGuysCharacterController fallGuysCharacterController;
        if (GameState.IsPlayerOrRagdollCollider(other, out fallGuysCharacterController))
        {
            if (GameState.IsGameServer || fallGuysCharacterController.IsLocalPlayer)
            {
                _charactersToPush.RemoveRef(fallGuysCharacterController);
            }
            fallGuysCharacterController.IsInFan = false;
            return;
        }

        Rigidbody rb;
        GameObject go;
        if (CanRigidbodyReceiveForce(other, out rb, out go))
        {
            if (go.layer == DynamicSceneryLayer || PhysicsManager.Instance.IsFanEffectedRigidbody(other.attachedRigidbody))
            {
                _dynamicObjectsToPush.RemoveRef(rb);
            }
            else if (go.CompareTag("CarryObject"))
            {
                _carryObjectsToPush.RemoveRef(rb);
            }
        }
    }

    /// <summary>
    /// The character leaves the push list; only a later trigger enter adds it back.
    /// </summary>
    private void OnFallGuysRollingBallStateChanged(FallGuyRollingBallStateChanged evt)
    {
        if (_charactersToPush.Contains(evt.CharacterController))
        {
            _charactersToPush.RemoveRef(evt.CharacterController);
        }
    }
    
    /// <summary>
    /// A rigidbody qualifies if it exists, its GameObject isn't static, and it isn't kinematic,
    /// although a kinematic one still qualifies when tagged CarryObject.
    /// </summary>
    private bool CanRigidbodyReceiveForce(Collider other, out Rigidbody rb, out GameObject go)
    {
        rb = other.attachedRigidbody;
        go = other.gameObject;

        return rb != null
               && !go.isStatic
               && (!rb.isKinematic || go.CompareTag("CarryObject"));
    }

    /// <summary>
    /// Above CarryObjectMaxMass the factor is zero; otherwise Maths.Map turns the mass into a
    /// factor using the constant ranges.
    /// </summary>
    private float GetCarryObjectForceScaleFactor(Rigidbody carryObjectRigidbody)
    {
        float carryObjectMass = carryObjectRigidbody.mass;
        if (carryObjectMass > CarryObjectMaxMass)
        {
            return HeavyCarryObjectForce;
        }

        float forceScaleFactor = MIVAREX.Utility.Maths.Map(carryObjectMass, CarryObjectBaseMass, CarryObjectMaxMass, CarryObjectBaseForceScaleFactor, CarryObjectMaxForceScaleFactor);
        return forceScaleFactor;
    }
    
    public override void SetStartActive(bool active, bool loadLevel = false)
    {
        base.SetStartActive(active, loadLevel);
        SetFanAnimating(active);
    }
    /// <summary>
    /// Returns early when the fan isn't transmitter-controlled, has no delay and isn't active on
    /// start, so such a fan keeps its current state; otherwise a real change toggles the trigger
    /// collider, the state flag and the visuals together.
    /// </summary>
    public void SetFanAnimating(bool enabled)
    {
        if (!StateControlledByTransmitter && !_hasDelay && !_isActiveOnStart)
        {
            return;
        }
        if (_isFanAnimating == enabled)
        {
            return;
        }

        _collider.enabled = enabled;
        _isFanAnimating = enabled;
        EnableAnimations(enabled);

        if (!enabled)
        {
            _charactersToPush.Clear();
            _dynamicObjectsToPush.Clear();
            _carryObjectsToPush.Clear();
        }
    }

    /// <summary>
    /// Enable, play start and play end all reset start permission and the delay before reapplying
    /// the start-active state; EndActiveObject also empties the push lists.
    /// </summary>
    public override void EnableActiveObject()
    {
        base.EnableActiveObject();
        ResetFanStart();
        ResetDelay();
        SetFanAnimating(_isActiveOnStart);
    }

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);
        ResetFanStart();
        ResetDelay();
        SetFanAnimating(_isActiveOnStart);
    }

    /// <summary>
    /// Only reapplies the start-active state, without resetting the delay.
    /// </summary>
    public override void DisableActiveObject()
    {
        base.DisableActiveObject();
        SetFanAnimating(_isActiveOnStart);
    }

    public override void EndActiveObject()
    {
        base.EndActiveObject();
        ResetFanStart();
        _charactersToPush.Clear();
        _dynamicObjectsToPush.Clear();
        _carryObjectsToPush.Clear();
        ResetDelay();
        SetFanAnimating(_isActiveOnStart);
    }

    private void FixedUpdate()
    {
        // Pushing is skipped when a GameStateView exists and the game isn't playing; with no
        // GameStateView it proceeds.
        if (GameStateView.Instance != null && !GameStateView.Instance.IsGamePlaying)
        {
            return;
        }
        
        // Pushes only while the fan is on and either there is no delay, the delay has run out, or
        // a transmitter controls the state.
        if (IsObjectCurrentlyActive() && (_delay <= 0f || _elapsedDelay <= 0f || StateControlledByTransmitter) && _isFanAnimating)
        {
            foreach (var character in _charactersToPush)
            {
                if (character.RigidBody != null)
                {
                    ApplyFanForce(character.RigidBody);
                }
            }

            // Dynamic objects get full force at their centre of mass, carry objects a mass-based
            // scale, and characters full force at their rigidbody position.
            foreach (var objToPush in _dynamicObjectsToPush)
            {
                ApplyFanForce(objToPush, 1f, true);
            }

            foreach (var objToPush in _carryObjectsToPush)
            {
                ApplyFanForce(objToPush, GetCarryObjectForceScaleFactor(objToPush));
            }
        }
    }

    /// <summary>
    /// The rigidbody's offset from the fan and the fan axis scaled to _colliderDistance go to
    /// GetProjectedProportion. Results below ReverseSideProportionLimit are skipped; others are
    /// clamped to 0..1 and read from the curve. With the default curve, proportion 0.25 gives 0.75,
    /// so the force is 0.75 * _fanForce * scale along the fan axis; proportion 1.3 clamps to 1 and
    /// gives no force.
    /// </summary>
    private void ApplyFanForce(Rigidbody rb, float forceScaleFactor = 1f, bool applyFromCenterOfMass = false)
    {
        Transform t = transform;
        Vector3 forceDirection = t.up;
        if (useRotatedFanDirection) forceDirection = t.forward;

        Vector3 dirToRigidbody;
        if (!applyFromCenterOfMass)
        {
            dirToRigidbody = rb.position - t.position;
        }
        else
        {
            dirToRigidbody = rb.transform.TransformPoint(rb.centerOfMass) - t.position;
        }

        Vector3 directionToColliderCenter = forceDirection * _colliderDistance;
        float proportionAlongFan = dirToRigidbody.GetProjectedProportion(directionToColliderCenter);
        if (proportionAlongFan < ReverseSideProportionLimit)
        {
            return;
        }

        float clampedProportionAlongFan = Mathf.Clamp(proportionAlongFan, 0f, 1f);

        float curveValueForDistance = _forceOverDistance.Evaluate(clampedProportionAlongFan);
        Vector3 forceVector = curveValueForDistance * _fanForce * forceScaleFactor * forceDirection;
        rb.AddForceMT(forceVector, ForceMode.Force);
    }
    /// <summary>
    /// A carry object that becomes carried is removed so it isn't pushed while held; events without
    /// a carry object are ignored.
    /// </summary>
    private void HandleCarryStatusChangedEvent(CarryStatusChangedEvent evt)
    {
        if (evt.CarryObject == null)
        {
            return;
        }

        if (evt.CarryObject.IsBeingCarried && _carryObjectsToPush.Contains(evt.CarryObject.Rigidbody))
        {
            _carryObjectsToPush.Remove(evt.CarryObject.Rigidbody);
        }
    }

    /// <summary>
    /// Resets only start permission and state; unlike the other lifecycle overrides it leaves the
    /// delay as it is.
    /// </summary>
    public override void ResetActiveObject()
    {
        ResetFanStart();
        SetFanAnimating(_isActiveOnStart);
    }

    /// <summary>
    /// Only Power and Force parameters apply, and only with a positive multiplier; for example,
    /// base 50 and multiplier 1.5 give 75, and the rotation visuals get the same multiplier, while
    /// zero or negative values leave the previous force.
    /// </summary>
    public void SetPower(float powerMultiplier, ParameterVariable variable, int powerIndex)
    {
        if (variable == ParameterVariable.Power
            || variable == ParameterVariable.Force)
        {
            if (powerMultiplier > 0)
            {
                _fanForce = _baseFanForce * powerMultiplier;
                _rotateAnim.UpdateMultiplier(powerMultiplier);
            }
        }
    }

    /// <summary>
    /// Negative delays clamp to 0 and the countdown reloads at once; _hasDelay then lets
    /// SetFanAnimating and ResetFanStart treat the fan as able to start.
    /// </summary>
    public void SetStartDelay(float startDelay)
    {
        _delay = Mathf.Clamp(startDelay, 0, float.MaxValue);
        ResetDelay();
        _hasDelay = startDelay != 0f;
    }

    /// <summary>
    /// SetFanAnimating runs before _isActiveOnStart is updated, so its early-return check sees the
    /// previous start-active value.
    /// </summary>
    public void SetStartActive(bool isActive)
    {
        SetFanAnimating(isActive);
        _isActiveOnStart = isActive;
    }

    private void ResetFanStart()
    {
        _isAllowedToStart = _hasDelay || _isActiveOnStart;
    }

    private void ResetDelay()
    {
        if (_delay > 0)
        {
            _elapsedDelay = _delay;
        }
        else
        {
            _elapsedDelay = 0f;
        }
    }

    /// <summary>
    /// Stretches the capsule along its axis from the captured defaults while keeping its lower end
    /// in place. For example, height 4, centre (0,2,0), Y axis and scale 3 give height 12 and
    /// centre (0,6,0), so the capsule still starts at y 0. It then recomputes the fan length and
    /// VFX.
    /// </summary>
    public void SetDistanceScale(float scale)
    {
        if (_collider != null)
        {
            Vector3 dir = Vector3.zero;
            switch (_collider.direction)
            {
                case 0: // X
                    dir = Vector3.right;
                    break;

                case 1: // Y
                    dir = Vector3.up;
                    break;

                case 2: // Z
                    dir = Vector3.forward;
                    break;
            }

            _collider.height = _defaultDistance * scale;
            _collider.center = _defaultDistanceCenter + dir * ((_collider.height - _defaultDistance) * 0.5f);
            ColliderAndVfxSetup();
        }
    }
    
    public bool ShouldStopAnimating()
    {
        return _delay > 0f;
    }

    /// <summary>
    /// Each visual is toggled only if it is present.
    /// </summary>
    public void EnableAnimations(bool enabled)
    {
        if (_fanVfx.IsNotNull())
        {
            _fanVfx.SetVfxActive(enabled);
        }

        if (_hoverVfx.IsNotNull())
        {
            _hoverVfx.SetActive(enabled);
        }
        
        if (_rotateAnim.IsNotNull())
        {
            _rotateAnim.SetEnabled(enabled);
        }
    }
}
