/*
 * Drives up to two axes of the first Rewired custom controller from a drag. A press records the
 * pointer, its start position and the real time. After _swipeDelay seconds, each Update writes the
 * scaled drag as axis values clamped to -1..1. With _useDelta, the start position moves to the
 * current position after each write, so the axes follow the movement since the last write instead
 * of the whole drag. Releasing the pointer, or changing the screen orientation or size, drops the
 * touch and zeroes both axes.
 */
using System;
using Rewired;
using Rewired.ComponentControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RewiredCustom
{
    [RequireComponent(typeof(UnityEngine.UI.EmptyGraphic))]
    public class SwipeAxis : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private bool _allowMouseControl = true;
        /// <summary>
        /// Reference height in points: drags are scaled as if the shorter screen side had this many
        /// points.
        /// </summary>
        [SerializeField] private float _vertialPoints = 1080f;
        [SerializeField] private float _moveFingerThreshold = 50f;
        [SerializeField] private float _swipeDelay = 1f;
        [SerializeField] private int _horizontalAxisId = InvalidAxisId;
        [SerializeField] private int _verticalAxisId = InvalidAxisId;
        /// <summary>
        /// Scaled drag length that maps to a full axis value of 1 or -1.
        /// </summary>
        [SerializeField] private float _stickRange = 1f;
        [SerializeField] private bool _useDelta = false;
        [SerializeField] private float _deltaMultiplier = 1f;
        [SerializeField] private Vector2 _sensetivity = Vector2.one;

        private const int InvalidAxisId = -1;

        private Vector2 _startPosition = Vector2.zero;
        private float _startTime = 0;
        private ScreenOrientation origScreenOrientation;

        [NonSerialized] private bool _hasFinger;
        [NonSerialized] private int _lastFingerId;
        [NonSerialized] private Vector2Int _resolution;
        [NonSerialized] private float _verticalPointsMultiplier;
        [NonSerialized] private Rewired.CustomController _controller;
        private EventSystem _eventSystem;

        private void Start() {
            
            if (UnityEngine.SystemInfo.deviceType == DeviceType.Handheld)
            {
                _allowMouseControl = false;
            }

            // Takes the first custom controller known to Rewired, not one found on a parent
            // component.
            _controller = ReInput.controllers.CustomControllers[0];

            StoreOrigValues();
        }

        private void Update()
        {
            // A change of orientation or resolution invalidates both the start position and the
            // scale factor, so the touch is dropped and the factor is recomputed.
            if (Screen.orientation != origScreenOrientation ||
                Screen.width != _resolution.x ||
                Screen.height != _resolution.y)
            {
                Restart();
                StoreOrigValues();
            }

            if (!_hasFinger)
                return;

            var currentPos = GetTouchPosition();
            
            HandleSwipe(currentPos);
        }

        private void Restart()
        {   
            _hasFinger = false;
            SetAxisValue(_horizontalAxisId, 0);
            SetAxisValue(_verticalAxisId, 0); 
        }

        private void StoreOrigValues()
        {
            origScreenOrientation = Screen.orientation;

            _resolution = new Vector2Int(Screen.width, Screen.height);
            // Example: on a 1280x720 screen with the default 1080, the factor is 1.5, so a
            // 100-pixel drag counts as 150 points.
            _verticalPointsMultiplier = _vertialPoints / Math.Min(_resolution.x, _resolution.y);
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {   
            if (_hasFinger)
                return;

            if (!_allowMouseControl && IsMousePointerId(eventData.pointerId))
                return;

            _hasFinger = true;
            _lastFingerId = eventData.pointerId;

            _startPosition = eventData.position;
            // Real time since startup, so the delay keeps running while the game's time scale is
            // zero.
            _startTime = Time.realtimeSinceStartup;
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if (eventData.pointerId != _lastFingerId)
                return;

            if (!_allowMouseControl && IsMousePointerId(eventData.pointerId))
                return;

            Restart();
        }

        private Vector2 GetTouchPosition()
        {
            if (IsMousePointerId(_lastFingerId))
                return (Vector2)Input.mousePosition;

            for (var i = 0; i < Input.touchCount; i++)
            {
                var touch = Input.GetTouch(i);
                if (touch.fingerId == _lastFingerId)
                    return touch.position;
            }

            // A pointer that is no longer among the touches reports the start position, which
            // gives a zero drag.
            return _startPosition;
        }

        private void HandleSwipe(Vector2 endPosition)
        {
            if (_controller == null || (_horizontalAxisId == InvalidAxisId && _verticalAxisId == InvalidAxisId))
                return;

            var swipe = (endPosition - _startPosition) * _verticalPointsMultiplier;
            var time = Time.realtimeSinceStartup - _startTime;

            // Before the delay, or below the threshold outside delta mode, nothing is written and
            // the axes keep their last values.
            if (time < _swipeDelay || (!_useDelta && swipe.magnitude < _moveFingerThreshold))
            { }
            else
            {
                // In delta mode the threshold is skipped and the start moves to the current
                // position, so the next frame measures only new movement.
                if (_useDelta)
                {
                    swipe *= _deltaMultiplier;
                    _startPosition = endPosition;
                }

                swipe *= _sensetivity;

                // Example: a drag of (150, 30) with sensitivity 1 and _stickRange 200 gives (0.75,
                // 0.15). With the default range of 1, the same drag saturates to (1, 1).
                var axis = new Vector2(
                    _horizontalAxisId == InvalidAxisId ? 0 : Mathf.Clamp(swipe.x / _stickRange, -1f, 1f),
                    _verticalAxisId == InvalidAxisId ? 0 : Mathf.Clamp(swipe.y / _stickRange, -1f, 1f)
                );

                SetAxisValue(_horizontalAxisId, axis.x);
                SetAxisValue(_verticalAxisId, axis.y);
            }
        }

        private void SetAxisValue(int axisId, float value)
        {
            // Unconfigured axes are skipped, which lets Restart zero both ids without checking
            // them.
            if (axisId != InvalidAxisId)
                _controller.SetAxisValueById(axisId, value);
        }

        private static bool IsMousePointerId(int id)
        {
            return id == -1 || id == -2 || id == -3;
        }
    }
}
