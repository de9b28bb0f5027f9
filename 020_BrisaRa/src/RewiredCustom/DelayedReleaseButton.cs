/*
 * Turns UI pointer presses into a Rewired custom controller button value, keeping it pressed for
 * _delaySeconds after release. Start looks up the CustomController in the parents and disables
 * this component if none is found or _buttonId is unset. OnPointerDown presses, OnPointerUp starts
 * the delay lock, and Update releases once the delay has passed. Only one pointer is tracked at a
 * time.
 */
using Rennelor.Logging;
using Rewired.ComponentControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RewiredCustom
{
    /// <summary>
    /// A script that makes a button's display state persist after release, allowing client to detect precise mouse clicks.
    /// This fixes client sends tap and hold inputs when clicking quickly.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class DelayedReleaseButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IResetElement
    {
        [SerializeField]
        private bool _allowMouseControl = true;

        [SerializeField]
        private int _buttonId = InvalidButtonId;

        /// <summary>
        /// The delay is measured in unscaled time, so a time scale of zero does not stretch it.
        /// </summary>
        [SerializeField]
        protected float _delaySeconds = 1f;

        private const int InvalidButtonId = -1;

        private float _touchReleaseTime;

        private bool _hasFinger = false;

        protected bool _delayLocked = false;

        /// <summary>
        /// It starts at int.MinValue so that no pointer-up matches before the first pointer-down.
        /// </summary>
        private int _lastFingerId = int.MinValue;

        /// <summary>
        /// The button counts as held while a finger is down or the delay lock runs; subclasses may
        /// widen this.
        /// </summary>
        protected virtual bool _hasInput
        {
            get
            {
                return _hasFinger || _delayLocked;
            }
        }

        private global::Rewired.CustomController _controller;

        private void GetCustomController()
        {
            CustomController component_controls_controller = base.GetComponentInParent<CustomController>();
            if (component_controls_controller == null)
            {
                MTLog.Debug.LogError(Category.Default, $"Couldn't find a CustomController in this object's parents.");
                this.enabled = false;
                return;
            }

            _controller = component_controls_controller.GetCustomController();
            if (_controller == null)
            {
                MTLog.Debug.LogError(Category.Default, $"Couldn't get a CustomController from the CustomController in this object's parents.");
                this.enabled = false;
                return;
            }
        }

        private void Start()
        {
            GetCustomController();
            if (_buttonId == InvalidButtonId)
            {
                MTLog.Debug.LogError(Category.Default, $"The button ID for this custom button hasn't been set in the inspector.");
                this.enabled = false;
                return;
            }
        }

        protected virtual void OnDisable()
        {
            ResetElement();
        }

        protected virtual void Update()
        {
            if (_delayLocked)
            {
                // For example, a release at 10.0 s with a 1 s delay unlocks at the first Update at
                // or after 11.0 s. SetState(_hasInput) is then false, because a new press clears
                // the lock itself.
                float elapsedDelayTime = Time.unscaledTime - _touchReleaseTime;
                if (elapsedDelayTime >= _delaySeconds)
                {
                    _delayLocked = false;
                    SetState(_hasInput);
                }
            }
        }

        #region IResetElement

        bool IResetElement.CanBeAutoReset() => true;

        /// <summary>
        /// Clears both flags and releases the button. OnDisable calls this, so disabling never
        /// leaves the controller button held.
        /// </summary>
        public virtual void ResetElement()
        {
            _hasFinger = false;
            _delayLocked = false;
            SetState(false);
        }
        #endregion

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // While one pointer is down, presses from other pointers are ignored.
            if (_hasFinger)
                return;
            if (!_allowMouseControl && InputExtensions.IsMousePointerId(eventData.pointerId))
                return;
            _hasFinger = true;
            // A new press cancels any pending delayed release.
            _delayLocked = false;
            _lastFingerId = eventData.pointerId;
            SetState(true);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            // Only the pointer that pressed can release.
            if (eventData.pointerId != _lastFingerId)
                return;
            if (!_allowMouseControl && InputExtensions.IsMousePointerId(eventData.pointerId))
                return;
            _hasFinger = false;
            // Release does not call SetState(false); the value stays pressed until Update sees the
            // delay elapse.
            _delayLocked = true;
            _touchReleaseTime = Time.unscaledTime;
        }

        protected void SetState(bool isPressed)
        {
            // With no controller found, this does nothing.
            _controller?.SetButtonValueById(_buttonId, isPressed);
        }
    }
}
