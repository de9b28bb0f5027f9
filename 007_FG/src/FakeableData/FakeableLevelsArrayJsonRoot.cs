/*
 * Fakeable LevelsArrayJsonRoot whose fake data comes from the FakeableLevelsArrayJsonRootSO asset.
 * It is tied to the Fraggle feature and its default fake value is null.
 */
using FG.Common;

namespace FakeableData
{
  public class FakeableLevelsArrayJsonRoot : FakeableData<LevelsArrayJsonRoot, FakeableLevelsArrayJsonRootSO>
  {
    public FakeableLevelsArrayJsonRoot(LevelsArrayJsonRoot realData, UnityEngine.MonoBehaviour monoBehaviour) : base(realData, monoBehaviour)
    {
    }

    public override LevelsArrayJsonRoot DefaultFakeData()
    {
      return null;
    }

    protected override FakeableDataManager.FakeableFeature FakeableFeature()
    {
      return FakeableDataManager.FakeableFeature.Fraggle;
    }
  }
}
