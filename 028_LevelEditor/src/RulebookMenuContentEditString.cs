/*
 * A rulebook row for editing a text value of the current level, carrying the input type and an
 * array of invalid characters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RulebookMenu_EditString", menuName = "Albenia/Scriptable Objects/Rulebook Menu Content/Edit String")]
public class RulebookMenuContentEditString : RulebookMenuContentBase
{
	[SerializeField]
	private	LevelEditorRulebookOpenInputScreen.InputType _inputType;

	public LevelEditorRulebookOpenInputScreen.InputType InputType		=> _inputType;

	[SerializeField]
	private char[] _invalidCharacters;
	public char[] InvalidCharacters => _invalidCharacters;

	public string GetValueName()
	{
		// Returns the current level's Name or Description for those input types, and an empty
		// string for any other type.
		var level = FG.Common.LevelEditorManagerProxy.LevelEditorLevels.CurrentLevel;

		switch (_inputType)
		{
			case LevelEditorRulebookOpenInputScreen.InputType.Name:
				return level.Name;
			case LevelEditorRulebookOpenInputScreen.InputType.Description:
				return level.Description;
			default:
				return "";
		}
	}

	public RulebookMenuContentEditString(string valueName) : base(		RulebookNodeType.EditString	) { }

	public RulebookMenuContentEditString() : base(		RulebookNodeType.EditString	) { }
}
