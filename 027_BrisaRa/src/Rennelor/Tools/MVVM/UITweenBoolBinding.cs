/*
 * Plays the tween when a bound bool matches or differs from the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
    public class UITweenBoolBinding: UITweenBinding<bool> 
    {	 
        protected override void HandleChanged(bool value)
        {
            bool comparison = false;
            switch (_compareType)
            {
                // Only Equal and NotEqual have cases; any other compare type leaves comparison
                // false, so no tween plays.
                case CompareType.Equal: comparison = _valueToCompare == value; break;
                case CompareType.NotEqual: comparison = _valueToCompare != value; break;
            }
            
            if (comparison) PlayTween();
        }
    }
}
