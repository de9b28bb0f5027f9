using Events;

public partial class SeasonRewardBackgroundSpawner
{
    /// <summary>
    /// Raised when the season rewards screen is shown, so its background is spawned.
    /// </summary>
    public struct OnSeasonRewardsScreenShown : IEvent
    {
    }

    /// <summary>
    /// Raised when the season rewards screen is hidden, so its background is destroyed.
    /// </summary>
    public struct OnSeasonRewardsScreenHidden : IEvent
    {
    }

    /// <summary>
    /// Raised by the season rewards screen when a reward's celebration effect should play.
    /// </summary>
    public struct OnPlayCelebrationVFX : IEvent
    {
    }
}
