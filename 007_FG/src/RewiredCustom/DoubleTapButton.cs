/*
 * Turns two taps on a SimpleTap within a short unscaled-time window into a single-frame press of
 * one button on the parent Rewired custom controller. OnTap keeps the last tap time and finger. A
 * qualifying second tap sets the button and starts a coroutine that releases it next frame, and
 * disabling the object releases any press still pending.
 */
using System.Collections;
using Events;
using Rewired.ComponentControls;
using UnityEngine;

namespace RewiredCustom
{
    public class DoubleTapButton : MonoBehaviour
    {
        private const int InvalidButtonId = -1;

        [SerializeField] private SimpleTap _tap;
        [SerializeField] private int _buttonId = InvalidButtonId;
        /// <summary>
        /// Maximum gap in seconds, measured in unscaled time so the game's time scale doesn't
        /// change it.
        /// </summary>
        [SerializeField] private float _secondTapTimeLimit = 0.2f;
        /// <summary>
        /// When false, the second tap must come from the same finger as the first.
        /// </summary>
        [SerializeField] private bool _allowMultiFinger = false;

        private Rewired.CustomController _controller;
        private int _lastFingerId = int.MinValue;
        /// <summary>
        /// Starting at MinValue makes the first tap's gap enormous, so it always counts as a first
        /// tap.
        /// </summary>
        private float _lastTapTime = float.MinValue;
        private Coroutine _releaseCoroutine = null;

        private void Start()
        {
            // Requires a Rewired CustomController component on this object or a parent;
            // _controller is fetched here, after OnEnable has subscribed.
            var cc = GetComponentInParent<Rewired.ComponentControls.CustomController>();
            _controller = cc.GetCustomController();
        }

        private void OnEnable()
        {
            _tap.OnTap += OnTap;
        }

        private void OnDisable()
        {
            _tap.OnTap -= OnTap;

            // A release still pending stops with the object, so the button is released here.
            if (_releaseCoroutine != null)
            {
                StopCoroutine(_releaseCoroutine);
                _releaseCoroutine = null;
                SetState(false);
            }
        }

        private void OnTap(Vector2 pos, int fingerId)
        {
            float now = Time.unscaledTime;

            // Example with a limit of 0.2: taps at 1.00 and 1.15 are 0.15 apart, so the second one
            // counts as a double tap.
            if (now - _lastTapTime > _secondTapTimeLimit)
            {
                _lastFingerId = fingerId;
            }
            else
            {
                if (_allowMultiFinger || fingerId == _lastFingerId)
                {
                    HandleDoubleTap();
                }
                else
                {
                    _lastFingerId = fingerId;
                }
            }

            // Updated after a double tap as well, so a third tap 0.15 later with the same finger
            // fires another double tap.
            _lastTapTime = now;
        }

        private void HandleDoubleTap()
        {
            SetState(true);

            // Restarting the release coroutine keeps the press down until one frame after the
            // latest double tap.
            if (_releaseCoroutine != null)
            {
                StopCoroutine(_releaseCoroutine);
                _releaseCoroutine = null;
            }

            _releaseCoroutine = StartCoroutine(ReleaseInputNextFrame());
        }

        private void SetState(bool isPressed)
        {
            _controller.SetButtonValueById(_buttonId, isPressed);
        }

        private IEnumerator ReleaseInputNextFrame()
        {
            // Yielding null resumes on the next frame, so Rewired sees the button pressed for one
            // frame.
            yield return null;

            SetState(false);
            _releaseCoroutine = null;
        }
    }
}
