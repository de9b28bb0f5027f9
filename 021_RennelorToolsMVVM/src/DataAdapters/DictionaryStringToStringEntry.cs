/*
 * Concrete string-to-string entry type for StringToStringDataAdapter's serialized list.
 */
using System;

namespace Rennelor.Tools.MVVM
{
    [Serializable]
    public class DictionaryStringToStringEntry : DictionaryFromToEntry<string, string>
    {
    }
}
