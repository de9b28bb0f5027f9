/*
 * ScriptableObject storing the CustomiserCostumesBottomData passed to Init as CostumesBottom,
 * which remains null until Init runs and which only this class can assign.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/CostumeBottomSO")]
    public class CostumesLowerSO : ScriptableObject
    {
        public CustomiserCostumesBottomData CostumesBottom { get; private set; }

        public void Init(CustomiserCostumesBottomData costumesBottom)
        {
            CostumesBottom = costumesBottom;
        }
    }
}
