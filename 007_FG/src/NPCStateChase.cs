/*
 * Steers an NPC toward a detected target. It blends forward, the target direction, obstacle
 * avoidance and sideways noise, and sets a speed override for the time it is active.
 */
using FG.Common.FSM;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class NPCStateChase : NPCState
{
    [Range(0f, 1f)]
    public float obstacleAvoidanceMultiplier = 1;
    [Range(0f, 1f)]
    public float forwardMultiplier = 0.6f;
    [Range(0f, 1f)]
    public float chaseMultiplier = 1;
    [Range(0f, 1f)]
    public float noiseMultiplier = 0.2f;

    /// <summary>
    /// Passed to the NPC controller on entry; the default is -1.
    /// </summary>
    public float SpeedOverride = -1;

    [Header("Noise")]
    public float noiseFrequency = 2.5f;

    protected float _noiseSeed;

    protected DiscreteRaycastingAvoidanceSensor _obstacleAvoidanceSensor;
    protected DetectTargetSensor _playerTargetSensor;

    public void Setup(NPCAI NPCAI, DiscreteRaycastingAvoidanceSensor obstacleAvoidanceSensor, DetectTargetSensor playerTargetSensor)
    {
        Setup(NPCAI);
        _obstacleAvoidanceSensor = obstacleAvoidanceSensor;
        _playerTargetSensor = playerTargetSensor;
    }

    protected override void OnBegin()
    {
        _noiseSeed = Random.value;
        NPCAI.SetRotationToTargetDirection(GetTargetDirection());
        // The override is applied once on entry and stays until OnEnd replaces it.
        NPCAI.NPC.SpeedOverride = SpeedOverride;
    }

    protected override void OnUpdateState()
    {
        NPCAI.SetTargetDirection(GetTargetDirection());
    }

    protected override void OnEnd()
    {
        // Leaving the state writes float.MinValue, a different value from the -1 default above.
        NPCAI.NPC.SpeedOverride = float.MinValue;
    }

    public override int TargetState()
    {
        return base.TargetState();
    }

    Vector3 GetTargetDirection()
    {
        Vector3 direction = transform.forward;
        direction.y = 0f;
        
        Vector3 chaseDirection = _playerTargetSensor.targetDirection;
        Vector3 obstacleDirection = _obstacleAvoidanceSensor.targetDirection;
        Vector3 noiseDirection = transform.right * NoiseUtils.PerlinNoise1D(Time.time, noiseFrequency, _noiseSeed);

        // Weighting matches the avoid state: only the obstacle vector keeps its length. With
        // defaults, chase (1) outweighs forward (0.6) and noise (0.2), so the NPC turns toward the
        // target while still drifting forward.
        return (
            direction.normalized * forwardMultiplier +
            chaseDirection.normalized * chaseMultiplier + 
            obstacleDirection * obstacleAvoidanceMultiplier +
            noiseDirection.normalized * noiseMultiplier
            ).normalized;
    }
}
