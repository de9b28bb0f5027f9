namespace RewiredConsts {
/// <summary>
/// Each constant is a map category id from the Rewired input configuration, one for each category
/// name that the actions carry.
/// </summary>
public static class Category {
    
    public const int Default = 0;
    
    public const int Menu = 1;
    
    public const int Spectator = 2;
    
    public const int Qualification = 3;
    
    public const int Popup = 4;
    
    public const int Rewards = 5;
    
    public const int Debug = 6;
    
    public const int Reserved = 7;
    
    public const int Customiser = 8;
    
    public const int PrivateLobbies = 9;
    
    public const int PlayerReport = 10;
    
    public const int BottomNavBar = 11;
    
    public const int LevelEditorReticle = 12;
    
    public const int LevelEditorObjectMenu = 13;
    
    public const int LevelEditorUINavigation = 14;
    
    public const int CaptureTools = 15;
    
    public const int SeasonPassRewards = 16;
    
    public const int PartyMenuPermanentShortcuts = 17;
    
    public const int PartyMenu = 18;
    
    public const int EOSOverlay = 19;
    
    public const int ListeningToAllKeys = 20;
    
    public const int DefaultTouch = 21;
    
    public const int LEM = 22;
    
    public const int ToastNotification = 23;
    
    /// <summary>The map the capture tools' free camera takes (CameraDirector, CaptureToolsManager use it by id).</summary>
    public const int CaptureToolsFreeCam = 31;
    
}
}
