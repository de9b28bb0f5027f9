/*
 * Empty IEvent type with no fields; its type is its only content.
 */
using Events;

namespace BrisaRa.CatapultServices
{
    public class MatchmakingStartEvent : IEvent
    {
        public MatchmakingStartEvent()
        {
        }
    }
}
