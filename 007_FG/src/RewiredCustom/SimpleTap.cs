/*
 * Raises OnTap with the release position and pointer id when the one tracked pointer is released
 * within _tapTimeLimit seconds of unscaled time and no more than _tapMovementLimit pixels from
 * where it was pressed. It writes no controller state. ResetElement, which also runs on disable,
 * forgets the tracked pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace RewiredCustom
{
    public class SimpleTap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IResetElement
    {
        [SerializeField] private bool _allowMouseControl = true;
        [SerializeField] private float _tapMovementLimit = 50;
        [SerializeField] private float _tapTimeLimit = 0.5f;

        private bool _hasFinger = false; 
        private int _lastFingerId = int.MinValue;
        private float _touchStartTime;

        public event Action<Vector2, int> OnTap;

        private void OnDisable() {
            ResetElement();
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
            
            if (_hasFinger)
                return;

            if (!_allowMouseControl && eventData.pointerId.IsMousePointerId())
                return;

            _hasFinger = true;
            _lastFingerId = eventData.pointerId;
            
            _touchStartTime = Time.unscaledTime;
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
            // A release is matched only against the stored id, which ResetElement sets to
            // int.MinValue.
            if (eventData.pointerId != _lastFingerId)
                return;

            if (!_allowMouseControl && eventData.pointerId.IsMousePointerId())
                return;
            
            _hasFinger = false;

            var isTapValid = Time.unscaledTime - _touchStartTime <= _tapTimeLimit;
            // Comparing squared lengths avoids a square root. The default limit 50 compares
            // against 2500, so a move of (30, 40), whose squared length is 2500, still counts as a
            // tap.
            var isNoSwipeGesture = (eventData.position - eventData.pressPosition).sqrMagnitude <= _tapMovementLimit * _tapMovementLimit;

            // tap
            if (isTapValid && isNoSwipeGesture) 
                OnTap?.Invoke(eventData.position, eventData.pointerId);
        }

        /// <summary>
        /// Always allows this element to be reset automatically.
        /// </summary>
        public bool CanBeAutoReset()
        {
            return true;
        }

        public void ResetElement()
        {
            _hasFinger = false;
            _lastFingerId = int.MinValue;
        }
    }
}
