/*
 * Runs an egg-grab bot as a four-state machine on each physics step. An idle bot picks an egg that
 * is neither in a nest volume nor held by its own team, chases and grabs it, and carries it to its
 * team's nest with a random offset. It then follows the nest's ordered waypoint groups back out.
 * Trigger callbacks record which nest volume the bot is in and whether it is in a jump zone, and
 * these flags drive the periodic jump and a stuck-in-nest timeout. Every timer works the same way:
 * positive infinity means unarmed, the first check arms it, and a later check past its time fires
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;
using Random = UnityEngine.Random;

namespace FG.Common.AI
{
    public class EggGrabBotAI : BotController
    {
        public enum AIState
        {
            Idle,
            MovingToEgg,
            TakingEggToNest,
            LeavingNest
        }
        
        [SerializeField] private float _jumpDelay = 0.5f;
        /// <summary>
        /// Half-ranges for the random offset added to the nest position while carrying. Only x and
        /// z are drawn, so with the defaults the target lands within 2.5 units of the nest centre
        /// on each axis.
        /// </summary>
        [SerializeField] private Vector3 _maxTargetOffset = new Vector3(2.5f, 0f, 2.5f);
        [SerializeField] private float _timeBetweenTargetChecks = 0.5f;
        /// <summary>
        /// Seconds the bot may stay inside a nest volume before CheckIfStuckInNest calls
        /// HandleTargetFail.
        /// </summary>
        [SerializeField] private float _forceNewTargetTimeout = 5f;
        /// <summary>
        /// Full 3D distance under which LeaveNest counts a waypoint as reached.
        /// </summary>
        [SerializeField] private float _distForTargetArrival = 1.5f;
        
        private AIState _state = AIState.Idle;
        private Transform _targetTransform;
        private CarryObject _targetCarryObject;
        private Vector3 _targetOffset;
        private bool _inJumpZone = false;
        /// <summary>
        /// Filled only if still null in Start, so only the eggs that exist at that moment are ever
        /// candidates.
        /// </summary>
        private List<CarryObject> _carryObjects;
        private Transform _myNest;
        /// <summary>
        /// Set on entering a nest navigation volume and cleared on leaving it, so non-null means
        /// the bot is inside a nest.
        /// </summary>
        private Transform _currentNest;
        /// <summary>
        /// These timestamps are in Time.time seconds, and positive infinity marks a timer as
        /// unarmed.
        /// </summary>
        private float _forceNewTargetTimestamp = float.PositiveInfinity;
        private float _nextJumpTimestamp = float.PositiveInfinity;
        private float _checkTargetStateTimestamp = float.PositiveInfinity;
        private BotAIWaypoints _currentNestWaypoints;
        private int _currentNestWaypointIndex;

        private void Start()
        {
            _characterController = GetComponent<FallGuysCharacterController>();
            
            if (this._carryObjects == null)
            {
                this._carryObjects = FindObjectsOfType<CarryObject>().ToList();
            }
            
            if (this._myNest == null)
            {
                ScoreAwarder[] nests = FindObjectsOfType<ScoreAwarder>();
                if (nests.Length > 0)
                {
                    // First takes the nest whose TeamID matches the bot's and throws if nests
                    // exist but none matches. _myNest stays null when there is no ScoreAwarder at
                    // all.
                    this._myNest = nests.First(n => n.TeamID == _characterController.TeamID).CachedTransform;
                }
            }
        }

        private void FixedUpdate()
        {
            // Do some detection on whether we're stuck...
            CheckIfStuckInNest();

            // See if any jump zones are near, like any nest
            TryJumpInZone();

            // The two timer checks run before this switch, so a timeout that calls
            // HandleTargetFail already selects the new state's branch on the same step.
            switch (this._state)
            {
                case AIState.Idle:
                    this.FindEggToTarget();
                    break;
                case AIState.MovingToEgg:
                    this.MoveToEgg();
                    break;
                case AIState.TakingEggToNest:
                    this.MoveToNest();
                    break;
                case AIState.LeavingNest:
                    this.LeaveNest();
                    break;
            }
        }

        private void FindEggToTarget()
        {
            if (this._carryObjects.Count > 0)
            {
                // The scan starts at a random index and wraps, visiting every egg once. For
                // example, with 5 eggs and a start of 3 the order is 3, 4, 0, 1, 2. If no egg
                // qualifies, the state stays Idle and the scan repeats next step.
                int nextEggToCheckIndex = Random.Range(0, this._carryObjects.Count);

                // Going through all the eggs and checking if not in a nest and not carried by the AI's team.
                // This is so we don't fixate on an egg that is not suitable to grab.
                for (int i = 0; i < this._carryObjects.Count; i++)
                {
                    CarryObject eggToCheck = this._carryObjects[nextEggToCheckIndex];

                    if (!eggToCheck.IsInTriggerArea("BotNavigationVolume") &&
                        (!eggToCheck.IsBeingCarried || eggToCheck.CarriedByCharacter.TeamID != _characterController.TeamID))
                    {
                        _targetTransform = eggToCheck.transform;
                        _targetCarryObject = eggToCheck;

                        _targetOffset = Vector3.zero;
                        // Infinity makes CheckTargetEggState arm a fresh delay, and clearing the
                        // waypoints makes a later LeaveNest start from the first group.
                        _checkTargetStateTimestamp = float.PositiveInfinity;

                        _forceNewTargetTimestamp = float.PositiveInfinity;
                        _currentNestWaypoints = null;
                        
                        _state = AIState.MovingToEgg;
                        break;
                    }

                    nextEggToCheckIndex++;

                    if (nextEggToCheckIndex == this._carryObjects.Count)
                    {
                        nextEggToCheckIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// On each step this sets up the route, moves on to the next ordered group once the bot is
        /// within _distForTargetArrival, or steers toward the current waypoint. Reaching the last
        /// group returns the bot to Idle.
        /// </summary>
        private void LeaveNest()
        {
            // Should never happen, but just a guard.
            if (_currentNest == null)
            {
                Debug.LogWarning("[EggGrabBotAI].LeaveNest, " + this.CachedGameObject.name + " trying to leave a nest when not in one!");
                _state = AIState.Idle;
            }
            else
            {
                if (this._currentNestWaypoints == null)
                {
                    // Setting up the route only chooses a target, so movement begins on the next
                    // step. Choice() supplies one waypoint from the first group, and the offset is
                    // cleared so the bot aims at that waypoint itself.
                    this._currentNestWaypoints = _currentNest.GetComponentInChildren<BotAIWaypoints>();
                    _currentNestWaypointIndex = 0;
                    
                    this._targetTransform = _currentNestWaypoints.OrderedWaypoints[_currentNestWaypointIndex].Waypoints.Choice().Transform;

                    this._targetOffset = Vector3.zero;
                    this._forceNewTargetTimestamp = float.PositiveInfinity;
                }
                else
                {
                    Vector3 distanceToNavigationPoint = _targetTransform.position + this._targetOffset - this.CachedTransform.position;

                    // Check if we're close enough to the current waypoint to move on to the next one.
                    if (distanceToNavigationPoint.magnitude < _distForTargetArrival)
                    {
                        if (_currentNestWaypointIndex < _currentNestWaypoints.OrderedWaypoints.Length - 1) // -1 for zero-index
                        {
                            // Re-arming here gives each waypoint its own full timeout, because
                            // CheckIfStuckInNest arms it again on the next step while the bot is
                            // still in the nest.
                            _forceNewTargetTimestamp = float.PositiveInfinity;
                            _currentNestWaypointIndex++;
                            
                            _targetTransform = _currentNestWaypoints.OrderedWaypoints[_currentNestWaypointIndex].Waypoints.Choice().Transform;    
                        }
                        else
                        {
                            _state = AIState.Idle;
                        }
                    }
                    else
                    {
                        distanceToNavigationPoint.Normalize();
                        // Height is zeroed after normalising, so only the horizontal part of the
                        // direction steers.
                        distanceToNavigationPoint.y = 0f;

                        TryMove(distanceToNavigationPoint);
                    }
                }
            }   
        }

        private void MoveToEgg()
        {
            // We can be carrying either via being reset after a dive and still holding the egg.
            if (_characterController.IsCarrying)
            {
                // Without a known nest, the bot stays in MovingToEgg with its old target even
                // though it is carrying.
                if (this._myNest != null)
                {
                    _targetTransform = this._myNest;

                    // The two axes are drawn independently. With the default range, x and z each
                    // fall anywhere in -2.5..2.5.
                    this._targetOffset.x = Random.Range(-_maxTargetOffset.x, _maxTargetOffset.x);
                    this._targetOffset.z = Random.Range(-_maxTargetOffset.z, _maxTargetOffset.z);
                    
                    this._state = AIState.TakingEggToNest;
                }
            }
            else
            {
                // This only runs while the bot is not carrying, so the egg checks apply only
                // during the chase.
                CheckTargetEggState();
                
                if (_characterController.CanCarry)
                {
                    if (_characterController.HasCarryObjectInTriggerArea)
                    {
                        // This fires whenever any carry object is in the trigger area, not only
                        // the targeted egg.
                        TryCarry(true);
                    }
                }
            }
            
            // Target could've been set to null because it was picked up or descored by someone else.
            if (_targetTransform == null)
            {
                // Unity's overloaded equality also treats a destroyed Transform as null here.
                this.HandleTargetFail();
            }
            else
            {
                // Steering still happens on this step even if CheckTargetEggState has just changed
                // the state.
                Vector3 distanceToEgg = _targetTransform.position + this._targetOffset - this.CachedTransform.position;

                distanceToEgg.Normalize();
                distanceToEgg.y = 0f;

                this.TryMove(distanceToEgg);
            }
        }

        /// <summary>
        /// Arrival is handled by OnTriggerEnter on the nest volume, which drops the egg and
        /// switches to LeavingNest, not by a distance check here.
        /// </summary>
        private void MoveToNest()
        {
            if (_characterController.IsCarrying)
            {
                // This is called on every step while carrying, so the carry stays requested on the
                // way to the nest.
                this.TryCarry(true);
            }
            // It's possible our egg has been stolen from us
            else
            {
                // _currentNest is cleared when we exit a nest, so if it's set we're still inside one.
                if (this._currentNest)
                {
                    this._forceNewTargetTimestamp = float.PositiveInfinity;
                    this._currentNestWaypoints = null;
                    this._state = AIState.LeavingNest;
                }
                else
                {
                    this._state = AIState.Idle;
                }
            }
            
            // Target could've been set to null because it was picked up or descored by someone else
            if (_targetTransform == null)
            {
                this.HandleTargetFail();
            }
            else
            {
                // The bot still steers toward the nest on the step the egg is lost, and the new
                // state applies from the next step.
                Vector3 distanceToNest = _targetTransform.position + _targetOffset - this.CachedTransform.position;

                distanceToNest.Normalize();
                distanceToNest.y = 0f;

                this.TryMove(distanceToNest);
            }
        }

        /// <summary>
        /// Inside a nest, the bot drops any egg it holds and leaves through the waypoints. Clearing
        /// the waypoints restarts the route from the first group, and the infinite timestamp lets
        /// CheckIfStuckInNest arm a full timeout again. Outside a nest, the bot returns to Idle to
        /// pick another egg.
        /// </summary>
        private void HandleTargetFail()
        {
            // if we're in a nest, we want to exit that nest
            if (_currentNest != null)
            {
                this._forceNewTargetTimestamp = float.PositiveInfinity;
                this._currentNestWaypoints = null;
                
                this._state = AIState.LeavingNest;

                if (_characterController.IsCarrying)
                {
                    this.DropEggInNest();
                }
            }
            else
            {
                this._state = AIState.Idle;
            }
        }

        private void CheckTargetEggState()
        {
            if (_checkTargetStateTimestamp == float.PositiveInfinity)
            {
                // The first call arms the timer, and the first call after it expires checks the
                // egg. A valid egg disarms the timer so the next call re-arms it, which gives a
                // check about every 0.5 s plus one step.
                _checkTargetStateTimestamp = Time.time + _timeBetweenTargetChecks;
            }
            else if (Time.time > _checkTargetStateTimestamp)
            {
                // Target could've been previously set to null because it was descored or grabbed by someone else.
                if ((_targetCarryObject == null || _targetCarryObject.IsInTriggerArea("BotNavigationVolume"))
                    || (_targetCarryObject.IsBeingCarried && _targetCarryObject.CarriedByCharacter.TeamID == _characterController.TeamID))
                {
                    // The check fails when the egg is gone, already lies in a nest volume, or is
                    // held by a teammate. The timestamp stays expired until FindEggToTarget resets
                    // it.
                    this.HandleTargetFail();
                }
                else
                {
                    _checkTargetStateTimestamp = float.PositiveInfinity;
                }
            }
        }

        /// <summary>
        /// Arms the timeout on the first step inside a nest and fires HandleTargetFail once it
        /// lapses. For example, entering at t=10 with the default 5 s forces a restart of the exit
        /// route after t=15. Outside a nest the timer is disarmed.
        /// </summary>
        private void CheckIfStuckInNest()
        {
            if (_currentNest)
            {
                if (_forceNewTargetTimestamp == float.PositiveInfinity)
                {
                    _forceNewTargetTimestamp = Time.time + _forceNewTargetTimeout;
                }
                else if (Time.time > _forceNewTargetTimestamp)
                {
                    this.HandleTargetFail();
                }
            }
            else
            {
                _forceNewTargetTimestamp = float.PositiveInfinity;
            }
        }

        /// <summary>
        /// While in a jump zone the bot tries a jump every _jumpDelay seconds, and the delay is
        /// re-armed whether or not CanJump allowed it. The timestamp is not cleared on exit, so
        /// re-entering after it has lapsed can jump on the first step.
        /// </summary>
        private void TryJumpInZone()
        {
            if (_inJumpZone)
            {
                if (_nextJumpTimestamp == float.PositiveInfinity)
                {
                    _nextJumpTimestamp = Time.time + _jumpDelay;
                }
                
                if (Time.time > _nextJumpTimestamp)
                {
                    _nextJumpTimestamp = Time.time + _jumpDelay;
                    
                    if (_characterController.CanJump)
                    {
                        this.TryJump();
                    }
                }
            }
        }

        private void DropEggInNest()
        {
            // Once we enter the trigger volume we stop carrying the egg. This simulates that.
            this.TryCarry(false);
        }
        
        /// <summary>
        /// Entering any nest volume, including another team's, switches the bot to LeavingNest. The
        /// egg is dropped only if the bot was delivering it.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            // We track when we enter a nest navigation volume so when we're going for an egg we know whether it's in a nest
            if (other.CompareTag("BotNavigationVolume"))
            {
                this._currentNest = other.transform;
            }

            // Nests, jump zones and score zones all make the bot jump.
            _inJumpZone |= other.CompareTag("BotNavigationVolume")
                           || other.CompareTag("BotJumpZone")
                           || other.CompareTag("ScoreZone");

            // _inJumpZone is a single flag set with |=, so overlapping zones are not counted
            // separately.
            if (other.CompareTag("BotNavigationVolume"))
            {
                if (this._state == AIState.TakingEggToNest)
                {
                    this.DropEggInNest();
                }
                
                this._forceNewTargetTimestamp = float.PositiveInfinity;
                this._currentNestWaypoints = null;
                
                this._state = AIState.LeavingNest;
            }
        }
        
        /// <summary>
        /// Leaving a nest or a BotJumpZone clears the flag even if the bot is still inside another
        /// zone. Leaving a ScoreZone never clears it.
        /// </summary>
        private void OnTriggerExit(Collider other)
        {
            // Leaving a nest clears the current nest and stops jumping.
            if (other.CompareTag("BotNavigationVolume"))
            {
                _currentNest = null;
                _inJumpZone = false;
            } else if (other.CompareTag("BotJumpZone"))
            {
                _inJumpZone = false;
            }
        }
    }
}
