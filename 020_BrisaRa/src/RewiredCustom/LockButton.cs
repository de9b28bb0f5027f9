/*
 * Implements a touch control that the player drags vertically between a rest position and a locked
 * position, driving one Rewired custom-controller button. Pointer down claims one finger and can
 * press the button while it is held; drag moves the control along Y only, clamped between the two
 * positions. On release, a short, small movement counts as a tap that unlocks, while a longer drag
 * flips the locked state once it has travelled far enough. The button value then mirrors the
 * locked state, and UpdateStateVisuals snaps the control to that state's resting spot; a
 * cancel-field tap, disabling or ResetElement unlocks it.
 */
using System;
using Rewired.ComponentControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RewiredCustom
{
    [RequireComponent(typeof(Image))]
    public class LockButton : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler, IResetElement
    {
        private const int InvalidButtonId = -1;

        [SerializeField]
        private bool _allowMouseControl = true;

        [SerializeField]
        private int _buttonId = InvalidButtonId;

        /// <summary>
        /// A negative offset puts the locked position below the rest position; the sign also
        /// decides which direction CheckFinalState measures progress in.
        /// </summary>
        [SerializeField]
        private float _lockOffset = -200.0f;

        /// <summary>
        /// This is the fraction of the rest-to-lock distance that the control must cover toward the
        /// other state for a release to flip it.
        /// </summary>
        [SerializeField, Range(0.0f, 1.0f)]
        private float _switchProgressThreshold = 0.7f;

        [SerializeField]
        private bool _activeWhileTouched = true;

        [SerializeField]
        private float _tapMovementLimit = 50;

        [SerializeField]
        private float _tapTimeLimit = 0.5f;

        [SerializeField]
        private SimpleTap _tapCancelField;

        [SpaceAttribute, SerializeField]
        private StateSwitch _buttonVisualState;

        private bool _hasFinger = false;
        private int _lastFingerId = int.MinValue;
        private Rewired.CustomController _controller;
        private bool _isLocked = false;
        private bool _lastState = false;

        private float _touchStartTime;

        private Vector2 _initialPosition;
        private Vector2 _lockPosition;
        private float _minY;
        private float _maxY;
        private bool _hasCachedPositions = false;
        private Transform _cachedTransform;
        /// <summary>
        /// The Transform is looked up lazily on first use and then reused.
        /// </summary>
        private Transform CachedTransform => _cachedTransform ??= transform;

        private void Start()
        {
            CacheInitialStartEndPositions();

            // On handheld devices, mouse pointer ids are ignored whatever the serialized setting
            // says.
            if(SystemInfo.deviceType == DeviceType.Handheld)
                _allowMouseControl = false;

            // The control must sit under a Rewired CustomController component, because the result
            // is dereferenced right away.
            var customController = GetComponentInParent<Rewired.ComponentControls.CustomController>();
            _controller = customController.GetCustomController();

            UpdateStateVisuals();
        }

        private void CacheInitialStartEndPositions()
        {
            _initialPosition = CachedTransform.localPosition;
            // Lock position is the rest position moved by _lockOffset on Y; min and max order the
            // two so the clamp works for either sign.
            _lockPosition = _initialPosition + new Vector2(0, _lockOffset);
            _minY = Mathf.Min(_initialPosition.y, _lockPosition.y);
            _maxY = Mathf.Max(_initialPosition.y, _lockPosition.y);
            _hasCachedPositions = true;
        }

        private void OnEnable()
        {
            if(_tapCancelField != null)
                _tapCancelField.OnTap += OnCancelFieldTap;
        }

        private void OnDisable()
        {
            if (_tapCancelField != null)
                _tapCancelField.OnTap -= OnCancelFieldTap;

            // Unlocking and releasing here keeps a disabled control from leaving its button held
            // down.
            ResetElement();
        }

        public bool CanBeAutoReset()
        {
            // Auto reset is allowed only while locked and not being held by a finger.
            return !_hasFinger && _isLocked;
        }

        public void ResetElement()
        {
            _hasFinger = false;
            _isLocked = false;
            SetState(false);
            UpdateStateVisuals();
        }

        private void OnCancelFieldTap(Vector2 pos, int pointerId)
        {
            // While a finger holds the control, only a tap from that same pointer cancels; with no
            // finger down, any tap resets.
            if (_hasFinger && pointerId != _lastFingerId)
                return;

            ResetElement();
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            // Only one pointer controls the button at a time; other presses are ignored until it
            // is released.
            if(_hasFinger)
                return;

            if (!_allowMouseControl && InputExtensions.IsMousePointerId(eventData.pointerId))
                return;

            if(_controller == null || _buttonId == InvalidButtonId)
                return;

            _hasFinger = true;
            _lastFingerId = eventData.pointerId;
            _touchStartTime = Time.unscaledTime;

            // When this option is off, the button stays unpressed during the hold and only
            // reflects the lock after release.
            if(_activeWhileTouched)
                SetState(true);
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if(eventData.pointerId != _lastFingerId)
                return;

            if(_controller == null || _buttonId == InvalidButtonId)
                return;

            if (!_allowMouseControl && InputExtensions.IsMousePointerId(eventData.pointerId))
                return;

            SetDraggedPosition(in eventData);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if(eventData.pointerId != _lastFingerId)
                return;

            if (!_allowMouseControl && InputExtensions.IsMousePointerId(eventData.pointerId))
                return;

            _hasFinger = false;

            // With limits of 0.5 s and 50, a release after 0.3 s that moved (30, 40) gives a
            // squared distance of 2500, which is at most 2500, so it counts as a tap and unlocks
            // even a locked control.
            bool isTap = (Time.unscaledTime - _touchStartTime <= _tapTimeLimit
                          && (eventData.position - eventData.pressPosition).sqrMagnitude <= _tapMovementLimit * _tapMovementLimit);

            if(isTap)
                ResetElement();
            else
            {
                SetDraggedPosition(in eventData);
                CheckFinalState();
            }
        }

        private void SetState(bool isPressed)
        {
            _controller?.SetButtonValueById(_buttonId, isPressed);
        }

        private void SetDraggedPosition(in PointerEventData eventData)
        {
            var movementDelta = eventData.position - eventData.pressPosition;
            movementDelta.x = 0;

            // The drag delta is measured from the press point and added to the current state's
            // rest position; x is zeroed so the control moves only vertically.
            var targetPos = (_isLocked ? _lockPosition : _initialPosition) + movementDelta;
            targetPos.y = Mathf.Clamp(targetPos.y, _minY, _maxY);

            CachedTransform.localPosition = targetPos;
        }

        private void CheckFinalState()
        {
            float progress;
            // For an offset of -200 from y 0, minY is -200 and maxY is 0; releasing while unlocked
            // at y -150 gives InverseLerp(0, -200, -150) = 0.75, which is at least 0.7, so it
            // locks.
            if (_lockOffset < 0)
                progress = Mathf.InverseLerp(_maxY, _minY, CachedTransform.localPosition.y);
            else
                progress = Mathf.InverseLerp(_minY, _maxY, CachedTransform.localPosition.y);

            // When locked, progress is inverted, so in the example above the control must be
            // dragged back up to -60 or higher (progress 0.3, giving 0.7) to unlock.
            float progressTowardsOppositeState = _isLocked ? 1 - progress : progress;

            if (progressTowardsOppositeState >= _switchProgressThreshold)
            {
                _isLocked = !_isLocked;
            }

            SetState(_isLocked);
            UpdateStateVisuals();
        }

        private void UpdateStateVisuals()
        {
            if (_hasCachedPositions)
            {
                // Before Start has cached the positions, the transform is left untouched so it is
                // not moved relative to an uncached origin.
                CachedTransform.localPosition = _isLocked ? _initialPosition + new Vector2(0, _lockOffset) : _initialPosition;
            }

            // The StateSwitch is called only when the locked flag differs from the last value
            // pushed; both start false, so Start alone pushes nothing.
            if (_lastState == _isLocked)
                return;

            _lastState = _isLocked;

            if (_buttonVisualState)
            {
                _buttonVisualState.SetState(_isLocked);
            }
        }
    }
}
