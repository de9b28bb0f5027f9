namespace BrisaRa
{
    /// <summary>
    /// Input map categories of the UI screens: plain menu navigation and the confirm popups.
    /// </summary>
    public enum REWIRED_ACTION_MAP
    {
        UI = RewiredConsts.Category.Menu,
        UI_CONFIRM = RewiredConsts.Category.Popup,
    }
}
