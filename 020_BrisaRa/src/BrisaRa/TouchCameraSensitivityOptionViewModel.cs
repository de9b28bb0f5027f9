/*
 * Holds the camera sensitivity for one touch axis as a bindable value. It always reports itself
 * unchanged and tracks "Invalid" as both the old and new value.
 */
using UnityEngine;

namespace BrisaRa
{
    public class TouchCameraSensitivityOptionViewModel : OptionViewModel
    {
        [SerializeField] TargetAxis _targetAxis = TargetAxis.X;
        [SerializeField] float _minSensitivity = 0f;
        [SerializeField] float _maxSensitivity = 100f;

        float _sensitivity = 0.0f;

        enum TargetAxis { X, Y};

        public override string TrackingCategory
        {
            get
            {
                return "Touch settings";
            }
        }

        public override string TrackingID
        {
            get
            {
                // Produces "Camera sensitivity X" or "Camera sensitivity Y", depending on the
                // serialized axis.
                return "Camera sensitivity " + _targetAxis.ToString();
            }
        }

        public override string TrackingOldValue
        {
            get
            {
                return "Invalid";
            }
        }

        public override string TrackingNewValue
        {
            get
            {
                return "Invalid";
            }
        }


        public float Sensitivity
        {
            get => _sensitivity;  
            set
            {
                // Listeners are told only about real changes; setting the same value raises
                // nothing.
                if (value != _sensitivity)
                {
                    _sensitivity = value;
                    RaisePropertyChanged(nameof(Sensitivity), value);
                }
            }
        }

        public override bool HasOptionsChanged()
        {
            // Because this always returns false, edits to sensitivity never count as changed
            // settings.
            return false;
        }
    }
}
