// Stand-in for the input library's player: held-for-time and auto-repeating button reads. The hold starts when a
// read first sees the button down (the press frame when it is read every frame, as the callers do).
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public partial class Player
    {
        private const float RepeatDelay = 0.5f;
        private const float RepeatInterval = 0.1f;

        private readonly Dictionary<int, float> _holdStart = new Dictionary<int, float>();
        private readonly Dictionary<int, float> _nextRepeat = new Dictionary<int, float>();

        private bool HeldFor(int actionId, out float heldTime)
        {
            heldTime = 0f;
            if (!GetButton(actionId))
            {
                _holdStart.Remove(actionId);
                _nextRepeat.Remove(actionId);
                return false;
            }
            if (!_holdStart.TryGetValue(actionId, out float start))
                _holdStart[actionId] = start = Time.unscaledTime;
            heldTime = Time.unscaledTime - start;
            return true;
        }

        /// <summary>True while the button has been held for at least <paramref name="time"/> seconds.</summary>
        public bool GetButtonTimedPress(int actionId, float time) => HeldFor(actionId, out float held) && held >= time;

        /// <summary>True on the press, then every RepeatInterval once held past RepeatDelay.</summary>
        public bool GetButtonRepeating(int actionId)
        {
            if (!HeldFor(actionId, out float held))
                return false;
            if (GetButtonDown(actionId))
            {
                _nextRepeat[actionId] = RepeatDelay;
                return true;
            }
            if (!_nextRepeat.TryGetValue(actionId, out float next))
                _nextRepeat[actionId] = next = RepeatDelay;
            if (held < next)
                return false;
            _nextRepeat[actionId] = next + RepeatInterval;
            return true;
        }

        /// <summary>How long the axis has been away from zero, or 0 while it rests.</summary>
        public float GetAxisTimeActive(int actionId) => HeldFor(actionId, out float held) ? held : 0f;

        /// <summary>The axis went to its negative side this frame.</summary>
        public bool GetNegativeButtonDown(int actionId) => ActionValue(actionId, false) < 0f && ActionValue(actionId, true) >= 0f;
    }
}
