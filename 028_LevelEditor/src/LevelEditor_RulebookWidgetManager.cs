/*
 * Drives one row of the level editor's rulebook menu, where the left and right arrows step a
 * setting backwards or forwards through its allowed values. _WidgetType picks both which display
 * element is shown (checkbox, value text or button prompt) and which setting the arrows change.
 * Setup runs on Start and on every OnEnable, so each time the row is shown it re-reads the shared
 * LevelEditorOptionsSingleton and resets any stored value that is unset or out of range.
 * NextOption and PreviousOption then write each change straight back to that singleton. After
 * every arrow press they also flag the editor scene as dirty when a LevelEditorManager exists.
 */
using System;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.UI;
using Albenia.Framework;

public class LevelEditor_RulebookWidgetManager: MonoBehaviour
{
	/// <summary>
	/// ONOFF, text and INT keep their state only on this component. The other types that Setup or
	/// the arrows handle read and write fields of the shared LevelEditorOptionsSingleton.
	/// </summary>
	public enum Rulebook_WidgetType
	{
		ONOFF, text, input, INT, MaxCapacity, MinCapacity, TotalRounds, TimeLimit,
		TimeOfDay, SlimeMovement, SlimeHeight, SlimeSpeed
	}

	[Header("Type")]
	public Rulebook_WidgetType _WidgetType;

	[Header("Buttons")]
	public GameObject _LeftArrow;
	public GameObject _RightArrow;
	public Button _LeftArrowButton;
	public Button _RightArrowButton;

	[Header("Type: ONOFF Objects")]
	public Image CheckBox;
	/// <summary>
	/// Checkbox state for the ONOFF and SlimeMovement types; CheckBox.sprite is always reassigned
	/// to match it after it changes.
	/// </summary>
	private bool _currentValue;
	public Sprite _checkBoxTrue;
	public Sprite _checkBoxFalse;

	[Header("Type: input")]
	public GameObject _buttonPrompt;
	public UnityEngine.Events.UnityEvent _buttonEvent;

	[Header("Type: Text")]
	public TMPro.TextMeshProUGUI Value;
	public string[] _options;
	/// <summary>
	/// Index into whichever option array the widget type uses. It starts at 0, and Setup moves it
	/// only when a stored value matches an entry, so a value with no match leaves the index and
	/// text as they were.
	/// </summary>
	private int _currentOption;

	void Start()
	{
		Setup();
	}

	void OnEnable() => Setup();

	/// <summary>
	/// Shows the element the type needs and brings the displayed value into line with the
	/// singleton, writing a default back to the singleton where the stored value is unset.
	/// </summary>
	private void Setup()
	{
		// Start and OnEnable both call Setup when the row is first enabled, so old listeners are
		// cleared first; otherwise each click would fire the handler more than once.
		_LeftArrowButton.onClick.RemoveAllListeners();
		_RightArrowButton.onClick.RemoveAllListeners();
		_LeftArrowButton.onClick.AddListener(PreviousOption);
		_RightArrowButton.onClick.AddListener(NextOption);

		LevelEditorOptionsSingleton leveldata = Singleton<LevelEditorOptionsSingleton>.Instance;

		switch (_WidgetType)
		{
			case Rulebook_WidgetType.ONOFF:
				_buttonPrompt.SetActive(false);
				Value.gameObject.SetActive(false);
				CheckBox.gameObject.SetActive(true);
				break;

			case Rulebook_WidgetType.input:
				CheckBox.gameObject.SetActive(false);
				Value.gameObject.SetActive(false);
				// Only the input type hides the arrows; every other type leaves them as set up in
				// the scene.
				_LeftArrow.SetActive(false);
				_RightArrow.SetActive(false);
				_buttonPrompt.SetActive(true);
				break;

			case Rulebook_WidgetType.text:
				_buttonPrompt.SetActive(false);
				CheckBox.gameObject.SetActive(false);
				Value.gameObject.SetActive(true);
				break;

			case Rulebook_WidgetType.INT:
				_buttonPrompt.SetActive(false);
				CheckBox.gameObject.SetActive(false);
				Value.gameObject.SetActive(true);
				break;

			case Rulebook_WidgetType.MaxCapacity:
				_buttonPrompt.SetActive(false);
				CheckBox.gameObject.SetActive(false);
				Value.gameObject.SetActive(true);

				// Any stored capacity above the upper bound or below 1 is replaced by the default
				// before it is shown.
				if(leveldata.CurrentMaxCapacityValue > leveldata.UpperMaxCapacityValue || leveldata.CurrentMaxCapacityValue < 1)
                {
					leveldata.CurrentMaxCapacityValue = leveldata.DefaultMaxCapacityValue;
                }

				Value.text = leveldata.CurrentMaxCapacityValue.ToString();

				break;

			case Rulebook_WidgetType.TimeOfDay:
				_buttonPrompt.SetActive(false);
				CheckBox.gameObject.SetActive(false);
				Value.gameObject.SetActive(true);

				if (Helpers.IsNull(leveldata.CurrentTODValue))
				{
					if(leveldata.TODOptions.Length > 0)
					{
						Value.text = leveldata.TODOptions[0];
						leveldata.CurrentTODValue = leveldata.TODOptions[0];
					}
				}
				else
				{
					for (int i = 0; i < leveldata.TODOptions.Length; i++)
					{
						// Looks up the stored value by exact string match so that later arrow
						// presses step on from its position.
						if (leveldata.TODOptions[i] != leveldata.CurrentTODValue) continue;

						Value.text = leveldata.TODOptions[i];
						_currentOption = i;
						break;
					}
				}

				break;

			case Rulebook_WidgetType.SlimeMovement:
				_buttonPrompt.SetActive(false);
				Value.gameObject.SetActive(false);
				CheckBox.gameObject.SetActive(true);

				_currentValue = leveldata.SlimeMovement;

				if (_currentValue)
					CheckBox.sprite = _checkBoxTrue;
				else
					CheckBox.sprite = _checkBoxFalse;



				break;

			case Rulebook_WidgetType.SlimeHeight:
				_buttonPrompt.SetActive(false);
				CheckBox.gameObject.SetActive(false);
				Value.gameObject.SetActive(true);

				// A stored value of -1 means no height is chosen yet, and the last entry of the
				// options array is used as the default.
				if (leveldata.CurrentSlimeHeightPercentage == -1)
				{
					// set current to default option, in this case max height
					if(leveldata.SlimeHeightPercentageOptions.Length > 0)
					{
						leveldata.CurrentSlimeHeightPercentage = leveldata.SlimeHeightPercentageOptions[leveldata.SlimeHeightPercentageOptions.Length - 1];
						// Fractions are shown as percentages, for example 0.5 * 100 gives "50%".
						Value.text = (leveldata.CurrentSlimeHeightPercentage * 100f).ToString() + "%";
					}
				}
				else
				{
					for (int i = 0; i < leveldata.SlimeHeightPercentageOptions.Length; i++)
					{
						if (leveldata.SlimeHeightPercentageOptions[i] != leveldata.CurrentSlimeHeightPercentage)
							continue;

						Value.text = (leveldata.SlimeHeightPercentageOptions[i] * 100f).ToString() + "%";
						_currentOption = i;
						break;
					}
				}

				break;

			case Rulebook_WidgetType.SlimeSpeed:
				_buttonPrompt.SetActive(false);
				CheckBox.gameObject.SetActive(false);
				Value.gameObject.SetActive(true);

				// -1 means no speed is chosen yet. The default is the entry at index 1, which is
				// applied only when the array has more than two entries.
				if (leveldata.CurrentSlimeSpeedValue == -1) 
				{ 
					// set current to default option, in this case medium
					if(leveldata.SlimeSpeedOptions.Length > 2)
					{
						leveldata.CurrentSlimeSpeedValue = leveldata.SlimeSpeedOptions[1].SpeedValue;
						Value.text = leveldata.SlimeSpeedOptions[1].Label;
					}
				}
				else
				{
					for (int i = 0; i < leveldata.SlimeSpeedOptions.Length; i++)
					{
						if (leveldata.SlimeSpeedOptions[i].SpeedValue !=	leveldata.CurrentSlimeSpeedValue)
							continue;

						_currentOption = i;
						Value.text = leveldata.SlimeSpeedOptions[i].Label;
						break;
					}
				}

				break;
		}
	}

	/// <summary>
	/// Steps the setting forward. List-based types wrap from the last entry back to index 0, and
	/// each change is written to both the label and the singleton.
	/// </summary>
	public void NextOption()
	{
		LevelEditorOptionsSingleton leveldata = Singleton<LevelEditorOptionsSingleton>.Instance;
		switch (_WidgetType)
		{
			case Rulebook_WidgetType.ONOFF:
				{
					_currentValue = !_currentValue;

					if (_currentValue)
						CheckBox.sprite = _checkBoxTrue;
					else
						CheckBox.sprite = _checkBoxFalse;
				}
				break;

			case Rulebook_WidgetType.text:
				{
					if(_options.Length > 0)
					{
						// The pre-increment moves the index first, so a press on the last entry,
						// say index 2 of 3, wraps it to 0.
						if(++_currentOption >= _options.Length)
						{
							_currentOption = 0;
						}
						Value.text = _options[_currentOption];
					}
				}
				break;

			case Rulebook_WidgetType.INT:
				{
					if (_options.Length > 0)
					{
						if (++_currentOption >= _options.Length)
						{
							_currentOption = 0;
						}
						Value.text = _options[_currentOption];
					}
				}
				break;

			case Rulebook_WidgetType.MaxCapacity:
				{
					// With an upper bound of 40 and a step of 4, a current value of 38 would
					// become 42, so it wraps to 1; a current value of 36 becomes 40.
					if (leveldata.CurrentMaxCapacityValue + leveldata.MaxCapacityIncrementValue > leveldata.UpperMaxCapacityValue)
						leveldata.CurrentMaxCapacityValue = 1;
					else
						leveldata.CurrentMaxCapacityValue += leveldata.MaxCapacityIncrementValue;

					Value.text = leveldata.CurrentMaxCapacityValue.ToString();
				}
				break;
			case Rulebook_WidgetType.TimeOfDay:
				{
					if (leveldata.TODOptions.Length > 0)
					{
						if (++_currentOption >= leveldata.TODOptions.Length)
						{
							_currentOption = 0;
						}

						Value.text = leveldata.TODOptions[_currentOption];
						leveldata.CurrentTODValue = leveldata.TODOptions[_currentOption];
					}
				}
				break;
			case Rulebook_WidgetType.SlimeMovement:
				{
					_currentValue = !_currentValue;

					leveldata.SlimeMovement = _currentValue;

					if (_currentValue)
						CheckBox.sprite = _checkBoxTrue;
					else
						CheckBox.sprite = _checkBoxFalse;

				}
				break;

			case Rulebook_WidgetType.SlimeHeight:
				{
					if (leveldata.SlimeHeightPercentageOptions.Length > 0)
					{
						if (++_currentOption >= leveldata.SlimeHeightPercentageOptions.Length)
						{
							_currentOption = 0;
						}

						Value.text = (leveldata.SlimeHeightPercentageOptions[_currentOption] * 100f).ToString() + "%";
						leveldata.CurrentSlimeHeightPercentage = leveldata.SlimeHeightPercentageOptions[_currentOption];
					}
				}
				break;
			case Rulebook_WidgetType.SlimeSpeed:
				{
					if (leveldata.SlimeSpeedOptions.Length > 0)
					{
						if (++_currentOption >= leveldata.SlimeSpeedOptions.Length)
						{
							_currentOption = 0;
						}

						Value.text = leveldata.SlimeSpeedOptions[_currentOption].Label;
						leveldata.CurrentSlimeSpeedValue = leveldata.SlimeSpeedOptions[_currentOption].SpeedValue;
					}
				}
				break;
		}

		// Every arrow press marks the scene dirty, even when an empty option array left the value
		// unchanged.
		if(Helpers.IsNotNull(FG.Common.LevelEditorManager.Instance))
		{
			FG.Common.LevelEditorManager.Instance.SetCompletionCriteriaValue
				(FG.Common.LevelEditorManager.LevelEditorProgressionCriteria.SceneIsDirty, true);
        }
	}

	/// <summary>
	/// Mirror of NextOption that steps backward, wrapping from index 0 to the last entry and from
	/// the lowest capacity to the upper bound.
	/// </summary>
	public void PreviousOption()
	{
		LevelEditorOptionsSingleton leveldata = Singleton<LevelEditorOptionsSingleton>.Instance;
		switch (_WidgetType)
		{
			case Rulebook_WidgetType.ONOFF:
				{
					_currentValue = !_currentValue;

					if (_currentValue)
						CheckBox.sprite = _checkBoxTrue;
					else
						CheckBox.sprite = _checkBoxFalse;
				}
				break;
			case Rulebook_WidgetType.text:
				{
					if(_options.Length > 0)
					{
						if(--_currentOption < 0)
						{
							_currentOption = _options.Length - 1;
						}

						Value.text = _options[_currentOption];
					}
				}
				break;
			case Rulebook_WidgetType.INT:
				{
					if (_options.Length > 0)
					{
						if (--_currentOption < 0)
						{
							_currentOption = _options.Length - 1;
						}

						Value.text = _options[_currentOption];
					}
				}
				break;
			case Rulebook_WidgetType.MaxCapacity:
				{
					// With a step of 4, a current value of 3 would become -1, which is below 1, so
					// it jumps to UpperMaxCapacityValue.
					if (leveldata.CurrentMaxCapacityValue - leveldata.MaxCapacityIncrementValue < 1)
						leveldata.CurrentMaxCapacityValue = leveldata.UpperMaxCapacityValue;
					else
						leveldata.CurrentMaxCapacityValue -= leveldata.MaxCapacityIncrementValue;

					Value.text = leveldata.CurrentMaxCapacityValue.ToString();
				}
				break;
			case Rulebook_WidgetType.TimeOfDay:
				{
					if (leveldata.TODOptions.Length > 0)
					{
						if (--_currentOption < 0)
						{
							_currentOption = leveldata.TODOptions.Length - 1;
						}

						Value.text = leveldata.TODOptions[_currentOption];
						leveldata.CurrentTODValue = leveldata.TODOptions[_currentOption];
					}
				}
				break;
			case Rulebook_WidgetType.SlimeMovement:
				{
					_currentValue = !_currentValue;

					leveldata.SlimeMovement = _currentValue;

					if (_currentValue)
						CheckBox.sprite = _checkBoxTrue;
					else
						CheckBox.sprite = _checkBoxFalse;
				}
				break;
			case Rulebook_WidgetType.SlimeHeight:
				{
					if (leveldata.SlimeHeightPercentageOptions.Length > 0)
					{
						if (--_currentOption < 0)
						{
							_currentOption = leveldata.SlimeHeightPercentageOptions.Length - 1;
						}

						Value.text = (leveldata.SlimeHeightPercentageOptions[_currentOption] * 100f).ToString() + "%";
						leveldata.CurrentSlimeHeightPercentage = leveldata.SlimeHeightPercentageOptions[_currentOption];
					}
				}
				break;
			case Rulebook_WidgetType.SlimeSpeed:
				{
					if (leveldata.SlimeSpeedOptions.Length > 0)
					{
						if (--_currentOption < 0)
						{
							_currentOption = leveldata.SlimeSpeedOptions.Length - 1;
						}

						Value.text = leveldata.SlimeSpeedOptions[_currentOption].Label;
						leveldata.CurrentSlimeSpeedValue = leveldata.SlimeSpeedOptions[_currentOption].SpeedValue;
					}
				}
				break;
		}
		if (Helpers.IsNotNull(FG.Common.LevelEditorManager.Instance))
		{
            FG.Common.LevelEditorManager.Instance.SetCompletionCriteriaValue
                (FG.Common.LevelEditorManager.LevelEditorProgressionCriteria.SceneIsDirty, true);
        }
	}

    /// <summary>
    /// Sets the slime movement flag from outside the arrow handlers and updates the checkbox to
    /// match. Unlike the arrow handlers, it does not flag the scene as dirty.
    /// </summary>
    public void SetSlimeMovement(bool value)
    {
		LevelEditorOptionsSingleton leveldata = Singleton<LevelEditorOptionsSingleton>.Instance;

		leveldata.SlimeMovement = value;
		_currentValue = value;

		if (_currentValue)
			CheckBox.sprite = _checkBoxTrue;
		else
			CheckBox.sprite = _checkBoxFalse;
	}

    /// <summary>
    /// Formats seconds as mm:ss with each part floored, for example 125.7 gives 2 minutes and 5
    /// seconds, shown as "02:05".
    /// </summary>
    string GetTimeAsString(float value)
	{
		int minutes = Mathf.FloorToInt(value / 60f);
		int seconds = Mathf.FloorToInt(value - (minutes * 60f));
		return string.Format("{0:00}:{1:00}", minutes, seconds);
	}

	string GetLocalisedString(string defaultString, string key)
	{
		return key;
	}
}
