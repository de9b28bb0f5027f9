// Stand-in for the input library's on-screen joystick: follows one pointer, keeps the stick value (the pointer's offset
// from the joystick over its range, at most 1) and writes it to two axes of the custom controller above it.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.ComponentControls
{
    public class TouchJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public float stickRange = 100f;
        /// <summary>
        /// Not read by this stub, which moves the stick at once; the library's joystick animates
        /// the stick toward a new touch and back to centre when these are set.
        /// </summary>
        public bool animateOnMoveToTouch = true;
        public bool animateOnReturn = true;
        public TouchRegion touchRegion;
        [SerializeField] private int _horizontalAxisId = 0;
        [SerializeField] private int _verticalAxisId = 1;

        private Vector2 _value;

        public int pointerId { get; private set; } = int.MinValue;

        public event Action TouchDownEvent;
        public event Action TouchUpEvent;
        public event Action<Vector2> StickPositionChangedEvent;

        public Vector2 GetValue() => _value;

        public void SetRawValue(Vector2 value)
        {
            Vector2 previous = _value;
            _value = Vector2.ClampMagnitude(value, 1f);
            Rewired.CustomController controller = GetComponentInParent<CustomController>()?.GetCustomController();
            controller?.SetAxisValueById(_horizontalAxisId, _value.x);
            controller?.SetAxisValueById(_verticalAxisId, _value.y);
            if (_value != previous) StickPositionChangedEvent?.Invoke(_value - previous);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (pointerId != int.MinValue) return;
            pointerId = eventData.pointerId;
            TouchDownEvent?.Invoke();
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.pointerId != pointerId || stickRange <= 0f) return;
            SetRawValue(((Vector3)eventData.position - transform.position) / stickRange);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.pointerId != pointerId) return;
            pointerId = int.MinValue;
            SetRawValue(Vector2.zero);
            TouchUpEvent?.Invoke();
        }
    }
}
