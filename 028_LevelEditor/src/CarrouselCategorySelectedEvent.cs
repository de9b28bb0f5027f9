/*
 * Event carrying the list index of the clicked category button.
 */
using Events;

public class CarrouselCategorySelectedEvent : IEvent
{
    public readonly int CategoryIndex;

    public CarrouselCategorySelectedEvent(int categoryIndex)
    {
        this.CategoryIndex = categoryIndex;
    }
}
