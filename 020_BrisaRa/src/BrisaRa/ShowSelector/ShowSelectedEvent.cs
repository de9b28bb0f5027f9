/*
 * Event payload carrying the ShowSelectorShow that was selected.
 */
namespace BrisaRa.ShowSelector
{
    public struct ShowSelectedEvent : Events.IEvent
    {
        public ShowSelectorShow selectedShow;
    }
}
