using Events;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Raised when the store page gains focus, so the store can refresh if something was obtained meanwhile. It carries no data.
    /// </summary>
    public struct SymphonyStoreOnGainFocusEvent : IEvent
    {
    }
}
