/*
 * Concrete int-to-GameObject entry type for IntToGameObjectDataAdapter's serialized list.
 */
using System;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [Serializable]
    public class DictionaryIntToGameObjectDataAdapter : DictionaryFromToEntry<int, GameObject>
    {
    }
}
