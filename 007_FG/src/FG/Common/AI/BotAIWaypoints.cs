/*
 * Describes a run of waypoints as ordered rows, each row holding alternatives a bot picks between;
 * LinkedWaypointIndex indexes into the next row, and Jump asks for a jump near that point.
 */
using System;
using UnityEngine;

namespace FG.Common.AI
{
    public class BotAIWaypoints : MonoBehaviour
    {
        [Serializable]
        public class WaypointDef
        {
            public bool Jump;
            public Transform Transform;
            public bool HasLinkedWaypoint;
            public int LinkedWaypointIndex;
        }

        [Serializable]
        public class WaypointsDef
        {
            public WaypointDef[] Waypoints;
        }

        [SerializeField]
        public WaypointsDef[] OrderedWaypoints;
    }
}
