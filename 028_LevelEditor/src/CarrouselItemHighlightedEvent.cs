/*
 * Immutable event describing a highlighted carrousel entry: its tree element, placeable variant,
 * index and item type, all set once in the constructor.
 */
using Events;

using TreeView;

public class CarrouselItemHighlightedEvent : IEvent
{
    public readonly VariantTreeElement POD;
    public readonly ScriptableObjects.PlaceableVariant_Base Variant;
    public readonly int Index;
    public readonly CarrouselItemType ItemType;

    public CarrouselItemHighlightedEvent(VariantTreeElement POD, ScriptableObjects.PlaceableVariant_Base variant, int index, CarrouselItemType itemType)
    {
        this.POD = POD;
        this.Variant = variant;
        this.Index = index;
        this.ItemType = itemType;
    }
}
