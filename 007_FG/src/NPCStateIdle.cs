/*
 * Wanders an NPC forward with obstacle avoidance and sideways Perlin noise. The direction is
 * recomputed every update and passed to the NPC as its movement target.
 */
using FG.Common.FSM;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class NPCStateIdle : NPCState
{
    [Range(0f, 1f)]
    public float obstacleAvoidanceMultiplier = 1;
    [Range(0f, 1f)]
    public float forwardMultiplier = 0.6f;
    [Range(0f, 1f)]
    public float noiseMultiplier = 0.2f;

    [Header("Noise")]
    public float noiseFrequency = 2.5f;

    /// <summary>
    /// Protected so subclasses can reuse the per-entry seed.
    /// </summary>
    protected float _noiseSeed;

    protected DiscreteRaycastingAvoidanceSensor _obstacleAvoidanceSensor;

    public void Setup(NPCAI NPCAI, DiscreteRaycastingAvoidanceSensor obstacleAvoidanceSensor){

        Setup(NPCAI);

        _obstacleAvoidanceSensor = obstacleAvoidanceSensor;
    }

    protected override void OnBegin()
    {
        _noiseSeed = Random.value;
    }

    protected override void OnUpdateState()
    {
        NPCAI.SetTargetDirection(GetTargetDirection());
    }

    public override int TargetState()
    {
        return base.TargetState();
    }

    /// <summary>
    /// Virtual so subclasses can change the wander blend.
    /// </summary>
    protected virtual Vector3 GetTargetDirection()
    {
        Vector3 direction = transform.forward;
        direction.y = 0f;

        Vector3 obstacleDirection = _obstacleAvoidanceSensor.targetDirection;
        Vector3 noiseDirection = transform.right * NoiseUtils.PerlinNoise1D(Time.time, noiseFrequency, _noiseSeed);

        // All three terms are normalized, so the obstacle sensor sets only a direction, weighted
        // 1, against forward 0.6 and noise 0.2. When the sensor reports zero, the NPC simply walks
        // forward with slight weave.
        return (
            direction.normalized * forwardMultiplier +
            obstacleDirection.normalized * obstacleAvoidanceMultiplier +
            noiseDirection.normalized * noiseMultiplier
            ).normalized;
    }
}
