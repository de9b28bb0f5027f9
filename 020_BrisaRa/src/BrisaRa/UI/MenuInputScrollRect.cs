/*
 * Replaces the usual ScrollRect wheel handling: OnScroll never calls the base method and only
 * forwards the wheel delta to a serialized event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    /// <summary>
    /// ScrollRects that implements OnMouseWheelScroll from MenuInputHandler
    /// </summary>
    public class MenuInputScrollRect : ScrollRect
    {
        [SerializeField] private ScrollRectEvent _onMouseWheelScroll = new ScrollRectEvent();

        public override void OnScroll(PointerEventData eventData)
        {
            _onMouseWheelScroll?.Invoke(eventData.scrollDelta);
        }
    }
}
