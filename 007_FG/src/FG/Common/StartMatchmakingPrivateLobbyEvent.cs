namespace FG.Common
{
    /// <summary>
    /// Asks the private lobby state to have the host start matchmaking for the lobby.
    /// </summary>
    public struct StartMatchmakingPrivateLobbyEvent : Events.IEvent
    {
    }
}
