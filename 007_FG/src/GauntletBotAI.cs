/*
 * Drives a bot along a navmesh toward a first waypoint and, when no complete path exists, straight
 * at the crown, while choosing jump, climb or dive actions. Init sets up a NavMeshAgent that only
 * plans and never moves the transform. Each FixedUpdate reads the agent's nextPosition and
 * desiredVelocity and hands a direction to TryMove, and the character controller moves the body.
 * Each tick also samples the navmesh area under the bot to pick an action, and replans from the
 * body when the planner drifts too far ahead. A floor point projected ahead of the body is
 * refreshed at most 30 times a second for ConsiderJumping's casts and the gizmos.
 */
using System;
using UnityEngine;
using MIVAREX.Utility;
using UnityEngine.AI;
using FG.Common.AI;

public class GauntletBotAI : BotController
{
    /// <summary>
    /// Time after which TryJumpDiveOverJump may make its next attempt; Infinity means no attempt
    /// has been scheduled yet.
    /// </summary>
    private float _nextJumpTimestamp = Mathf.Infinity;
    private float _startMovingTimestamp = Mathf.Infinity;
    // Jumping
    [SerializeField] private float _jumpLookAheadTimeSeconds = 0.35f;
    /// <summary>
    /// Seconds after a jump during which ConsiderJumping does nothing, checked against
    /// _lastJumpTime.
    /// </summary>
    [SerializeField] private float _jumpTimeout = 0.2f;
    private float _lastJumpTime = Mathf.NegativeInfinity;

    /// <summary>
    /// Added to a 0.15 m margin to give the shortest look-ahead in FindForwardFloorPoint, 0.9 m
    /// with these defaults.
    /// </summary>
    [SerializeField] private float _collisionRadius = 0.75f;

    /// <summary>
    /// ConsiderJumping casts down from this height over _headHeight minus _minStepHeight, so with
    /// defaults it only hits surfaces 0.3 m to 1.9 m above the predicted point, and only those up
    /// to _maxStepHeight cause a jump.
    /// </summary>
    [SerializeField] private float _headHeight = 1.9f;
    [SerializeField] private float _maxStepHeight = 1.2f;
    [SerializeField] private float _minStepHeight = 0.3f;

    [Header("Debug Rendering")]
    [SerializeField] private bool _drawFutureFloorPosition = false;
    [SerializeField] private bool _drawTarget = false;
    [SerializeField] private bool _drawNavMeshAgent = false;

    /// <summary>
    /// Lead of the planner over the body at which the walkable-area replan starts, and at which
    /// FixedUpdate's speed scale reaches zero.
    /// </summary>
    private const float ThresholdToNextWaypoint = 3.0f;

    private const float ThresholdToTarget = 2.0f;

    private Vector3 _predictedFloorPosition = new Vector3();

    /// <summary>
    /// Minimum gap between floor projections, giving at most 30 per second.
    /// </summary>
    private const float ForwardProjectionPeriod = 1.0f / 30.0f;
    /// <summary>
    /// Bounds of the random delay between jump-or-dive attempts; the equal defaults make it a fixed
    /// 0.1 s.
    /// </summary>
    [SerializeField] private float _minTimePerJumpDiveAttempt = 0.1f;
    [SerializeField] private float _maxTimePerJumpDiveAttempt = 0.1f;
    private float _lastForwardMeasurementTaken = Mathf.NegativeInfinity;

    [ReadOnlyAttribute]
    [SerializeField] private Vector3 _target = Vector3.zero;

    /// <summary>
    /// Planning-only agent whose nextPosition runs on its own and is brought back to the body only
    /// by Warp.
    /// </summary>
    private NavMeshAgent _agent = null;
    private Rigidbody _rigidbody;

    int walkableMask = 0;
    int jumpMask = 0;
    int diveMask = 0;
    int climbMask = 0;
    int groundMask;
    int playerMask;
    int notGrabbableMask;

    private float _jumpTimer = 0;

    private NavMeshHit _hit = new NavMeshHit();
    private NavMeshPath _path = null;

	private Vector3 _firstWayPointPos;
	private Vector3 _secondWayPointAPos;
	private Vector3 _secondWayPointBPos;
	private Vector3 _crownJumpPointLeftPos;
	private Vector3 _crownJumpPointRightPos;
	private Vector3 _crownPos;

	private float _levelXMidpoint;

	private float _initialReactionTime = 0.0f;

	private RaycastHit _castHit;

    public void Init(NavMeshAgent agent)
    {
		// Both lookups end in an exception if no object has the tag.
		_firstWayPointPos = GameObject.FindGameObjectWithTag("FirstWaypoint").transform.position;
		_crownPos = GameObject.FindGameObjectWithTag("Crown").transform.position;
		_levelXMidpoint = _crownPos.x;
		// Random 0 to 0.3 s delay that FixedUpdate counts down before the bot acts, staggering
		// when bots start.
		_initialReactionTime = UnityEngine.Random.Range(0.0f, 0.3f);

		_characterController = GetComponent<FallGuysCharacterController>();
        _agent = agent;
        // With these off, the agent's nextPosition and desiredVelocity are only read by
        // FixedUpdate and turned into TryMove directions.
        _agent.updatePosition = false;
        _agent.updateRotation = false;
        _agent.autoTraverseOffMeshLink = true;
        // No automatic repathing or braking, so paths change only through SetNewPath.
        _agent.autoRepath = false;
        _agent.autoBraking = false;
        _agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        _agent.angularSpeed = 360.0f;
        _agent.speed = 10.0f;
        _agent.acceleration = 250.0f;
        // SetNewPath reads _target and _path, so both must be set before the first plan from the
        // body's position.
        _target = _firstWayPointPos;
        _path = new NavMeshPath();
        SetNewPath(CachedTransform.position, "nowhere");

        _rigidbody = GetComponent<Rigidbody>();

        // Each area mask is 1 shifted by the area index, matching the single-area NavMeshHit.mask
        // tested in FixedUpdate; GetAreaFromName gives -1 for an unknown name, which C# shifts to
        // 1<<31.
        walkableMask = 1<<NavMesh.GetAreaFromName("Walkable");
        jumpMask = 1<<NavMesh.GetAreaFromName("Jump");
        diveMask = 1<<NavMesh.GetAreaFromName("Dive");
        climbMask = 1<<NavMesh.GetAreaFromName("Climb");

        // Physics layer masks, separate from the area masks: Default for the floor normal ray,
        // Player and NotGrabbable excluded from the jump casts.
        groundMask = LayerMask.GetMask("Default");
        playerMask = LayerMask.GetMask("Player");
        notGrabbableMask = LayerMask.GetMask("NotGrabbable");
    }

    /// <summary>
    /// Order per tick: guards, reaction delay, floor projection, area actions, grab, then steering.
    /// </summary>
    private void FixedUpdate()
    {
        if (_agent == null)
        {
            return;
        }

        if (!GameState.IsGamePlaying)
        {
            // Keeps the agent's simulated position on the body while play is stopped, so it does
            // not lead from a stale spot later.
            _agent.Warp(CachedTransform.position);
            return;
        }

		if (!_characterController.MotorAgent.enabled) {
			return; // motor is disabled, movement will fail
		}

		// Nothing else runs until the delay is spent; a 0.2 s delay at a 0.02 s fixed step lasts
		// ten ticks.
		if (_initialReactionTime > 0.0f) {
			_initialReactionTime -= Time.fixedDeltaTime;
		} else {
			if (_rigidbody.isKinematic || !_agent.isActiveAndEnabled) return;
			if (_characterController.IsStunned)
			{
				return;
			}

			var wasCanMove = _characterController.CanMove; // check if the bot was able to move at the beginning of the frame

			// The stamp passed here is the one CallIfOverdue reads, so FindForwardFloorPoint runs
			// once 1/30 s has passed since its last run.
			CallIfOverdue(FindForwardFloorPoint, ForwardProjectionPeriod, ref _lastForwardMeasurementTaken);

			// Find out if we're on a surface tagged as jump or climb. Consider doing this with an overlap capsule on the Character Controller instead.
			if (NavMesh.SamplePosition(CachedTransform.position, out _hit, float.PositiveInfinity, NavMesh.AllAreas))
			{
				// NavMeshHit.mask is the area bit of the sampled polygon, so each test matches one
				// area; the unlimited search distance takes the nearest navmesh point even off the
				// mesh.
				if (_hit.mask == jumpMask)
				{
					if (_characterController.CanJump)
					{
						TryJump();
					}
				}

				if (_hit.mask == climbMask)
				{
					TryClimb();
				}

				if (_hit.mask == diveMask)
				{
					TryJumpDiveOverJump();
				}
				else if (_hit.mask == walkableMask)
				{
					// Replans while the target is still the first waypoint and the planner has
					// drifted more than ThresholdToNextWaypoint metres from the body.
					var needsNewPath = wasCanMove && (_target == _firstWayPointPos && Vector3.Distance(_agent.nextPosition, CachedTransform.position) > ThresholdToNextWaypoint);
					// Replanning starts from the sampled navmesh point and SetNewPath warps the
					// agent there, putting the planner back beside the body; a failed plan
					// retargets the crown, which also ends this check.
					if (needsNewPath)
					{
						_target = _firstWayPointPos;
						SetNewPath(_hit.position, "firstWayPointPos");
					}
				}
			}

			TryGrab(false);

			// work out whether the already calculated waypoint is reachable yet

			var notAtWayPoint = Vector3.Distance(_agent.nextPosition, _target) < Vector3.Distance(CachedTransform.position, _target);

			// True while the planner's position is nearer the target than the body, i.e. while it
			// leads; otherwise the fixed-speed branch runs.
			if (notAtWayPoint) {
				
				// most core ai movement stuff here
				var distToNextWayPoint = Vector3.Distance(CachedTransform.position, _agent.nextPosition);
				// Scale is 1 with no lead and 0 at 3 m or more; a 1.5 m lead gives 0.5, so 8 m/s
				// ground speed sets agent speed to 8 × 1.25 × 0.5 = 5.
				var clampedDistToNextWaypoint = Mathf.Clamp01(1.0f - distToNextWayPoint / ThresholdToNextWaypoint);

				var xzSpeed = _characterController.XZVelocityMagnitude * 1.25f * clampedDistToNextWaypoint;
				// A zero result is skipped so the agent keeps its last speed, as happens when the
				// bot stands still or the lead reaches 3 m.
				if (xzSpeed != 0.0f) {
					_agent.speed = xzSpeed;
				}
				var speed = _characterController.RigidBody.velocity.magnitude * 1.25f * clampedDistToNextWaypoint ;
				if (speed != 0.0f) {
					_agent.acceleration = speed;
				}

				// Beyond 1 m the bot aims at the planner's position to close the gap, within 1 m
				// it follows desired velocity, and with no usable path it heads straight at
				// _target.
				if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0.0f) {
					if (distToNextWayPoint > 1.0f) {
						TryMove((_agent.nextPosition - CachedTransform.position).normalized);
					} else {
						TryMove(_agent.desiredVelocity.normalized);
					}
				} else {
					TryMove((_target - CachedTransform.position).normalized);
				}

			} else {

				// if all the way points were reached just head for the crown
				_agent.speed = 9.0f;
				_agent.acceleration = 250.0f;

				if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0.0f) {
					TryMove(_agent.desiredVelocity.normalized);
				} else {
					TryMove((_target - CachedTransform.position).normalized);
				}

			}

		}
    }

    /// <summary>
    /// Called each tick on a dive area. The first call schedules an attempt after the random delay;
    /// each attempt reschedules and prefers a jump over a dive. The stamp is not cleared on
    /// leaving, so a later visit can attempt at once.
    /// </summary>
    private void TryJumpDiveOverJump()
    {
        if (_nextJumpTimestamp == Mathf.Infinity)
        {
            _nextJumpTimestamp = Time.time + UnityEngine.Random.Range(_minTimePerJumpDiveAttempt, _maxTimePerJumpDiveAttempt);
        }

        if (Time.time > _nextJumpTimestamp)
        {
            _nextJumpTimestamp = Time.time + UnityEngine.Random.Range(_minTimePerJumpDiveAttempt, _maxTimePerJumpDiveAttempt);
            if (_characterController.CanJump)
            {
                TryJump();
            }
            else if (_characterController.CanDive)
            {
                TryDive();
            }
        }
    }

    /// <summary>
    /// Invokes the action when callingPeriodSeconds have passed since _lastForwardMeasurementTaken,
    /// then writes the time into the referenced stamp.
    /// </summary>
    private void CallIfOverdue(System.Action methodToCall, float callingPeriodSeconds, ref float lastCallTime)
    {
        if (Time.time >= _lastForwardMeasurementTaken + callingPeriodSeconds)
        {
            methodToCall.Invoke();
            lastCallTime = Time.time;
        }
    }

    /// <summary>
    /// Plans from position to _target within the agent's area mask; a complete path warps the agent
    /// there and applies it, otherwise the target becomes the crown and the agent is stopped. The
    /// what argument only labels the warning.
    /// </summary>
    private void SetNewPath(Vector3 position, string what)
    {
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
            _target = _crownPos;
            _agent.isStopped = true;
        }
    }

    /// <summary>
    /// Jumps for a step of climbable height at the predicted floor point, or for a drop ahead while
    /// faster than 4 m/s.
    /// </summary>
    private void ConsiderJumping()
    {
        if (!_characterController.CanJump)
            return;

        if(Time.time <= _lastJumpTime + _jumpTimeout)
            return;


        var velocity = _rigidbody.velocity;
        DebugExtensions.DrawArrow(_predictedFloorPosition + Vector3.up * _headHeight, Vector3.down * (_headHeight - _minStepHeight), Color.cyan, 0f, 0.25f, 20f);
        // Player and NotGrabbable colliders are ignored, so they count as neither step nor floor.
        var ignoreMask = ~(playerMask | notGrabbableMask);

        // No reason to hit up close
        if (Physics.Raycast(_predictedFloorPosition + Vector3.up * _headHeight, Vector3.down, out _castHit, _headHeight - _minStepHeight, ignoreMask, QueryTriggerInteraction.Ignore))
        {
            var stepHeight = _castHit.point.y - _predictedFloorPosition.y;

            // A hit 0.8 m above the predicted point jumps; 1.5 m is too high and falls through to
            // the drop check.
            if (stepHeight <= _maxStepHeight)
            {
                LogDebug($"{this} jumping to attempt to climb a step");
                TryJump();
                _lastJumpTime = Time.time;
                return;
            }
        }

        bool goingFaster = velocity.sqrMagnitude > Mathf.Pow(4, 2); // The feet won't go lower than 4m/s
        if (goingFaster)
        {
            bool hasHit = Physics.Raycast(_predictedFloorPosition + Vector3.up * 1.0f, Vector3.down, out _castHit, 10.0f, ignoreMask, QueryTriggerInteraction.Ignore);
            float floorHeight = hasHit ? _castHit.point.y : Mathf.NegativeInfinity;
            // No floor within 10 m below a point 1 m over the predicted spot, or floor over 2 m
            // below the body, counts as a drop.
            if (!hasHit || floorHeight < CachedTransform.position.y - 2f)
            {
                TryJump();
                _lastJumpTime = Time.time;
                return;
            }
        }

    }

    /// <summary>
    /// Forward is the cross of the body's right and the floor normal, the body's forward on flat
    /// ground, times speed and look-ahead time: 4 m/s gives 1.4 m, 2 m/s gives 0.7 m, lengthened to
    /// the 0.9 m minimum. At zero speed the vector stays zero and the point is the body.
    /// </summary>
    private void FindForwardFloorPoint()
    {
        var floorNormal = FindFloorNormal();

        var forwardAlongFloor = Vector3.Cross(CachedTransform.right, floorNormal);
        var travelSpeed = _rigidbody.velocity.magnitude;
        var moveDist = forwardAlongFloor * travelSpeed * _jumpLookAheadTimeSeconds;

        const float minimumProjectDist = 0.15f;
        float useDist = minimumProjectDist + _collisionRadius;

        if (moveDist.sqrMagnitude < useDist * useDist)
        {
            moveDist = moveDist.normalized * useDist;
        }

        var forwardPos = CachedTransform.position + moveDist;
        _predictedFloorPosition = forwardPos;
    }

    /// <summary>
    /// Uses a 5 m ray from 0.1 m above the body on the Default layer, and world up when nothing is
    /// hit.
    /// </summary>
    private Vector3 FindFloorNormal()
    {
        // Consider doing this with a spherecast to get the median of the area below the bot
        if (Physics.Raycast(CachedTransform.position + Vector3.up * 0.1f, Vector3.down, out _castHit, 5, groundMask, QueryTriggerInteraction.Ignore))
        {
            return _castHit.normal;
        }
        else
        {
            return Vector3.up;
        }
    }

    // Draw the future position estimated from the Floor Normal
    void OnDrawGizmos()
    {
        if (_drawFutureFloorPosition)
        {
            Gizmos.color = new Color(0.6f, 0.4f, 1);
            Gizmos.DrawLine(CachedTransform.position, _predictedFloorPosition);
            Gizmos.DrawSphere(_predictedFloorPosition, 0.25f);
        }

        if (_drawTarget)
        {
            Gizmos.color = new Color(0,1,0,1);
            Gizmos.DrawLine(CachedTransform.position, _target);
            Gizmos.color = new Color(0,0,0,0.5f);
            Gizmos.DrawSphere(_target, 1.0f);
        }

        // Draws the agent's simulated capsule and a line to its destination; _agent is set only in
        // Init.
        if (_drawNavMeshAgent)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(_agent.nextPosition, _agent.radius);
            Gizmos.DrawLine(_agent.nextPosition, _agent.nextPosition + Vector3.up * _agent.height);
            Gizmos.DrawWireSphere(_agent.nextPosition + Vector3.up * _agent.height, _agent.radius);

            Gizmos.DrawLine(_agent.nextPosition, _agent.destination);
        }
    }
}
