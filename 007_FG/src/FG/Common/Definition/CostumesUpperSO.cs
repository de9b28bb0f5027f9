/*
 * ScriptableObject storing the CustomiserCostumesTopData passed to Init as CostumesTop, which
 * stays null until Init runs and which only this class assigns.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/CostumeTopSO")]
    public class CostumesUpperSO : ScriptableObject
    {
        public CustomiserCostumesTopData CostumesTop { get; private set; }

        public void Init(CustomiserCostumesTopData costumesTop)
        {
            CostumesTop = costumesTop;
        }
    }
}
