/*
 * Immutable event struct pairing an air time with a local up vector; both readonly fields can only
 * be set through the constructor.
 */
using System;
using Events;
using UnityEngine;

namespace FG.Common.Character
{
    [Serializable]
    public struct OnLocalFallGuyLandedOnUpperBodyEvent: IEvent
    {
        public readonly float AirTime;

        public readonly Vector3 LocalUp;

        public OnLocalFallGuyLandedOnUpperBodyEvent( float airTime, Vector3 localUp )
        {
            AirTime = airTime;
            LocalUp = localUp;
        }
    }
}
