using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using Levels.Tag;
using MIVAREX.Utility;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

namespace FG.Common.AI
{
    /// <summary>
    /// Tail tag bot. It chases a tail holder while it has no tail and flees from players without a
    /// tail once it holds one. Think runs on a timer and picks targets and paths, Update (Act)
    /// carries out grabs and jumps, and FixedUpdate (Navigate) turns the agent's path into stick
    /// input.
    /// </summary>
    public class TailTagBotAI : BotController
    {
        [UnityEngine.SerializeField] [ReadOnly] private UnityEngine.Vector3 _positionTarget = UnityEngine.Vector3.positiveInfinity;
        [ReadOnly] [UnityEngine.SerializeField] private UnityEngine.Transform _characterTarget = null;
        [UnityEngine.SerializeField][ReadOnly] private float _timeChasingThisTarget = 0.0f;
        [ReadOnly][UnityEngine.SerializeField] private State _state;
        [ReadOnly][UnityEngine.SerializeField] private float _timeInState;
        [UnityEngine.Header("General Settings")] [UnityEngine.SerializeField] private float _collisionRadius = 0.75f;   // radius of the collider
        [UnityEngine.SerializeField] private float _thinkPeriod = 0.5f;                                                  // how often this script "thinks"
        [UnityEngine.SerializeField] private float _grabDistance = 1.5f;                                                 // max distance the bot will attempt to grab from
        [UnityEngine.SerializeField] private float _jumpTimeout = 0.2f;                                                 // time is needs to remain touching the ground before it can jump again
        [UnityEngine.SerializeField] private float _headHeight = 1.9f;                                                  // prevents bot from trying to move forward due to obstacle in its way
        [UnityEngine.SerializeField] private float _progressScale = 5.0f;                                               // scalar for path progression (higher values allows more distance to be covered)
        [UnityEngine.Header("Tail Tag")] [UnityEngine.SerializeField] private bool _bypassGrabToSteal = true;
        [UnityEngine.SerializeField] private float _chaseTargetBoredomThreshold = 15.0f;                                // time to spend chasing a target before losing interest.
        [UnityEngine.SerializeField] private float _chaseTargetMinimumSuccessThreshold = 25.0f;                         // minimum time a player must have held a tail within its lifetime to be considered a viable target.
        [UnityEngine.SerializeField] private float _opportunisticSwitchDistance = 2.5f;                                 // distance considered "close enough" to switch target to what might be an easier steal
        [UnityEngine.SerializeField] private float _findNewFleeingPositionDistance = 10.0f;                             // distance to nearest player to prompt us to see if there's a better direction to flee
        [UnityEngine.SerializeField] private float _fleeTargetBoredomThreshold = 2.0f;                                  // time between expected bots being able to get to their flee target to considering they might be able to find a 'more optimal' spot to hide at
        [UnityEngine.Header("Navigation")] [UnityEngine.SerializeField] private float _navMeshAgentMaxSpeed = 10.0f;
        [UnityEngine.SerializeField] private float _navMeshAgentDistanceTolerance = 5.0f;
        [UnityEngine.SerializeField] private float _navigationArrivalTolerance = 0.5f;                                  // consider our target position reached when this close or closer
        [UnityEngine.SerializeField] private float _airborneSteerMultiplier = 0.5f;                                     // how hard the bot can steer while in the air as a multiple of their ground steering velocity
        [UnityEngine.SerializeField] private float _anticipationTime = 0.75f;                                           // when chasing other bots, how much to put them slightly ahead of where they are (to give a chance to anticipate movement)
        [UnityEngine.Header("Navigation Jumping")] [UnityEngine.SerializeField] private float _maxStepHeight = 2.0f;   // max height of step child to jump up
        [UnityEngine.SerializeField] private float _minStepHeight = 1.0f;                                               // min distance child into their path to consider it a step up
        [UnityEngine.SerializeField] private float _jumpLookAheadTimeSeconds = 0.15f;                                   // how much forward along their trajectory bots will look to see if they need to jump
        [UnityEngine.SerializeField] private float _minJumpSpeed = 2.0f;                                                // how fast the bot must be moving to be considered trying to travelling 'fast' for the purposes of jumping over gaps
        [UnityEngine.SerializeField] private float _minVelocityToJumpAcrossLink = 0.5f;                                 // min velocity required to be considered moving towards an off mesh link
        [UnityEngine.SerializeField] private float _minDirectionDotProductToJumpAcrossLink = 0.5f;                      // min dot product of movement towards off mesh link path to require jumping across
        [UnityEngine.Header("Navigation Choices")] [UnityEngine.SerializeField] private float _repathDistance = 3.0f;   // during chase, distance between target and end of navmesh path that is consider sufficient to consider pathing as inaccurate and requiring repathing
        [UnityEngine.Header("Mantling")] [UnityEngine.SerializeField] private bool _attemptMantling = true;
        [UnityEngine.SerializeField] private float _maxMantleTargetVelocity = 2.5f;                                     // max velocity of landing position target to consider it suitable for mantling
        [UnityEngine.SerializeField] private float _maxMantleTargetAngularVelocity = 90.0f;                             // max angular velocity of landing position to consider it suitable for mantling
        [UnityEngine.SerializeField] private float _mantleGrabForwardDistance = 1.0f;                                   // how far forward to search for a wall to mantle
        [UnityEngine.SerializeField] private float _mantlePlatformHeight = 2.5f;                                        // how high up we check for a ledge
        [UnityEngine.SerializeField] private float _mantleTimeOutDuration = 3.0f;                                       // how long to wait before giving up on the operation
        [UnityEngine.SerializeField] private float _mantleCooldownDuration = 4.0f;                                      // how long to wait before  considering mantling again
        [UnityEngine.SerializeField][ReadOnly] private bool _doGrab = false;
        private bool _doJump = false;
        private float _lastJumpTime = float.NegativeInfinity;
        [ReadOnly][UnityEngine.SerializeField] private float _mantleAttemptStartTime = float.NegativeInfinity;              // were we grabbing for a wall to mantle? Is so this will be the start time
        private bool _wantsToMantle = false;

        private float _timeAtDestination = 0.0f;                                                                        // how long have we been remaining positiondy stationary

        private int _allLayersExceptPlayers;
        private int _grabbableLayers;
        private Rigidbody _rigidBody;
        private NavMeshAgent _navMeshAgent;

        private MIVAREXNetID _ourNetId;

        private readonly int _mantleGrabStateId = MotorFunctionState.GetID<MotorFunctionMantleStateGrab>();
        private readonly int _mantleClimbUpStateId = MotorFunctionState.GetID<MotorFunctionMantleStateClimbUp>();

        private bool WeHaveATail => _characterController != null && _characterController.IsTagged;
        /// <summary>
        /// This is only non-zero while fleeing. For a bot, time in the fleeing state counts as time
        /// spent holding the tail.
        /// </summary>
        private float TimeWithTail => _state == State.Fleeing ? _timeInState : 0.0f;
        /// <summary>
        /// This is only non-zero while chasing.
        /// </summary>
        private float TimeWithoutTail => _state == State.Chasing ? _timeInState : 0.0f;
        private UnityEngine.Vector3 UltimateDestination => _characterTarget != null ? _characterTarget.position : _positionTarget;

        private void Awake()
        {
            logLevel = LogLevel.Debug;

            _ourNetId = GetComponent<MIVAREXNetObject>().NetID;

            // This means every layer except Player and NotGrabbable. The step, gap, wall and ledge
            // rays all ignore players through it.
            _allLayersExceptPlayers = ~(LayerMask.GetMask("Player") | LayerMask.GetMask("NotGrabbable"));

            _grabbableLayers = LayerMask.GetMask("Player") | LayerMask.GetMask("Default");

            _characterController = GetComponent<FallGuysCharacterController>();
            _navMeshAgent = GetComponent<NavMeshAgent>();
            _rigidBody = GetComponent<Rigidbody>();

            if (_navMeshAgent == null)
            {
                // If no navmesh edge is found this throws before the agent is added, so a bot
                // placed off the navmesh fails in Awake.
                VerifyNavmesh();

                _navMeshAgent = CachedGameObject.AddComponent<NavMeshAgent>();

                InitialiseNavMeshAgent();
            }
            else
            {
                LogWarning(name + " had pre-existing NavMeshAgent, which may not have the correct values");
            }
        }

        private void InitialiseNavMeshAgent()
        {
            _navMeshAgent.radius = _collisionRadius;
            _navMeshAgent.height = 2.0f;
            _navMeshAgent.baseOffset = 0.05f;
            _navMeshAgent.speed = 10.0f;
            _navMeshAgent.angularSpeed = 180.0f;
            _navMeshAgent.acceleration = 5.0f;
            _navMeshAgent.stoppingDistance = 0.25f;
            _navMeshAgent.autoTraverseOffMeshLink = true;
            _navMeshAgent.autoRepath = false;
            _navMeshAgent.autoBraking = true;
            _navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
            _navMeshAgent.avoidancePriority = 50;

            // The agent only plans. Position, rotation and up axis stay with the physics body, and
            // Steer feeds the body's position back into nextPosition. Turning these back on would
            // have the agent and the rigidbody fight over the transform.
            _navMeshAgent.updatePosition = false;
            _navMeshAgent.updateRotation = false;
            _navMeshAgent.updateUpAxis = false;

            // An agent created away from the navmesh surface reports errors. Warping it to the
            // current position puts it on the surface before any path is asked for.
            _navMeshAgent.Warp(CachedTransform.position);       // if we don't do this we get a bunch of errors to do with NavMeshAgent not being close enough to a position on the navmesh
        }

        private void OnEnable()
        {
            _state = WeHaveATail ? State.Fleeing : State.Chasing;

            // The first think happens straight away, without waiting for the staggered repeat.
            Think(); // Start thinking right away

            // Random.value lies between 0 and 1, so each bot's first repeat comes within one
            // second. This spreads the thinks of different bots across frames.
            var invokeDelay = UnityEngine.Random.value;                             // stagger the bots thinking to avoid an intial animation performance spike

            InvokeRepeating(Think, invokeDelay, _thinkPeriod);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        private void Update()
        {
            _timeInState += UnityEngine.Time.deltaTime;

            if (!GameState.IsGamePlaying)           // Don't do anything right now
            {
                return;
            }

            if (!_characterController.MotorAgent.IsActive)      // Don't do anything right now
            {
                return;
            }

            // Since the agent does not move the transform, its simulated position can drift from
            // the body after knocks or falls. Past the 5 m default tolerance it is stopped and put
            // back on the nearest navmesh point within 8.01 m.
            if (UnityEngine.Vector3.Distance(_navMeshAgent.nextPosition, CachedTransform.position) > _navMeshAgentDistanceTolerance)     // if the NavMshAgent's idealised position is too far away, snap them back on
            {
                LogDebug("[TailTagBotAI] Resetting NavMeshAgent position for " + name + " as it was too distant");
                _navMeshAgent.isStopped = true;
                _navMeshAgent.Warp(SceneQuery.FindNavmeshNearPosition(CachedTransform.position, 8.01f));
            }

            Act();
        }

        private void FixedUpdate()
        {
            Navigate();
        }

        private void Think()
        {
            GDbg.assert(_navMeshAgent.isActiveAndEnabled, "NavMeshAgent was disabled on bot", this);

            if (!GameState.IsGamePlaying)           // Don't do anything right now
            {
                return;
            }

            // Exceptions are logged, not thrown, so that one bad think does not stop the repeating
            // invoke.
            try
            {
                if (_state == State.Chasing)
                {
                    ThinkChasing();
                }
                else
                {
                    ThinkFleeing();
                }

                if (_attemptMantling)
                {
                    if (!_characterController.IsStunned)
                    {
                        ConsiderJumpingToMantle();
                        ConsiderGrabbingForMantle();
                        ConsiderActuallyMantling();
                    }

                    if (_doGrab)
                    {
                        // If a grab has not turned into a climb within the timeout (3 s by
                        // default), the grab is released. Otherwise the bot could hang on a wall
                        // for good.
                        if (_mantleAttemptStartTime + _mantleTimeOutDuration < UnityEngine.Time.time)
                        {
                            LogDebug($"{this} assuming mantle movement has failed - ending grab");
                            _doGrab = false;
                        }
                    }
                }

                // The agent can lose the navmesh after a fall. Once the body is back on the
                // ground, it is warped to navmesh within 0.5 m.
                if (!_navMeshAgent.isOnNavMesh && _characterController.IsTouchingGround)
                {
                    LogWarning(name + " was on floor but not on navmesh - attempting to move navmeshagent onto navmesh");
                    _navMeshAgent.Warp(SceneQuery.FindNavmeshNearPosition(CachedTransform.position, 0.5f));
                }
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.LogException(exception, this);
            }

        }

        private void ThinkChasing()
        {
            if (WeHaveATail)            // chaser now has a tail - stop chasing!
            {
                StartFleeing();
            }
            else
            {
                if (_navMeshAgent.pathPending)          // currently calculating a new path - wait for that...
                {
                    return;
                }

                if (!_characterController.IsTouchingGround)     // momentarily (or not) airborne - wait to regain control before re-evaluating
                {
                    return;
                }

                DecideWhetherToChangeTarget();

                UpdateObsoletePath();
            }
        }

        private void UpdateObsoletePath()
        {
            if (!_navMeshAgent.isOnNavMesh)     // we have the corners already baked - movement will still work for a bit even without being on the navmesh
            {
                return;
            }

            if (_navMeshAgent.path == null)     // NavMeshAgent is bugging out and has no path
            {
                return;
            }

            if (_navMeshAgent.pathPending)      // waiting for another path
            {
                return;
            }

            var repath = false;

            // A complete path is renewed on every think, every 0.5 s by default, because the
            // target keeps moving. Partial or invalid paths are only renewed when they have no
            // corners or end more than _repathDistance from the target.
            if (_navMeshAgent.pathStatus == NavMeshPathStatus.PathComplete)
            {
                repath = true;
            }
            else
            {
                var path = _navMeshAgent.path;

                if (path.corners.Length == 0)    // has the path we got actually ended up having nowhere to go? This sometimes happens
                {
                    LogDebug(name + " repathing to " + _characterTarget.name + " as path had no corners and was useless");
                    repath = true;
                }
                else
                {
                    // A partial path ends at the nearest reachable point. The gap between that
                    // point and the target shows how far the target is from anywhere the bot can
                    // reach.
                    var finalCorner = path.corners[path.corners.Length - 1];         // where the path says the target will be
                    var distanceToFinalCorner = UnityEngine.Vector3.Distance(_characterTarget.position, finalCorner);

                    if (distanceToFinalCorner > _repathDistance)      // we can't currently reach the target
                    {
                        LogDebug($"{name} repathing to {_characterTarget.name} as path ended {distanceToFinalCorner} away from target, " +
                            $"more than the allowed {_repathDistance}");
                        repath = true;
                    }
                }
            }

            if (repath)
            {
                SetPathToCharacter();
            }
        }

        private void DecideWhetherToChangeTarget()
        {
            // A tail holder within 2.5 m that is not the current target takes over, even in the
            // middle of a chase.
            var oppTarget = OpportunityTarget();

            if(oppTarget != null)
            {
                AssignNewCharacterTarget(oppTarget, "opportunity target");
            }

            if (_characterTarget == null)               // we have no target
            {
                var target = ChooseChasingTarget();
                AssignNewCharacterTarget(target, "had no prior target");
            }

            // This check also runs right after a new target is picked, so a freshly chosen target
            // without a tail is replaced at once.
            if (!SceneQuery.HasTail(_characterTarget))       // our target no longer has the tail
            {
                var target = ChooseChasingTarget();
                AssignNewCharacterTarget(target, "prior target no longer had tail");
            }

            var distanceToTarget = UnityEngine.Vector3.Distance(_characterTarget.position, CachedTransform.position);

            // The bot only gets bored if the target is still more than twice the grab distance
            // away (3 m by default). A target within reach after 15 s keeps being chased.
            if (_timeChasingThisTarget > _chaseTargetBoredomThreshold && distanceToTarget > _grabDistance * 2.0f)         // we've been chasing the same target a while and they're getting away - get bored, pick new target
            {
                var target = ChooseChasingTarget();
                AssignNewCharacterTarget(target, "prior target eluded us for too long");
            }
        }

        private void AssignNewCharacterTarget(UnityEngine.Transform newTarget, string reason = null)
        {
            LogDebug($"{name} starting to chase target {newTarget} {reason}");

            _characterTarget = newTarget;
            _timeChasingThisTarget = 0.0f;

            SetPathToCharacter();
        }

        private UnityEngine.Transform ChooseChasingTarget()
        {
            var chosenTarget = PickRandomTargetSuccessWeighted(_chaseTargetMinimumSuccessThreshold);

            // If the success-weighted pick gives nothing or returns the current target again, a
            // nearby tail holder is picked by distance, so a switch usually lands on someone new.
            if (chosenTarget == null || chosenTarget == _characterTarget)        // no selectable players with a successful history - pick a random nearby player instead
            {
                chosenTarget = PickRandomTargetDistanceWeighted();
            }

            return chosenTarget;
        }

        /// <summary>
        /// A bot answers from its own state timer. A human player answers from the tail accessory,
        /// so a human transform is expected to carry a TailTagAccessory.
        /// </summary>
        private static float PlayerSuccess(UnityEngine.Transform tr)
        {
            var aiController = tr.GetComponent<TailTagBotAI>();

            if (aiController != null)           // its an AI - we know how long they've held the tail for effectively (if they're currently fleeing) and that they're not holding it right now
            {
                return aiController.TimeWithTail;
            }
            else              // its a player - we know how long they've held the tail for and that they're not holding it right now
            {
                 var tailAccessory = tr.GetComponent<TailTagAccessory>();
                return tailAccessory.TimeWithAccessory;
            }
        }

        private UnityEngine.Transform PickRandomTargetSuccessWeighted(float minimumSuccessThreshold)
        {
            var playersWithScores = SceneQuery.AllPlayers(playerTransform =>
            {
                var success = PlayerSuccess(playerTransform);

                return success > minimumSuccessThreshold;
            });

            var playerTransforms = playersWithScores.ToList();

            if (playerTransforms.Count > 0)
            {

                return playerTransforms.Choice();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// These buffers are static, so every bot shares them. Each call fills them and reads them
        /// straight away, and the query returns at most 200 players.
        /// </summary>
        private static readonly UnityEngine.Transform[] _potentialTargets = new UnityEngine.Transform[200];
        private static readonly float[] _targetWeights = new float[200];

        private UnityEngine.Transform PickRandomTargetDistanceWeighted()
        {
            // Results come back nearest first, so the weights below line up with distance rank.
            var found = SceneQuery.GetPlayersOrderedByDistance(CachedTransform.position, _potentialTargets, SceneQuery.HasTail);

            if (found > 0)
            {
                Maths.FillWeights(_targetWeights, found, 0.25f);

                return _potentialTargets.WeightedRandomChoice(_targetWeights, found);
            }
            else
            {
                return null;
            }
        }

        private UnityEngine.Transform OpportunityTarget()
        {
            var nearestWithTail = SceneQuery.NearestPlayerToPositionWithTail(CachedTransform.position);

            if (nearestWithTail != _characterTarget)        // it's a candidate...
            {
                var distanceToNearestWithTail = UnityEngine.Vector3.Distance(nearestWithTail.position, CachedTransform.position);

                if (distanceToNearestWithTail < _opportunisticSwitchDistance)       // it's close enough
                {
                    return nearestWithTail;
                }
            }

            return null;
        }

        private void ThinkFleeing()
        {
            var distanceToTarget = UnityEngine.Vector3.Distance(CachedTransform.position, _positionTarget);

            // This counts in think periods, not real time. With 0.5 s periods and a 2 s threshold,
            // the bot picks a random spot on the fifth think spent arrived or without a path, when
            // the count reaches 2.5.
            if (distanceToTarget <= _navigationArrivalTolerance || !_navMeshAgent.hasPath)
            {
                _timeAtDestination += _thinkPeriod;
            }
            else
            {
                _timeAtDestination = 0.0f;
            }

            if (!WeHaveATail)            // fleer no longer has a tail - stop fleeing!
            {
                StartChasing();
            }
            else
            {
                if (_navMeshAgent.pathPending)          // currently calculating a new path - wait for that...
                {
                    return;
                }

                if(!_navMeshAgent.isOnNavMesh)      // waiting on code elsewhere to pick us back up off the floor before setting back on the NavMesh
                {
                    return;
                }

                // For the first 5 s after getting the tail, any existing path is kept, so the bot
                // stays near the chasers longer.
                if (_timeInState < 5.0f && _navMeshAgent.hasPath)       // favour hanging around close to chasers a bit longer, making it a bit more likely they'll have a shot at being caught
                {
                    return;
                }

                if (!_characterController.IsTouchingGround)     // momentarily (or not) airborne - wait to regain control before re-evaluating
                {
                    return;
                }

                var ourPosition = CachedTransform.position;

                var nearestWithoutTransform = SceneQuery.NearestPlayerToPositionWithoutTail(ourPosition);         // get a target that doesn't have the tail, so we can move away from them
                var targetPosition = nearestWithoutTransform.position;
                var distanceToNearestWithoutTail = UnityEngine.Vector3.Distance(ourPosition, targetPosition);

                if (distanceToNearestWithoutTail <= _findNewFleeingPositionDistance)        // they're close - try to figure out whether we want to move
                {
                    var pickFleeingPosition = SceneQuery.PickFleeingPosition(CachedTransform, targetPosition);

                    var distanceToFleeingPosition = UnityEngine.Vector3.Distance(ourPosition, pickFleeingPosition);

                    // The fleeing position is within arrival tolerance of where the bot already
                    // stands, so there is no better spot and nothing is requested.
                    if (distanceToFleeingPosition <= _navigationArrivalTolerance)        // there's nowhere good to go - stay still       
                    {
                        return;
                    }

                    // Without this check, every think would request the same path again and reset
                    // the agent's progress.
                    if (FollowingPathToDestination(pickFleeingPosition))    // if we're already following a path to this destination, we don't need to repath to it
                    {
                        return;
                    }

                    _positionTarget = pickFleeingPosition;

                    LogDebug($"{name} pathing to {_positionTarget} to flee from {nearestWithoutTransform}, " +
                        $"who is currently {distanceToNearestWithoutTail} away at {targetPosition}");
                    
                    SetPathToLocation();
                }

                // This can run on the same think as the pursuer check above, and then the random
                // position replaces the fleeing one.
                if (_timeAtDestination > _fleeTargetBoredomThreshold)       // we've been at our current destination a long time and they're still around - find somewhere new
                {
                    var pickFleeingPosition = SceneQuery.PickRandomPosition(CachedTransform);

                    _positionTarget = pickFleeingPosition;

                    LogDebug($"{name} pathing to {_positionTarget} as we're bored of standing still");
                    
                    SetPathToLocation();
                }
            }
        }

        private bool FollowingPathToDestination(UnityEngine.Vector3 position)
        {
            return _navMeshAgent.hasPath && UnityEngine.Vector3.Distance(_navMeshAgent.destination, position) <= _navigationArrivalTolerance;
        }

        private void StartChasing()
        {
            LogDebug(name + " starting chasing");

            _state = State.Chasing;
            _timeInState = 0.0f;

            // positiveInfinity marks "no position target". UltimateDestination then falls back to
            // the character target.
            _positionTarget = UnityEngine.Vector3.positiveInfinity;

            _navMeshAgent.ResetPath();
        }

        private void StartFleeing()
        {
            LogDebug(name + " starting fleeing");

            _state = State.Fleeing;
            _timeInState = 0.0f;
            _timeChasingThisTarget = 0.0f;

            // The chase target is cleared so that after fleeing the next chase starts with a fresh
            // choice.
            _characterTarget = null;

            _navMeshAgent.ResetPath();
        }

        private void Act()
        {
            if (!GameState.IsGamePlaying)           // Don't do anything right now
            {
                return;
            }

            // This is called every frame so the grab input follows _doGrab continuously, both
            // holding and releasing.
            TryGrab(_doGrab);

            // Requests made during the timeout stay pending in _doJump and fire once 0.2 s have
            // passed since the last jump.
            if (_doJump && UnityEngine.Time.time > _lastJumpTime + _jumpTimeout)
            {
                TryJump();
                _lastJumpTime = UnityEngine.Time.time;
                _doJump = false;
            }

            // Off-mesh links are only auto-traversed while grounded, so a mid-air bot's agent does
            // not jump ahead across a link the body has not reached.
            _navMeshAgent.autoTraverseOffMeshLink = _characterController.IsTouchingGround;

            if (_characterController.CanMove)
            {
                _navMeshAgent.speed = _navMeshAgentMaxSpeed;
            }
            else
            {
                _navMeshAgent.speed = 0.0f;
            }

            if (_state == State.Chasing)
            {
                ActChasing();
            }
            else
            {
                ActFleeing();
            }
        }

        private void Navigate()
        {
            FollowOffMeshLinks();

            NavigateConsiderJumping();

            Steer();

            var distanceToDestination = UnityEngine.Vector3.Distance(CachedTransform.position, _navMeshAgent.destination);

            // Dropping the path on arrival makes hasPath false. That stops steering and, when
            // fleeing, starts the time-at-destination count.
            if (distanceToDestination <= _navigationArrivalTolerance)       // arrived - drop the path
            {
                _navMeshAgent.ResetPath();
            }
        }

        private void FollowOffMeshLinks()
        {
            if (_navMeshAgent.isOnOffMeshLink)
            {
                var offMeshLinkData = _navMeshAgent.currentOffMeshLinkData;

                var offMeshLinkPath = offMeshLinkData.endPos - offMeshLinkData.startPos;

                // Squared speeds are compared to avoid a square root. The link vector is not
                // normalised, so for a link of length L the test means the cosine to the link
                // direction must exceed 0.5 / L. Longer links allow wider angles.
                if (_rigidBody.velocity.sqrMagnitude > (_minVelocityToJumpAcrossLink * _minVelocityToJumpAcrossLink) &&
                    UnityEngine.Vector3.Dot(offMeshLinkPath, _rigidBody.velocity.normalized) > _minDirectionDotProductToJumpAcrossLink)       // if the dot product is > 0 then our velocity is at least partially in the same direction as the off mesh link suggests
                {
                    LogDebug($"{this} jumping at Off Mesh Link");
                    _doJump = true;
                }
            }
        }

        private void Steer()
        {
            if (!_characterController.CanMove)          // can't move - no steering path
            {
                return;
            }

            if(!_navMeshAgent.hasPath)
            {
                return;
            }

            var cachedPosition = CachedTransform.position;

            var desiredSteeringVector = GetSteeringVector();

            DebugExtensions.DrawArrow(cachedPosition, desiredSteeringVector, UnityEngine.Color.red);

            if (desiredSteeringVector.sqrMagnitude > 0.0f)        // want to steer in a direction
            {
                var moveInputVector = desiredSteeringVector.normalized;           // switch back to unit input vector

                if (!_characterController.IsTouchingGround)
                {
                    moveInputVector *= _airborneSteerMultiplier;                // limit airborne steering
                }

                TryMove(moveInputVector);
            }

            // This keeps the agent's idealised position close to the real body. With a fixed step
            // of 0.02 s and the default scale of 5, the threshold is 0.1 m, and the agent is moved
            // to the body position plus 0.1 times the steering vector.
            var distance = UnityEngine.Vector3.Distance(_navMeshAgent.nextPosition, CachedTransform.position);
            float scaledDeltaTime = UnityEngine.Time.fixedDeltaTime * _progressScale;

            if (distance > scaledDeltaTime)                         // we're too far away from our idealised position on the path - move that idealised position forward a bit
            {
                var displacement = desiredSteeringVector * UnityEngine.Time.fixedDeltaTime * _progressScale;
                
                // Only nextPosition is written, never the orientation, so path planning keeps
                // working from a consistent pose.
                _navMeshAgent.nextPosition = cachedPosition + displacement;       // if we change the orientation of the character then it'll throw off the path planning
            }
        }

        private UnityEngine.Vector3 GetSteeringVector()
        {
            var desiredVelocity = _navMeshAgent.desiredVelocity;

            // get the difference between where we're trying to go, and where we currently are, so the bots more readily respond to changing circumstances

            var stickVelocity = desiredVelocity - _rigidBody.velocity;      

            // Vertical input survives only when the wanted vertical change is 2 or more. Below
            // that, the y part comes mostly from slope height changes and would only blur the
            // horizontal direction.
            if (stickVelocity.y < 2.0f)          // if we don't want to jump, strip vertical input away - gives a bit more precision, as we're otherwise subject to the changing heights of slopes etc...
            {
                var magnitudeOfStickVelocity = stickVelocity.magnitude;

                stickVelocity = new UnityEngine.Vector3(stickVelocity.x, 0.0f, stickVelocity.z);

                // We'll drop a bit of speed going off-axis, this keeps speed consistent
                stickVelocity = stickVelocity.normalized * magnitudeOfStickVelocity;
            }

            return stickVelocity;
        }

        private void ActChasing()
        {
            if (_characterTarget != null)
            {
                _timeChasingThisTarget += UnityEngine.Time.deltaTime;
            }
            else
            {
                _timeChasingThisTarget = 0.0f;
            }

            if (!_characterController.CanMove)
            {
                return;
            }

            if (_characterTarget != null)
            {
                var distanceToTarget = UnityEngine.Vector3.Distance(_characterTarget.position, CachedTransform.position);

                if (distanceToTarget <= _grabDistance)     // we're close enough to grab
                {
                    if (_bypassGrabToSteal)
                    {
                        var targetNetId = _characterTarget.GetComponent<MIVAREXNetObject>().NetID;
                    }
                    else
                    {
                        TryGrab(true);
                    }
                }
            }

            if (WeHaveATail)        // we've got the tail - stop chasing, start fleeing!
            {
                StartFleeing();
                // Thinking at once sets up a flee path straight away, without waiting up to a full
                // think period.
                Think();
            }
        }

        private void ActFleeing()
        {

        }

        private void NavigateConsiderJumping()
        {
            if (!_characterController.CanJump)
            {
                return;
            }

            var cachedTransform = CachedTransform;

            var characterPosition = cachedTransform.position;
            var characterFacing = cachedTransform.forward;
            var characterVelocity = _rigidBody.velocity;

            // how far we'll move in as long as it takes us to start a jump and reach new interesting movement

            var movementDuringJump = characterVelocity * _jumpLookAheadTimeSeconds;

            Vector3 jumpCheckPosition;

            // A squared length of 0.25 is 0.5 m of travel within the look-ahead time. Below that,
            // the bot just probes 0.15 m past its collision radius.
            if (movementDuringJump.sqrMagnitude > 0.25f)        // we're moving fast enough to bother with explicitly looking forward
            {
                jumpCheckPosition = characterPosition + (_collisionRadius * characterFacing) + movementDuringJump;
            }
            else                                            // poke forward a little
            {
                jumpCheckPosition = characterPosition + ((_collisionRadius + 0.15f) * characterFacing);
            }

            var movingFastEnough = characterVelocity.sqrMagnitude > _minJumpSpeed * _minJumpSpeed;

            var stepCheckPositionVis2 = jumpCheckPosition + (UnityEngine.Vector3.up * _headHeight);
            // The ray starts at head height and travels 1.9 - 1.0 = 0.9 m down with the defaults.
            // It only hits surfaces between 1.0 m and 1.9 m above the check point, which makes
            // them steps and not floor.
            var stepCheckPositionVis2Down = UnityEngine.Vector3.down * (_headHeight - _minStepHeight);
            DebugExtensions.DrawArrow(stepCheckPositionVis2, stepCheckPositionVis2Down, UnityEngine.Color.cyan);

            if (StepJustAhead(jumpCheckPosition, out var hit) && movingFastEnough)
            {
                var heightDifference = hit.point.y - jumpCheckPosition.y;

                // The height is measured from the check point, which lies on the bot's own level,
                // not from the ground under the step.
                if (heightDifference <= _maxStepHeight)
                {
                    LogDebug($"{this} jumping to attempt to climb a step");
                    _doJump = true;
                    return;
                }
            }

            // If we didn't do a jump above check for less distance jumps

            var longerJumpCheckPosition = cachedTransform.position + (characterVelocity * 1.0f);        // check a metre ahead at current velocity

            // Each probe starts 1 m up and reaches 2 m down, so it finds ground within 1 m below
            // the probe point. A gap means no ground just ahead but ground again further out.
            var noObstacleEarly = !UnityEngine.Physics.Raycast(
                jumpCheckPosition + UnityEngine.Vector3.up, UnityEngine.Vector3.down, out hit, 2.0f, _allLayersExceptPlayers, triggerInteraction: UnityEngine.QueryTriggerInteraction.Ignore);

            var anticipateObstacle = UnityEngine.Physics.Raycast(
                longerJumpCheckPosition + UnityEngine.Vector3.up, UnityEngine.Vector3.down, out hit, 2.0f, _allLayersExceptPlayers, triggerInteraction: UnityEngine.QueryTriggerInteraction.Ignore);

            if (movingFastEnough && noObstacleEarly && anticipateObstacle)
            {
                LogDebug($"{this} jumping to attempt to clear a gap");
                _doJump = true;
            }
        }

        private bool StepJustAhead(UnityEngine.Vector3 stepCheckPosition, out UnityEngine.RaycastHit hit)
        {
            var stepCheck = UnityEngine.Physics.Raycast(
                stepCheckPosition + (UnityEngine.Vector3.up * _headHeight),
                        UnityEngine.Vector3.down, out hit, _headHeight - _minStepHeight, _allLayersExceptPlayers, triggerInteraction: UnityEngine.QueryTriggerInteraction.Ignore);

            return stepCheck;
        }

        private void ConsiderJumpingToMantle()
        {
            if (!_characterController.CanJump)
            {
                return;
            }

            if (_characterController.IsMantling)    // currently trying to mantle - no more thought/repositioning needed...
            {
                return;
            }

            // The cooldown counts from _mantleAttemptStartTime, which is only set when a grab
            // actually happens. Jumps that never led to a grab start no cooldown.
            if (_mantleAttemptStartTime + _mantleCooldownDuration > UnityEngine.Time.time)          // in cooldown period from previous mantle attempt - don't consider again yet, to avoid unnecessary jump repetitions
            {
                return;
            }

            var cachedTransform = CachedTransform;
            var position = cachedTransform.position;
            var facing = cachedTransform.forward;
            var facing2D = new UnityEngine.Vector2(facing.x, facing.z);

            var destination = UltimateDestination;
            var closing = destination - position;
            var closing2D = new UnityEngine.Vector2(closing.x, closing.z);
            
            var dot = UnityEngine.Vector2.Dot(facing2D, closing2D.normalized);

            // 0.75 is a heading within about 41 degrees of the destination, measured on the
            // horizontal plane only.
            if (dot < 0.75f)        // we're not pointing towards our ultimate destination - don't waste time trying to mantle
            {
                return;
            }

            // Are there mantleable things around?

            var mantleableWallAhead = IsMantleableWallAhead(position, facing);

            if (!mantleableWallAhead)       // no wall to mantle - we can exit now
            {
                return;
            }

            // This result is only logged. The jump below depends only on the wall check.
            var mantleablePlatformAhead = IsMantleablePlatformAhead(cachedTransform, facing);

            LogDebug($"{name} spotted mantling opportunity! isMantleablePlatformAhead={mantleablePlatformAhead}");

            // Do we want to jump and do the mantle?

            if (_characterController.IsTouchingGround)      // currently on the ground but there is something to mantle ahead - jump, and then try to mantle 
            {
                LogDebug($"{this} jumping with a view to mantling");
                _doJump = true;
                // This flag links the jump to the later grab and climb steps. It is cleared only
                // when the climb-up state is reached.
                _wantsToMantle = true;
            }
        }

        private void ConsiderGrabbingForMantle()
        {
            if (!_wantsToMantle)        // not in the middle of a mantle - no need for grab logic
            {
                return;
            }
            else if (!_characterController.IsTouchingGround)        // airborne - check if we've come off the ground to try and grab
            {
                var ray_origin = CachedTransform.position;
                var ray_direction = CachedTransform.forward;

                // layers possible to grab onto
                var moverLayers = _grabbableLayers;

                // The grab ray uses player and Default layers, so the mantle grab can also catch
                // other players.
                var hasHit = UnityEngine.Physics.Raycast(ray_origin, ray_direction, _grabDistance, moverLayers);

                if (hasHit)
                {
                    LogDebug($"{this} grabbing with a view to mantling");
                    _doGrab = true;

                    // keep track of time during climb so we can exit
                    _mantleAttemptStartTime = UnityEngine.Time.time;
                }
            }
        }

        private void ConsiderActuallyMantling()
        {
            if (!_wantsToMantle)        // not in the middle of a mantle - no need for grab logic
            {
                return;
            }

            var mantleFunction = _characterController.MotorAgent.GetMotorFunction<MotorFunctionMantle>();

            // While the mantle is in its grab state, the bot keeps pushing forward to start the
            // climb.
            if (mantleFunction.CurrentID == _mantleGrabStateId)              // we grabbed it & jumped, we want to go for it!
            {
                LogDebug($"{this} performing mantle movement");
                TryMove(_characterController.CachedTransform.forward.normalized);
            }
            else if (mantleFunction.CurrentID == _mantleClimbUpStateId)      // we are on our way up the climb, end grab
            {
                LogDebug($"{this} assuming mantle movement has begun - ending grab, resetting _wantsToMantle");
                _doGrab = false;
                _wantsToMantle = false;
            }
        }

        private bool IsMantleableWallAhead(UnityEngine.Vector3 position, UnityEngine.Vector3 facing)
        {
            var result = false;

            var wallCheckStart = position + UnityEngine.Vector3.up * _headHeight;

            if (UnityEngine.Physics.Raycast(wallCheckStart, facing, out var hit, _mantleGrabForwardDistance, _allLayersExceptPlayers, triggerInteraction: UnityEngine.QueryTriggerInteraction.Ignore))
            {
                var rigidBody = hit.rigidbody;

                if (rigidBody != null
                    && rigidBody.velocity.magnitude <= _maxMantleTargetVelocity
                    && rigidBody.angularVelocity.x <= _maxMantleTargetAngularVelocity
                    && rigidBody.angularVelocity.y <= _maxMantleTargetAngularVelocity
                    && rigidBody.angularVelocity.z <= _maxMantleTargetAngularVelocity)
                {
                    result = true;
                }
            }

            return result;
        }

        private bool IsMantleablePlatformAhead(UnityEngine.Transform ourTransform, UnityEngine.Vector3 facing)
        {
            var result = false;

            var platformCheckStart = ourTransform.position + (facing * 1.0f);
            // The ray starts 2 × 2.5 = 5 m up, 1 m ahead, and reaches 2.625 m down. It hits
            // surfaces between about 2.4 m and 5 m above the bot's feet.
            var platformCheckPosition = platformCheckStart + (UnityEngine.Vector3.up * _mantlePlatformHeight * 2.0f);
            var distance = _mantlePlatformHeight * 1.05f;

            if (UnityEngine.Physics.Raycast(platformCheckPosition, UnityEngine.Vector3.down, out var hit, distance, _allLayersExceptPlayers, triggerInteraction: UnityEngine.QueryTriggerInteraction.Ignore))
            {
                result = true;
            }

            return result;
        }

        private void SetPathToCharacter()
        {
            var characterPosition = _characterTarget.position;
            var properDestination = characterPosition;
            var distanceToTarget = UnityEngine.Vector3.Distance(characterPosition, CachedTransform.position);

            if (_anticipationTime > 0.0f)
            {
                var characterRigidBody = _characterTarget.GetComponent<Rigidbody>();            // modify position to put the path ahead of the target the faster they're moving, but only ever as far ahead as they are behind

                var characterVelocity = characterRigidBody != null ? characterRigidBody.velocity : UnityEngine.Vector3.zero;
                var characterMovementExtension = characterVelocity * _anticipationTime;
                // The lead is capped at the current distance to the target, so the destination is
                // never further past the target than the bot is behind it. A target 4 m away
                // running at 10 m/s with 0.75 s anticipation gives a 7.5 m lead, which is cut to 4
                // m.
                characterMovementExtension = UnityEngine.Vector3.ClampMagnitude(characterMovementExtension, distanceToTarget);

                var buffedPosition = characterPosition + characterMovementExtension;

                properDestination = buffedPosition;
            }

            LogDebug($"{name} setting NMA path towards target {_characterTarget} at {characterPosition}");

            _navMeshAgent.SetDestination(properDestination);
            _navMeshAgent.isStopped = false;
        }

        private void SetPathToLocation()
        {
            GDbg.assert(_navMeshAgent.isOnNavMesh, null);

            var locationPosition = _positionTarget;

            LogDebug($"{name} setting NMA path towards target {_positionTarget}");

            _navMeshAgent.SetDestination(locationPosition);
            _navMeshAgent.isStopped = false;
        }

        private void VerifyNavmesh()
        {
            var navMeshFound = NavMesh.FindClosestEdge(CachedTransform.position, out var hitNavMesh, -1);

            if (!navMeshFound)
            {
                throw new Exception("Bot " + name + " could not find Navmesh near position");
            }
        }

        private void OnDrawGizmosSelected()
        {
            var botPosition = CachedTransform.position;

            var text = "Bot: " + name + "\n";
            text += $"IsOnNavMesh: {_navMeshAgent.isOnNavMesh}\n";
            text += $"HasPath: {_navMeshAgent.hasPath}\n";
            text += $"PathPending: {_navMeshAgent.pathPending}\n";
            text += $"PathStatus: {_navMeshAgent.pathStatus}\n";
            text += $"Touching Ground: {_characterController.IsTouchingGround}\n";      // this triggers a physics check

            if (_state == State.Chasing)
            {
                text += $"TimeChasingTarget: {_timeChasingThisTarget:F2}";
            }

            GizmosUtils.DrawText(UnityEngine.GUI.skin, text, botPosition, UnityEngine.Color.white, 12, 100.0f); ;

            switch (_state)
            {
                case State.Chasing:

                    if (_characterTarget != null)
                    {
                        UnityEngine.Gizmos.color = UnityEngine.Color.cyan;
                        var targetPosition = _characterTarget.position;

                        UnityEngine.Gizmos.DrawLine(botPosition, targetPosition);

                        var toTarget = targetPosition - botPosition;
                        var offset = toTarget.normalized * 3.0f;
                        GizmosUtils.DrawText(UnityEngine.GUI.skin, "Target: " + _characterTarget.name, botPosition + offset, UnityEngine.Color.cyan, 15, 2.0f);
                    }
                    break;

                case State.Fleeing:

                    UnityEngine.Gizmos.color = UnityEngine.Color.green;
                    UnityEngine.Gizmos.DrawLine(CachedTransform.position, _positionTarget);

                    break;
            }
        }

        private enum State
        {
            Chasing,
            Fleeing
        }
    }

}
