/*
 * Event payload that carries a LiveEventsDto in one public field.
 */
using FallGuys.Player.Protocol.Client.LiveEvents;

namespace BrisaRa.CatapultServices
{
    public struct LiveEventsUpdatedEvent : Events.IEvent
    {
        public LiveEventsDto LiveEvents;
    }
}
