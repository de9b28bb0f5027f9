/*
 * Steers a bot toward one ball chosen at random in Init and moves its target with that ball every
 * tick. Init sets up a planning-only NavMeshAgent and plans a single path. FixedUpdate then mixes
 * the agent's nextPosition and desiredVelocity with direct steering toward the target and hands a
 * direction to TryMove, while the character controller moves the body. Each active tick also
 * refreshes a floor point projected ahead at most 30 times a second, runs the step and drop casts
 * from it, and tries a grab.
 */
using System;
using UnityEngine;
using MIVAREX.Utility;
using UnityEngine.AI;
using FG.Common.AI;

public class HoardersBotAI : BotController
{
    // Jumping
    [SerializeField] private float _jumpLookAheadTimeSeconds = 0.35f;
    /// <summary>
    /// Seconds after a jump during which ConsiderJumping does nothing.
    /// </summary>
    [SerializeField] private float _jumpTimeout = 0.2f;
    private float _lastJumpTime = Mathf.NegativeInfinity;

    [SerializeField] private float _collisionRadius = 0.75f;

    /// <summary>
    /// With defaults the step cast only hits surfaces 0.3 m to 1.9 m above the predicted point, and
    /// jumps for those up to 1.2 m.
    /// </summary>
    [SerializeField] private float _headHeight = 1.9f;
    [SerializeField] private float _maxStepHeight = 1.2f;
    [SerializeField] private float _minStepHeight = 0.3f;

    [Header("Debug Rendering")]
    [SerializeField] private bool _drawFutureFloorPosition = false;
    [SerializeField] private bool _drawTarget = false;
    [SerializeField] private bool _drawNavMeshAgent = false;

    private Vector3 _predictedFloorPosition = new Vector3();

    /// <summary>
    /// Minimum gap between floor projections, at most 30 per second.
    /// </summary>
    private const float ForwardProjectionPeriod = 1.0f / 30.0f;
    private float _lastForwardMeasurementTaken = Mathf.NegativeInfinity;

    [ReadOnlyAttribute]
    [SerializeField] private Vector3 _target = Vector3.zero;

    /// <summary>
    /// Agent that only plans; its nextPosition is put back on the body only by Warp.
    /// </summary>
    private NavMeshAgent _agent = null;
    private Rigidbody _rigidbody;

    /// <summary>
    /// Offset added to the ball's position to form the target; Init sets it to zero.
    /// </summary>
    private Vector3 _goalRandomisation;

    private NavMeshHit _hit = new NavMeshHit();
    private NavMeshPath _path = null;

    private Vector3 _targetBallPos;

	private float _initialReactionTime = 0.0f;

    /// <summary>
    /// Every object tagged Ball, gathered once in Init; _targetBall is one of them.
    /// </summary>
    private GameObject[] _balls;
    private GameObject _targetBall;

    public void Init(NavMeshAgent agent)
    {
        _goalRandomisation = new Vector3(0, 0, 0);
		_balls = GameObject.FindGameObjectsWithTag("Ball");

        // The integer Range excludes its upper bound, so any index is valid; an empty array makes
        // this throw.
        _targetBall = _balls[UnityEngine.Random.Range(0,_balls.Length)];

        _targetBallPos = _targetBall.transform.position + _goalRandomisation;
		_initialReactionTime = UnityEngine.Random.Range(0.0f, 0.3f);

		_characterController = GetComponent<FallGuysCharacterController>();
        _agent = agent;
        _agent.updatePosition = false;
        _agent.updateRotation = false;
        _agent.autoTraverseOffMeshLink = true;
        _agent.autoRepath = false;
        _agent.autoBraking = false;
        _agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        _agent.angularSpeed = 360.0f;
        _agent.speed = 10.0f;
        _agent.acceleration = 250.0f;

        // The only SetNewPath call: the path aims at the ball's starting position, and later ticks
        // move _target without replanning.
        _target = _targetBallPos;
        _path = new NavMeshPath();
        SetNewPath(transform.position, "nowhere");

        _rigidbody = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        if (_agent == null)
        {
            return;
        }

        if (!GameState.IsGamePlaying)
        {
            // Keeps the agent's simulated position on the body while play is stopped.
            _agent.Warp(transform.position);
            return;
        }

		if (!_characterController.MotorAgent.enabled) {
			return; // motor is disabled, movement will fail
		}

		// Nothing else runs until the random 0 to 0.3 s delay is spent.
		if (_initialReactionTime > 0.0f) {
			_initialReactionTime -= Time.fixedDeltaTime;
		} else {
			if (_rigidbody.isKinematic || !_agent.isActiveAndEnabled) return;
			if (_characterController.IsStunned)
			{
				return;
			}

			var wasCanMove = _characterController.CanMove; // check if the bot was able to move at the beginning of the frame

			CallIfOverdue(FindForwardFloorPoint, ForwardProjectionPeriod, ref _lastForwardMeasurementTaken);

            // Target tracks the ball's current position, so direct steering follows it while the
            // agent keeps its Init path.
            _targetBallPos = _targetBall.transform.position + _goalRandomisation;
            _target = _targetBallPos;

            // Jumping here depends only on the projected floor point, not on the navmesh area
            // under the bot.
            ConsiderJumping();
            TryGrab(false);

			// work out whether the already calculated waypoint is reachable yet

			var notAtWayPoint = Vector3.Distance(_agent.nextPosition, _target) < Vector3.Distance(transform.position, _target);

			if (notAtWayPoint) {
				
				// most core ai movement stuff here
				var distToNextWayPoint = Vector3.Distance(transform.position, _agent.nextPosition);
				// Scale reaches zero at a 3 m lead; a 2.4 m lead gives 1 − 0.8 = 0.2.
				var clampedDistToNextWaypoint = Mathf.Clamp01(1.0f - distToNextWayPoint / 3);

				var xzSpeed = _characterController.XZVelocityMagnitude * 1.25f * clampedDistToNextWaypoint;
				// Zero results are skipped so the agent keeps its last speed and acceleration.
				if (xzSpeed != 0.0f) {
					_agent.speed = xzSpeed;
				}
				var speed = _characterController.RigidBody.velocity.magnitude * 1.25f * clampedDistToNextWaypoint ;
				if (speed != 0.0f) {
					_agent.acceleration = speed;
				}

				if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0.0f) {
					// Beyond 1 m aims at the planner's position, within 1 m follows desired
					// velocity, and with no usable path heads straight at the ball.
					if (distToNextWayPoint > 1.0f) {
						TryMove((_agent.nextPosition - transform.position).normalized);
					} else {
						TryMove(_agent.desiredVelocity.normalized);
					}
				} else {
					TryMove((_target - transform.position).normalized);
				}

			} else {
				// Fixed values once the body is at least as close to the target as the planner.
				_agent.speed = 9.0f;
				_agent.acceleration = 250.0f;

				if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0.0f) {
					TryMove(_agent.desiredVelocity.normalized);
				} else {
					TryMove((_target - transform.position).normalized);
				}

			}

		}
    }

    /// <summary>
    /// Runs the action when the period has passed since _lastForwardMeasurementTaken, then stamps
    /// the referenced time.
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
    /// On a complete path the agent is warped to position and given it; on failure the agent is
    /// left running and the target moves to the first object found with the Ball tag.
    /// </summary>
    private void SetNewPath(Vector3 position, string what)
    {
        Debug.Log($"SetNewPath {gameObject.name}", gameObject);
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

            // Head to a supply object if no path to the chosen one could be found.
            _target = GameObject.FindGameObjectWithTag("Ball").transform.position + _goalRandomisation;
        }
    }

    /// <summary>
    /// Jumps for a step of climbable height at the predicted point, or for a drop ahead above 4
    /// m/s, no sooner than _jumpTimeout after the last jump.
    /// </summary>
    private void ConsiderJumping()
    {
        if (!_characterController.CanJump)
            return;

        if(Time.time <= _lastJumpTime + _jumpTimeout)
            return;


        var velocity = _rigidbody.velocity;
        DebugExtensions.DrawArrow(_predictedFloorPosition + Vector3.up * _headHeight, Vector3.down * (_headHeight - _minStepHeight), Color.cyan, 0f, 0.25f, 20f);
        // Other players and NotGrabbable colliders count as neither step nor floor.
        var ignoreMask = ~(LayerMask.GetMask("Player") | LayerMask.GetMask("NotGrabbable"));

        // No reason to hit up close
        if (Physics.Raycast(_predictedFloorPosition + Vector3.up * _headHeight, Vector3.down, out var castHit, _headHeight - _minStepHeight, ignoreMask, QueryTriggerInteraction.Ignore))
        {
            var stepHeight = castHit.point.y - _predictedFloorPosition.y;

            // A hit 0.8 m above the predicted point jumps; 1.5 m falls through to the drop check.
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
            bool hasHit = Physics.Raycast(_predictedFloorPosition + Vector3.up * 1.0f, Vector3.down, out castHit, 10.0f, ignoreMask, QueryTriggerInteraction.Ignore);
            float floorHeight = hasHit ? castHit.point.y : Mathf.NegativeInfinity;
            // A miss leaves negative infinity, so no floor within 10 m, or floor more than 2 m
            // below the body, counts as a drop.
            if (float.IsNegativeInfinity(floorHeight) || floorHeight < transform.position.y - 2f)
            {
                TryJump();
                _lastJumpTime = Time.time;
                return;
            }
        }

    }

    /// <summary>
    /// 4 m/s × 0.35 s gives a 1.4 m look-ahead; shorter projections are lengthened to 0.9 m, and at
    /// zero speed the point stays on the body.
    /// </summary>
    private void FindForwardFloorPoint()
    {
        var floorNormal = FindFloorNormal();

        var forwardAlongFloor = Vector3.Cross(transform.right, floorNormal);
        var travelSpeed = _rigidbody.velocity.magnitude;
        var moveDist = forwardAlongFloor * travelSpeed * _jumpLookAheadTimeSeconds;

        const float minimumProjectDist = 0.15f;
        float useDist = minimumProjectDist + _collisionRadius;

        if (moveDist.sqrMagnitude < useDist * useDist)
        {
            moveDist = moveDist.normalized * useDist;
        }

        var forwardPos = transform.position + moveDist;
        _predictedFloorPosition = forwardPos;
    }

    /// <summary>
    /// Returns the Default-layer normal within 5 m below, or world up when nothing is hit.
    /// </summary>
    private Vector3 FindFloorNormal()
    {
        int groundMask = LayerMask.GetMask("Default");

        var transformCache = transform;
        var position = transformCache.position;
        // Consider doing this with a spherecast to get the median of the area below the bot
        if (Physics.Raycast(position+  Vector3.up * 0.1f, Vector3.down, out var castHit, 5, groundMask, QueryTriggerInteraction.Ignore))
        {
            return castHit.normal;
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
            Gizmos.DrawLine(transform.position, _predictedFloorPosition);
            Gizmos.DrawSphere(_predictedFloorPosition, 0.25f);
        }

        if (_drawTarget)
        {
            Gizmos.color = new Color(0,1,0,1);
            Gizmos.DrawLine(transform.position, _target);
            Gizmos.color = new Color(0,0,0,0.5f);
            Gizmos.DrawSphere(_target, 1.0f);
        }

        // Reads _agent, which is set only in Init.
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
