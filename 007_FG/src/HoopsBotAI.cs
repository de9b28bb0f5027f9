using UnityEngine;
using UnityEngine.AI;
using MIVAREX.Utility;

using System;

public class HoopsBotAI :  FG.Common.AI.BotController //
{
	Vector3 _predictedFloorPosition;
	/// <summary>
	/// The floor projection is refreshed at most about 30 times a second instead of every physics
	/// step.
	/// </summary>
	const float ForwardProjectionPeriod = 1f / 30f;

	// hack: should be privately computed, but we need access to this to let the
	// debug renderer draw it nicely over time
	[SerializeField, ReadOnly]
	Vector3 _target;

	NavMeshAgent _agent;
	Rigidbody _rigidbody;
	int _walkableMask;
	int _jumpMask;
	NavMeshHit _hit;
	NavMeshPath _path;
	Vector3 _targetHoopPos;
	float _initialReactionTime;
	
	COMMON_Hoop[] _hoops;
	COMMON_Hoop _targetHoop;

	//in seconds
	[SerializeField]
	float _jumpLookAheadTimeSeconds = 0.35f;
	//in seconds
	[SerializeField]
	float _jumpTimeout = 0.2f;
	/// <summary>
	/// Negative infinity makes the first time check pass at once.
	/// </summary>
	float _lastJumpTime = float.NegativeInfinity;
	[SerializeField]
	float _collisionRadius = 0.75f;

	[SerializeField]
	float _headHeight = 1.9f;
	[SerializeField]
	float _maxStepHeight = 1.2f;
	[SerializeField]
	float _minStepHeight = 0.3f;

	[SerializeField, Header("Debug Rendering")]
	bool _drawFutureFloorPosition = false;
	[SerializeField]
	bool _drawTarget = false;

	[SerializeField]
	bool _drawNavMeshAgent = false;

	/// <summary>
	/// Starts at negative infinity so the first forward projection runs on the first eligible step.
	/// </summary>
	float _lastForwardMeasurementTaken = float.NegativeInfinity;

	/// <summary>
	/// Hoops must be collected before SetRandomTarget runs. With no hoops in the scene, indexing
	/// the empty array throws.
	/// </summary>
	public void Init(NavMeshAgent agent)
	{
		_hoops = FindObjectsOfType<COMMON_Hoop>();
		SetRandomTarget();

		// Staggers bot start-up by 0 to 0.3 s so bots don't all set off on the same frame.
		_initialReactionTime = UnityEngine.Random.Range(0f, 0.3f);

		_characterController = GetComponent<FallGuysCharacterController>();
		_agent = agent;

		// The agent only plans. The rigidbody-driven controller moves and turns the body, so the
		// agent must not write the transform.
		_agent.updatePosition = false;
		_agent.updateRotation = false;

		_agent.autoTraverseOffMeshLink = true;
		_agent.autoRepath = false;
		// brakes are turned off because FG controller expects highly inertial movement
		// and the agent's behaviour with them on would be jarring
		_agent.autoBraking = false;

		// this seems reasonably performant and generally allows
		// the bot to move through a crowd of players
		_agent.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;

		// the agent shouldn't turn but it needs some amount of turning so that
		// velocity rotates when it thinks it's avoiding others
		_agent.angularSpeed = 360f;

		// tuned to approach-land: above player max speed (9m/s)
		_agent.speed = 10f;

		// tuned to be as low as inputs will allow when steering is correct, without
		// causing effective deceleration of the player (steering is spilt too thin)
		// to meet the specified 'speed'
		// hack: this is so tuned that we dynamically adjust when close to avoid
		// overshooting grabbable objects or entering crown airspace
		_agent.acceleration = 250f;

		// _target must be set before SetNewPath, because the path is calculated to _target.
		_target = _targetHoopPos;

		_path = new NavMeshPath();
		SetNewPath(transform.position, "nowhere");

		_rigidbody = GetComponent<Rigidbody>();

		// Area masks are bit flags, so area index n becomes 1 << n. For example, index 3 gives 8.
		_walkableMask = 1 << NavMesh.GetAreaFromName("Walkable");
		_jumpMask = 1 << NavMesh.GetAreaFromName("Jump");

	}
	/// <summary>
	/// Picks uniformly among all hoops, active or not. The aim point is 5 units below the hoop
	/// centre, so a hoop at y = 12 gives a target at y = 7.
	/// </summary>
	void SetRandomTarget() {
		_targetHoop = _hoops[UnityEngine.Random.Range(0, _hoops.Length)];
		var pos = _targetHoop.transform.position;
		_targetHoopPos = new Vector3(pos.x, pos.y-5f, pos.z);
		_target = _targetHoopPos;
	}

	/// <summary>
	/// The guards run in order. Any early return skips steering for that step, so the bot keeps
	/// whatever input it had.
	/// </summary>
	void FixedUpdate()
	{

		if (_agent == null)
		{
			return;
		}

		// first time through happens before this is active
		if (!GameState.IsGamePlaying)
		{
			// Keeps the agent's simulated position glued to the body while waiting, so planning
			// starts from the right place.
			_agent.Warp(transform.position);
			return;
		}

		// unlikely that disabled but the character controller is
		// the source of bot death so track it
		if (!_characterController.MotorAgent.enabled)
		{
			return;
		}

		// Counts down the start-up delay in fixed steps. For example, 0.2 s at a 0.02 s step takes
		// 10 steps.
		if (_initialReactionTime > 0f)
		{
			_initialReactionTime -= Time.fixedDeltaTime;
			return;
		}

		if (_rigidbody.isKinematic || !_agent.isActiveAndEnabled)
			return;

		if (_characterController.IsStunned)
		{
			return;
		}

		if (_targetHoop.CurrentState != COMMON_Hoop.State.Active) {
			SetRandomTarget();
			SetNewPath(transform.position, "hoop");
		}
		var canMove = _characterController.CanMove;

		CallIfOverdue(FindForwardFloorPoint, ForwardProjectionPeriod, ref _lastForwardMeasurementTaken);

		if (NavMesh.SamplePosition(transform.position, out _hit, Mathf.Infinity, -1))
		{
			if (_agent.isOnOffMeshLink)
			{
				TryJump();
			}
		}

		TryGrab(false);

		// Taken when the agent's simulated position is nearer the target than the body is.
		if (Vector3.Distance(_agent.nextPosition, _target) < Vector3.Distance(transform.position, _target))
		{
			// closer to target than NavMesh agent
			// 	target must be inside of navmesh, so no nextPosition is bad

			var distDiff = Vector3.Distance(transform.position, _agent.nextPosition);

			// we should have proper responsiveness close to the target
			// technically can't get too close at these speeds but we do want to make steering
			// minute, so we adjust our speed target gradually as we should decrease speed
			var slowDownScalar = Mathf.Clamp01(1.0f - distDiff/3.0f);

			// 125% of max speed to tolerate IO
			var speed = _characterController.XZVelocityMagnitude * 1.25f * slowDownScalar;
			// When the scalar or velocity is zero, the agent keeps its previous speed rather than
			// stopping dead.
			if (speed > 0f)
				_agent.speed = speed;

			// 125% of max accel to tolerate IO
			var accel = _characterController.RigidBody.velocity.magnitude * 1.25f * slowDownScalar;
			if (accel > 0f)
				_agent.acceleration = accel;
				
			if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0f)
			{
				// we have a valid path from the NavAgent
				if (distDiff > 1f)
				{
					Debug.Log("Agent close to target: AI following NavAgent Path, moving towards next position");
					// if the NavMesh agent gets pushed away, we should manually move
					// towards its next position as it's already figured out stuff around here
					TryMove((_agent.nextPosition - transform.position).normalized);
				}
				else
				{
					Debug.Log("Agent close to target: AI following NavAgent Path, adopting NavAgent velocity");
					// use the NavMeshAgent desired velocity rather than our input magnitude, as it gives us the best autobraking approximation
					TryMove(_agent.desiredVelocity.normalized);
				}
			}
			else
			{
				Debug.Log($"Agent close to target: AI lacking NavAgent Path, moving directly towards {_target}");
				TryMove((_target - transform.position).normalized);
			}

		}
		else
		{
			// we don't want a sudden change in acceleration as we replan
			_agent.speed = 9f; //volatile, 9f is max speed -- but for the odd case where we're apparently faster, cap at 9
			_agent.acceleration = 250f;
			if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0f)
			{
				// we have a valid path from the NavAgent
				Debug.Log("Agent distant from target: AI following NavAgent Path, adopting NavAgent velocity");
				TryMove(_agent.desiredVelocity.normalized);
			}
			else
			{
				Debug.Log($"Agent distant from target: AI lacking NavAgent Path, moving directly towards {_target}");
				TryMove((_target - transform.position).normalized);
			}
		}
	}

	/// <summary>
	/// Runs the action once the period has elapsed since the last recorded time, then records the
	/// current time.
	/// </summary>
	void CallIfOverdue(Action methodToCall, float callingPeriodSeconds, ref float lastCallTime)
	{
		if (Time.time >= _lastForwardMeasurementTaken + callingPeriodSeconds)
		{
			methodToCall();
			lastCallTime = Time.time;
		}
	}

	void OnDrawGizmos()
	{
		if (_drawFutureFloorPosition)
		{
			// floor position overlay
			Gizmos.color = new Color(0.6f, 0.4f, 1f);
			Gizmos.DrawLine(transform.position, _predictedFloorPosition);
			Gizmos.DrawSphere(_predictedFloorPosition, 0.25f);
		}

		if (_drawTarget)
		{
			// target overlay
			Gizmos.color = new Color(0f, 1f, 0f, 1f);
			Gizmos.DrawLine(transform.position, _target);

			Gizmos.color = new Color(0f, 0f, 0f, 0.5f);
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
	/// The agent is warped and given the path only when the path reaches the target. Otherwise
	/// the agent stops and another hoop is picked.
	/// </summary>
	void SetNewPath(Vector3 position, string what)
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

			Debug.LogWarning(string.Format("Bot {0} couldn't find path to {1} ({2}), navigating DIRECTLY to crown", name, _target, what), this);
			SetRandomTarget();
			_agent.isStopped = true;
		}
	}

	/// <summary>
	/// Projects a point ahead along the floor plane. The right vector crossed with the floor normal
	/// gives the forward direction over slopes.
	/// </summary>
	void FindForwardFloorPoint()
	{
		var floorForward = FindFloorNormal();
		var floorForwardRight = transform.right;
		var floorForwardForwardRight = Vector3.Cross(floorForwardRight, floorForward);

		// prediction: take our velocity and extrapolate forwards to see where
		// we will be after the jump would start

		var vel = _rigidbody.velocity.magnitude;

		// Look-ahead distance is speed times the look-ahead time. For example, 8 m/s × 0.35 s =
		// 2.8 m.
		var bump = floorForwardForwardRight * vel * _jumpLookAheadTimeSeconds;
		var threshold = 0.15f + _collisionRadius; // wall width + flat collisions
		// The projection is never shorter than 0.15 + radius, which is 0.9 m with the defaults.
		// When the body is at rest, the zero vector still normalises to zero.
		if (bump.sqrMagnitude < threshold * threshold)
		{
			bump = bump.normalized * threshold;
		}

		var forwardProjection = transform.position + bump;

		_predictedFloorPosition = forwardProjection;
	}

	Vector3 FindFloorNormal()
	{
		var floorLayerMask = LayerMask.GetMask("Default");
		var trans = transform;
		var position = trans.position;
        // The ray starts 0.1 m above the pivot so it doesn't begin inside the floor. It reaches 5
        // m, hits the Default layer only, and ignores triggers.
        if (Physics.Raycast(position + Vector3.up*0.1f, Vector3.down, out var fwdHit, 5f, floorLayerMask, QueryTriggerInteraction.Ignore))
        {
            return fwdHit.normal;
        }
		// fallback if no floor: hope for the best that there's something below 👼
		return Vector3.up;
	}
}
