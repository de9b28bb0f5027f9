/*
 * Asset-menu adapter mapping int values to Sprites, with a fallback.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [CreateAssetMenu(menuName = "Rennelor/MVVM/Adapters/IntToSprite")]
    public class IntToSpriteDataAdapter : DictionaryFromToBaseDataAdapter<int, Sprite, DictionaryIntToSpriteEntry>
    {
    }
}
