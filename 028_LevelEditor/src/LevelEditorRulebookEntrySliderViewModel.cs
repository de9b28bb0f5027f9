/*
 * Rulebook entry backed by a slider parser whose slider value lies between 0 and a soft-lock
 * percent. Step buttons move the parser's index, while dragging writes the clamped slider value
 * straight into the parser. Both paths then write time limits and qualifying percentages to the
 * level config, before UpdateUIValue reformats the Value text. Releasing the mouse clamps the
 * slider back under the soft lock and shows a HUD message when the limit was reached or passed.
 */
using MIVAREX.Utility;
using FG.Common;
using LevelOptionsDataParsers;
using static LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer;
using Rennelor.Tools.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using Albenia.Framework;

public class LevelEditorRulebookEntrySliderViewModel : LevelEditorRulebookEntryBaseViewModel<RulebookMenuContentSlider>, IRulebookNodeFlow
{
	protected LevelEditorOptionsDataParserGatherer.ILevelEditorOptionsSliderSetParser _parsedChoiceSet;

	private LevelEditorOptionsDataParserGatherer.OptionSetParserType optionSetParserType;
	private string _value;
	private float _sliderValue;
	private bool _mouseReleased = true;
	/// <summary>
	/// Set on enable and cleared on disable. While false, OnSliderValueChanged ignores slider
	/// movement, so binding updates on an inactive entry do not reach the parser.
	/// </summary>
	private bool _canUpdate = false;

	protected override void SetOptionElementData(RulebookMenuContentSlider elementData)
	{
		base.SetOptionElementData(elementData);

		_parsedChoiceSet = (LevelEditorOptionsDataParserGatherer.ILevelEditorOptionsSliderSetParser) LevelEditorOptionsDataParserGatherer.GetParsedData(elementData.OptionSet);
		Albenia.Framework.NullCheckHelper.ArgumentNullCheck(_parsedChoiceSet);

		Value = _parsedChoiceSet.GetCurrentValue;
		// The slider is never shown above the soft lock, even if the parser holds a higher value.
		SliderValue = Mathf.Clamp(_parsedChoiceSet.SliderValue, 0, _parsedChoiceSet.SoftLockSliderPercent);
		optionSetParserType = elementData.OptionSet;

		// Formats the initial Value (minutes, overrides or a percent sign) without writing config.
		UpdateUIValue();
	}

	public bool CanScroll
	{
		get { return _canUpdate; }
		set
		{
			_canUpdate = value;
			RaisePropertyChanged(nameof(CanScroll));
		}
	}

	public string Value
	{
		get { return _value; }
		set
		{
			_value = value;
			RaisePropertyChanged(nameof(Value));
		}
	}

	protected virtual void OnDisable()
	{
		_canUpdate = false;
	}

	protected virtual void OnEnable()
	{
		_canUpdate = true;
	}

	public float SliderValue
	{
		get { return _sliderValue; }
		set
		{
			_sliderValue = value;
			RaisePropertyChanged(nameof(SliderValue));
		}
	}

	public override void OnIncrement()
	{
		// The limit check uses the value before the step, so the message appears when incrementing
		// while already on the limit.
		CheckSoftlockLimit(_parsedChoiceSet.SliderValue, true);

		_parsedChoiceSet.IncrementOptionIndex();
		UpdateValues();
		Events.Broadcaster.Instance.RaiseEvent(new LevelEditorMarkDirtyLevelEvent());
	}
	
	public override void OnDecrement()
	{
		_parsedChoiceSet.DecrementOptionIndex();
		UpdateValues();
		Events.Broadcaster.Instance.RaiseEvent(new LevelEditorMarkDirtyLevelEvent());
	}

	public void OnSliderHold()
	{
		_mouseReleased = false;
	}

	public void OnSliderRelease()
	{
		_mouseReleased = true;
		// Passes false so the message fires when the released value went past the limit, before it
		// is clamped back.
		CheckSoftlockLimit(_sliderValue, false);

		_sliderValue = Mathf.Clamp(_sliderValue, 0, _parsedChoiceSet.SoftLockSliderPercent);

		OnSliderValueChanged(_sliderValue);
		SliderValue = _sliderValue;
		var eventSystem = EventSystem.current;

		//Hack for the the fact that the slider handle steals focus and trips any NavUI listeners on the slider when you release a mouse button
		eventSystem.SetSelectedGameObject(this.gameObject);
	}

	public void OnSliderValueChanged(float sliderValue)
	{
		sliderValue = Mathf.Clamp(sliderValue, 0, _parsedChoiceSet.SoftLockSliderPercent);

		// Exact float comparison: a drag that clamps to the value the parser already holds changes
		// nothing.
		if (_canUpdate == false || sliderValue == _parsedChoiceSet.SliderValue) return;
		_parsedChoiceSet.SliderValue = sliderValue;

		Value = _parsedChoiceSet.GetCurrentValue;

		// Value still holds the parser's raw integer text here, which CheckConfigValue parses
		// before reformatting it.
		CheckConfigValue();
	}

	protected void UpdateValues()
	{
		SliderValue = _parsedChoiceSet.SliderValue;
		_parsedChoiceSet.SliderValue = _parsedChoiceSet.SliderValue;
		Value = _parsedChoiceSet.GetCurrentValue;

		CheckConfigValue();
	}

	private void CheckConfigValue()
	{
		// int.Parse needs Value to still be the raw integer string, so this must run before
		// UpdateUIValue rewrites it into display text.
		if (optionSetParserType == LevelEditorOptionsDataParserGatherer.OptionSetParserType.TimeLimitData)
		{
			LevelEditorManager.Instance.IO.SetLevelConfigValue("time_limit_seconds", int.Parse(Value));
		}
		else if (optionSetParserType == LevelEditorOptionsDataParserGatherer.OptionSetParserType.QualifyingPercentageData)
		{
			LevelEditorManager.Instance.IO.SetLevelConfigValue("qualification_percentage", int.Parse(Value));
		}

		UpdateUIValue();
	}

	private void UpdateUIValue()
	{
		// Value is parsed once, and the resulting integer, not the display text, is the key for
		// the override lookup below.
		bool success = int.TryParse(Value, out int value);

		if (!success)
		{
			GDbg.DebugLogError($"Rulebook slider {gameObject.name} value {Value} cannot be parsed and used to be overridden");
		}
		else
		{
			if (optionSetParserType == LevelEditorOptionsDataParserGatherer.OptionSetParserType.TimeLimitData)
			{
				// For time limits Value becomes minutes, but the override lookup still uses the
				// seconds in value. For example, 120 seconds is looked up as 120.
				Value = UIUtils.ConvertSecondsToMinutes(value).ToString();
			}

			if (_parsedChoiceSet.OverrideUIValues.TryGetValue(value, out var overrideValue))
			{
				if (overrideValue == null)
				{
					GDbg.DebugLogError($"Rulebook slider {gameObject.name} value {value} has a null override, but has been registered to be overridden");
				}
				else
				{
					// Item1 chooses whether Item2 is a localisation key or literal display text.
					if (overrideValue.Item1)
					{
						//localise this overridden string
						var overrideValueText = overrideValue.Item2;
						if (string.IsNullOrEmpty(overrideValueText))
						{
							GDbg.DebugLogError($"Rulebook slider {gameObject.name} received an empty string to be localised as override value");
						}
						else
						{
							Value = _localisedStrings.GetString(overrideValue.Item2);
						}
					}
					else
					{
						//use the value as is
						Value = overrideValue.Item2;
					}
				}
			}
			else if (optionSetParserType == LevelEditorOptionsDataParserGatherer.OptionSetParserType.QualifyingPercentageData)
			{
				//add a percent sign to this value if its a qualifying percentage
				Value = Value + "%";
			}
		}
	}

	protected virtual void CheckSoftlockLimit(float currentPercent, bool isIncrement)
	{
		var onLimit = Mathf.Approximately(_parsedChoiceSet.SoftLockSliderPercent, currentPercent);
		var overflowedLimit = _parsedChoiceSet.SoftLockSliderPercent < currentPercent;

		// A soft lock of 1 means the full range is allowed, so no message. Otherwise an increment
		// that starts exactly on the limit, or a release past it, shows the message.
		if (_parsedChoiceSet.SoftLockSliderPercent < 1 && ((isIncrement && onLimit) || (!isIncrement && overflowedLimit)))
		{
			LevelEditorManager.Instance.UI.DisplayHudMessage("MaxPlayerStartLineRestricted", true);
		}
	}

	public override void OnGainFocus()
	{
		base.OnGainFocus();
		// Scrolling is tied to focus, not selection.
		CanScroll = true;
	}

	public override void OnLoseFocus()
	{
		base.OnLoseFocus();
		CanScroll = false;
	}
}
