// Stand-in for the engine's UI ScrollRect: nothing is laid out, so the scroll position is the normalized position
// last set (0..1 on each axis); a change fires onValueChanged. Drags and wheel events move nothing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
    }

    public partial class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler,
        IScrollHandler, ICanvasElement
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }

        private Vector2 m_NormalizedPosition;

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float scrollSensitivity { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set
            {
                // The getter gives back exactly the last value set, while Unity works the position
                // out from where the content lies in the viewport.
                if (m_NormalizedPosition == value) return;
                m_NormalizedPosition = value;
                // The event fires at once inside the setter here, where Unity raises it later in
                // the frame once the content has moved.
                onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => m_NormalizedPosition.x;
            set => normalizedPosition = new Vector2(value, m_NormalizedPosition.y);
        }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => normalizedPosition = new Vector2(m_NormalizedPosition.x, value);
        }

        public virtual void Rebuild(CanvasUpdate executing) { }
        public void StopMovement() => velocity = Vector2.zero;

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => velocity = Vector2.zero;
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData eventData) { }
    }
}
