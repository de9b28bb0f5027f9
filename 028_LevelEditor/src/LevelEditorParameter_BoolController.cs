/*
 * Edits a true/false value shown either as a pair of texts or as a checkbox sprite. Awake hides
 * both views. SetOptions shows the text view and SetCheckbox the checkbox, and one of them should
 * precede SetValue, because the text view indexes _options. Increment and Decrement still run the
 * base index step and its sound, then change the bool and report it through the ChangedBool
 * callback.
 */
using UnityEngine;
using TMPro;

public class LevelEditorParameter_BoolController : LevelEditorParameter_Base
{
    public TextMeshProUGUI Value;
    public UnityEngine.UI.Image CheckBox;

    private bool _currentValue;

    public Sprite _checkBoxTrue;
    public Sprite _checkBoxFalse;

    private string[] _options;
    private bool _isCheckbox = false;

    private ChangedBool _onChanged;

    public void Awake()
    {
        Value.gameObject.SetActive(false);
        CheckBox.gameObject.SetActive(false);
        _isCheckbox = false;
    }

    private void UpdateUIValue()
    {
        if (_isCheckbox)
            CheckBox.sprite = _currentValue ? _checkBoxTrue : _checkBoxFalse;
        else
            Value.text = _currentValue ? _options[1] : _options[0];
    }

    public void SetValue(bool value)
    {
        _currentValue = value;
        UpdateUIValue();
    }

    public void SetDelegate(ChangedBool callback)
    {
        _onChanged = callback;
    }

    public void SetOptions(string[] options)
    {
        _isCheckbox = false;
        _options = options;
        Value.gameObject.SetActive(true);
    }

    public void SetCheckbox()
    {
        _isCheckbox = true;
        CheckBox.gameObject.SetActive(true);
    }

    /// <summary>
    /// Without wrap, Increment only sets the value to true and does nothing if it already is; with
    /// wrap, every press toggles it.
    /// </summary>
    public override void Increment()
    {
        base.Increment();

        if (_wrap == WrapMode.Wrap)
        {
            _currentValue = !_currentValue;

            _onChanged?.Invoke(_currentValue);

            UpdateUIValue();
        }
        else
        {
            if (!_currentValue)
            {
                _currentValue = true;

                _onChanged?.Invoke(_currentValue);

                UpdateUIValue();
            }
        }
    }

    public override void Decrement()
    {
        base.Decrement();

        if (_wrap == WrapMode.Wrap)
        {
            _currentValue = !_currentValue;

            _onChanged?.Invoke(_currentValue);

            UpdateUIValue();
        }
        else
        {
            if (_currentValue)
            {
                _currentValue = false;

                _onChanged?.Invoke(_currentValue);

                UpdateUIValue();
            }
        }
    }
}
