/*
 * Replaces wheel scrolling: the content does not move, and each wheel event broadcasts Up for a
 * positive vertical delta and Down otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrisaRa.Store
{
    public class SymphonyStoreScrollRect : ScrollRect
    {
        public override void OnScroll(PointerEventData eventData)
        {
            MoveDirection moveDirection = eventData.scrollDelta.y > 0 ? MoveDirection.Up : MoveDirection.Down;
            Events.Broadcaster.Instance.RaiseEvent(new SymphonyStoreScrollEvent { ScrollDirection = moveDirection });
        }
    }
}
