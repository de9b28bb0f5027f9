using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised by the dev menu manager to close the open dev menu.
    /// </summary>
    public struct Prefab_UI_DevMenuCloseEvent : IEvent
    {
    }
}
