/*
 * Asset-menu adapter that maps bool values to Colors through serialized entries.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [CreateAssetMenu(menuName = "Rennelor/MVVM/Adapters/BoolToColor")]
    public class BoolToColorDataAdapter : DictionaryFromToBaseDataAdapter<bool, Color, DictionaryBoolToColorDataAdapter>
    {
    }
}
