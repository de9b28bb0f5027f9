// Stand-in for the input library's UI integration: pointer event data that says which kind of pointer sent it.
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
    public enum PointerEventType { Mouse = 0, Touch = 1 }

    public class PlayerPointerEventData : PointerEventData
    {
        public PlayerPointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int playerId { get; set; }
        public PointerEventType sourceType { get; set; }
    }
}
