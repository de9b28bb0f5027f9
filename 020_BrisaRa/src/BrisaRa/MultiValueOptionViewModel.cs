using System;

namespace BrisaRa
{
    /// <summary>
    /// An option holding one value of an enum, stepped through in declaration order (wrapping at
    /// either end). Like the toggle option it is edited in memory and written out only by Save;
    /// HasOptionsChanged compares against the value read on enable.
    /// </summary>
    public abstract class MultiValueOptionViewModel<T> : OptionViewModel where T : struct, Enum
    {
        private static readonly T[] Values = (T[])Enum.GetValues(typeof(T));

        T _value;
        T _valueOnEnable;

        protected abstract T LoadValue();
        protected abstract void SaveValue(T value);

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        public override string TrackingOldValue => LoadValue().ToString();

        public override string TrackingNewValue => _value.ToString();

        protected void OnEnable()
        {
            Value = LoadValue();
            _valueOnEnable = _value;
        }

        public override void Save()
        {
            base.Save();

            SaveValue(Value);
        }

        public override bool HasOptionsChanged()
        {
            return !_value.Equals(_valueOnEnable);
        }

        public void Next()
        {
            Step(1);
        }

        public void Previous()
        {
            Step(-1);
        }

        private void Step(int direction)
        {
            int index = Array.IndexOf(Values, _value);
            Value = Values[(index + direction + Values.Length) % Values.Length];
        }
    }
}
