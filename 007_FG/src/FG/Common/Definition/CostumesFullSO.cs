/*
 * ScriptableObject storing the CustomiserCostumesFullData passed to Init; CostumesFull remains
 * null until then, and only this class can assign it.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/CostumeFullSO")]
    public class CostumesFullSO : ScriptableObject
    {
        public CustomiserCostumesFullData CostumesFull { get; private set; }

        public void Init(CustomiserCostumesFullData costumesFull)
        {
            CostumesFull = costumesFull;
        }
    }
}
