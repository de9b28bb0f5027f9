namespace RewiredConsts {
/// <summary>
/// The map categories the in-game input states switch on, named for the state that uses them.
/// Active maps are chosen by category id, so each entry is one of the Category ids.
/// </summary>
public static partial class Map {
    
    public const int InGameActivePlayer = Category.Default;
    
    public const int InGameActiveSpectator = Category.Spectator;
    
    public const int InGameTimeAttackRunComplete = Category.Default;
}

/// <summary>
/// Rewired player ids. The first player is id 0, the index RewiredManager defaults to.
/// </summary>
public enum Player {
    One = 0,
}
}
