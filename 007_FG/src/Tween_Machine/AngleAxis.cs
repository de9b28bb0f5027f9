using System;
using UnityEngine;

namespace Tween_Machine
{
    /// <summary>
    /// A rotation of Angle degrees about Axis, kept apart so that it can be applied in part.
    /// </summary>
    [Serializable]
    public class AngleAxis
    {
        public float Angle;
        public Vector3 Axis = Vector3.up;

        public Quaternion GetQuaternion()
        {
            return Quaternion.AngleAxis(Angle, Axis);
        }
    }
}
