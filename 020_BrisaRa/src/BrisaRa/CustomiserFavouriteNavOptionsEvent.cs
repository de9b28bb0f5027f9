/*
 * Event with the current item's favourite state, plus whether it is the none option, which
 * defaults to false.
 */
using Events;

namespace BrisaRa
{
    public struct CustomiserFavouriteNavOptionsEvent : IEvent
    {
        public readonly bool IsFavourite;
        public readonly bool IsNoneOption;

        public CustomiserFavouriteNavOptionsEvent(bool isFavourite, bool isNoneOption = false)
        {
            IsFavourite = isFavourite;
            IsNoneOption = isNoneOption;
        }
    }
}
