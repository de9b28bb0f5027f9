// Stand-in for the input library's custom controller component: makes the custom controller that touch controls
// beneath it write to, and hands it to its player.
using UnityEngine;

namespace Rewired.ComponentControls
{
    public class CustomController : MonoBehaviour
    {
        [SerializeField] private int _assignToPlayerId = 0;
        private Rewired.CustomController _controller;

        public Rewired.CustomController GetCustomController()
        {
            if (_controller == null)
            {
                _controller = ReInput.controllers.CreateCustomController(name);
                ReInput.players.GetPlayer(_assignToPlayerId)?.controllers.AddController(_controller, false);
            }
            return _controller;
        }
    }

    /// <summary>The touch controller component: a custom controller fed by on-screen touch controls.</summary>
    public class TouchController : CustomController
    {
        /// <summary>The scene's input manager the touch controls feed.</summary>
        public InputManager rewiredInputManager { get; set; }
    }

    /// <summary>An on-screen area that passes on the pointer events it gets.</summary>
    public class TouchRegion : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler,
        UnityEngine.EventSystems.IDragHandler
    {
        public event System.Action<UnityEngine.EventSystems.PointerEventData> PointerDownEvent;
        public event System.Action<UnityEngine.EventSystems.PointerEventData> PointerUpEvent;
        public event System.Action<UnityEngine.EventSystems.PointerEventData> DragEvent;

        public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) => PointerDownEvent?.Invoke(eventData);
        public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData) => PointerUpEvent?.Invoke(eventData);
        public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData) => DragEvent?.Invoke(eventData);
    }
}
