/*
 * Rulebook entry that steps through a parsed choice set, left and right. Each step moves the
 * parser's index, shows the parser's current value (localised when LocaliseValue is set) and marks
 * the level dirty.
 */
using FG.Common;
using LevelOptionsDataParsers;
using static LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer;
using Albenia.Framework;

public class LevelEditorRulebookEntryHorizontalListViewModel : LevelEditorRulebookEntryBaseViewModel<RulebookMenuContentHorizontalList>
{
	protected bool _localiseValue = false;

	private string _currentValue = "unset";
	private LevelEditorOptionsDataParserGatherer.ILevelEditorOptionsChoiceSetParser _parsedChoiceSet;

	protected override void SetOptionElementData(RulebookMenuContentHorizontalList elementData)
	{
		base.SetOptionElementData(elementData);

		_parsedChoiceSet = LevelEditorOptionsDataParserGatherer.GetParsedData(elementData.OptionSet);
		// A content option set with no parsed data stops here rather than failing later on
		// increment.
		NullCheckHelper.ArgumentNullCheck(_parsedChoiceSet);

		_localiseValue = elementData.LocaliseValue;

		// Goes through the setter so the initial value is localised and raised like any later
		// change.
		CurrentValue = _parsedChoiceSet.GetCurrentValue;
	}

	public string CurrentValue
	{
		get { return _currentValue; }
		set
		{
			// Localisation runs before the equality check, so the stored and compared value is
			// always the displayed text.
			if (_localiseValue) { value = LocaliseString(value); }
			// Starting from "unset" means the first real value raises a change unless it is
			// literally that text.
			if (_currentValue.Equals(value)) return;

			_currentValue = value;
			RaisePropertyChanged(nameof(CurrentValue));
		}
	}

	public override void OnIncrement()
	{
		_parsedChoiceSet.IncrementOptionIndex();
		CurrentValue = _parsedChoiceSet.GetCurrentValue;
		Events.Broadcaster.Instance.RaiseEvent(new LevelEditorMarkDirtyLevelEvent());
	}

	public override void OnDecrement()
	{
		_parsedChoiceSet.DecrementOptionIndex();
		CurrentValue = _parsedChoiceSet.GetCurrentValue;
		Events.Broadcaster.Instance.RaiseEvent(new LevelEditorMarkDirtyLevelEvent());
	}
}
