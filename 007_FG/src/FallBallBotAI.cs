/*
 * Drives a bot toward the object tagged "Ball" every physics step, using a NavMeshAgent only as a
 * route planner and pacing lead while the bot's own physics does the moving. Init must run first:
 * it configures the agent, and FixedUpdate does nothing while the agent is null. Each step then
 * refreshes a predicted floor point ahead of the bot on a timer, rebuilds the path to the ball's
 * current position, decides whether to jump from that floor point, and passes a direction to
 * TryMove. The agent's speed is retuned each step so its lead position stays close to the bot.
 */
using System;
using FG.Common.AI;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AI;


public class FallBallBotAI : BotController
{
    /// <summary>
    /// Point ahead of the bot on its current floor plane; FindForwardFloorPoint writes it and
    /// ConsiderJumping probes it for steps and drops.
    /// </summary>
    private Vector3 _predictedFloorPosition = default;

    /// <summary>
    /// The look-ahead distance is speed times this time, so at 10 m/s the probe point sits 3.5
    /// units ahead.
    /// </summary>
    [SerializeField]
    private float _jumpLookAheadTimeSeconds = 0.35f;

    [SerializeField]
    private float _jumpTimeout = 0.2f;
    /// <summary>
    /// Negative infinity lets the first jump pass the timeout check at once.
    /// </summary>
    private float _lastJumpTime = float.NegativeInfinity;

    /// <summary>
    /// Sets the shortest look-ahead, 0.15 + 0.75 = 0.9 units, so the step probe is never inside the
    /// bot.
    /// </summary>
    [SerializeField]
    private float _collisionRadius = 0.75f;

    /// <summary>
    /// The step ray starts this high above the predicted point and runs 1.9 - 0.3 = 1.6 down, so it
    /// only hits surfaces 0.3 to 1.9 above that point.
    /// </summary>
    [SerializeField]
    private float _headHeight = 1.9f;
    /// <summary>
    /// Of the surfaces the step ray hits, only those at most this high above the predicted point
    /// cause a jump.
    /// </summary>
    [SerializeField]
    private float _maxStepHeight = 1.2f;
    [SerializeField]
    private float _minStepHeight = 0.3f;

    /// <summary>
    /// About 0.033 s, so the forward floor point is refreshed at most about 30 times a second.
    /// </summary>
    const float ForwardProjectionPeriod = 0.2f / 6;
    private float _lastForwardMeasurementTaken = float.NegativeInfinity;

    [SerializeField, Header("Debug Rendering")]
    private bool _drawFutureFloorPosition = false;
    [SerializeField]
    private bool _drawTarget = false;
    [SerializeField]
    private bool _drawNavMeshAgent = false;

    [SerializeField, ReadOnly]
    private Vector3 _target;

    /// <summary>
    /// Supplied by Init; it plans paths but never moves the transform, so its nextPosition serves
    /// as a lead point.
    /// </summary>
    private NavMeshAgent _agent;
    private Rigidbody _rigidbody;

    /// <summary>
    /// Area bit masks built from navmesh area names in Init.
    /// </summary>
    private int _walkableMask; // areas on navmesh
    private int _jumpMask; // areas on navmesh
    private int _finalMask; // areas on navmesh
    private int _finalRampMask; // areas on navmesh
    private int _finalJumpMask; // areas on navmesh

    private float _jumpTimer;

    private Vector3 _goalRandomisation; 
    private NavMeshHit _hit;
    private NavMeshPath _path;
    private Vector3 _firstWayPointPos;
    private Vector3 _secondWayPointAPos;
    private Vector3 _secondWayPointBPos;
    private Vector3 _crownJumpPointLeftPos;
    private Vector3 _crownJumpPointRightPos;
    private Vector3 _crownPos;
    private float _levelXMidpoint;
    /// <summary>
    /// Random 0 to 0.3 s delay, counted down in FixedUpdate before the bot first acts.
    /// </summary>
    private float _initialReactionTime;

    /// <summary>
    /// _agent, _target and _path must all be set before SetNewPath, which reads the agent's area
    /// mask and the target and fills the path; an object tagged "Ball" must exist or
    /// FindGameObjectWithTag returns null and the position read throws.
    /// </summary>
    public void Init(NavMeshAgent agent)
    {   
        _goalRandomisation = new Vector3(0, 0, 0);
        _firstWayPointPos = GameObject.FindGameObjectWithTag("Ball").transform.position + _goalRandomisation;
        _crownPos = GameObject.FindGameObjectWithTag("Ball").transform.position;
        _levelXMidpoint = _crownPos.x;
        _initialReactionTime = UnityEngine.Random.Range(0f, 0.3f);
        _characterController = GetComponent<FallGuysCharacterController>();
        _agent = agent;
        // With position and rotation updates off, the agent simulates nextPosition on its own
        // while the rigidbody moves the bot.
        _agent.updatePosition = false;
        _agent.updateRotation = false;
        _agent.autoTraverseOffMeshLink = true;
        // Automatic repathing is off because FixedUpdate rebuilds the path itself every step.
        _agent.autoRepath = false;
        _agent.autoBraking = false;
        _agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        _agent.angularSpeed = 360;
        _agent.speed = 10f;
        _agent.acceleration = 250;

        _target = _firstWayPointPos;
        _path = new NavMeshPath();

        SetNewPath(this.transform.position, "nowhere");

        _rigidbody = GetComponent<Rigidbody>();
        _walkableMask = 1 << NavMesh.GetAreaFromName("Walkable");
        _jumpMask = 1 << NavMesh.GetAreaFromName("Jump");

        _finalMask = 1 << NavMesh.GetAreaFromName("FM-Final");
        _finalRampMask = 1 << NavMesh.GetAreaFromName("FM-FinalRamp");
        _finalJumpMask = 1 << NavMesh.GetAreaFromName("FM-FinalJump");

    }

    private void FixedUpdate()
    {
        if (_agent == null)
        {
            return;
        }

        // While play is paused the agent is kept on the bot so its simulated position does not
        // drift away.
        if (!GameState.IsGamePlaying)
        {
            _agent.Warp(transform.position);
            return;
        }

        if (!_characterController.MotorAgent.IsActive)
        {
            return;
        }

        if (_initialReactionTime > 0)
        {
            _initialReactionTime -= Time.fixedDeltaTime; 
            return;
        }

        if (_rigidbody.isKinematic || !_agent.isActiveAndEnabled) return;

        if (_characterController.IsStunned)
        {
            return;
        }

        bool dead = _characterController.CanMove;

        // The interval check passes the period and the timestamp; the helper updates the timestamp
        // when it runs.
        CallIfOverdue(FindForwardFloorPoint, ForwardProjectionPeriod, ref _lastForwardMeasurementTaken);
        // The ball moves, so the target and path are rebuilt every physics step from the bot's
        // current position.
        _firstWayPointPos = GameObject.FindGameObjectWithTag("Ball").transform.position + _goalRandomisation;
        _target = _firstWayPointPos;
        
        SetNewPath(this.transform.position, "firstWayPointPos");
        ConsiderJumping();
        TryGrab(false);

        // Taken when the agent's lead point is nearer the target than the bot, meaning the agent
        // has pulled ahead.
        if (Vector3.Distance(_agent.nextPosition, _target) < Vector3.Distance(transform.position, _target)) // So the bots don't run to it to be slower on the way back
        {
            float distanceToAgent = Vector3.Distance(transform.position, _agent.nextPosition);

            // Falls linearly from 1 at the bot to 0 at 3 units away; at 1.5 units it is 0.5, so an
            // agent running ahead is slowed.
            float closeToAgentNextPosFactor = Mathf.Clamp01(1 - (distanceToAgent / 3f));

            // Agent speed follows the bot's horizontal speed scaled by 1.25 and the factor; XZ
            // speed 8 with factor 0.5 gives 5. A zero result is skipped and the previous speed
            // stays.
            float newSpeed = _characterController.XZVelocityMagnitude * 1.25f * closeToAgentNextPosFactor;
            if (newSpeed != 0)
            {
                _agent.speed = newSpeed;
            }

            float newForceVelocity = _characterController.RigidBody.velocity.magnitude * 1.25f * closeToAgentNextPosFactor;
            if (newForceVelocity != 0)
            {
                _agent.acceleration = newForceVelocity;
            }

            if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0)
            {
                // Beyond one unit the bot steers at the lead point itself to catch up; closer in
                // it copies the agent's desired heading.
                if (distanceToAgent > 1) // This should adapt as we reduce navmesh agent speed
                {
                    TryMove((_agent.nextPosition - transform.position).normalized);
                }
                else
                {
                    TryMove(_agent.desiredVelocity.normalized);
                }
            }
            else
            {
                // Helper, we failed to calculate a path so just approximate where we want to go
                TryMove((_target - transform.position).normalized);
            }
        }
        else
        {
            // When the agent is level with or behind the bot, fixed values restore its pace so it
            // can regain the lead.
            _agent.speed = 9f;
            _agent.acceleration = 250;
            if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0)
            {
                TryMove(_agent.desiredVelocity.normalized);
            }
            else
            {
                // Helper, we failed to calculate a path so just approximate where we want to go
                TryMove((_target - transform.position).normalized);
            }

        }
    }

    /// <summary>
    /// Runs the action when Time.time has reached the forward-measurement timestamp plus the
    /// period, then stamps lastCallTime with the current time.
    /// </summary>
    private void CallIfOverdue(Action methodToCall, float callingPeriodSeconds, ref float lastCallTime)
    {
        if (Time.time >= _lastForwardMeasurementTaken + callingPeriodSeconds)
        {
            methodToCall.Invoke();
            lastCallTime = Time.time;
        }
    }

    /// <summary>
    /// Plans from position to _target within the agent's areas; on a complete path the agent is
    /// warped to position so the route starts at the bot, otherwise the target falls back to the
    /// ball position and FixedUpdate steers straight at it.
    /// </summary>
    private void SetNewPath(Vector3 position, String what)
    {
        Debug.Log("SetNewPath " + gameObject.name, gameObject);
        NavMesh.CalculatePath(position, _target, _agent.areaMask, _path);

        if (_path.status == NavMeshPathStatus.PathComplete)
        {
            _agent.Warp(position);
            _agent.SetPath(_path);
            _agent.isStopped = false;
        }
        else
        {
            Debug.LogWarning($"Bot {name} couldn't find path to {_target} ({what}), navigating DIRECTLY to crown", this);
            _target = GameObject.FindGameObjectWithTag("Ball").transform.position + _goalRandomisation;
        }
    }

    /// <summary>
    /// Two independent triggers, both gated by CanJump and the timeout: a climbable step at the
    /// predicted point, or a missing or much lower floor there while moving fast.
    /// </summary>
    private void ConsiderJumping()
    {
        if (!_characterController.CanJump) return;
        if (Time.time <= _lastJumpTime + _jumpTimeout) return;

        Vector3 currVelocity = _rigidbody.velocity;

        DebugExtensions.DrawArrow(_predictedFloorPosition + Vector3.up * _headHeight, Vector3.down * (_headHeight - _minStepHeight), Color.cyan);
        // Rays ignore the Player and NotGrabbable layers so other bots do not count as floor.
        int mask = ~(LayerMask.GetMask("Player") | LayerMask.GetMask("NotGrabbable"));
        if (Physics.Raycast(_predictedFloorPosition + Vector3.up * _headHeight, Vector3.down, out RaycastHit hit, _headHeight - _minStepHeight, mask, QueryTriggerInteraction.Ignore))
        {
            float heightOffset = hit.point.y - _predictedFloorPosition.y;
            if (heightOffset <= _maxStepHeight)
            {
                LogDebug($"{this} jumping to attempt to climb a step");
                TryJump();
                _lastJumpTime = Time.time;
                return;
            }
        }

        // Squared speed above 16 means faster than 4 units per second.
        bool forwardsSpeedIsSignificant = currVelocity.sqrMagnitude > 16f;
        if (forwardsSpeedIsSignificant)
        {
            float floorDistance = Physics.Raycast(_predictedFloorPosition + Vector3.up * 1, Vector3.down, out RaycastHit floorHit, 10, mask, QueryTriggerInteraction.Ignore) ? floorHit.point.y : float.NegativeInfinity;
            // Jumps when the ray from 1 unit above the predicted point finds nothing within 10
            // units, or finds floor more than 2 units below the bot.
            if (float.IsNegativeInfinity(floorDistance) || floorDistance < transform.position.y - 2)
            {
                TryJump();
                _lastJumpTime = Time.time;
            }
        }
    }

    private void FindForwardFloorPoint()
    {
        Vector3 floorNormal = FindFloorNormal();

        // Crossing right with the floor normal gives forward along the slope; on flat ground with
        // normal up this is the bot's forward axis.
        Vector3 floorRelativeForward = Vector3.Cross(transform.right, floorNormal);

        float velocityMagnitude = _rigidbody.velocity.magnitude;

        Vector3 forwardDisplacement = floorRelativeForward * (velocityMagnitude * _jumpLookAheadTimeSeconds);

        float maxForwardDisplacement = 0.15f + _collisionRadius;
        // Short displacements are stretched to the minimum length, but at zero velocity the
        // normalized zero vector stays zero, so the prediction equals the bot's position.
        if (forwardDisplacement.sqrMagnitude < maxForwardDisplacement * maxForwardDisplacement)
        {
            forwardDisplacement = forwardDisplacement.normalized * maxForwardDisplacement;
        }

        Vector3 predictedPositionOnCurrentFloor = transform.position + forwardDisplacement;
        _predictedFloorPosition = predictedPositionOnCurrentFloor;
    }

    /// <summary>
    /// Casts 5 units down from just above the bot on the Default layer, returning world up when
    /// nothing is hit.
    /// </summary>
    private Vector3 FindFloorNormal()
    {
        int mask = LayerMask.GetMask("Default");
        Transform t = transform;
        Vector3 pos = t.position;
        if (Physics.Raycast(pos + Vector3.up * 0.1f, Vector3.down, out RaycastHit sphereCast, 5, mask, QueryTriggerInteraction.Ignore))
        {
            return sphereCast.normal;
        }
        else
        {
            return Vector3.up;
        }
    }

    void OnDrawGizmos()
    {
        if (_drawFutureFloorPosition)
        {
            Gizmos.color = new Color(0.6f, 0.4f, 1f);
            Gizmos.DrawLine(transform.position, _predictedFloorPosition);
            Gizmos.DrawSphere(_predictedFloorPosition, 0.25f);
        }

        if (_drawTarget)
        {
            Gizmos.color = new Color(0, 1, 0, 1);
            Gizmos.DrawLine(transform.position, _target);
            Gizmos.color = new Color(0, 0, 0, 0.5f);
            Gizmos.DrawSphere(_target, 1f);
        }

        if (_drawNavMeshAgent)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(_agent.nextPosition, _agent.radius);
            Gizmos.DrawLine(_agent.nextPosition, _agent.nextPosition + Vector3.up * _agent.height);
            Gizmos.DrawWireSphere(_agent.nextPosition + Vector3.up * _agent.height, _agent.radius);
            Gizmos.DrawLine(_agent.nextPosition, _agent.destination);
        }
    }

    /// <summary>
    /// Throws when no navmesh edge in any area can be found from the bot's position.
    /// </summary>
    public void VerifyNavmesh()
    {
        bool valid = NavMesh.FindClosestEdge(transform.position, out var hit, NavMesh.AllAreas);
        if (!valid)
        {
            throw new Exception("Bot " + name + " could not find Navmesh near position");
        }
    }
}
