// Stand-in for the input library's player: a long press is reported once, on the frame the button has been held for the long-press time (one second).
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public partial class Player
    {
        private const float LongPressTime = 1f;
        private readonly Dictionary<int, float> _pressStartTimes = new Dictionary<int, float>();

        public bool GetButtonLongPressDown(int actionId)
        {
            if (!GetButton(actionId))
            {
                _pressStartTimes.Remove(actionId);
                return false;
            }
            if (!_pressStartTimes.TryGetValue(actionId, out float start))
            {
                _pressStartTimes[actionId] = start = Time.time;
            }
            float held = Time.time - start;
            return held >= LongPressTime && held - Time.deltaTime < LongPressTime;
        }
    }
}
