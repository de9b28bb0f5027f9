namespace BrisaRa
{
    /// <summary>
    /// Input map categories the menus switch the player to, by the name the menus use for them.
    /// </summary>
    public static class RewiredInputManager
    {
        public enum Action
        {
            MainMenu = RewiredConsts.Category.Menu,
            UIPopup = RewiredConsts.Category.Popup,
        }
    }
}
