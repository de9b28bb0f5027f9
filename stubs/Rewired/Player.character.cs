// Stand-in for the input library's player: an action's coordinate mode is that of the controller now moving it (a
// mouse moves relatively, every other controller absolutely); an action nothing moves reads as absolute. A double
// press is a press that comes within the given time of the action's previous press seen by this call.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public partial class Player
    {
        private readonly Dictionary<int, float> _lastPressTime = new Dictionary<int, float>();

        public AxisCoordinateMode GetAxisCoordinateMode(int actionId)
        {
            foreach (var (controller, map) in controllers.maps.Enabled())
            {
                foreach (var element in map.AllMaps)
                {
                    if (element.actionId == actionId && controller.GetValue(element.elementIdentifierId, false) != 0f)
                        return controller is Mouse ? AxisCoordinateMode.Relative : AxisCoordinateMode.Absolute;
                }
            }
            return AxisCoordinateMode.Absolute;
        }

        public bool GetButtonDoublePressDown(int actionId, float speed = 0.3f)
        {
            if (!GetButtonDown(actionId)) return false;
            float now = Time.unscaledTime;
            bool isDouble = _lastPressTime.TryGetValue(actionId, out float last) && now - last <= speed;
            _lastPressTime[actionId] = isDouble ? float.NegativeInfinity : now;
            return isDouble;
        }
    }
}
