/*
 * Maps a touch on a joystick that never moves to two axes of a Rewired custom controller, while
 * the stick graphic follows the finger. Presses arrive through the event-system handlers or
 * through a TouchRegion's events, and both paths share the same down, drag and up reactions. A
 * single owning finger is tracked by pointer id, and its offset from the joystick center is
 * clamped to a radius and normalized into the axis values. Disabling, a focus change, and a screen
 * resize or rotation all recenter the stick and zero the axes through Restart.
 */
using Rewired;
using Rewired.ComponentControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RewiredCustom
{
    /// <summary>
    /// Simple touch joystick.
    /// </summary>
    public class TouchJoystickGILike : MonoBehaviour,
        IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        /// <summary>
        /// Sentinel for an unassigned axis: unassigned axes are never written, and a press is
        /// refused when both are unassigned.
        /// </summary>
        private const int InvalidInputId = -1;

        [SerializeField]
        private bool _allowMouseControl = true;

        [SerializeField]
        private float _radius = 100.0f;

        [SerializeField]
        private int _horizontalAxisId = InvalidInputId;

        [SerializeField]
        private int _verticalAxisId = InvalidInputId;

        [SerializeField]
        private Graphic _stickGraphic = null;

        [SerializeField]
        private TouchRegion _touchRegion = null;

        [System.NonSerialized] // never serialize this
        private Rewired.CustomController _controller;

        [System.NonSerialized] // never serialize this
        private bool _hasFinger = false;

        /// <summary>
        /// Pointer id of the finger that owns the stick. Only events with this id may drag or
        /// release it.
        /// </summary>
        [System.NonSerialized] // never serialize this
        private int _lastFingerId = -1;

        private Vector2 _position;
        private Transform _cachedTransform;
        private Transform _stickTransform;

        private Vector2 _origScreenResolution;
        private ScreenOrientation _origScreenOrientation;
        /// <summary>
        /// Set when the owning press came through the TouchRegion. The direct up and drag handlers
        /// then defer to the region's events so that each event is handled once.
        /// </summary>
        private bool _isStartedFromTouchRegion;

        private Transform CachedTransform => _cachedTransform ?? (_cachedTransform = transform);
        private Transform StickTransform => _stickTransform ?? (_stickTransform = _stickGraphic.transform);

        private void Awake()
        {
            var ccontroller = GetComponentInParent<Rewired.ComponentControls.CustomController>();
            _controller = ccontroller.GetCustomController();
            // Handheld devices never accept mouse pointers.
            if (SystemInfo.deviceType == DeviceType.Handheld) _allowMouseControl = false;
            StoreOrigValues();
            
            // Starts both assigned axes at zero, which needs _controller already fetched above.
            SetPosition(Vector2.zero);
        }

        private void OnEnable()
        {
            if (_touchRegion != null)
            {
                _touchRegion.PointerDownEvent += OnTouchRegionPointerDown;
                _touchRegion.PointerUpEvent += PointerUpReaction;
                _touchRegion.DragEvent += DragReaction;
            }
        }

        private void OnDisable()
        {
            if (_touchRegion != null)
            {
                _touchRegion.PointerDownEvent -= OnTouchRegionPointerDown;
                _touchRegion.PointerUpEvent -= PointerUpReaction;
                _touchRegion.DragEvent -= DragReaction;
            }
            
            // Releases any active press so the axes don't stay deflected while the joystick is
            // disabled.
            Restart();
        }

        private void Update()
        {
            //The joystick restart if some of this values changed.
            if (Screen.width != _origScreenResolution.x || Screen.height != _origScreenResolution.y
                || Screen.orientation != _origScreenOrientation)
            {
                Restart();
                // Refreshing the snapshot makes the restart happen once per screen change rather
                // than every frame.
                StoreOrigValues();
            }
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // Runs on both gaining and losing focus, and drops any press in progress.
            Restart();
        }

        private void Restart()
        {
            _hasFinger = false;
            SetPosition(Vector2.zero);
            // Only the stick graphic needs recentering here, because this joystick never moves.
            StickTransform.localPosition = Vector3.zero;
        }

        private void StoreOrigValues()
        {
            _origScreenResolution = new Vector2(Screen.width, Screen.height);
            _origScreenOrientation = Screen.orientation;
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            // Reset before the reaction so that an early return cannot leave the flag from a
            // previous press.
            _isStartedFromTouchRegion = false;
            PointerDownReaction(in eventData);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            // It's means that we don't need pointer up reaction if pointer down was started from TouchRegion
            if(!_isStartedFromTouchRegion) PointerUpReaction(eventData);
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if(!_isStartedFromTouchRegion) DragReaction(eventData);
        }

        private void OnTouchRegionPointerDown(PointerEventData eventData)
        {
            PointerDownReaction(in eventData);
        }

        private void PointerDownReaction(in PointerEventData eventData)
        {
            if (_hasFinger) return; // already has a finger down
            if (!_allowMouseControl && InputExtensions.IsMousePointerId(eventData.pointerId)) return; // mouse click not allowed
            if (_controller == null || (_horizontalAxisId == InvalidInputId && _verticalAxisId == InvalidInputId)) return;

            _isStartedFromTouchRegion = _touchRegion != null && eventData.pointerCurrentRaycast.gameObject != null &&
                                        eventData.pointerCurrentRaycast.gameObject == _touchRegion.gameObject;
            _hasFinger = true;
            _lastFingerId = eventData.pointerId;
            // The first offset deflects the axes at once: a press 40 units right of center with
            // radius 100 gives x = 0.4 before any drag.
            SetDelta(eventData.position - (Vector2)CachedTransform.position);
        }

        private void PointerUpReaction(PointerEventData eventData)
        {
            // Check if the finger is the same one that 'owns' the joystick
            if (eventData.pointerId != _lastFingerId) return;
            // Mouse releases are ignored when mouse control is off, matching how the mouse press
            // was refused.
            if (!_allowMouseControl && InputExtensions.IsMousePointerId(eventData.pointerId)) return; // mouse click not allowed
            Restart();
        }
        
        private void DragReaction(PointerEventData eventData)
        {
            // Check if the finger is the same one that 'owns' the joystick
            if (!_hasFinger || eventData.pointerId != _lastFingerId) return;

            SetDelta(eventData.position - (Vector2)CachedTransform.position);
        }

        private void SetDelta(Vector2 delta)
        {
            // Clamp to radius and calc normalized position
            delta = Vector3.ClampMagnitude(delta, _radius);
            // Normalized into the unit circle: (0,-250) with radius 100 is clamped to (0,-100) and
            // gives (0,-1).
            SetPosition(delta / _radius);
            // update the gui element
            StickTransform.localPosition = delta;
        }

        private void SetPosition(Vector2 value)
        {
            _position = value;
            UpdateControllerValues();
        }

        private void UpdateControllerValues()
        {
            // Each axis is pushed on its own, so a joystick can drive just one axis.
            if (_horizontalAxisId != InvalidInputId)
                _controller.SetAxisValueById(_horizontalAxisId, _position.x);
            if (_verticalAxisId != InvalidInputId)
                _controller.SetAxisValueById(_verticalAxisId, _position.y);
        }
    }
}
