/*
 * Tweens a numeric destination property towards each new view-model value over _durationInSeconds,
 * shaped by _animationCurve. Each change stops any running tween and starts a coroutine from the
 * property's current value, so a value arriving mid-tween continues from where the property is.
 * Values that are neither float nor int are logged and skipped.
 */
using System.Collections;
using UnityEngine;
using System.Reflection;


namespace Rennelor.Tools.MVVM
{
    public class PropertyToPropertyInterpolateBinding : PropertyToPropertyBinding
    {
        [SerializeField]
        private float _durationInSeconds = 1;
        [SerializeField]
        private AnimationCurve _animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        
        private Coroutine _coroutine;
        /// <summary>
        /// Kept apart from the base cache, which this override leaves unset, so the base OnDestroy
        /// does not reset the property.
        /// </summary>
        private PropertyInfo _destinationPropertyInfo;

        protected override ViewModel.PropertyChangedHandler GeneratePropertyChangedHandler(ViewModel sourceViewModel, PropertyInfo sourcePropertyInfo)
        {
            // Find destination property and set up the listeners
            if (_destination.instance == null)
            {
                throw new BindingException("Null destination object");
            }

            _destinationPropertyInfo = GetPropertyInfo(_destination.instance, _destination.member);

            if (_destinationPropertyInfo == null)
            {
                throw new BindingException("Couldn't find destination property: " + this.ToString());
            }

            return HandlePropertyChanged;
        }

        private void HandlePropertyChanged(object newValue)
        {
            // Only one tween runs at a time, so the last value sent is the one reached.
            if (_coroutine != null)
                StopCoroutine(_coroutine);

            _coroutine = StartCoroutine(InterpolatePropertyToValue(_destinationPropertyInfo, newValue));
        }

        protected IEnumerator InterpolatePropertyToValue(PropertyInfo property, object val) 
        {
            bool isInt = false;
            float startVal, endVal;
            
            if (val is float)
            {
                // Ints are truncated by the cast on each frame; for example, tweening 0 to 10 over
                // 1 s with the linear curve writes 2 at 0.25 s, since Lerp gives 2.5.
                isInt = property.PropertyType == typeof(int);
                startVal = System.Convert.ToSingle(property.GetValue(_destination.instance, null));
                endVal = (float)val;
            }
            else if (val is int)
            {
                isInt = property.PropertyType == typeof(int);
                // The property is read and written through its own type, so an int value sent to
                // a float property tweens as a float.
                startVal = System.Convert.ToSingle(property.GetValue(_destination.instance, null));
                endVal = (int)val;
            }
            else
            {
                Debug.LogWarning ("Tried to interpolate with non-tweenable type " + val.GetType());
                yield break;
            }

            float normalisedTime = 0f;
            float newVal = startVal;
            float elapsed = 0;

            // elapsed grows after the yield, so the first frame writes the curve's value at 0 and
            // the exact end value is set only after the loop; with a duration of 0 or less, the
            // loop is skipped and the end value is written at once.
            while(elapsed < _durationInSeconds)
            {
                normalisedTime = Mathf.Clamp01(elapsed / _durationInSeconds);

                newVal = Mathf.Lerp(startVal, endVal, _animationCurve.Evaluate(normalisedTime));

                if (isInt)
                {
                    property.SetValue(_destination.instance, (int)newVal, null);
                }
                else
                {
                    property.SetValue(_destination.instance, newVal, null);
                }

                yield return null;
                elapsed += Time.deltaTime;
            }

            if (isInt)
            {
                property.SetValue(_destination.instance, (int)endVal, null);
            }
            else
            {
                property.SetValue(_destination.instance, endVal, null);
            }
        }
    }
}
