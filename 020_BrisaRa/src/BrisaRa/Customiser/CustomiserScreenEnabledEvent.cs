/*
 * Event payload carrying the enabled customiser screen's view model.
 */
namespace BrisaRa.Customiser
{
    public struct CustomiserScreenEnabledEvent : Events.IEvent
    {
        public CustomiserScreenViewModel CustomiserScreenViewModel;
    }
}
