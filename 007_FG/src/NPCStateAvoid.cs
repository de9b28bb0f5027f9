/*
 * Steers an NPC away from detected players. Each update blends current forward, the player-avoid
 * direction, the obstacle-avoid direction and sideways Perlin noise into one flat direction.
 */
using FG.Common.FSM;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class NPCStateAvoid : NPCState
{
    [Range(0f, 1f)]
    public float obstacleAvoidanceMultiplier = 1;
    [Range(0f, 1f)]
    public float forwardMultiplier = 0.6f;
    [Range(0f, 1f)]
    public float avoidMultiplier = 1;
    [Range(0f, 1f)]
    public float noiseMultiplier = 0.2f;

    [Header("Noise")]
    public float noiseFrequency = 2.5f;

    float _noiseSeed;

    protected DiscreteRaycastingAvoidanceSensor _obstacleAvoidanceSensor;
    protected SphereCastAvoidanceSensor _playerAvoidanceSensor;

    public void Setup(NPCAI NPCAI, DiscreteRaycastingAvoidanceSensor obstacleAvoidanceSensor, SphereCastAvoidanceSensor playerAvoidanceSensor)
    {
        Setup(NPCAI);
        _obstacleAvoidanceSensor = obstacleAvoidanceSensor;
        _playerAvoidanceSensor = playerAvoidanceSensor;
    }

    protected override void OnBegin()
    {
        // A new seed on each entry gives the noise a different phase every time the state is
        // entered.
        _noiseSeed = Random.value;
        // On entry the NPC is turned to face the blended direction at once, not only given it as
        // movement input.
        NPCAI.SetRotationToTargetDirection(GetTargetDirection());
    }

    protected override void OnUpdateState()
    {
        NPCAI.SetTargetDirection(GetTargetDirection());
    }

    public override int TargetState()
    {
        return base.TargetState();
    }

    Vector3 GetTargetDirection()
    {
        Vector3 direction = transform.forward;
        // Flattening keeps pitch out of the forward term.
        direction.y = 0f;
        
        Vector3 avoidDirection = _playerAvoidanceSensor.targetDirection;
        Vector3 obstacleDirection = _obstacleAvoidanceSensor.targetDirection;
        Vector3 noiseDirection = transform.right * NoiseUtils.PerlinNoise1D(Time.time, noiseFrequency, _noiseSeed);

        // Forward, avoid and noise are normalized before weighting, but the obstacle vector keeps
        // its own length, so a stronger sensor output pulls harder. With defaults (0.6, 1, 1, 0.2)
        // and no obstacle, the result is mostly the avoid direction, tilted toward forward. A zero
        // sensor vector normalizes to zero and drops out.
        return (
            direction.normalized * forwardMultiplier +
            avoidDirection.normalized * avoidMultiplier + 
            obstacleDirection *  obstacleAvoidanceMultiplier +
            noiseDirection.normalized * noiseMultiplier
            ).normalized;
    }
}
