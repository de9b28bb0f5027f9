/*
 * Asset-menu adapter mapping int values to GameObjects, with a fallback GameObject.
 */
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    [CreateAssetMenu(menuName = "Rennelor/MVVM/Adapters/IntToGameObject")]
    public class IntToGameObjectDataAdapter : DictionaryFromToBaseDataAdapter<int, GameObject, DictionaryIntToGameObjectDataAdapter>
    {
    }
}
