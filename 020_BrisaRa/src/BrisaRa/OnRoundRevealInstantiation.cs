/*
 * Empty event type; the round reveal carousel broadcasts an instance of it when it wakes.
 */
using Events;

namespace BrisaRa
{
    public class OnRoundRevealInstantiation : IEvent
    {
    }
}
