/*
 * Event payload naming, by its view model, the confirmation screen that closed.
 */
using BrisaRa.UI.Core;

namespace BrisaRa.Store
{
    public struct ConfirmationScreenClosed : Events.IEvent
    {
        public ScreenViewModel Screen;
    }
}
