/*
 * Event types for requesting, restarting, stopping and muting a celebration preview. Request and
 * restart events carry a mute flag that defaults to true.
 */
using Events;

namespace BrisaRa
{
    public class RequestCelebrationPreview : IEvent
    {
        public VictoryOption VictoryOption { get; set; }
        public bool MuteAnimation { get; set; } = true;
    }
    public class RestartCelebrationPreview : IEvent
    {
        public bool MuteAnimation { get; set; } = true;
    }
    public class StopCelebrationPreview : IEvent { }
    public class MuteCelebrationPreview : IEvent { }
}
