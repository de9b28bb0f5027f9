/*
 * Wanders while no target is held and switches to chase as soon as the sensor finds one. Its
 * steering blends the bull's flattened forward, a pull back toward the home sphere when outside
 * it, the avoidance sensor's direction and a sideways Perlin noise term.
 */
using System;
using FG.Common.FSM;
using UnityEngine;

[Serializable]
public class BullStateIdle : NPCStateIdle
{
    [Range(0,1)]
    [SerializeField] public float homeMultiplier = 1;
    [SerializeField] private float increasedSpeedOverride;

    private BullAI _bullAI;
    private BullDetectTargetSensor _playerTargetSensor;

    public void Setup(BullAI bullAI, DiscreteRaycastingAvoidanceSensor obstacleAvoidanceSensor, BullDetectTargetSensor playerTargetSensor)
    {
        Setup(bullAI, obstacleAvoidanceSensor);
        _bullAI = bullAI;
        _playerTargetSensor = playerTargetSensor;
    }
    
    public override int TargetState()
    {
        if (_playerTargetSensor.HasTarget)
        {
            return State.GetID<BullStateChase>();
        }

        return base.TargetState();
    }

    protected override void OnUpdateState()
    {
        base.OnUpdateState();
        _bullAI.NPC.SpeedOverride = _bullAI.GameState.GameplayTimeRemaining <= _bullAI.triggerIncreasedValuesRoundTimeBoundary ? increasedSpeedOverride : float.MinValue;
    }
    
    protected override Vector3 GetTargetDirection()
    {
        Vector3 fwd = transform.forward;
        fwd.y = .0f;
        Vector3 homeDir = CalcHomeDir();
        Vector3 obstacleAvoidanceDir = _obstacleAvoidanceSensor.targetDirection;
        Vector3 noiseStep = NoiseUtils.PerlinNoise1D(Time.time, noiseFrequency, _noiseSeed) * transform.right;

        // Each term is normalised before weighting, so only the multipliers set the mix, and a
        // zero term such as the home pull inside the zone adds nothing. The noise term becomes
        // plus or minus transform.right, so only the sign of the Perlin value matters.
        Vector3 finalDir = fwd.normalized * forwardMultiplier +
                           homeDir.normalized * homeMultiplier +
                           obstacleAvoidanceDir.normalized * obstacleAvoidanceMultiplier +
                           noiseStep.normalized * noiseMultiplier;
        
        return finalDir.normalized;
    }

    private Vector3 CalcHomeDir()
    {
        // The home pull is zero when there is no home collider or while the bull is inside its
        // radius.
        if (_playerTargetSensor.homeCollider == null ||
            Vector3.Distance(_playerTargetSensor.homeCollider.transform.position, transform.position) <
            _playerTargetSensor.homeCollider.radius)
        {
            return Vector3.zero;
        }

        return (_playerTargetSensor.homeCollider.transform.position - transform.position).normalized;
    }
}
