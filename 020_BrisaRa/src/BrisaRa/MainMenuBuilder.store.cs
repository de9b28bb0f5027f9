namespace BrisaRa
{
    public partial class MainMenuBuilder
    {
        /// <summary>
        /// Menu panels other systems wait for when the switchable view reports a switch, numbered
        /// as the main menu screen's slots: the main panel under the nav bar and the lobby panel.
        /// </summary>
        public enum PanelName
        {
            NavBar = (int)BrisaRa.UI.MainMenuLobbyShowSelectorViewModel.MenuScreens.Main,
            LobbyPanel = (int)BrisaRa.UI.MainMenuLobbyShowSelectorViewModel.MenuScreens.Lobby,
        }
    }
}
