/*
 * ScriptableObject holding the RoundPoolsData given to Init; RoundPool is null until then and is
 * set only by this class.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/RoundPoolSO")]
    public class RoundPoolSO : ScriptableObject
    {
        public RoundPoolsData RoundPool { get; private set; }

        public void Init(RoundPoolsData roundPool)
        {
            RoundPool = roundPool;
        }
    }
}
