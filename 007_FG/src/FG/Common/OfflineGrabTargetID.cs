using System;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Offline-baked specialisation of <see cref="GeometryHashID"/> for <see cref="FG.Common.Character.MotorSystem.MotorGrab"/>
    /// </summary>
    public sealed class OfflineGrabTargetID : GeometryHashID
    {
        [System.Flags]
        public enum OfflineGrabTargetIDType
        {
            None = 0,
            /// <summary>
            /// Flags can be combined; for example, Grab plus Swing has the value 5.
            /// </summary>
            Grab = 1 << 0,
            Mantle = 1 << 1,
            Swing = 1 << 2,
        }

        public OfflineGrabTargetIDType Type;
    }
}
