/*
 * Event struct carrying one collision speed, set through its constructor and copied by value when
 * passed.
 */
using Events;
using System;

namespace FG.Common.Character
{
    [Serializable]
    public struct LocalPlayerBumpedEvent : IEvent
    {
        public float CollisionSpeed;

        public LocalPlayerBumpedEvent(float impactSpeed)
        {
            CollisionSpeed = impactSpeed;
        }
    }
}
