using Events;

/// <summary>
/// Debug request to show the unclaimed live event rewards popup.
/// </summary>
public struct ShowUnclaimedRewardsEvent : IEvent
{
}
