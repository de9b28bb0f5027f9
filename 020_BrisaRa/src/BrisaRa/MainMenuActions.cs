namespace BrisaRa
{
    /// <summary>
    /// Main menu party actions by the names the party display reads them. The group menu button is
    /// the party toggle shortcut, which stays enabled while the group menu's own map is active; the
    /// emote wheel slots follow the top, right, bottom, left order of the equipped emotes.
    /// </summary>
    public enum MainMenuActions
    {
        OpenGroupMenu = RewiredConsts.Action.PartyMenuPermanentShortcuts_Party_Toggle,
        EmoteWheel_Top = RewiredConsts.Action.Menu_EmoteMenu1,
        EmoteWheel_Right = RewiredConsts.Action.Menu_EmoteMenu2,
        EmoteWheel_Bottom = RewiredConsts.Action.Menu_EmoteMenu3,
        EmoteWheel_Left = RewiredConsts.Action.Menu_EmoteMenu4,
        InviteFriends = RewiredConsts.Action.Menu_UIParty,
    }
}
