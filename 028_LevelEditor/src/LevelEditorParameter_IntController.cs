/*
 * Edits an integer between a minimum and maximum in fixed steps and shows it as text through
 * _stringFormat. SetValue clamps into the range set by SetOptions. Each Increment or Decrement
 * first runs the base index step, then changes the value and reports it through the ChangedInt
 * callback.
 */
using TMPro;
using UnityEngine;

public class LevelEditorParameter_IntController : LevelEditorParameter_Base
{
    public TextMeshProUGUI Value;

    #region Values
    private int _min;
    private int _max;
    private int _step;

    private string _stringFormat = "{0}";
    private int _currentValue;
    #endregion

    private ChangedInt _onChanged;

    private void UpdateUIValue()
    {
        Value.text = string.Format(_stringFormat, _currentValue.ToString());
    }

    public void SetValue(int value)
    {
        _currentValue = Mathf.Clamp(value, _min, _max);
        UpdateUIValue();
    }

    public void SetDelegate(ChangedInt callback)
    {
        _onChanged = callback;
    }

    public void SetOptions(int min, int max, int step)
    {
        _min = min;
        _max = max;
        _step = step;
    }

    public void SetStringFormat(string fmt)
    {
        _stringFormat = fmt;
        UpdateUIValue();
    }

    public override void Increment()
    {
        base.Increment();

        if (_wrap == WrapMode.Wrap)
        {
            _currentValue += _step;
            if (_currentValue > _max)
                _currentValue = _min;

            _onChanged?.Invoke(_currentValue);

            UpdateUIValue();
        }
        else
        {
            // Without wrap, stepping past either end stops at the limit: 9 + 3 in the range 0..10
            // gives 10.
            _currentValue = Mathf.Clamp(_currentValue + _step, _min, _max);
            _onChanged?.Invoke(_currentValue);
            UpdateUIValue();
        }
    }

    public override void Decrement()
    {
        base.Decrement();

        if (_wrap == WrapMode.Wrap)
        {
            // Wrapping below _min lands on _max rather than carrying the remainder. With range
            // 0..10 and step 3, a value of 1 reaches -2 and then becomes 10.
            _currentValue -= _step;
            if (_currentValue < _min)
                _currentValue = _max;

            _onChanged?.Invoke(_currentValue);

            UpdateUIValue();
        }
        else
        {
            _currentValue = Mathf.Clamp(_currentValue - _step, _min, _max);
            _onChanged?.Invoke(_currentValue);
            UpdateUIValue();
        }
    }
}
