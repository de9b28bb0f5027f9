/*
 * Drives a test bot toward the level editor's target position. A NavMeshAgent plans the route but
 * does not move the transform. Each physics step, the bot steers its character controller toward
 * the agent's simulated position or straight at the target. It also jumps at steps or drops ahead
 * and attempts grabs. The agent's speed and acceleration are rescaled from the body's velocity so
 * the simulated position stays near the body. Init must supply the agent before FixedUpdate does
 * anything.
 */
using System; using FG.Common; using FG.Common.AI; using MIVAREX.Utility; using UnityEngine; using UnityEngine.AI; using LevelEditorManager = FG.Common.LevelEditorManager;
#pragma warning disable 436
namespace BrisaRa { public class LevelEditorAI : BotController { 
        [SerializeField] private float _jumpLookAheadTimeSeconds = 0.35f;
        /// <summary>
        /// Minimum seconds between jumps, compared against Time.time.
        /// </summary>
        [SerializeField] private float _jumpTimeout = 0.2f;
        
        [SerializeField] private float _collisionRadius = 0.75f;
        /// <summary>
        /// The step probe starts this far above the predicted floor point.
        /// </summary>
        [SerializeField] private float _headHeight = 1.9f;
        [SerializeField] private float _maxStepHeight = 1.2f;
        /// <summary>
        /// Together with _headHeight, this bounds the step probe: with the defaults the ray spans
        /// heights from 0.3 to 1.9 above the floor point.
        /// </summary>
        [SerializeField] private float _minStepHeight = 0.3f;
        
        /// <summary>
        /// Distance between body and agent position at which the speed scaling factor falls to
        /// zero.
        /// </summary>
        private const float ThresholdToNextWaypoint = 3f;
        private const float ThresholdToTarget = 2f;
        
        private float _lastForwardMeasurementTaken = float.NegativeInfinity;
        
        private Vector3 _predictedFloorPosition;
        
        [HeaderAttribute("Debug Rendering")]
        [SerializeField] private bool _drawFutureFloorPosition = false;
        [SerializeField] private bool _drawTarget = false;
        [SerializeField] private bool _drawNavMeshAgent = false;

        private const float ForwardProjectionPeriod = 2f / 60f;

        [ReadOnlyAttribute, SerializeField]
        private Vector3 _target;

        private NavMeshAgent _agent;
        private float _lastJumpTime = float.NegativeInfinity;
        private Rigidbody _rigidbody;
        private int _walkableMask;
        private int _jumpMask;
        private int _finalMask;
        private int _finalRampMask;
        private int _finalJumpMask;

        private int _groundMask;
        private int _playerMask;
        private int _notGrabbableMask;

        private float _jumpTimer;
        private NavMeshHit _hit;
        private NavMeshPath _path;
        private float _levelXMidpoint;
        private float _initialReactionTime;
        private RaycastHit _castHit;

        /// <summary>
        /// VerifyNavmesh throws before anything else when no navmesh is near the bot, so a bad
        /// spawn fails immediately.
        /// </summary>
        public void Init(NavMeshAgent agent)
        {
            VerifyNavmesh();
            // A random delay of 0 to 0.3 s keeps several bots from all starting on the same
            // physics step.
            _initialReactionTime = UnityEngine.Random.Range(0f, 0.3f);
            _characterController = GetComponent<FallGuysCharacterController>();
            _agent = agent;
            // The agent only simulates; the body is moved by physics through TryMove, and
            // FixedUpdate reads the agent's nextPosition as a waypoint.
            _agent.updatePosition = false;
            _agent.updateRotation = false;
            _agent.autoTraverseOffMeshLink = true;
            _agent.autoRepath = false;
            _agent.autoBraking = false;
           
            _agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
           
            _agent.angularSpeed = 360f;
            _agent.speed = 10f;
            _agent.acceleration = 250f;

            var state = LevelEditorManager.Instance.GetCurrentState<LevelEditorStateTest>();
            _target = state.GetTargetPosition();
            
            // SetNewPath only replaces this destination request when a complete path exists from
            // the current position.
            _agent.SetDestination(state.GetTargetPosition());
            _path = new NavMeshPath();
            SetNewPath(CachedTransform.position, "nowhere");
            
            _rigidbody = GetComponent<Rigidbody>();

            // Navmesh area masks are bit flags, so each area index is shifted into its bit.
            _walkableMask = 1 << NavMesh.GetAreaFromName("Walkable");
            _jumpMask = 1 << NavMesh.GetAreaFromName("Jump");
            _finalMask = 1 << NavMesh.GetAreaFromName("FM-Final");
            _finalRampMask = 1 << NavMesh.GetAreaFromName("FM-FinalRamp");
            _finalJumpMask = 1 << NavMesh.GetAreaFromName("FM-FinalJump");
            // Physics layer masks, used for the raycasts in ConsiderJumping.
            _groundMask = LayerMask.GetMask("Default");
            _playerMask = LayerMask.GetMask("Player");
            _notGrabbableMask = LayerMask.GetMask("NotGrabbable");
            
            LevelEditorManager.Instance.Camera.Director.AddSpectatorCameraTarget(gameObject, name, "", "", 1u, true); 
        }

        private void FixedUpdate()
        {
            if (_agent == null)
            {
                return;
            }
            
            if (_characterController.MotorAgent.enabled == false)
            {
                return;
            }
            
            // The step on which the delay runs out still returns, so movement starts on the
            // following step.
            if (_initialReactionTime > 0)
            {
                _initialReactionTime -= Time.fixedDeltaTime;
                return;
            }
            else
            {
                if (_rigidbody.isKinematic || !_agent.isActiveAndEnabled)
                    return;

                if (_characterController.IsStunned)
                {
                    return;
                }

                // Conscider whether we should jump
                ConsiderJumping();
                
                // Consider whether we should grab
                TryGrab(false);
                
                // Consider whether we should move
                var distanceToTarget = Vector3.Distance(_agent.nextPosition, _target);
                // If the agent's next position is closer to the target than the body, the bot
                // follows the agent; otherwise the agent has fallen behind, so the bot heads
                // straight for the target.
                var distanceToSelf = Vector3.Distance(CachedTransform.position, _target);

                if (distanceToTarget < distanceToSelf)
                {
                    var distToNextPos = Vector3.Distance(CachedTransform.position, _agent.nextPosition);
                    // The factor falls from 1 to 0 as the body's distance from the agent rises to
                    // 3. At 1.5 units apart it is 0.5, so speed becomes XZ speed times 1.25 times
                    // 0.5. At 3 or more units the result is zero and the agent keeps its old
                    // values.
                    var distToNextProp = Mathf.Clamp01(1 - distToNextPos / ThresholdToNextWaypoint);
                    var newSpeed = _characterController.XZVelocity.magnitude * 1.25f * distToNextProp;
                    if (newSpeed != 0)
                    {
                        _agent.speed = newSpeed;
                    }

                    var newAcceleration = _characterController.RigidBody.velocity.magnitude * 1.25f * distToNextProp;
                    if (newAcceleration != 0)
                    {
                        _agent.acceleration = newAcceleration;
                    }

                    // To steer by the agent's path, no path may be pending, a path must exist and
                    // the desired velocity must be nonzero.
                    if (!_agent.pathPending && _agent.path != null && _agent.desiredVelocity.magnitude > 0)
                    {
                        // Apperently there's lot of jitter so set it to next pos if its far away;
                        if (distToNextPos > 1)
                        {
                            // Steering at nextPosition rather than the desired velocity when the
                            // body is over a unit away.
                            TryMove((_agent.nextPosition - CachedTransform.position).normalized);
                        }
                        else
                        {
                            TryMove(_agent.desiredVelocity.normalized);
                        }
                    }
                    else
                    {
                        // Without a usable path, the bot heads straight for the target.
                        TryMove((_target - CachedTransform.position).normalized);
                    }
                }
                else
                {
                    // Fixed speed and acceleration let the lagging agent catch up while the body
                    // heads straight for the target.
                    _agent.speed = 9;
                    _agent.acceleration = 250;
                    TryMove((_target - CachedTransform.position).normalized);
                }
            }
        }

        /// <summary>
        /// Warps the agent onto the body before assigning the path so its simulation restarts from
        /// there; an incomplete or invalid path leaves the agent unchanged.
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
        }

        void ConsiderJumping()
        {
            if (!_characterController.CanJump)
                return;

            // Enforces the jump timeout.
            if (Time.time <= _lastJumpTime + _jumpTimeout)
                return;

            var currentVelocity = _rigidbody.velocity;
            
            DebugExtensions.DrawArrow(_predictedFloorPosition + Vector3.up * _headHeight, Vector3.down * (_headHeight - _minStepHeight), Color.cyan);
            
            // Players and NotGrabbable objects are excluded so these never count as steps or
            // floor.
            int layerMask = ~(_playerMask | _notGrabbableMask);
            
            // The ray runs down from head height and stops at _minStepHeight above the predicted
            // floor point, so it only hits surfaces in that band. With the defaults, a hit 1.0
            // above counts as a step and triggers a jump. A hit 1.5 above is above _maxStepHeight
            // and is treated as a wall.
            if (Physics.Raycast(_predictedFloorPosition + Vector3.up * _headHeight, Vector3.down, out _castHit, _headHeight - _minStepHeight, layerMask, QueryTriggerInteraction.Ignore))
            {
                // Ray from in front of bot to find out whether there is a step.
                var floorY = _castHit.point.y - _predictedFloorPosition.y;
                if (floorY <= _maxStepHeight)
                {
                    LogDebug($"{this} jumping to attempt to climb a step");
                    TryJump();
                    _lastJumpTime = Time.time;
                    return;
                }
            }

            // Comparing sqrMagnitude with 16 tests for speeds above 4 without a square root.
            var considerationOfJump = currentVelocity.sqrMagnitude > 4 * 4;
            if (considerationOfJump)
            {
                // Probes up to 10 units down from one unit above the predicted point. It jumps
                // when nothing is hit or the floor there lies more than 2 units below the body,
                // which treats a gap or drop ahead as something to clear.
                bool didHitFloor =
                    Physics.Raycast(_predictedFloorPosition + Vector3.up * 1f, Vector3.down, out _castHit, 10.0f, layerMask, QueryTriggerInteraction.Ignore);
                
                float floorY = didHitFloor ? _castHit.point.y : float.NegativeInfinity;
 
                if (!didHitFloor || floorY < CachedTransform.position.y - 2f)
                {
                    TryJump();
                    _lastJumpTime = Time.time;
                }
            }
        }

        void VerifyNavmesh()
        {
            // An area mask of -1 accepts every navmesh area.
            bool hit = NavMesh.FindClosestEdge(CachedTransform.position, out var hitInfo, -1);
            if (hit == false)
            {
                throw new Exception($"Bot {name} could not find Navmesh near position");
            }
        }

        /// <summary>
        /// Editor gizmos toggled by the serialized debug flags.
        /// </summary>
        void OnDrawGizmos()
        {
            if (_drawFutureFloorPosition)
            {
                Gizmos.color = new Color(0.6f, 0.4f, 1f);
                Gizmos.DrawLine(CachedTransform.position, _predictedFloorPosition);
                Gizmos.DrawSphere(_predictedFloorPosition, 0.25f);
            }

            if (_drawTarget)
            {
                Gizmos.color = new Color(0f, 1f, 0f, 1f);
                Gizmos.DrawLine(CachedTransform.position, _target);
                Gizmos.color = new Color(0f, 0f, 0f, 0.5f);
                Gizmos.DrawSphere(_target, 1.0f);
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
    } }
