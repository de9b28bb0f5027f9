// Stand-in for the input library: the player's mouse, and the library's own unscaled clock.
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public partial class Player
    {
        public sealed partial class ControllerHelper
        {
            public Mouse Mouse => _controllers.OfType<Mouse>().FirstOrDefault();
        }
    }

    public static partial class ReInput
    {
        public static TimeHelper time { get; } = new TimeHelper();

        public sealed class TimeHelper
        {
            internal TimeHelper() { }
            public float unscaledTime => Time.unscaledTime;
        }
    }
}
