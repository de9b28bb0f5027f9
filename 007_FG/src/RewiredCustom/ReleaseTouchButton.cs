/*
 * Turns a short, nearly stationary touch or click into a brief press of one button on the Rewired
 * custom controller found among the parents. A press only records the pointer, its time and its
 * position. Each Update cancels the touch and clears the button if the touch has lasted longer
 * than _maxTouchTime or the pointer has moved more than _maxFingerMoveDistance. A release that
 * passes both checks turns the button on, and Update turns it off again once _minFramesToHold
 * frames have passed. No new press is accepted until that happens.
 */
using RewiredCustom;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RewiredCustom
{
    public class ReleaseTouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private bool _allowMouseControl = true;
        [SerializeField] private int _buttonId = InvalidButtonId;
        /// <summary>
        /// Seconds of unscaled time. With the default 0.3, a press at 1.0 released at 1.25 is
        /// accepted and one released at 1.35 is not.
        /// </summary>
        [SerializeField] private float _maxTouchTime = 0.3f;
        /// <summary>
        /// Screen distance in pixels from the press position to the current or release position.
        /// </summary>
        [SerializeField] private float _maxFingerMoveDistance = 50f;
        [SerializeField, Range(0, 60)] private int _minFramesToHold = 1;
        [SerializeField] private bool _debug = false;

        private const int InvalidButtonId = -1;

        [System.NonSerialized] private bool _hasFinger = false;
        [System.NonSerialized] private int _lastFingerId = int.MinValue;
        [System.NonSerialized] private float _pressTime = float.MinValue;
        [System.NonSerialized] private Vector2 _pressPosition = Vector2.zero;
        [System.NonSerialized] private bool _isActivated = false;
        /// <summary>
        /// Frame count at or after which Update turns the button off; it is set only when the
        /// button is turned on.
        /// </summary>
        [System.NonSerialized] private float _releaseFrame = 0f;
        [System.NonSerialized] private Rewired.CustomController _controller;

        private void Start()
        {
            // Mouse input is refused on handheld devices even when the inspector allows it.
            if (UnityEngine.SystemInfo.deviceType == DeviceType.Handheld)
            {
                _allowMouseControl = false;
            }

            var customController = GetComponentInParent<Rewired.ComponentControls.CustomController>();
            _controller = customController.GetCustomController();
        }

        private void OnDisable()
        {
            // An unfinished touch is cleared, and an activated button is released here since
            // Update does not run while disabled.
            if (_hasFinger)
                Restart();

            if (_isActivated)
                SetState(false);
        }

        private void Update()
        {
            // This runs before the finger checks, so an activated button is released even while no
            // touch is tracked.
            if (_isActivated && _releaseFrame <= Time.frameCount)
            {
                SetState(false);
            }

            if (!_hasFinger)
                return;

            // The time limit is checked every frame, not only on release, so holding too long
            // cancels the touch at once instead of when the finger lifts.
            if (!IsTimeValid())
            {
                Restart();
                return;
            }

            var currentPos = GetTouchPosition();

            if (!IsPositionValid(currentPos))
                Restart();
        }

        private void Restart()
        {
            _hasFinger = false;

            if (_controller != null)
                ClearInput();
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            // While the button is still held from the last tap, presses are ignored, so taps
            // within _minFramesToHold frames do not stack.
            if (_hasFinger || _isActivated)
                return;

            if (!_allowMouseControl && IsMousePointerId(eventData.pointerId))
                return;

            // With no controller or no configured id there is nothing to press, so the touch is
            // never tracked.
            if (_controller == null || _buttonId == InvalidButtonId)
                return;

            _hasFinger = true;
            _lastFingerId = eventData.pointerId;
            _pressTime = Time.unscaledTime;
            _pressPosition = eventData.position;
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if (!_hasFinger)
                return;

            // Releases from other fingers are ignored, so a second finger cannot complete this
            // touch.
            if (eventData.pointerId != _lastFingerId)
                return;

            if (!_allowMouseControl && IsMousePointerId(eventData.pointerId))
                return;

            // The finger is let go before validation, so a failed check just drops the touch
            // without writing to the controller.
            _hasFinger = false;

            if (IsTimeValid() && IsPositionValid(eventData.position))
                SetState(true);
        }

        private void SetState(bool isPressed)
        {
            _isActivated = isPressed;
            _controller.SetButtonValueById(_buttonId, isPressed);

            // Example: a button turned on at frame 100 with _minFramesToHold 1 gets 101, so the
            // first Update at frame 101 or later turns it off.
            if (isPressed)
                _releaseFrame = Time.frameCount + _minFramesToHold;
        }

        private void ClearInput()
        {
            _controller.ClearButtonValueById(_buttonId);
        }

        private bool IsTimeValid()
        {
            return Time.unscaledTime - _pressTime <= _maxTouchTime;
        }

        private Vector2 GetTouchPosition()
        {
            // Input.GetTouch takes an index into the current touches, not a finger id, so the
            // touch is looked up by its finger id.
            if (IsMousePointerId(_lastFingerId))
                return Input.mousePosition;

            for (int i = 0; i < Input.touchCount; i++)
            {
                var touch = Input.GetTouch(i);
                if (touch.fingerId == _lastFingerId)
                    return touch.position;
            }

            // If the finger is not among the current touches, the press position is returned. It
            // always passes the distance check, so only the time limit can cancel the touch.
            return _pressPosition;
        }

        private bool IsPositionValid(Vector2 currentPos)
        {
            return Vector2.Distance(_pressPosition, currentPos) <= _maxFingerMoveDistance;
        }

        private static bool IsMousePointerId(int id)
        {
            // Pointer ids -1, -2 and -3 are the ids Unity's pointer input module gives the left,
            // right and middle mouse buttons.
            return id == -1 || id == -2 || id == -3;
        }
    }
}
