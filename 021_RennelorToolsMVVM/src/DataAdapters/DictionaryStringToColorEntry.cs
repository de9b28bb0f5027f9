/*
 * Concrete string-to-Color entry type for StringToColorDataAdapter's serialized list.
 */
using System;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [Serializable]
    public class DictionaryStringToColorEntry : DictionaryFromToEntry<string, Color>
    {
    }
}
