using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when the player asks the customiser for a random outfit. It carries no data.
    /// </summary>
    public struct CustomiserRandomiseEvent : IEvent
    {
    }
}
