/*
 * Event payload carrying a Unity MoveDirection for scrolling the Symphony store.
 */
using UnityEngine.EventSystems;

namespace BrisaRa.Store
{
    public struct SymphonyStoreScrollEvent : Events.IEvent
    {
        public MoveDirection ScrollDirection;
    }
}
