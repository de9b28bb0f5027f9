/*
 * Concrete bool-to-Color entry type used by BoolToColorDataAdapter's serialized list.
 */
using System;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [Serializable]
    public class DictionaryBoolToColorDataAdapter : DictionaryFromToEntry<bool, Color>
    {
    }
}
