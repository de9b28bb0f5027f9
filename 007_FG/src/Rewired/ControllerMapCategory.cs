namespace Rewired {
    /// <summary>
    /// Map categories under the names the main menu switches to, as the category ids: the group
    /// menu is the party menu's map.
    /// </summary>
    public enum ControllerMapCategory {
        Menu_GroupMenu = global::RewiredConsts.Category.PartyMenu,
    }
}
