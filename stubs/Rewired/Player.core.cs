// Stand-in for the input library's player: input event delegates, for one action (by name) or for every action, run
// by the input manager in their update loop when their event happens (a press, a hold, a release, an axis that is
// active or whose value changed since the last frame); and all the player's maps.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public partial class Player
    {
        private readonly List<(Action<InputActionEventData> callback, UpdateLoopType loop, InputActionEventType type, int actionId)> _inputEventDelegates =
            new List<(Action<InputActionEventData>, UpdateLoopType, InputActionEventType, int)>();

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType) =>
            _inputEventDelegates.Add((callback, updateLoop, eventType, -1));

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, string actionName) =>
            _inputEventDelegates.Add((callback, updateLoop, eventType, ActionId(actionName)));

        /// <summary>Removes the delegate from every action and event it was added for.</summary>
        public void RemoveInputEventDelegate(Action<InputActionEventData> callback) => _inputEventDelegates.RemoveAll(d => d.callback == callback);

        private bool Happened(InputActionEventType type, int actionId) => type switch
        {
            InputActionEventType.ButtonPressed => GetButton(actionId),
            InputActionEventType.ButtonJustPressed => GetButtonDown(actionId),
            InputActionEventType.ButtonJustReleased => GetButtonUp(actionId),
            InputActionEventType.AxisActive => GetAxis(actionId) != 0f,
            InputActionEventType.AxisActiveNoDeadZoneChanged => ActionValue(actionId, false) != ActionValue(actionId, true),
            _ => false,
        };

        public sealed partial class ControllerHelper
        {
            public sealed partial class MapHelper
            {
                /// <summary>Every map the player has, on all its controllers.</summary>
                public IEnumerable<ControllerMap> GetAllMaps()
                {
                    foreach (var (_, map) in _maps) yield return map;
                }
            }
        }

        internal void RaiseInputEvents(UpdateLoopType loop)
        {
            foreach (var d in _inputEventDelegates.ToArray())
            {
                if (d.loop != loop) continue;
                if (d.actionId >= 0)
                {
                    if (Happened(d.type, d.actionId)) d.callback(new InputActionEventData(this, d.actionId, d.type, loop));
                    continue;
                }
                foreach (InputAction action in ReInput.mapping.Actions)
                    if (Happened(d.type, action.id)) d.callback(new InputActionEventData(this, action.id, d.type, loop));
            }
        }
    }
}
