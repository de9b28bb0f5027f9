/*
 * Plays the tween when a bound int passes the chosen comparison against the stored value.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    public class UITweenIntBinding : UITweenBinding<int>
    {
        protected override void HandleChanged(int value)
        {
            bool comparison = false;
            switch (_compareType)
            {
                case CompareType.Equal: comparison = _valueToCompare == value; break;
                case CompareType.NotEqual: comparison = _valueToCompare != value; break;
                // The stored value is on the left of each test. For example, Greater with
                // _valueToCompare 5 plays for an incoming 3 but not for 7.
                case CompareType.Greater: comparison = _valueToCompare > value; break;
                case CompareType.GreaterOrEqual: comparison = _valueToCompare >= value; break;
                case CompareType.Lesser: comparison = _valueToCompare < value; break;
                case CompareType.LesserOrEqual: comparison = _valueToCompare <= value; break;				
            }
            
            if (comparison) PlayTween();
        }
    }
}
