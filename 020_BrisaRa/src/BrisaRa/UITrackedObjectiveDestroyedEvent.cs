using Events;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Raised when an objective the instructions panel tracks is destroyed.
    /// </summary>
    public struct UITrackedObjectiveDestroyedEvent : IEvent
    {
        public Transform TrackedTransform;
    }
}
