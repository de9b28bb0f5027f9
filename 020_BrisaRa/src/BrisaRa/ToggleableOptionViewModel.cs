/*
 * Base for on/off settings. Subclasses supply LoadValue and SaveValue. The value is loaded on
 * enable and compared with that snapshot to detect changes, and it is written back only by Save.
 */
using MIVAREX.Utility;

namespace BrisaRa
{
    public abstract class ToggleableOptionViewModel : OptionViewModel
    {
        bool _value;
        bool _valueOnEnable;

        protected abstract bool LoadValue();
        protected abstract void SaveValue(bool value);

        public bool Value
        {
            get => _value;
            set
            {
                _value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        public override string TrackingOldValue
        {
            get
            {
                // Reads the stored value each time, not the snapshot taken in OnEnable.
                return this.LoadValue().ToString();
            }
        }

        public override string TrackingNewValue
        {
            get
            {
                return this._value.ToString();
            }
        }

        protected void OnEnable()
        {
            Value = LoadValue();
            // This snapshot is what HasOptionsChanged compares against, so toggling twice counts
            // as unchanged.
            _valueOnEnable = _value;
        }

        public override void Save()
        {
            base.Save();

            SaveValue(Value);
        }

        public override bool HasOptionsChanged()
        {
            return _value != _valueOnEnable;
        }

        public void Toggle()
        {
            Value = !Value;
        }
    }
}
