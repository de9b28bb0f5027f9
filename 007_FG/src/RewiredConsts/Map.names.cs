namespace RewiredConsts {
public static partial class Map {
    
    /// <summary>
    /// While the intro cameras run, gameplay input is off and only the start-game message popup
    /// and the quit button are live.
    /// </summary>
    public const int InGameIntroCamera = Category.Popup;
}
}
