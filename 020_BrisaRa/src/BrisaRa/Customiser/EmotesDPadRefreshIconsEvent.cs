using Events;

namespace BrisaRa.Customiser
{
    /// <summary>
    /// Raised when the emotes on the d-pad wheel changed, so the emote cells redraw which slots they sit in. It carries no data.
    /// </summary>
    public struct EmotesDPadRefreshIconsEvent : IEvent
    {
    }
}
