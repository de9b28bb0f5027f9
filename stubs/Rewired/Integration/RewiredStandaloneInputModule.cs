// Stand-in for the input library's UI input module: each frame, a press of the submit action by one of the players
// it serves submits the event system's selected object, and a push of its horizontal or vertical action moves from
// it (no pointer is read).
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
    public class RewiredStandaloneInputModule : PointerInputModule
    {
        public int[] RewiredPlayerIds { get; set; } = { 0 };
        public string submitButton { get; set; } = "UISubmit";
        public string horizontalAxis { get; set; } = "UIHorizontal";
        public string verticalAxis { get; set; } = "UIVertical";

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
            foreach (int id in RewiredPlayerIds)
            {
                Player player = ReInput.players.GetPlayer(id);
                int horizontal = ReInput.mapping.GetAction(horizontalAxis)?.id ?? -1, vertical = ReInput.mapping.GetAction(verticalAxis)?.id ?? -1;
                MoveDirection direction = player.GetButtonDown(horizontal) ? MoveDirection.Right
                    : player.GetNegativeButtonDown(horizontal) ? MoveDirection.Left
                    : player.GetButtonDown(vertical) ? MoveDirection.Up
                    : player.GetNegativeButtonDown(vertical) ? MoveDirection.Down : MoveDirection.None;
                if (direction == MoveDirection.None) continue;
                ExecuteEvents.Execute(selected, new AxisEventData(system) { moveDir = direction }, ExecuteEvents.moveHandler);
                return;
            }
        }
    }
}
