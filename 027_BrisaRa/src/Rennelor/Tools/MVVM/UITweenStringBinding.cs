/*
 * Plays the tween when a bound string equals or differs from the stored string.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    public class UITweenStringBinding: UITweenBinding<string>
    {
        protected override void HandleChanged(string value)
        {
            bool comparison = false;
            switch (_compareType)
            {
                // C# == on strings compares contents, and two nulls count as equal.
                case CompareType.Equal: comparison = _valueToCompare == value; break;
                case CompareType.NotEqual: comparison = _valueToCompare != value; break;
                // Ordering comparisons are not applied to strings, so these compare types never
                // play the tween.
                case CompareType.Greater:
                case CompareType.GreaterOrEqual:
                case CompareType.Lesser:
                case CompareType.LesserOrEqual: comparison = false; break;
            }
            
            if (comparison) _uiTweenData.PlayAnimation(_tweenTrigger);
        }
    }
}
