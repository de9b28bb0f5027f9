/*
 * Immutable event pairing a carrousel index with a prefab selection value, both fixed when
 * constructed.
 */
using Events;

public class CarrouselFolderItemChangedEvent : IEvent
{
    public readonly int CarrouselIndex;
    public readonly int PrefabSelection;

    public CarrouselFolderItemChangedEvent(int carrouselIndex, int prefabSelection)
    {
        this.CarrouselIndex = carrouselIndex;
        this.PrefabSelection = prefabSelection;
    }
}
