using Events;

public partial class SeasonRewardBackgroundSpawner
{
    /// <summary>
    /// Raised when the season rewards screen is shown, so its background is spawned.
    /// </summary>
    public struct OnSeasonRewardsScreenShown : IEvent
    {
    }
}
