/*
 * Concrete int-to-Sprite entry type for IntToSpriteDataAdapter's serialized list.
 */
using System;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [Serializable]
    public class DictionaryIntToSpriteEntry : DictionaryFromToEntry<int, Sprite>
    {
    }

}
