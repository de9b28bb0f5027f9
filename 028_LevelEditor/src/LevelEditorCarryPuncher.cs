/*
 * Drives a carried punching glove through a repeating timed cycle (extend delay, extend, retract
 * delay, retract) whose phase comes from simulation time since pickup, wrapped by the total cycle
 * length. FixedUpdate calls HandleState, which maps the cycle time to a state and moves the glove
 * and stick toward their end or rest positions. Collision enter and stay events from the glove
 * apply force only while carried and inside a time window around the extension. Every collider and
 * rigidbody hit is tracked and made to ignore the glove until the next cycle's delay phase or the
 * drop, so each target is punched at most once per cycle. The pickup time is sent to all peers by
 * the server, or set directly in the level editor; only the local player is punched as a fall guy,
 * and other rigidbodies only on the server or in the editor.
 */
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;
using FG.Common;
using FG.Common.Fraggle;
using FMOD.Studio;

public class LevelEditorCarryPuncher : ActivableCarryObjectController
{
    /// <summary>
    /// Pairs an upper mass bound with the force used below it; GetImpactForceForMass walks the
    /// array in order.
    /// </summary>
    [System.Serializable]
    public struct ImpactMassThreshold
    {
        public float    massThreshold;
        public float    impactForce;
    }

    /// <summary>
    /// The first five states are the timed cycle picked by SetStateByLocalTime; ReturnToIdle
    /// follows a drop and eases the glove back at a fixed rate.
    /// </summary>
    private enum CarryPuncherState 
    { 
        Idle, 
        ExtendDelay, 
        Extend, 
        RetractDelay, 
        Retract ,
        ReturnToIdle
    }

    /// <summary>
    /// Compared with a squared distance, so the glove snaps home once it is within about 0.22 units
    /// of its rest position.
    /// </summary>
    private const float                     RetractSnapThreshold    = 0.05f;
    private const float                     CollisionTimeBufferAfterExtension = 0.15f;
    /// <summary>
    /// Shared by all instances and grown whenever a collision reports more contacts than it can
    /// hold.
    /// </summary>
    private static ContactPoint[]           _contacts = new ContactPoint[16];

    [SerializeField]
    private BouncingDrumDotween _gloveScaleDoTween;

    [SerializeField]
    private float               _extendDelay = 0.8f;
    [SerializeField]
    private float               _extendDuration = 0.1f;
    [SerializeField]
    private float               _retractDelay = 0.5f;
    [SerializeField]
    private float               _retractDuration = 0.6f;
    [SerializeField, Tooltip("Speed at which glove will return when droped while in extended state")]
    private float               _retractSpeed = 0.1f;
    [SerializeField]
    private Vector3             _endpoint;
    [SerializeField]
    private Vector3             _stickEndpoint;
    [SerializeField]
    private Collider            _punchCollider;
    [SerializeField]
    private Collider            _secondaryPunchCollider;
    [SerializeField]
    private Transform           _punchStickTransform;
    [SerializeField]
    private ColliderEvents      _colliderEvents;

    [SerializeField]
    private bool                _shouldApplyForce = true;
    [SerializeField]
    private ForceMode           _forceMode = ForceMode.Impulse;
    [SerializeField]
    private float               _impactForceForFallGuy = 1800f;
    [SerializeField, Tooltip("If true: apply force to entities hit by either collider on glove, else only consider punchCollider")]
    private bool                _useBothGloveCollidersForImpact = false;
    [SerializeField, Tooltip("Should FallGuy enter ragdoll state when hit by this puncher")]
    private bool                _shouldFallGuyRagdoll = false;

    [Header("Enter values in ascending values for mass"), SerializeField]
    private ImpactMassThreshold[] _impactMassThresholds;
    [SerializeField]
    public bool _shouldApplyForceAtContactPoint;

    /// <summary>
    /// When the isForward bool is active :
    /// add variable upward force for objects
    /// add variable forward force for objects  
    /// </summary>
    [SerializeField]
    private bool                    _isForward = false;
    [SerializeField, ShowIf("_isForward")]
    private float                   _additionalUpwardForceMultiplier = 0.05f;
    [SerializeField, ShowIf("_isForward")]
    private float                   _additionalUpwardForceMultiplierCarryObject = 0.3f;
    [SerializeField, ShowIf("_isForward")]
    private float                   _additionalUpwardForceMultiplierFallGuy = 0.3f;

    [Header("Audio")]
    [SerializeField, AudioEvent]
    private string                  _audioWhenExtending;
    [SerializeField, AudioEvent]
    private string                  _audioWhenRetracting;
    [SerializeField, AudioEvent]
    private string                  _audioWhenHit2D;
    [SerializeField, AudioEvent]
    private string                  _audioWhenHit3D;

    /// <summary>
    /// Makes sure the extend and retract sounds each start once per transition rather than every
    /// fixed step.
    /// </summary>
    private bool                    _extending = false;
    private EventInstance           _audioEvtExtend;
    private EventInstance           _audioEvtRetract;

    private Transform               _punchTransform;

    private float                   _totalAnimDuration = 0f;
    /// <summary>
    /// Bounds of the punch window in cycle time, set in Awake from the phase durations.
    /// </summary>
    private float                   _collisionMinTimeThreshold = 0f;
    private float                   _collisionMaxTimeThreshold = 0f;
    private Vector3                 _startpoint = Vector3.zero;
    private Vector3                 _stickStartPoint = Vector3.zero;

    private HashSet<Collider>       _hitColliders = new HashSet<Collider>();
    private HashSet<Rigidbody>      _hitRigidbodies = new HashSet<Rigidbody>();
    /// <summary>
    /// Raised on pickup and on every step past the extend delay, so tracked targets are cleared
    /// exactly once when the next extend delay begins.
    /// </summary>
    private bool                    _shouldClearTrackedEntities = false;

    private CarryPuncherState       _currentState = CarryPuncherState.Idle;

    /// <summary>
    /// Origin of the cycle clock in simulation time; the index stays -1 until RegisterRemoteMethods
    /// runs.
    /// </summary>
    private float                   _pickedupAt = 0f;
    private int                     _syncPickupTimeIndex = -1;    

    protected override void Awake()
    {
        base.Awake();

        // GetImpactForceForMass always reads the last element, so an empty array would fail there.
        GDbg.assert(_impactMassThresholds.Length > 0, "There should at least be one impact-mass threshold value");

        // With the defaults this is 0.8 + 0.1 + 0.5 + 0.6 = 2.0 seconds per cycle.
        _totalAnimDuration = _extendDelay + _extendDuration + _retractDelay + _retractDuration;

        TogglePunchCollider(false);

        // Rest positions captured here are the targets for retracting and for returning to idle.
        _punchTransform = _punchCollider.transform;
        _startpoint = _punchTransform.localPosition;
        _stickStartPoint = _punchStickTransform.localPosition;

        _collisionMinTimeThreshold = _extendDelay;
        // With the defaults, punches land only strictly between 0.8 and 1.05 seconds into the
        // cycle.
        _collisionMaxTimeThreshold = _extendDelay + _extendDuration + CollisionTimeBufferAfterExtension;

        // Stay events are routed to the same handler, so a body already touching the glove when
        // the window opens is still punched.
        _colliderEvents.OnCollisionEnterAction += OnPunchCollisionCallback;
        _colliderEvents.OnCollisionStayAction += OnPunchCollisionCallback;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Restores collisions between the glove and anything still tracked before the object goes
        // away.
        ResetTrackedColliders();
        ClearTrackedRigidbodies();

        _colliderEvents.OnCollisionEnterAction -= OnPunchCollisionCallback;
        _colliderEvents.OnCollisionStayAction -= OnPunchCollisionCallback;
    }
    /// <summary>
    /// Records the collider and turns off its collisions with both glove colliders;
    /// ResetTrackedColliders undoes this.
    /// </summary>
    private void TrackAndIgnoreCollider(Collider collider)
    {
        _hitColliders.Add(collider);
        Physics.IgnoreCollision(collider, _punchCollider, true);
        Physics.IgnoreCollision(collider, _secondaryPunchCollider, true);
    }
    /// <summary>
    /// Covers the main collider and every additional body collider, so no other part of the same
    /// character can be hit again this cycle.
    /// </summary>
    private void TrackAndIgnoreFallguyColliders(FallGuysCharacterController fgcc)
    {
        TrackAndIgnoreCollider(fgcc.Collider);

        foreach (Collider additionalBodyCollider in fgcc.AdditionalBodyColliders)
        {
            TrackAndIgnoreCollider(additionalBodyCollider);
        }
    }
    private void ResetTrackedColliders()
    {
        // Destroyed colliders compare equal to null and are skipped, but the set is still cleared.
        if(_hitColliders.IsNullOrEmpty())
        {
            return;
        }

        foreach(Collider collider in _hitColliders)
        {
            if (collider == null)
            {
                continue;
            }

            Physics.IgnoreCollision(collider, _punchCollider, false);
            Physics.IgnoreCollision(collider, _secondaryPunchCollider, false);
        }

        _hitColliders.Clear();
    }
    private void TrackRigidbody(Rigidbody rigidbody)
    {
        _hitRigidbodies.Add(rigidbody);
    }
    private void ClearTrackedRigidbodies()
    {
        if(_hitRigidbodies.Count > 0)
        {
            _hitRigidbodies.Clear();
        }
    }
    private void OnPunchCollisionCallback(Collision collision)
    {
        if (!_carryObject.IsBeingCarried || !IsWithinCollisionTimeThresholds() || !_shouldApplyForce)
        {
            return;
        }

        // Grows the static buffer so GetContacts can return every contact.
        if(_contacts.Length < collision.contactCount)
        {
            _contacts = new ContactPoint[collision.contactCount];
        }
        collision.GetContacts(_contacts);

        // find valid target within contacted objects, prioritize guys and discard invalid or aleady-tracked objects
        for (int index = 0; index < collision.contactCount; ++index)
        {   
            ContactPoint contact = _contacts[index];

            // ignore self-punch and triggers
            Collider punchedCollider = GetPunchedColliderFromContactPoint(contact);

            if (!CanPunchCollider(punchedCollider))
            {
                continue;
            }

            FallGuysCharacterController fgcc;
            // this punch is only applied on player in case faked-impact at client

            if (GameState.IsPlayerOrRagdollCollider(punchedCollider, out fgcc) && CanPunchFallGuy(fgcc))
            {
                OnFallGuyPunched(fgcc, contact.point);
            }
            else if(CanPunchRigidbody(punchedCollider.attachedRigidbody))
            {
                OnRigidbodyPunched(punchedCollider.attachedRigidbody, punchedCollider, contact.point);
            }
        }
    }
    private bool IsWithinCollisionTimeThresholds()
    {
        float timeInCycle = GetTimeInCurrentAnimCycle();
        // Both ends are exclusive, so a cycle time exactly equal to a bound is outside the window.
        return (timeInCycle > _collisionMinTimeThreshold && timeInCycle < _collisionMaxTimeThreshold);
    }
    private Collider GetPunchedColliderFromContactPoint(ContactPoint contact)
    {
        // The glove may be reported on either side of the contact, so both orderings are checked;
        // the other collider is returned only when it is not a trigger, and the secondary glove
        // collider counts only when _useBothGloveCollidersForImpact is set.
        if (contact.otherCollider.isTrigger == false &&
            (_punchCollider == contact.thisCollider || (_useBothGloveCollidersForImpact && _secondaryPunchCollider == contact.thisCollider))
        )
        {
            return contact.otherCollider;
        }
        else if (contact.thisCollider.isTrigger == false &&
            (_punchCollider == contact.otherCollider || (_useBothGloveCollidersForImpact && _secondaryPunchCollider == contact.otherCollider))
        )
        {
            return contact.thisCollider;
        }

        return null;
    }
    /// <summary>
    /// Rejects null colliders, colliders without a rigidbody and colliders already tracked.
    /// </summary>
    private bool CanPunchCollider(Collider punchedCollider)
    {
        if (punchedCollider == null)
        {
            return false;
        }

        Rigidbody punchedRigidbody = punchedCollider.attachedRigidbody;
        if (punchedRigidbody == null)
        {
            return false;
        }

        if (_hitColliders.Contains(punchedCollider))
        {
            return false;
        }

        // The body was already punched through another collider, so this collider is tracked too
        // and later contacts stop at the cheaper check above.
        if(_hitRigidbodies.Contains(punchedRigidbody))
        {
            TrackAndIgnoreCollider(punchedCollider);
            return false;
        }

        // Bodies flagged to be ignored by carry punchers are tracked once so they are not looked
        // up again this cycle.
        if (Singleton<PhysicsManager>.Instance.RigidbodyHasFlag(punchedRigidbody, RigidbodyPhysicsSettings.RigidbodyPhysicsFlags.CarryPuncherIgnore))
        {
            TrackRigidbody(punchedRigidbody);
            TrackAndIgnoreCollider(punchedCollider);
            return false;
        }

        return true;
    }
    private bool IsInServerOrLevelEditor()
    {
        return GameState.IsGameServer || (FraggleCommonManager.HasInstance && FraggleCommonManager.Instance.IsInLevelEditor);
    }
    private bool CanPunchFallGuy(FallGuysCharacterController fgcc)
    {
        return fgcc.IsLocalPlayer;
    }
    private bool CanPunchRigidbody(Rigidbody rigidbody)
    {
        return IsInServerOrLevelEditor();
    }
    private void OnFallGuyPunched(FallGuysCharacterController fgcc, Vector3 contactPoint)
    {
        // The hit is tracked before the force is applied so contacts later in the same callback
        // are filtered out.
        TrackAndIgnoreFallguyColliders(fgcc);
        TrackRigidbody(fgcc.RigidBody);
        Vector3 normal = CalculateImpactNormal(fgcc.Collider, fgcc);
        Vector3 force = normal * _impactForceForFallGuy;
        fgcc.ApplyExternalForce(normal, force, contactPoint, _punchCollider.gameObject, _shouldFallGuyRagdoll, _forceMode, false);
        // Reached only for the local player, so the 2D hit sound is chosen.
        TryPlayHitSFX(!fgcc.IsLocalPlayer);
    }
    private void OnRigidbodyPunched(Rigidbody rigidBody, Collider collider, Vector3 contactPoint)
    {
        TrackAndIgnoreCollider(collider);
        TrackRigidbody(rigidBody);

        Vector3 normal = CalculateImpactNormal(collider);
        // The force scales the impact normal by the mass-table value for this body.
        Vector3 force = normal * GetImpactForceForMass(rigidBody.mass);

        // Applying at the contact point can add spin; otherwise the force goes through the centre
        // of mass.
        if (_shouldApplyForceAtContactPoint)
        {
            rigidBody.AddForceAtPosition(force, contactPoint, _forceMode);
        }
        else
        {
            rigidBody.AddForceMT(force, _forceMode);
        }

        TryPlayHitSFX();
    }
    /// <summary>
    /// The normal is not normalised: with _isForward, forward (0,0,1) plus a 0.3 lift gives
    /// (0,0.3,1), about 1.04 long, so the force grows a little with the lift.
    /// </summary>
    private Vector3 CalculateImpactNormal(Collider collider,FallGuysCharacterController fgcc = null)
    {       
        Vector3 normal = _punchTransform.up;
        if (_isForward)
        {
            normal = transform.forward;
            normal.y += GetAdditionalUpwardForceMultiplier(collider, fgcc);
        }

        return normal;
        
    }
    private float GetAdditionalUpwardForceMultiplier(Collider collider, FallGuysCharacterController fgcc)
    {     
        // A fall guy takes priority, then a carry-object collider, then the general multiplier.
        if (fgcc != null)
        {
            return _additionalUpwardForceMultiplierFallGuy;
        }
        else if (collider.IsCarryObjectCollider(out Rigidbody carryRigidbody))
        {           
            return _additionalUpwardForceMultiplierCarryObject;         
        }      
        
        return _additionalUpwardForceMultiplier;  
    }
    /// <summary>
    /// Example with thresholds (5, 100), (20, 300), (any, 600): mass 3 gives 100, mass 10 gives
    /// 300, and mass 50 reaches the end of the loop and gets 600.
    /// </summary>
    private float GetImpactForceForMass(float mass)
    {
        for (int index = 0; index < _impactMassThresholds.Length - 1; ++index)
        {
            if (mass < _impactMassThresholds[index].massThreshold)
            {
                return _impactMassThresholds[index].impactForce;
            }
        }

        return _impactMassThresholds[_impactMassThresholds.Length - 1].impactForce;
    }

    protected override void OnStartBeingCarried(FallGuysCharacterController fgcc) 
    {
        base.OnStartBeingCarried(fgcc);

        // The collider is enabled and the carrier's collisions with both glove colliders are
        // ignored, so the carrier is never punched.
        TogglePunchCollider(true);
        IgnoreCollisionsWithPlayer(fgcc, true);
        // Interpolation smooths the carried body between physics steps while it moves with the
        // carrier.
        _carryObject.Rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        _currentState = CarryPuncherState.ExtendDelay;
        _shouldClearTrackedEntities = true;

        // The server sends its pickup time to every peer; the level editor has no server and sets
        // it directly.
        if (GameState.IsGameServer)
        {
            InvokeMethodEverywhere(_syncPickupTimeIndex, GameState.SimulationFixedTime);
        }
        else if (FraggleCommonManager.HasInstance && FraggleCommonManager.Instance.IsInLevelEditor)
        {
            SyncPickupTimeRMI(GameState.SimulationFixedTime);
        }
    }
    protected override void OnStopBeingCarried(FallGuysCharacterController fgcc) 
    {
        base.OnStopBeingCarried(fgcc);

        TogglePunchCollider(false);
        _carryObject.Rigidbody.interpolation = RigidbodyInterpolation.None;
        // ReturnToIdle replaces the timed cycle, and tracked targets are released so they can be
        // hit after the next pickup.
        _currentState = CarryPuncherState.ReturnToIdle;
        ResetTrackedColliders();
        ClearTrackedRigidbodies();
        IgnoreCollisionsWithPlayer(fgcc, false);
        // The extend sound stops at once while the retract sound fades out.
        StopAudioEvents(fadeoutRetractSFX: true);
    }
    private void IgnoreCollisionsWithPlayer(FallGuysCharacterController fgcc, bool ignore)
    {
        fgcc.IgnoreCollisions(_punchCollider, ignore);
        fgcc.IgnoreCollisions(_secondaryPunchCollider, ignore);
    }
    private void FixedUpdate()
    {
        HandleState();
    }
    private void TogglePunchCollider(bool state)
    {
        if (_punchCollider.enabled != state)
        {
            _punchCollider.enabled = state;
        }
    }

    /// <summary>
    /// Floored modulo keeps the result in [0, b) for positive b even when a is negative: a = -0.5,
    /// b = 2 gives floor(-0.25) = -1 and -0.5 + 2 = 1.5, where % would give -0.5.
    /// </summary>
    private float ModuloF(float a, float b)
    {
        float m = Mathf.Floor(a / b);
        return a - b * m;
    }
    /// <summary>
    /// If the time falls inside this phase, the state is set and true is returned; otherwise the
    /// phase length is subtracted so the next check measures time from the start of the next phase.
    /// </summary>
    private bool CheckDurationAndSetState(ref float time, float duration, CarryPuncherState state)
    {
        if (time < duration)
        {
            _currentState = state;
            return true;
        }
        else
        {
            time -= duration;
            return false;
        }
    }
    /// <summary>
    /// Returns the time elapsed within the current phase. With the defaults a cycle time of 1.2
    /// loses 0.8 and 0.1, leaving 0.3, which is below 0.5, so the state becomes RetractDelay and
    /// 0.3 is returned.
    /// </summary>
    private float SetStateByLocalTime(float localTime)
    {
        if (CheckDurationAndSetState(ref localTime, _extendDelay, CarryPuncherState.ExtendDelay))
        {
            if(_shouldClearTrackedEntities)
            {
                _shouldClearTrackedEntities = false;
                ResetTrackedColliders();
                ClearTrackedRigidbodies();
            }

            // The extend delay returns before any collider toggle, so the collider keeps whatever
            // state it already had.
            return localTime;
        }
        _shouldClearTrackedEntities = true;

        if (CheckDurationAndSetState(ref localTime, _extendDuration, CarryPuncherState.Extend))
        {
            TogglePunchCollider(true);
            return localTime;
        }
        TogglePunchCollider(false);

        if (CheckDurationAndSetState(ref localTime, _retractDelay, CarryPuncherState.RetractDelay))
        {
            // A lerp factor of 1 snaps the glove and stick fully to their end positions for the
            // whole retract delay.
            MoveGlove(1.0f, _endpoint, _stickEndpoint);
            return localTime;
        }
        if (CheckDurationAndSetState(ref localTime, _retractDuration, CarryPuncherState.Retract))
        {
            return localTime;
        }

        GDbg.DebugLogWarning($"[CarryPuncher][StateTimings] excess time in current cycle {localTime}", gameObject);

        // Reached only if wrapped time is not below the sum of the phases; the caller then runs
        // the current phase at zero elapsed time.
        return 0.0f;
    }
    private void HandleState()
    {
        // Idle keeps the collider off and skips the cycle clock.
        if (_currentState == CarryPuncherState.Idle)
        {
            TogglePunchCollider(false);
            return;
        }

        if (_currentState == CarryPuncherState.ReturnToIdle)
        {
            ReturnToIdle();
            return;
        }

        float currTime = GetTimeInCurrentAnimCycle();
        float elapsedTime = SetStateByLocalTime(currTime);

        // Only extend and retract animate here; the retract delay is snapped in
        // SetStateByLocalTime and the extend delay holds still.
        switch (_currentState)
        {
            case CarryPuncherState.Extend:
                ExtendGlove(elapsedTime);
                break;
            case CarryPuncherState.Retract:
                RetractGlove(elapsedTime);
                break;
        }
    }

    private float GetTimeInCurrentAnimCycle()
    {
        float time = GameState.SimulationFixedTime - _pickedupAt;
        return ModuloF(time, _totalAnimDuration);
    }
    /// <summary>
    /// Lerps from the current position, not from the rest point, and Lerp clamps the factor to [0,
    /// 1], so the destination is reached by the end of the phase.
    /// </summary>
    private void MoveGlove(float time, Vector3 gloveDst, Vector3 stickDst)
    {
        _punchTransform.localPosition = Vector3.Lerp(_punchTransform.localPosition, gloveDst, time);
        _punchStickTransform.localPosition = Vector3.Lerp(_punchStickTransform.localPosition, stickDst, time);
    }
    private void ExtendGlove(float elapsedDuration)
    {
        if (!_extending)
        {
            PlayAudioEvent(_audioWhenExtending, ref _audioEvtExtend);
            _extending = true;
        }
        // Progress through the extend phase from 0 to 1, used as the lerp factor.
        float time = elapsedDuration / _extendDuration;
        _gloveScaleDoTween.ActivateDotween();
        MoveGlove(time, _endpoint, _stickEndpoint);
    }
    /// <summary>
    /// Starts the retract sound once, on the first retract step after an extension.
    /// </summary>
    private void RetractGlove(float elapsedDuration)
    {
        if (_extending)
        {
            PlayAudioEvent(_audioWhenRetracting, ref _audioEvtRetract);
            _extending = false;
        }
        float time = elapsedDuration / _retractDuration;
        MoveGlove(time, _startpoint, _stickStartPoint);

        if (elapsedDuration > _retractDuration)
        {
            StopAudioEvents(fadeoutRetractSFX: false);
        }
    }
    private void ReturnToIdle()
    {
        // Each fixed step covers a fixed share of the remaining distance, 10% with the default
        // _retractSpeed, until the glove is close enough to snap; only the glove's distance is
        // checked, and the stick is snapped with it.
        if ((_punchTransform.localPosition - _startpoint).sqrMagnitude > RetractSnapThreshold)
        {
            _punchTransform.localPosition = Vector3.Lerp(_punchTransform.localPosition, _startpoint, _retractSpeed);
            _punchStickTransform.localPosition = Vector3.Lerp(_punchStickTransform.localPosition, _stickStartPoint, _retractSpeed);
            if (_extending)
            {
                PlayAudioEvent(_audioWhenRetracting, ref _audioEvtRetract);
                _extending = false;
            }
        }
        else
        {
            _punchTransform.localPosition = _startpoint;
            _punchStickTransform.localPosition = _stickStartPoint;
            // Back in Idle, HandleState stops driving the cycle until the next pickup.
            _currentState = CarryPuncherState.Idle;
            StopAudioEvents(fadeoutRetractSFX: false);
        }
    }

    protected override void RegisterRemoteMethods() 
    {
        // The returned index is what OnStartBeingCarried passes to InvokeMethodEverywhere.
        _syncPickupTimeIndex = RegisterRemoteMethod("SyncPickupTimeRMI", typeof(System.Action<float>));
    }
    private void SyncPickupTimeRMI(float time)
    {
        // Sets the cycle origin that GetTimeInCurrentAnimCycle measures from.
        _pickedupAt = time;
    }

    private void PlayAudioEvent(string key, ref EventInstance evt)
    {
        // Empty audio keys are ignored; a new event replaces the stored handle and follows the
        // carried object.
        if (!string.IsNullOrEmpty(key))
        {
            EventInstance? newEvent = AudioManager.CreateAudioEventAttached(key, _carryObject.transform, _carryObject.Rigidbody);
            if (newEvent.HasValue)
            {
                evt = newEvent.Value;
                evt.start();
            }
        }
    }
    private void TryPlayHitSFX(bool is3D = true)
    {
        // Plays at the puncher's position, choosing the 3D or 2D event.
        AudioManager.PlayOneShot(is3D ? _audioWhenHit3D : _audioWhenHit2D, transform.position);
    }
    private void StopAudioEvents(bool fadeoutRetractSFX = false)
    {
        AudioManager.StopAudioEvent(ref _audioEvtExtend, immediate: true);
        AudioManager.StopAudioEvent(ref _audioEvtRetract, immediate: !fadeoutRetractSFX);
    }
}
