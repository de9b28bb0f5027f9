namespace FG.Common
{
    /// <summary>
    /// Raised by the lobby service when it learns that the lobby's episode is starting, before the episode's server is
    /// handed on in a LobbyEpisodeStartingEvent.
    /// </summary>
    public struct LobbyEpisodeStartingReceived : Events.IEvent
    {
    }
}
