/*
 * Immutable event pairing a folder's open or closed state with an index.
 */
using Events;

public class CarrouselFolderEvent : IEvent
{
    public readonly bool IsOpen;
    public readonly int Index;

    public CarrouselFolderEvent(bool isOpen, int index)
    {
        this.IsOpen = isOpen;
        this.Index = index;
    }
}
