using Epic.OnlineServices;
using Events;

/// <summary>
/// Raised when the player accepts a party invite from a friend's toast; carries the friend's
/// product user id.
/// </summary>
public struct OnToastInviteEvent : IEvent
{
    public ProductUserId ProductUserID;
}
