/*
 * Rulebook entry that shows a text value and, on click, broadcasts a request to open an input
 * screen with the configured input type and invalid characters. While enabled, it rereads the
 * value from the content data after every level-data change and marks the level dirty.
 */
using FG.Common;
using LevelOptionsDataParsers;
using static LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer;
using Albenia.Framework;
using static LevelEditorRulebookOpenInputScreen;

public class LevelEditorRulebookEntryEditStringViewModel : LevelEditorRulebookEntryBaseViewModel<RulebookMenuContentEditString>
{
	private InputType _inputType;
	private string _valueString;
	private char[] _invalidCharacters = null;

	public RulebookMenuContentEditString _elementData;

	public string ValueString
	{
		get { return _valueString; }
	}

	private void OnEnable()
	{
		Events.Broadcaster.Instance.Register<LevelEditorLevelDataChanged>(OnDataChangeEvent);
	}

	private void OnDisable()
	{
		Events.Broadcaster.Instance.Deregister<LevelEditorLevelDataChanged>(OnDataChangeEvent);
	}

	protected override void SetOptionElementData(RulebookMenuContentEditString elementData)
	{
		base.SetOptionElementData(elementData);

		_elementData = elementData;
		_inputType = elementData.InputType;
		_valueString = elementData.GetValueName();
		_invalidCharacters = elementData.InvalidCharacters;

		// ValueString has no setter, so the field is written and the change is raised by hand.
		RaisePropertiesChanged(nameof(ValueString));
	}

	public override void OnClick()
	{
		Events.Broadcaster.Instance.RaiseEvent(new LevelEditorRulebookOpenInputScreen(true, _inputType, _invalidCharacters));
	}

	/// <summary>
	/// _elementData is only set by SetOptionElementData, so a data-change event before that would
	/// read a null reference.
	/// </summary>
	private void OnDataChangeEvent(LevelEditorLevelDataChanged evt)
	{
		_valueString = _elementData.GetValueName();
		RaisePropertiesChanged(nameof(ValueString));
		Events.Broadcaster.Instance.RaiseEvent(new LevelEditorMarkDirtyLevelEvent());
	}
}
