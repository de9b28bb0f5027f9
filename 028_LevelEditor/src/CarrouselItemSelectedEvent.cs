/*
 * Immutable event for a selected carrousel entry, holding its tree element, index and item type;
 * unlike the highlight event, it has no variant.
 */
using Events;

using TreeView;

public class CarrouselItemSelectedEvent : IEvent
{
    public readonly VariantTreeElement treeElement;
    public readonly int Index;
    public readonly CarrouselItemType ItemType;

    public CarrouselItemSelectedEvent(VariantTreeElement treeElement, int index, CarrouselItemType itemType)
    {
        this.treeElement = treeElement;
        this.Index = index;
        this.ItemType = itemType;
    }
}
