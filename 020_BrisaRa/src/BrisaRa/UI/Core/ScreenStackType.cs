namespace BrisaRa.UI.Core
{
    /// <summary>
    /// Each stack is a layer of screens, listed roughly from the lowest layer to the topmost.
    /// </summary>
    public enum ScreenStackType
    {
        Default,            //HUD-Managed    - Generally, displayed on screens the player is visiting, stay "below" or "in line with" the current primary screen content.
        PartyMenu,          //HUD-Managed    - PartyMenu planels such as Cosmetics Equip, Selecting Rounds, Level View, Inbox, All are supported - None of these are popups
        LoadingScreen,      //HUD-Managed    - Used for the normal Loading Screens
        LoadingScreenOverlay, //HUD-Managed  - Used for the Loading Screens Overlays
        Popup,              //HUD-Managed    - Used for driving the more general Popups like "Fail to Join match" and "Coins Earned"
        ModalMessage,       //HUD-Managed    - Reserved for the FullScreen "Popups" which will block all other input and are the first thing that the player should acknowledge.
        Overlay             //HUD-Managed    - General use full screen items that need to be placed on top of anything else. I.E. Game Settings
    }
}
