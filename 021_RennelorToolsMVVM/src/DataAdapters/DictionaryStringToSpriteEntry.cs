/*
 * Concrete string-to-Sprite entry type for StringToSpriteDataAdapter's serialized list.
 */
using System;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [Serializable]
    public class DictionaryStringToSpriteEntry : DictionaryFromToEntry<string, Sprite>
    {
    }

}
