using Events;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Raised when an objective the instructions panel tracks is spawned.
    /// </summary>
    public struct UITrackedObjectiveSpawnedEvent : IEvent
    {
        public Transform TrackedTransform;
    }
}
