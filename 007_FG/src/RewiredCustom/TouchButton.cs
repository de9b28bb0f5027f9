/*
 * Holds a button down while a pointer presses this element and lets it go on release. Touch and
 * other non-mouse presses write to the first custom controller of Rewired player 0. Mouse presses
 * are broadcast as a TouchButtonWasClickedWithMouseEvent instead. Disabling the component lets go
 * of a held press, using the pointer type of that press.
 */
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RewiredCustom
{
    /// <summary>
    /// Raised in place of a controller write for mouse presses, carrying the button id and the new
    /// pressed state.
    /// </summary>
    public class TouchButtonWasClickedWithMouseEvent : Events.IEvent
    {
        public int ButtonId;
        public bool IsPressed;

        public TouchButtonWasClickedWithMouseEvent(int buttonId, bool isPressed) {
            ButtonId = buttonId;
            IsPressed = isPressed;
        }
    }
    
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public class TouchButton : MonoBehaviour,  IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private bool _allowMouseControl = true;
        [SerializeField]
        private int _buttonId = InvalidButtonId;

        private const int InvalidButtonId = -1;

        [System.NonSerialized]
        private bool _hasFinger = false;
        [System.NonSerialized]
        private int _lastFingerId = int.MinValue;
        [System.NonSerialized]
        private bool _isPressedState = false;
        [System.NonSerialized]
        private PointerEventType _lastPointerType = PointerEventType.Touch;
        [System.NonSerialized]
        private Rewired.CustomController _controller;

        private void Start()
        {
            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                _allowMouseControl = false;
            }

            // The player is always 0. When that player has no custom controllers, the controller
            // stays null and every press is ignored.
            var player = Rewired.ReInput.players.GetPlayer(0);

            if (player?.controllers.CustomControllers.Count > 0)
            {
                _controller = player?.controllers.CustomControllers[0];
            }
        }

        private void OnDisable()
        {
            _hasFinger = false;
            _lastFingerId = int.MinValue;

            if (_isPressedState) {
                // The flag is cleared here as well, so it ends false even when there is no
                // controller to receive the release.
                _isPressedState = false;

                if (_controller != null) {
                    // The stored type is used so that a mouse press ends with a broadcast release
                    // instead of a controller write.
                    SetState(false, _lastPointerType);
                }
            }
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            // sourceType tells mouse from touch and decides in SetState where the press goes.
            var pointerType = (eventData as PlayerPointerEventData).sourceType;

            if (_hasFinger)
                return;

            if (!_allowMouseControl && eventData.pointerId.IsMousePointerId())
                return;

            if (_controller == null || _buttonId == InvalidButtonId)
                return;

            _hasFinger = true;
            _lastFingerId = eventData.pointerId;
            _lastPointerType = pointerType;

            // _hasFinger is true at this point, so this turns the button on.
            SetState(_hasFinger, pointerType);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            var pointerType = (eventData as PlayerPointerEventData).sourceType;

            // Only the tracked pointer releases the button; after OnDisable the id is
            // int.MinValue.
            if (eventData.pointerId != _lastFingerId)
                return;

            if (!_allowMouseControl && eventData.pointerId.IsMousePointerId())
                return;

            _hasFinger = false;

            // The release uses this event's pointer type, not the stored one.
            SetState(_hasFinger, pointerType);
        }

        /// <summary>
        /// Mouse presses are broadcast as an event and never reach the controller; every other
        /// pointer type sets the controller button. OnDisable passes the type of the last press.
        /// </summary>
        public void SetState(bool isPressed, PointerEventType pointerEventType = PointerEventType.Touch) 
        {
            _isPressedState = isPressed;

            if (pointerEventType == PointerEventType.Mouse)
            {
                Events.Broadcaster.Instance.RaiseEvent(new TouchButtonWasClickedWithMouseEvent(_buttonId, isPressed));
            }
            else
            {
                _controller.SetButtonValueById(_buttonId, isPressed);
            }
        }
    }
}
