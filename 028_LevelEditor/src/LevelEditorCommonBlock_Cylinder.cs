/// <summary>
/// Block subclass with no members; all behaviour comes from LevelEditorCommonBlock.
/// </summary>
public class LevelEditorCommonBlock_Cylinder : LevelEditorCommonBlock
{
}
