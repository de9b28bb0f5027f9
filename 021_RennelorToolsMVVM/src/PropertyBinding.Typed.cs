/*
 * Casts each changed value to T before HandleChanged, after checking the source property against T
 * at bind time.
 */
using UnityEngine;
using System.Reflection;

namespace Rennelor.Tools.MVVM
{
    public abstract class PropertyBinding<T> : PropertyBinding
    {
        protected override ViewModel.PropertyChangedHandler GeneratePropertyChangedHandler(ViewModel sourceViewModel, PropertyInfo sourcePropertyInfo)
        {
            BindingUtils.ValidateType(sourcePropertyInfo, typeof(T), _dataAdapterWrapper, this.gameObject);
            return HandleValueChanged;
        }

        private void HandleValueChanged(object value)
        {
            // Destroyed Unity objects compare equal to null, so late calls stop here.
            if (this == null || this.gameObject == null)
                return;

            T convertedValue = value is T ? (T)value : default(T);

            // For a reference T, a value of another type throws; for a value-type T this test
            // never fires and default(T) is passed on.
            if(value != null && convertedValue == null)
            {
                throw new BindingException(string.Format("Tried to bind invalid type. Expected type: {0}. Received value: {1} on Game Object: {2}", typeof(T).FullName, value, this.gameObject.name));
            }

            HandleChanged(convertedValue);
        }

        protected abstract void HandleChanged(T value);
    }
}
