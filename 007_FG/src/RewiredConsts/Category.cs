namespace RewiredConsts {
/// <summary>
/// Each constant is a map category id from the Rewired input configuration, one for each category
/// name that the actions carry. Where the code enables a category by its number (the editor's build map 18, its object
/// menu 19 and menu screens 20, the capture tools' 21, the season rewards' 22, the popups' 5, the reward popup's 6), the
/// name takes that number; the others keep free ones.
/// </summary>
public static class Category {
    
    public const int Default = 0;
    
    public const int Menu = 1;
    
    public const int Spectator = 2;
    
    public const int Qualification = 3;
    
    public const int Popup = 5;
    
    public const int Rewards = 6;
    
    public const int Debug = 4;
    
    public const int Reserved = 7;
    
    public const int Customiser = 8;
    
    public const int PrivateLobbies = 9;
    
    public const int PlayerReport = 10;
    
    public const int BottomNavBar = 11;
    
    public const int LevelEditorReticle = 18;
    
    public const int LevelEditorObjectMenu = 19;
    
    public const int LevelEditorUINavigation = 20;
    
    public const int CaptureTools = 21;
    
    public const int SeasonPassRewards = 22;
    
    public const int PartyMenuPermanentShortcuts = 17;
    
    public const int PartyMenu = 12;
    
    public const int EOSOverlay = 15;
    
    public const int ListeningToAllKeys = 16;
    
    public const int DefaultTouch = 24;
    
    public const int LEM = 26;
    
    public const int ToastNotification = 23;
    
    /// <summary>The map the capture tools' free camera takes (CameraDirector, CaptureToolsManager use it by id).</summary>
    public const int CaptureToolsFreeCam = 31;
    
}
}
