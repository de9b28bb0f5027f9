/*
 * Holds one bot path as an ordered list of waypoints, with a non-negative weight, an
 * average-position helper and editor gizmos that show the order of the path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.AI
{
    public class BotNavigationWaypoints : MonoBehaviour
    {
        private const float WaypointSize = 1.0f;
        /// <summary>
        /// The setter throws on negative values; in the inspector, the Min attribute keeps the
        /// serialized field at 0 or more.
        /// </summary>
        public int  ProbabilityWeight
        {
            get => _probabilityWeight;
            set
            {
                if (value < 0)
                    throw new System.ArgumentOutOfRangeException();
                _probabilityWeight = value;
            }
        }

        [SerializeField, Min(0)] private int _probabilityWeight = 100;
        public List<BotNavigationWaypoint> Points = new List<BotNavigationWaypoint>();

        /// <summary>
        /// The colours show order: the first waypoint is green, inner ones are white and the last
        /// is red, with black lines joining each pair of neighbours. A single-point path shows only
        /// the green one.
        /// </summary>
        public void OnDrawGizmosSelected()
        {
            if (Points != null && Points.Count > 0)
            {
                Gizmos.color = Color.green;
                DrawWaypointGizmo(Points[0]);

                if (Points.Count > 1)
                {
                    Gizmos.color = Color.black;
                    Gizmos.DrawLine(Points[0].Position, Points[1].Position);
                }

                for (int i = 1; i < Points.Count - 1; i++)
                {
                    Gizmos.color = Color.white;

                    DrawWaypointGizmo(Points[i]);

                    Gizmos.color = Color.black;
                    Gizmos.DrawLine(Points[i].Position, Points[i + 1].Position);
                }

                if (Points.Count > 1)
                {
                    Gizmos.color = Color.red;
                    DrawWaypointGizmo(Points[Points.Count - 1]);
                }
            }
        }

        /// <summary>
        /// A zero-length waypoint is drawn as a sphere of radius 1. Any other waypoint is drawn in
        /// its own space: a bar at one fifth opacity, as wide as the segment and 2 high, lifted by
        /// 1 so it stands on the position, plus solid posts at both ends. The gizmo matrix and
        /// colour are restored afterwards so later drawing is unaffected.
        /// </summary>
        private void DrawWaypointGizmo(BotNavigationWaypoint waypoint)
        {
            if (Mathf.Approximately(waypoint.SqrLength, 0f))
            {
                Gizmos.DrawSphere(waypoint.Position, WaypointSize);
            }
            else
            {
                Vector3 worldMiddle = Vector3.up * WaypointSize;

                Matrix4x4 originalMatrix = Gizmos.matrix;
                Color originalColor = Gizmos.color;

                Gizmos.matrix = Matrix4x4.TRS(waypoint.Position, waypoint.Rotation, Vector3.one);

                Gizmos.color = new Color(Gizmos.color.r, Gizmos.color.g, Gizmos.color.b, Gizmos.color.a * 0.2f);
                Gizmos.DrawCube(worldMiddle, new Vector3(waypoint.Length, WaypointSize * 2, WaypointSize * 0.5f));

                Gizmos.color = originalColor;
                Gizmos.DrawCube(Vector3.left * waypoint.Length * 0.5f + worldMiddle, new Vector3(WaypointSize * 0.5f, WaypointSize * 2, WaypointSize * 0.5f));
                Gizmos.DrawCube(Vector3.right * waypoint.Length * 0.5f + worldMiddle, new Vector3(WaypointSize * 0.5f, WaypointSize * 2, WaypointSize * 0.5f));

                Gizmos.matrix = originalMatrix;
            }
        }

        /// <summary>
        /// Returns the plain mean of the point positions, or the object's position when there are
        /// no points.
        /// </summary>
        public Vector3 ComputeAveragePathPosition()
        {
            Vector3 position = Vector3.zero;
            int waypointCount = Points.Count;
            for (int i = 0; i < waypointCount; i++)
            {
                position += Points[i].Position;
            }
            return waypointCount > 0 ? position / (float)waypointCount : transform.position;
        }

    }
}
