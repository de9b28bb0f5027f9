/*
 * String-to-string lookup adapter whose key match uses the invariant culture and can optionally
 * ignore case.
 */
using System;

namespace Rennelor.Tools.MVVM
{
    [UnityEngine.CreateAssetMenu(menuName = "Rennelor/MVVM/Adapters/StringToString")]
    public class StringToStringDataAdapter : DictionaryFromToBaseDataAdapter<string, string, DictionaryStringToStringEntry>
    {
        public bool ignoreCase;
        protected override bool CompareImplementation(string a, string b)
        {
            // The static String.Equals accepts nulls, so a null key matches only a null value and
            // nothing throws.
            return ignoreCase ?
                String.Equals(a, b, StringComparison.InvariantCultureIgnoreCase) :
                String.Equals(a, b, StringComparison.InvariantCulture);
        }
    }
}
