// Stand-in for the input library's player: an action's coordinate mode is that of the controller now moving it (a
// mouse moves relatively, every other controller absolutely); an action nothing moves reads as absolute. A double
// press is a press that comes within the given time of the action's previous press seen by this call; a long press
// fires once when a hold seen by this call reaches the given time.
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

        private readonly Dictionary<int, float> _holdStartTime = new Dictionary<int, float>();
        private readonly HashSet<int> _longPressFired = new HashSet<int>();

        public bool GetButtonLongPressDown(int actionId, float seconds = 1f)
        {
            if (!GetButton(actionId))
            {
                _holdStartTime.Remove(actionId);
                _longPressFired.Remove(actionId);
                return false;
            }
            float now = Time.unscaledTime;
            if (!_holdStartTime.TryGetValue(actionId, out float start)) _holdStartTime[actionId] = start = now;
            if (_longPressFired.Contains(actionId) || now - start < seconds) return false;
            _longPressFired.Add(actionId);
            return true;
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
