using Events;
using FG.Common.UI;

namespace BrisaRa.ShowSelector
{
    /// <summary>
    /// The private lobbies tab of the show selector, where a player joins a private lobby with the
    /// code its host shared.
    /// </summary>
    public class ShowSelectorPrivateLobbiesTabViewModel : FocusableViewModel
    {
        /// <summary>
        /// Selects the private lobby mode as a participant with the given code and connects; the
        /// main menu state then joins the lobby with that code.
        /// </summary>
        public void JoinGame(string lobbyCode)
        {
            ShowsManager.Instance.SetSelectedGameModeToPrivateLobby(false, lobbyCode, false);
            Broadcaster.Instance.Broadcast(new ConnectEvent(GlobalGameStateClient.Instance.PlayerProfile));
        }
    }
}
