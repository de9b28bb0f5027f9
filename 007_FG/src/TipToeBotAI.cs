/*
 * Steers a bot towards the object tagged Finish, using a NavMeshAgent that plans with automatic
 * repathing and high-quality avoidance while the character's physics moves the bot. On each
 * physics step it waits out the game start, the reaction delay, and the kinematic, stunned and
 * teleport states. It then dives when on the jump area, re-targets the finish on walkable ground,
 * and turns the agent's lead into a movement direction. Init must run first, because FixedUpdate
 * returns until the agent is set.
 */
using FG.Common.AI;
using MIVAREX.Utility;
using System;
using UnityEngine;
using UnityEngine.AI;

public class TipToeBotAI : BotController
{
    [SerializeField] private float _jumpTimeout = 0.2f;
    private float _lastJumpTime = float.NegativeInfinity;
    [SerializeField] private float _headHeight = 1.9f;
    [SerializeField] private float _maxStepHeight = 1.2f;
    [SerializeField] private float _minStepHeight = 0.3f;
    private Vector3 _predictedFloorPosition;
    [SerializeField] private float _navMeshAgentDistanceTolerance = 5f;

    [Header("Debug Rendering")]
    [SerializeField] private bool _drawFutureFloorPosition = false;
    [SerializeField] private bool _drawTarget = false;
    [SerializeField] private bool _drawNavMeshAgent = false;

    [ReadOnly, SerializeField] private Vector3 _target;
    private NavMeshAgent _agent;
    private Rigidbody _rigidbody;

    // https://docs.unity3d.com/ScriptReference/AI.NavMeshHit-mask.html
    // For some reason, the masks value are represented by the hexadecimal translation of the bitmask.
    int _walkableMask;
    int _jumpMask;
    private NavMeshHit _hit;
    private NavMeshPath _path;

    private Vector3 _finish;

    private float _initialReactionTime;

    private bool isTeleported = false;

    public void Init(NavMeshAgent agent)
    {
        _finish = GameObject.FindGameObjectWithTag("Finish").transform.position;
        _initialReactionTime = UnityEngine.Random.Range(0.0f, 0.3f);

        _characterController = GetComponent<FallGuysCharacterController>();
        _agent = agent;

        this._agent.updatePosition = false;
        this._agent.updateRotation = false;
        this._agent.autoTraverseOffMeshLink = true;
        // Here the agent repaths and brakes by itself and is driven with SetDestination, whereas
        // SeeSawBotAI computes and sets its paths explicitly.
        this._agent.autoRepath = true;
        this._agent.autoBraking = true;
        this._agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        this._agent.angularSpeed = 360f;
        this._agent.speed = 10;
        this._agent.acceleration = 250;

        this._target = _finish;

        this._path = new NavMeshPath();
        // Sets the initial destination. Afterwards the destination is only set again from the
        // walkable-ground branch.
        this._agent.SetDestination(_target);

        this._rigidbody = GetComponent<Rigidbody>();

        _walkableMask = 1 << NavMesh.GetAreaFromName("Walkable");
        _jumpMask = 1 << NavMesh.GetAreaFromName("Jump");
    }

    private void FixedUpdate()
    {
        if (this._agent == null)
            return;

        if (!GameState.IsGamePlaying)
        {
            this._agent.Warp(this.transform.position);
            return;
        }

        if (!_characterController.MotorAgent.enabled)
            return;

        if (_initialReactionTime > 0)
        {
            _initialReactionTime -= UnityEngine.Time.fixedDeltaTime;
            return;
        }

        if (this._rigidbody.isKinematic || !this._agent.isActiveAndEnabled)
            return;

        if (_characterController.IsStunned)
            return;

        // During a teleport the bot only records that one is in progress. On the first step after
        // it ends, the path is cleared and the agent is warped to the bot's new position, and that
        // step does nothing else.
        if (_characterController.TeleportMotorFunction.IsActive)
        {
            isTeleported = true;
            return;
        }

        if (isTeleported)
        {
            _agent.ResetPath();
            _agent.Warp(this.transform.position);
            isTeleported = false;
            return;
        }

        bool canMove = this._characterController.CanMove;

        if (NavMesh.SamplePosition(this.transform.position, out this._hit, float.PositiveInfinity, NavMesh.AllAreas))
        {
            // Standing on the jump area triggers a long dive on every step, and the target is not
            // changed there.
            if (this._hit.mask == _jumpMask)
            {
                TryLongDive();
            }
            else if (this._hit.mask == _walkableMask )
            {
                bool targetsNotMatching = _target != _finish;
                // This is a tighter drift limit than SeeSawBotAI uses: more than 1 unit between
                // the agent and the bot makes the bot call SetDestination again.
                bool agentStuck = Vector3.Distance(_agent.nextPosition, transform.position) > 1;
                if ((targetsNotMatching || agentStuck) && canMove)
                {
                    _target = _finish;
                    this._agent.SetDestination(_target);
                }
            }
        }

        TryGrab(false);

        if (Vector3.Distance(_agent.nextPosition, _target) < Vector3.Distance(transform.position, _target))
        {
            float distanceFromAgentNextPosition = Vector3.Distance(this.transform.position, _agent.nextPosition);
            // The same slow-down as in SeeSawBotAI: a separation of 0.6 units gives a factor of
            // 0.8, so the speed handed to the agent is the bot's speed times 1.25 times 0.8, which
            // equals the bot's own speed.
            float distanceFactor = Mathf.Clamp01(1 - distanceFromAgentNextPosition / 3f);

            // get the agent speed depending upon the magnitude of the rigidbody XZ velocity
            // this will adapt the speed of the agent depending on obstacles on the map
            float xzVelocity = _characterController.XZVelocityMagnitude * 1.25f * distanceFactor;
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
                // With no usable path or desired velocity, the agent is snapped back onto the bot
                // before the bot heads straight for the finish.
                _agent.Warp(this.transform.position);
                TryMove((_target - this.transform.position).normalized);
            }
        }
        else
        {
            // When the agent is not ahead, it gets fixed speed and acceleration instead of the
            // velocity-scaled values.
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

    private void OnDrawGizmos()
    {
        // Debug drawing toggled from the inspector; the agent drawing reads _agent, which only
        // Init assigns.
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
}
