using System.Collections.Generic;
using UnityEngine;

public class AIPath : MonoBehaviour
{
    /// <summary>
    /// Registry of every enabled path; entries are added and removed only by OnEnable and
    /// OnDisable.
    /// </summary>
    public static List<AIPath> availablePaths = new List<AIPath>();

    [SerializeField, Header("Configuration")]
    List<Transform> waypoints;

    /// <summary>
    /// Position of the starting waypoint
    /// </summary>
    public Vector3 start => waypoints[0].position;
    /// <summary>
    /// Position of the ending waypoint
    /// </summary>
    public Vector3 end => waypoints[waypoints.Count - 1].position;

    private void OnEnable()
    {
        availablePaths.Add(this);
    }

    private void OnDisable()
    {
        availablePaths.Remove(this);
    }

    /// <summary>
    /// Get the next point to navigate to
    /// </summary>
    /// <param name="index">Position in list</param>
    public Vector3 GetPoint(int index, bool isReverse = false)
    {
        if (isReverse)
        {
            // Reverse mirrors the index, so index 0 maps to the last waypoint; e.g. with 5
            // waypoints, 1 becomes 3.
            index = waypoints.Count - 1 - index;
        }

        return waypoints[index].position;
    }

    /// <summary>
    /// Determines the direction of the next waypoint from the current one
    /// </summary>
    /// <param name="index">Position index of list</param>
    public Vector3 GetPathDirection(int index, bool isReverse = false)
    {
        // The last index is moved back one so there is always a next waypoint; the last point
        // reuses the direction of the final segment. Needs at least 2 waypoints.
        if (index == waypoints.Count - 1)
        {
            index--;
        }

        int nextIndex = index + 1;

        if (isReverse)
        {
            // Both indices are mirrored, so in reverse the direction points from higher to lower
            // waypoints.
            index = waypoints.Count - 1 - index;
            nextIndex = waypoints.Count - 1 - nextIndex;
        }

        return (waypoints[nextIndex].position - waypoints[index].position).normalized;
    }

    public int GetNextWaypointIndex(int index)
    {
        // Returns -1 once the end is reached; there is no reverse variant.
        if (waypoints.Count > index + 1) return index + 1;
        else return -1;
    }

    private void SetupChildrenAsWaypoints()
    {
        // Replaces the serialized list with the direct children in hierarchy order.
        waypoints.Clear();

        foreach (Transform t in transform)
        {
            waypoints.Add(t);
        }
    }
}
