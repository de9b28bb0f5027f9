/// <summary>
/// Resource paths for the asset registry and the wall controller.
/// </summary>
public static class LevelEditorLoadablesConsts
{
    public const string AssetRegistry = "Code/AssetRegistry";
    public const string LevelEditorWallController = "Code/Walls/LevelEditorWallController";
}
