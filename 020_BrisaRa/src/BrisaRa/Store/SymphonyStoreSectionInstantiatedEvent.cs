/*
 * Event payload carrying the view model of an instantiated store section.
 */
namespace BrisaRa.Store
{
    public struct SymphonyStoreSectionInstantiatedEvent : Events.IEvent
    {
        public SymphonyStoreSectionViewModel SectionViewModel;
    }
}
