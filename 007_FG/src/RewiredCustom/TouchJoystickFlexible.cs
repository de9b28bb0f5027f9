/*
 * Drives two axes of a Rewired custom controller from an on-screen touch joystick that either
 * stays at a fixed anchor or jumps to where the finger lands. Presses arrive through this
 * component's own event-system handlers or through a TouchRegion's events, and both paths feed the
 * same down, drag and up reactions. One finger at a time owns the stick. Its offset from the
 * joystick center is clamped to a radius, normalized and pushed to the controller axes, and the
 * stick graphic follows it. Disabling, a focus change, or a screen size or orientation change
 * calls Restart, which zeroes the axes and returns the joystick to its default anchored spot.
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
    public class TouchJoystickFlexible : MonoBehaviour,
        IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        /// <summary>
        /// Fixed keeps the joystick at its anchored spot, while Floating moves the whole joystick
        /// to each new press point before the offset is computed.
        /// </summary>
        private enum JoystickType
        {
            Fixed,
            Floating
        }

        /// <summary>
        /// Marks an axis as unassigned: UpdateControllerValues skips such axes, and a press is
        /// ignored when both axes are unassigned.
        /// </summary>
        private const int InvalidInputId = -1;

        [SerializeField]
        private bool _allowMouseControl = true;

        /// <summary>
        /// Distance from the center that gives full deflection: with the default 100, a 50-unit
        /// drag gives an axis value of 0.5.
        /// </summary>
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

        [SerializeField]
        private JoystickType _joystickType = JoystickType.Fixed;

        [SerializeField]
        private Text _joystickTypeText;

        [System.NonSerialized] // never serialize this
        private Rewired.CustomController _controller;

        [System.NonSerialized] // never serialize this
        private bool _hasFinger = false;

        [System.NonSerialized] // never serialize this
        private int _lastFingerId = -1;

        private Vector2 _position;
        private Transform _cachedTransform;
        private Transform _stickTransform;
        /// <summary>
        /// Anchored position captured in Awake, restored by Restart and when the joystick is
        /// switched back to Fixed.
        /// </summary>
        private Vector3 _defaultJoystickPosition;

        private Vector2 _origScreenResolution;
        private ScreenOrientation _origScreenOrientation;
        /// <summary>
        /// True when the current press came through the TouchRegion, so the joystick's own up and
        /// drag handlers stand aside and each event is handled once, by the region.
        /// </summary>
        private bool _isStartedFromTouchRegion;

        private Transform CachedTransform => _cachedTransform ?? (_cachedTransform = transform);
        private Transform StickTransform => _stickTransform ?? (_stickTransform = _stickGraphic.transform);

        private void Awake()
        {
            var ccontroller = GetComponentInParent<Rewired.ComponentControls.CustomController>();
            _controller = ccontroller.GetCustomController();
            // Handheld devices never accept mouse pointers, whatever the serialized setting says.
            if (SystemInfo.deviceType == DeviceType.Handheld) _allowMouseControl = false;
            StoreOrigValues();
            
            // Starts the assigned axes at zero, which needs _controller set first because
            // UpdateControllerValues uses it for every assigned axis.
            SetPosition(Vector2.zero);
            _defaultJoystickPosition = ((RectTransform)CachedTransform).anchoredPosition3D;

            if (_joystickTypeText)
            { 
                _joystickTypeText.text = _joystickType.ToString();
            }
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

            // Dropping the press on disable keeps the axes from staying stuck at their last
            // deflection.
            Restart();
        }

        private void Update()
        {
            //The joystick restart if some of this values changed.
            if (Screen.width != _origScreenResolution.x || Screen.height != _origScreenResolution.y
                || Screen.orientation != _origScreenOrientation)
            {
                // A resolution or orientation change moves the layout, so the press is dropped and
                // the snapshot refreshed, which makes this run once per change.
                Restart();
                StoreOrigValues();
            }
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            Restart();
        }

        private void Restart()
        {
            _hasFinger = false;
            SetPosition(Vector2.zero);
            StickTransform.localPosition = Vector3.zero;
            ((RectTransform)CachedTransform).anchoredPosition3D = _defaultJoystickPosition;
        }

        private void StoreOrigValues()
        {
            _origScreenResolution = new Vector2(Screen.width, Screen.height);
            _origScreenOrientation = Screen.orientation;
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            // Cleared first so that a press rejected early in PointerDownReaction cannot leave the
            // flag set from an earlier press.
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
        
        /// <summary>
        /// Flips between Fixed and Floating. Switching to Fixed snaps the joystick back to its
        /// default anchor, while switching to Floating leaves it in place until the next press.
        /// </summary>
        public void OnJoystickTypeToggled()
        {
            _joystickType = (_joystickType == JoystickType.Fixed) ? JoystickType.Floating : JoystickType.Fixed;
            if (_joystickType == JoystickType.Fixed)
            {
                ((RectTransform)CachedTransform).anchoredPosition3D = _defaultJoystickPosition;
            }
            if (_joystickTypeText)
            {
                _joystickTypeText.text = _joystickType.ToString();
            }
        }

        private void PointerDownReaction(in PointerEventData eventData)
        {
            // Only one finger owns the stick, so a second press is ignored until the owner lifts
            // or Restart runs.
            if (_hasFinger) return; // already has a finger down
            if (!_allowMouseControl && RewiredCustom.InputExtensions.IsMousePointerId(eventData.pointerId)) return; // mouse click not allowed
            if (_controller == null || (_horizontalAxisId == InvalidInputId && _verticalAxisId == InvalidInputId)) return;
            _isStartedFromTouchRegion = eventData.pointerCurrentRaycast.gameObject != null && _touchRegion != null &&
                                        eventData.pointerCurrentRaycast.gameObject == _touchRegion.gameObject;

            if (_joystickType == JoystickType.Floating)
            {
                // Floating mode recenters the joystick on the touch and keeps its depth, so the
                // delta computed below starts at zero.
                CachedTransform.position = new Vector3(eventData.position.x, eventData.position.y, CachedTransform.position.z);
            }
            
            _hasFinger = true;
            _lastFingerId = eventData.pointerId;
            // Offset from the joystick center: with a Fixed joystick at (500,300) and a press at
            // (560,380), the delta is (60,80), of length 100, so with radius 100 the axes become
            // (0.6,0.8).
            SetDelta(eventData.position - (Vector2)CachedTransform.position);        
        }

        private void PointerUpReaction(PointerEventData eventData)
        {
            // Check if the finger is the same one that 'owns' the joystick
            if (eventData.pointerId != _lastFingerId) return;
            if (!_allowMouseControl && RewiredCustom.InputExtensions.IsMousePointerId(eventData.pointerId)) return; // mouse click not allowed
            // Lifting the owning finger recenters the stick, zeroes the axes and restores the
            // default anchor.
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
            // Clamping keeps the result inside the unit circle: a delta of (150,0) with radius 100
            // becomes (100,0) and a position of (1,0), and _radius must be nonzero for this
            // division.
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
            // Each assigned axis is written on its own, so a joystick can drive just one axis.
            if (_horizontalAxisId != InvalidInputId)
                _controller.SetAxisValueById(_horizontalAxisId, _position.x);
            if (_verticalAxisId != InvalidInputId)
                _controller.SetAxisValueById(_verticalAxisId, _position.y);
        }
    }
}
