/*
 * Event struct carrying the GeoRoot transform once a costume has moved to a new parent.
 */
using UnityEngine;

namespace FG.Common
{
    public struct CostumeMovedToParentEvent : Events.IEvent
    {
        public Transform GeoRoot;
    }
}
