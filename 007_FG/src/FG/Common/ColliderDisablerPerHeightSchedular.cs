/*
 * Keeps a list of ColliderDisablerPerHeight instances fed by two broadcaster events and calls
 * CheckIfShouldEnable on each one every frame. Registration ignores an instance that is already
 * listed, so each one is checked at most once per frame. Deregistration removes it, and if it is
 * absent nothing happens. Both subscriptions are taken in Awake and released in OnDestroy, and
 * Update walks the list from its end.
 */
using System.Collections.Generic;
using Events;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Drives every registered ColliderDisablerPerHeight once per frame. Disablers register and
    /// deregister themselves through the two events as they are enabled and disabled.
    /// </summary>
    public class ColliderDisablerPerHeightSchedular : MonoBehaviour
    {
        public struct ColliderDisablerPerHeightRegistration : IEvent
        {
            public readonly ColliderDisablerPerHeight Disabler;
            public ColliderDisablerPerHeightRegistration(ColliderDisablerPerHeight disabler) => Disabler = disabler;
        }

        public struct ColliderDisablerPerHeightDeregistration : IEvent
        {
            public readonly ColliderDisablerPerHeight Disabler;
            public ColliderDisablerPerHeightDeregistration(ColliderDisablerPerHeight disabler) => Disabler = disabler;
        }

        /// <summary>
        /// Shared by the two event handlers and Update, all of which run on Unity's main thread.
        /// Entries are kept in registration order.
        /// </summary>
        private readonly List<ColliderDisablerPerHeight> _disablers = new List<ColliderDisablerPerHeight>();
        private EventSystem.Handle _registrationHandle;
        private EventSystem.Handle _deregistrationHandle;

        private void Awake()
        {
            _registrationHandle = Broadcaster.Instance.Register<ColliderDisablerPerHeightRegistration>(e =>
            {
                // The Contains check makes a repeated registration a no-op. Without it, a disabler
                // registered twice would have CheckIfShouldEnable called twice per frame.
                if (!_disablers.Contains(e.Disabler)) _disablers.Add(e.Disabler);
            });
            // List.Remove takes out the first matching entry and returns false when there is none,
            // so an unknown or repeated deregistration does nothing.
            _deregistrationHandle = Broadcaster.Instance.Register<ColliderDisablerPerHeightDeregistration>(e => _disablers.Remove(e.Disabler));
        }

        private void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_registrationHandle);
            Broadcaster.Instance.Deregister(_deregistrationHandle);
        }

        private void Update()
        {
            // Walking backwards means that if a call removes the current entry from _disablers,
            // the entries still to visit keep their indices.
            for (int i = _disablers.Count - 1; i >= 0; i--)
            {
                _disablers[i].CheckIfShouldEnable();
            }
        }
    }
}
