/*
 * Editor-creatable asset type that holds a LevelsArrayJsonRoot, used as fake level-list data.
 */
using FG.Common;
using UnityEngine;

namespace FakeableData
{
  [CreateAssetMenu(fileName = nameof(FakeableLevelsArrayJsonRootSO), menuName = "Scriptable Objects/Fakeable Data/" + nameof(FakeableLevelsArrayJsonRootSO), order = 1)]
  public class FakeableLevelsArrayJsonRootSO : FakeableDataSO<LevelsArrayJsonRoot>
  {
  }
}
