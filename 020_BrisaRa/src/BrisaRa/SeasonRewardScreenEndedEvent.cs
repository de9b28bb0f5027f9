/*
 * An IEvent with no data, where the type alone is the signal.
 */
using Events;

namespace BrisaRa
{
    public class SeasonRewardScreenEndedEvent : IEvent
    {
        public SeasonRewardScreenEndedEvent()
        {
        }
    }
}
