/*
 * Walks an NPC along a randomly chosen AIPath. On entry it picks a path and a start end, and aims
 * at a jittered point near the current waypoint. Each update advances the waypoint within
 * stopDistance, or flags the end, then blends the path, obstacle, player-avoid and noise
 * directions.
 */
using FG.Common.FSM;
using System;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

[Serializable]
public class NPCStateFollowPath : NPCState
{
    /// <summary>
    /// AIPath.availablePaths must hold at least one path before this state begins, since entry
    /// picks from it.
    /// </summary>
    AIPath _currentPath;

    int _waypointIndex;
    Vector3 _targetPoint;

    /// <summary>
    /// Read by subclasses to decide when to leave the state; cleared on both entry and exit.
    /// </summary>
    protected bool _reachedEndPath;
    bool _reversePath;

    [Space]
    public float stopDistance = 1f;
    public float targetRadius = 0.5f;

    [Range(0f, 1f)]
    public float obstacleAvoidanceAportation = 0.65f;
    [Range(0f, 1f)]
    public float followPathAportation = 0.5f;
    [Range(0f, 1f)]
    public float avoidAportation = 0.1f;
    [Range(0f, 1f)]
    public float noiseAportation = 0.2f;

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
        _noiseSeed = Random.value;
        _reachedEndPath = false;

        FindTargetPath();
        UpdateTargetPoint();
    }

    protected override void OnUpdateState()
    {

        // Advancing needs the NPC within stopDistance of the jittered target point, not of the
        // waypoint itself.
        if (Vector3.Distance(transform.position, _targetPoint) < stopDistance)
        {
            // A negative index from the path is treated as no further waypoint.
            _waypointIndex = _currentPath.GetNextWaypointIndex(_waypointIndex);

            if (_waypointIndex >= 0)
            {
                UpdateTargetPoint();
            }
            else
            {
                // Returning skips SetTargetDirection, so the NPC keeps its last direction until a
                // transition happens.
                _reachedEndPath = true;
                return;
            }
        }

        NPCAI.SetTargetDirection(GetTargetDirection());
    }

    protected override void OnEnd()
    {
        _reachedEndPath = false;
    }

    public override int TargetState()
    {
        return base.TargetState();
    }

    void FindTargetPath()
    {
        // Choose random path
        _currentPath = AIPath.availablePaths[Random.Range(0, AIPath.availablePaths.Count)];

        // Choose start point
        _reversePath = Vector3.SqrMagnitude(transform.position - _currentPath.end) < Vector3.SqrMagnitude(transform.position - _currentPath.start);

        // Index 0 is used both ways; the reverse flag is passed to the path when points are read.
        _waypointIndex = 0;
    }

    void UpdateTargetPoint()
    {
        Vector2 random = Random.insideUnitCircle;

        // Adds a random XZ offset of up to targetRadius, so NPCs sharing a path do not converge on
        // the same spot.
        _targetPoint = _currentPath.GetPoint(_waypointIndex, _reversePath) + (new Vector3(random.x, 0f, random.y)) * targetRadius;
    }

    Vector3 GetTargetDirection()
    {
        Vector3 followPathDirection = CalculateFollowPathDirection();

        Vector3 obstacleDirection = _obstacleAvoidanceSensor.targetDirection;
        Vector3 noiseDirection = transform.right * NoiseUtils.PerlinNoise1D(Time.time, noiseFrequency, _noiseSeed);
        Vector3 avoidDirection = _playerAvoidanceSensor.targetDirection;

        // Unlike the other states, nothing is normalized before weighting. The noise term is right
        // × raw Perlin value, so its size follows the noise output.
        return (
            followPathDirection * followPathAportation +
            obstacleDirection * obstacleAvoidanceAportation +
            avoidDirection * avoidAportation +
            noiseDirection * noiseAportation).normalized;
    }

    Vector3 CalculateFollowPathDirection()
    {
        var targetPointAdjusted = _targetPoint;
        if (_waypointIndex == 0)
        {
            var disToTarget = Vector3.Distance(transform.position, _targetPoint);
            // With stopDistance 1, blend is 0 within 1 unit, 0.5 at 3 units, and 1 from 5 units
            // on.
            var blend = Mathf.InverseLerp(stopDistance, 5f * stopDistance, disToTarget);

            // blend between target point and point 'after' it in the opposite direction of travel, so we do a U-turn
            var toTarget = (_targetPoint - transform.position).normalized;
            // At full blend the aim point shifts against the path direction and back toward the
            // NPC. This adjustment applies only to the first waypoint.
            targetPointAdjusted += Vector3.Lerp(Vector3.zero, -_currentPath.GetPathDirection(_waypointIndex, _reversePath) - toTarget, blend);
        }

        return (targetPointAdjusted - transform.position).normalized;
    }
}
