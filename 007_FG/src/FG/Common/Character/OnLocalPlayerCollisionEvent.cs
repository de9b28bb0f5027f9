/*
 * Event struct pairing a scalar collision impulse with a relative velocity vector, both set by the
 * constructor but still writable afterwards.
 */
using Events;
using System;

using UnityEngine;

namespace FG.Common.Character
{
    [Serializable]
    public struct OnLocalPlayerCollisionEvent : IEvent
    {
        public float     CollisionImpulse;
        public Vector3 CollisionRelativeVelocity;

        public OnLocalPlayerCollisionEvent( float collisionImpulse, Vector3 collisionRelativeVelocity )
        {
            CollisionImpulse         = collisionImpulse;
            CollisionRelativeVelocity = collisionRelativeVelocity;
        }
    }
}
