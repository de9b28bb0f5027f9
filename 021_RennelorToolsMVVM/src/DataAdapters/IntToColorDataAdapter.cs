/*
 * Asset-menu adapter mapping int values to Colors, with a fallback Color.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [CreateAssetMenu(menuName = "Rennelor/MVVM/Adapters/IntToColor")]
    public class IntToColorDataAdapter : DictionaryFromToBaseDataAdapter<int, Color, DictionaryIntToColorDataAdapter>
    {
    }
}
