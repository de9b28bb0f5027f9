// Stand-in for the input library's player: the controllers it has and their maps; an action's value comes from the
// elements mapped to it on the player's enabled maps (a map enabled during a frame from the next; a negative pole flips
// an axis), "down"/"up" compare it with the value at the end of the last frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public partial class Player
    {
        internal Player(int id, string name)
        {
            this.id = id; this.name = name;
            controllers = new ControllerHelper();
        }

        public int id { get; }
        public string name { get; }
        public ControllerHelper controllers { get; }

        private float ActionValue(int actionId, bool previousFrame)
        {
            float sum = 0f;
            foreach (var (controller, map) in controllers.maps.Enabled())
            {
                if (!map.enabledAtFrameStart) continue;
                foreach (var element in map.AllMaps)
                {
                    if (element.actionId != actionId) continue;
                    float v = controller.GetValue(element.elementIdentifierId, previousFrame);
                    sum += (element.axisContribution == Pole.Negative) != element.invert ? -v : v;
                }
            }
            return Mathf.Clamp(sum, -1f, 1f);
        }

        private static int ActionId(string actionName) => ReInput.mapping.GetAction(actionName)?.id ?? -1;

        public float GetAxis(int actionId) => ActionValue(actionId, false);
        public float GetAxis(string actionName) => GetAxis(ActionId(actionName));
        public Vector2 GetAxis2D(int xAxisActionId, int yAxisActionId) => new Vector2(GetAxis(xAxisActionId), GetAxis(yAxisActionId));

        public bool GetButton(int actionId) => ActionValue(actionId, false) != 0f;
        public bool GetButton(string actionName) => GetButton(ActionId(actionName));
        public bool GetButtonDown(int actionId) => ActionValue(actionId, false) != 0f && ActionValue(actionId, true) == 0f;
        public bool GetButtonDown(string actionName) => GetButtonDown(ActionId(actionName));
        public bool GetButtonUp(int actionId) => ActionValue(actionId, false) == 0f && ActionValue(actionId, true) != 0f;
        public bool GetButtonUp(string actionName) => GetButtonUp(ActionId(actionName));

        /// <summary>Rumble goes to the player's joysticks; none rumble here, so the level is only kept.</summary>
        public void SetVibration(int motorIndex, float motorLevel) => _vibration[motorIndex] = motorLevel;
        public void StopVibration() => _vibration.Clear();
        private readonly Dictionary<int, float> _vibration = new Dictionary<int, float>();

        public sealed partial class ControllerHelper
        {
            private readonly List<Controller> _controllers = new List<Controller>();

            internal ControllerHelper() { maps = new MapHelper(); }

            public MapHelper maps { get; }
            public IList<Joystick> Joysticks => _controllers.OfType<Joystick>().ToList();
            public int joystickCount => _controllers.OfType<Joystick>().Count();
            public bool hasMouse => _controllers.Any(c => c.type == ControllerType.Mouse);

            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                if (removeFromOtherPlayers)
                    foreach (var other in ReInput.players.Players) if (other.controllers != this) other.controllers._controllers.Remove(controller);
                if (!_controllers.Contains(controller)) _controllers.Add(controller);
            }

            public bool ContainsController(Controller controller) => _controllers.Contains(controller);

            /// <summary>The player's controller whose element was last written a non-zero value; null when none was.</summary>
            public Controller GetLastActiveController() =>
                _controllers.Where(c => c.lastTimeActive >= 0f).OrderByDescending(c => c.lastTimeActive).FirstOrDefault();

            public sealed partial class MapHelper
            {
                private readonly List<(Controller controller, ControllerMap map)> _maps = new List<(Controller, ControllerMap)>();

                internal void AddMap(Controller controller, ControllerMap map)
                {
                    map.AddedTo = controller;
                    _maps.Add((controller, map));
                }

                internal IEnumerable<(Controller controller, ControllerMap map)> Enabled() => _maps.Where(m => m.map.enabled).ToArray();

                private IEnumerable<ActionElementMap> With(Controller controller, int actionId, bool skipDisabledMaps) =>
                    _maps.Where(m => m.controller == controller && (!skipDisabledMaps || m.map.enabled))
                         .SelectMany(m => m.map.AllMaps)
                         .Where(e => e.actionId == actionId);

                public ActionElementMap GetFirstElementMapWithAction(Controller controller, int actionId, bool skipDisabledMaps) =>
                    With(controller, actionId, skipDisabledMaps).FirstOrDefault();

                public IEnumerable<ActionElementMap> ElementMapsWithAction(Controller controller, int actionId, bool skipDisabledMaps) =>
                    With(controller, actionId, skipDisabledMaps);

                public IEnumerable<ActionElementMap> AxisMapsWithAction(Controller controller, int actionId, bool skipDisabledMaps) =>
                    With(controller, actionId, skipDisabledMaps).Where(e => e.elementType == ControllerElementType.Axis);

                public IEnumerable<ActionElementMap> ButtonMapsWithAction(Controller controller, int actionId, bool skipDisabledMaps) =>
                    With(controller, actionId, skipDisabledMaps).Where(e => e.elementType == ControllerElementType.Button);

                /// <summary>Turns on or off the player's maps in a category (and layout) on every controller of a kind.</summary>
                public void SetMapsEnabled(bool state, ControllerType controllerType, int categoryId, int layoutId)
                {
                    foreach (var (controller, map) in _maps)
                        if (controller.type == controllerType && map.categoryId == categoryId && map.layoutId == layoutId) map.enabled = state;
                }

                public void SetMapsEnabled(bool state, int categoryId)
                {
                    foreach (var (_, map) in _maps) if (map.categoryId == categoryId) map.enabled = state;
                }
            }
        }
    }
}
