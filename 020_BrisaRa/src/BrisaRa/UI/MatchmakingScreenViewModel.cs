namespace BrisaRa.UI
{
    /// <summary>
    /// Lobby screen for public matchmaking: counts and status come only from the matchmaker and
    /// game server updates handled by the base.
    /// </summary>
    public class MatchmakingScreenViewModel : LobbyScreenViewModel
    {
    }
}
