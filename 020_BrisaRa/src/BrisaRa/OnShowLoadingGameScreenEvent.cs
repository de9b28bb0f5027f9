using Events;

namespace BrisaRa
{
    /// <summary>
    /// Broadcast when a loading game screen has been filled with the round it loads and is shown.
    /// </summary>
    public struct OnShowLoadingGameScreenEvent : IEvent
    {
    }
}
