/*
 * Yaw angles, in degrees, where a ring's path joins its neighbouring rings.
 */
using UnityEngine;

namespace Levels.FollowTheLine
{
    [System.Serializable]
    public class FollowTheLinePathConnector
    {
        public float StartConnectorAngle;
        public float EndConnectorAngle;
    }
}
