/*
 * Concrete int-to-string entry type for IntToStringDataAdapter's serialized list.
 */
using System;

namespace Rennelor.Tools.MVVM
{
    [Serializable]
    public class DictionaryIntToStringEntry : DictionaryFromToEntry<int, string>
    {
    }
}
