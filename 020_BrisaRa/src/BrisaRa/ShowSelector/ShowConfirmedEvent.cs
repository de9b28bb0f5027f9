/*
 * Event payload carrying the ShowData of the confirmed show.
 */
namespace BrisaRa.ShowSelector
{
    public struct ShowConfirmedEvent : Events.IEvent
    {
        public ShowData confirmedShow;
    }
}
