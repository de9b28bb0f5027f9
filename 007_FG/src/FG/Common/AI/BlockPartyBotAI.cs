/*
 * Drives one bot by feeding a move direction, jumps and dives into the base controller on each
 * physics tick. Waypoint sets arrive through a broadcast event and are appended in arrival order.
 * The bot works through them one set and one row at a time, and it commits to a target only once
 * that target is close enough in z and a short random delay has passed. While it has no target it
 * wanders between random points in a fixed box. Jump and dive attempts share one throttle
 * timestamp, and waypoint pickup and wandering share another.
 */
using System.Collections.Generic;
using static Levels.BlockParty.COMMON_ScrollingSceneRandomiser;
using UnityEngine;

namespace FG.Common.AI
{
    public class BlockPartyBotAI : BotController
    {
        /// <summary>
        /// The nearest waypoint in a row becomes a candidate only once its z is below this value.
        /// </summary>
        [SerializeField] private float _waypointZToStartTargetting = -15f;
        [SerializeField] private float _maxBotZ = -25f;
        /// <summary>
        /// A jump is attempted when the target lies within x to either side and less than z ahead;
        /// any negative z also qualifies.
        /// </summary>
        [SerializeField] private Vector3 _waypointDistToTryJump = new Vector3(3.5f, 0, 2.5f);
        [SerializeField] private float _minSpeedForDive = 5f;
        /// <summary>
        /// The dive odds are one in this value: Random.Range(0, 100) == 0 holds for one of the 100
        /// integers 0 to 99.
        /// </summary>
        [SerializeField] private int _diveWhenJumpingChance = 100;
        [SerializeField] private int _diveWhenRunningChance = 100;
        [SerializeField] private float _distForNewRandomPos = 2.5f;
        [SerializeField] private float _minTimePerJumpDiveAttempt = 0.1f;
        [SerializeField] private float _maxTimePerJumpDiveAttempt = 0.1f;
        /// <summary>
        /// These are the corners of the wander box: y is ignored, and x and z are each drawn
        /// uniformly between the two corners.
        /// </summary>
        [SerializeField] private Vector3 _randomPosMin = new Vector3(-10.5f, 0f, -37.5f);
        [SerializeField] private Vector3 _randomPosMax = new Vector3(20.5f, 0f, -25f);
        /// <summary>
        /// This is the half-range of a random offset drawn per target, so bots aiming at the same
        /// waypoint spread out.
        /// </summary>
        [SerializeField] private Vector3 _waypointVariance = new Vector3(1.5f, 0f, .25f);
        [SerializeField] private float _minDelayBeforeWaypointMovementTime = .25f;
        [SerializeField] private float _maxDelayBeforeWaypointMovementTime = .75f;
        [SerializeField] private float _minDelayBeforeRandomMovementTime = 1f;
        [SerializeField] private float _maxDelayBeforeRandomMovementTime = 2.5f;

        /// <summary>
        /// Waypoint sets are stored in arrival order, and _currentWallSegmentWaypointsIndex only
        /// moves forward through them.
        /// </summary>
        private List<BotAIWaypoints> _allWaypoints = new List<BotAIWaypoints>();
        private BotAIWaypoints.WaypointDef _currentWaypointTarget;
        private int _currentWallSegmentWaypointsIndex = 0;
        private int _currentWaypointIndex = 0;
        /// <summary>
        /// PositiveInfinity marks a timer as not started. The jump timer starts on first use and is
        /// re-armed after each attempt, while _startMovingTimestamp goes back to infinity once its
        /// delay has elapsed.
        /// </summary>
        private float _nextJumpTimestamp = float.PositiveInfinity;
        private float _startMovingTimestamp = float.PositiveInfinity;

        private Vector3 _currentWaypointTargetPosOffset;
        private Vector3 _currentWaypointTargetPos;
        /// <summary>
        /// Vector3.zero here also means that no wander goal has been chosen yet.
        /// </summary>
        private Vector3 _defaultPos;
        private Vector3 _currentVelocity;

        private Events.EventSystem.Handle _scrollingSectionCreatedEventHandler;
        
        private void Start()
        {
            _characterController = GetComponent<FallGuysCharacterController>();
            // The handle is kept so that OnDestroy can remove this listener.
            _scrollingSectionCreatedEventHandler = Events.Broadcaster.Instance.Register<ScrollingSectionCreatedEvent>(
                evt =>
                {
                    ParseWaypoints(evt.Waypoints);
                }
            );
        }

        private void OnDestroy()
        {
            Events.Broadcaster.Instance.Deregister(_scrollingSectionCreatedEventHandler);
        }

        private void ParseWaypoints(BotAIWaypoints waypoints)
        {
            _allWaypoints.Add(waypoints);
        }

        public void FixedUpdate()
        {
            // Skip update while offline
            if (Physics.autoSimulation == false)
                return;
            
            // The move input is cleared first, so the bot stands still on any tick where no later
            // branch sets a direction, such as while a pickup or wander delay is running.
            TryMove(Vector3.zero);

            // Select waypoint target
            if (_currentWaypointTarget == null && _currentWallSegmentWaypointsIndex < _allWaypoints.Count)
            {
                SelectWaypoint();
            }

            // Update position to new offset position in case we have a target
            if (_currentWaypointTarget != null)
            {
                // The position is re-read from the transform every tick so a moving waypoint is
                // followed, and the random offset stays the same until the target changes.
                _currentWaypointTargetPos = _currentWaypointTarget.Transform.position + _currentWaypointTargetPosOffset;
            }

            // Check distance
            if (_currentWaypointTarget != null && _currentWaypointTargetPos.z < CachedTransform.position.z)
            {
                // A target counts as passed once its z falls behind the bot's z.
                HandlePassingWaypoint();
            }

            // Update velocity
            _currentVelocity = _characterController.RigidBody.velocity;

            // Move the bot
            if (_currentWaypointTarget != null)
            {
                // While the target is still beyond _maxBotZ, only the sideways part is steered on;
                // the forward part is used once the target reaches that z.
                Vector3 dirToWaypoint = (_currentWaypointTargetPos - CachedTransform.position);

                // Stop bots from going to far back
                if (_currentWaypointTargetPos.z > _maxBotZ)
                    dirToWaypoint.z = 0;

                // Attempt to jump
                if (_currentWaypointTarget.Jump &&
                    dirToWaypoint.z < _waypointDistToTryJump.z &&
                    Mathf.Abs(dirToWaypoint.x) < _waypointDistToTryJump.x
                )
                {
                    TryJumpDiveOverJump();
                }
                else
                {
                    TryRandomDive();
                }

                // The vector is normalized before y is dropped, so a height difference makes the
                // horizontal input shorter than 1.
                dirToWaypoint.Normalize();
                dirToWaypoint.y = 0;
                TryMove(dirToWaypoint);
            }
            else
            {
                // With no target, the bot is either waiting out the pickup delay or has used up
                // every set it received.
                MoveRandomly();
            }
        }

        /// <summary>
        /// Target pickup takes two calls. The first call with an eligible candidate starts a random
        /// 0.25 to 0.75 s delay, and a call after that delay commits the nearest waypoint at that
        /// moment with a fresh offset. The candidate is recomputed on every call, so it can differ
        /// from the one that started the delay.
        /// </summary>
        private void SelectWaypoint()
        {
            BotAIWaypoints.WaypointDef newTarget = PickNearestWaypoint(_allWaypoints[_currentWallSegmentWaypointsIndex].OrderedWaypoints[_currentWaypointIndex].Waypoints);
            if (newTarget.Transform.position.z < _waypointZToStartTargetting)
            {
                if (_startMovingTimestamp == float.PositiveInfinity)
                {
                    _startMovingTimestamp = Time.time + Random.Range(_minDelayBeforeWaypointMovementTime, _maxDelayBeforeWaypointMovementTime);
                }
                else if (Time.time > _startMovingTimestamp)
                {
                    _startMovingTimestamp = float.PositiveInfinity;
                    _currentWaypointTarget = newTarget;
                    _currentWaypointTargetPosOffset = new Vector3(Random.Range(-_waypointVariance.x, _waypointVariance.x), 0, Random.Range(-_waypointVariance.z, _waypointVariance.z));
                }
            }
        }

        /// <summary>
        /// If another row follows in the current set, the row index advances. A linked waypoint
        /// carries the bot straight to LinkedWaypointIndex in the next row; otherwise the target is
        /// dropped and SelectWaypoint picks again. After the last row the bot moves to the next
        /// set, and past the last set it wanders until another set arrives.
        /// </summary>
        private void HandlePassingWaypoint()
        {
            // Update waypoints
            if (_currentWaypointIndex < _allWaypoints[_currentWallSegmentWaypointsIndex].OrderedWaypoints.Length - 1)
            {
                _currentWaypointIndex++;
                if (_currentWaypointTarget.HasLinkedWaypoint)
                {
                    _currentWaypointTarget = _allWaypoints[_currentWallSegmentWaypointsIndex].OrderedWaypoints[_currentWaypointIndex].Waypoints[_currentWaypointTarget.LinkedWaypointIndex];
                    _currentWaypointTargetPosOffset = new Vector3(Random.Range(-_waypointVariance.x, _waypointVariance.x), 0, Random.Range(-_waypointVariance.z, _waypointVariance.z));
                }
                else
                {
                    _currentWaypointTarget = null;
                }
            }
            else
            {
                _currentWaypointIndex = 0;
                _currentWallSegmentWaypointsIndex++;
                _currentWaypointTarget = null;
            }
        }

        /// <summary>
        /// With the default 0.1 s throttle, one attempt is made per interval. The bot jumps if the
        /// controller allows it; otherwise it may dive when faster than _minSpeedForDive, at
        /// one-in-_diveWhenJumpingChance odds.
        /// </summary>
        private void TryJumpDiveOverJump()
        {
            if (_nextJumpTimestamp == float.PositiveInfinity)
            {
                _nextJumpTimestamp = Time.time + Random.Range(_minTimePerJumpDiveAttempt, _maxTimePerJumpDiveAttempt);
            }

            if (Time.time > _nextJumpTimestamp)
            {
                _nextJumpTimestamp = Time.time + Random.Range(_minTimePerJumpDiveAttempt, _maxTimePerJumpDiveAttempt);
                if (_characterController.CanJump)
                {
                    TryJump();
                }
                else if (_currentVelocity.magnitude > _minSpeedForDive && _characterController.CanDive && Random.Range(0, _diveWhenJumpingChance) == 0)
                {
                    TryDive();
                }
            }
        }

        /// <summary>
        /// This uses the same throttle and timestamp as the jump path but only ever dives, with
        /// _diveWhenRunningChance odds.
        /// </summary>
        private void TryRandomDive()
        {
            if (_nextJumpTimestamp == float.PositiveInfinity)
            {
                _nextJumpTimestamp = Time.time + Random.Range(_minTimePerJumpDiveAttempt, _maxTimePerJumpDiveAttempt);
            }

            if (Time.time > _nextJumpTimestamp)
            {
                _nextJumpTimestamp = Time.time + Random.Range(_minTimePerJumpDiveAttempt, _maxTimePerJumpDiveAttempt);
                if (_currentVelocity.magnitude > _minSpeedForDive && _characterController.CanDive && Random.Range(0, _diveWhenRunningChance) == 0)
                {
                    TryDive();
                }
            }
        }

        /// <summary>
        /// A new wander point is picked after a 1 to 2.5 s delay when none exists or the bot is
        /// within _distForNewRandomPos of the current one; otherwise the bot walks toward it.
        /// </summary>
        private void MoveRandomly()
        {
            Vector3 dirToDefault = (_defaultPos - CachedTransform.position);
            if (_defaultPos == Vector3.zero || dirToDefault.magnitude < _distForNewRandomPos)
            {
                if (_startMovingTimestamp == float.PositiveInfinity)
                {
                    _startMovingTimestamp = Time.time + Random.Range(_minDelayBeforeRandomMovementTime, _maxDelayBeforeRandomMovementTime);
                }
                else if (Time.time > _startMovingTimestamp)
                {
                    _startMovingTimestamp = float.PositiveInfinity;
                    _defaultPos = new Vector3(Random.Range(_randomPosMin.x, _randomPosMax.x), 0, Random.Range(_randomPosMin.z, _randomPosMax.z));
                }
            }
            else
            {
                dirToDefault.Normalize();
                dirToDefault.y = 0;
                // A random scale from 0 to 1 on each tick makes the walking speed jitter.
                dirToDefault = dirToDefault * Random.Range(0.0f, 1.0f);
                TryMove(dirToDefault);
            }
        }

        /// <summary>
        /// Only x distance is compared and z is ignored; on a tie the earlier entry is kept. For
        /// example, a bot at x 2 and waypoints at x 0, 5 and 3 give distances 2, 3 and 1, so the
        /// third waypoint is chosen.
        /// </summary>
        private BotAIWaypoints.WaypointDef PickNearestWaypoint(BotAIWaypoints.WaypointDef[] waypoints)
        {
            BotAIWaypoints.WaypointDef pick = _allWaypoints[_currentWallSegmentWaypointsIndex].OrderedWaypoints[_currentWaypointIndex].Waypoints[0];
            float minDistance = Mathf.Abs(pick.Transform.position.x - CachedTransform.position.x);
            float minDistanceFoundSoFar = minDistance;

            // Find the shortest distance amongst the waypoints.
            if (waypoints.Length > 1)
            {
                for (int i = 1; i < waypoints.Length; i++)
                {
                    BotAIWaypoints.WaypointDef waypointDef = waypoints[i];
                    minDistance = Mathf.Abs(waypointDef.Transform.position.x - CachedTransform.position.x);
                    if (minDistance < minDistanceFoundSoFar)
                    {
                        pick = waypointDef;
                        minDistanceFoundSoFar = minDistance;
                    }
                }
            }

            return pick;
        }
    }
}
