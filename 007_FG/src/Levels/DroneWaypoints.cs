/*
 * Client-side patrol that steers this object through a looping list of waypoint GameObjects while
 * the game is playing. Start removes the component when there is no game client or no waypoints.
 * Each frame Update reads the current target position, advances the index once the target is close
 * on the horizontal plane, turns gradually toward the target and moves forward along the facing
 * direction. Since movement follows the current heading rather than the target direction, the path
 * curves at a rate set by _turningSpeed.
 */
using System.Collections.Generic;
using FG.Common;
using UnityEngine;
using MIVAREX.Utility; 

namespace Levels
{
    public class DroneWaypoints : FGBehaviour
    {
        [SerializeField] private float _velocity = 5f;
        /// <summary>
        /// Horizontal distance on each of x and z below which the current waypoint counts as
        /// reached.
        /// </summary>
        [SerializeField] private float _disChangeDest = 2.5f;
        /// <summary>
        /// Not serialized, so the turn rate stays fixed at 1 regardless of inspector data.
        /// </summary>
        private readonly float _turningSpeed = 1f;
        private int _waypointsIndex = 0;
        [SerializeField] private List<GameObject> _waypoints;
        private Vector3 _currentWaypoint;

        private void Start()
        {
            DestroyComponentIfIncorrectlyConfigured();
        }
        
        /// <summary>
        /// Both checks always run, so a missing-waypoint warning is logged even when the component
        /// is also being removed for lacking a client.
        /// </summary>
        private void DestroyComponentIfIncorrectlyConfigured()
        {
            bool shouldReturn = false; 
            if (GameState == null || !GameState.HasGameClient)
            {
                shouldReturn = true;
            }
            if (_waypoints == null || _waypoints.Count == 0)
            {
                GDbg.DebugLogWarning($"[DroneWaypoints] Drone Waypoints disabled because Waypoints was null or empty.", this);
                shouldReturn = true; 
            }

            if (shouldReturn)
            {
                Destroy(this);
            }
        }

        private void Update()
        {
            if (GameState == null || !GameState.IsGamePlaying || _waypoints == null || _waypoints.Count == 0)
                return;
            
            if (_waypoints[_waypointsIndex] != null)
            {
                _currentWaypoint = _waypoints[_waypointsIndex].transform.position;
            }
            else
            {
                // Disabling stops later frames, but this frame still steers toward the last cached
                // position.
                this.enabled = false;
            }
            
            Vector3 _relativePos = _currentWaypoint - CachedTransform.position;
            ValidateDest(_relativePos);
            RotateToFace(_relativePos);
            Moveobject();
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawLine(CachedTransform.position, _currentWaypoint);
            Gizmos.DrawWireCube(_currentWaypoint, Vector3.one);
        }
        
        private void Moveobject()
        {
            // Speed is in units per second because it is scaled by frame time.
            CachedTransform.position += CachedTransform.forward * _velocity * Time.deltaTime;
        }

        private void RotateToFace(Vector3 relativePos)
        {
            // Slerp moves a deltaTime-sized fraction of the remaining angle, so at 60 fps about
            // 1.7% of the gap closes each frame.
            Quaternion Rotation = Quaternion.LookRotation(relativePos, Vector3.up);
            CachedTransform.rotation =
                Quaternion.Slerp(CachedTransform.rotation, Rotation, Time.deltaTime * _turningSpeed);
        }
        
        /// <summary>
        /// Height is ignored; with _disChangeDest 2.5, an offset of (2, 10, -1) still counts as
        /// arrived.
        /// </summary>
        private void ValidateDest(Vector3 relativePos)
        {
            if (Mathf.Abs(relativePos.x) < _disChangeDest && Mathf.Abs(relativePos.z) < _disChangeDest)
            {
                _waypointsIndex++;
                // Wraps to the start: with 3 waypoints, index 2 becomes 3 and then 0.
                _waypointsIndex %= _waypoints.Count;
            }
        }
    }
}
