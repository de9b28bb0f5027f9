/*
 * Edits a float between a minimum and maximum in fixed steps and shows it as text. SetOptions sets
 * the range and step, and SetValue clamps into that range, so it should come after SetOptions. The
 * base index step still runs for its sound and index callback. The float then changes and is
 * reported through the ChangedFloat callback.
 */
using UnityEngine;
using TMPro;

public class LevelEditorParameter_FloatController : LevelEditorParameter_Base
{
    public TextMeshProUGUI Value;

    #region Values
    private float _min;
    private float _max;
    private float _step;

    private string _displayFormat = "F2";
    private string _stringFormat = "{0}";
    private float _currentValue;
    #endregion

    private ChangedFloat _onChanged;

    private void UpdateUIValue()
    {
        // The number is formatted with _displayFormat first and then placed into _stringFormat.
        // With the defaults, 1.5 shows as "1.50".
        Value.text = string.Format(_stringFormat, _currentValue.ToString(_displayFormat));
    }

    public void SetValue(float value)
    {
        _currentValue = Mathf.Clamp(value, _min, _max);
        UpdateUIValue();
    }

    public void SetDelegate(ChangedFloat callback)
    {
        _onChanged = callback;
    }

    public void SetOptions(float min, float max, float step)
    {
        _min = min;
        _max = max;
        _step = step;
    }

    public void SetDisplayFormat(string fmt)
    {
        _displayFormat = fmt;
        UpdateUIValue();
    }

    public void SetStringFormat(string fmt)
    {
        _stringFormat = fmt;
        UpdateUIValue();
    }

    public override void Increment()
    {
        base.Increment();

        // Wrapping jumps straight to _min rather than carrying the overshoot. With range 0..1 and
        // step 0.3, a value of 0.9 reaches 1.2 and then becomes 0.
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
