/*
 * Steers a bot toward a randomly chosen object tagged "FirstWaypoint", using a NavMeshAgent as a
 * detached route planner and pacing lead. Init configures the agent, picks the target, plans a
 * path once and gives a first push toward it; FixedUpdate then waits out a fixed one second delay
 * and steers along that path each physics step without replanning. The agent's speed is retuned
 * each step so its lead position stays near the bot, and when the agent offers no heading the bot
 * heads straight at the target.
 */
using FG.Common.AI;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AI;

public class FloorFallBotAI : BotController
{
    private Vector3 _predictedFloorPosition = default;

    [SerializeField]
    private float _jumpLookAheadTimeSeconds = 0.35f;

    [SerializeField]
    private float _jumpTimeout = 0.2f;
    private float _lastJumpTime = float.NegativeInfinity;

    [SerializeField]
    private float _collisionRadius = 0.75f;

    private const float ForwardProjectionPeriod = 0.2f / 6;
    private float _lastForwardMeasurementTaken = float.NegativeInfinity;

    [SerializeField, Header("Debug Rendering")]
    private bool _drawFutureFloorPosition = false;
    [SerializeField]
    private bool _drawTarget = false;
    [SerializeField]
    private bool _drawNavMeshAgent = false;

    [SerializeField, ReadOnly]
    private Vector3 _target;

    private NavMeshAgent _agent;
    private Rigidbody _rigidbody;

    private int _walkableMask; // areas on navmesh
    private int _jumpMask; // areas on navmesh

    private NavMeshHit _hit;
    private NavMeshPath _path;

    /// <summary>
    /// Candidate targets gathered in Init; at least one must exist, since an empty array makes
    /// SetRandomTarget index past its end.
    /// </summary>
    private GameObject[] _waypoints;
    /// <summary>
    /// Fixed one second delay before FixedUpdate starts steering.
    /// </summary>
    private float _initialReactionTime = 1.0f;
    /// <summary>
    /// SetRandomTarget picks a new target only when this is zero or below, then sets it to 0.5.
    /// </summary>
    private float _followTime = 0.0f;

    /// <summary>
    /// _path and _waypoints must exist before SetRandomTarget and SetNewPath, and the agent must be
    /// assigned first because SetNewPath reads its area mask.
    /// </summary>
    public void Init(NavMeshAgent agent)
    {   

        _characterController = GetComponent<FallGuysCharacterController>();
        _agent = agent;
        // The agent simulates nextPosition itself while the rigidbody moves the bot, so the agent
        // acts as a lead point.
        _agent.updatePosition = false;
        _agent.updateRotation = false;
        _agent.autoTraverseOffMeshLink = true;
        _agent.autoRepath = false;
        _agent.autoBraking = false;
        _agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        _agent.angularSpeed = 360;
        _agent.speed = 10f;
        _agent.acceleration = 250;

        _path = new NavMeshPath();
        _waypoints = GameObject.FindGameObjectsWithTag("FirstWaypoint");

        SetRandomTarget();
        SetNewPath(this.transform.position, "nowhere");

        // Initial push straight at the target, before any physics step runs.
        TryMove((_target - transform.position).normalized);

        _rigidbody = GetComponent<Rigidbody>();
        _walkableMask = 1 << NavMesh.GetAreaFromName("Walkable");
        _jumpMask = 1 << NavMesh.GetAreaFromName("Jump");

    }

    private void FixedUpdate()
    {
        if (_agent == null)
        {
            return;
        }

        // While play is paused the agent is kept on the bot so its simulated position does not
        // drift.
        if (!GameState.IsGamePlaying)
        {
            _agent.Warp(transform.position);
            return;
        }

        if (!_characterController.MotorAgent.enabled)
        {
            return;
        }

        if (_initialReactionTime > 0.0f)
        {
            _initialReactionTime -= Time.fixedDeltaTime; 
            return;
        }

        if (_rigidbody.isKinematic || !_agent.isActiveAndEnabled) return;

        if (_characterController.IsStunned)
        {
            return;
        }

        SetRandomTarget();
        bool dead = _characterController.CanMove;

        TryGrab(false);


        // Taken when the agent's lead point is nearer the target than the bot.
        if (Vector3.Distance(_agent.nextPosition, _target) < Vector3.Distance(transform.position, _target)) // So the bots don't run to it to be slower on the way back
        {
            float distanceToAgent = Vector3.Distance(transform.position, _agent.nextPosition);

            // Goes from 1 at the bot to 0 at 3 units away, so a lead 2 units ahead gives about
            // 0.33 and slows the agent.
            float closeToAgentNextPosFactor = Mathf.Clamp01(1f - (distanceToAgent / 3f));

            // Bot XZ speed 9 with factor 0.33 sets agent speed to about 3.7; a zero result is
            // skipped and the old speed stays.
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
                // Beyond one unit the bot steers at the lead point; closer in it follows the
                // agent's desired heading.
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
            // Agent level with or behind the bot gets fixed pace values so it can retake the lead.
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

    private void SetRandomTarget()
    {
        if (_followTime <= 0)
        {
            _target = _waypoints[Random.Range(0, _waypoints.Length)].transform.position;
            _followTime = 0.5f;
        }
    }

    /// <summary>
    /// A complete path is installed after warping the agent to the bot; otherwise the agent is
    /// stopped, and FixedUpdate's direct-to-target fallback moves the bot when the agent reports no
    /// desired velocity.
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
            _agent.isStopped = true;
        }
    }

    /// <summary>
    /// Moves in a random horizontal direction and jumps on roughly one call in a hundred.
    /// </summary>
    private void RandomMove()
    {
        Vector3 target = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
        TryMove(target);
        if (Random.value > 0.99f) TryJump();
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
}
