using Events;

namespace FG.Common
{
    /// <summary>Raised when the local player has been infected (infection rounds).</summary>
    public struct LocalPlayerInfectedTotalEvent : IEvent
    {
    }

    /// <summary>Raised when the local player reaches top speed.</summary>
    public struct LocalPlayerHitTopSpeedEvent : IEvent
    {
    }

    /// <summary>Raised when an episode-complete message arrives, before the metrics for it are sent.</summary>
    public struct CompleteEpisodeReceivedBeforeMetricsEvent : IEvent
    {
    }

    /// <summary>Raised when the private lobby tab of the main menu is shown.</summary>
    public struct TabShownPrivateLobbyV2Event : IEvent
    {
    }
}
