namespace BrisaRa.UI
{
    /// <summary>
    /// A higher value shows above lower ones; leave gaps between values so new ones can be
    /// inserted.
    /// </summary>
    public enum PopupMessagePriority
    {
        Default = 0,
        High = 50,
        PartyEnableCrossplay = 90,  //This should always show even if there are UI backgrounds that could shove it below in some case :D
        AntiAddictionPopup = 99,    //This should always show even if there are UI backgrounds that could shove it below in some case :D
        ReturnToMainMenu = 100,     //If we are trying to return to the main menu, we really want to do that no matter what.
        ReturnToSplash = 101,       //Forcibly show over return to main menu for where things are odd
        ExitGameOrReturnToSplash = 102,
        UnclosableBlocker = 200
    }
}
