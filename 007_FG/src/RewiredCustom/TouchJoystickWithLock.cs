/*
 * Turns a touch joystick into two axes of a Rewired custom controller and adds a lock: a quick
 * swipe on release keeps the axes held in the swipe's direction instead of returning to zero.
 * Pressing moves the joystick to the finger. Dragging deflects the stick relative to that press
 * point and records timestamped positions in a queue. Lifting the finger trims the queue to recent
 * entries and tests them for a swipe. The held direction survives Restart(false) and is cleared by
 * CancelLock, by the next drag or plain release, or by a full Restart(true) on disable, a focus
 * change or a screen change.
 */
using Rewired;
using Rewired.ComponentControls;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RewiredCustom
{
    /// <summary>
    /// Simple touch joystick.
    /// </summary>
    public class TouchJoystickWithLock : MonoBehaviour,
        IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        private const int InvalidInputId = -1;
        
        /// <summary>
        /// One sampled drag point with the unscaled time it was taken, used to measure how far the
        /// finger moved within the swipe time window.
        /// </summary>
        private struct PointerRecord
        {
            public readonly float Time;
            public readonly Vector2 Position;

            public PointerRecord(float time, Vector2 pos)
            {
                Time = time;
                Position = pos;
            }
        }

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

        /// <summary>
        /// Minimum distance between the release point and a recorded drag point for a swipe to
        /// count.
        /// </summary>
        [SerializeField]
        private float _swipeDistanceThreshold = 150.0f;

        /// <summary>
        /// Seconds a drag sample stays in the history. Older samples are dropped before each new
        /// one is added and before the swipe test.
        /// </summary>
        [SerializeField]
        private float _swipeTimeThreshold = 0.5f;

        /// <summary>
        /// Minimum distance between the release point and the press point. Shorter releases never
        /// lock.
        /// </summary>
        [SerializeField]
        private float _swipeMinDistanceFromCenter = 100.0f;

        [System.NonSerialized] // never serialize this
        private Rewired.CustomController _controller;

        [System.NonSerialized] // never serialize this
        private bool _hasFinger = false;

        [System.NonSerialized] // never serialize this
        private int _lastFingerId = -1;

        /// <summary>
        /// The stick graphic's rest position, which Restart offsets by the held direction.
        /// </summary>
        private Vector2 _origAnchoredPosition;
        /// <summary>
        /// World position that Restart returns the joystick to after a press has moved it to the
        /// finger.
        /// </summary>
        private Vector3 _origWorldPosition;

        private Vector2 _origScreenResolution;
        private ScreenOrientation _origScreenOrientation;
        private bool _isStartedFromTouchRegion;

        /// <summary>
        /// Position of the current press, the center that drag offsets and the swipe distance are
        /// measured from.
        /// </summary>
        private Vector3 _startPosition;
        private Vector2 _position;
        private Transform _stickTransform;
        private RectTransform _stickRectTransform;
        /// <summary>
        /// Drag samples in time order, oldest at the front.
        /// </summary>
        private Queue<PointerRecord> _pointerHistory;
        private Transform StickTransform => _stickTransform ?? (_stickTransform = _stickGraphic.transform);
        private RectTransform StickRectTransform => _stickRectTransform ?? (_stickRectTransform = StickTransform as RectTransform);

        /// <summary>
        /// Creates the history queue and snapshots the rest positions before any pointer reaction
        /// can enqueue or clear samples.
        /// </summary>
        void Start()
        {
            _pointerHistory = new Queue<PointerRecord>();
            if (SystemInfo.deviceType == DeviceType.Handheld) _allowMouseControl = false;
            StoreOrigValues();
            var ccontroller = GetComponentInParent<Rewired.ComponentControls.CustomController>();
            _controller = ccontroller.GetCustomController();
            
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
            
            // A full restart on disable also drops any held lock.
            Restart(true);
        }

        private void Update()
        {
            //The joystick restart if some of this values changed.
            if (Screen.width != _origScreenResolution.x || Screen.height != _origScreenResolution.y
                || Screen.orientation != _origScreenOrientation)
            {
                Restart(true);
                StoreOrigValues();
            }
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            Restart(true);
        }

        /// <summary>
        /// With resetPosition false the current _position is kept, so after a swipe the stick
        /// graphic is drawn at the held deflection: a lock of (1,0) with radius 100 puts it 100
        /// units right of its rest anchor.
        /// </summary>
        private void Restart(bool resetPosition = false)
        {
            _hasFinger = false;
            if (resetPosition)
            {
                SetPosition(Vector2.zero);
            }
            transform.position = _origWorldPosition;
            StickRectTransform.anchoredPosition = _origAnchoredPosition + _position * _radius;
            // Stale samples must not carry over into the next press's swipe test.
            _pointerHistory.Clear();
        }

        private void StoreOrigValues()
        {
            _origAnchoredPosition = StickRectTransform.anchoredPosition;
            _origWorldPosition = transform.position;
            // The press center is the rest position until the first press.
            _startPosition = _origWorldPosition;
            _origScreenResolution = new Vector2(Screen.width, Screen.height);
            _origScreenOrientation = Screen.orientation;
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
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

            _isStartedFromTouchRegion = eventData.pointerCurrentRaycast.gameObject != null && _touchRegion != null &&
                                        eventData.pointerCurrentRaycast.gameObject == _touchRegion.gameObject;
            _hasFinger = true;
            _lastFingerId = eventData.pointerId;
            // The joystick jumps to the finger and the axes are not touched here, so any held lock
            // stays in force until the first drag.
            _startPosition = eventData.position;
            transform.position = _startPosition;
            _pointerHistory.Clear();
        }

        private void PointerUpReaction(PointerEventData eventData)
        {
            // Check if the finger is the same one that 'owns' the joystick
            if (eventData.pointerId != _lastFingerId) return;
            if (!_allowMouseControl && InputExtensions.IsMousePointerId(eventData.pointerId)) return; // mouse click not allowed
            // Trims samples older than the time window so that only recent movement can count as a
            // swipe.
            DoPointerHistoryCleanup();
            if (!TryDetectSwipe(eventData.position, out var direction))
            {
                direction = Vector2.zero;
            }
            // A detected swipe locks the axes at its unit direction, and otherwise the zero
            // direction releases them: a swipe from (100,100) to (300,100) locks at (1,0).
            SetPosition(direction.normalized);
            // Passing false keeps the value just set instead of zeroing it.
            Restart(false);
        }
        
        private void DragReaction(PointerEventData eventData)
        {
            // Check if the finger is the same one that 'owns' the joystick
            if (!_hasFinger || eventData.pointerId != _lastFingerId) return;
            // Offset from the press point, clamped and normalized as in the other joysticks:
            // (30,40) with radius 100 gives (0.3,0.4).
            var delta = new Vector3(eventData.position.x - _startPosition.x,
                eventData.position.y - _startPosition.y);
            delta = Vector3.ClampMagnitude(delta, _radius);
            SetPosition(delta / _radius);
            
            StickTransform.localPosition = delta;
            // Trimming before the enqueue keeps the queue limited to roughly the last
            // _swipeTimeThreshold seconds.
            DoPointerHistoryCleanup();
            _pointerHistory.Enqueue(new PointerRecord(Time.unscaledTime, eventData.position));
        }

        private void SetPosition(Vector2 value)
        {
            _position = value;
            UpdateControllerValues();
        }

        private void UpdateControllerValues()
        {
            if (_horizontalAxisId != InvalidInputId)
                _controller.SetAxisValueById(_horizontalAxisId, _position.x);
            if (_verticalAxisId != InvalidInputId)
                _controller.SetAxisValueById(_verticalAxisId, _position.y);
        }

        private void DoPointerHistoryCleanup()
        {
            var time = Time.unscaledTime;
            // The queue is in time order, so removal from the front stops at the first sample
            // still inside the window.
            while (_pointerHistory.Count > 0 && time - _pointerHistory.Peek().Time > _swipeTimeThreshold)
                _pointerHistory.Dequeue();
        }

        private bool TryDetectSwipe(Vector2 currentPosition, out Vector2 direction)
        {
            // Releases close to the press point count as taps or small moves and never as swipes.
            if (Vector2.Distance(_startPosition, currentPosition) < _swipeMinDistanceFromCenter)
            {
                direction = Vector2.zero;
                return false;
            }
            var result = false;
            var swipeDirection = Vector2.zero;
            // Scans from the oldest sample and stops at the first one far enough from the release
            // point: with a threshold of 150 and samples at distances 200, 160 and 40, the 200
            // sample sets the direction.
            while (_pointerHistory.Count > 0)
            {
                var prev = _pointerHistory.Dequeue();
                if (Vector2.Distance(currentPosition, prev.Position) >= _swipeDistanceThreshold)
                {
                    result = true;
                    swipeDirection = currentPosition - prev.Position;
                    break;
                }
            }
            // Emptied whatever the outcome, so that leftover samples cannot affect a later
            // release.
            _pointerHistory.Clear();
            direction = swipeDirection;
            return result;
        }
        
        /// <summary>
        /// Releases a held lock, but does nothing while a finger is down, so it never cuts off an
        /// active drag.
        /// </summary>
        public void CancelLock()
        {
            if (!_hasFinger && _position != Vector2.zero)
                SetPosition(Vector2.zero);
        }
    }
}
