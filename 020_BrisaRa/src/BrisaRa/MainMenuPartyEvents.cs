using Events;

namespace BrisaRa
{
    /// <summary>
    /// Broadcast when a party invitation arrives from a platform friend.
    /// </summary>
    public struct OnInvitationReceived : IEvent
    {
    }

    /// <summary>
    /// Broadcast when the player accepts an invitation through the platform's own popup.
    /// </summary>
    public struct OnEOSNativePopupAccepted : IEvent
    {
    }
}
