/*
 * Flips one button of the Rewired custom controller found among the parents on each accepted
 * press: the first press turns it on and the next turns it off. Releases only free the tracked
 * pointer so another press can be taken. Disabling the component turns the button off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RewiredCustom
{
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public class ToggleButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private bool _allowMouseControl = true;
        [SerializeField] private int _buttonId = InvalidButtonId;

        private const int InvalidButtonId = -1;

        [System.NonSerialized]
        private bool _hasFinger = false;
        [System.NonSerialized]
        private int _lastFingerId = int.MinValue;
        [System.NonSerialized]
        private bool _isPressedState = false;
        [System.NonSerialized]
        private Rewired.CustomController _controller;

        private void Start()
        {
            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                _allowMouseControl = false;
            }

            var customController = GetComponentInParent<Rewired.ComponentControls.CustomController>();
            _controller = customController.GetCustomController();
        }

        private void OnDisable()
        {
            // Resetting the pointer id means a release that arrives after re-enabling is not
            // matched to the old press.
            _hasFinger = false;
            _lastFingerId = int.MinValue;

            if (_controller != null && _isPressedState)
                SetState(false);
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (_hasFinger)
                return;

            if (!_allowMouseControl && IsMousePointerId(eventData.pointerId))
                return;

            // A press with no controller or no id is ignored before the pointer is tracked, so the
            // state never changes.
            if (_controller == null || _buttonId == InvalidButtonId)
                return;

            _hasFinger = true;
            _lastFingerId = eventData.pointerId;

            // The toggle happens on press, not on release, so the new state holds while the
            // pointer stays down.
            SetState(!_isPressedState);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if (eventData.pointerId != _lastFingerId)
                return;

            if (!_allowMouseControl && IsMousePointerId(eventData.pointerId))
                return;

            // Only the matching pointer frees the component; releases from other fingers are
            // ignored.
            _hasFinger = false;
        }

        private void SetState(bool isPressed)
        {
            _isPressedState = isPressed;
            _controller.SetButtonValueById(_buttonId, isPressed);
        }

        private static bool IsMousePointerId(int id)
        {
            return id == -1 || id == -2 || id == -3;
        }
    }
}
