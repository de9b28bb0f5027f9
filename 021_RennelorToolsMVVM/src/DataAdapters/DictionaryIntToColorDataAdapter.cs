/*
 * Concrete int-to-Color entry type for IntToColorDataAdapter's serialized list.
 */
using System;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [Serializable]
    public class DictionaryIntToColorDataAdapter : DictionaryFromToEntry<int, Color>
    {
    }
}
