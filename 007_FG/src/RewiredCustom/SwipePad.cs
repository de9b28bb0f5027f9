/*
 * Turns a completed swipe by one tracked pointer into a one-frame press of one of four direction
 * buttons on the Rewired custom controller found among the parents. On release, a drag at least
 * _moveFingerThreshold pixels long and no older than _maxSwipeTime picks the direction of its
 * larger component and turns that button on. The ButtonsReleaser coroutine then turns pressed
 * buttons off on a following frame. OnDisable stops that coroutine and OnEnable restarts it, so a
 * button still pressed at disable is released later. A change of screen orientation only drops the
 * tracked pointer.
 */
using System;
using System.Collections;
using Rewired;
using Rewired.ComponentControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RewiredCustom
{
    [RequireComponent(typeof(UnityEngine.UI.EmptyGraphic))]
    public class SwipePad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private bool _allowMouseControl = true;
        [SerializeField] private float _moveFingerThreshold = 50f;
        /// <summary>
        /// Compared against seconds of real time since startup.
        /// </summary>
        [SerializeField] private float _maxSwipeTime = 500f;
        [SerializeField] private int _swipeLeftButtonId = InvalidButtonId;
        [SerializeField] private int _swipeRightButtonId = InvalidButtonId;
        [SerializeField] private int _swipeDownButtonId = InvalidButtonId;
        [SerializeField] private int _swipeUpButtonId = InvalidButtonId;

        /// <summary>
        /// Direction indices, also used as indexes into _buttonsStates.
        /// </summary>
        private const int Left = 0;
        private const int Right = 1;
        private const int Down = 2;
        private const int Up = 3;
        private const int InvalidButtonId = -1;

        private Vector2 _startPosition = Vector2.zero;
        private float _startTime = 0;
        private ScreenOrientation origScreenOrientation;

        [NonSerialized] private Rewired.CustomController _controller;
        [NonSerialized] private bool _hasFinger;
        [NonSerialized] private int _lastFingerId;
        /// <summary>
        /// Which direction buttons this component has turned on and not yet released, indexed by
        /// the direction constants.
        /// </summary>
        [NonSerialized] private bool[] _buttonsStates = new bool[4];
        [NonSerialized] private Coroutine _buttonsReleaserCoroutine;

        private void Start()
        {
            
            if (UnityEngine.SystemInfo.deviceType == DeviceType.Handheld)
            {
                _allowMouseControl = false;
            }

            var customController = GetComponentInParent<Rewired.ComponentControls.CustomController>();
            _controller = customController.GetCustomController();
        
            StoreOrigValues();
        }

        private void OnEnable()
        {
            // A true entry means a press outlived the disable, so the releaser is started again.
            if (Array.IndexOf(_buttonsStates, true) >= 0 && _buttonsReleaserCoroutine == null)
                _buttonsReleaserCoroutine = StartCoroutine(ButtonsReleaser());
        }

        private void OnDisable()
        {
            // The handle is cleared even when no coroutine was running, so OnEnable and
            // HandleSwipe can start a new one.
            if (_buttonsReleaserCoroutine != null)
                StopCoroutine(_buttonsReleaserCoroutine);
            _buttonsReleaserCoroutine = null;
        }

        private void Update()
        {
            // Only the orientation is watched; a touch started in the old orientation is
            // discarded.
            if (Screen.orientation != origScreenOrientation)
            {
                Restart();
                StoreOrigValues();
            }
        }

        private void Restart()
        {
            _hasFinger = false;
        }

        private void StoreOrigValues()
        {
            origScreenOrientation = Screen.orientation;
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
            _startTime = Time.realtimeSinceStartup;
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if (eventData.pointerId != _lastFingerId)
                return;

            if (!_allowMouseControl && IsMousePointerId(eventData.pointerId))
                return;

            // The finger is let go before the swipe is judged, so a rejected swipe still ends the
            // touch.
            Restart();
            HandleSwipe(eventData.position);
        }

        private void HandleSwipe(Vector2 endPosition)
        {
            if (_controller == null)
                return;

            // Raw screen pixels, with no scaling for resolution.
            var swipe = endPosition - _startPosition;
            var delta = swipe.magnitude;
            var time = Time.realtimeSinceStartup - _startTime;

            if (delta < _moveFingerThreshold || time > _maxSwipeTime)
                return;

            // Example: (80, -30) picks Right. (40, -40) ties on magnitude, falls to the vertical
            // branch and picks Down.
            var direction = Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y)
                ? swipe.x > 0 ? Right : Left
                : swipe.y > 0 ? Up : Down;

            PressButton(direction);

            // _buttonsStates is set only for a direction with a configured id, so no coroutine
            // starts when that direction has no button.
            if (_buttonsStates[direction] && _buttonsReleaserCoroutine == null)
                _buttonsReleaserCoroutine = StartCoroutine(ButtonsReleaser());
        }

        private static bool IsMousePointerId(int id)
        {
            return id == -1 || id == -2 || id == -3;
        }

        private IEnumerator ButtonsReleaser()
        {
            var buttonsPressed = true;

            while (buttonsPressed)
            {
                // Yielding first keeps a button on for the whole frame it was pressed in.
                yield return null;

                buttonsPressed = false;

                for (var i = 0; i < _buttonsStates.Length; i++)
                {
                    if (_buttonsStates[i])
                    {
                        ReleaseButton(i);
                        // After any release the loop runs one more frame, so a press made in that
                        // frame is released too. The coroutine ends after a frame with nothing to
                        // release.
                        buttonsPressed = true;
                    }
                }
            }

            // Clearing the handle lets the next swipe start a new releaser.
            _buttonsReleaserCoroutine = null;
        }

        private void PressButton(int direction)
        {
            var buttonId = GetButtonByDirection(direction);

            if (buttonId != InvalidButtonId)
            {
                _buttonsStates[direction] = true;
                _controller.SetButtonValueById(buttonId, true);
            }
        }

        private void ReleaseButton(int direction)
        {
            var buttonId = GetButtonByDirection(direction);

            if (buttonId != InvalidButtonId)
            {
                _buttonsStates[direction] = false;
                _controller.SetButtonValueById(buttonId, false);
            }
        }

        /// <summary>
        /// Any index other than the four constants yields InvalidButtonId.
        /// </summary>
        private int GetButtonByDirection(int direction)
        {
            switch(direction)
            {
                case Left: return _swipeLeftButtonId;
                case Right: return _swipeRightButtonId;
                case Down: return _swipeDownButtonId;
                case Up: return _swipeUpButtonId;
            }

            return InvalidButtonId;
        }
    }
}
