/*
 * Runs a bull charge as three phases stepped from OnUpdateState: a windup standing still, a run at
 * constant speed for a time derived from the charge distance, and a brake that eases speed toward
 * endSpeed over slowdownDistance. When braking completes or the bumper reports a cancel, _finished
 * is set and TargetState returns the idle state. Setup must run before OnBegin, since it supplies
 * the AI and the head size used there. The chase state writes chargeDistanceOverride and endSpeed
 * before switching here, and OnEnd clears the override.
 */
using System;
using UnityEngine;

[Serializable]
public class BullStateCharge : NPCState
{
    public enum State
    {
        Windup,
        Charge,
        Brake
    }

    [SerializeField] private COMMON_BullBumper bumper;
    [SerializeField] private Collider headCollider;

    [SerializeField] private float speedOverride;
    [SerializeField] private float increasedSpeedOverride;
    [SerializeField] private float maxSpeedDeltaOverride = 999f;
    [SerializeField] private float chargeForwardDelay = 1f;
    [SerializeField] private float slowdownDistance = 1f;
    
    public float ChargeForwardDelay => chargeForwardDelay;


    public float chargeDistance;
    /// <summary>
    /// A value below zero means chargeDistance is used instead.
    /// </summary>
    [HideInInspector] public float chargeDistanceOverride = -1f;
    [HideInInspector] public float endSpeed;

    public Action OnChargeBegin;
    public Action OnChargeBrake;
    public Action OnChargeCancel;
    public Action OnChargeEnd;
    
    private State _state = State.Windup;
    private float _currentChargeForwardDelay;
    private float _chargeDuration;
    private float _currentChargeDuration;
    private bool _finished;
    private float _colliderHalfLength;
    private BullAI _bullAI;
    private float _speed;
    private float _currentDist;
    private DiscreteRaycastingAvoidanceSensor _obstacleAvoidance;


    public void Setup(BullAI bullAI, DiscreteRaycastingAvoidanceSensor obstacleAvoidance)
    {
        Setup(bullAI);
        _bullAI = bullAI;
        _obstacleAvoidance = obstacleAvoidance;
        chargeDistanceOverride = -1;
        // Half the depth of the head's world-space bounds, taken once at setup and subtracted from
        // the charge distance in OnBegin.
        _colliderHalfLength = headCollider.bounds.size.z / 2;
    }

    public override int TargetState()
    {
        if (_finished)
        {
            return FG.Common.FSM.State.GetID<BullStateIdle>();
        }
        
        return base.TargetState();
    }
    
    protected override void OnBegin()
    {
        _state = State.Windup;
        _finished = false;
        // Subscribed here and removed in OnEnd, so a bumper cancel only reaches a charge in
        // progress.
        bumper.OnChargeCancel += ChargeCancel;
        
        _bullAI.rigidbody.velocity = Vector3.zero;
        _bullAI.rigidbody.angularVelocity = Vector3.zero;
        // Speed is held at zero through the windup; the charge speed is applied only when the
        // windup delay runs out.
        _bullAI.NPC.SpeedOverride = 0;
        _bullAI.NPC.MaxSpeedDeltaOverride = maxSpeedDeltaOverride;
        _bullAI.NPC.ForceCurrentTargetSpeed(0);
        _bullAI.NPC.SetRotationToTargetDirection(_bullAI.rigidbody.transform.forward);

        _currentChargeForwardDelay = chargeForwardDelay;
        float dist = (chargeDistanceOverride >= 0 ? chargeDistanceOverride : chargeDistance) - _colliderHalfLength;
        float distDecelStart = dist - slowdownDistance;
        // The increased speed applies once the remaining round time drops to the boundary or
        // below.
        _speed = _bullAI.GameState.GameplayTimeRemaining <= _bullAI.triggerIncreasedValuesRoundTimeBoundary ? increasedSpeedOverride : speedOverride;
        // The constant-speed phase covers the distance minus the slowdown stretch. For example,
        // chargeDistance 10, half-length 0.5, slowdownDistance 1 and speed 5 give 8.5 / 5 = 1.7 s.
        // A result of zero or less ends that phase on its first update.
        _chargeDuration = distDecelStart / _speed;
        
        OnChargeBegin?.Invoke();
    }

    protected override void OnUpdateState()
    {
        _bullAI.NPC.SetRotationToTargetDirection( _bullAI.rigidbody.transform.forward);
        
        switch (_state)
        {
            case State.Windup:
                HandleWindup();
                break;
            case State.Charge:
                HandleCharge();
                break;
            case State.Brake:
                HandleBrake();
                break;
        }
    }

    private void HandleWindup()
    {
        // Each update subtracts the fixed timestep, so both the delay and the charge duration are
        // counted in fixed-step seconds.
        _currentChargeForwardDelay -= Time.fixedDeltaTime;
        
        if (_currentChargeForwardDelay <= 0)
        {
            _bullAI.rigidbody.velocity = Vector3.zero;
            _bullAI.rigidbody.angularVelocity = Vector3.zero;
            _currentChargeDuration = _chargeDuration;
            _bullAI.NPC.ForceCurrentTargetSpeed(_speed);
            _bullAI.NPC.SpeedOverride = _speed;
            _state = State.Charge;
        }
    }

    private void HandleCharge()
    {
        _currentChargeDuration -= Time.fixedDeltaTime;
        if (_currentChargeDuration <= 0)
        {
            // The brake tracks the slowdown distance still to cover, starting from the full
            // slowdownDistance.
            _currentDist = slowdownDistance;
            OnChargeBrake?.Invoke();
            _state = State.Brake;
        }
    }

    private void HandleBrake()
    {
        // Progress runs from 0 to 1 as the distance is used up, and speed lerps from the charge
        // speed toward endSpeed. With slowdownDistance 1, speed 5, endSpeed 2 and a 0.02 s step,
        // the first update moves at 5 and leaves 0.9, and the next moves at 4.7.
        float currentDist = 1f - (_currentDist / slowdownDistance);
        float newSpeed = Mathf.Lerp(_speed, endSpeed, currentDist);
        _currentDist -= newSpeed * Time.fixedDeltaTime;

        // Braking ends 0.1 short of the full distance; speed is pinned to endSpeed, and
        // TargetState then moves to idle.
        if (_currentDist <= .1f)
        {
            _finished = true;
            _bullAI.NPC.SpeedOverride = endSpeed;
            return;
        }

        _bullAI.NPC.SpeedOverride = newSpeed;
    }

    private void ChargeCancel()
    {
        // Returns early once the charge is finished, so the cancel event fires at most once per
        // charge.
        if (_finished)
        {
            return;
        }

        _finished = true;
        
        _bullAI.NPC.SpeedOverride = endSpeed;
        OnChargeCancel?.Invoke();
    }
    
    protected override void OnEnd()
    {
        base.OnEnd();
        
        // The same value idle assigns outside the increased-value window.
        _bullAI.NPC.SpeedOverride = float.MinValue;
        // Reset so the next charge uses chargeDistance unless chase supplies a new override.
        chargeDistanceOverride = -1;
        _currentChargeForwardDelay = .0f;
        _currentChargeDuration = .0f;
        
        OnChargeEnd?.Invoke();
        bumper.OnChargeCancel -= ChargeCancel;
    }
}
