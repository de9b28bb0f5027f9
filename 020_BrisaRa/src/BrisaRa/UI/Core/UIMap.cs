namespace BrisaRa.UI.Core
{
    /// <summary>
    /// Input map categories a screen can switch the player to through ScreenMetaData.RewiredMap.
    /// </summary>
    public enum UIMap
    {
        /// <summary>
        /// The front end's menu navigation, the category the menus run on.
        /// </summary>
        FrontEndUICore = RewiredConsts.Category.Menu,
    }
}
