/*
 * Groups bot navigation paths, forwards gizmo drawing to each path and computes the collection's
 * overall centre.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.AI
{
    public class BotNavigationPathCollection : MonoBehaviour
    {
        public List<BotNavigationWaypoints> BotNavigationPaths = new List<BotNavigationWaypoints>();

        public void OnDrawGizmosSelected()
        {
            if (BotNavigationPaths != null)
            {
                for (int i = 0; i < BotNavigationPaths.Count; i++)
                {
                    BotNavigationPaths[i].OnDrawGizmosSelected();
                }
            }
        }
        
        /// <summary>
        /// Every point of every path is averaged, so paths with more points weigh more: one point
        /// at x 0 and three at x 4 give x 3, not 2. With no points, the object's own position is
        /// returned.
        /// </summary>
        public Vector3 ComputeAveragePathCollectionPosition()
        {
            Vector3 position = Vector3.zero;
            int waypointCount = 0;
            for (int i = 0; i < BotNavigationPaths.Count; i++)
            {
                for (int j = 0; j < BotNavigationPaths[i].Points.Count; j++)
                {
                    position += BotNavigationPaths[i].Points[j].Position;
                    waypointCount++;
                }
            }
            return waypointCount > 0 ? position / (float)waypointCount : transform.position;
        }
    }
}
