/// <summary>
/// Kinds of level editor element, with Unknown as the zero value.
/// </summary>
public enum LevelEditorElementType
{
	Unknown,
	Mode,
	Theme,
	Complexity,
	LoadPub
}
