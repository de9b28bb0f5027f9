using Events;

namespace BrisaRa.Customiser
{
    /// <summary>
    /// Raised when the chosen colour scheme changes, so the pattern options redraw in the new colours. It carries no data.
    /// </summary>
    public struct RefreshPatternColours : IEvent
    {
    }
}
