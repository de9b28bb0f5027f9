/*
 * Turns a count of seconds into a colon-separated string of hours, minutes and seconds.
 * _greatestUnit sets how many leading units are folded into the next smaller one, and
 * _greatestZeroUnit sets the first unit written. The string builder and the unit array are reused
 * on every call rather than allocated per call.
 */
using UnityEngine;
using System.Text;

namespace Rennelor.Tools.MVVM
{
    [CreateAssetMenu(menuName = "Rennelor/MVVM/Adapters/IntToDigitalTimeString")]
    public class IntToDigitalTimeStringDataAdapter : DataAdapter<int, string>
    {
        [SerializeField] private TimeUnit _greatestUnit;
        [SerializeField] private TimeUnit _greatestZeroUnit;
        [SerializeField] private int _numDigitsPerValue = 2;
        private string _formatString = "D2";
        private int[] _unitQuantities = new int[3];
        private StringBuilder _sb = new StringBuilder();


        /*
         * HH:MM:SS
         * MM:SS
         * SS
        */
        public override string AdaptValueGeneric(int value)
        {
            _sb.Clear();
            _unitQuantities[0] = value / 3600;
            _unitQuantities[1] = value / 60 % 60;
            _unitQuantities[2] = value % 60;

            // Folds higher units downward. For example, 3725 splits into [1, 2, 5]. With
            // (int)_greatestUnit equal to 1, the hour is folded into minutes to give [0, 62, 5].
            // Output starting at index 1 is then "62:05".
            for (int i = 0; i < (int)_greatestUnit; i++)
            {
                _unitQuantities[i + 1] += _unitQuantities[i] * 60;
                _unitQuantities[i] = 0;
            }

            // Writes each unit from _greatestZeroUnit up to minutes, each followed by a colon.
            // Seconds are always written last.
            for (int i = (int)_greatestZeroUnit; i < _unitQuantities.Length - 1; i++)
            {
                _sb.Append(_unitQuantities[i].ToString(_formatString) + ":");
            }

            _sb.Append(_unitQuantities[_unitQuantities.Length - 1].ToString(_formatString));
            

            return _sb.ToString();
        }

        private void OnValidate()
        {
            // Keeps _greatestZeroUnit at or above _greatestUnit in size. Otherwise a folded
            // nonzero unit could be skipped from the output.
            _greatestZeroUnit = (TimeUnit)Mathf.Min((int)_greatestZeroUnit, (int)_greatestUnit);
            // The format string changes only here. A new _numDigitsPerValue has no effect until
            // OnValidate runs, and until then "D2" pads each unit to two digits.
            _formatString = $"D{_numDigitsPerValue}";
        }
    }
}
