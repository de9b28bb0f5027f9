/*
 * Fakeable LevelJsonRoot whose fake data comes from the FakeableLevelJsonRootSO asset. It is tied
 * to the Fraggle feature and its default fake value is null.
 */
using FG.Common;

namespace FakeableData
{
  public class FakeableLevelJsonRoot : FakeableData<LevelJsonRoot, FakeableLevelJsonRootSO>
  {
    public FakeableLevelJsonRoot(LevelJsonRoot realData, UnityEngine.MonoBehaviour monoBehaviour) : base(realData, monoBehaviour)
    {
    }

    public override LevelJsonRoot DefaultFakeData()
    {
      return null;
    }

    protected override FakeableDataManager.FakeableFeature FakeableFeature()
    {
      return FakeableDataManager.FakeableFeature.Fraggle;
    }
  }
}
