/*
 * Drives the color of the Light on this GameObject from a Color view-model value, replacing the
 * base handler with one that writes the color directly.
 */
using UnityEngine;
using System.Reflection;

namespace Rennelor.Tools.MVVM
{
    [RequireComponent(typeof(Light))]
    public class LightColorBinding : SpecialisedBinding<Light>
    {
        protected override string MemberName
        {
            get { return "color"; }
        }

        private Light _light;

        protected override ViewModel.PropertyChangedHandler GeneratePropertyChangedHandler(ViewModel sourceViewModel, PropertyInfo sourcePropertyInfo)
        {
            // Uses the Light on this GameObject when no Light is set as the destination instance.
            if (_destination.instance == null || !(_destination.instance is Light))
            {
                _destination.instance = GetComponent<Light>();
            }

            _light = _destination.instance as Light;
            return HandleColourChanged;
        }

        private void HandleColourChanged(object val)
        {
            // Values that are not a Color, including null, are ignored, and a failing write is
            // logged rather than thrown.
            if (val is Color)
            {
                try
                {
                    _light.color = (Color)val;
                }
                catch (System.Exception e)
                {
                    Debug.LogError("Ignoring exception when trying to set main texture on MaterialBinding: " + e.Message);
                }
            }
        }
    }
}
