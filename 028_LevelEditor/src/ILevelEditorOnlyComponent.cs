/// <summary>
/// Marks a component that belongs to the editor only: it carries editing data or behaviour and has no
/// part in the game itself.
/// </summary>
public interface ILevelEditorOnlyComponent
{
}
