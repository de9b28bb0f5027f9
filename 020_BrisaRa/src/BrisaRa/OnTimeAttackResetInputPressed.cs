using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when the player presses the time attack reset input, in the round or on the end of
    /// run screen.
    /// </summary>
    public struct OnTimeAttackResetInputPressed : IEvent
    {
    }
}
