namespace BrisaRa.Store
{
    /// <summary>
    /// Input map categories the store's screens switch the player to: the store tab's menu
    /// navigation and its confirm popups.
    /// </summary>
    public static class InputMap
    {
        public const int SymphonyStoreTab = RewiredConsts.Category.Menu;
        public const int SymphonyStorePopup = RewiredConsts.Category.Popup;
    }
}
