/*
 * Asset-menu adapter mapping string keys to Sprites, with a fallback Sprite.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [CreateAssetMenu(menuName = "Rennelor/MVVM/Adapters/StringToSprite")]
    public class StringToSpriteDataAdapter : DictionaryFromToBaseDataAdapter<string, Sprite, DictionaryStringToSpriteEntry>
    {
    }
}
