/*
 * Data-free event raised through the event system; its constructor sets nothing.
 */
using Events;

public class CarrouselCachedReopenEvent : IEvent
{
    public CarrouselCachedReopenEvent()
    {
    }
}
