/*
 * Formats any value into a string with a composite format string.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [CreateAssetMenu(menuName = "Rennelor/MVVM/Adapters/ToStringWithFormat")]
    public class ToStringWithFormatDataAdapter : DataAdapter<object, string>
    {
        /// <summary>
        /// {0} stands for the value: "Score: {0}" with 7 gives "Score: 7".
        /// </summary>
        public string format = "{0}";
        public override string AdaptValueGeneric(object value)
        {
            return string.Format(format, value);
        }
    }

}
