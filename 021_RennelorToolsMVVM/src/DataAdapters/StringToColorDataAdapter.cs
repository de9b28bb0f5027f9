/*
 * Asset-menu adapter mapping string keys to Colors, with a fallback Color.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [CreateAssetMenu(menuName = "Rennelor/MVVM/Adapters/StringToColor")]
    public class StringToColorDataAdapter : DictionaryFromToBaseDataAdapter<string, Color, DictionaryStringToColorEntry>
    {
    }
}
