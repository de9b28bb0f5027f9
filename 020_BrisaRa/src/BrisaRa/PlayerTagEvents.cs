using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when all player name tags are to be removed from the HUD.
    /// </summary>
    public struct ClearNameTags : IEvent
    {
    }
}
