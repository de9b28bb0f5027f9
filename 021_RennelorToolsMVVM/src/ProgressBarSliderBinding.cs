/*
 * Makes the bound Slider display-only in Awake by disabling interaction and dropping its handle;
 * when the destination is not a Slider, it only logs a warning.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rennelor.Tools.MVVM
{
    [RequireComponent(typeof(Slider))]
    public class ProgressBarSliderBinding : SliderBinding
    {
        private void Awake()
        {
            var slider = _destination.instance as Slider;
            if(slider != null)
            {
                slider.interactable = false;
                slider.handleRect = null;
            }
            else
            {
                Debug.LogWarning("Unable to access Slider component to make it non-interactive", gameObject);
            }
        }
    }
}
