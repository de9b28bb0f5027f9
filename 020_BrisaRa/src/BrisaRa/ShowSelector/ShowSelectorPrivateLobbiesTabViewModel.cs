using BrisaRa.UI;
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
        /// The length of the entry codes the services give private lobbies.
        /// </summary>
        private const int LobbyCodeLength = 6;

        /// <summary>
        /// The tab's join button: asks for the lobby's code in the input field popup, whose OK
        /// (enabled once the code has its full length) joins with the code typed. Once it has closed,
        /// the join button is selected again.
        /// </summary>
        public void ShowJoinPopup()
        {
            PopupManager.Instance.Show(PopupInteractionType.Query, new ModalMessageWithInputFieldData
            {
                Title = "private_lobby_join_title",
                Message = "private_lobby_join_message",
                ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
                RequiredStringLength = LobbyCodeLength,
                OnInputFieldModalClosed = (wasOk, code) =>
                {
                    if (wasOk) JoinGame(code);
                },
                // However it closes, the join button is selected again (the popup held the selection).
                OnClosed = _ => GetComponent<SimpleCarrouselInputHandler>().ResetNavigation(),
            });
        }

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
