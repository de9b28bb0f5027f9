/*
 * Integer level-editor option driven by a slider, where a position is the value itself. Slider
 * fractions from 0 to 1 map linearly between the lower and upper limits, snap to IncrementAmount
 * steps counted from the lower limit, and are capped by a soft lock. A linked ReliantOptionsSet
 * receives this set's current value as its soft lock and is pulled down when its own value is
 * higher, during shifts and slider conversions. Legacy int properties wrap the nullable base
 * fields, using the sentinel given to the constructor to mean unset.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;
using FG.Common.CMS;

public class LevelEditorOptionsSliderSet : LevelEditorBaseSet<int>
{
    private int? _currentSoftLock = null; // If set, limits the slider value to at most the soft lock
    public int? IncrementAmount = _unsetValue;
    /// <summary>
    /// Sentinel for the legacy int properties; it stays 0 when the parameterless constructor is
    /// used.
    /// </summary>
    protected readonly int _unsetValueSlider;

    private LevelEditorOptionsSliderSet reliantOptionsSet = null;
    /// <summary>
    /// Mirrors whether ReliantOptionsSet is non-null, and is kept in step by its setter.
    /// </summary>
    private bool _hasLinkedValue = false;

    /// <summary>
    /// For sliders, positions and values are the same integers.
    /// </summary>
    protected override int? GetValueAtPosition(int position)
    {
        return position;
    }

    public LevelEditorOptionsSliderSet ReliantOptionsSet
    {
        get => reliantOptionsSet;
        set // if set, set the enclosed _hasLinkedValue to ensure we check against this before allowing user increments
        {
            reliantOptionsSet = value;
            if (value != null)
            {
                _hasLinkedValue = true;
            }
            else
            {
                _hasLinkedValue = false;
            }
        }
    }


    public virtual int SoftLockSliderValue
    {
        // Falls back to the upper limit, then to 0 when neither a soft lock nor an upper limit is
        // set.
        get => _currentSoftLock ?? upperLimit ?? 0;
        set
        {
            if (!upperLimit.HasValue || !lowerLimit.HasValue) // if no upper/lower limits have been set yet, just set it
            {
                _currentSoftLock = value;
                return;
            }

            // With limits 0 to 10, a value of 15 is stored as 10.
            _currentSoftLock = Mathf.Clamp(value, lowerLimit.Value, upperLimit.Value);
        }
    }


    /// <summary>
    /// Gives the soft lock's place in the limit range as a fraction; with limits 0 to 20 and soft
    /// lock 5 this is 0.25.
    /// </summary>
    public float SoftLockSliderPercent
    {
        get
        {
            if (!upperLimit.HasValue || !lowerLimit.HasValue)
                return 1;

            return Mathf.InverseLerp(lowerLimit.Value, upperLimit.Value, SoftLockSliderValue);
        }
    }


    /// <summary>
    /// Returns the current value as a 0 to 1 fraction of the limit range, or 0 when the value or
    /// either limit is missing.
    /// </summary>
    public float GetValueForSliderFromPosition
    {
        get
        {
            if (!CurrentValue.HasValue || !lowerLimit.HasValue || !upperLimit.HasValue)
                return 0;

            float _sliderValue = Mathf.InverseLerp(lowerLimit.Value, upperLimit.Value, CurrentValue.Value);
            return _sliderValue;
        }
    }

    /// <summary>
    /// With this set at 5 and the reliant set at 8, the reliant set's soft lock becomes 5 and it
    /// shifts by -3 to 5; that shift runs its own handler, so the update passes along the chain.
    /// </summary>
    private void HandleReliantSliderSet()
    {
        if (!_hasLinkedValue)   // no linked value, just return, it has been set to null
            return;

        else
        {   // has a linked value, set the ReliantOptionsSet.SoftLockSliderValue to the current value of this set
            ReliantOptionsSet.SoftLockSliderValue = GetCurrentValue();

            if (ReliantOptionsSet.GetCurrentValue() > GetCurrentValue()) // if the ReliantOptionsSet.GetCurrentValue was larger than this set's value, shift it back down
            {
                ReliantOptionsSet.ShiftPosition(GetCurrentValue() - ReliantOptionsSet.GetCurrentValue());
            }
        }
    }

    /// <summary>
    /// Works out the snapped position for a fraction without moving CurrentPosition, though the
    /// reliant set is still updated. Bad input is logged and yields the unset position. With limits
    /// 0 to 100, increment 10 and soft lock 40, a fraction of 0.63 gives 63, which is clamped to
    /// 40.
    /// </summary>
    public float CalculateValueFromSliderValue(float sliderValue)
    {
        if (sliderValue < 0 || sliderValue > 1)
        {
            GDbg.DebugLogError("sliderValue must be between 0 and 1");
            return _unsetPosition.Value;
        }

        HandleReliantSliderSet();
        if (!lowerLimit.HasValue || !upperLimit.HasValue)
        {
            GDbg.DebugLogError("Cannot Set value from Slider, limits are not set");
            return _unsetPosition.Value;
        }

        float floatVal = Mathf.Lerp(lowerLimit.Value, upperLimit.Value, sliderValue);
        int matchingVal = Mathf.Clamp(Mathf.RoundToInt(floatVal), lowerLimit.Value, SoftLockSliderValue);

        int? newPosition = GetPositionFromValue(matchingVal, true);
        if (!newPosition.HasValue)
        {
            throw new ArgumentOutOfRangeException($"Data set does not have a value {sliderValue}");
        }
        return newPosition.Value;
    }


    /// <summary>
    /// Moves CurrentPosition and returns the snapped fraction; unlike CalculateValueFromSliderValue
    /// it throws on bad input and applies no soft lock. With limits 0 to 12 and increment 3, a
    /// fraction of 0.6 gives 7.2, which rounds to 7, snaps to 6 and returns 0.5.
    /// </summary>
    public float SetPositionFromSliderValue(float sliderValue)
    {
        if (sliderValue < 0 || sliderValue > 1)
        {
            throw new ArgumentOutOfRangeException("sliderValue", "sliderValue must be between 0 and 1");
        }

        HandleReliantSliderSet();
        if (!lowerLimit.HasValue || !upperLimit.HasValue)
        {
            throw new Exception("Cannot Set value from Slider, limits are not set");
        }

        float floatVal = Mathf.Lerp(lowerLimit.Value, upperLimit.Value, sliderValue);
        int matchingVal = Mathf.RoundToInt(floatVal);                               // due to the above limiting the _sliderValue to 0 and 1 - we dont need to check for -ve or above limit values
        // The unsnapped value is compared with CurrentValue; a null CurrentValue never matches.
        if (matchingVal.Equals(CurrentValue))
            return sliderValue; //unchanged

        int? newPosition = GetPositionFromValue(matchingVal, true);
        if (!newPosition.HasValue)
        {
            throw new ArgumentOutOfRangeException($"Data set does not have a value {sliderValue}");
        }

        CurrentPosition = newPosition.Value;
        return GetValueForSliderFromPosition; // return stepped value
    }

    /// <summary>
    /// Formats a preview value for a fraction without snapping or moving the position; returns an
    /// empty string when the limits are missing.
    /// </summary>
    public string GetValueForSliderValue(float sliderValue, Func<int, string> func = null)
    {
        if (!lowerLimit.HasValue || !upperLimit.HasValue)
            return "";

        float floatVal = Mathf.Lerp(lowerLimit.Value, upperLimit.Value, sliderValue);
        int matchingVal = Mathf.RoundToInt(floatVal);

        return FormatValueAtPositionAsString(matchingVal, func);

    }

    /// <summary>
    /// Snapping is measured from the lower limit. With lower 5 and increment 10, a value of 23
    /// becomes 18, rounds to 20, and gives 25. Without snapping the value is returned unchanged.
    /// </summary>
    private int? GetPositionFromValue(int newValue, bool snapToClosestValidPosition = false)
    {
        // We assume that if this function is being called that its been validated to be between our limits

        if (snapToClosestValidPosition)
        {
            if (!IncrementAmount.HasValue)
            {
                throw new Exception($"Cannot validate value as no incrementAmount is set");
            }

            if (!lowerLimit.HasValue)
            {
                throw new Exception($"Cannot validate value as no lowerLimit is set");
            }

            int adjustedVal = newValue - lowerLimit.Value;
            adjustedVal = FixRoundWithMultipleStuff(adjustedVal, IncrementAmount.Value);
            newValue = adjustedVal + lowerLimit.Value;
        }

        return newValue;
    }

    /// <summary>
    /// A missing limit imposes no bound on that side.
    /// </summary>
    protected override bool IsPositionValid(int position) => (!lowerLimit.HasValue || lowerLimit <= position) && (!upperLimit.HasValue || position <= upperLimit);

    protected override int? LegacyGetPositionFromValue(int newValue) => GetPositionFromValue(newValue);


    [Obsolete("Temporarily providing a set so as to maintain compatibility with the old method. There should be no new calls to this.")]
    public void LegacySetIncreaseAmount(int newValue, int unsetValue)
    {
        LegacySetValue(ref IncrementAmount, newValue, unsetValue);
    }


    override protected string FormatValueAtPositionAsStringInternal(int position, Func<int, string> func = null)
    {
        if (func != null)
        {
            return func(position);
        }

        return position.ToString();
    }

    public override void IncrementPosition()
    {
        if (!IncrementAmount.HasValue)
        {
            throw new InvalidOperationException("Cannot Increment Value, _incrementValue is null");
        }
        ShiftPosition(IncrementAmount.Value);
    }

    public override void DecrementPosition()
    {
        if (!IncrementAmount.HasValue)
        {
            throw new InvalidOperationException("Cannot Decrement Value, _incrementValue is null");
        }
        ShiftPosition(IncrementAmount.Value * -1);
    }

    /// <summary>
    /// Clamping checks the lower limit first, then the soft lock, then the upper limit. Because the
    /// soft lock falls back to the upper limit, it usually caps the top. Comparisons with a null
    /// limit are false. For example, 8 shifted by +5 with soft lock 10 and upper 20 gives 10.
    /// </summary>
    protected override void ShiftPosition(int i)
    {
        if (!CurrentPosition.HasValue)
        {
            throw new Exception("Cannot shift position as position is not currently set");
        }

        int newPosition = CurrentPosition.Value + i;
        // limit new position to maintain our min max values
        if (newPosition < lowerLimit)
        {
            newPosition = lowerLimit.Value;
        }
        else if (newPosition > SoftLockSliderValue) // Handle soft lock to max
        {
            newPosition = SoftLockSliderValue;
        }
        else if (newPosition > upperLimit)
        {
            newPosition = upperLimit.Value;
        }

        CurrentPosition = newPosition;
        // Runs after the move, so the linked set is capped by the new value.
        HandleReliantSliderSet();
    }

    [Obsolete("When all the sliders are on CMS we could delete this constructor")]
    public LevelEditorOptionsSliderSet()
    {

    }

    public LevelEditorOptionsSliderSet(int unsetValue, CreativeEditorValues values)
    {
        _unsetValueSlider = unsetValue;
        UpdateValues(values);
    }

    /// <summary>
    /// Current is set to Default only after the limits and increment are loaded. The soft lock
    /// takes Max, or Default when Max is the sentinel; if both are the sentinel, the previous soft
    /// lock stays.
    /// </summary>
    public void UpdateValues(CreativeEditorValues values)
    {

        Default = values.CreativeEditorValuesType.Default;
        Max = values.CreativeEditorValuesType.Max;
        Min = values.CreativeEditorValuesType.Min;
        IncrementValue = values.CreativeEditorValuesType.Interval;
        Current = Default;

        if (!lowerLimit.HasValue)
            lowerLimit = Min;

        if (Max != _unsetValueSlider)
            SoftLockSliderValue = Max;

        else if (Default != _unsetValueSlider)
            SoftLockSliderValue = Default;
    }

    public void ResetCurrentValue()
    {
        Current = Default;
    }

    /// <summary>
    /// Rounds to the nearest multiple, with halves going to the even quotient: 15 and 10 give 20,
    /// and 25 and 10 also give 20. A multiple of 0 returns the value unchanged.
    /// </summary>
    internal static int FixRoundWithMultipleStuff(int value, int multipleOf)
    {
        if (multipleOf == 0)
        {
            return value;
        }

        float f = (float)value / (float)multipleOf;
        int n = Mathf.RoundToInt(f) * multipleOf;
        return n;
    }

    #region Legacy getters and setters

    /// <summary>
    /// Each property converts between a nullable base field and the _unsetValueSlider sentinel.
    /// </summary>
    public int Current
    {
        get => LegacyGetCurrentValue(_unsetValueSlider);
        set => LegacySetCurrentValue(value, _unsetValueSlider);
    }

    public int Default
    {
        get => defaultValue.GetValueOrDefault(_unsetValueSlider);
        set => LegacySetDefaultValue(value, _unsetValueSlider);
    }

    public int IncrementValue
    {
        get => IncrementAmount.GetValueOrDefault(_unsetValueSlider);
        set => LegacySetIncreaseAmount(value, _unsetValueSlider);
    }

    public int UpperValue
    {
        get => LegacyGetUpperLimit(_unsetValueSlider);
        set => LegacySetUpperLimit(value, _unsetValueSlider);
    }

    public int LowerValue
    {
        get => LegacyGetLowerLimit(_unsetValueSlider);
        set => LegacySetLowerLimit(value, _unsetValueSlider);
    }

    public int Min
    {
        get => lowerLimit.GetValueOrDefault(_unsetValueSlider);
        set => LegacySetLowerLimit(value, _unsetValueSlider);
    }

    public int Max
    {
        get => LegacyGetUpperLimit(_unsetValueSlider);
        set => LegacySetUpperLimit(value, _unsetValueSlider);
    }
    #endregion
}
