/*
 * Makes a bot trail a target transform by leaving breadcrumbs. Whenever the target moves more than
 * 4 units from the last recorded point, its flattened position is queued, and on each physics step
 * the bot steers horizontally toward the front of the queue. FixedUpdate does nothing until
 * PassRemotePlayer sets the target and queues the first point. A nearly stationary bot jumps, and
 * a moving one tries a random action every two seconds.
 */
using System.Collections.Generic;
using BrisaRa;
using UnityEngine;

namespace FG.Common.AI
{
    public class FollowPath : BotController
    {
        private enum RandomActions
        {
            JUMP,
            DIVE,
            GRAB,
            NONE
        }

        private const int _randomActionSeconds = 2;
        /// <summary>
        /// These are squared distances: 4 units between breadcrumbs and 2 units to count one as
        /// reached.
        /// </summary>
        private const float _distanceBetweenWaypointsSquared = 16.0f;
        private const float _nextWaypointTriggerDistanceSquared = 4.0f;

        private Transform _target;
        private Vector3 _movementDirection;
        private Queue<Vector3> _waypoints = new Queue<Vector3>();
        private float _randomActionCooldown = 2;
        private bool _isGrabbing = false;
        private Vector3 _lastWaypoint;
        private Rigidbody _rigidbody;

        private void Start()
        {
            _characterController = GetComponent<FallGuysCharacterController>();
            _rigidbody = gameObject.GetComponent<Rigidbody>();
        }

        public void PassRemotePlayer(Transform transform)
        {
            _target = transform;
            _lastWaypoint = _target.position;
            _lastWaypoint.y = 0;
            _waypoints.Enqueue(_lastWaypoint);
        }

        public void FixedUpdate()
        {
            if (!Physics.autoSimulation)
            {
                return;
            }

            if (_target == null)
            {
                return;
            }

            if (_target != null)
            {
                AddWaypoints();
            }

            _movementDirection = GetWaypoint();

            _movementDirection.Normalize();

            TryMove(_movementDirection);

            // A squared speed of 0.25 means 0.5 units per second. Below that the bot jumps, and
            // the action cooldown counts down only while the bot moves faster.
            if (_rigidbody.velocity.sqrMagnitude < 0.25f)
            {
                TryJump();
            }
            else
            {
                DoRandomAction();
            }
        }

        private void AddWaypoints()
        {
            // _lastWaypoint keeps the target's height after the first breadcrumb, so vertical
            // movement also counts toward the 4 units.
            if (Vector3.SqrMagnitude(_target.position - _lastWaypoint) > _distanceBetweenWaypointsSquared)
            {
                Vector3 waypoint = _target.position;
                waypoint.y = 0;
                _waypoints.Enqueue(waypoint);
                _lastWaypoint = _target.position;
            }
        }

        /// <summary>
        /// The last queued point is never removed, which keeps Peek valid and keeps the bot heading
        /// for the newest breadcrumb once it catches up.
        /// </summary>
        private Vector3 GetWaypoint()
        {
            Vector3 waypoint = _waypoints.Peek();

            Vector3 player = transform.position;
            player.y = 0;

            if (_waypoints.Count > 1)
            {
                if (Vector3.SqrMagnitude(player - waypoint) < _nextWaypointTriggerDistanceSquared)
                {
                    _waypoints.Dequeue();
                    waypoint = _waypoints.Peek();
                }
            }

            return waypoint - player;
        }

        private void DoRandomAction()
        {
            _randomActionCooldown -= Time.deltaTime;

            if (_randomActionCooldown < 0)
            {
                int numValues = System.Enum.GetNames(typeof(RandomActions)).Length;
                // The int overload excludes the upper bound, so all four values, including NONE,
                // are equally likely. NONE does nothing but still resets the cooldown.
                int randomValue = Random.Range(0, numValues);
                RandomActions action = (RandomActions)randomValue;

                switch (action)
                {
                    case RandomActions.DIVE:
                        TryDive();
                        break;
                    case RandomActions.GRAB:
                        // Because grab toggles, successive GRAB picks alternate between grabbing
                        // and releasing.
                        _isGrabbing = !_isGrabbing;
                        TryGrab(_isGrabbing);
                        break;
                    case RandomActions.JUMP:
                        TryJump();
                        break;
                }

                _randomActionCooldown = _randomActionSeconds;
            }
        }
    }
}
