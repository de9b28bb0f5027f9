// Stand-in for the input library's UI input module: each frame, a press of the submit action by one of the players
// it serves submits the event system's selected object (no pointer is read).
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
    public class RewiredStandaloneInputModule : PointerInputModule
    {
        public int[] RewiredPlayerIds { get; set; } = { 0 };
        public string submitButton { get; set; } = "UISubmit";

        private void Update()
        {
            EventSystem system = GetComponent<EventSystem>();
            GameObject selected = system != null ? system.currentSelectedGameObject : null;
            if (selected == null) return;
            foreach (int id in RewiredPlayerIds)
            {
                if (!ReInput.players.GetPlayer(id).GetButtonDown(submitButton)) continue;
                ExecuteEvents.Execute(selected, new BaseEventData(system), ExecuteEvents.submitHandler);
                return;
            }
        }
    }
}
