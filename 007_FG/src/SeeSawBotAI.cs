/*
 * Steers a bot across a level with a NavMeshAgent that only plans and never moves the transform
 * itself. On each physics step the bot samples which navmesh area it stands on, picks a waypoint
 * for that area, and re-paths when needed. It then turns the agent's next position or desired
 * velocity into a movement direction for the base controller. Init must run first, because it
 * assigns the agent, waypoints and area masks; until then FixedUpdate returns on the null agent. A
 * look-ahead floor point, refreshed about 30 times a second, feeds the jump checks for steps and
 * drops.
 */
using FG.Common.AI;
using MIVAREX.Utility;
using System;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public class SeeSawBotAI : BotController
{
    /// <summary>
    /// The number of seconds of current speed projected ahead when placing the predicted floor
    /// point. At 10 units/s and 0.35 s, the point lands 3.5 units ahead.
    /// </summary>
    [SerializeField] private float _jumpLookAheadTimeSeconds = 0.35f;
    /// <summary>
    /// The minimum number of seconds between jumps; ConsiderJumping returns early until this time
    /// has passed since _lastJumpTime.
    /// </summary>
    [SerializeField] private float _jumpTimeout = 0.2f;
    private float _lastJumpTime = float.NegativeInfinity;
    /// <summary>
    /// Added to 0.15 to form the minimum look-ahead distance, so with the default radius a slow bot
    /// still probes 0.9 units ahead.
    /// </summary>
    [SerializeField] private float _collisionRadius = 0.75f;
    /// <summary>
    /// The step ray starts this far above the predicted point and stops _minStepHeight above it.
    /// Only obstacles between 0.3 and 1.9 units tall are hit, and of those only ones up to
    /// _maxStepHeight trigger a jump.
    /// </summary>
    [SerializeField] private float _headHeight = 1.9f;
    [SerializeField] private float _maxStepHeight = 1.2f;
    [SerializeField] private float _minStepHeight = 0.3f;
    private Vector3 _predictedFloorPosition;

    [Header("Debug Rendering")]
    [SerializeField] private bool _drawFutureFloorPosition = false;
    [SerializeField] private bool _drawTarget = false;
    [SerializeField] private bool _drawNavMeshAgent = false;
    
    /// <summary>
    /// The current waypoint. SetNewPath plans towards it, and the area branches compare it with the
    /// cached waypoint positions to decide whether to re-path.
    /// </summary>
    [ReadOnly, SerializeField] private Vector3 _target;
    private NavMeshAgent _agent;
    private Rigidbody _rigidbody;

    // https://docs.unity3d.com/ScriptReference/AI.NavMeshHit-mask.html
    // For some reason, the masks value are represented by the hexadecimal translation of the bitmask.
    int _walkableMask;
    int _jumpMask;

    // Walled exclusive
    int _finalMask;
    int _finalRampMask;
    int _finalJumpMask;

    private NavMeshHit _hit;
    private NavMeshPath _path;

    /// <summary>
    /// The interval for FindForwardFloorPoint, about 0.033 s.
    /// </summary>
    private const float ForwardProjectionPeriod = 1f / 30f;
    private float _lastForwardMeasurementTaken = float.NegativeInfinity;

    private float _jumpTimer;

    /// <summary>
    /// A random x offset of up to 22.5 units either way, added only to the first waypoint so that
    /// bots spread out along that axis.
    /// </summary>
    private Vector3 _goalRandomisation;

    private Vector3 _firstWayPointPos;
    private Vector3 _secondWayPointAPos;
    private Vector3 _secondWayPointBPos;
    private Vector3 _crownJumpPointLeftPos;
    private Vector3 _crownJumpPointRightPos;
    private Vector3 _crownPos;
    /// <summary>
    /// Bots with x less than or equal to this crown x take the A/left waypoints; all others take
    /// the B/right ones.
    /// </summary>
    private float _levelXMidpoint;

    /// <summary>
    /// A random delay of up to 0.3 s that FixedUpdate counts down before the bot acts.
    /// </summary>
    private float _initialReactionTime;
    public void Init(NavMeshAgent agent)
    {
        // Level Setup
        _goalRandomisation = new Vector3(Random.Range(-22.5f, 22.5f), 0, 0);

        // FindGameObjectWithTag returns null when no object carries the tag, so the level must
        // contain every tagged object read here or Init stops at that line.
        _firstWayPointPos = GameObject.FindGameObjectWithTag("FirstWaypoint").transform.position + _goalRandomisation;
        _secondWayPointAPos = GameObject.FindGameObjectWithTag("SecondWaypointA").transform.position;
        _secondWayPointBPos = GameObject.FindGameObjectWithTag("SecondWaypointB").transform.position;
        _crownPos = GameObject.FindGameObjectWithTag("Crown").transform.position;
        _levelXMidpoint = _crownPos.x;

        _initialReactionTime = Random.Range(0.0f, 0.3f);

        _characterController = GetComponent<FallGuysCharacterController>();
        _agent = agent;


        // The agent only simulates. The character's physics moves the transform, FixedUpdate reads
        // nextPosition as a lead to follow, and SetNewPath warps the agent back onto the bot.
        this._agent.updatePosition = false;
        this._agent.updateRotation = false;
        this._agent.autoTraverseOffMeshLink = true;
        // Automatic repathing is off because FixedUpdate decides when to call SetNewPath.
        this._agent.autoRepath = false;
        this._agent.autoBraking = false;
        this._agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;

        this._agent.angularSpeed = 360f;
        this._agent.speed = 10;
        this._agent.acceleration = 250;

        this._target = _firstWayPointPos;

        this._path = new NavMeshPath();
        // Plans the first path towards the first waypoint from the spawn position. This must come
        // after _path is created and _target is set, because SetNewPath reads both.
        SetNewPath(this.transform.position, "nowhere");


        this._rigidbody = GetComponent<Rigidbody>();

        // Area indices become single-bit masks so they can be compared with NavMeshHit.mask. For
        // example, area index 3 gives 1 << 3 = 8.
        _walkableMask = 1 << NavMesh.GetAreaFromName("Walkable");
        _jumpMask = 1 << NavMesh.GetAreaFromName("Jump");

        _finalMask = 1 << NavMesh.GetAreaFromName("FM-Final");
        _finalRampMask = 1 << NavMesh.GetAreaFromName("FM-FinalRamp");
        _finalJumpMask = 1 << NavMesh.GetAreaFromName("FM-FinalJump");
    }

    private void FixedUpdate()
    {
        if (this._agent == null)
            return;

        if (!GameState.IsGamePlaying)
        {
            // Before play, the agent is kept pinned to the bot so that planning starts from the
            // bot's real position.
            this._agent.Warp(this.transform.position);
            return;
        }

        if (!_characterController.MotorAgent.IsActive)
            return;

        if (_initialReactionTime > 0)
        {
            // The delay counts down in fixed steps. With 0.25 s at a 0.02 s step, the value is
            // still 0.01 after twelve steps, goes below zero on the thirteenth, and the bot first
            // acts on roughly the fourteenth.
            _initialReactionTime -= Time.fixedDeltaTime;
            return;
        }

        if (this._rigidbody.isKinematic || !this._agent.isActiveAndEnabled)
            return;

        if (_characterController.IsStunned)
            return;

        bool canMove = this._characterController.CanMove;

        // Refreshes _predictedFloorPosition at most once per ForwardProjectionPeriod, before
        // ConsiderJumping reads it below.
        CallIfOverdue(FindForwardFloorPoint, ForwardProjectionPeriod, ref _lastForwardMeasurementTaken);

        // Samples the nearest navmesh point at any distance. Each branch compares the hit mask for
        // exact equality with one area bit, and a point in any other area leaves the target and
        // path unchanged.
        if (NavMesh.SamplePosition(this.transform.position, out this._hit, float.PositiveInfinity, NavMesh.AllAreas))
        {
            if (this._hit.mask == _jumpMask)
            {
                // On the jump area, the bot re-paths on every step towards the second waypoint on
                // its side, with no stuck or target check.
                _target = transform.position.x <= _levelXMidpoint ? _secondWayPointAPos : _secondWayPointBPos;
                SetNewPath(this._hit.position, transform.position.x <= _levelXMidpoint ? "secondWayPointA" : "secondWayPointB");
            }
            else if (this._hit.mask == _finalMask)
            {
                bool targetsNotMatching = _target != _secondWayPointAPos && _target != _secondWayPointBPos;
                // Counts as stuck when the agent's simulated position is more than 3 units from
                // the bot.
                bool agentStuck = Vector3.Distance(_agent.nextPosition, transform.position) > 3;
                
                if ((targetsNotMatching || agentStuck) && canMove)
                {
                    _target = transform.position.x <= _levelXMidpoint ? _secondWayPointAPos : _secondWayPointBPos;
                    SetNewPath(this._hit.position, transform.position.x <= _levelXMidpoint ? "secondWayPointA" : "secondWayPointB");
                }
            }
            else if (this._hit.mask == _finalRampMask)
            {
                // Once the bot is within 2 units of a crown jump point, the target switches to the
                // crown itself.
                if ((_target == _crownJumpPointLeftPos || _target == _crownJumpPointRightPos) && Vector3.Distance(_target, transform.position) <= 2)
                {
                    _target = _crownPos;
                    SetNewPath(this._hit.position, "crownPos");
                }
                else
                {
                    bool targetsNotMatching = _target != _crownJumpPointLeftPos && _target != _crownJumpPointRightPos;
                    bool agentStuck = Vector3.Distance(_agent.nextPosition, transform.position) > 3;
                    bool targetIsTooClose = Vector3.Distance(_target, transform.position) <= 2;

                    // Re-paths only when the target is not already a crown jump point and either
                    // the agent has drifted or the current target is within 2 units.
                    if ((targetsNotMatching && (agentStuck || targetIsTooClose)) && canMove)
                    {
                        _target = transform.position.x <= _levelXMidpoint ? _crownJumpPointLeftPos : _crownJumpPointRightPos;
                        SetNewPath(this._hit.position, transform.position.x <= _levelXMidpoint ? "crownJumpPointLeft" : "crownJumpPointRight");
                    }
                }
            }
            else if (this._hit.mask == _finalJumpMask)
            {
                bool targetsNotMatching = _target != _crownJumpPointLeftPos && _target != _crownJumpPointRightPos;
                bool agentStuck = Vector3.Distance(_agent.nextPosition, transform.position) > 3;
                bool targetIsTooClose = Vector3.Distance(_target, transform.position) <= 2;

                if ((targetsNotMatching && (agentStuck || targetIsTooClose)) && canMove)
                {
                    _target = transform.position.x <= _levelXMidpoint ? _crownJumpPointLeftPos : _crownJumpPointRightPos;
                    SetNewPath(this._hit.position, transform.position.x <= _levelXMidpoint ? "crownJumpPointLeft" : "crownJumpPointRight");
                }
            }
            else if (this._hit.mask == _walkableMask)
            {
                // On plain walkable ground, the target is reset to the first waypoint whenever it
                // differs from it or the agent has drifted.
                bool targetsNotMatching = _target != _firstWayPointPos;
                bool agentStuck = Vector3.Distance(_agent.nextPosition, transform.position) > 3;

                if ((targetsNotMatching || agentStuck) && canMove)
                {
                    _target = _firstWayPointPos;
                    SetNewPath(this._hit.position, "firstWayPointPos");
                }
            }
        }

        // The jump and grab checks run on every step, whichever area branch was taken.
        ConsiderJumping();

        TryGrab(false);

        // True when the agent's simulated position is closer to the target than the bot is,
        // meaning the agent is leading along the path.
        if (Vector3.Distance(_agent.nextPosition, _target) < Vector3.Distance(transform.position, _target))
        {
            float distanceFromAgentNextPosition = Vector3.Distance(this.transform.position, _agent.nextPosition);
            // The factor falls linearly from 1 at zero separation to 0 at 3 units. For example,
            // 1.5 units apart gives 0.5, which halves the speed handed to the agent so it does not
            // run further ahead.
            float distanceFactor = Mathf.Clamp01(1 - distanceFromAgentNextPosition / 3f);

            // get the agent speed depending upon the magnitude of the rigidbody XZ velocity
            // this will adapt the speed of the agent depending on obstacles on the map
            float xzVelocity = _characterController.XZVelocityMagnitude * 1.25f * distanceFactor;
            // A zero result, from a bot at rest or 3 or more units behind, keeps the previous
            // speed instead of stopping the agent. The acceleration below follows the same rule.
            if (xzVelocity != 0)
            {
                _agent.speed = xzVelocity;
            }

            float xzRBVelocity = _characterController.RigidBody.velocity.magnitude * 1.25f * distanceFactor;
            if (xzRBVelocity != 0)
            {
                _agent.acceleration = xzRBVelocity;
            }

            if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0)
            {
                // When more than 1 unit behind the agent, the bot heads straight for the agent's
                // position; when closer, it follows the path's own steering.
                if (distanceFromAgentNextPosition > 1f)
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
                // With no pending-free path or no desired velocity, the bot moves straight at the
                // target.
                TryMove((_target - this.transform.position).normalized);
            }
        }
        else
        {
            // When the agent is not ahead, speed and acceleration are reset to fixed values
            // instead of the velocity-scaled ones.
            _agent.speed = 9;
            _agent.acceleration = 250;

            if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0)
            {
                TryMove(_agent.desiredVelocity.normalized);
            }
            else
                TryMove((_target - this.transform.position).normalized);
        }

    }

    private void CallIfOverdue(Action methodToCall, float callingPeriodSeconds, ref float lastCallTime)
    {
        // Fires when at least callingPeriodSeconds of Time.time have passed since the recorded
        // time, then records the current time. The initial negative infinity makes the first check
        // fire.
        if (Time.time >= _lastForwardMeasurementTaken + callingPeriodSeconds)
        {
            methodToCall();
            lastCallTime = Time.time;
        }
    }

    private void SetNewPath(Vector3 position, string what)
    {
        // Plans from the given navmesh point to _target within the agent's area mask. A complete
        // path warps the agent there and starts it moving. A partial or invalid path switches the
        // target to the crown and stops the agent, and that new target is only planned on a later
        // step.
        NavMesh.CalculatePath(position, _target, _agent.areaMask, this._path);
        if (this._path.status == NavMeshPathStatus.PathComplete)
        {
            _agent.Warp(position);
            this._agent.SetPath(this._path);
            this._agent.isStopped = false;
        }
        else
        {
            this._target = _crownPos;
            this._agent.isStopped = true;
        }
    }

    private void ConsiderJumping()
    {
        // There are two jump triggers, both gated by CanJump and the timeout: a climbable step
        // ahead, or a drop ahead while moving fast.
        if (!_characterController.CanJump)
            return;

        if (Time.time <= _lastJumpTime + _jumpTimeout)
            return;

        Vector3 xzVelocity = _rigidbody.velocity;

        DebugExtensions.DrawArrow(_predictedFloorPosition + Vector3.up * _headHeight, Vector3.down * (_headHeight - _minStepHeight), Color.cyan, duration: 0.25f, arrowHeadLength: 20);

        int layerMask = ~(LayerMask.GetMask("Player") | LayerMask.GetMask("NotGrabbable"));

        // A hit at 0.8 units above the predicted floor gives a stepHeight of 0.8 and a jump; a hit
        // at 1.5 is too tall and falls through to the drop check.
        if (Physics.Raycast(_predictedFloorPosition + Vector3.up * _headHeight, Vector3.down, out RaycastHit hit, _headHeight - _minStepHeight, layerMask, QueryTriggerInteraction.Ignore))
        {
            float stepHeight = hit.point.y - _predictedFloorPosition.y;
            if (stepHeight <= _maxStepHeight)
            {
                LogDebug($"{this} jumping to attempt to climb a step");
                TryJump();
                _lastJumpTime = Time.time;
                return;
            }
        }

        // sqrMagnitude 16 means a speed above 4 units/s. The full rigidbody velocity is used,
        // vertical part included.
        if (xzVelocity.sqrMagnitude > 16f)
        {
            // A 10-unit downward ray from 1 unit above the predicted point. Either no hit, or a
            // floor more than 2 units below the bot, triggers a jump. For example, a bot at y = 5
            // jumps over floor at y = 2.5 but not over floor at y = 3.5.
            float rayCastResultYPos = Physics.Raycast(_predictedFloorPosition + Vector3.up, Vector3.down, out hit, 10, layerMask, QueryTriggerInteraction.Ignore) ? hit.point.y : float.NegativeInfinity;
            if (float.IsNegativeInfinity(rayCastResultYPos) || rayCastResultYPos < transform.position.y - 2)
            {
                TryJump();
                _lastJumpTime = Time.time;
            }
        }
    }

    private void FindForwardFloorPoint()
    {
        Vector3 floorNormal = FindFloorNormal();
        // Crossing the bot's right axis with the floor normal gives its facing direction tilted
        // onto the slope; on flat ground this is transform.forward.
        Vector3 moveDir = Vector3.Cross(transform.right, floorNormal);

        float currentMoveSpeed = _rigidbody.velocity.magnitude;
        Vector3 floorProjection = moveDir * currentMoveSpeed * _jumpLookAheadTimeSeconds;

        float minAheadDist = 0.15f + _collisionRadius;
        // Short projections are stretched to the minimum distance. A bot with zero speed keeps a
        // zero projection, because normalizing a zero vector gives zero, so the point then sits at
        // the bot.
        if (floorProjection.sqrMagnitude < (minAheadDist * minAheadDist))
        {
            floorProjection = floorProjection.normalized * minAheadDist;
        }

        Vector3 predictionPos = transform.position + floorProjection;
        _predictedFloorPosition = predictionPos;
    }

    private Vector3 FindFloorNormal()
    {
        // Casts 5 units down from 0.1 above the bot's position, on the Default layer only. With no
        // hit, it assumes flat ground facing up.
        int layerMask = LayerMask.GetMask("Default");

        Transform characterTransform = transform;
        Vector3 botPosition = characterTransform.position;
        if (Physics.Raycast(botPosition + Vector3.up * 0.1f, Vector3.down, out RaycastHit checkFloorHit, 5f, layerMask, QueryTriggerInteraction.Ignore))
        {
            return checkFloorHit.normal;
        }
        return Vector3.up;
    }

    private void OnDrawGizmos()
    {
        // Editor aids switched on by the debug flags: the predicted floor point, the current
        // target, and the agent's capsule with its line to the destination.
        if (_drawFutureFloorPosition)
        {
            Gizmos.color = new Color(0.6f, 0.4f, 1f);
            Gizmos.DrawLine(transform.position, _predictedFloorPosition);
            Gizmos.DrawSphere(_predictedFloorPosition, 0.25f);
        }

        if (_drawTarget)
        {
            Gizmos.color = new Color(0f, 1f, 0f, 1f);
            Gizmos.DrawLine(transform.position, _target);
            Gizmos.color = new Color(0f, 0f, 0f, 0.5f);
            Gizmos.DrawSphere(_target, 1f);
        }

        if (_drawNavMeshAgent)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(this._agent.nextPosition, this._agent.radius);
            Gizmos.DrawLine(this._agent.nextPosition, this._agent.nextPosition + Vector3.up * this._agent.height);
            Gizmos.DrawWireSphere(this._agent.nextPosition + Vector3.up * this._agent.height, this._agent.radius);
            Gizmos.DrawLine(this._agent.nextPosition, _agent.destination);
        }
    }

    public void VerifyNavmesh()
    {
        NavMeshHit result;
        // Throws when no navmesh edge can be found from the bot's position in any area, which lets
        // a caller detect a bot placed off the navmesh.
        bool found = NavMesh.FindClosestEdge(this.transform.position, out result, NavMesh.AllAreas);
        if (!found)
        {
            throw new Exception("Bot " + this.name + " could not find Navmesh near position");
        }
    }
}
