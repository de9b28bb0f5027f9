/*
 * Event payload whose Opened flag tells whether the show tab is open.
 */
namespace BrisaRa.ShowSelector
{
    public struct ShowSelectorShowTabToggledEvent : Events.IEvent
    {
        public bool Opened;
    }
}
